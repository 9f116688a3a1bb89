/*
 * Describes a wide current-stock row that carries item fields together with columns whose names
 * repeat with ':1', ':2' or ':3' suffixes. Each of those is mapped to a C# property through a
 * Column attribute, because a colon cannot appear in an identifier. Only id is marked [Key]; id_1,
 * id_2 and id_3 are nullable and get Order 1 to 3. Two read-only properties, exp_days and
 * warr_days, are computed from expiry_date and warranty_date against the local date on each read,
 * so their values change from day to day without any stored field changing.
 */
namespace GalnoTix {
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    
    public class vw_stock_current
    {
        [Key]
        [Column(Order = 0)]
        public long id { get; set; }
        [StringLength(50)]
        public string Uid { get; set; }
        [StringLength(40)]
        public string Item_Code { get; set; }
        /// <summary>
        /// Brand_Name, Item_Type and Company_Name are nullable longs, while BrandName, ItemType and
        /// CompanyName next to them are strings, so the underscored and plain names are not
        /// interchangeable.
        /// </summary>
        public Nullable<long> Brand_Name { get; set; }
        public string BrandName { get; set; }
        [StringLength(50)]
        public string Name { get; set; }
        [StringLength(100)]
        public string Item_Description { get; set; }
        public Nullable<long> Item_Type { get; set; }
        public string ItemType { get; set; }
        public Nullable<long> Company_Name { get; set; }
        public string CompanyName { get; set; }
        [StringLength(30)]
        public string Packing_Size { get; set; }
        [StringLength(20)]
        public string Colour { get; set; }
        public Nullable<decimal> ItemSize { get; set; }
        public Nullable<System.DateTime> tran_date { get; set; }
        [StringLength(100)]
        public string narration { get; set; }
        public Nullable<decimal> qty { get; set; }
        public Nullable<decimal> rate { get; set; }
        public Nullable<decimal> rate_inc { get; set; }
        public Nullable<long> godown { get; set; }
        public Nullable<long> place { get; set; }
        /// <summary>
        /// godown_11 reads the column named godown_1, whereas the property godown_1 below reads
        /// godown:1; renaming either property without its attribute would change which column it
        /// binds to.
        /// </summary>
        [Column("godown_1")]
        [StringLength(50)]
        public string godown_11 { get; set; }
        /// <summary>
        /// Same split as for godown: place_11 reads column place_1, and place_1 reads place:1.
        /// </summary>
        [Column("place_1")]
        [StringLength(50)]
        public string place_11 { get; set; }
        [StringLength(50)]
        public string batch_no { get; set; }
        public Nullable<System.DateTime> mfg_date { get; set; }
        public Nullable<System.DateTime> expiry_date { get; set; }
    
        /// <summary>
        /// Whole days from today's local date to expiry_date, or null when expiry_date is null.
        /// Today is taken at midnight, so the expiry's time of day counts: 3 days ahead at 00:00
        /// gives 3, and 5 days ahead at 12:00 gives 5.5, which Math.Round's default to-even
        /// rounding makes 6, while 4.5 would give 4. A past expiry gives a negative count.
        /// </summary>
        public Nullable<long> exp_days
        {
            get
            {
                DateTime? expiry_date = this.expiry_date;
                if (expiry_date.HasValue)
                {
                    // Both operands are non-null here, so remaining always has a value and .Value
                    // below cannot throw.
                    TimeSpan? remaining = expiry_date.Value - DateTime.Now.Date;
                    return new long?(Convert.ToInt64(Math.Round(remaining.Value.TotalDays, 0)));
                }
                return new long?();
            }
        }
    
        [StringLength(50)]
        public string serial_no { get; set; }
        [StringLength(50)]
        public string imei_no { get; set; }
        public Nullable<System.DateTime> warranty_date { get; set; }

        /// <summary>
        /// Same computation as exp_days, applied to warranty_date: a warranty date of yesterday at
        /// midnight gives -1, and a null date gives null.
        /// </summary>
        public Nullable<long> warr_days
        {
            get
            {
                DateTime? warranty_date = this.warranty_date;
                if (warranty_date.HasValue)
                {
                    TimeSpan? remaining = warranty_date.Value - DateTime.Now.Date;
                    return new long?(Convert.ToInt64(Math.Round(remaining.Value.TotalDays, 0)));
                }
                return new long?();
            }
        }
    
        [Column("id:1", Order=1)]
        public Nullable<long> id_1 { get; set; }
        public Nullable<long> item_master_id { get; set; }
        [Column("tran_date:1")]
        public Nullable<System.DateTime> tran_date_1 { get; set; }
        [Column("narration:2")]
        [StringLength(100)]
        public string narration_2 { get; set; }
        [Column("qty:2")]
        public Nullable<decimal> qty_2 { get; set; }
        [Column("rate:1")]
        public Nullable<decimal> rate_1 { get; set; }
        [Column("godown:1")]
        public Nullable<long> godown_1 { get; set; }
        [Column("place:1")]
        public Nullable<long> place_1 { get; set; }
        [Column("batch_no:1")]
        [StringLength(50)]
        public string batch_no_1 { get; set; }
        [Column("expiry_date:1")]
        public Nullable<System.DateTime> expiry_date_1 { get; set; }
        [Column("serial_no:1")]
        [StringLength(50)]
        public string serial_no_1 { get; set; }
        [Column("imei_no:1")]
        [StringLength(50)]
        public string imei_no_1 { get; set; }
        [Column("warranty_date:1")]
        public Nullable<System.DateTime> warranty_date_1 { get; set; }
        public Nullable<long> creater_user_id { get; set; }
        public Nullable<System.DateTime> insert_date { get; set; }
        public Nullable<System.DateTime> modify_date { get; set; }
        public Nullable<long> entity { get; set; }
        public Nullable<long> entity_master_id { get; set; }
        public Nullable<long> self_id { get; set; }
        public Nullable<long> status { get; set; }
        [StringLength(100)]
        public string ref_no { get; set; }
        public Nullable<long> ac_no { get; set; }
        [StringLength(50)]
        public string tr_no { get; set; }
        [Column("id:2", Order=2)]
        public Nullable<long> id_2 { get; set; }
        [Column("name:1")]
        [StringLength(50)]
        public string name_1 { get; set; }
        [StringLength(100)]
        public string des { get; set; }
        [Column("creater_user_id:1")]
        public Nullable<long> creater_user_id_1 { get; set; }
        [Column("insert_date:1")]
        public Nullable<System.DateTime> insert_date_1 { get; set; }
        [Column("modify_date:1")]
        public Nullable<System.DateTime> modify_date_1 { get; set; }
        [Column("id:3", Order=3)]
        public Nullable<long> id_3 { get; set; }
        [Column("name:2")]
        [StringLength(50)]
        public string name_2 { get; set; }
        [Column("des:1")]
        [StringLength(100)]
        public string des_1 { get; set; }
        [Column("creater_user_id:2")]
        public Nullable<long> creater_user_id_2 { get; set; }
        [Column("insert_date:2")]
        public Nullable<System.DateTime> insert_date_2 { get; set; }
        /// <summary>
        /// Valuation and Reorder_Level_Stock have no Column attribute, so although they sit among
        /// the ':2' fields they are not renamed.
        /// </summary>
        public Nullable<decimal> Valuation { get; set; }
        public Nullable<decimal> Reorder_Level_Stock { get; set; }
        [Column("modify_date:2")]
        public Nullable<System.DateTime> modify_date_2 { get; set; }
    }
}
