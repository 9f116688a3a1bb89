/*
 * Declares one property-only payment entry record. It holds an iscash flag, an account and amount,
 * a bank account, a check number, a bank narration, a clearing date and a bounce amount. Every
 * column except id is nullable, so any of them may be null when read.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace GalnoTix
{
    #region
    public partial class payment_entry_tbl
    {
        public long id { get; set; }
        public Nullable<long> tr_no { get; set; }
        [StringLength(100)]
        public string ref_no { get; set; }
        public Nullable<System.DateTime> tr_date { get; set; }
        /// <summary>
        /// iscash is a nullable long rather than a bool, so readers must handle null as well as the
        /// stored numbers.
        /// </summary>
        public Nullable<long> iscash { get; set; }
        public Nullable<long> account_id { get; set; }
        public Nullable<decimal> amount { get; set; }
        [StringLength(500)]
        public string narration { get; set; }
        public Nullable<long> bank_account_id { get; set; }
        [StringLength(100)]
        public string checkno { get; set; }
        [StringLength(500)]
        public string bank_narration { get; set; }
        public Nullable<long> status { get; set; }
        /// <summary>
        /// clearing_date is its own nullable column, so an entry can have a status value without
        /// any clearing date.
        /// </summary>
        public Nullable<System.DateTime> clearing_date { get; set; }
        public Nullable<long> user_id { get; set; }
        public Nullable<System.DateTime> insert_date { get; set; }
        public Nullable<System.DateTime> modified_date { get; set; }
        public Nullable<decimal> bounce_amount { get; set; }
    }
    #endregion
}
