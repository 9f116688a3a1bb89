/*
 * Holds one header row of a unit conversion. Its columns match SR_tran_main_tbl except that incGST
 * is absent. Only id and account_id are non-nullable, so an unset account_id saves as 0. The
 * number columns are capped at 50 characters by StringLength.
 */
namespace GalnoTix {
    using System;
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    
    public class unit_convert_tran_main_tbl
    {
        public long id { get; set; }
        [StringLength(50)]
        public string tr_no { get; set; }
        [StringLength(50)]
        public string ref_no { get; set; }
        public Nullable<System.DateTime> tr_date { get; set; }
        /// <summary>
        /// Required by type, unlike godown_id just below, which may be null.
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
        public Nullable<decimal> total_amount { get; set; }
        public Nullable<decimal> net_amount { get; set; }
        public Nullable<bool> is_manual { get; set; }
        public Nullable<decimal> round_off { get; set; }
        public Nullable<decimal> gross_amount { get; set; }
        public Nullable<System.DateTime> create_date { get; set; }
        /// <summary>
        /// Stored as decimal, whereas unit_convert_tran_tbl keeps creater_user_id as long.
        /// </summary>
        public Nullable<decimal> create_user_id { get; set; }
        public Nullable<decimal> cash_paid { get; set; }
        public Nullable<System.DateTime> due_date { get; set; }
        public Nullable<long> status { get; set; }
        /// <summary>
        /// A long, so it holds whole numbers only. The line table's remaining_qty is decimal.
        /// </summary>
        public Nullable<long> remaining_qty { get; set; }
        public Nullable<long> salesman { get; set; }
    }
}
