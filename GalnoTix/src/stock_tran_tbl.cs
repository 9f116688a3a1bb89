/*
 * Records one stock movement entry: the item, the date, quantity and rate, godown and place,
 * batch, serial, IMEI and dating details, and totals. entity and entity_master_id are plain longs
 * with no declared link. What they point at is settled only by the code that writes them.
 */
namespace GalnoTix {
    using System;
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    
    public class stock_tran_tbl
    {
        public long id { get; set; }
        public Nullable<long> item_master_id { get; set; }
        public Nullable<System.DateTime> tran_date { get; set; }
        [StringLength(100)]
        public string narration { get; set; }
        /// <summary>
        /// qty and total_qty are stored side by side, and nothing in the class derives one from the
        /// other.
        /// </summary>
        public Nullable<decimal> qty { get; set; }
        public Nullable<decimal> rate { get; set; }
        public Nullable<long> godown { get; set; }
        public Nullable<long> place { get; set; }
        [StringLength(50)]
        public string batch_no { get; set; }
        public Nullable<System.DateTime> expiry_date { get; set; }
        [StringLength(50)]
        public string serial_no { get; set; }
        [StringLength(50)]
        public string imei_no { get; set; }
        public Nullable<System.DateTime> warranty_date { get; set; }
        public Nullable<long> creater_user_id { get; set; }
        public Nullable<System.DateTime> insert_date { get; set; }
        public Nullable<System.DateTime> modify_date { get; set; }
        public Nullable<long> entity { get; set; }
        public Nullable<long> entity_master_id { get; set; }
        public Nullable<long> self_id { get; set; }
        public Nullable<long> status { get; set; }
        /// <summary>
        /// ref_no and tr_no have no StringLength attribute here, while the header classes cap both
        /// at 50. A value over 50 characters therefore passes validation in this class.
        /// </summary>
        public string ref_no { get; set; }
        public Nullable<decimal> rate_inc { get; set; }
        public Nullable<long> ac_no { get; set; }
        public string tr_no { get; set; }
        public Nullable<decimal> total_amount { get; set; }
        public Nullable<decimal> total_qty { get; set; }
        public Nullable<System.DateTime> mfg_date { get; set; }
    }
}
