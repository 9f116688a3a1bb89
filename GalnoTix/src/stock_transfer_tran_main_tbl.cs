/*
 * Holds one header row of a stock transfer: its numbers and dates, two godown columns and two
 * location columns, the amounts, and the status. Unlike the SR and unit-convert headers it has no
 * account_id. Every column except id is nullable, so nothing in the class forces any other value
 * to be set.
 */
namespace GalnoTix {
    using System;
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    
    public class stock_transfer_tran_main_tbl
    {
        public long id { get; set; }
        [StringLength(50)]
        public string tr_no { get; set; }
        [StringLength(50)]
        public string ref_no { get; set; }
        public Nullable<System.DateTime> tr_date { get; set; }
        /// <summary>
        /// godown_id1 and godown_id come as a pair, as do location1 and location below. Nothing in
        /// the class tells the two members of each pair apart except the suffix.
        /// </summary>
        public Nullable<long> godown_id1 { get; set; }
        public Nullable<long> godown_id { get; set; }
        [StringLength(50)]
        public string order_no { get; set; }
        [StringLength(50)]
        public string dc_no { get; set; }
        [StringLength(50)]
        public string quatation_no { get; set; }
        public Nullable<System.DateTime> order_date { get; set; }
        public Nullable<System.DateTime> dc_date { get; set; }
        public Nullable<System.DateTime> quatation_date { get; set; }
        public Nullable<decimal> total_amount { get; set; }
        public Nullable<decimal> net_amount { get; set; }
        public Nullable<bool> is_manual { get; set; }
        public Nullable<decimal> round_off { get; set; }
        public Nullable<decimal> gross_amount { get; set; }
        public Nullable<System.DateTime> create_date { get; set; }
        /// <summary>
        /// Kept as decimal, while the transfer lines store creater_user_id as long.
        /// </summary>
        public Nullable<decimal> create_user_id { get; set; }
        public Nullable<decimal> cash_paid { get; set; }
        public Nullable<System.DateTime> due_date { get; set; }
        public Nullable<long> status { get; set; }
        public Nullable<long> remaining_qty { get; set; }
        public Nullable<long> salesman { get; set; }
        /// <summary>
        /// location is long here, while stock_transfer_tran_tbl stores location as decimal.
        /// </summary>
        public Nullable<long> location { get; set; }
        public Nullable<long> location1 { get; set; }
    }
}
