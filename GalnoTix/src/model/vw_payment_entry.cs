/*
 * Row shape for a payment entry, with two computed text properties that turn numeric codes into
 * labels.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace GalnoTix.model
{
    public  class vw_payment_entry
    {
        public long Id { get; set; }
        public long? TrNo { get; set; }
        [StringLength(100)]
        public string RefNo { get; set; }
        public long? PaymentMode { get; set; }
        /// <summary>
        /// Only 0 gives "Cash"; every other value gives "Bank", including null, since null == 0 is
        /// false: PaymentMode 3 or null both read "Bank".
        /// </summary>
        public string PayMode => PaymentMode == 0 ? "Cash"  : "Bank" ;
        public DateTime? TrDate { get; set; }
        public long? Account_Id { get; set; }
        [StringLength(100)]
        public string Name { get; set; }
        [StringLength(500)]
        public string Narration { get; set; }
        public decimal? Amount { get; set; }
        public long? Status { get; set; }
        /// <summary>
        /// status differs from Status only by case: 0 reads "Clear", 1 "Pending", and any other
        /// value, null included, "Bounce".
        /// </summary>
        public string status => Status == 0 ? "Clear" : Status == 1 ? "Pending" : "Bounce" ;
        public DateTime? ClearingDate { get; set; }
        public string Bank { get; set; }
    }
}
