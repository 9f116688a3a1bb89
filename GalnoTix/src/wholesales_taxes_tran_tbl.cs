namespace GalnoTix
{
    using System;
    using System.ComponentModel.DataAnnotations;
    
    /// <summary>
    /// One tax or charge line applied to a wholesale credit sale header.
    /// </summary>
    public class wholesales_taxes_tran_tbl
    {
        public long id { get; set; }
        public Nullable<long> wholesales_master_id { get; set; }
        [StringLength(50)]
        public string perticular { get; set; }
        [StringLength(50)]
        public string perticular_on { get; set; }
        [StringLength(10)]
        public string plusminus { get; set; }
        public Nullable<decimal> percent { get; set; }
        public Nullable<decimal> amount { get; set; }
        public Nullable<long> status { get; set; }
    }
}
