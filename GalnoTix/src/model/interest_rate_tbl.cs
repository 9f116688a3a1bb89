/*
 * Entity for a named interest rate: id key, name up to 50 characters and an optional decimal rate.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace GalnoTix.model
{
   public class interest_rate_tbl
    {
        public long id { get; set; }
        [StringLength(50)]
        public string name { set; get; }
        public decimal? rate { set; get; }
    }
}
