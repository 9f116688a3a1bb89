/*
 * Holds one wholesale credit sale line as plain properties. These cover the item, quantity and
 * rate, percent-and-amount pairs for discount, VAT, expense, scheme and the GST parts, batch,
 * serial and warranty data, and links to SO, SQC and SDC rows. Except for wholesales_master_id and
 * the rate property, its fields match the wholesale cash line. Every field except id is nullable,
 * and no member has behaviour.
 */
namespace GalnoTix
{
    using System;
    using System.ComponentModel.DataAnnotations;
    
    /// <summary>
    /// One wholesale credit sale line, joined to its header by wholesales_master_id; Brand_Name, Name
    /// and Company_Name hold ids.
    /// </summary>
    public class wholesales_tran_tbl
    {
        public long id { get; set; }
        /// <summary>
        /// Uid is a text value of up to 50 characters, kept apart from the numeric id.
        /// </summary>
        [StringLength(50)]
        public string Uid { get; set; }
        /// <summary>
        /// A line whose wholesales_master_id is null is tied to no header.
        /// </summary>
        public Nullable<long> wholesales_master_id { get; set; }
        [StringLength(40)]
        public string Item_Code { get; set; }
        /// <summary>
        /// Brand_Name, Name and Company_Name are longs, so any display text has to come from a
        /// lookup.
        /// </summary>
        public Nullable<long> Brand_Name { get; set; }
        public Nullable<long> Name { get; set; }
        [StringLength(100)]
        public string Item_Description { get; set; }
        public Nullable<long> Company_Name { get; set; }
        [StringLength(30)]
        public string Packing_Size { get; set; }
        [StringLength(20)]
        public string Colour { get; set; }
        public Nullable<decimal> ItemSize { get; set; }
        [StringLength(50)]
        public string ModelNo { get; set; }
        [StringLength(50)]
        public string BatchNo { get; set; }
        public Nullable<System.DateTime> ExpDate { get; set; }
        /// <summary>
        /// Qty, Unit and FreeQty are nullable decimals; Unit is a number, not text.
        /// </summary>
        public Nullable<decimal> Qty { get; set; }
        public Nullable<decimal> Unit { get; set; }
        /// <summary>
        /// The rate property is spelled Wolesale_Credit_Sale_Rate, and code that reads it by name
        /// must use that spelling.
        /// </summary>
        public Nullable<decimal> Wolesale_Credit_Sale_Rate { get; set; }
        public Nullable<decimal> MRP { get; set; }
        public Nullable<decimal> Amount { get; set; }
        public Nullable<decimal> FreeQty { get; set; }
        /// <summary>
        /// Each percent field sits beside an amount field, and the class does not keep the pair
        /// consistent, so the two can disagree if they are set separately.
        /// </summary>
        public Nullable<decimal> Disc_in_Per { get; set; }
        public Nullable<decimal> DisAmt { get; set; }
        public Nullable<decimal> Vat_in_Per { get; set; }
        public Nullable<decimal> VATAmt { get; set; }
        public Nullable<decimal> ExpPer { get; set; }
        public Nullable<decimal> ExpAmt { get; set; }
        /// <summary>
        /// Total is stored as its own value and is not computed from Amount, discounts or taxes
        /// here.
        /// </summary>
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
        /// <summary>
        /// location is a nullable decimal, while godown is a nullable long.
        /// </summary>
        public Nullable<decimal> location { get; set; }
        public Nullable<long> godown { get; set; }
        public Nullable<decimal> base_rate { get; set; }
        /// <summary>
        /// The SO, SQC and SDC master and tran pairs are all nullable, so a line can exist without
        /// any of those links.
        /// </summary>
        public Nullable<long> SO_master_id { get; set; }
        public Nullable<long> SO_tran_id { get; set; }
        public Nullable<long> SQC_master_id { get; set; }
        public Nullable<long> SQC_tran_id { get; set; }
        [StringLength(100)]
        public string HSN_ACS { get; set; }
        /// <summary>
        /// CGST, SGST, IGST and cess each come as a percent and an amount, and all eight are
        /// optional.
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
        /// <summary>
        /// stock_tran_id is a nullable long; a line may carry no stock link.
        /// </summary>
        public Nullable<long> stock_tran_id { get; set; }
    }
}
