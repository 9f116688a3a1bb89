/*
 * Maps one row shape for Entity Framework 6, with data annotations supplying every mapping rule,
 * since the class has no logic of its own. Each property is a column. Those whose database name
 * ends in ":1" are renamed through Column attributes, because a colon cannot appear in a C#
 * identifier. Rows are identified by the pair id and id_1. Most value columns are nullable, so
 * code reading them must handle null.
 */
using System;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Data.Common;

namespace GalnoTix
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;

    public class vw_SQC_tran
    {
        /// <summary>
        /// Key plus Column Order makes id the first half of a two-part key with id_1. EF6 rejects a
        /// composite key whose order it cannot determine, so both Order values must stay. In a
        /// tracking query, rows with equal id and id_1 resolve to the same object.
        /// </summary>
        [Key, Column(Order = 0)]
        public long id { get; set; }
        /// <summary>
        /// With no StringLength, EF puts no length limit on Sr_No, unlike the text columns around
        /// it. Packing_Size below is the same.
        /// </summary>
        public string Sr_No { get; set; }
        /// <summary>
        /// StringLength is checked by EF validation on SaveChanges, so a Uid longer than 50
        /// characters fails there instead of reaching the database. Every other limit below works
        /// the same way.
        /// </summary>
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
        /// <summary>
        /// A database NULL arrives as null rather than zero, so sums over these fields need a null
        /// check or a default.
        /// </summary>
        public Nullable<decimal> ItemSize { get; set; }
        public Nullable<decimal> UNO { get; set; }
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
        public Nullable<decimal> Qty { get; set; }
        [StringLength(50)]
        public string Unit { get; set; }
        public Nullable<decimal> Credit_Sale_Rate { get; set; }
        public Nullable<decimal> MRP { get; set; }
        public Nullable<decimal> Amount { get; set; }
        public Nullable<decimal> FreeQty { get; set; }
        public Nullable<decimal> Disc_in_Per { get; set; }
        public Nullable<decimal> DisAmt { get; set; }
        public Nullable<decimal> SchemePer { get; set; }
        public Nullable<decimal> SchemeAmt { get; set; }
        public Nullable<decimal> Vat_in_Per { get; set; }
        public Nullable<decimal> VATAmt { get; set; }
        public Nullable<decimal> ExpPer { get; set; }
        public Nullable<decimal> ExpAmt { get; set; }
        public Nullable<decimal> Total { get; set; }
        public Nullable<long> status { get; set; }
        public Nullable<decimal> BaseRate { get; set; }
        /// <summary>
        /// The database column is literally named id:1. The attribute maps it to id_1, and Order =
        /// 1 makes it the second key part. The property can be renamed freely, but changing the
        /// quoted name breaks the mapping.
        /// </summary>
        [Key, Column("id:1", Order = 1)]
        public long id_1 { get; set; }
        [Column("Uid:1")]
        [StringLength(50)]
        public string Uid_1 { get; set; }
        /// <summary>
        /// With no Column attribute, EF maps this property to a column of exactly the same name.
        /// </summary>
        public Nullable<long> SQC_master_id { get; set; }
        [Column("Item_Code:1")]
        [StringLength(40)]
        public string Item_Code_1 { get; set; }
        /// <summary>
        /// Brand_Name_1 is a long while Brand_Name is a string. Name_1, Company_Name_1 and
        /// Item_Type_1 differ from their unsuffixed partners in the same way, so values cannot be
        /// copied across without conversion.
        /// </summary>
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
        public Nullable<decimal> ItemSize_1 { get; set; }
        [Column("ModelNo:1")]
        [StringLength(50)]
        public string ModelNo_1 { get; set; }
        [Column("BatchNo:1")]
        [StringLength(50)]
        public string BatchNo_1 { get; set; }
        [Column("ExpDate:1")]
        public Nullable<System.DateTime> ExpDate_1 { get; set; }
        [Column("Qty:1")]
        public Nullable<decimal> Qty_1 { get; set; }
        /// <summary>
        /// Unit_1 is decimal, although Unit above is a string of up to 50 characters.
        /// </summary>
        [Column("Unit:1")]
        public Nullable<decimal> Unit_1 { get; set; }
        [Column("Credit_Sale_Rate:1")]
        public Nullable<decimal> Credit_Sale_Rate_1 { get; set; }
        [Column("MRP:1")]
        public Nullable<decimal> MRP_1 { get; set; }
        [Column("Amount:1")]
        public Nullable<decimal> Amount_1 { get; set; }
        [Column("FreeQty:1")]
        public Nullable<decimal> FreeQty_1 { get; set; }
        [Column("Disc_in_Per:1")]
        public Nullable<decimal> Disc_in_Per_1 { get; set; }
        [Column("DisAmt:1")]
        public Nullable<decimal> DisAmt_1 { get; set; }
        [Column("Vat_in_Per:1")]
        public Nullable<decimal> Vat_in_Per_1 { get; set; }
        [Column("VATAmt:1")]
        public Nullable<decimal> VATAmt_1 { get; set; }
        [Column("ExpPer:1")]
        public Nullable<decimal> ExpPer_1 { get; set; }
        [Column("ExpAmt:1")]
        public Nullable<decimal> ExpAmt_1 { get; set; }
        [Column("Total:1")]
        public Nullable<decimal> Total_1 { get; set; }
        [Column("UNO:1")]
        public Nullable<decimal> UNO_1 { get; set; }
        [Column("SysBatchNo:1")]
        [StringLength(50)]
        public string SysBatchNo_1 { get; set; }
        public Nullable<long> creater_user_id { get; set; }
        [Column("status:1")]
        public Nullable<long> status_1 { get; set; }
        [Column("Item_Type:1")]
        public Nullable<long> Item_Type_1 { get; set; }
        [Column("SchemePer:1")]
        public Nullable<decimal> SchemePer_1 { get; set; }
        [Column("SchemeAmt:1")]
        public Nullable<decimal> SchemeAmt_1 { get; set; }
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
        /// <summary>
        /// location_1 is decimal and godown_1 is long, while location and godown are strings of up
        /// to 50 characters.
        /// </summary>
        [Column("location:1")]
        public Nullable<decimal> location_1 { get; set; }
        [Column("godown:1")]
        public Nullable<long> godown_1 { get; set; }
        /// <summary>
        /// base_rate and BaseRate are separate properties on separate columns, and neither is
        /// derived from the other here.
        /// </summary>
        public Nullable<decimal> base_rate { get; set; }
        /// <summary>
        /// remaining_qty is decimal here but long in vw_SQC_tran_main. Casting this value to long
        /// drops any fraction, so 2.5 becomes 2.
        /// </summary>
        public Nullable<decimal> remaining_qty { get; set; }
        [StringLength(100)]
        public string HSN_ACS { get; set; }
        /// <summary>
        /// Each _in_per column pairs with an _in_Amt column, but nothing here computes one from the
        /// other. Whoever fills the row must set both.
        /// </summary>
        public Nullable<decimal> CGST_in_per { get; set; }
        public Nullable<decimal> CGST_in_Amt { get; set; }
        public Nullable<decimal> SGST_in_per { get; set; }
        public Nullable<decimal> SGST_in_Amt { get; set; }
        public Nullable<decimal> IGST_in_per { get; set; }
        public Nullable<decimal> IGST_in_Amt { get; set; }
        public Nullable<decimal> Cess_in_per { get; set; }
        public Nullable<decimal> Cess_in_Amt { get; set; }
    }
}
