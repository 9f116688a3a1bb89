/*
 * A modal window edits the dispatch details of one document record: area, party address, dispatch
 * document number, dispatched-by and remark. The constructor is picked by the type of record
 * passed in. It sets one mode flag, fills the area ComboBox from the database and copies the
 * record into the text boxes. The save handler copies the boxes back into that same object, which
 * stays reachable through the matching public field, so the caller reads its edits from there once
 * the window closes. One context, vm, is shared by every constructor's area lookup and by the save
 * handler's insert of a newly typed area.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Data.Entity;

namespace GalnoTix.model
{
    /// <summary>
    /// Interaction logic for PopupAdditionalInfo.xaml
    /// </summary>
    public partial class PopupAdditionalInfo : Window
    {
        /// <summary>
        /// Mode flags: each typed constructor sets exactly one of them to true before
        /// InitializeComponent, and btn_save_party_Click reads them to decide which record receives
        /// the edited values.
        /// </summary>
        bool isPO = false, isQC = false, isDC = false, isPR = false;
        bool isSales = false, isSO = false, isSQC = false, isSDC = false, isSR = false,isWholeSales=false, isCashSales = false, isWCashSales = false;
        /// <summary>
        /// Every record field starts as an empty instance, and a constructor replaces only its own
        /// one with the argument. The caller reads back that field, or its own reference to the
        /// object it passed in, after the window closes.
        /// </summary>
        public purchase_Additional_info_tbl purchase = new purchase_Additional_info_tbl();
        public PO_Additional_info_tbl PO = new PO_Additional_info_tbl();
        public QC_Additional_info_tbl QC = new QC_Additional_info_tbl();
        public DC_Additional_info_tbl DC = new DC_Additional_info_tbl();
        public PR_Additional_info_tbl PR = new PR_Additional_info_tbl();
               

        public sales_Additional_info_tbl sales = new sales_Additional_info_tbl();
        public SO_Additional_info_tbl SO = new SO_Additional_info_tbl();
        public SQC_Additional_info_tbl SQC = new SQC_Additional_info_tbl();
        public SDC_Additional_info_tbl SDC = new SDC_Additional_info_tbl();
        public SR_Additional_info_tbl SR = new SR_Additional_info_tbl();

        public wholesales_Additional_info_tbl wholesales = new wholesales_Additional_info_tbl();

        public cash_sales_Additional_info_tbl cash_sales = new cash_sales_Additional_info_tbl();
        public wcash_sales_Additional_info_tbl wcash_sales = new wcash_sales_Additional_info_tbl();
        /// <summary>
        /// Created once per window with PropGetSet.Server and never disposed here. Area rows added
        /// in btn_save_party_Click are saved through this same context that loaded the ComboBox
        /// list.
        /// </summary>
        KDEDBContext vm = new KDEDBContext(PropGetSet.Server);
        /// <summary>
        /// Sets no mode flag and leaves the area list unbound.
        /// </summary>
        public PopupAdditionalInfo()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Each typed constructor below follows the same steps: set its flag, build the controls,
        /// swap a null argument for a new empty record, load every area_or_branch_master_tbl row
        /// into the ComboBox, then copy the record's fields into the controls. Because the argument
        /// object itself is stored, edits made on save reach the caller's instance as well.
        /// </summary>
        public PopupAdditionalInfo(wcash_sales_Additional_info_tbl wcashsales)
        {
            isWCashSales = true;
            InitializeComponent();
            if (wcashsales == null)
            {
                wcashsales = new wcash_sales_Additional_info_tbl();
            }
            // ToList runs the query at once, so the ComboBox gets a fixed snapshot of the areas as
            // they stand when the window opens.
            var a = vm.area_or_branch_master_tbl.ToList();
            cmb_Area.ItemsSource = a;            
            cmb_Area.DisplayMemberPath = "name";
            // SelectedValuePath is set to the area id, so the record's numeric area value can
            // select the matching row by id in the next step.
            cmb_Area.SelectedValuePath = "id";
            wcash_sales = wcashsales;
            // Must run after ItemsSource and SelectedValuePath are set. An area id with no
            // matching row, or a null id, leaves the ComboBox with nothing selected.
            cmb_Area.SelectedValue = wcash_sales.area;
            txt_Party_address.Text = wcash_sales.party_address;
            txt_Dispatch_Documnet_No.Text = wcash_sales.dispatch_document_no;
            txt_dispatch_by.Text = wcash_sales.dispatch_by;
            txt_remarks.Text = wcash_sales.remark;
        }
        /// <summary>
        /// Same steps as the constructor above, bound to cash_sales.
        /// </summary>
        public PopupAdditionalInfo(cash_sales_Additional_info_tbl cashsales)
        {
            isCashSales = true;
            InitializeComponent();
            if (cashsales == null)
            {
                cashsales = new cash_sales_Additional_info_tbl();
            }
            var a = vm.area_or_branch_master_tbl.ToList();
            cmb_Area.ItemsSource = a;
            cmb_Area.DisplayMemberPath = "name";
            cmb_Area.SelectedValuePath = "id";
            cash_sales = cashsales;
            cmb_Area.SelectedValue = cash_sales.area;
            txt_Party_address.Text = cash_sales.party_address;
            txt_Dispatch_Documnet_No.Text = cash_sales.dispatch_document_no;
            txt_dispatch_by.Text = cash_sales.dispatch_by;
            txt_remarks.Text = cash_sales.remark;
        }
        /// <summary>
        /// The parameter hides the field of the same name, so this. is needed to store into and
        /// read from the field.
        /// </summary>
        public PopupAdditionalInfo(wholesales_Additional_info_tbl wholesales)
        {
            isWholeSales = true;
            InitializeComponent();
            if (wholesales == null)
            {
                wholesales = new wholesales_Additional_info_tbl();
            }
            var a = vm.area_or_branch_master_tbl.ToList();
            cmb_Area.ItemsSource = a;
            cmb_Area.DisplayMemberPath = "name";
            cmb_Area.SelectedValuePath = "id";
            this.wholesales = wholesales;
            cmb_Area.SelectedValue = this.wholesales.area;
            txt_Party_address.Text = this.wholesales.party_address;
            txt_Dispatch_Documnet_No.Text = this.wholesales.dispatch_document_no;
            txt_dispatch_by.Text = this.wholesales.dispatch_by;
            txt_remarks.Text = this.wholesales.remark;
        }
        /// <summary>
        /// Same steps, bound to SR.
        /// </summary>
        public PopupAdditionalInfo(SR_Additional_info_tbl sr)
        {
            isSR = true;
            InitializeComponent();
            if (sr == null)
            {
                sr = new SR_Additional_info_tbl();
            }

            var a = vm.area_or_branch_master_tbl.ToList();
            cmb_Area.ItemsSource = a;
            cmb_Area.DisplayMemberPath = "name";
            cmb_Area.SelectedValuePath = "id";
            SR = sr;
            cmb_Area.SelectedValue = SR.area;
            txt_Party_address.Text = SR.party_address;
            txt_Dispatch_Documnet_No.Text = SR.dispatch_document_no;
            txt_dispatch_by.Text = SR.dispatch_by;
            txt_remarks.Text = SR.remark;
        }
        /// <summary>
        /// Same steps, bound to SDC.
        /// </summary>
        public PopupAdditionalInfo(SDC_Additional_info_tbl sdc)
        {
            isSDC = true;
            InitializeComponent();
            if (sdc == null)
            {                
                sdc = new SDC_Additional_info_tbl();
            }
            var a = vm.area_or_branch_master_tbl.ToList();
            cmb_Area.ItemsSource = a;
            cmb_Area.DisplayMemberPath = "name";
            cmb_Area.SelectedValuePath = "id";
            SDC = sdc;
            cmb_Area.SelectedValue = SDC.area;
            txt_Party_address.Text = SDC.party_address;
            txt_Dispatch_Documnet_No.Text = SDC.dispatch_document_no;
            txt_dispatch_by.Text = SDC.dispatch_by;
            txt_remarks.Text = SDC.remark;
        }
        /// <summary>
        /// Same steps, bound to SQC.
        /// </summary>
        public PopupAdditionalInfo(SQC_Additional_info_tbl sqc)
        {
            isSQC = true;
            InitializeComponent();
            if (sqc == null)
            {                
                sqc = new SQC_Additional_info_tbl();
            }
            var a = vm.area_or_branch_master_tbl.ToList();
            cmb_Area.ItemsSource = a;
            cmb_Area.DisplayMemberPath = "name";
            cmb_Area.SelectedValuePath = "id";
            SQC = sqc;
            cmb_Area.SelectedValue = SQC.area;
            txt_Party_address.Text = SQC.party_address;
            txt_Dispatch_Documnet_No.Text = SQC.dispatch_document_no;
            txt_dispatch_by.Text = SQC.dispatch_by;
            txt_remarks.Text = SQC.remark;
        }
        /// <summary>
        /// Same steps, bound to SO.
        /// </summary>
        public PopupAdditionalInfo(SO_Additional_info_tbl so)
        {
            isSO = true;
            InitializeComponent();
            if (so == null)
            {
                so = new SO_Additional_info_tbl();
            }
            var a = vm.area_or_branch_master_tbl.ToList();
            cmb_Area.ItemsSource = a;
            cmb_Area.DisplayMemberPath = "name";
            cmb_Area.SelectedValuePath = "id";            
            SO = so;
            cmb_Area.SelectedValue = SO.area;
            txt_Party_address.Text = SO.party_address;
            txt_Dispatch_Documnet_No.Text = SO.dispatch_document_no;
            txt_dispatch_by.Text = SO.dispatch_by;
            txt_remarks.Text = SO.remark;
        }
        /// <summary>
        /// Same steps, bound to sales.
        /// </summary>
        public PopupAdditionalInfo(sales_Additional_info_tbl sale)
        {
            isSales = true;
            InitializeComponent();
            if (sale == null)
            {
                sale = new sales_Additional_info_tbl();
            }
            var a = vm.area_or_branch_master_tbl.ToList();
            cmb_Area.ItemsSource = a;
            cmb_Area.DisplayMemberPath = "name";
            cmb_Area.SelectedValuePath = "id";            
            sales = sale;
            cmb_Area.SelectedValue = sales.area;
            txt_Party_address.Text = sales.party_address;
            txt_Dispatch_Documnet_No.Text = sales.dispatch_document_no;
            txt_dispatch_by.Text = sales.dispatch_by;
            txt_remarks.Text = sales.remark;
        }
        /// <summary>
        /// Same steps, bound to PR.
        /// </summary>
        public PopupAdditionalInfo(PR_Additional_info_tbl pr)
        {
            isPR = true;
            InitializeComponent();
            if (pr == null)
            {
                pr = new PR_Additional_info_tbl();
            }
            var a = vm.area_or_branch_master_tbl.ToList();
            cmb_Area.ItemsSource = a;
            cmb_Area.DisplayMemberPath = "name";
            cmb_Area.SelectedValuePath = "id";                               
            PR = pr;
            cmb_Area.SelectedValue = PR.area;
            txt_Party_address.Text = PR.party_address;
            txt_Dispatch_Documnet_No.Text = PR.dispatch_document_no;
            txt_dispatch_by.Text = PR.dispatch_by;
            txt_remarks.Text = PR.remark;
        }
        /// <summary>
        /// Same steps, bound to PO.
        /// </summary>
        public PopupAdditionalInfo(PO_Additional_info_tbl po)
        {
            isPO = true;            
            InitializeComponent();
            if (po == null)
            {
                po = new PO_Additional_info_tbl();
            }
            var a = vm.area_or_branch_master_tbl.ToList();
            cmb_Area.ItemsSource = a;
            cmb_Area.DisplayMemberPath = "name";
            cmb_Area.SelectedValuePath = "id";            
            PO = po;
            cmb_Area.SelectedValue = PO.area;
            txt_Party_address.Text = PO.party_address;
            txt_Dispatch_Documnet_No.Text = PO.dispatch_document_no;
            txt_dispatch_by.Text = PO.dispatch_by;
            txt_remarks.Text = PO.remark;           
        }
        /// <summary>
        /// Same steps, bound to QC.
        /// </summary>
        public PopupAdditionalInfo(QC_Additional_info_tbl qc)
        {
            isQC = true;            
            InitializeComponent();
            if (qc == null)
            {
                qc = new QC_Additional_info_tbl();
            }
            var a = vm.area_or_branch_master_tbl.ToList();
            cmb_Area.ItemsSource = a;
            cmb_Area.DisplayMemberPath = "name";
            cmb_Area.SelectedValuePath = "id";
            QC = qc;
            cmb_Area.SelectedValue = QC.area;
            txt_Party_address.Text = QC.party_address;
            txt_Dispatch_Documnet_No.Text = QC.dispatch_document_no;
            txt_dispatch_by.Text = QC.dispatch_by;
            txt_remarks.Text = QC.remark;        
        }
        /// <summary>
        /// Same steps, bound to DC.
        /// </summary>
        public PopupAdditionalInfo(DC_Additional_info_tbl dc)
        {
            isDC = true;
            InitializeComponent();
            if (dc == null)
            {
                dc = new DC_Additional_info_tbl();
            }
            var a = vm.area_or_branch_master_tbl.ToList();
            cmb_Area.ItemsSource = a;
            cmb_Area.DisplayMemberPath = "name";
            cmb_Area.SelectedValuePath = "id";
            DC = dc;
            cmb_Area.SelectedValue = DC.area;
            txt_Party_address.Text = DC.party_address;
            txt_Dispatch_Documnet_No.Text = DC.dispatch_document_no;
            txt_dispatch_by.Text = DC.dispatch_by;
            txt_remarks.Text = DC.remark;
        }
        /// <summary>
        /// Leaves every mode flag false, and binds the controls to the purchase field.
        /// </summary>
        public PopupAdditionalInfo(purchase_Additional_info_tbl purchase)
        {
            isPO = false;
            InitializeComponent();
            if (purchase == null) {
                purchase = new purchase_Additional_info_tbl();
            }
            var a = vm.area_or_branch_master_tbl.ToList();
            cmb_Area.ItemsSource = a;
            cmb_Area.DisplayMemberPath = "name";
            cmb_Area.SelectedValuePath = "id";
            
           
            // The parameter hides the field, so this. targets the field.
            this.purchase = purchase;
            cmb_Area.SelectedValue = this.purchase.area;
            txt_Party_address.Text = this.purchase.party_address;
            txt_Dispatch_Documnet_No.Text = this.purchase.dispatch_document_no;
            txt_dispatch_by.Text = this.purchase.dispatch_by;
            txt_remarks.Text = this.purchase.remark;
            
        }

        private void btn_save_party_Click(object sender, RoutedEventArgs e)
        {
            // Set only when a new area row is inserted below, so every mode block uses areaId
            // instead of the ComboBox value.
            bool isNewArea = false;
            // Stays 0 unless a new area is inserted.
            long areaId = 0;
            // An editable ComboBox reports SelectedIndex -1 when the typed text does not match any
            // listed name. Such text, if not blank, is treated as a new area.
            if (cmb_Area.SelectedIndex == -1 && !string.IsNullOrWhiteSpace(cmb_Area.Text))
            {
                // The new area is saved immediately, before any record field is copied. The area
                // row therefore persists even if the caller later discards the record.
                area_or_branch_master_tbl a = new area_or_branch_master_tbl();
                a.name = cmb_Area.Text;
                vm.area_or_branch_master_tbl.Add(a);
                vm.SaveChanges();
                isNewArea = true;
                // Read after SaveChanges, so it relies on the key being filled in by that save.
                areaId = a.id;
            }
            // Each mode block repeats the same copy: area from the new id or the selected value,
            // then the four text fields written back unchanged, empty strings included.
            if (isWCashSales)
            {
                if (isNewArea)
                {
                    wcash_sales.area = areaId;
                }
                else
                {
                    // Convert.ToInt64 turns a null SelectedValue into 0. With nothing selected and
                    // blank text, the stored area is therefore 0 rather than null.
                    wcash_sales.area = Convert.ToInt64(cmb_Area.SelectedValue);
                }
                wcash_sales.party_address = txt_Party_address.Text;
                wcash_sales.dispatch_document_no = txt_Dispatch_Documnet_No.Text;
                wcash_sales.dispatch_by = txt_dispatch_by.Text;
                wcash_sales.remark = txt_remarks.Text;                
            }
            // Cash sales mode.
            if (isCashSales)
            {
                if (isNewArea)
                {
                    cash_sales.area = areaId;
                }
                else
                {
                    cash_sales.area = Convert.ToInt64(cmb_Area.SelectedValue);
                }
                cash_sales.party_address = txt_Party_address.Text;
                cash_sales.dispatch_document_no = txt_Dispatch_Documnet_No.Text;
                cash_sales.dispatch_by = txt_dispatch_by.Text;
                cash_sales.remark = txt_remarks.Text;                
            }
            // Whole sales mode.
            if (isWholeSales)
            {
                if (isNewArea)
                {
                    wholesales.area = areaId;
                }
                else
                {
                    wholesales.area = Convert.ToInt64(cmb_Area.SelectedValue);
                }
                wholesales.party_address = txt_Party_address.Text;
                wholesales.dispatch_document_no = txt_Dispatch_Documnet_No.Text;
                wholesales.dispatch_by = txt_dispatch_by.Text;
                wholesales.remark = txt_remarks.Text;
            }
            // SR mode.
            if (isSR) {
                if (isNewArea)
                {
                    SR.area = areaId;
                }
                else
                {
                    SR.area = Convert.ToInt64(cmb_Area.SelectedValue);
                }
                SR.party_address = txt_Party_address.Text;
                SR.dispatch_document_no = txt_Dispatch_Documnet_No.Text;
                SR.dispatch_by = txt_dispatch_by.Text;
                SR.remark = txt_remarks.Text;
            }
            // SDC mode.
            if (isSDC) {
                if (isNewArea)
                {
                    SDC.area = areaId;
                }
                else
                {
                    SDC.area = Convert.ToInt64(cmb_Area.SelectedValue);
                }
                SDC.party_address = txt_Party_address.Text;
                SDC.dispatch_document_no = txt_Dispatch_Documnet_No.Text;
                SDC.dispatch_by = txt_dispatch_by.Text;
                SDC.remark = txt_remarks.Text;
            }
            // SQC mode.
            if (isSQC) {
                if (isNewArea)
                {
                    SQC.area = areaId;
                }
                else
                {
                    SQC.area = Convert.ToInt64(cmb_Area.SelectedValue);
                }
                SQC.party_address = txt_Party_address.Text;
                SQC.dispatch_document_no = txt_Dispatch_Documnet_No.Text;
                SQC.dispatch_by = txt_dispatch_by.Text;
                SQC.remark = txt_remarks.Text;
            }
            // SO mode.
            if (isSO) {
                if (isNewArea)
                {
                    SO.area = areaId;
                }
                else
                {
                    SO.area = Convert.ToInt64(cmb_Area.SelectedValue);
                }
                SO.party_address = txt_Party_address.Text;
                SO.dispatch_document_no = txt_Dispatch_Documnet_No.Text;
                SO.dispatch_by = txt_dispatch_by.Text;
                SO.remark = txt_remarks.Text;
            }
            // Sales mode.
            if (isSales) {
                if (isNewArea)
                {
                    sales.area = areaId;
                }
                else
                {
                    sales.area = Convert.ToInt64(cmb_Area.SelectedValue);
                }
                sales.party_address = txt_Party_address.Text;
                sales.dispatch_document_no = txt_Dispatch_Documnet_No.Text;
                sales.dispatch_by = txt_dispatch_by.Text;
                sales.remark = txt_remarks.Text;
            }
            // PO, QC and DC are tested as one if/else-if chain, so at most one of the three is
            // written.
            if (isPO)
            {
                if (isNewArea)
                {
                    PO.area = areaId;
                }
                else
                {
                    PO.area = Convert.ToInt64(cmb_Area.SelectedValue);
                }
                PO.party_address = txt_Party_address.Text;
                PO.dispatch_document_no = txt_Dispatch_Documnet_No.Text;
                PO.dispatch_by = txt_dispatch_by.Text;
                PO.remark = txt_remarks.Text;
            }
            else if(isQC)
            {
                if (isNewArea)
                {
                    QC.area = areaId;
                }
                else
                {
                    QC.area = Convert.ToInt64(cmb_Area.SelectedValue);
                }
                QC.party_address = txt_Party_address.Text;
                QC.dispatch_document_no = txt_Dispatch_Documnet_No.Text;
                QC.dispatch_by = txt_dispatch_by.Text;
                QC.remark = txt_remarks.Text;
            }
            else if(isDC)
            {
                if (isNewArea)
                {
                    DC.area = areaId;
                }
                else
                {
                    DC.area = Convert.ToInt64(cmb_Area.SelectedValue);
                }
                DC.party_address = txt_Party_address.Text;
                DC.dispatch_document_no = txt_Dispatch_Documnet_No.Text;
                DC.dispatch_by = txt_dispatch_by.Text;
                DC.remark = txt_remarks.Text;
            }

            // PR mode is tested on its own, after the PO/QC/DC chain.
            if (isPR)
            {
                if (isNewArea)
                {
                    PR.area = areaId;
                }
                else
                {
                    PR.area = Convert.ToInt64(cmb_Area.SelectedValue);
                }
                PR.party_address = txt_Party_address.Text;
                PR.dispatch_document_no = txt_Dispatch_Documnet_No.Text;
                PR.dispatch_by = txt_dispatch_by.Text;
                PR.remark = txt_remarks.Text;
            }
            else
            {
                if (isNewArea)
                {                    
                    purchase.area = areaId;
                }
                else
                {
                    purchase.area = Convert.ToInt64(cmb_Area.SelectedValue);
                }
                purchase.party_address = txt_Party_address.Text;
                purchase.dispatch_document_no = txt_Dispatch_Documnet_No.Text;
                purchase.dispatch_by = txt_dispatch_by.Text;
                purchase.remark = txt_remarks.Text;
            }
            // Closing the window returns control to the caller, which reads the updated record
            // fields.
            this.Close();
        }

        /// <summary>
        /// Escape closes the window only after a Yes confirmation. Edits are not copied back on
        /// this path, so the record keeps the values it had on entry.
        /// </summary>
        private void Grid_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                if (MessageBox.Show("Are you sure you want to close?", "Info", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    this.Close();
                }
            }
        }

        /// <summary>
        /// Capitalises only the first character of the typed area text and leaves the rest as
        /// typed. For example, "north zone" becomes "North zone", and "a" becomes "A" because
        /// Substring(1) returns "" when the text has length 1.
        /// </summary>
        private void cmb_Area_LostFocus(object sender, RoutedEventArgs e)
        {
            string areaname = cmb_Area.Text;
            // Empty text is skipped, since First would throw on an empty string.
            if (!string.IsNullOrEmpty(areaname))
            {
                // Capitalising here makes the text that a new area row receives on save start with
                // a capital letter.
                areaname = areaname.First().ToString().ToUpper() + areaname.Substring(1);
                cmb_Area.Text = areaname;
            }
        }
    }

    /// <summary>
    /// Dispatch details for a purchase. Area holds an area_or_branch_master_tbl id and can be null.
    /// StringLength caps the text lengths for validation and for the mapped column size.
    /// </summary>
    public class purchase_Additional_info_tbl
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

        /// <summary>
        /// Links these details to their purchase record by id.
        /// </summary>
        public Nullable<long> purchase_master_id { get; set; }
    }

    /// <summary>
    /// A named tax entry with a numeric status. Status is a nullable long rather than a bool.
    /// </summary>
    public class purchase_add_taxes_tbl
    {
        public long id { get; set; }
        [StringLength(50)]
        public string name { get; set; }
        public Nullable<long> status { get; set; }
    }

    /// <summary>
    /// One tax line attached to a purchase through purchase_master_id. It holds a text particular
    /// and the text it applies on, a plus/minus marker of up to 10 characters, and a percent and an
    /// amount that may each be null.
    /// </summary>
    public class purchase_taxes_tran_tbl
    {
        public long id { get; set; }
        public Nullable<long> purchase_master_id { get; set; }

        public string perticular { get; set; }
        public string perticular_on { get; set; }
        [StringLength(10)]
        public string plusminus { get; set; }
        public Nullable<decimal> percent { get; set; }
        public Nullable<decimal> amount { get; set; }
        public Nullable<long> status { get; set; }
    }

    /// <summary>
    /// Per-field settings for purchase transaction entry: control type, field name, display name,
    /// visibility, whether null is allowed, sequence, source table and data type. Visibility, null
    /// allowance and read-only are stored as nullable longs rather than bools.
    /// </summary>
    public class purchase_tran_field_setting_tbl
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

    /// <summary>
    /// The same kind of per-field settings for suppliers, with shorter 40-character name limits and
    /// no read-only column.
    /// </summary>
    public class supplier_field_setting_tbl
    {
        public long id { get; set; }
        [StringLength(10)]
        public string controller_type { get; set; }
        [StringLength(40)]
        public string field_name { get; set; }
        [StringLength(40)]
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
    }
}
