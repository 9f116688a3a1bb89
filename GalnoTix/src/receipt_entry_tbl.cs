/*
 * Carries one receipt voucher row as plain properties with no logic. Every field except id is
 * nullable. ref_no and checkno take at most 100 characters, and narration at most 500.
 */
namespace GalnoTix
{
    using System;
    using System.ComponentModel.DataAnnotations;
    
    /// <summary>
    /// Receipt voucher; iscash is 0 for cash and 1 for bank, status 0 pending, 1 clear, 2 bounce.
    /// </summary>
    public class receipt_entry_tbl
    {
        public long id { get; set; }
        public Nullable<long> tr_no { get; set; }
        [StringLength(100)]
        public string ref_no { get; set; }
        public Nullable<System.DateTime> tr_date { get; set; }
        /// <summary>
        /// iscash and status are nullable longs, so a null value matches none of the codes listed
        /// in the summary.
        /// </summary>
        public Nullable<long> iscash { get; set; }
        public Nullable<long> account_id { get; set; }
        public Nullable<decimal> amount { get; set; }
        [StringLength(500)]
        public string narration { get; set; }
        public Nullable<long> bank_account_id { get; set; }
        [StringLength(100)]
        public string checkno { get; set; }
        public Nullable<long> status { get; set; }
        public Nullable<System.DateTime> clearing_date { get; set; }
        /// <summary>
        /// bounce_amount is stored apart from amount and is not derived from it here.
        /// </summary>
        public Nullable<decimal> bounce_amount { get; set; }
    }
}
