/*
 * Maps one read-only row shape for Entity Framework: a flat record of item, stock, pricing and tax
 * columns, followed by a second set that reuses the same base column names under a ':1' suffix,
 * plus a QC_master_id link. Entity Framework identifies each row by the pair id and id_1, so two
 * rows that share both values resolve to one entity. No property computes or validates anything;
 * each is filled straight from its column when rows are read.
 */
namespace GalnoTix.model
{   
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    public class vw_QC_tran
    {
        /// <summary>
        /// First half of the composite key. When a class carries more than one [Key], Entity
        /// Framework needs an explicit Column Order to fix the key order, so Order 0 places this
        /// before id_1.
        /// </summary>
        [Key]
        [Column(Order = 0)]
        public long id { get; set; }
        /// <summary>
        /// No StringLength is declared here, unlike the neighbouring text columns, so no length
        /// check applies to this value.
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
        /// <summary>
        /// Also unbounded, so any length passes validation.
        /// </summary>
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
        /// <summary>
        /// Nullable like every amount in this class. C# lifted arithmetic gives Qty * Pur_Rate as
        /// null when either side is null, for example null * 12.5 gives null rather than 0, so
        /// callers must handle null before summing.
        /// </summary>
        public decimal? Qty { get; set; }
        [StringLength(50)]
        public string Unit { get; set; }
        public decimal? Pur_Rate { get; set; }
        public decimal? MRP { get; set; }
        public decimal? Amount { get; set; }
        public decimal? FreeQty { get; set; }
        public decimal? Disc_in_Per { get; set; }
        public decimal? DisAmt { get; set; }
        public decimal? SchemePer { get; set; }
        public decimal? SchemeAmt { get; set; }
        public decimal? Vat_in_Per { get; set; }
        public decimal? VATAmt { get; set; }
        /// <summary>
        /// The CGST, SGST, IGST and Cess columns, and HSN_ACS, exist only in this first set and
        /// have no ':1' counterparts below.
        /// </summary>
        public decimal? CGST_in_per { get; set; }
        public decimal? CGST_in_Amt { get; set; }
        public decimal? SGST_in_per { get; set; }
        public decimal? SGST_in_Amt { get; set; }
        public decimal? IGST_in_per { get; set; }
        public decimal? IGST_in_Amt { get; set; }
        public decimal? Cess_in_per { get; set; }
        public decimal? Cess_in_Amt { get; set; }
        public string HSN_ACS { get; set; }
        public decimal? ExpPer { get; set; }
        public decimal? ExpAmt { get; set; }
        public decimal? Total { get; set; }
        public long? status { get; set; }
        public decimal? BaseRate { get; set; }
        /// <summary>
        /// Second half of the key, read from the column literally named 'id:1'. The Column
        /// attribute is required because a C# name cannot contain a colon. As a non-nullable long,
        /// it cannot hold a row whose 'id:1' is null, so such a row cannot be read into this class.
        /// </summary>
        [Key]
        [Column("id:1", Order = 1)]
        public long id_1 { get; set; }

        [Column("Uid:1")]
        [StringLength(50)]
        public string Uid_1 { get; set; }
        /// <summary>
        /// Exists only in the second set and has no unsuffixed twin, so it needs no Column name
        /// override.
        /// </summary>
        public long? QC_master_id { get; set; }
        [Column("Item_Code:1")]
        [StringLength(40)]
        public string Item_Code_1 { get; set; }
        /// <summary>
        /// This ':1' copy is a nullable long while Brand_Name above is text. Name_1,
        /// Company_Name_1, Item_Type_1, Unit_1, godown_1 and location_1 are numeric against text in
        /// the first set in the same way, so values cannot be copied across the halves without
        /// conversion.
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
        [Column("Pur_Rate:1")]
        public decimal? Pur_Rate_1 { get; set; }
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
        /// Has no suffix and appears only once, so it maps by its own name.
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
        /// <summary>
        /// A column separate from BaseRate above, mapped independently; nothing here keeps the two
        /// equal.
        /// </summary>
        public decimal? base_rate { get; set; }
        /// <summary>
        /// Appears only once, with no ':1' twin, and is nullable, so a missing value reads as null
        /// rather than 0.
        /// </summary>
        public decimal? remaining_qty { get; set; }
    }
}
