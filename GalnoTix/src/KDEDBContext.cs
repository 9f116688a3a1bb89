/*
 * Maps the program's database tables and views into Entity Framework, one DbSet per object, and
 * adds three helpers that work over those sets. The constructor puts the caller's connection
 * string on the connection before any query runs. OnModelCreating turns off pluralization, so each
 * set maps to an object named exactly as its type. GetTable and cmbInsertNewEntry share string
 * keys that name lookup tables: GetTable reads a key's rows into id and name entries through this
 * instance, and cmbInsertNewEntry saves a new named row through a second context and returns its
 * id. UndoUpdates resets Modified entries of the transaction line view types on whatever context
 * it is given.
 */
using GalnoTix.model;
using GalnoTix.model_cs;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Linq;
using System.Windows;

namespace GalnoTix
{
    /// <summary>
    /// Context for every table and view the program reads or writes. Each DbSet property name
    /// becomes the mapped table or view name through Entity Framework conventions, so renaming a
    /// property changes which database object it points at.
    /// </summary>
    public class KDEDBContext : System.Data.Entity.DbContext
    {
        /// <summary>
        /// The base constructor is called without a connection string, and the connection string is
        /// set on the underlying connection right after. It must be set before the first query or
        /// SaveChanges opens the connection.
        /// </summary>
        public KDEDBContext(string conn) : base()
        {
            // The caller passes the whole connection string. The shipped database files are not
            // encrypted, so no Password key is added (System.Data.SQLite would take it as an
            // encryption key and fail to open a plain file).
            this.Database.Connection.ConnectionString = conn;
        }
        /// <summary>
        /// DbContext finds each public DbSet property that has a setter and assigns it a set while
        /// the base constructor runs, so none of these auto-properties is null once construction
        /// ends. Making one get-only would leave it null, and every query through it would fail.
        /// Because each is virtual, a subclass of this context can override it.
        /// </summary>
        public virtual DbSet<account_type_tbl> account_type_tbl { get; set; }
        public virtual DbSet<brand_of_company_tbl> brand_of_company_tbl { get; set; }
        /// <summary>
        /// GetTable reads this set and cmbInsertNewEntry writes to it, both under the key
        /// company_for_item_brand_tbl. Both methods use only its id and name, so those two
        /// properties must stay on the model class for them to compile.
        /// </summary>
        public virtual DbSet<company_for_item_brand_tbl> company_for_item_brand_tbl { get; set; }
        public virtual DbSet<item_master_field_setting_tbl> item_master_field_setting_tbl { get; set; }
        /// <summary>
        /// GetTable reads this set under two keys, item_master_tbl and item_master_tbl1. These are
        /// the only branches that copy three values (id, Name and Uid) instead of two.
        /// </summary>
        public virtual DbSet<item_master_tbl> item_master_tbl { get; set; }
        /// <summary>
        /// Lookup table for the item_of_company_tbl key of both GetTable and cmbInsertNewEntry. A
        /// row inserted by cmbInsertNewEntry carries only a trimmed name and the id read back after
        /// saving.
        /// </summary>
        public virtual DbSet<item_of_company_tbl> item_of_company_tbl { get; set; }
        /// <summary>
        /// Lookup table for the item_type_master_tbl key of GetTable and cmbInsertNewEntry.
        /// </summary>
        public virtual DbSet<item_type_master_tbl> item_type_master_tbl { get; set; }
        public virtual DbSet<login_tbl> login_tbl { get; set; }
        /// <summary>
        /// Lookup table for the place_master_tbl key of GetTable and cmbInsertNewEntry. A key such
        /// as "Place_master_tbl" or "place_master_tbl " reaches neither branch, because both
        /// methods compare the key with plain string equality.
        /// </summary>
        public virtual DbSet<place_master_tbl> place_master_tbl { get; set; }
        public virtual DbSet<stock_field_setting_tbl> stock_field_setting_tbl { get; set; }
        public virtual DbSet<stock_master_tbl> stock_master_tbl { get; set; }
        public virtual DbSet<user_master_tbl> user_master_tbl { get; set; }
        /// <summary>
        /// unit_1_tbl and unit_2_tbl are separate tables behind separate keys, so the same id can
        /// name different rows in each. An id taken from one list must be looked up again in that
        /// same table.
        /// </summary>
        public virtual DbSet<unit_1_tbl> unit_1_tbl { get; set; }
        public virtual DbSet<unit_2_tbl> unit_2_tbl { get; set; }

        /// <summary>
        /// Sets prefixed vw_ are mapped like tables but stand for database views. The transaction
        /// line views among them are the ones UndoUpdates resets.
        /// </summary>
        public virtual DbSet<vw_item_master> vw_item_master { get; set; }
        /// <summary>
        /// Entity Framework treats view sets exactly like table sets. If an entity from one is
        /// added, changed or removed and the context saves, INSERT, UPDATE or DELETE statements are
        /// sent for the view, and the database decides whether they succeed. In this class,
        /// UndoUpdates is the only code that holds such edits back, and only for the line view
        /// types it lists.
        /// </summary>
        public virtual DbSet<vw_stock_master> vw_stock_master { get; set; }

        /// <summary>
        /// Lookup table for the ac_group_master_tbl key of GetTable and cmbInsertNewEntry.
        /// </summary>
        public virtual DbSet<ac_group_master_tbl> ac_group_master_tbl { get; set; }
        public virtual DbSet<ac_nature_of_group_tbl> ac_nature_of_group_tbl { get; set; }
        /// <summary>
        /// Lookup table for the ac_under_tbl key of GetTable and cmbInsertNewEntry.
        /// </summary>
        public virtual DbSet<ac_under_tbl> ac_under_tbl { get; set; }
        public virtual DbSet<ac_master_tbl> ac_master_tbl { get; set; }
        public virtual DbSet<customer_field_setting_tbl> customer_field_setting_tbl { get; set; }
        public virtual DbSet<supplier_field_setting_tbl> supplier_field_setting_tbl { get; set; }
        /// <summary>
        /// GetTable lists this set's id and name under the ac_crdr_master_tbl key. No code in this
        /// class inserts into it.
        /// </summary>
        public virtual DbSet<ac_crdr_master_tbl> ac_crdr_master_tbl { get; set; }

        /// <summary>
        /// Lookup table for the area_or_branch_master_tbl key of GetTable and cmbInsertNewEntry.
        /// </summary>
        public virtual DbSet<area_or_branch_master_tbl> area_or_branch_master_tbl { get; set; }

        /// <summary>
        /// Lookup table for the cust_supp_type_tbl key of GetTable and cmbInsertNewEntry.
        /// </summary>
        public virtual DbSet<cust_supp_type_tbl> cust_supp_type_tbl { get; set; }

        public virtual DbSet<vw_supplier_master> vw_supplier_master { get; set; }

        public virtual DbSet<vw_customer_master> vw_customer_master { get; set; }

        public virtual DbSet<bank_field_setting_tbl> bank_field_setting_tbl { get; set; }

        public virtual DbSet<vw_bank_master> vw_bank_master { get; set; }

        /// <summary>
        /// Both GetTable bank keys and the bank branch of cmbInsertNewEntry go through this one
        /// set, and only the value of type tells the rows apart. A row whose type is neither of the
        /// two strings they test is hidden from both combo lists.
        /// </summary>
        public virtual DbSet<ac_bank_account_type_tbl> ac_bank_account_type_tbl { get; set; }

        public virtual DbSet<bank_loan_field_setting_tbl> bank_loan_field_setting_tbl { get; set; }

        public virtual DbSet<vw_bank_loan_master> vw_bank_loan_master { get; set; }

        /// <summary>
        /// Lookup table for the godown_master_tbl key of GetTable and cmbInsertNewEntry.
        /// </summary>
        public virtual DbSet<godown_master_tbl> godown_master_tbl { get; set; }
        public virtual DbSet<ac_account_field_setting_tbl> ac_account_field_setting_tbl { get; set; }
        public virtual DbSet<vw_ac_account_master> vw_ac_account_master { get; set; }
        /// <summary>
        /// Lookup table for the department_master_tbl key of GetTable and cmbInsertNewEntry.
        /// </summary>
        public virtual DbSet<department_master_tbl> department_master_tbl { get; set; }
        public virtual DbSet<vw_employee_master> vw_employee_master { get; set; }
        public virtual DbSet<employee_field_setting_tbl> employee_field_setting_tbl { get; set; }

        /// <summary>
        /// From here, thirteen prefixes (purchase, PO, QC, DC, PR, sales, SO, SQC, SDC, SR,
        /// wholesales, cash_sales and wcash_sales) each get six tables. These end in
        /// field_setting_tbl, tran_tbl, tran_main_tbl, add_taxes_tbl, taxes_tran_tbl and
        /// Additional_info_tbl. Each prefix also gets one tran view and one tran_main view.
        /// </summary>
        public virtual DbSet<purchase_tran_field_setting_tbl> purchase_tran_field_setting_tbl { get; set; }
        public virtual DbSet<purchase_tran_tbl> purchase_tran_tbl { get; set; }
        /// <summary>
        /// Of each family's two views, UndoUpdates resets only the tran view. The tran_main views,
        /// such as vw_PO_tran_main, have no loop there, so their modified entries are still sent by
        /// SaveChanges.
        /// </summary>
        public virtual DbSet<vw_purchase_tran> vw_purchase_tran { get; set; }
        public virtual DbSet<purchase_tran_main_tbl> purchase_tran_main_tbl { get; set; }
        public virtual DbSet<transaction_number_tbl> transaction_number_tbl { get; set; }
       

        public virtual DbSet<purchase_add_taxes_tbl> purchase_add_taxes_tbl { get; set; }

        public virtual DbSet<purchase_taxes_tran_tbl> purchase_taxes_tran_tbl { get; set; }
        public virtual DbSet<purchase_Additional_info_tbl> purchase_Additional_info_tbl { get; set; }
        public virtual DbSet<vw_purchse_tran_main> vw_purchse_tran_main { get; set; }

        public virtual DbSet<PO_add_taxes_tbl> PO_add_taxes_tbl { get; set; }
        public virtual DbSet<PO_Additional_info_tbl> PO_Additional_info_tbl { get; set; }
        public virtual DbSet<PO_taxes_tran_tbl> PO_taxes_tran_tbl { get; set; }
        public virtual DbSet<PO_tran_field_setting_tbl> PO_tran_field_setting_tbl { get; set; }
        public virtual DbSet<PO_tran_main_tbl> PO_tran_main_tbl { get; set; }
        public virtual DbSet<PO_tran_tbl> PO_tran_tbl { get; set; }

        public virtual DbSet<vw_PO_tran> vw_PO_tran { get; set; }
        public virtual DbSet<vw_PO_tran_main> vw_PO_tran_main { get; set; }

        public virtual DbSet<QC_add_taxes_tbl> QC_add_taxes_tbl { get; set; }
        public virtual DbSet<QC_Additional_info_tbl> QC_Additional_info_tbl { get; set; }
        public virtual DbSet<QC_taxes_tran_tbl> QC_taxes_tran_tbl { get; set; }
        public virtual DbSet<QC_tran_field_setting_tbl> QC_tran_field_setting_tbl { get; set; }
        public virtual DbSet<QC_tran_main_tbl> QC_tran_main_tbl { get; set; }
        public virtual DbSet<QC_tran_tbl> QC_tran_tbl { get; set; }


        /// <summary>
        /// GetTable lists this set under gst_state_code_master_tbl. Each entry carries the id
        /// twice: once as its id and once inside its display text.
        /// </summary>
        public virtual DbSet<gst_state_code_master_tbl> gst_state_code_master_tbl { get; set; }


        public virtual DbSet<vw_QC_tran> vw_QC_tran { get; set; }

        public virtual DbSet<vw_QC_tran_main> vw_QC_tran_main { get; set; }

        public virtual DbSet<DC_add_taxes_tbl> DC_add_taxes_tbl { get; set; }
        public virtual DbSet<DC_Additional_info_tbl> DC_Additional_info_tbl { get; set; }
        public virtual DbSet<DC_taxes_tran_tbl> DC_taxes_tran_tbl { get; set; }
        public virtual DbSet<DC_tran_field_setting_tbl> DC_tran_field_setting_tbl { get; set; }
        public virtual DbSet<DC_tran_main_tbl> DC_tran_main_tbl { get; set; }
        public virtual DbSet<DC_tran_tbl> DC_tran_tbl { get; set; }

        public virtual DbSet<vw_DC_tran> vw_DC_tran { get; set; }
        public virtual DbSet<vw_DC_tran_main> vw_DC_tran_main { get; set; }


        public virtual DbSet<PR_add_taxes_tbl> PR_add_taxes_tbl { get; set; }
        public virtual DbSet<PR_Additional_info_tbl> PR_Additional_info_tbl { get; set; }
        public virtual DbSet<PR_taxes_tran_tbl> PR_taxes_tran_tbl { get; set; }
        public virtual DbSet<PR_tran_main_tbl> PR_tran_main_tbl { get; set; }
        public virtual DbSet<PR_tran_tbl> PR_tran_tbl { get; set; }

        public virtual DbSet<vw_PR_tran> vw_PR_tran { get; set; }
        public virtual DbSet<vw_PR_tran_main> vw_PR_tran_main { get; set; }

        /// <summary>
        /// Declared after its views instead of with the other PR tables. The order of members has
        /// no effect on the model.
        /// </summary>
        public virtual DbSet<PR_tran_field_setting_tbl> PR_tran_field_setting_tbl { get; set; }
        public virtual DbSet<cs_billing_configration_tbl> cs_billing_configration_tbl { get; set; }

        public virtual DbSet<sales_add_taxes_tbl> sales_add_taxes_tbl { get; set; }
        public virtual DbSet<sales_Additional_info_tbl> sales_Additional_info_tbl { get; set; }
        public virtual DbSet<sales_taxes_tran_tbl> sales_taxes_tran_tbl { get; set; }
        public virtual DbSet<sales_tran_field_setting_tbl> sales_tran_field_setting_tbl { get; set; }
        public virtual DbSet<sales_tran_main_tbl> sales_tran_main_tbl { get; set; }
        public virtual DbSet<sales_tran_tbl> sales_tran_tbl { get; set; }

        public virtual DbSet<vw_sales_tran> vw_sales_tran { get; set; }
        public virtual DbSet<vw_sales_tran_main> vw_sales_tran_main { get; set; }

        public virtual DbSet<SO_add_taxes_tbl> SO_add_taxes_tbl { get; set; }
        public virtual DbSet<SO_Additional_info_tbl> SO_Additional_info_tbl { get; set; }
        public virtual DbSet<SO_taxes_tran_tbl> SO_taxes_tran_tbl { get; set; }
        public virtual DbSet<SO_tran_field_setting_tbl> SO_tran_field_setting_tbl { get; set; }
        public virtual DbSet<SO_tran_main_tbl> SO_tran_main_tbl { get; set; }
        public virtual DbSet<SO_tran_tbl> SO_tran_tbl { get; set; }


        public virtual DbSet<vw_SO_tran> vw_SO_tran { get; set; }
        public virtual DbSet<vw_SO_tran_main> vw_SO_tran_main { get; set; }

        public virtual DbSet<SQC_add_taxes_tbl> SQC_add_taxes_tbl { get; set; }
        public virtual DbSet<SQC_Additional_info_tbl> SQC_Additional_info_tbl { get; set; }
        public virtual DbSet<SQC_taxes_tran_tbl> SQC_taxes_tran_tbl { get; set; }
        public virtual DbSet<SQC_tran_field_setting_tbl> SQC_tran_field_setting_tbl { get; set; }
        public virtual DbSet<SQC_tran_main_tbl> SQC_tran_main_tbl { get; set; }
        public virtual DbSet<SQC_tran_tbl> SQC_tran_tbl { get; set; }

        public virtual DbSet<vw_SQC_tran_main> vw_SQC_tran_main { get; set; }
        public virtual DbSet<vw_SQC_tran> vw_SQC_tran { get; set; }

        public virtual DbSet<SDC_add_taxes_tbl> SDC_add_taxes_tbl { get; set; }
        public virtual DbSet<SDC_Additional_info_tbl> SDC_Additional_info_tbl { get; set; }
        public virtual DbSet<SDC_taxes_tran_tbl> SDC_taxes_tran_tbl { get; set; }
        public virtual DbSet<SDC_tran_field_setting_tbl> SDC_tran_field_setting_tbl { get; set; }
        public virtual DbSet<SDC_tran_main_tbl> SDC_tran_main_tbl { get; set; }
        public virtual DbSet<SDC_tran_tbl> SDC_tran_tbl { get; set; }

        public virtual DbSet<vw_SDC_tran> vw_SDC_tran { get; set; }
        public virtual DbSet<vw_SDC_tran_main> vw_SDC_tran_main { get; set; }

        public virtual DbSet<SR_add_taxes_tbl> SR_add_taxes_tbl { get; set; }
        public virtual DbSet<SR_Additional_info_tbl> SR_Additional_info_tbl { get; set; }
        public virtual DbSet<SR_taxes_tran_tbl> SR_taxes_tran_tbl { get; set; }
        public virtual DbSet<SR_tran_field_setting_tbl> SR_tran_field_setting_tbl { get; set; }
        public virtual DbSet<SR_tran_main_tbl> SR_tran_main_tbl { get; set; }
        public virtual DbSet<SR_tran_tbl> SR_tran_tbl { get; set; }

        public virtual DbSet<vw_SR_tran> vw_SR_tran { get; set; }
        public virtual DbSet<vw_SR_tran_main> vw_SR_tran_main { get; set; }

        public virtual DbSet<wholesales_add_taxes_tbl> wholesales_add_taxes_tbl { get; set; }
        public virtual DbSet<wholesales_Additional_info_tbl> wholesales_Additional_info_tbl { get; set; }
        public virtual DbSet<wholesales_taxes_tran_tbl> wholesales_taxes_tran_tbl { get; set; }
        public virtual DbSet<wholesales_tran_field_setting_tbl> wholesales_tran_field_setting_tbl { get; set; }
        public virtual DbSet<wholesales_tran_main_tbl> wholesales_tran_main_tbl { get; set; }
        public virtual DbSet<wholesales_tran_tbl> wholesales_tran_tbl { get; set; }


        public virtual DbSet<vw_wholesales_tran> vw_wholesales_tran { get; set; }
        public virtual DbSet<vw_wholesales_tran_main> vw_wholesales_tran_main { get; set; }

        public virtual DbSet<cash_sales_add_taxes_tbl> cash_sales_add_taxes_tbl { get; set; }
        public virtual DbSet<cash_sales_Additional_info_tbl> cash_sales_Additional_info_tbl { get; set; }
        public virtual DbSet<cash_sales_taxes_tran_tbl> cash_sales_taxes_tran_tbl { get; set; }
        public virtual DbSet<cash_sales_tran_field_setting_tbl> cash_sales_tran_field_setting_tbl { get; set; }
        public virtual DbSet<cash_sales_tran_main_tbl> cash_sales_tran_main_tbl { get; set; }
        public virtual DbSet<cash_sales_tran_tbl> cash_sales_tran_tbl { get; set; }


        public virtual DbSet<vw_cash_sales_tran> vw_cash_sales_tran { get; set; }
        public virtual DbSet<vw_cash_sales_tran_main> vw_cash_sales_tran_main { get; set; }

        public virtual DbSet<wcash_sales_add_taxes_tbl> wcash_sales_add_taxes_tbl { get; set; }
        public virtual DbSet<wcash_sales_Additional_info_tbl> wcash_sales_Additional_info_tbl { get; set; }
        public virtual DbSet<wcash_sales_taxes_tran_tbl> wcash_sales_taxes_tran_tbl { get; set; }
        public virtual DbSet<wcash_sales_tran_field_setting_tbl> wcash_sales_tran_field_setting_tbl { get; set; }
        public virtual DbSet<wcash_sales_tran_main_tbl> wcash_sales_tran_main_tbl { get; set; }
        public virtual DbSet<wcash_sales_tran_tbl> wcash_sales_tran_tbl { get; set; }


        public virtual DbSet<vw_wcash_sales_tran> vw_wcash_sales_tran { get; set; }
        public virtual DbSet<vw_wcash_sales_tran_main> vw_wcash_sales_tran_main { get; set; }


        public virtual DbSet<receipt_entry_tbl> receipt_entry_tbl { get; set; }
        public virtual DbSet<vw_receipt_entry> vw_receipt_entry { get; set; }

        public virtual DbSet<stock_detail_report_field_setting_tbl> stock_detail_report_field_setting_tbl { get; set; }
        public virtual DbSet<salaryslip_master_tbl> salaryslip_master_tbl { get; set; }
        public virtual DbSet<salaryslip_tran_tbl> salaryslip_tran_tbl { get; set; }
        public virtual DbSet<vw_salaryslips_main> vw_salaryslips_main { get; set; }
        public virtual DbSet<unsecured_loan_field_setting_tbl> unsecured_loan_field_setting_tbl { get; set; }
        public virtual DbSet<vw_unsecured_loan_master> vw_unsecured_loan_master { get; set; }
        public virtual DbSet<asset_field_setting_tbl> asset_field_setting_tbl { get; set; }
        public virtual DbSet<asset_master_field_setting_tbl> asset_master_field_setting_tbl { get; set; }
        public virtual DbSet<asset_master_tbl> asset_master_tbl { get; set; }
        /// <summary>
        /// Lookup table for the asset_type_tbl key of GetTable and cmbInsertNewEntry.
        /// </summary>
        public virtual DbSet<asset_type_tbl> asset_type_tbl { get; set; }

        public virtual DbSet<vw_group_master> vw_group_master { get; set; }

        public virtual DbSet<ci_company_info_tbl> ci_company_info_tbl { get; set; }
        public virtual DbSet<ci_license_details_tbl> ci_license_details_tbl { get; set; }
        public virtual DbSet<vw_HSNSUM_R1_reports> vw_HSNSUM_R1_reports { get; set; }
        public virtual DbSet<print_setting_tbl> print_setting_tbl { get; set; }

        public virtual DbSet<year_closed_tbl> year_closed_tbl { get; set; }

        public virtual DbSet<vw_opening_stock> vw_opening_stock { get; set; }
        public virtual DbSet<vw_trailbalance_report> vw_trailbalance_report { get; set; }

       
        public virtual DbSet<vw_Tally_Account> vw_Tally_Account { get; set; }
        public virtual DbSet<vw_Tally_Stock> vw_Tally_Stock { get; set; }
        public virtual DbSet<vw_billing_config> vw_billing_config { get; set; }
        /// <summary>
        /// Some names, such as this one and modules_selection, follow neither the _tbl nor the vw_
        /// pattern. The mapping still uses the type name as written, so nothing in the name shows
        /// whether the object is a table or a view.
        /// </summary>
        public virtual DbSet<include_tax_setting> include_tax_setting { get; set; }
        public virtual DbSet<ref_numbering_setting_tbl> ref_numbering_setting_tbl { get; set; }
        public virtual DbSet<expense_entry_tbl> expense_entry_tbl { get; set; }
        public virtual DbSet<vw_expense_entry> vw_expense_entry { get; set; }

        public virtual DbSet<modules_selection> modules_selection { get; set; }
        public virtual DbSet<barcode_genaration_tbl> barcode_genaration_tbl { get; set; }
        public virtual DbSet<barcode_sales_setting_tbl> barcode_sales_setting_tbl { get; set; }

        /// <summary>
        /// All mapping comes from conventions and attributes on the model classes, except that
        /// table names are not pluralized: each table or view is named as its type.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Entity Framework runs this once per context type, when the model is first needed,
            // and caches the result for the application domain, so the change applies to every
            // later instance. Without it, login_tbl would be mapped to a table named login_tbls
            // and vw_stock_master to vw_stock_masters, and every query would name those objects
            // instead.
            modelBuilder.Conventions.Remove<System.Data.Entity.ModelConfiguration.Conventions.PluralizingTableNameConvention>();
        }
        /// <summary>
        /// Sets declared after OnModelCreating join the model like the ones before it. Entity
        /// Framework finds DbSet properties by reflection, not by their position in the class.
        /// </summary>
        public virtual DbSet<payment_entry_tbl> payment_entry_tbl { get; set; }
        public virtual DbSet<vw_payment_entry> vw_payment_entry { get; set; }

        public virtual DbSet<bank_entry_tbl> bank_entry_tbl { get; set; }

        public virtual DbSet<vw_bank_entry> vw_bank_entry { get; set; }


        public virtual DbSet<creditnote_entry_tbl> creditnote_entry_tbl { get; set; }
        public virtual DbSet<vw_creditnote_entry> vw_creditnote_entry { get; set; }
        
        public virtual DbSet<debitnote_entry_tbl> debitnote_entry_tbl { get; set; }

        public virtual DbSet<vw_debitnote_entry> vw_debitnote_entry { get; set; }
        /// <summary>
        /// The itemwise debit note, itemwise credit note, unit convert and stock transfer families
        /// below have only main, tran and field setting tables plus two views. The journal and
        /// petty cash families have main and tran tables and two views, with no field setting
        /// table.
        /// </summary>
        public virtual DbSet<itemwise_debitnote_tran_main_tbl> itemwise_debitnote_tran_main_tbl { get; set; }
        public virtual DbSet<itemwise_debitnote_tran_tbl> itemwise_debitnote_tran_tbl { get; set; }

        /// <summary>
        /// vw_itemwise_debitnote_tran, vw_itemwise_creditnote_tran and vw_stock_transfer_tran are
        /// the last three of the sixteen types that UndoUpdates resets.
        /// </summary>
        public virtual DbSet<vw_itemwise_debitnote_tran> vw_itemwise_debitnote_tran { get; set; }

        public virtual DbSet<vw_itemwise_debitnote_tran_main> vw_itemwise_debitnote_tran_main { get; set; }

        public virtual DbSet<itemwise_debitnote_tran_field_setting_tbl> itemwise_debitnote_tran_field_setting_tbl { get; set; }
        public virtual DbSet<itemwise_creditnote_tran_field_setting_tbl> itemwise_creditnote_tran_field_setting_tbl { get; set; }
        public virtual DbSet<itemwise_creditnote_tran_main_tbl> itemwise_creditnote_tran_main_tbl { get; set; }
        public virtual DbSet<itemwise_creditnote_tran_tbl> itemwise_creditnote_tran_tbl { get; set; }
        public virtual DbSet<vw_itemwise_creditnote_tran> vw_itemwise_creditnote_tran { get; set; }

        public virtual DbSet<vw_itemwise_creditnote_tran_main> vw_itemwise_creditnote_tran_main { get; set; }

        public virtual DbSet<journal_main_tbl> journal_main_tbl { get; set; }
        public virtual DbSet<journal_tran_tbl> journal_tran_tbl { get; set; }

        public virtual DbSet<vw_journal_main> vw_journal_main { get; set; }
        /// <summary>
        /// vw_journal_tran, vw_petty_cash_tran and vw_unit_convert_tran have no loop in
        /// UndoUpdates. Their Modified entries keep that state and are sent by SaveChanges like any
        /// table edit.
        /// </summary>
        public virtual DbSet<vw_journal_tran> vw_journal_tran { get; set; }

        public virtual DbSet<unit_convert_tran_field_setting_tbl> unit_convert_tran_field_setting_tbl { get; set; }
        public virtual DbSet<unit_convert_tran_main_tbl> unit_convert_tran_main_tbl { get; set; }
        public virtual DbSet<unit_convert_tran_tbl> unit_convert_tran_tbl { get; set; }
        public virtual DbSet<vw_unit_convert_tran> vw_unit_convert_tran { get; set; }
        public virtual DbSet<vw_unit_convert_tran_main> vw_unit_convert_tran_main { get; set; }

        public virtual DbSet<stock_transfer_tran_field_setting_tbl> stock_transfer_tran_field_setting_tbl { get; set; }
        public virtual DbSet<stock_transfer_tran_main_tbl> stock_transfer_tran_main_tbl { get; set; }
        public virtual DbSet<stock_transfer_tran_tbl> stock_transfer_tran_tbl { get; set; }

        public virtual DbSet<vw_stock_transfer_tran> vw_stock_transfer_tran { get; set; }
        public virtual DbSet<vw_stock_transfer_tran_main> vw_stock_transfer_tran_main { get; set; }

        public virtual DbSet<petty_cash_main_tbl> petty_cash_main_tbl { get; set; }
        public virtual DbSet<petty_cash_tran_tbl> petty_cash_tran_tbl { get; set; }

        public virtual DbSet<vw_petty_cash_tran_main> vw_petty_cash_tran_main { get; set; }
        public virtual DbSet<vw_petty_cash_tran> vw_petty_cash_tran { get; set; }

        public virtual DbSet<ledger_tran_tbl> ledger_tran_tbl { get; set; }
        public virtual DbSet<vw_ledger_tran> vw_ledger_tran { get; set; }
        

        public virtual DbSet<ledger_entity_type_tbl> ledger_entity_type_tbl { get; set; }
        public virtual DbSet<ledger_master_tbl> ledger_master_tbl { get; set; }

        public virtual DbSet<vw_account_report> vw_account_report { get; set; }
        
        public virtual DbSet<stock_tran_tbl> stock_tran_tbl { get; set; }
        public virtual DbSet<vw_stock_tran> vw_stock_tran { get; set; }

        public virtual DbSet<vw_stock_report> vw_stock_report { get; set; }
        
        public virtual DbSet<stock_current_field_setting_tbl> stock_current_field_setting_tbl { get; set; }
        public virtual DbSet<vw_stock_current> vw_stock_current { get; set; }

        public virtual DbSet<vw_profit_report> vw_profit_report { get; set; }

        public virtual DbSet<profit_report_field_setting_tbl> profit_report_field_setting_tbl { get; set; }

        public virtual DbSet<expiry_report_field_setting_tbl> expiry_report_field_setting_tbl { get; set; }
        public virtual DbSet<vw_sales_report> vw_sales_report { get; set; }

        public virtual DbSet<sales_report_field_setting_tbl> sales_report_field_setting_tbl { get; set; }

        public virtual DbSet<vw_purchase_report> vw_purchase_report { get; set; }

        public virtual DbSet<purchase_report_field_setting_tbl> purchase_report_field_setting_tbl { get; set; }

        public virtual DbSet<vw_bank_reconcilation> vw_bank_reconcilation { get; set; }
        public virtual DbSet<vw_bank_reconcilation_payment> vw_bank_reconcilation_payment { get; set; }

      
        public virtual DbSet<sms_setting_tbl> sms_setting_tbl { get; set; }

        public virtual DbSet<interest_rate_tbl> interest_rate_tbl { get; set; }
        public virtual DbSet<vw_gst_r2_report> vw_gst_r2_report { get; set; }

        public virtual DbSet<vw_cdn_report> vw_cdn_report { get; set; }
        public virtual DbSet<vw_HSNSUM_reports> vw_HSNSUM_reports { get; set; } 
        
        public virtual DbSet<vw_gst_r1_report> vw_gst_r1_report { get; set; }

        public virtual DbSet<vw_cdn_r1_report> vw_cdn_r1_report { get; set; } 

        public virtual DbSet<vw_b2bcs_report> vw_b2bcs_report { get; set; }

        public virtual DbSet<ac_expense_master_field_setting_tbl> ac_expense_master_field_setting_tbl { get; set; }

        public virtual DbSet<vw_expense_master> vw_expense_master { get; set; }
        public virtual DbSet<email_setting_tbl> email_setting_tbl { get; set; }

        public virtual DbSet<working_year_tbl> working_year_tbl { get; set; }

        public virtual DbSet<GST_Setting_tbl> GST_Setting_tbl { get; set; } 
        /// <summary>
        /// Stops pending edits on transaction line view rows from being saved by the given context.
        /// Only entries in the Modified state are touched; Added and Deleted entries keep their
        /// state. Setting an entry to Unchanged accepts its current values as the originals, so the
        /// edited property values stay in memory but are no longer sent by SaveChanges. This works
        /// on the context passed in, not on this instance.
        /// </summary>
        public void UndoUpdates(DbContext dbContext)
        {
            // ToList takes a snapshot of the matching entries first, because changing entry states
            // while enumerating the change tracker directly would alter the sequence being walked.
            foreach (var dbEntityEntry in dbContext.ChangeTracker.Entries<vw_purchase_tran>().Where(x => x.State == EntityState.Modified).ToList())
            {
                // Each loop checks the state again before resetting it. The same pattern repeats
                // below for each line view type. A new line view type needs its own loop here, or
                // its edits will still be saved.
                if (dbEntityEntry.State == EntityState.Modified)
                {
                    // From here on, the entry counts as unchanged even for later DetectChanges
                    // passes, because its edited values are now its originals. Saving the same
                    // context again still leaves the edit out unless the property is changed once
                    // more.
                    dbEntityEntry.State = EntityState.Unchanged;
                }
            }
            // While automatic change detection is on, which is the default, each Entries call runs
            // DetectChanges first. Every loop therefore sees property edits made on plain objects
            // since the last check, not only the first loop. A null dbContext fails at the first
            // loop with a NullReferenceException before any entry changes.
            foreach (var dbEntityEntry in dbContext.ChangeTracker.Entries<vw_PO_tran>().Where(x => x.State == EntityState.Modified).ToList())
            {
                if (dbEntityEntry.State == EntityState.Modified)
                {
                    dbEntityEntry.State = EntityState.Unchanged;
                }
            }
            foreach (var dbEntityEntry in dbContext.ChangeTracker.Entries<vw_QC_tran>().Where(x => x.State == EntityState.Modified).ToList())
            {
                if (dbEntityEntry.State == EntityState.Modified)
                {
                    dbEntityEntry.State = EntityState.Unchanged;
                }
            }
            foreach (var dbEntityEntry in dbContext.ChangeTracker.Entries<vw_DC_tran>().Where(x => x.State == EntityState.Modified).ToList())
            {
                if (dbEntityEntry.State == EntityState.Modified)
                {
                    dbEntityEntry.State = EntityState.Unchanged;
                }
            }
            foreach (var dbEntityEntry in dbContext.ChangeTracker.Entries<vw_PR_tran>().Where(x => x.State == EntityState.Modified).ToList())
            {
                if (dbEntityEntry.State == EntityState.Modified)
                {
                    dbEntityEntry.State = EntityState.Unchanged;
                }
            }
            // Suppose one vw_sales_tran row was edited and one sales_tran_tbl row added in the
            // same context. Only the view entry becomes Unchanged here. The added table row keeps
            // Added and is still inserted by the next SaveChanges.
            foreach (var dbEntityEntry in dbContext.ChangeTracker.Entries<vw_sales_tran>().Where(x => x.State == EntityState.Modified).ToList())
            {
                if (dbEntityEntry.State == EntityState.Modified)
                {
                    dbEntityEntry.State = EntityState.Unchanged;
                }
            }
            foreach (var dbEntityEntry in dbContext.ChangeTracker.Entries<vw_SO_tran>().Where(x => x.State == EntityState.Modified).ToList())
            {
                if (dbEntityEntry.State == EntityState.Modified)
                {
                    dbEntityEntry.State = EntityState.Unchanged;
                }
            }
            foreach (var dbEntityEntry in dbContext.ChangeTracker.Entries<vw_SQC_tran>().Where(x => x.State == EntityState.Modified).ToList())
            {
                if (dbEntityEntry.State == EntityState.Modified)
                {
                    dbEntityEntry.State = EntityState.Unchanged;
                }
            }
            foreach (var dbEntityEntry in dbContext.ChangeTracker.Entries<vw_SDC_tran>().Where(x => x.State == EntityState.Modified).ToList())
            {
                if (dbEntityEntry.State == EntityState.Modified)
                {
                    dbEntityEntry.State = EntityState.Unchanged;
                }
            }
            foreach (var dbEntityEntry in dbContext.ChangeTracker.Entries<vw_SR_tran>().Where(x => x.State == EntityState.Modified).ToList())
            {
                if (dbEntityEntry.State == EntityState.Modified)
                {
                    dbEntityEntry.State = EntityState.Unchanged;
                }
            }
            foreach (var dbEntityEntry in dbContext.ChangeTracker.Entries<vw_wholesales_tran>().Where(x => x.State == EntityState.Modified).ToList())
            {
                if (dbEntityEntry.State == EntityState.Modified)
                {
                    dbEntityEntry.State = EntityState.Unchanged;
                }
            }
            foreach (var dbEntityEntry in dbContext.ChangeTracker.Entries<vw_cash_sales_tran>().Where(x => x.State == EntityState.Modified).ToList())
            {
                if (dbEntityEntry.State == EntityState.Modified)
                {
                    dbEntityEntry.State = EntityState.Unchanged;
                }
            }
            foreach (var dbEntityEntry in dbContext.ChangeTracker.Entries<vw_wcash_sales_tran>().Where(x => x.State == EntityState.Modified).ToList())
            {
                if (dbEntityEntry.State == EntityState.Modified)
                {
                    dbEntityEntry.State = EntityState.Unchanged;
                }
            }
            // Entries returns only entries that the given context tracks. Rows of these types
            // loaded through a different context are not affected unless that context is the one
            // passed in.
            foreach (var dbEntityEntry in dbContext.ChangeTracker.Entries<vw_itemwise_debitnote_tran>().Where(x => x.State == EntityState.Modified).ToList())
            {
                if (dbEntityEntry.State == EntityState.Modified)
                {
                    dbEntityEntry.State = EntityState.Unchanged;
                }
            }
            foreach (var dbEntityEntry in dbContext.ChangeTracker.Entries<vw_itemwise_creditnote_tran>().Where(x => x.State == EntityState.Modified).ToList())
            {
                if (dbEntityEntry.State == EntityState.Modified)
                {
                    dbEntityEntry.State = EntityState.Unchanged;
                }
            }
            // When no entry of any listed type is Modified, each snapshot is empty and the method
            // returns without changing anything. The method returns no count, so callers cannot
            // tell how many entries were reset.
            foreach (var dbEntityEntry in dbContext.ChangeTracker.Entries<vw_stock_transfer_tran>().Where(x => x.State == EntityState.Modified).ToList())
            {
                if (dbEntityEntry.State == EntityState.Modified)
                {
                    dbEntityEntry.State = EntityState.Unchanged;
                }
            }
        }
        /// <summary>
        /// Returns id and name pairs for filling a combo box from the lookup table named by
        /// tableName. The match is exact and case sensitive. An unknown name returns null, not an
        /// empty collection, so callers must handle null. The rows are read through this context,
        /// so the returned entities are tracked by it.
        /// </summary>
        public ObservableCollection<cmbDummy> GetTable(String tableName)
        {
            // Rows come back in whatever order the database returns them, because no ordering is
            // applied. Only the item_master_tbl1 key sorts its results.
            if (tableName == "item_of_company_tbl")
            {
                // Rows this context already tracks come back as the tracked objects with their
                // in-memory values, not the database values. A name changed and saved through
                // another context therefore still shows its old text here for any row this context
                // loaded before.
                var itmOfcomTbl = (from a in item_of_company_tbl select a);
                // A new collection is built on each call. Because it is an ObservableCollection, a
                // bound combo box updates when the caller later adds or removes entries, for
                // example after cmbInsertNewEntry returns a new id. This method never touches the
                // collection again after returning it.
                ObservableCollection<cmbDummy> m = new ObservableCollection<cmbDummy>();
                // The query runs against the database when this loop enumerates it, so each call
                // reflects the current table contents, including rows added through another
                // context.
                foreach (var a in itmOfcomTbl)
                {
                    // Only id and name are copied. The entry's uid keeps its default, because only
                    // the item_master keys set it.
                    m.Add(new cmbDummy
                    {
                        id = a.id,
                        name = a.name
                    });
                }
                itmOfcomTbl.ToList();
                return m;
            }
            else if (tableName == "company_for_item_brand_tbl")
            {
                var itmbrnTbl = (from a in company_for_item_brand_tbl select a);

                ObservableCollection<cmbDummy> m = new ObservableCollection<cmbDummy>();
                foreach (var a in itmbrnTbl)
                {
                    m.Add(new cmbDummy
                    {
                        id = a.id,
                        name = a.name
                    });
                }
                itmbrnTbl.ToList();
                return m;
            }
            else if (tableName == "item_type_master_tbl")
            {
                // Each branch repeats the same query, copy and return steps for its own set. A new
                // key needs its own branch here and, for new rows to be added, a matching branch
                // in cmbInsertNewEntry.
                var itmTypTbl = (from a in item_type_master_tbl select a);

                ObservableCollection<cmbDummy> m = new ObservableCollection<cmbDummy>();
                foreach (var a in itmTypTbl)
                {
                    m.Add(new cmbDummy
                    {
                        id = a.id,
                        name = a.name
                    });
                }
                itmTypTbl.ToList();
                return m;
            }
            else if (tableName == "place_master_tbl")
            {
                var plcTbl = (from a in place_master_tbl select a);

                ObservableCollection<cmbDummy> m = new ObservableCollection<cmbDummy>();
                foreach (var a in plcTbl)
                {
                    m.Add(new cmbDummy
                    {
                        id = a.id,
                        name = a.name
                    });
                }
                plcTbl.ToList();
                return m;
            }
            else if (tableName == "unit_1_tbl")
            {
                var u1Tbl = (from a in unit_1_tbl select a);

                ObservableCollection<cmbDummy> m = new ObservableCollection<cmbDummy>();
                foreach (var a in u1Tbl)
                {
                    m.Add(new cmbDummy
                    {
                        id = a.id,
                        name = a.name
                    });
                }
                u1Tbl.ToList();
                return m;
            }
            else if (tableName == "unit_2_tbl")
            {
                var u2Tbl = (from a in unit_2_tbl select a);

                ObservableCollection<cmbDummy> m = new ObservableCollection<cmbDummy>();
                foreach (var a in u2Tbl)
                {
                    m.Add(new cmbDummy
                    {
                        id = a.id,
                        name = a.name
                    });
                }
                u2Tbl.ToList();
                return m;
            }
            else if (tableName == "ac_crdr_master_tbl")
            {
                var crd = (from a in ac_crdr_master_tbl select a);

                ObservableCollection<cmbDummy> m = new ObservableCollection<cmbDummy>();
                foreach (var a in crd)
                {
                    m.Add(new cmbDummy
                    {
                        id = a.id,
                        name = a.name
                    });
                }
                crd.ToList();
                return m;

            }
            else if (tableName == "area_or_branch_master_tbl")
            {
                var aob = (from a in area_or_branch_master_tbl select a);

                ObservableCollection<cmbDummy> m = new ObservableCollection<cmbDummy>();
                foreach (var a in aob)
                {
                    m.Add(new cmbDummy
                    {
                        id = a.id,
                        name = a.name
                    });
                }
                aob.ToList();
                return m;
            }
            else if (tableName == "cust_supp_type_tbl")
            {
                var cst = (from a in cust_supp_type_tbl select a);

                ObservableCollection<cmbDummy> m = new ObservableCollection<cmbDummy>();
                foreach (var a in cst)
                {
                    m.Add(new cmbDummy
                    {
                        id = a.id,
                        name = a.name
                    });
                }
                cst.ToList();
                return m;
            }
            else if (tableName == "ac_group_master_tbl")
            {
                var asc = (from a in ac_group_master_tbl select a);
                ObservableCollection<cmbDummy> m = new ObservableCollection<cmbDummy>();
                foreach (var a in asc)
                {
                    m.Add(new cmbDummy
                    {
                        id = a.id,
                        name = a.name
                    });
                }
                asc.ToList();
                return m;

            }
            else if (tableName == "ac_under_tbl")
            {
                var asc = (from a in ac_under_tbl select a);
                ObservableCollection<cmbDummy> m = new ObservableCollection<cmbDummy>();
                foreach (var a in asc)
                {
                    m.Add(new cmbDummy
                    {
                        id = a.id,
                        name = a.name
                    });
                }
                asc.ToList();
                return m;

            }
            else if (tableName == "ac_bank_account_type_tbl")
            {
                // Both bank and bank loan account types live in one table. The plain key returns
                // only rows whose type is "bank".
                var abat = (from a in ac_bank_account_type_tbl where a.type=="bank" select a);
                // Take the rows (1, Savings, bank) and (2, Term, bankloan). This key returns only
                // id 1, and ac_bank_account_type_tbl1 returns only id 2. A row whose type is null
                // or holds any other text appears under neither key.
                ObservableCollection<cmbDummy> m = new ObservableCollection<cmbDummy>();
                foreach (var a in abat)
                {
                    m.Add(new cmbDummy
                    {
                        id = a.id,
                        name = a.name
                    });
                }
                abat.ToList();
                return m;

            }
            else if (tableName == "ac_bank_account_type_tbl1")
            {
                // The key with the trailing 1 reads the same table but keeps only rows whose type
                // is "bankloan".
                var abat = (from a in ac_bank_account_type_tbl where a.type == "bankloan" select a);
                ObservableCollection<cmbDummy> m = new ObservableCollection<cmbDummy>();
                foreach (var a in abat)
                {
                    m.Add(new cmbDummy
                    {
                        id = a.id,
                        name = a.name
                    });
                }
                abat.ToList();
                return m;

            }
            else if (tableName == "godown_master_tbl")
            {
                var godn = (from a in godown_master_tbl select a);
                ObservableCollection<cmbDummy> m = new ObservableCollection<cmbDummy>();
                foreach (var a in godn)
                {
                    m.Add(new cmbDummy
                    {
                        id = a.id,
                        name = a.name
                    });
                }
                godn.ToList();
                return m;
            }
            else if (tableName == "department_master_tbl")
            {
                var dept = (from a in department_master_tbl select a);
                ObservableCollection<cmbDummy> m = new ObservableCollection<cmbDummy>();
                foreach (var a in dept)
                {
                    m.Add(new cmbDummy
                    {
                        id = a.id,
                        name = a.name
                    });
                }
                dept.ToList();
                return m;
            }
            else if (tableName == "item_master_tbl")
            {
                // Item rows use Name and Uid with those capitals, and the Uid is carried into the
                // combo entry as well as the id.
                var itmTbl = (from a in item_master_tbl select a);
                ObservableCollection<cmbDummy> m = new ObservableCollection<cmbDummy>();
                foreach (var a in itmTbl)
                {
                    m.Add(new cmbDummy
                    {
                        id = a.id,
                        name = a.Name,
                        uid = a.Uid
                    });
                }
                itmTbl.ToList();
                return m;
            }
            else if (tableName == "item_master_tbl1")
            {
                // Same source as item_master_tbl, but sorted by Name in the database query, so the
                // list is alphabetical.
                var itmTbl = (from a in item_master_tbl select a);
                // OrderBy becomes part of the SQL query. The database's collation decides where
                // names that differ in case, accents or nullness fall in the list.
                var itms = itmTbl.OrderBy(r => r.Name);
                ObservableCollection<cmbDummy> m = new ObservableCollection<cmbDummy>();
                // Only itms carries the ordering. Enumerating itmTbl here instead would give the
                // same entries in unsorted order.
                foreach (var a in itms)
                {
                    m.Add(new cmbDummy
                    {
                        id = a.id,
                        name = a.Name,
                        uid = a.Uid
                    });
                }
                itmTbl.ToList();
                return m;
            }
            else if (tableName == "gst_state_code_master_tbl")
            {
                // The display text adds the state code to the name, separated by two spaces and
                // wrapped in brackets. For example, a row with name "Kerala" and id 32 shows as
                // "Kerala  [32]".
                var gsc = (from a in gst_state_code_master_tbl select a);
                ObservableCollection<cmbDummy> m = new ObservableCollection<cmbDummy>();
                foreach (var a in gsc)
                {
                    // The text is built in memory after each row is read, so a null name does not
                    // throw. For a row with a null name and id 7, the text becomes "  [7]".
                    m.Add(new cmbDummy
                    {
                        id = a.id,
                        name = a.name + "  [" + a.id.ToString() + "]"

                    });
                }
                gsc.ToList();
                return m;
            }
            else if (tableName == "asset_type_tbl")
            {
                var ast = (from a in asset_type_tbl select a);
                ObservableCollection<cmbDummy> m = new ObservableCollection<cmbDummy>();
                foreach (var a in ast)
                {
                    m.Add(new cmbDummy
                    {
                        id = a.id,
                        name = a.name

                    });
                }
                ast.ToList();
                return m;
            }
            // A null or empty tableName also ends here, because string == compares by value and
            // accepts null without throwing.
            return null;
        }
        /// <summary>
        /// Inserts one row holding the trimmed text into the lookup table named by tableName, then
        /// returns the new row's id. Entity Framework fills the id from the database after
        /// SaveChanges. An unknown name returns 0 and writes nothing. This covers fewer keys than
        /// GetTable: ac_crdr_master_tbl, ac_bank_account_type_tbl1, gst_state_code_master_tbl and
        /// the item_master keys all fall through to 0. A null txtcontent throws on Trim. There is
        /// no check for an existing row with the same name, so duplicates are inserted unless the
        /// database rejects them.
        /// </summary>
        public long cmbInsertNewEntry(string tableName, string txtcontent)
        {
            // The insert goes through a separate context built from PropGetSet.Server, not through
            // this instance. This instance's change tracker never sees the new row, but a later
            // GetTable call on it still finds the row because that call queries the database.
            KDEDBContext dbContext = new KDEDBContext(PropGetSet.Server);

            // Keys are compared one by one with exact string equality, and the first equal key
            // decides the table. A key that differs only in case or in surrounding spaces reaches
            // the final return and inserts nothing.
            if (tableName == "item_of_company_tbl")
            {
                // Until SaveChanges finishes, a.id holds its type's default value, not a database
                // value.
                item_of_company_tbl a = new item_of_company_tbl();
                // Leading and trailing spaces are removed before saving, so " Box " and "Box" are
                // stored the same way. Text that is only spaces is stored as an empty name.
                a.name = txtcontent.Trim();
                // Add marks the object as Added in dbContext's change tracker. Every property
                // other than name keeps its C# default, and those values are sent in the INSERT
                // with the name.
                dbContext.item_of_company_tbl.Add(a);
                // SaveChanges runs at once for each entry, so the row is committed before the id
                // is returned. A database error, such as a constraint violation, propagates to the
                // caller as an exception.
                dbContext.SaveChanges();
                return a.id;
            }
            else if (tableName == "company_for_item_brand_tbl")
            {
                company_for_item_brand_tbl a = new company_for_item_brand_tbl();
                a.name = txtcontent.Trim();
                dbContext.company_for_item_brand_tbl.Add(a);
                dbContext.SaveChanges();
                return a.id;
            }
            else if (tableName == "item_type_master_tbl")
            {
                item_type_master_tbl a = new item_type_master_tbl();
                a.name = txtcontent.Trim();
                dbContext.item_type_master_tbl.Add(a);
                // SaveChanges returns the number of entries written, which is 1 here. That count
                // is discarded and the new id is returned instead.
                dbContext.SaveChanges();
                return a.id;
            }
            else if (tableName == "place_master_tbl")
            {
                place_master_tbl a = new place_master_tbl();
                // Trim removes all leading and trailing white space, not just spaces, so "\tStore
                // 2\r\n" is stored as "Store 2". Spaces between words stay as typed.
                a.name = txtcontent.Trim();
                dbContext.place_master_tbl.Add(a);
                dbContext.SaveChanges();
                return a.id;
            }

            else if (tableName == "unit_1_tbl")
            {
                unit_1_tbl a = new unit_1_tbl();
                // Inserting into unit_1_tbl adds nothing to unit_2_tbl, so the two unit lists grow
                // independently.
                a.name = txtcontent.Trim();
                dbContext.unit_1_tbl.Add(a);
                dbContext.SaveChanges();
                return a.id;
            }
            else if (tableName == "unit_2_tbl")
            {
                unit_2_tbl a = new unit_2_tbl();
                a.name = txtcontent.Trim();
                dbContext.unit_2_tbl.Add(a);
                dbContext.SaveChanges();
                return a.id;
            }
            else if (tableName == "area_or_branch_master_tbl")
            {
                area_or_branch_master_tbl a = new area_or_branch_master_tbl();
                a.name = txtcontent.Trim();
                dbContext.area_or_branch_master_tbl.Add(a);
                dbContext.SaveChanges();
                return a.id;
            }
            else if (tableName == "cust_supp_type_tbl")
            {
                cust_supp_type_tbl a = new cust_supp_type_tbl();
                a.name = txtcontent.Trim();
                dbContext.cust_supp_type_tbl.Add(a);
                dbContext.SaveChanges();
                return a.id;
            }
            else if (tableName == "ac_group_master_tbl")
            {
                ac_group_master_tbl a = new ac_group_master_tbl();
                a.name = txtcontent.Trim();
                dbContext.ac_group_master_tbl.Add(a);
                dbContext.SaveChanges();
                return a.id;

            }
           
            else if (tableName == "ac_under_tbl")
            {
                ac_under_tbl a = new ac_under_tbl();
                a.name = txtcontent.Trim();
                dbContext.ac_under_tbl.Add(a);
                dbContext.SaveChanges();
                return a.id;

            }
            else if (tableName == "ac_bank_account_type_tbl")
            {
                // The new account type row gets the name and the "bank" type, so the plain
                // GetTable key lists it.
                ac_bank_account_type_tbl a = new ac_bank_account_type_tbl();
                a.name = txtcontent.Trim();
                a.type = "bank";
                dbContext.ac_bank_account_type_tbl.Add(a);
                dbContext.SaveChanges();
                // Because this branch writes type "bank" only, a row added here never appears
                // under GetTable's ac_bank_account_type_tbl1 key.
                return a.id;

            }
            else if (tableName == "godown_master_tbl")
            {
                godown_master_tbl a = new godown_master_tbl();
                a.name = txtcontent.Trim();
                dbContext.godown_master_tbl.Add(a);
                dbContext.SaveChanges();
                return a.id;
            }
            else if (tableName == "department_master_tbl")
            {
                department_master_tbl a = new department_master_tbl();
                a.name = txtcontent.Trim();
                dbContext.department_master_tbl.Add(a);
                dbContext.SaveChanges();
                return a.id;
            }
            else if (tableName == "asset_type_tbl")
            {
                asset_type_tbl a = new asset_type_tbl();
                a.name = txtcontent.Trim();
                dbContext.asset_type_tbl.Add(a);
                dbContext.SaveChanges();
                return a.id;
            }
            // 0 is returned when no table name matched and nothing was inserted.
            return 0;
        }


    }
} 
