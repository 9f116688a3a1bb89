/*
 * Plain data record with a long id, a name of at most 50 characters and a nullable status.
 */
using System.ComponentModel.DataAnnotations;

namespace GalnoTix.model
{
    public class DC_add_taxes_tbl
    {

        public long id { get; set; }
        [StringLength(50)]
        public string name { get; set; }
        public long? status { get; set; }

    }
}
