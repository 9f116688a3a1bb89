namespace GalnoTix
{
    using System;
    using System.ComponentModel.DataAnnotations;
    
    /// <summary>
    /// Per-field settings of the stock line entry grid; field_name is the stock line property a
    /// control fills.
    /// </summary>
    public class stock_field_setting_tbl
    {
        public long id { get; set; }
        [StringLength(10)]
        public string controller_type { get; set; }
        [StringLength(40)]
        public string field_name { get; set; }
        [StringLength(40)]
        public string name { get; set; }
        public Nullable<long> is_visible { get; set; }
        public Nullable<long> allow_null { get; set; }
        public Nullable<long> sequence { get; set; }
        [StringLength(50)]
        public string source_table { get; set; }
        [StringLength(10)]
        public string data_type { get; set; }
    }
}
