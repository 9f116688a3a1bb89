/*
 * Declares a petty cash header and its line rows. The lines link to the header through
 * petty_cash_main_id. The header's total_amount is stored, not computed, so it only matches the
 * sum of the line amounts if the caller keeps it that way.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace GalnoTix
{
    public partial class petty_cash_main_tbl
    {
        public long id { get; set; }
        [StringLength(100)]
        public string tr_no { get; set; }
        public Nullable<System.DateTime> tr_date { get; set; }
        public Nullable<decimal> total_amount { get; set; }
        public Nullable<long> status { get; set; }
        public Nullable<System.DateTime> insert_date { get; set; }
        public Nullable<System.DateTime> modified_date { get; set; }
        public Nullable<long> modified_by { get; set; }
    }
    public partial class petty_cash_tran_tbl
    {
        public long id { get; set; }
        [StringLength(100)]
        public string perticular { get; set; }
        public Nullable<decimal> amount { get; set; }
        public Nullable<long> status { get; set; }
        public Nullable<System.DateTime> insert_date { get; set; }
        public Nullable<System.DateTime> modified_date { get; set; }
        public Nullable<long> modified_by { get; set; }
        /// <summary>
        /// petty_cash_main_id is nullable, so a line can exist with no header.
        /// </summary>
        public Nullable<long> petty_cash_main_id { get; set; }
    }
}
