/*
 * Plain data classes, one per table or view, whose properties match column names and types and
 * which hold no logic. Classes refer to each other only through long fields whose names echo
 * another class, for instance cash_sales_master_id and DC_master_id; there are no navigation
 * properties, so reading a related row takes a separate query on that id. Nullable properties
 * allow empty columns. [StringLength] sets the longest text that DataAnnotations validation
 * accepts. The single [Column] attribute maps a property whose column name is a C# keyword.
 * Several classes repeat one another's layout, so a change to a shared field means editing each
 * copy.
 */
namespace GalnoTix
{
    using System;
    using System.ComponentModel.DataAnnotations;
    
    /// <summary>
    /// Account groups: ac_under and nature_of_group are bare nullable numbers, and nothing in this
    /// class checks them against ac_under_tbl or ac_nature_of_group_tbl ids.
    /// </summary>
    public class ac_group_master_tbl
    {
        public long id { get; set; }
        [StringLength(50)]
        public string name { get; set; }
        public Nullable<long> ac_under { get; set; }
        public Nullable<long> nature_of_group { get; set; }
        [StringLength(25)]
        public string Is_cust_supp_other { get; set; }
        public Nullable<long> System_Ac { get; set; }
        /// <summary>
        /// Nothing here fills insert_date or modify_date, so a new instance has both set to null
        /// until the caller assigns them.
        /// </summary>
        public Nullable<System.DateTime> insert_date { get; set; }
        public Nullable<System.DateTime> modify_date { get; set; }
        /// <summary>
        /// Groups made in code start active, as the column's default makes the seeded ones.
        /// </summary>
        public bool is_active { get; set; } = true;
    }
}
namespace GalnoTix
{
    using System;
    using System.ComponentModel.DataAnnotations;
    
    /// <summary>
    /// The smallest lookup shape here, an id and a name; its name allows 100 characters, twice the
    /// limit on ac_group_master_tbl.name.
    /// </summary>
    public class ac_nature_of_group_tbl
    {
        public long id { get; set; }
        [StringLength(100)]
        public string name { get; set; }
    }
}
namespace GalnoTix
{
    using System;
    using System.ComponentModel.DataAnnotations.Schema;
    
    public class print_setting_tbl
    {
        public long id { get; set; }
        /// <summary>
        /// setting, _default and status are nullable, so code that reads them has to handle null
        /// and cannot count on a zero.
        /// </summary>
        public Nullable<long> setting { get; set; }
        /// <summary>
        /// default is a reserved word in C#, so the property is named _default and this attribute
        /// maps it to the column called default; without the attribute the property would map to a
        /// column named _default.
        /// </summary>
        [Column("default")]
        public Nullable<long> _default { get; set; }
        public Nullable<long> status { get; set; }
    }
}
namespace GalnoTix
{
    using System;
    
    /// <summary>
    /// Stock figures for each item and batch, read as stored: Op_Stock, In_Ward, TotalInward,
    /// OutWard and ClStock are separate values, and this class does no arithmetic, so it does not
    /// enforce any relation among them. Unlike the other classes, it puts no [StringLength] limit
    /// on its text fields.
    /// </summary>
    public class vw_monthy_sales_purchase
    {
        public long id { get; set; }
        /// <summary>
        /// Item_Id is not nullable, so a new instance starts at 0 rather than null.
        /// </summary>
        public long Item_Id { get; set; }
        public string Item_Name { get; set; }
        public string Unit { get; set; }
        public string Company { get; set; }
        public Nullable<decimal> Op_Stock { get; set; }
        public Nullable<decimal> In_Ward { get; set; }
        public string PartyName { get; set; }
        public string BatchNo { get; set; }
        public Nullable<System.DateTime> Exp_Date { get; set; }
        public Nullable<decimal> TotalInward { get; set; }
        public Nullable<decimal> OutWard { get; set; }
        public Nullable<decimal> ClStock { get; set; }
    }
}
namespace GalnoTix
{
    using System;
    using System.ComponentModel.DataAnnotations;
    
    public class ac_under_tbl
    {
        public long id { get; set; }
        [StringLength(100)]
        public string name { get; set; }
        public Nullable<long> nature_of_group { get; set; }
        /// <summary>
        /// sequence is a nullable number that nothing here sorts by; any display order has to come
        /// from the query that loads these rows.
        /// </summary>
        public Nullable<long> sequence { get; set; }
    }
}
namespace GalnoTix
{
    using System;
    using System.ComponentModel.DataAnnotations;
    
    public class account_type_tbl
    {
        public long id { get; set; }
        [StringLength(50)]
        public string name { get; set; }
        /// <summary>
        /// Holds a number that matches ac_group_master_tbl.id only by naming; looking up the group
        /// takes its own query.
        /// </summary>
        public Nullable<long> ac_group_master_id { get; set; }
        [StringLength(100)]
        public string des_1 { get; set; }
        public Nullable<long> creater_user_id { get; set; }
        public Nullable<System.DateTime> insert_date { get; set; }
        public Nullable<System.DateTime> modify_date { get; set; }
    }
}
namespace GalnoTix
{
    using System;
    using System.ComponentModel.DataAnnotations;
    
    /// <summary>
    /// Has the same sixteen properties, types and length limits as creditnote_entry_tbl and
    /// debitnote_entry_tbl, so mapping code written for one fits the others.
    /// </summary>
    public class bank_entry_tbl
    {
        public long id { get; set; }
        /// <summary>
        /// tr_no here is a nullable long, while the transaction main classes store tr_no as text of
        /// up to 50 characters, so copying between them needs a conversion.
        /// </summary>
        public Nullable<long> tr_no { get; set; }
        [StringLength(100)]
        public string ref_no { get; set; }
        public Nullable<System.DateTime> tr_date { get; set; }
        public Nullable<long> iscash { get; set; }
        public Nullable<long> account_id { get; set; }
        public Nullable<decimal> amount { get; set; }
        [StringLength(500)]
        public string narration { get; set; }
        public Nullable<long> bank_account_id { get; set; }
        [StringLength(100)]
        public string checkno { get; set; }
        [StringLength(500)]
        public string bank_narration { get; set; }
        public Nullable<long> status { get; set; }
        public Nullable<System.DateTime> clearing_date { get; set; }
        public Nullable<long> user_id { get; set; }
        public Nullable<System.DateTime> insert_date { get; set; }
        /// <summary>
        /// This class uses modified_date, whereas most other classes use modify_date, so any code
        /// that copies values by property name must match the two by hand.
        /// </summary>
        public Nullable<System.DateTime> modified_date { get; set; }
    }
}
namespace GalnoTix
{
    using System;
    using System.ComponentModel.DataAnnotations;
    
    public class brand_of_company_tbl
    {
        public long id { get; set; }
        public Nullable<long> company_of_brand { get; set; }
        /// <summary>
        /// Brand names are limited to 50 characters, half the limit on
        /// company_for_item_brand_tbl.name.
        /// </summary>
        [StringLength(50)]
        public string name { get; set; }
        public Nullable<long> ac_type { get; set; }
        public Nullable<long> status { get; set; }
        public Nullable<long> creater_user_id { get; set; }
        public Nullable<System.DateTime> insert_date { get; set; }
        public Nullable<System.DateTime> modify_date { get; set; }
    }
}
namespace GalnoTix
{
    using System;
    using System.ComponentModel.DataAnnotations;
    
    /// <summary>
    /// Has the same fields and limits as DC_Additional_info_tbl except for the linking field,
    /// cash_sales_master_id here and DC_master_id there.
    /// </summary>
    public class cash_sales_Additional_info_tbl
    {
        public long id { get; set; }
        [StringLength(500)]
        public string party_address { get; set; }
        public Nullable<long> area { get; set; }
        [StringLength(50)]
        public string dispatch_document_no { get; set; }
        [StringLength(100)]
        public string dispatch_by { get; set; }
        [StringLength(500)]
        public string remark { get; set; }
        public Nullable<long> cash_sales_master_id { get; set; }
    }
}
namespace GalnoTix
{
    using System;
    using System.ComponentModel.DataAnnotations;
    
    public class cash_sales_add_taxes_tbl
    {
        public long id { get; set; }
        [StringLength(50)]
        public string name { get; set; }
        public Nullable<long> status { get; set; }
    }
}
namespace GalnoTix
{
    using System;
    using System.ComponentModel.DataAnnotations;
    
    /// <summary>
    /// percent and amount are kept as separate stored values, and nothing here derives one from the
    /// other. plusminus and the two perticular fields are short free text, and this class reads
    /// none of them.
    /// </summary>
    public class cash_sales_taxes_tran_tbl
    {
        public long id { get; set; }
        public Nullable<long> cash_sales_master_id { get; set; }
        [StringLength(50)]
        public string perticular { get; set; }
        [StringLength(50)]
        public string perticular_on { get; set; }
        [StringLength(10)]
        public string plusminus { get; set; }
        public Nullable<decimal> percent { get; set; }
        public Nullable<decimal> amount { get; set; }
        public Nullable<long> status { get; set; }
    }
}
namespace GalnoTix
{
    using System;
    using System.ComponentModel.DataAnnotations;
    
    /// <summary>
    /// Has the same thirteen properties and limits as DC_tran_field_setting_tbl. controller_type
    /// and data_type allow 10 characters; field_name, name and source_table allow 50. The class
    /// applies none of these settings itself.
    /// </summary>
    public class cash_sales_tran_field_setting_tbl
    {
        public long id { get; set; }
        [StringLength(10)]
        public string controller_type { get; set; }
        [StringLength(50)]
        public string field_name { get; set; }
        [StringLength(50)]
        public string name { get; set; }
        /// <summary>
        /// is_visible, allow_null and is_readonly are nullable longs, not bool, so any code testing
        /// them must choose how to treat null.
        /// </summary>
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
}
namespace GalnoTix
{
    using System;
    using System.ComponentModel.DataAnnotations;
    
    /// <summary>
    /// Shares every field from id through due_date with DC_tran_main_tbl. This class then adds
    /// salesman and main_type, while the DC class adds status and remaining_qty, and both end with
    /// incGST.
    /// </summary>
    public class cash_sales_tran_main_tbl
    {
        public long id { get; set; }
        [StringLength(50)]
        public string tr_no { get; set; }
        [StringLength(50)]
        public string ref_no { get; set; }
        public Nullable<System.DateTime> tr_date { get; set; }
        /// <summary>
        /// account_id is the only required number apart from id; a new instance starts at 0, so a
        /// caller that never sets it saves 0.
        /// </summary>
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
        /// <summary>
        /// total_amount, net_amount, round_off and gross_amount are all stored; nothing in this
        /// class computes one from another.
        /// </summary>
        public Nullable<decimal> total_amount { get; set; }
        public Nullable<decimal> net_amount { get; set; }
        public Nullable<bool> is_manual { get; set; }
        public Nullable<decimal> round_off { get; set; }
        public Nullable<decimal> gross_amount { get; set; }
        public Nullable<System.DateTime> create_date { get; set; }
        public Nullable<decimal> create_user_id { get; set; }
        public Nullable<decimal> cash_paid { get; set; }
        public Nullable<System.DateTime> due_date { get; set; }
        public Nullable<long> salesman { get; set; }
        public Nullable<long> main_type { get; set; }
        public Nullable<long> incGST { get; set; }
    }
}
namespace GalnoTix
{
    using System;
    using System.ComponentModel.DataAnnotations;
    
    /// <summary>
    /// Per-line detail keyed to its header by cash_sales_master_id. Amounts and percentages sit
    /// side by side (Disc_in_Per with DisAmt, Vat_in_Per with VATAmt, ExpPer with ExpAmt, SchemePer
    /// with SchemeAmt) and none is derived here.
    /// </summary>
    public class cash_sales_tran_tbl
    {
        public long id { get; set; }
        [StringLength(50)]
        public string Uid { get; set; }
        public Nullable<long> cash_sales_master_id { get; set; }
        [StringLength(40)]
        public string Item_Code { get; set; }
        /// <summary>
        /// Brand_Name, Name and Company_Name are nullable longs, so they hold numbers rather than
        /// text; Item_Description is the text field, limited to 100 characters.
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
        public Nullable<decimal> Qty { get; set; }
        /// <summary>
        /// Unit and location are decimals, while godown is a long.
        /// </summary>
        public Nullable<decimal> Unit { get; set; }
        public Nullable<decimal> Cash_Sale_Rate { get; set; }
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
        /// <summary>
        /// The SO, SQC and SDC master/tran pairs are each stored as two independent nullable
        /// numbers; the class does not require both members of a pair to be set together.
        /// </summary>
        public Nullable<long> SO_master_id { get; set; }
        public Nullable<long> SO_tran_id { get; set; }
        public Nullable<long> SQC_master_id { get; set; }
        public Nullable<long> SQC_tran_id { get; set; }
        [StringLength(100)]
        public string HSN_ACS { get; set; }
        /// <summary>
        /// CGST, SGST, IGST and Cess each have a percent field and an amount field, stored as given
        /// with no calculation between them.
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
        public Nullable<long> stock_tran_id { get; set; }
    }
}
namespace GalnoTix
{
    using System;
    using System.ComponentModel.DataAnnotations;
    
    /// <summary>
    /// company_of_item_brand_id is a nullable number held next to the name; this class ties it to
    /// no other class.
    /// </summary>
    public class company_for_item_brand_tbl
    {
        public long id { get; set; }
        public Nullable<long> company_of_item_brand_id { get; set; }
        [StringLength(100)]
        public string name { get; set; }
        public Nullable<long> creater_user_id { get; set; }
        public Nullable<System.DateTime> insert_date { get; set; }
        public Nullable<System.DateTime> modify_date { get; set; }
    }
}
namespace GalnoTix
{
    using System;
    using System.ComponentModel.DataAnnotations;
    
    /// <summary>
    /// Field-for-field the same as bank_entry_tbl, including tr_no as a long and the modified_date
    /// spelling.
    /// </summary>
    public class creditnote_entry_tbl
    {
        public long id { get; set; }
        public Nullable<long> tr_no { get; set; }
        [StringLength(100)]
        public string ref_no { get; set; }
        public Nullable<System.DateTime> tr_date { get; set; }
        public Nullable<long> iscash { get; set; }
        public Nullable<long> account_id { get; set; }
        public Nullable<decimal> amount { get; set; }
        [StringLength(500)]
        public string narration { get; set; }
        public Nullable<long> bank_account_id { get; set; }
        [StringLength(100)]
        public string checkno { get; set; }
        [StringLength(500)]
        public string bank_narration { get; set; }
        public Nullable<long> status { get; set; }
        public Nullable<System.DateTime> clearing_date { get; set; }
        public Nullable<long> user_id { get; set; }
        public Nullable<System.DateTime> insert_date { get; set; }
        public Nullable<System.DateTime> modified_date { get; set; }
    }
}
namespace GalnoTix
{
    using System;
    using System.ComponentModel.DataAnnotations;
    
    /// <summary>
    /// The delivery-side copy of cash_sales_Additional_info_tbl, linked through DC_master_id;
    /// party_address and remark allow 500 characters.
    /// </summary>
    public class DC_Additional_info_tbl
    {
        public long id { get; set; }
        [StringLength(500)]
        public string party_address { get; set; }
        public Nullable<long> area { get; set; }
        [StringLength(50)]
        public string dispatch_document_no { get; set; }
        [StringLength(100)]
        public string dispatch_by { get; set; }
        [StringLength(500)]
        public string remark { get; set; }
        public Nullable<long> DC_master_id { get; set; }
    }
}
namespace GalnoTix
{
    using System;
    using System.ComponentModel.DataAnnotations;
    
    /// <summary>
    /// Same layout as cash_sales_tran_field_setting_tbl, so a change to a field in one class needs
    /// the same change in the other.
    /// </summary>
    public class DC_tran_field_setting_tbl
    {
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
}
namespace GalnoTix
{
    using System;
    using System.ComponentModel.DataAnnotations;
    
    public class DC_tran_main_tbl
    {
        public long id { get; set; }
        [StringLength(50)]
        public string tr_no { get; set; }
        [StringLength(50)]
        public string ref_no { get; set; }
        public Nullable<System.DateTime> tr_date { get; set; }
        /// <summary>
        /// Required like its cash-sales twin; an unset value saves as 0.
        /// </summary>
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
        /// <summary>
        /// remaining_qty is a whole number (long), while the line class's Qty is decimal, so
        /// storing a fractional quantity here truncates it.
        /// </summary>
        public Nullable<long> remaining_qty { get; set; }
        public Nullable<long> incGST { get; set; }
    }
}
namespace GalnoTix
{
    using System;
    using System.ComponentModel.DataAnnotations;
    
    /// <summary>
    /// The third copy of the entry layout, matching bank_entry_tbl and creditnote_entry_tbl in
    /// every property and limit.
    /// </summary>
    public class debitnote_entry_tbl
    {
        public long id { get; set; }
        public Nullable<long> tr_no { get; set; }
        [StringLength(100)]
        public string ref_no { get; set; }
        public Nullable<System.DateTime> tr_date { get; set; }
        public Nullable<long> iscash { get; set; }
        public Nullable<long> account_id { get; set; }
        public Nullable<decimal> amount { get; set; }
        [StringLength(500)]
        public string narration { get; set; }
        public Nullable<long> bank_account_id { get; set; }
        [StringLength(100)]
        public string checkno { get; set; }
        [StringLength(500)]
        public string bank_narration { get; set; }
        public Nullable<long> status { get; set; }
        public Nullable<System.DateTime> clearing_date { get; set; }
        public Nullable<long> user_id { get; set; }
        public Nullable<System.DateTime> insert_date { get; set; }
        public Nullable<System.DateTime> modified_date { get; set; }
    }
}
