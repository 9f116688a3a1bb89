/*
 * Defines two read models for purchase-order data. vw_PO_tran holds one line-item row whose
 * columns come in two blocks: one uses plain names, and the other is mapped through [Column] to
 * names ending in ':1'. vw_PO_tran_main holds one header row with totals, party name and address.
 * Both classes are keyed by two columns, declared with [Key] plus [Column(Order)], so a row is
 * identified only by the pair. The only logic is the header's computed State label, built from its
 * status and remaining_qty values.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
namespace GalnoTix.model
{
    /// <summary>
    /// Each instance is one row. The plain-named properties come first; from id_1 onward, each
    /// property maps to a ':1' column. The C# names use _1 because ':' is not allowed in an
    /// identifier.
    /// </summary>
    public class vw_PO_tran
    {
        /// <summary>
        /// This is the first part of the composite key (Order 0). Together with id_1 (Order 1) it
        /// identifies a row, so two rows may share an id as long as id_1 differs.
        /// </summary>
        [Key]
        [Column(Order = 0)]
        public Int64 id { get; set; }
        public string Sr_No { get; set; }

        /// <summary>
        /// StringLength gives the largest character count accepted by validation; here a Uid longer
        /// than 50 characters fails.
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
        /// The Nullable&lt;decimal&gt; and Nullable&lt;DateTime&gt; fields are null when the column
        /// has no value, so arithmetic or date handling needs HasValue checks or ?? first.
        /// </summary>
        public Nullable<decimal> ItemSize { get; set; }

        public Nullable<decimal> UNO { get; set; }


        [StringLength(50)]
        public string SysBatchNo { get; set; }

        [StringLength(100)]
        public string imei_no { get; set; }

        [StringLength(100)]
        public string serial_no { get; set; }



        public Nullable<DateTime> warranty_date { get; set; }

        public Nullable<DateTime> mfg_date { get; set; }

        [StringLength(50)]
        public string ModelNo { get; set; }

        [StringLength(50)]
        public string BatchNo { get; set; }

        public Nullable<DateTime> ExpDate { get; set; }

        public Nullable<decimal> Qty { get; set; }

        [StringLength(50)]
        public string Unit { get; set; }

        public Nullable<decimal> Pur_Rate { get; set; }

        public Nullable<decimal> MRP { get; set; }

        public Nullable<decimal> Amount { get; set; }

        public Nullable<decimal> FreeQty { get; set; }

        public Nullable<decimal> Disc_in_Per { get; set; }

        public Nullable<decimal> DisAmt { get; set; }

        public Nullable<decimal> SchemePer { get; set; }

        public Nullable<decimal> SchemeAmt { get; set; }

        public Nullable<decimal> Vat_in_Per { get; set; }

        public Nullable<decimal> VATAmt { get; set; }

        public Nullable<decimal> CGST_in_per { get; set; }

        public Nullable<decimal> CGST_in_Amt { get; set; }

        public Nullable<decimal> SGST_in_per { get; set; }

        public Nullable<decimal> SGST_in_Amt { get; set; }

        public Nullable<decimal> IGST_in_per { get; set; }

        public Nullable<decimal> IGST_in_Amt { get; set; }

        public Nullable<decimal> Cess_in_per { get; set; }

        public Nullable<decimal> Cess_in_Amt { get; set; }

        public string HSN_ACS { get; set; }

        public Nullable<decimal> ExpPer { get; set; }

        public Nullable<decimal> ExpAmt { get; set; }

        public Nullable<decimal> Total { get; set; }

        public Nullable<Int64> status { get; set; }

        public Nullable<decimal> BaseRate { get; set; }


        /// <summary>
        /// This is the second key part. The Column attribute maps the property back to the column
        /// name 'id:1', and Order 1 places it after id in the key.
        /// </summary>
        [Key]
        [Column("id:1", Order = 1)]
        public Int64 id_1 { get; set; }


        [Column("Uid:1")]
        [StringLength(50)]
        public string Uid_1 { get; set; }

        public Nullable<Int64> PO_master_id { get; set; }

        [Column("Item_Code:1")]
        [StringLength(40)]
        public string Item_Code_1 { get; set; }

        /// <summary>
        /// In the ':1' block, Brand_Name_1, Name_1, Company_Name_1, Item_Type_1 and godown_1 are
        /// Int64, and location_1 and Unit_1 are decimal. Their plain-named counterparts are all
        /// text, so values cannot be copied between the two blocks without conversion.
        /// </summary>
        [Column("Brand_Name:1")]
        public Nullable<Int64> Brand_Name_1 { get; set; }

        [Column("Name:1")]
        public Nullable<Int64> Name_1 { get; set; }

        [Column("Item_Description:1")]
        [StringLength(100)]
        public string Item_Description_1 { get; set; }



        [Column("Company_Name:1")]
        public Nullable<Int64> Company_Name_1 { get; set; }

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
        public Nullable<DateTime> ExpDate_1 { get; set; }

        [Column("Qty:1")]
        public Nullable<decimal> Qty_1 { get; set; }

        [Column("Unit:1")]
        public Nullable<decimal> Unit_1 { get; set; }

        [Column("Pur_Rate:1")]
        public Nullable<decimal> Pur_Rate_1 { get; set; }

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

        /// <summary>
        /// creater_user_id, PO_master_id, base_rate and remaining_qty have no Column attribute, so
        /// each maps to a column with exactly its own name.
        /// </summary>
        public Nullable<Int64> creater_user_id { get; set; }

        [Column("status:1")]
        public Nullable<Int64> status_1 { get; set; }

        [Column("Item_Type:1")]

        public Nullable<Int64> Item_Type_1 { get; set; }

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
        public Nullable<DateTime> warranty_date_1 { get; set; }

        [Column("mfg_date:1")]
        public Nullable<DateTime> mfg_date_1 { get; set; }

        [Column("location:1")]
        public Nullable<decimal> location_1 { get; set; }

        [Column("godown:1")]
        public Nullable<Int64> godown_1 { get; set; }

        public Nullable<decimal> base_rate { get; set; }

        /// <summary>
        /// This is decimal, while vw_PO_tran_main.remaining_qty is Int64, so comparing or copying
        /// between them needs a cast.
        /// </summary>
        public Nullable<decimal> remaining_qty { get; set; }
    }


    /// <summary>
    /// Header row keyed by the pair Id (Order 0) and Account_Id (Order 1). State turns status and
    /// remaining_qty into a text label.
    /// </summary>
    public class vw_PO_tran_main
    {
        [Key]
        [Column(Order = 0)]
        public Int64 Id { get; set; }

        [StringLength(50)]
        public string TrNo { get; set; }

        [StringLength(50)]
        public string RefNo { get; set; }

        public Nullable<DateTime> TrDate { get; set; }

        /// <summary>
        /// DatabaseGeneratedOption.None tells the mapper that the database does not produce
        /// Account_Id, so code must set it.
        /// </summary>
        [Key]
        [Column(Order = 1)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public Int64 Account_Id { get; set; }


        [StringLength(100)]
        public string Name { get; set; }

        [StringLength(100)]
        public string Area { get; set; }

        [StringLength(200)]
        public string Detailed_Address { get; set; }

        public Nullable<decimal> TotalAmount { get; set; }

        public Nullable<decimal> NetAmount { get; set; }

        public Nullable<decimal> GrossAmount { get; set; }
        public Nullable<DateTime> DueDate { get; set; }

        public Nullable<Int64> status { get; set; }

        public Nullable<Int64> remaining_qty { get; set; }

        /// <summary>
        /// State has no setter, so it is recomputed from the two fields on every read and is never
        /// stored.
        /// </summary>
        public string State
        {
            get
            {
                // These are lifted nullable comparisons, so a null on either side makes == 0
                // false. With status 0 and remaining_qty 0 the result is "Completed". With status
                // 0 and remaining_qty 5 or null it is "InProcess". With status 1 or null it is
                // "Pending", whatever remaining_qty holds.
                if (status == 0 && remaining_qty == 0)
                    return "Completed";
                else if (status == 0)
                    return "InProcess";
                else
                    return "Pending";
            }
        }
    }

}
