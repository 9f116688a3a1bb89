/*
 * Holds one purchase line as plain settable properties: item identity, batch and serial details,
 * quantities, rates, percentages with their amounts, and ids of related records. The class has no
 * logic. StringLength attributes cap the annotated text fields only when DataAnnotations
 * validation runs, and nullable types let every value except id be absent.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace GalnoTix
{
    public class purchase_tran_tbl
    {
        /// <summary>
        /// id is the only non-nullable value, so a new instance starts at 0 until it is assigned.
        /// </summary>
        public long id { get; set; }
        [StringLength(50)]
        public string Uid { get; set; }
        public Nullable<long> purchase_master_id { get; set; }
        [StringLength(40)]
        public string Item_Code { get; set; }
        /// <summary>
        /// Brand_Name, Name and Company_Name are typed long, so they hold numeric values rather
        /// than text.
        /// </summary>
        public Nullable<long> Brand_Name { get; set; }
        public Nullable<long> Name { get; set; }
        [StringLength(100)]
        public string Item_Description { get; set; }
        public Nullable<long> Company_Name { get; set; }
        /// <summary>
        /// Packing_Size carries no StringLength, so validation puts no length cap on it; HSN_ACS is
        /// the same.
        /// </summary>
        public string Packing_Size { get; set; }
        [StringLength(20)]
        public string Colour { get; set; }
        public Nullable<decimal> ItemSize { get; set; }
        [StringLength(50)]
        public string ModelNo { get; set; }
        [StringLength(50)]
        public string BatchNo { get; set; }
        public Nullable<System.DateTime> ExpDate { get; set; }
        public Nullable<decimal> Qty { get; set; }
        public Nullable<decimal> Unit { get; set; }
        public Nullable<decimal> Pur_Rate { get; set; }
        public Nullable<decimal> MRP { get; set; }
        public Nullable<decimal> Amount { get; set; }
        public Nullable<decimal> FreeQty { get; set; }
        /// <summary>
        /// Each percentage field is paired with a stored amount, and neither is computed here. The
        /// pair stays consistent only if the code that sets them keeps it so.
        /// </summary>
        public Nullable<decimal> Disc_in_Per { get; set; }
        public Nullable<decimal> DisAmt { get; set; }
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
        public Nullable<decimal> UNO { get; set; }
        [StringLength(50)]
        public string SysBatchNo { get; set; }
        public Nullable<long> creater_user_id { get; set; }
        public Nullable<long> status { get; set; }
        public Nullable<long> Item_Type { get; set; }
        public Nullable<decimal> SchemePer { get; set; }
        public Nullable<decimal> SchemeAmt { get; set; }
        [StringLength(100)]
        public string imei_no { get; set; }
        [StringLength(100)]
        public string serial_no { get; set; }
        public Nullable<System.DateTime> warranty_date { get; set; }
        public Nullable<System.DateTime> mfg_date { get; set; }
        public Nullable<long> location { get; set; }
        public Nullable<long> godown { get; set; }
        public Nullable<decimal> base_rate { get; set; }
        /// <summary>
        /// The master/tran id pairs are bare nullable longs with no navigation properties. Nothing
        /// in this class ensures that a tran id belongs to its master id.
        /// </summary>
        public Nullable<long> PO_master_id { get; set; }
        public Nullable<long> PO_tran_id { get; set; }
        public Nullable<long> QC_master_id { get; set; }
        public Nullable<long> QC_tran_id { get; set; }
        public Nullable<long> DC_master_id { get; set; }
        public Nullable<long> DC_tran_id { get; set; }
        public Nullable<long> stock_tran_id { get; set; }


    }
}
