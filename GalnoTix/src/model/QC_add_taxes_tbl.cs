/*
 * Entity for a named tax entry: an id key, a name capped at 50 characters and an optional long
 * status.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;

namespace GalnoTix.model
{
   public class QC_add_taxes_tbl
    { 
        public long id { get; set; }
        [StringLength(50)]
        public string name { get; set; }
        public long? status { get; set; }
    }
}
