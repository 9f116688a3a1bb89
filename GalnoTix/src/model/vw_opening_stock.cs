/*
 * Flat row shape for an opening stock view that joins item, stock transaction, godown and place
 * data. Repeated source column names carry a suffix such as ":1" or ":2", and Column attributes
 * map them to C# properties with "_1" or "_2". The key is id with id_1. Names, codes and stock
 * details sit side by side with their numeric ids.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;

namespace GalnoTix.model
{
    public class vw_opening_stock
    {
        /// <summary>
        /// id is the first half of the composite key; id_1 is the second.
        /// </summary>
        [Key,Column(Order =0)]
        public long id { get; set; }
        [StringLength(50)]
        public string Uid { get; set; }
        [StringLength(40)]
        public string Item_Code { get; set; }
        public long? Brand_Name { get; set; }
        [StringLength(100)]
        public string BrandName { get; set; }
        [StringLength(50)]
        public string Name { get; set; }
        [StringLength(100)]
        public string Item_Description { get; set; }
        public long? Item_Type { get; set; }
        [StringLength(50)]
        public string ItemType { get; set; }
        public long? Company_Name { get; set; }
        [StringLength(50)]
        public string CompanyName { get; set; }
        [StringLength(30)]
        public string Packing_Size { get; set; }
        [StringLength(20)]
        public string Colour { get; set; }
        public decimal? ItemSize { get; set; }
        public decimal? qty { get; set; }
 
        /// <summary>
        /// Valuation has an internal setter, so code outside this assembly can read it but not
        /// assign it.
        /// </summary>
        public decimal? Valuation { get; internal set; }
        public decimal? rate { get; set; }
        public long? godown { get; set; }
        public long? place { get; set; }
        [StringLength(50)]
        public string batch_no { get; set; } 
        public DateTime? expiry_date { get; set; } 
        [StringLength(50)]
        public string serial_no { get; set; } 
        [StringLength(50)]
        public string imei_no { get; set; } 
        public DateTime? warranty_date { get; set; }
        public decimal? Reorder_Level_Stock { get; set; }
        public DateTime? tran_date { get; set; }
        /// <summary>
        /// The ":1" in a column name cannot appear in a C# identifier, so Column maps it:
        /// narration_1 reads column "narration:1".
        /// </summary>
        [Column("narration:1")]
        [StringLength(100)]
        public string narration_1 { get; set; }
        [Column("qty:1")]
        public decimal? qty_1 { set; get; }
        /// <summary>
        /// id_1 maps to column "id:1" and is key part 1; with id it must be unique per row.
        /// </summary>
        [Key, Column("id:1", Order = 1)]
        public long id_1 { get; set; }
        public long? item_master_id { get; set; }
        [Column("tran_date:1")]
        public DateTime? tran_date_1 { get; set; }
        [Column("narration:2")]
        [StringLength(100)]
        public string narration_2 { get; set; }

        [Column("qty:2")]
        public decimal? qty_2 { set; get; }

        [Column("rate:1")]
        public decimal? rate_1 { get; set; }

        [Column("godown:1")]
        public long? godown_1 { get; set; }

        [Column("place:1")]
        public long? place_1 { get; set; }

        [Column("batch_no:1")]
        [StringLength(50)]
        public string batch_no_1 { get; set; }

        [Column("expiry_date:1")]
        public DateTime? expiry_date_1 { get; set; }

        [Column("serial_no:1")]
        [StringLength(50)]
        public string serial_no_1 { get; set; }

        [Column("imei_no:1")]
        [StringLength(50)]
        public string imei_no_1 { get; set; }

        [Column("warranty_date:1")]
        public DateTime? warranty_date_1 { get; set; }
        public long? creater_user_id { get; set; }
        
        public DateTime? insert_date { get; set; }
        
        public DateTime? modify_date { get; set; }

        public long? entity { get; set; }
        public long? entity_master_id { get; set; }
         
        public long? self_id { get; set; }
        public long? status { get; set; }
        public decimal? rate_inc { get; set; } 
        [StringLength(100)]
        public string ref_no { get; set; }
        public long? ac_no { get; set; }
        [StringLength(50)]
        public string tr_no { get; set; }
        public decimal? total_amount { get; set; }
        public decimal? total_qty { get; set; }

        /// <summary>
        /// id_2 and id_3 carry a column Order but no Key, so they are not part of the key.
        /// </summary>
        [Column("id:2",Order =2)]
        public long? id_2 { get; set; }

        [Column("name:1")]
        [StringLength(50)]
        public string name_1 { get; set; }
        [StringLength(100)]
        public string des { get; set; }

        [Column("creater_user_id:1")]
        public long? creater_user_id_1 { get; set; }

        [Column("insert_date:1")]
        public DateTime? insert_date_1 { get; set; }
  

        [Column("modify_date:1")]
        public DateTime? modify_date_1 { get; set; }

        [Column("id:3", Order = 3)]
        public long? id_3 { get; set; }

        [Column("name:2")]
        [StringLength(50)]
        public string name_2 { get; set; }

        [Column("des:1")]
        [StringLength(100)]
        public string des_1 { get; set; }

        [Column("creater_user_id:2")]
        public long? creater_user_id_2 { get; set; }

        [Column("insert_date:2")]
        public DateTime? insert_date_2 { get; set; }


        [Column("modify_date:2")]
        public DateTime? modify_date_2 { get; set; }

        /// <summary>
        /// godown_11 maps to a column named "godown_1" (string, up to 50) while godown_1 maps to
        /// "godown:1" (long?), so the two similar names are different columns.
        /// </summary>
        [Column("godown_1")]
        [StringLength(50)]
        public string godown_11 { get; set; }

        /// <summary>
        /// place_11 likewise reads column "place_1", while place_1 reads "place:1".
        /// </summary>
        [Column("place_1")]
        [StringLength(50)]
        public string place_11 { get; set; }

        /// <summary>
        /// mfg_date has no suffixed copy, unlike most stock fields above.
        /// </summary>
        public DateTime? mfg_date { get; set; }
    }
}
