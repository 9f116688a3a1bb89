/*
 * Describes one stock report row: item, location and entity ids, entry type and numbers, quantity,
 * batch and serial details, dates, rates and party name. Its fields match the first set in
 * vw_stock_detail_report plus place, and like that class it has no [Key] and no Column renames.
 */
namespace GalnoTix {
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    
    public class vw_stock_report
    {
        /// <summary>
        /// id is a non-nullable long and the only field that cannot be null; every other field is a
        /// nullable value or a string.
        /// </summary>
        public long id { get; set; }
        public Nullable<long> item_master_id { get; set; }
        public string Uid { get; set; }
        public Nullable<long> Company_Name { get; set; }
        public Nullable<long> Item_Type { get; set; }
        public Nullable<long> godown { get; set; }
        public Nullable<long> place { get; set; }
        public Nullable<long> entity_master_id { get; set; }
        public Nullable<long> entity { get; set; }
        public string Name { get; set; }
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
        public Nullable<decimal> Base_Rate { get; set; }
        public Nullable<decimal> Rate { get; set; }
        [StringLength(100)]
        public string PartyName { get; set; }
        public Nullable<long> status { get; set; }
    }
}
