/*
 * Internal row class with a string id, name, amount and status; it carries no mapping attributes.
 */
namespace GalnoTix
{
    using System.Data.Entity.ModelConfiguration;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    class vw_salaryslip_tran
    {
        public string id { get; set; }
        public string Name { get; set; }
        public decimal? amount { get; set; }
        public long? status { get; set; }
    }
}
