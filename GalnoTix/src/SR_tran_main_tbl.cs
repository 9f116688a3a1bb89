/*
 * Holds one header row of an SR transaction as a plain entity class, with no methods or navigation
 * properties. It carries the transaction, reference, order, delivery and quotation numbers and
 * dates, the account and godown, the money totals, and the status and salesman values. Only id and
 * account_id are non-nullable, so every other column may be left empty. Each string column here is
 * limited to 50 characters by StringLength. Under EF6 validation on save, a longer value makes
 * SaveChanges fail instead of being cut short.
 */
namespace GalnoTix {
    using System;
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    
    public class SR_tran_main_tbl
    {
        public long id { get; set; }
        [StringLength(50)]
        public string tr_no { get; set; }
        [StringLength(50)]
        public string ref_no { get; set; }
        public Nullable<System.DateTime> tr_date { get; set; }
        /// <summary>
        /// Not nullable, unlike the other reference columns. A new row therefore always saves a
        /// value here, which is 0 when the caller never sets it.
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
        /// Stored as decimal, while the line tables keep creater_user_id as long. Matching a
        /// header's creator against its lines needs a conversion.
        /// </summary>
        public Nullable<decimal> create_user_id { get; set; }
        public Nullable<decimal> cash_paid { get; set; }
        public Nullable<System.DateTime> due_date { get; set; }
        public Nullable<long> status { get; set; }
        public Nullable<long> remaining_qty { get; set; }
        public Nullable<long> salesman { get; set; }
        public Nullable<long> incGST { get; set; }
    }
}
