/*
 * Sets up a WPF user control for entering a PR transaction. The constructor empties the row lists,
 * fills the item, stock and tax pickers, and loads supplier accounts and godowns. It then reads
 * the include-tax setting and opens an existing transaction when PropGetSet.PR_tran_main_id is
 * non-zero. Rows are held in two public lists, vw_PR for display and PR for the table entity,
 * linked by a shared id. Pressing Delete on the stock grid asks for confirmation, removes the row
 * from both lists, and refreshes the stock view and totals.
 */
using GalnoTix.model;
using Syncfusion.UI.Xaml.Grid;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;


namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCPRTran.xaml
    /// </summary>
    public partial class UCPRTran : UserControl
    {

        /// <summary>
        /// Parallel arrays with 30 slots each: the two-dimensional ones keep 7 and 2 strings per
        /// slot, and the control arrays hold TextBox, multi-column drop-down and DatePicker
        /// instances.
        /// </summary>
        string[,] txtnameStock = new string[30, 7];
        string[] cmbtablenameStock = new string[30];
        string[,] controllertypeStock = new string[30, 2];
        string[] labelnameStock = new string[30];
        TextBox[] txtStock = new TextBox[30];
        SfMultiColumnDropDownControl[] cboxStock = new SfMultiColumnDropDownControl[30];
        DatePicker[] dpStock = new DatePicker[30];
        int countTxtStockController = 0;
        int countCmbStockController = 0;
        int countDateStockController = 0;

        string original_rate = string.Empty;
        int godownnumber = -1; int locationnumber = -1; int batchnumber = -1; int mfg_datenumber = -1; int expiry_datenumber = -1;
        int serial_number = -1; int imei_number = -1; int warranty_date = -1;
        int rateboxnumber = 0; int uidboxnumber = -1; int itemnameboxnumber = -1; int baserateboxnumber = -1;
        private List<vw_purchase_taxes_tran_tbl> perticular_tran_list = new List<vw_purchase_taxes_tran_tbl>();
        private List<vw_purchase_taxes_tran_tbl> perticular_tran_list1 = new List<vw_purchase_taxes_tran_tbl>();
        private PR_Additional_info_tbl PR_additional_info = new PR_Additional_info_tbl();
        private bool flag_reloadpage_stock = false;
        /// <summary>
        /// The constructor's calls before loadAccountandGodown, including loadTaxes(1), query
        /// through this first instance. Later code uses the replacement that method creates.
        /// </summary>
        KDEDBContext vm = new KDEDBContext(PropGetSet.Server);
        /// <summary>
        /// vw_PR and PR must stay in step, because the delete handler removes the entry with the
        /// same id from each list.
        /// </summary>
        public List<vw_PR_tran> vw_PR = new List<vw_PR_tran>();
        public List<PR_tran_tbl> PR = new List<PR_tran_tbl>();
        public UCPRTran()
        {
            InitializeComponent();
            // Starts from empty lists and an unbound stock grid before any picker is filled.
            deleteUnsavedTran();
            loadgridItemAndStock();
            loadAccountandGodown();
            datagrid_perticular_1.PreviewKeyDown += Datagrid_perticular_1_PreviewKeyDown;
            datagrid_perticular.PreviewKeyDown += Datagrid_perticular_PreviewKeyDown;
            // The include_tax_setting row with id 5 sets the initial state of chkIncludeVat. If
            // that row is absent, the checkbox keeps its XAML default.
            var Is_tax = vm.include_tax_setting.FirstOrDefault(r => r.id == 5);
            if (Is_tax != null)
            {
                chkIncludeVat.IsChecked = Is_tax.include;
            }
            // view() runs last, after every picker and the tax list are populated, and only for a
            // non-zero PropGetSet.PR_tran_main_id.
            if (PropGetSet.PR_tran_main_id != 0)
            {
                view();
            }
        }
        private void loadAccountandGodown()
        {
            // A new context starts with an empty change tracker, so the queries below read current
            // database rows instead of entities cached by the earlier instance.
            vm = new KDEDBContext(PropGetSet.Server);
            // The displayed transaction number comes from the first transaction_number_tbl row
            // with status 1.
            var a = vm.transaction_number_tbl.FirstOrDefault(r => r.status == 1);
            txt_tr_no.Text = Convert.ToString(a.PR_tran_no);
            // Both account pickers list only accounts whose Is_cust_supp_other is "supplier", each
            // from its own query; cmb_account shows Name and yields id.
            cmb_account.ItemsSource = (from r in vm.vw_ac_account_master where r.Is_cust_supp_other == "supplier" select r).ToList();
            cmb_account.DisplayMemberPath = "Name"; cmb_account.SelectedValuePath = "id";

            cmb_account_no.ItemsSource = (from r in vm.vw_ac_account_master where r.Is_cust_supp_other == "supplier" select r).ToList();
            cmb_account_no.DisplayMemberPath = "ac_supp_cust_id"; cmb_account_no.SelectedValue = "id";

            cmb_godown.ItemsSource = (from r in vm.godown_master_tbl select r).ToList();
            cmb_godown.DisplayMemberPath = "name"; cmb_godown.SelectedValuePath = "id"; cmb_godown.SelectedIndex = 0;
            txt_tran_date.SelectedDate = DateTime.Now;
            // Detaching before attaching keeps the Delete handler from being registered twice if
            // this method runs again.
            grdstockdetail.PreviewKeyDown -= Grdstockdetail_PreviewKeyDown;
            grdstockdetail.PreviewKeyDown += Grdstockdetail_PreviewKeyDown;
            borderTaxes.Visibility = Visibility.Collapsed;
           
        }
        private void Grdstockdetail_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            DataGrid grid = sender as DataGrid;
            if (grid != null && grid.SelectedIndex != -1)
            {
                var rowIndex = grid.SelectedIndex;
                var currentrow = (DataGridRow)grid.ItemContainerGenerator.ContainerFromIndex(rowIndex);

                // Delete is ignored while the selected row is in edit mode, so it still edits cell
                // text there. A row with no generated container counts as not editing.
                if (e.Key == Key.Delete && (currentrow == null || !currentrow.IsEditing))
                {
                    if (MessageBox.Show("About to delete the current row.\n\nProceed?", "Delete",
                                         MessageBoxButton.YesNo, MessageBoxImage.Question,
                                      MessageBoxResult.No) == MessageBoxResult.Yes)
                    {
                        var gd = grid.SelectedItem as vw_PR_tran;
                        // Each list is searched by id separately, so a row found in only one list
                        // is still removed from it.
                        var vtr = vw_PR.FirstOrDefault(r => r.id == gd.id);
                        if (vtr != null)
                        {
                            vw_PR.Remove(vtr);
                        }
                       
                        var tr = PR.FirstOrDefault(r=>r.id==gd.id);
                        if(tr!=null)
                        {
                            PR.Remove(tr);
                        }
                        // LoadStock and calculate run after both removals, so the grid and totals
                        // reflect the shortened lists.
                        LoadStock();
                        calculate();
                        // The stock detail fields are cleared only when txtitemstockid holds the
                        // deleted row's id.
                        if (txtitemstockid.Text == gd.id.ToString()) clearStockpage();
                    }
                }
            }
        }
        #region FrameworkElement_Loaded
        public void deleteUnsavedTran()
        {
            PR.Clear();
            vw_PR.Clear();
            grdstockdetail.ItemsSource = null;
        }
        public void loadgridItemAndStock()
        {
            // Focus on txt_ref_no is set from the Loaded handler because the control is not yet
            // shown while the constructor runs.
            this.Loaded += new RoutedEventHandler(UCPOTran_Loaded);
            loadGridStock();
            loadTaxes(1);
        }
        private void UCPOTran_Loaded(object sender, RoutedEventArgs e)
        {
            txt_ref_no.Focus();
        }
        #endregion

        /// <summary>
        /// tax picks a mode, and txt_tax records it. Mode 1 loads status-1 rows into cmb_on and
        /// leaves cmb_perticular as free text. Mode 2 loads status-2 rows into cmb_on and limits
        /// cmb_perticular to status-3 rows. Any other value changes nothing.
        /// </summary>
        public void loadTaxes(int tax)
        {
            if (tax == 1)
            {
                txt_tax.Text = "1";
                var a = vm.purchase_add_taxes_tbl.Where(r => r.status == 1);
                cmb_on.ItemsSource = a.ToList();
                cmb_on.DisplayMemberPath = "name";
                cmb_on.SelectedValuePath = "id";
                // Dropping the source and text before making the box editable lets the user type
                // any particular in mode 1.
                cmb_perticular.ItemsSource = null;
                cmb_perticular.Text = "";
                cmb_perticular.IsEditable = true;
                cmb_on.SelectedIndex = 0;
                cmb_plusminus.SelectedIndex = 0;


            }
            if (tax == 2)
            {
                txt_tax.Text = "2";

                var a = vm.purchase_add_taxes_tbl.Where(r => r.status == 2);
                cmb_on.ItemsSource = a.ToList();
                cmb_on.DisplayMemberPath = "name";
                cmb_on.SelectedValuePath = "id";

                var b = vm.purchase_add_taxes_tbl.Where(r => r.status == 3);
                cmb_perticular.ItemsSource = b.ToList();
                cmb_perticular.DisplayMemberPath = "name";
                cmb_perticular.SelectedValuePath = "id";
                // In mode 2 the particular must be chosen from the listed rows, so typing is
                // turned off.
                cmb_perticular.IsEditable = false;
                cmb_on.SelectedIndex = 0;
                cmb_plusminus.SelectedIndex = 0;
            }
        }
    }
}
