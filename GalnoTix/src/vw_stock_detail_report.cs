/*
 * Describes a stock report row built from two matching field sets: id through status, then the
 * same fields again with a '1' suffix, field for field with the same types and string lengths.
 * Unlike vw_stock_current and vw_stock_tran, no property here is marked [Key] or renamed by a
 * Column attribute.
 */
namespace GalnoTix {
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    
    public class vw_stock_detail_report
    {
        public long id { get; set; }
        public Nullable<long> item_master_id { get; set; }
        /// <summary>
        /// Name and Uid, like Name1 and Uid1 below, have no StringLength, while vw_stock_current
        /// caps both Name and Uid at 50.
        /// </summary>
        public string Name { get; set; }
        public string Uid { get; set; }
        public Nullable<long> Company_Name { get; set; }
        public Nullable<long> Item_Type { get; set; }
        public Nullable<long> godown { get; set; }
        public Nullable<long> entity_master_id { get; set; }
        public Nullable<long> entity { get; set; }
        public Nullable<System.DateTime> EntryDate { get; set; }
        [StringLength(100)]
        public string EntryType { get; set; }
        [StringLength(50)]
        public string tr_no { get; set; }
        [StringLength(100)]
        public string ref_no { get; set; }
        public Nullable<decimal> qty { get; set; }
        [StringLength(50)]
        public string batch_no { get; set; }
        [StringLength(50)]
        public string serial_no { get; set; }
        [StringLength(50)]
        public string imei_no { get; set; }
        public Nullable<System.DateTime> mfg_date { get; set; }
        public Nullable<System.DateTime> expiry_date { get; set; }
        public Nullable<System.DateTime> warranty_date { get; set; }
        /// <summary>
        /// Base_Rate and Rate are stored side by side; this class enforces no relation between
        /// them.
        /// </summary>
        public Nullable<decimal> Base_Rate { get; set; }
        public Nullable<decimal> Rate { get; set; }
        [StringLength(100)]
        public string PartyName { get; set; }
        public Nullable<long> status { get; set; }
        /// <summary>
        /// id1 starts the second set and, like id, is a non-nullable long; every other numeric and
        /// date field in both sets is nullable.
        /// </summary>
        public long id1 { get; set; }
        public Nullable<long> item_master_id1 { get; set; }
        public string Name1 { get; set; }
        public string Uid1 { get; set; }
        public Nullable<long> Company_Name1 { get; set; }
        public Nullable<long> Item_Type1 { get; set; }
        public Nullable<long> godown1 { get; set; }
        public Nullable<long> entity_master_id1 { get; set; }
        public Nullable<long> entity1 { get; set; }
        public Nullable<System.DateTime> EntryDate1 { get; set; }
        [StringLength(100)]
        public string EntryType1 { get; set; }
        [StringLength(50)]
        public string tr_no1 { get; set; }
        [StringLength(100)]
        public string ref_no1 { get; set; }
        public Nullable<decimal> qty1 { get; set; }
        [StringLength(50)]
        public string batch_no1 { get; set; }
        [StringLength(50)]
        public string serial_no1 { get; set; }
        [StringLength(50)]
        public string imei_no1 { get; set; }
        public Nullable<System.DateTime> mfg_date1 { get; set; }
        public Nullable<System.DateTime> expiry_date1 { get; set; }
        public Nullable<System.DateTime> warranty_date1 { get; set; }
        public Nullable<decimal> Base_Rate1 { get; set; }
        public Nullable<decimal> Rate1 { get; set; }
        [StringLength(100)]
        public string PartyName1 { get; set; }
        /// <summary>
        /// status1 closes the second set, matching status; nothing here checks that the two sets
        /// agree.
        /// </summary>
        public Nullable<long> status1 { get; set; }
    }
}
