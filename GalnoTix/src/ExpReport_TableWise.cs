/*
 * Declares property-only data classes: three settings classes with identical shapes, and two
 * matching header-and-line pairs for item-wise credit notes and debit notes. No class holds logic,
 * so every value is exactly what the calling code assigns. The credit and debit pairs mirror each
 * other column for column, except for the name of the line's header-id property. StringLength
 * attributes from System.ComponentModel.DataAnnotations cap text lengths for validators. Most
 * other columns are nullable, so an unset value stays null instead of becoming zero.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace GalnoTix
{
    public partial class expiry_report_field_setting_tbl
    {
        /// <summary>
        /// Unlike the other numeric columns in this class, id is not nullable, so a new instance
        /// holds 0 until a value is assigned.
        /// </summary>
        public long id { get; set; }
        /// <summary>
        /// StringLength validation accepts null and any text up to the limit. Here a 10-character
        /// controller_type passes and an 11-character one fails.
        /// </summary>
        [StringLength(10)]
        public string controller_type { get; set; }
        [StringLength(50)]
        public string field_name { get; set; }
        [StringLength(50)]
        public string name { get; set; }
        /// <summary>
        /// is_visible, allow_null and is_readonly are nullable longs, not bools, so readers must
        /// treat null as a possible state next to whatever numbers are stored.
        /// </summary>
        public Nullable<long> is_visible { get; set; }
        public Nullable<long> allow_null { get; set; }
        /// <summary>
        /// When rows are sorted by sequence with in-memory LINQ, the default comparer for nullable
        /// values puts null before any number.
        /// </summary>
        public Nullable<long> sequence { get; set; }
        [StringLength(50)]
        public string source_table { get; set; }
        [StringLength(10)]
        public string data_type { get; set; }
        public Nullable<long> creater_user_id { get; set; }
        /// <summary>
        /// Nothing in the class sets insert_date or modify_date, so both stay null unless the
        /// caller fills them in.
        /// </summary>
        public Nullable<System.DateTime> insert_date { get; set; }
        public Nullable<System.DateTime> modify_date { get; set; }
        public Nullable<long> is_readonly { get; set; }
    }

    public partial class itemwise_creditnote_tran_field_setting_tbl
    {
        /// <summary>
        /// This class has the same properties, types and length limits as
        /// expiry_report_field_setting_tbl, so a row can be copied from one to the other property
        /// by property with no conversion.
        /// </summary>
        public long id { get; set; }
        [StringLength(10)]
        public string controller_type { get; set; }
        [StringLength(50)]
        public string field_name { get; set; }
        [StringLength(50)]
        public string name { get; set; }
        public Nullable<long> is_visible { get; set; }
        public Nullable<long> allow_null { get; set; }
        public Nullable<long> sequence { get; set; }
        [StringLength(50)]
        public string source_table { get; set; }
        [StringLength(10)]
        public string data_type { get; set; }
        public Nullable<long> creater_user_id { get; set; }
        public Nullable<System.DateTime> insert_date { get; set; }
        public Nullable<System.DateTime> modify_date { get; set; }
        public Nullable<long> is_readonly { get; set; }
    }

    public partial class itemwise_creditnote_tran_main_tbl
    {

        /// <summary>
        /// This header's id has the same underlying type as the nullable
        /// itemwise_creditnote_master_id on itemwise_creditnote_tran_tbl.
        /// </summary>
        public long id { get; set; }
        [StringLength(50)]
        public string tr_no { get; set; }
        [StringLength(50)]
        public string ref_no { get; set; }
        public Nullable<System.DateTime> tr_date { get; set; }
        /// <summary>
        /// Apart from id, account_id is the only non-nullable column, so an unset header carries
        /// account 0 rather than null.
        /// </summary>
        public long account_id { get; set; }
        public Nullable<long> godown_id { get; set; }
        /// <summary>
        /// Each of order_no, dc_no and quatation_no is stored apart from its nullable date column,
        /// so a number can be present with no date, and a date with no number.
        /// </summary>
        [StringLength(50)]
        public string order_no { get; set; }
        [StringLength(50)]
        public string dc_no { get; set; }
        [StringLength(50)]
        public string quatation_no { get; set; }
        public Nullable<System.DateTime> order_date { get; set; }
        public Nullable<System.DateTime> dc_date { get; set; }
        public Nullable<System.DateTime> quatation_date { get; set; }
        /// <summary>
        /// Money columns are nullable decimals, and C# lifted operators turn any null operand into
        /// a null result. For example, total_amount 100.00 plus a null round_off gives null, not
        /// 100.00.
        /// </summary>
        public Nullable<decimal> total_amount { get; set; }
        public Nullable<decimal> net_amount { get; set; }
        /// <summary>
        /// is_manual is a Nullable&lt;bool&gt;, so unlike the long-typed status it holds true,
        /// false or null.
        /// </summary>
        public Nullable<bool> is_manual { get; set; }

        public Nullable<decimal> round_off { get; set; }
        public Nullable<decimal> gross_amount { get; set; }
        public Nullable<System.DateTime> create_date { get; set; }
        /// <summary>
        /// create_user_id is a nullable decimal. Assigning it to a long property needs an explicit
        /// cast, because decimal does not convert implicitly to long.
        /// </summary>
        public Nullable<decimal> create_user_id { get; set; }
        public Nullable<decimal> cash_paid { get; set; }
        public Nullable<System.DateTime> due_date { get; set; }
        public Nullable<long> status { get; set; }
        /// <summary>
        /// remaining_qty is a nullable long here but a nullable decimal on the line class. An
        /// explicit cast from the line value drops the fraction, so 2.5 becomes 2.
        /// </summary>
        public Nullable<long> remaining_qty { get; set; }
        public Nullable<long> salesman { get; set; }

    }

    public partial class itemwise_creditnote_tran_tbl
    {
        public long id { get; set; }
        [StringLength(50)]
        public string Uid { get; set; }
        /// <summary>
        /// itemwise_creditnote_master_id is nullable, so a line can exist with no header value at
        /// all.
        /// </summary>
        public Nullable<long> itemwise_creditnote_master_id { get; set; }
        [StringLength(40)]
        public string Item_Code { get; set; }
        public Nullable<long> Brand_Name { get; set; }
        /// <summary>
        /// Name is a nullable long here, but item_master_tbl.Name is a string of up to 50
        /// characters, so one can't be assigned to the other without conversion.
        /// </summary>
        public Nullable<long> Name { get; set; }
        [StringLength(100)]
        public string Item_Description { get; set; }
        public Nullable<long> Company_Name { get; set; }
        /// <summary>
        /// Packing_Size has no StringLength, so validation puts no length cap on it here, unlike
        /// the 30-character limit in item_master_tbl.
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
        /// <summary>
        /// Unit is a nullable decimal here and a nullable long in item_master_tbl. Copying from the
        /// item master widens implicitly, and copying back needs a cast.
        /// </summary>
        public Nullable<decimal> Unit { get; set; }
        /// <summary>
        /// Rates and amounts are stored, not computed. If code multiplies Qty 2 by Credit_Sale_Rate
        /// 50 it gets 100, but if either value is null the product is null.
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
        /// location is a nullable decimal while godown is a nullable long, so the two can't be
        /// swapped without conversion.
        /// </summary>
        public Nullable<decimal> location { get; set; }
        public Nullable<long> godown { get; set; }

        public Nullable<decimal> base_rate { get; set; }
        public Nullable<decimal> remaining_qty { get; set; }

        /// <summary>
        /// HSN_ACS has the same 100-character limit as in item_master_tbl, so any value that passes
        /// validation there also fits here.
        /// </summary>
        [StringLength(100)]
        public string HSN_ACS { get; set; }

        /// <summary>
        /// Each tax percent sits next to its amount. The class computes neither from the other, so
        /// changing a percent leaves the stored amount unchanged.
        /// </summary>
        public Nullable<decimal> CGST_in_per { get; set; }
        public Nullable<decimal> CGST_in_Amt { get; set; }
        public Nullable<decimal> SGST_in_per { get; set; }
        public Nullable<decimal> SGST_in_Amt { get; set; }
        public Nullable<decimal> IGST_in_per { get; set; }
        public Nullable<decimal> IGST_in_Amt { get; set; }
    }

    public partial class itemwise_debitnote_tran_field_setting_tbl
    {
        /// <summary>
        /// This class matches the credit-note settings class column for column, including
        /// is_readonly.
        /// </summary>
        public long id { get; set; }
        [StringLength(10)]
        public string controller_type { get; set; }
        [StringLength(50)]
        public string field_name { get; set; }
        [StringLength(50)]
        public string name { get; set; }
        public Nullable<long> is_visible { get; set; }
        public Nullable<long> allow_null { get; set; }
        public Nullable<long> sequence { get; set; }
        [StringLength(50)]
        public string source_table { get; set; }
        [StringLength(10)]
        public string data_type { get; set; }
        public Nullable<long> creater_user_id { get; set; }
        public Nullable<System.DateTime> insert_date { get; set; }
        public Nullable<System.DateTime> modify_date { get; set; }
        public Nullable<long> is_readonly { get; set; }
    }
    public partial class itemwise_debitnote_tran_main_tbl
    {

        /// <summary>
        /// This header has the same properties and types as itemwise_creditnote_tran_main_tbl, so
        /// the rules for nulls and conversions described there apply here too.
        /// </summary>
        public long id { get; set; }
        [StringLength(50)]
        public string tr_no { get; set; }
        [StringLength(50)]
        public string ref_no { get; set; }
        public Nullable<System.DateTime> tr_date { get; set; }
        public long account_id { get; set; }
        public Nullable<long> godown_id { get; set; }
        [StringLength(50)]
        public string order_no { get; set; }
        [StringLength(50)]
        public string dc_no { get; set; }
        [StringLength(50)]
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
        public Nullable<long> salesman { get; set; }

    }

    public partial class itemwise_debitnote_tran_tbl
    {
        public long id { get; set; }
        [StringLength(50)]
        public string Uid { get; set; }
        /// <summary>
        /// This is the only property name that differs from itemwise_creditnote_tran_tbl, so code
        /// mapping credit lines to debit lines must rename it.
        /// </summary>
        public Nullable<long> itemwise_debitnote_master_id { get; set; }
        [StringLength(40)]
        public string Item_Code { get; set; }
        public Nullable<long> Brand_Name { get; set; }
        public Nullable<long> Name { get; set; }
        [StringLength(100)]
        public string Item_Description { get; set; }
        public Nullable<long> Company_Name { get; set; }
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

        public Nullable<decimal> location { get; set; }
        public Nullable<long> godown { get; set; }

        public Nullable<decimal> base_rate { get; set; }
        public Nullable<decimal> remaining_qty { get; set; }

        [StringLength(100)]
        public string HSN_ACS { get; set; }

        /// <summary>
        /// As with the credit-note lines, the CGST, SGST and IGST percents and amounts are stored
        /// values that the class never recalculates.
        /// </summary>
        public Nullable<decimal> CGST_in_per { get; set; }
        public Nullable<decimal> CGST_in_Amt { get; set; }
        public Nullable<decimal> SGST_in_per { get; set; }
        public Nullable<decimal> SGST_in_Amt { get; set; }
        public Nullable<decimal> IGST_in_per { get; set; }
        public Nullable<decimal> IGST_in_Amt { get; set; }
    }

}
