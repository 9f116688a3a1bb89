namespace GalnoTix
{
    using System;
    using System.ComponentModel.DataAnnotations;
    
    /// <summary>
    /// Names of additional taxes offered for wholesale credit sales.
    /// </summary>
    public class wholesales_add_taxes_tbl
    {
        public long id { get; set; }
        [StringLength(50)]
        public string name { get; set; }
        public Nullable<long> status { get; set; }
    }
}
