/*
 * Maps one row that carries two sets of like-named columns. The first set is unsuffixed and holds
 * item, batch, quantity, rate, discount, tax and total columns. The second set uses column names
 * ending in ":1". Further id links and tax split columns follow. There is no logic, so every
 * figure is whatever the row was loaded with.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace GalnoTix
{
    public class vw_cash_sales_tran
    {
        /// <summary>
        /// id and id_1 together form a composite key. With Entity Framework, the Column Order
        /// values fix their sequence, so a key lookup such as Find takes (id, id_1) in that order.
        /// </summary>
        [Key]
        [Column(Order = 0)]
        public long id { get; set; }
        /// <summary>
        /// Sr_No has no StringLength, unlike the other text columns, so no length limit is
        /// validated for it.
        /// </summary>
        public string Sr_No { get; set; }
        [StringLength(50)]
        public string Uid { get; set; }
        [StringLength(40)]
        public string Item_Code { get; set; }
        [StringLength(100)]
        public string Brand_Name { get; set; }
        [StringLength(50)]
        public string Name { get; set; }
        [StringLength(100)]
        public string Item_Description { get; set; }

        [StringLength(50)]
        public string Item_Type { get; set; }
        [StringLength(50)]
        public string Company_Name { get; set; }
        [StringLength(30)]
        public string Packing_Size { get; set; }
        [StringLength(50)]
        public string godown { get; set; }
        [StringLength(50)]
        public string location { get; set; }
        [StringLength(20)]
        public string Colour { get; set; }
        public decimal? ItemSize { get; set; }
        public decimal? UNO { get; set; }
        [StringLength(50)]
        public string SysBatchNo { get; set; }
        [StringLength(100)]
        public string imei_no { get; set; }
        [StringLength(100)]
        public string serial_no { get; set; }
        public DateTime? warranty_date { get; set; }
        public DateTime? mfg_date { get; set; }
        [StringLength(50)]
        public string ModelNo { get; set; }

        [StringLength(50)]
        public string BatchNo { get; set; }
        public DateTime? ExpDate { get; set; }
        public decimal? Qty { get; set; }
        [StringLength(50)]
        public string Unit { get; set; }

        /// <summary>
        /// None of the rate, percentage or amount columns are computed here. Changing Qty or a rate
        /// does not update Amount or Total.
        /// </summary>
        public decimal? Cash_Sale_Rate { get; set; }
        public decimal? MRP { get; set; }
        public decimal? Amount { get; set; }
        public decimal? FreeQty { get; set; }

        public decimal? Disc_in_Per { get; set; }
        public decimal? DisAmt { get; set; }

        public decimal? SchemePer { get; set; }
        public decimal? SchemeAmt { get; set; }

        public decimal? Vat_in_Per { get; set; }
        public decimal? VATAmt { get; set; }

        public decimal? ExpPer { get; set; }
        public decimal? ExpAmt { get; set; }

        public decimal? Total { get; set; }
       
        public long? status { get; set; }

        /// <summary>
        /// BaseRate and base_rate further down are separate properties mapped to separate columns
        /// by name.
        /// </summary>
        public decimal? BaseRate { get; set; }

        /// <summary>
        /// id_1 is the second key part and maps to the column named "id:1".
        /// </summary>
        [Key]
        [Column("id:1", Order = 1)]
        public long id_1 { get; set; }
        /// <summary>
        /// A name such as "Uid:1" is not a valid C# identifier, so [Column] binds each such column
        /// to a property ending in _1. Properties without [Column] bind to a column of their own
        /// name.
        /// </summary>
        [Column("Uid:1")]
        [StringLength(50)]
        public string Uid_1 { get; set; }
        public long? cash_sales_master_id { get; set; }
        [Column("Item_Code:1")]
        [StringLength(40)]
        public string Item_Code_1 { get; set; }
        /// <summary>
        /// Several _1 counterparts differ in type from their unsuffixed namesakes. Brand_Name,
        /// Name, Company_Name and Item_Type are text above but long? here. Unit and location become
        /// decimal?, and godown becomes long?. Values therefore cannot be copied between the two
        /// sets as they are.
        /// </summary>
        [Column("Brand_Name:1")]
        public long? Brand_Name_1 { get; set; }
        [Column("Name:1")]
        public long? Name_1 { get; set; }
        [Column("Item_Description:1")]
        [StringLength(100)]
        public string Item_Description_1 { get; set; }
        [Column("Company_Name:1")]
        public long? Company_Name_1 { get; set; }
        [Column("Packing_Size:1")]
        [StringLength(30)]
        public string Packing_Size_1 { get; set; }
        [Column("Colour:1")]
        [StringLength(20)]
        public string Colour_1 { get; set; }
        [Column("ItemSize:1")]
        public decimal? ItemSize_1 { get; set; }
        [Column("ModelNo:1")]
        [StringLength(50)]
        public string ModelNo_1 { get; set; }
        [Column("BatchNo:1")]
        [StringLength(50)]
        public string BatchNo_1 { get; set; }
        [Column("ExpDate:1")]
        public DateTime? ExpDate_1 { get; set; }
        [Column("Qty:1")]
        public decimal? Qty_1 { get; set; }
        [Column("Unit:1")]
        public decimal? Unit_1 { get; set; }
        [Column("Cash_Sale_Rate:1")]
        public decimal? Cash_Sale_Rate_1 { get; set; }
        [Column("MRP:1")]
        public decimal? MRP_1 { get; set; }
        [Column("Amount:1")]
        public decimal? Amount_1 { get; set; }
        [Column("FreeQty:1")]
        public decimal? FreeQty_1 { get; set; }

        [Column("Disc_in_Per:1")]
        public decimal? Disc_in_Per_1 { get; set; }
        [Column("DisAmt:1")]
        public decimal? DisAmt_1 { get; set; }

        [Column("Vat_in_Per:1")]
        public decimal? Vat_in_Per_1 { get; set; }
        [Column("VATAmt:1")]
        public decimal? VATAmt_1 { get; set; }

        [Column("ExpPer:1")]
        public decimal? ExpPer_1 { get; set; }
        [Column("ExpAmt:1")]
        public decimal? ExpAmt_1 { get; set; }

        [Column("Total:1")]
        public decimal? Total_1 { get; set; }
        [Column("UNO:1")]
        public decimal? UNO_1 { get; set; }
        [Column("SysBatchNo:1")]
        [StringLength(50)]
        public string SysBatchNo_1 { get; set; }
        /// <summary>
        /// creater_user_id has no [Column] attribute and no unsuffixed twin, so it binds to a
        /// column of the same name.
        /// </summary>
        public long? creater_user_id { get; set; }

        [Column("status:1")]
        public long? status_1 { get; set; }

        [Column("Item_Type:1")]
        public long? Item_Type_1 { get; set; }

        [Column("SchemePer:1")]
        public decimal? SchemePer_1 { get; set; }
        [Column("SchemeAmt:1")]
        public decimal? SchemeAmt_1 { get; set; }

        [Column("imei_no:1")]
        [StringLength(100)]
        public string imei_no_1 { get; set; }
        [Column("serial_no:1")]
        [StringLength(100)]
        public string serial_no_1 { get; set; }
        [Column("warranty_date:1")]
        public DateTime? warranty_date_1 { get; set; }
        [Column("mfg_date:1")]
        public DateTime? mfg_date_1 { get; set; }

        [Column("location:1")]
        public decimal? location_1 { get; set; }

        [Column("godown:1")]
        public long? godown_1 { get; set; }
        public decimal? base_rate { get; set; }
        public long? SO_master_id { get; set; }
        public long? SO_tran_id { get; set; }
        public long? SQC_master_id { get; set; }
        public long? SQC_tran_id { get; set; }
        [StringLength(100)]
        public string HSN_ACS { get; set; }
        /// <summary>
        /// Each percentage and amount pair is stored side by side, and nothing here checks that an
        /// amount matches its percentage.
        /// </summary>
        public decimal? CGST_in_per { get; set; }
        public decimal? CGST_in_Amt { get; set; }
        public decimal? SGST_in_per { get; set; }
        public decimal? SGST_in_Amt { get; set; }
        public decimal? IGST_in_per { get; set; }
        public decimal? IGST_in_Amt { get; set; }
        public decimal? Cess_in_per { get; set; }
        public decimal? Cess_in_Amt { get; set; }
        public long? SDC_master_id { get; set;}
        public long? SDC_tran_id { get; set; }
    }
}
