/*
 * Holds one transaction row keyed by a long id, with nullable date, account and amount fields.
 */
namespace GalnoTix {
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    
    public class vw_daybook_alltransaction
    {
        [Key]
        public long id { get; set; }
        public Nullable<System.DateTime> TR_Date { get; set; }
        [StringLength(100)]
        public string EntryType { get; set; }
        [StringLength(50)]
        public string Tr_No { get; set; }
        [StringLength(100)]
        public string Ref_No { get; set; }
        public Nullable<long> Acount_Id { get; set; }
        /// <summary>
        /// Perticular has no StringLength, so unlike EntryType, Tr_No and Ref_No it declares no
        /// maximum length.
        /// </summary>
        public string Perticular { get; set; }
        public Nullable<decimal> TotalAmount { get; set; }
        public Nullable<decimal> NetAmount { get; set; }
        public Nullable<decimal> GrossAmount { get; set; }
    }
}
