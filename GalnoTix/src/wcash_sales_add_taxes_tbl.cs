/*
 * Maps a simple row holding an id key, a name of up to 50 characters and a nullable numeric
 * status.
 */
namespace GalnoTix
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.Data.Entity.Spatial;
    
    public class wcash_sales_add_taxes_tbl
    {
        public long id { get; set; }
        [StringLength(50)]
        public string name { get; set; }
        public Nullable<long> status { get; set; }
    }
}
