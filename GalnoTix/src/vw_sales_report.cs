/*
 * Entity Framework row class for sales lines with the same layout as the purchase report class:
 * unsuffixed item columns, a second set with ":1" column names, and a header group with ":2" names
 * plus Type, entity and salesman. Credit_Sale_Rate takes the place of a purchase rate, and the SO,
 * SQC and SDC id columns take the place of PO, QC and DC ones. The four key parts id, id:1, Id:2
 * and Account_Id jointly identify a row.
 */
namespace GalnoTix
{
    using System;
    using System.Data.Entity.ModelConfiguration;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    public class vw_sales_report
    {

        /// <summary>
        /// EF6 needs Column Order 0 to 3 on the four keys to form the composite key. Each key is a
        /// non-nullable long, so a null in any key column fails when rows are materialized.
        /// </summary>
        [Key]
        [Column(Order = 0)]
        public long id { get; set; }
        [StringLength(50)]
        public string Uid { get; set; }
        [StringLength(40)]
        public string Item_Code { get; set; }
        [StringLength(100)]
        public string Brand_Name { get; set; }
        [StringLength(50)]
        public string Name { get; set; }
        /// <summary>
        /// [NotMapped] keeps this out of every query and insert, so it is null after loading until
        /// code assigns it.
        /// </summary>
        [NotMapped]
        public string SecondPartyName { get; set; }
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
        public long? status { get; set; }
        public decimal? BaseRate { get; set; }
        /// <summary>
        /// Maps to the column named id:1. In a tracking query, result rows equal in all four key
        /// values, say id 12, id:1 40, Id:2 6 and Account_Id 3, yield one shared instance carrying
        /// the first row's data.
        /// </summary>
        [Key]
        [Column("id:1",Order=1)]
        public long id_1 { get; set; }
        [Column("Uid:1")]
        [StringLength(50)]
        public string Uid_1 { get; set; }
        public long? sales_master_id { get; set; }
        [Column("Item_Code:1")]
        [StringLength(40)]
        public string Item_Code_1 { get; set; }
        /// <summary>
        /// The :1 versions of Brand_Name, Name, Company_Name, Item_Type and godown are long?, while
        /// their unsuffixed partners are strings.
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
        /// <summary>
        /// Unit_1 is decimal? while Unit is a string.
        /// </summary>
        [Column("Unit:1")]
        public decimal? Unit_1 { get; set; }
        [Column("Credit_Sale_Rate:1")]
        public decimal? Credit_Sale_Rate_1 { get; set; }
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
        /// Properties without a Column attribute map to columns of the same name; the :1 and :2
        /// forms appear only where a name would repeat.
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
        /// <summary>
        /// location_1 is decimal? though location is a string.
        /// </summary>
        [Column("location:1")]
        public decimal? location_1 { get; set; }
        [Column("godown:1")]
        public long? godown_1 { get; set; }
        /// <summary>
        /// base_rate and BaseRate are distinct decimal? columns; no link between them is kept here.
        /// </summary>
        public decimal? base_rate { get; set; }
        public long? SO_master_id { get; set; }
        public long? SO_tran_id { get; set; }
        public long? SQC_master_id { get; set; }
        public long? SQC_tran_id { get; set; }
        [StringLength(100)]
        public string HSN_ACS { get; set; }
        public decimal? CGST_in_per { get; set; }
        public decimal? CGST_in_Amt { get; set; }
        public decimal? SGST_in_per { get; set; }
        public decimal? SGST_in_Amt { get; set; }
        public decimal? IGST_in_per { get; set; }
        public decimal? IGST_in_Amt { get; set; }
        public decimal? Cess_in_per { get; set; }
        public decimal? Cess_in_Amt { get; set; }
        public long? SDC_master_id { get; set; }
        public long? SDC_tran_id { get; set; }
        public long? stock_tran_id { get; set; }
        /// <summary>
        /// Third key part, named Id:2 to stay apart from id and id:1.
        /// </summary>
        [Key]
        [Column("Id:2",Order=2)]
        public long Id_2 { get; set; }
        /// <summary>
        /// Type, like entity and salesman below, exists only in this sales class, not in the
        /// purchase one.
        /// </summary>
        [StringLength(50)]
        public string Type { get; set; }
        [StringLength(50)]
        public string TrNo { get; set; }
        [StringLength(50)]
        public string RefNo { get; set; }
        public DateTime? TrDate { get; set; }
        /// <summary>
        /// Fourth key part; DatabaseGeneratedOption.None makes EF write the held value on insert
        /// rather than read one back from the store.
        /// </summary>
        [Key]
        [Column(Order = 3)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public long Account_Id { get; set; }
        /// <summary>
        /// Name:2 needs the suffix because Name and Name:1 already exist in this row.
        /// </summary>
        [Column("Name:2")]
        [StringLength(100)]
        public string Name_2 { get; set; }
        [StringLength(100)]
        public string Area { get; set; }
        [StringLength(200)]
        public string Detailed_Address { get; set; }
        /// <summary>
        /// Header amounts are nullable and stored as read; no relation between TotalAmount,
        /// NetAmount and GrossAmount is enforced.
        /// </summary>
        public decimal? TotalAmount { get; set; }
        public decimal? NetAmount { get; set; }
        public decimal? GrossAmount { get; set; }
        public DateTime? DueDate { get; set; }
        /// <summary>
        /// entity has no StringLength, so EF applies no length check to it, and salesman is a
        /// nullable long.
        /// </summary>
        public string entity { get; set; }
        public long? salesman { get; set; }
    }
}
