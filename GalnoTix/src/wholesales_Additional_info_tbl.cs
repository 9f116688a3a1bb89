namespace GalnoTix
{
    using System;
    using System.ComponentModel.DataAnnotations;
    
    /// <summary>
    /// Extra dispatch and address details for one wholesale credit sale header, joined by
    /// wholesales_master_id.
    /// </summary>
    public class wholesales_Additional_info_tbl
    {
        public long id { get; set; }
        [StringLength(500)]
        public string party_address { get; set; }
        public Nullable<long> area { get; set; }
        [StringLength(50)]
        public string dispatch_document_no { get; set; }
        [StringLength(100)]
        public string dispatch_by { get; set; }
        [StringLength(500)]
        public string remark { get; set; }
        public Nullable<long> wholesales_master_id { get; set; }
    }
}
