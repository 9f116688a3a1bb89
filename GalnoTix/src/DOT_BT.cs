/*
 * Declares plain data classes whose public auto-properties hold row-shaped records: transaction
 * headers, line items, additional-info rows, tax rows, field-setting rows and salary slip lines.
 * None of them has methods, constructors or shared state, so every value comes from whatever code
 * sets the properties, and no call order is required. Line-item, tax and additional-info classes
 * carry a nullable long whose name ends in master_id, and it stays null until set. String limits
 * come from DataAnnotations StringLength attributes. Those limits are checked only when validation
 * runs, not when a value is assigned.
 */
using System;
using System.Data.SqlClient;
using System.Windows;

namespace GalnoTix
{
    /// <summary>
    /// Header record for a QC transaction. It has the same property names, types and StringLength
    /// limits as PO_tran_main_tbl and PR_tran_main_tbl, so copying between them is one assignment
    /// per property. Adding a field to one class leaves the other two without it.
    /// </summary>
    public class QC_tran_main_tbl
    {
        /// <summary>
        /// id and account_id are the only non-nullable numbers here, so a new instance holds 0 in
        /// both rather than null. A missing account therefore cannot be told apart from account 0
        /// by the value alone.
        /// </summary>
        public long id { get; set; }
        /// <summary>
        /// StringLength(50) is only checked when DataAnnotations validation runs. Assigning a
        /// 60-character tr_no stores all 60 characters, and only a validation pass reports the
        /// overrun.
        /// </summary>
        [System.ComponentModel.DataAnnotations.StringLength(50)]
        public string tr_no { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(50)]
        public string ref_no { get; set; }
        /// <summary>
        /// Dates are nullable, so an unset tr_date stays null. A lifted comparison such as tr_date
        /// &lt; someDate is false when tr_date is null, so a filter written that way excludes
        /// undated rows.
        /// </summary>
        public Nullable<System.DateTime> tr_date { get; set; }
        public long account_id { get; set; }
        public Nullable<long> godown_id { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(50)]
        public string order_no { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(50)]
        public string dc_no { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(50)]
        public string quatation_no { get; set; }
        public Nullable<System.DateTime> order_date { get; set; }
        public Nullable<System.DateTime> dc_date { get; set; }
        public Nullable<System.DateTime> quatation_date { get; set; }
        /// <summary>
        /// Nullable decimals carry null through C# arithmetic. With total_amount 100 and round_off
        /// null, total_amount + round_off is null, not 100, so sums need ?? 0 or
        /// GetValueOrDefault() for missing parts.
        /// </summary>
        public Nullable<decimal> total_amount { get; set; }
        public Nullable<decimal> net_amount { get; set; }
        /// <summary>
        /// is_manual has three states. Testing it with == true treats null the same as false, and
        /// testing with == false also rejects null.
        /// </summary>
        public Nullable<bool> is_manual { get; set; }
        public Nullable<decimal> round_off { get; set; }
        public Nullable<decimal> gross_amount { get; set; }
        public Nullable<System.DateTime> create_date { get; set; }
        /// <summary>
        /// create_user_id is typed decimal? here, while the line-item classes hold creater_user_id
        /// as long?. Moving a user id from a header into a line therefore needs an explicit cast.
        /// </summary>
        public Nullable<decimal> create_user_id { get; set; }
        public Nullable<decimal> cash_paid { get; set; }
        public Nullable<System.DateTime> due_date { get; set; }
        /// <summary>
        /// status and remaining_qty are whole-number longs on this header. The PO and PR line
        /// classes type remaining_qty as decimal?, so a line value such as 2.5 cannot be assigned
        /// here without a cast that drops the fraction.
        /// </summary>
        public Nullable<long> status { get; set; }
        public Nullable<long> remaining_qty { get; set; }
        /// <summary>
        /// incGST is a nullable long rather than a bool. null, 0 and any other number are distinct
        /// values, so checks must decide how to treat each.
        /// </summary>
        public Nullable<long> incGST { get; set; }
    }
    /// <summary>
    /// Same shape as QC_tran_main_tbl: identical property names, types and StringLength limits.
    /// </summary>
    public class PO_tran_main_tbl
    {
        public long id { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(50)]
        public string tr_no { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(50)]
        public string ref_no { get; set; }
        public Nullable<System.DateTime> tr_date { get; set; }
        public long account_id { get; set; }
        public Nullable<long> godown_id { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(50)]
        public string order_no { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(50)]
        public string dc_no { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(50)]
        public string quatation_no { get; set; }
        public Nullable<System.DateTime> order_date { get; set; }
        public Nullable<System.DateTime> dc_date { get; set; }
        public Nullable<System.DateTime> quatation_date { get; set; }
        public Nullable<decimal> total_amount { get; set; }
        public Nullable<decimal> net_amount { get; set; }
        public Nullable<bool> is_manual { get; set; }
        public Nullable<decimal> round_off { get; set; }
        public Nullable<decimal> gross_amount { get; set; }
        public Nullable<System.DateTime> create_date { get; set; }
        public Nullable<decimal> create_user_id { get; set; }
        public Nullable<decimal> cash_paid { get; set; }
        public Nullable<System.DateTime> due_date { get; set; }
        public Nullable<long> status { get; set; }
        public Nullable<long> remaining_qty { get; set; }
        public Nullable<long> incGST { get; set; }
    }
    /// <summary>
    /// Same shape again; of the four header classes, only sales_tran_main_tbl differs.
    /// </summary>
    public class PR_tran_main_tbl
    {
        public long id { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(50)]
        public string tr_no { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(50)]
        public string ref_no { get; set; }
        public Nullable<System.DateTime> tr_date { get; set; }
        public long account_id { get; set; }
        public Nullable<long> godown_id { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(50)]
        public string order_no { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(50)]
        public string dc_no { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(50)]
        public string quatation_no { get; set; }
        public Nullable<System.DateTime> order_date { get; set; }
        public Nullable<System.DateTime> dc_date { get; set; }
        public Nullable<System.DateTime> quatation_date { get; set; }
        public Nullable<decimal> total_amount { get; set; }
        public Nullable<decimal> net_amount { get; set; }
        public Nullable<bool> is_manual { get; set; }
        public Nullable<decimal> round_off { get; set; }
        public Nullable<decimal> gross_amount { get; set; }
        public Nullable<System.DateTime> create_date { get; set; }
        public Nullable<decimal> create_user_id { get; set; }
        public Nullable<decimal> cash_paid { get; set; }
        public Nullable<System.DateTime> due_date { get; set; }
        public Nullable<long> status { get; set; }
        public Nullable<long> remaining_qty { get; set; }
        public Nullable<long> incGST { get; set; }
    }
    /// <summary>
    /// Holds extra header details outside the header class. The three additional-info classes match
    /// field for field, except for the name of the nullable long at the end: QC_master_id,
    /// PR_master_id and sales_master_id.
    /// </summary>
    public class QC_Additional_info_tbl
    {
        public long id { get; set; }
        /// <summary>
        /// party_address and remark allow up to 500 characters under validation, ten times the
        /// 50-character limit of the document number fields.
        /// </summary>
        [System.ComponentModel.DataAnnotations.StringLength(500)]
        public string party_address { get; set; }
        public Nullable<long> area { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(50)]
        public string dispatch_document_no { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(100)]
        public string dispatch_by { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(500)]
        public string remark { get; set; }
        /// <summary>
        /// QC_master_id is nullable, so an additional-info row can be built before a header id is
        /// known; the value stays null until assigned.
        /// </summary>
        public Nullable<long> QC_master_id { get; set; }
    }
    /// <summary>
    /// Mirror of QC_Additional_info_tbl, with PR_master_id as the final field.
    /// </summary>
    public class PR_Additional_info_tbl
    {
        public long id { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(500)]
        public string party_address { get; set; }
        public Nullable<long> area { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(50)]
        public string dispatch_document_no { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(100)]
        public string dispatch_by { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(500)]
        public string remark { get; set; }
        public Nullable<long> PR_master_id { get; set; }
    }
    /// <summary>
    /// Mirror again, with sales_master_id as the final field.
    /// </summary>
    public class sales_Additional_info_tbl
    {
        public long id { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(500)]
        public string party_address { get; set; }
        public Nullable<long> area { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(50)]
        public string dispatch_document_no { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(100)]
        public string dispatch_by { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(500)]
        public string remark { get; set; }
        public Nullable<long> sales_master_id { get; set; }
    }
    /// <summary>
    /// Sales header that shares every field of the other headers up to due_date. It replaces status
    /// and remaining_qty with salesman, main_type and isPaid. Code that reads status or
    /// remaining_qty from the other headers does not compile against this one.
    /// </summary>
    public class sales_tran_main_tbl
    {
        public long id { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(50)]
        public string tr_no { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(50)]
        public string ref_no { get; set; }
        public Nullable<System.DateTime> tr_date { get; set; }
        public long account_id { get; set; }
        public Nullable<long> godown_id { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(50)]
        public string order_no { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(50)]
        public string dc_no { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(50)]
        public string quatation_no { get; set; }
        public Nullable<System.DateTime> order_date { get; set; }
        public Nullable<System.DateTime> dc_date { get; set; }
        public Nullable<System.DateTime> quatation_date { get; set; }
        public Nullable<decimal> total_amount { get; set; }
        public Nullable<decimal> net_amount { get; set; }
        public Nullable<bool> is_manual { get; set; }
        public Nullable<decimal> round_off { get; set; }
        public Nullable<decimal> gross_amount { get; set; }
        public Nullable<System.DateTime> create_date { get; set; }
        public Nullable<decimal> create_user_id { get; set; }
        public Nullable<decimal> cash_paid { get; set; }
        public Nullable<System.DateTime> due_date { get; set; }
        /// <summary>
        /// salesman and main_type are nullable longs, so they carry numbers rather than text, and
        /// null means unset.
        /// </summary>
        public Nullable<long> salesman { get; set; }
        public Nullable<long> main_type { get; set; }
        /// <summary>
        /// isPaid is a nullable bool. Like is_manual, a null value fails both == true and == false
        /// checks.
        /// </summary>
        public Nullable<bool> isPaid { get; set; }
        public Nullable<long> incGST { get; set; }
    }
    /// <summary>
    /// Purchase-order line item, one instance per line, carrying PO_master_id. Every amount is
    /// decimal?, so each figure can be missing independently of the others.
    /// </summary>
    public class PO_tran_tbl
    {
        public long id { get; set; }
        /// <summary>
        /// Uid is a string of up to 50 characters, kept apart from the numeric id.
        /// </summary>
        [System.ComponentModel.DataAnnotations.StringLength(50)]
        public string Uid { get; set; }
        public Nullable<long> PO_master_id { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(40)]
        public string Item_Code { get; set; }
        /// <summary>
        /// Brand_Name, Name and Company_Name are nullable longs despite their names, so they hold
        /// numbers, not text.
        /// </summary>
        public Nullable<long> Brand_Name { get; set; }
        public Nullable<long> Name { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(100)]
        public string Item_Description { get; set; }
        public Nullable<long> Company_Name { get; set; }
        /// <summary>
        /// Packing_Size has no StringLength attribute in any of the three line-item classes, so
        /// validation puts no length cap on it.
        /// </summary>
        public string Packing_Size { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(20)]
        public string Colour { get; set; }
        public Nullable<decimal> ItemSize { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(50)]
        public string ModelNo { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(50)]
        public string BatchNo { get; set; }
        public Nullable<System.DateTime> ExpDate { get; set; }
        public Nullable<decimal> Qty { get; set; }
        public Nullable<decimal> Unit { get; set; }
        public Nullable<decimal> Pur_Rate { get; set; }
        public Nullable<decimal> MRP { get; set; }
        public Nullable<decimal> Amount { get; set; }
        public Nullable<decimal> FreeQty { get; set; }
        /// <summary>
        /// Percent fields and their amount fields are stored independently. Nothing in this class
        /// keeps an amount consistent with its percentage, so code that changes one must update the
        /// other itself.
        /// </summary>
        public Nullable<decimal> Disc_in_Per { get; set; }
        public Nullable<decimal> DisAmt { get; set; }
        public Nullable<decimal> Vat_in_Per { get; set; }
        public Nullable<decimal> VATAmt { get; set; }
        /// <summary>
        /// CGST, SGST, IGST and Cess each come as a percent/amount pair, and all eight are
        /// nullable. A line with only IGST set leaves the CGST and SGST fields null rather than 0.
        /// </summary>
        public Nullable<decimal> CGST_in_per { get; set; }
        public Nullable<decimal> CGST_in_Amt { get; set; }
        public Nullable<decimal> SGST_in_per { get; set; }
        public Nullable<decimal> SGST_in_Amt { get; set; }
        public Nullable<decimal> IGST_in_per { get; set; }
        public Nullable<decimal> IGST_in_Amt { get; set; }
        public Nullable<decimal> Cess_in_per { get; set; }
        public Nullable<decimal> Cess_in_Amt { get; set; }
        /// <summary>
        /// HSN_ACS has no StringLength here, while PR_tran_tbl and sales_tran_tbl cap it at 100.
        /// </summary>
        public string HSN_ACS { get; set; }
        public Nullable<decimal> ExpPer { get; set; }
        public Nullable<decimal> ExpAmt { get; set; }
        public Nullable<decimal> Total { get; set; }
        public Nullable<decimal> UNO { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(50)]
        public string SysBatchNo { get; set; }
        /// <summary>
        /// creater_user_id is long? on line items, unlike the decimal? create_user_id on the
        /// headers.
        /// </summary>
        public Nullable<long> creater_user_id { get; set; }
        public Nullable<long> status { get; set; }
        public Nullable<long> Item_Type { get; set; }
        public Nullable<decimal> SchemePer { get; set; }
        public Nullable<decimal> SchemeAmt { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(100)]
        public string imei_no { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(100)]
        public string serial_no { get; set; }
        public Nullable<System.DateTime> warranty_date { get; set; }
        public Nullable<System.DateTime> mfg_date { get; set; }
        /// <summary>
        /// location is long? here but decimal? in PR_tran_tbl. Copying PR_tran_tbl.location into
        /// this property needs an explicit cast; the reverse converts implicitly.
        /// </summary>
        public Nullable<long> location { get; set; }
        public Nullable<long> godown { get; set; }
        public Nullable<decimal> base_rate { get; set; }
        /// <summary>
        /// remaining_qty is decimal? on lines, so fractional quantities such as 2.5 are kept.
        /// </summary>
        public Nullable<decimal> remaining_qty { get; set; }
    }
    /// <summary>
    /// Line item carrying PR_master_id. It has most PO_tran_tbl fields, but HSN_ACS and the GST
    /// pairs come after remaining_qty, and it adds stock_tran_id.
    /// </summary>
    public class PR_tran_tbl
    {
        public long id { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(50)]
        public string Uid { get; set; }
        public Nullable<long> PR_master_id { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(40)]
        public string Item_Code { get; set; }
        public Nullable<long> Brand_Name { get; set; }
        public Nullable<long> Name { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(100)]
        public string Item_Description { get; set; }
        public Nullable<long> Company_Name { get; set; }
        public string Packing_Size { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(20)]
        public string Colour { get; set; }
        public Nullable<decimal> ItemSize { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(50)]
        public string ModelNo { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(50)]
        public string BatchNo { get; set; }
        public Nullable<System.DateTime> ExpDate { get; set; }
        public Nullable<decimal> Qty { get; set; }
        public Nullable<decimal> Unit { get; set; }
        public Nullable<decimal> Pur_Rate { get; set; }
        public Nullable<decimal> MRP { get; set; }
        public Nullable<decimal> Amount { get; set; }
        public Nullable<decimal> FreeQty { get; set; }
        public Nullable<decimal> Disc_in_Per { get; set; }
        public Nullable<decimal> DisAmt { get; set; }
        public Nullable<decimal> Vat_in_Per { get; set; }
        public Nullable<decimal> VATAmt { get; set; }
        public Nullable<decimal> ExpPer { get; set; }
        public Nullable<decimal> ExpAmt { get; set; }
        public Nullable<decimal> Total { get; set; }
        public Nullable<decimal> UNO { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(50)]
        public string SysBatchNo { get; set; }
        public Nullable<long> creater_user_id { get; set; }
        public Nullable<long> status { get; set; }
        public Nullable<long> Item_Type { get; set; }
        public Nullable<decimal> SchemePer { get; set; }
        public Nullable<decimal> SchemeAmt { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(100)]
        public string imei_no { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(100)]
        public string serial_no { get; set; }
        public Nullable<System.DateTime> warranty_date { get; set; }
        public Nullable<System.DateTime> mfg_date { get; set; }
        /// <summary>
        /// location is decimal? here, whereas PO_tran_tbl and sales_tran_tbl use long?.
        /// </summary>
        public Nullable<decimal> location { get; set; }
        public Nullable<long> godown { get; set; }
        public Nullable<decimal> base_rate { get; set; }
        public Nullable<decimal> remaining_qty { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(100)]
        public string HSN_ACS { get; set; }
        public Nullable<decimal> CGST_in_per { get; set; }
        public Nullable<decimal> CGST_in_Amt { get; set; }
        public Nullable<decimal> SGST_in_per { get; set; }
        public Nullable<decimal> SGST_in_Amt { get; set; }
        public Nullable<decimal> IGST_in_per { get; set; }
        public Nullable<decimal> IGST_in_Amt { get; set; }
        public Nullable<decimal> Cess_in_per { get; set; }
        public Nullable<decimal> Cess_in_Amt { get; set; }
        /// <summary>
        /// stock_tran_id is nullable. PR and sales line items have it; PO line items do not.
        /// </summary>
        public Nullable<long> stock_tran_id { get; set; }
    }
    /// <summary>
    /// Sales line item carrying sales_master_id. It has Credit_Sale_Rate where the other line
    /// classes have Pur_Rate, and it has no remaining_qty.
    /// </summary>
    public class sales_tran_tbl
    {
        public long id { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(50)]
        public string Uid { get; set; }
        public Nullable<long> sales_master_id { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(40)]
        public string Item_Code { get; set; }
        public Nullable<long> Brand_Name { get; set; }
        public Nullable<long> Name { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(100)]
        public string Item_Description { get; set; }
        public Nullable<long> Company_Name { get; set; }
        public string Packing_Size { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(20)]
        public string Colour { get; set; }
        public Nullable<decimal> ItemSize { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(50)]
        public string ModelNo { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(50)]
        public string BatchNo { get; set; }
        public Nullable<System.DateTime> ExpDate { get; set; }
        public Nullable<decimal> Qty { get; set; }
        public Nullable<decimal> Unit { get; set; }
        /// <summary>
        /// Because the rate sits under a different name here, code shared with the purchase-side
        /// line classes cannot read the rate through one property name.
        /// </summary>
        public Nullable<decimal> Credit_Sale_Rate { get; set; }
        public Nullable<decimal> MRP { get; set; }
        public Nullable<decimal> Amount { get; set; }
        public Nullable<decimal> FreeQty { get; set; }
        public Nullable<decimal> Disc_in_Per { get; set; }
        public Nullable<decimal> DisAmt { get; set; }
        public Nullable<decimal> Vat_in_Per { get; set; }
        public Nullable<decimal> VATAmt { get; set; }
        public Nullable<decimal> ExpPer { get; set; }
        public Nullable<decimal> ExpAmt { get; set; }
        public Nullable<decimal> Total { get; set; }
        public Nullable<decimal> UNO { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(50)]
        public string SysBatchNo { get; set; }
        public Nullable<long> creater_user_id { get; set; }
        public Nullable<long> status { get; set; }
        public Nullable<long> Item_Type { get; set; }
        public Nullable<decimal> SchemePer { get; set; }
        public Nullable<decimal> SchemeAmt { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(100)]
        public string imei_no { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(100)]
        public string serial_no { get; set; }
        public Nullable<System.DateTime> warranty_date { get; set; }
        public Nullable<System.DateTime> mfg_date { get; set; }
        public Nullable<long> location { get; set; }
        public Nullable<long> godown { get; set; }
        public Nullable<decimal> base_rate { get; set; }
        /// <summary>
        /// The SO, SQC and SDC master/tran ids are all nullable longs. A sales line can carry any
        /// combination of them, or none, with each left null when absent.
        /// </summary>
        public Nullable<long> SO_master_id { get; set; }
        public Nullable<long> SO_tran_id { get; set; }
        public Nullable<long> SQC_master_id { get; set; }
        public Nullable<long> SQC_tran_id { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(100)]
        public string HSN_ACS { get; set; }
        public Nullable<decimal> CGST_in_per { get; set; }
        public Nullable<decimal> CGST_in_Amt { get; set; }
        public Nullable<decimal> SGST_in_per { get; set; }
        public Nullable<decimal> SGST_in_Amt { get; set; }
        public Nullable<decimal> IGST_in_per { get; set; }
        public Nullable<decimal> IGST_in_Amt { get; set; }
        public Nullable<decimal> Cess_in_per { get; set; }
        public Nullable<decimal> Cess_in_Amt { get; set; }
        /// <summary>
        /// The SDC pair sits after the GST fields rather than beside the SO and SQC pairs. All six
        /// ids are independent, and nothing here requires a tran id to come with its master id.
        /// </summary>
        public Nullable<long> SDC_master_id { get; set; }
        public Nullable<long> SDC_tran_id { get; set; }
        public Nullable<long> stock_tran_id { get; set; }
    }
    /// <summary>
    /// Field-setting row. profit_report_field_setting_tbl, PR_tran_field_setting_tbl,
    /// sales_report_field_setting_tbl and sales_tran_field_setting_tbl share the same properties,
    /// types and limits.
    /// </summary>
    public class profit_report_field_setting_tbl
    {
        public long id { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(10)]
        public string controller_type { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(50)]
        public string field_name { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(50)]
        public string name { get; set; }
        /// <summary>
        /// is_visible, allow_null and is_readonly are nullable longs, not bools. A flag can be
        /// null, 0 or any other number, and callers must choose how each value is read.
        /// </summary>
        public Nullable<long> is_visible { get; set; }
        public Nullable<long> allow_null { get; set; }
        /// <summary>
        /// sequence is nullable. Sorting on it with LINQ OrderBy places null entries before
        /// numbered ones, giving null, 1, 2.
        /// </summary>
        public Nullable<long> sequence { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(50)]
        public string source_table { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(10)]
        public string data_type { get; set; }
        public Nullable<long> creater_user_id { get; set; }
        /// <summary>
        /// insert_date and modify_date are independent nullable dates, and nothing here fills
        /// either one automatically.
        /// </summary>
        public Nullable<System.DateTime> insert_date { get; set; }
        public Nullable<System.DateTime> modify_date { get; set; }
        public Nullable<long> is_readonly { get; set; }
    }
    /// <summary>
    /// Lookup row with just a name and a status; sales_add_taxes_tbl has the identical shape.
    /// </summary>
    public class PR_add_taxes_tbl
    {
        public long id { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(50)]
        public string name { get; set; }
        public Nullable<long> status { get; set; }
    }
    /// <summary>
    /// Tax row carrying PR_master_id. perticular and perticular_on are free strings of up to 50
    /// characters under validation.
    /// </summary>
    public class PR_taxes_tran_tbl
    {
        public long id { get; set; }
        public Nullable<long> PR_master_id { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(50)]
        public string perticular { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(50)]
        public string perticular_on { get; set; }
        /// <summary>
        /// plusminus is a string of at most 10 characters, not a sign or a bool, so its meaning
        /// rests on the text callers store.
        /// </summary>
        [System.ComponentModel.DataAnnotations.StringLength(10)]
        public string plusminus { get; set; }
        /// <summary>
        /// percent and amount are both stored rather than one derived from the other. For a 5
        /// percent row on 200, amount holds 10 only if a caller writes 10.
        /// </summary>
        public Nullable<decimal> percent { get; set; }
        public Nullable<decimal> amount { get; set; }
        public Nullable<long> status { get; set; }
    }
    /// <summary>
    /// Same shape as profit_report_field_setting_tbl.
    /// </summary>
    public class PR_tran_field_setting_tbl
    {
        public long id { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(10)]
        public string controller_type { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(50)]
        public string field_name { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(50)]
        public string name { get; set; }
        public Nullable<long> is_visible { get; set; }
        public Nullable<long> allow_null { get; set; }
        public Nullable<long> sequence { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(50)]
        public string source_table { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(10)]
        public string data_type { get; set; }
        public Nullable<long> creater_user_id { get; set; }
        public Nullable<System.DateTime> insert_date { get; set; }
        public Nullable<System.DateTime> modify_date { get; set; }
        public Nullable<long> is_readonly { get; set; }
    }
    /// <summary>
    /// Same shape as PR_add_taxes_tbl.
    /// </summary>
    public class sales_add_taxes_tbl
    {
        public long id { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(50)]
        public string name { get; set; }
        public Nullable<long> status { get; set; }
    }
    /// <summary>
    /// Same shape as the other field-setting classes.
    /// </summary>
    public class sales_report_field_setting_tbl
    {
        public long id { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(10)]
        public string controller_type { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(50)]
        public string field_name { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(50)]
        public string name { get; set; }
        public Nullable<long> is_visible { get; set; }
        public Nullable<long> allow_null { get; set; }
        public Nullable<long> sequence { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(50)]
        public string source_table { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(10)]
        public string data_type { get; set; }
        public Nullable<long> creater_user_id { get; set; }
        public Nullable<System.DateTime> insert_date { get; set; }
        public Nullable<System.DateTime> modify_date { get; set; }
        public Nullable<long> is_readonly { get; set; }
    }
    /// <summary>
    /// Same shape as PR_taxes_tran_tbl, with sales_master_id in place of PR_master_id.
    /// </summary>
    public class sales_taxes_tran_tbl
    {
        public long id { get; set; }
        public Nullable<long> sales_master_id { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(50)]
        public string perticular { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(50)]
        public string perticular_on { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(10)]
        public string plusminus { get; set; }
        public Nullable<decimal> percent { get; set; }
        public Nullable<decimal> amount { get; set; }
        public Nullable<long> status { get; set; }
    }
    /// <summary>
    /// Fourth field-setting class with the shared shape.
    /// </summary>
    public class sales_tran_field_setting_tbl
    {
        public long id { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(10)]
        public string controller_type { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(50)]
        public string field_name { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(50)]
        public string name { get; set; }
        public Nullable<long> is_visible { get; set; }
        public Nullable<long> allow_null { get; set; }
        public Nullable<long> sequence { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(50)]
        public string source_table { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(10)]
        public string data_type { get; set; }
        public Nullable<long> creater_user_id { get; set; }
        public Nullable<System.DateTime> insert_date { get; set; }
        public Nullable<System.DateTime> modify_date { get; set; }
        public Nullable<long> is_readonly { get; set; }
    }
    /// <summary>
    /// Salary slip line holding one narration and amount per row, plus salaryslip_master_id.
    /// narration allows up to 300 characters under validation.
    /// </summary>
    public class salaryslip_tran_tbl
    {
        public long id { get; set; }
        public Nullable<long> salaryslip_master_id { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(300)]
        public string narration { get; set; }
        public Nullable<decimal> amount { get; set; }
        /// <summary>
        /// type is a nullable long; nothing here limits its range, so any grouping rests on the
        /// numbers stored.
        /// </summary>
        public Nullable<long> type { get; set; }
        public Nullable<System.DateTime> insert_date { get; set; }
        /// <summary>
        /// update_date and modified_by are separate nullable fields, so setting one does not set
        /// the other.
        /// </summary>
        public Nullable<System.DateTime> update_date { get; set; }
        public Nullable<long> status { get; set; }
        public Nullable<long> modified_by { get; set; }
    }
}
