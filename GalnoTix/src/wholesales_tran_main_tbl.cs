/*
 * Stores one wholesale credit sale header as plain properties. It has the fields of the wholesale
 * cash header plus isPaid. Text fields are capped at 50 characters. Every field except id and
 * account_id is nullable, and the class holds no logic.
 */
namespace GalnoTix
{
    using System;
    using System.ComponentModel.DataAnnotations;
    
    /// <summary>
    /// Wholesale credit sale header; lines, extra taxes and additional info point back to it through
    /// wholesales_master_id.
    /// </summary>
    public class wholesales_tran_main_tbl
    {
        public long id { get; set; }
        [StringLength(50)]
        public string tr_no { get; set; }
        [StringLength(50)]
        public string ref_no { get; set; }
        public Nullable<System.DateTime> tr_date { get; set; }
        /// <summary>
        /// account_id is non-nullable, so an unset header reads 0 rather than null.
        /// </summary>
        public long account_id { get; set; }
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
        /// <summary>
        /// The amount fields are stored side by side, and nothing here derives net_amount or
        /// round_off from the others.
        /// </summary>
        public Nullable<decimal> total_amount { get; set; }
        public Nullable<decimal> net_amount { get; set; }
        public Nullable<bool> is_manual { get; set; }
        public Nullable<decimal> round_off { get; set; }
        public Nullable<decimal> gross_amount { get; set; }
        public Nullable<System.DateTime> create_date { get; set; }
        public Nullable<decimal> create_user_id { get; set; }
        public Nullable<decimal> cash_paid { get; set; }
        public Nullable<System.DateTime> due_date { get; set; }
        /// <summary>
        /// salesman and main_type are nullable longs, and the class gives their values no meaning.
        /// </summary>
        public Nullable<long> salesman { get; set; }
        public Nullable<long> main_type { get; set; }
        /// <summary>
        /// isPaid is a nullable bool, so it has three states: true, false and null.
        /// </summary>
        public Nullable<bool> isPaid { get; set; }
        /// <summary>
        /// incGST is a nullable long rather than a bool.
        /// </summary>
        public Nullable<long> incGST { get; set; }
    }
}
