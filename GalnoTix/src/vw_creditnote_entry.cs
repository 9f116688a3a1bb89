/*
 * Holds one entry row with number, reference, payment mode, date, account, narration and amount.
 * Unlike vw_bank_entry, PaymentMode here stays a bare number with no text mapping.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace GalnoTix
{
    public class vw_creditnote_entry
    {
        public long Id { get; set; }
        public long? TrNo { get; set; }
        [StringLength(100)]
        public string RefNo { get; set; }
        public long? PaymentMode { get; set; }
        public DateTime? TrDate { get; set; }
        public long? Account_Id { get; set; }
        [StringLength(100)]
        public string Name { get; set; }
        [StringLength(500)]
        public string Narration { get; set; }
        public decimal? Amount { get; set; }
        
    }
}
