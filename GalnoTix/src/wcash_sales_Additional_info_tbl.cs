/*
 * Maps one row of extra text details: a party address, dispatch fields and a remark, each capped
 * by StringLength, plus a numeric area and a wcash_sales_master_id link.
 */
namespace GalnoTix
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.Data.Entity.Spatial;
    
    public class wcash_sales_Additional_info_tbl
    {
        /// <summary>
        /// No [Key] attribute is given, so Entity Framework takes the property named id as the key
        /// by convention.
        /// </summary>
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
        /// <summary>
        /// The link is nullable, and nothing here stops several rows from sharing one
        /// wcash_sales_master_id.
        /// </summary>
        public Nullable<long> wcash_sales_master_id { get; set; }
    }
}
