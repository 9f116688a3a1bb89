/*
 * Describes a stock transaction row that combines its own fields with two groups of columns whose
 * names repeat with ':1' and ':2' suffixes, mapped through Column attributes since a colon cannot
 * appear in a C# identifier. Only id is marked [Key]; id_1 and id_2 are nullable and get Order 1
 * and 2.
 */
namespace GalnoTix {
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    
    public class vw_stock_tran
    {
        /// <summary>
        /// tran_date and narration are declared before id, but their position in the class does not
        /// change the Order values given to id, id_1 and id_2.
        /// </summary>
        public Nullable<System.DateTime> tran_date { get; set; }
        [StringLength(100)]
        public string narration { get; set; }
        [Key]
        [Column(Order = 0)]
        public long id { get; set; }
        public Nullable<long> item_master_id { get; set; }
        [Column("tran_date:1")]
        public Nullable<System.DateTime> tran_date_1 { get; set; }
        [Column("narration:1")]
        [StringLength(100)]
        public string narration_1 { get; set; }
        public Nullable<decimal> qty { get; set; }
        /// <summary>
        /// qty_1 reads column qty:1 and is separate from qty; nothing here ties the two values
        /// together.
        /// </summary>
        [Column("qty:1")]
        public Nullable<decimal> qty_1 { get; set; }
        public Nullable<decimal> rate { get; set; }
        public Nullable<long> godown { get; set; }
        public Nullable<long> place { get; set; }
        /// <summary>
        /// Here godown_1 and place_1 are strings with no Column attribute, whereas in
        /// vw_stock_current the same property names are longs read from godown:1 and place:1, so
        /// the names do not mean the same thing across the two classes.
        /// </summary>
        public string godown_1 { get; set; }
        public string place_1 { get; set; }
        [StringLength(50)]
        public string batch_no { get; set; }
        public Nullable<System.DateTime> mfg_date { get; set; }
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
        [Column("id:1", Order=1)]
        public Nullable<long> id_1 { get; set; }
        [StringLength(50)]
        public string name { get; set; }
        [StringLength(100)]
        public string des { get; set; }
        [Column("creater_user_id:1")]
        public Nullable<long> creater_user_id_1 { get; set; }
        [Column("insert_date:1")]
        public Nullable<System.DateTime> insert_date_1 { get; set; }
        [Column("modify_date:1")]
        public Nullable<System.DateTime> modify_date_1 { get; set; }
        [Column("id:2", Order=2)]
        public Nullable<long> id_2 { get; set; }
        [Column("name:1")]
        [StringLength(50)]
        public string name_1 { get; set; }
        [Column("des:1")]
        [StringLength(100)]
        public string des_1 { get; set; }
        [Column("creater_user_id:2")]
        public Nullable<long> creater_user_id_2 { get; set; }
        [Column("insert_date:2")]
        public Nullable<System.DateTime> insert_date_2 { get; set; }
        [Column("modify_date:2")]
        public Nullable<System.DateTime> modify_date_2 { get; set; }
        /// <summary>
        /// ref_no has no StringLength here, while vw_stock_current, vw_stock_report and
        /// vw_stock_detail_report cap it at 100.
        /// </summary>
        public string ref_no { get; set; }
        public Nullable<decimal> rate_inc { get; set; }
        public Nullable<long> ac_no { get; set; }
        /// <summary>
        /// total_amount and total_qty are stored values; nothing in this class derives them from
        /// qty or rate.
        /// </summary>
        public Nullable<decimal> total_amount { get; set; }
        public Nullable<decimal> total_qty { get; set; }
    }
}
