/*
 * Holds one entry row with number, reference, date, account, narration and amount. PayMode turns
 * the stored numeric PaymentMode into display text.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace GalnoTix
{
    public class vw_bank_entry
    {
        public long Id { get; set; }
        public long? TrNo { get; set; }
        [StringLength(100)]
        public string RefNo { get; set; }
        public long? PaymentMode { get; set; }
        /// <summary>
        /// Only PaymentMode 0 gives "Deposit". The value 1, any other number and null all give
        /// "Withdraw", because a lifted comparison of null with 0 is false.
        /// </summary>
        public string PayMode
        {
            get
            {
                if (PaymentMode == 0)
                {
                    return "Deposit";
                }
                return "Withdraw";
            }
        }
        public DateTime? TrDate { get; set; }
        public long? Account_Id { get; set; }
        [StringLength(100)]
        public string Name { get; set; }
        [StringLength(500)]
        public string Narration { get; set; }
        public decimal? Amount { get; set; }
    }
}
