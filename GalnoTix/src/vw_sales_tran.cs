/*
 * Maps rows of a second database view onto an Entity Framework entity laid out like vw_SDC_tran: a
 * plain column set, a set whose database names end in ":1" bound to _1 properties, and a composite
 * key of id and id_1. It lacks Credit_Sale_Rate_1 and remaining_qty. It adds sales_master_id plus
 * master and transaction ids for SQC and SDC. Query materialization fills the properties, and
 * StringLength is checked only when entities are saved as added or modified.
 */
namespace GalnoTix
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Data.Entity.Spatial;
    
    /// <summary>
    /// As in vw_SDC_tran, Brand_Name, Name, Company_Name, Item_Type, Unit, location and godown hold
    /// text while their _1 columns are numeric. Code copying across the two sets must convert each
    /// value.
    /// </summary>
    public class vw_sales_tran
    {
        /// <summary>
        /// Column Order 0 makes id the leading key part. Removing the Order values breaks Entity
        /// Framework 6's key resolution for this two-property key.
        /// </summary>
        [Key]
        [Column(Order = 0)]
        public long id { get; set; }
    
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
    
        public Nullable<System.DateTime> warranty_date { get; set; }
    
        public Nullable<System.DateTime> mfg_date { get; set; }
    
        [StringLength(50)]
        public string ModelNo { get; set; }
    
        [StringLength(50)]
        public string BatchNo { get; set; }
    
        public Nullable<System.DateTime> ExpDate { get; set; }
    
        /// <summary>
        /// Qty and FreeQty are separate nullable columns, and nothing here combines them. A caller
        /// adding them must handle NULL in either, for instance with Qty ?? 0.
        /// </summary>
        public decimal? Qty { get; set; }
    
        [StringLength(50)]
        public string Unit { get; set; }
    
        public decimal? Credit_Sale_Rate { get; set; }
    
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
    
        public Nullable<long> status { get; set; }

        public Nullable<decimal> BaseRate { get; set; }

        /// <summary>
        /// The view exposes this column as "id:1", which is not a legal identifier, so the
        /// attribute maps it to id_1. Rows repeating the same id and id_1 pair come back as one
        /// tracked object per context, which hides such repeats from the caller.
        /// </summary>
        [Key]
        [Column("id:1", Order = 1)]
        public long id_1 { get; set; }

        [Column("Uid:1")]
        [StringLength(50)]
        public string Uid_1 { get; set; }

        /// <summary>
        /// Mapped by property name; it sits where vw_SDC_tran has SDC_master_id.
        /// </summary>
        public Nullable<long> sales_master_id { get; set; }

        [Column("Item_Code:1")]
        [StringLength(40)]
        public string Item_Code_1 { get; set; }

        [Column("Brand_Name:1")]
        public Nullable<long> Brand_Name_1 { get; set; }

        [Column("Name:1")]
        public Nullable<long> Name_1 { get; set; }

        [Column("Item_Description:1")]
        [StringLength(100)]
        public string Item_Description_1 { get; set; }

        [Column("Company_Name:1")]
        public Nullable<long> Company_Name_1 { get; set; }

        [Column("Packing_Size:1")]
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
        public Nullable<System.DateTime> ExpDate_1 { get; set; }

        [Column("Qty:1")]
        public decimal? Qty_1 { get; set; }

        [Column("Unit:1")]
        public decimal? Unit_1 { get; set; }
    
        /// <summary>
        /// Unlike vw_SDC_tran, there is no Credit_Sale_Rate_1 between Unit_1 and MRP_1. Code
        /// written against that entity's full _1 set does not compile against this one.
        /// </summary>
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
    
        public Nullable<long> creater_user_id { get; set; }
    
        [Column("status:1")]
        public Nullable<long> status_1 { get; set; }
    
        [Column("Item_Type:1")]
        public Nullable<long> Item_Type_1 { get; set; }
    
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
        public Nullable<System.DateTime> warranty_date_1 { get; set; }
    
        [Column("mfg_date:1")]
        public Nullable<System.DateTime> mfg_date_1 { get; set; }
    
        [Column("location:1")]
        public decimal? location_1 { get; set; }
    
        [Column("godown:1")]
        public Nullable<long> godown_1 { get; set; }

        /// <summary>
        /// base_rate sits beside BaseRate as a distinct column, and each binds by its exact name.
        /// </summary>
        public Nullable<decimal> base_rate { get; set; }

        /// <summary>
        /// The SO, SQC and SDC master and transaction ids are plain nullable longs with no
        /// navigation properties, so related rows are reached only through explicit joins.
        /// </summary>
        public Nullable<long> SO_master_id { get; set; }

        public Nullable<long> SO_tran_id { get; set; }

        public Nullable<long> SQC_master_id { get; set; }

        public Nullable<long> SQC_tran_id { get; set; }

        [StringLength(100)]
        public string HSN_ACS { get; set; }

        /// <summary>
        /// The percent and amount columns for each tax are independent, and nothing here
        /// recalculates one from the other.
        /// </summary>
        public Nullable<decimal> CGST_in_per { get; set; }

        public Nullable<decimal> CGST_in_Amt { get; set; }

        public Nullable<decimal> SGST_in_per { get; set; }

        public Nullable<decimal> SGST_in_Amt { get; set; }

        public Nullable<decimal> IGST_in_per { get; set; }
        
        public Nullable<decimal> IGST_in_Amt { get; set; }
        
        public Nullable<decimal> Cess_in_per { get; set; }
        
        public Nullable<decimal> Cess_in_Amt { get; set; }

        public Nullable<long> SDC_master_id { get; set; }

        public Nullable<long> SDC_tran_id { get; set; }
    }
}
