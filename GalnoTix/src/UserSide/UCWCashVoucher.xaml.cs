namespace GalnoTix.UserSide
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using GalnoTix.model;
    using GalnoTix.Popup;
    using Syncfusion.UI.Xaml.Grid;

    public partial class UCWCash_SalesTran : UserControl
    {
        private string[,] txtnameStock;
        private string[] cmbtablenameStock;
        private string[,] controllertypeStock;
        private string[] labelnameStock;
        private TextBox[] txtStock;
        private SfMultiColumnDropDownControl[] cboxStock;
        private DatePicker[] dpStock;
        int countTxtStockController;
        int countCmbStockController;
        int countDateStockController;
        /// <summary>
        /// This Global Type Is Used For get godown id of Sales Main
        /// </summary>
        private int godownnumber = -1;
        /// <summary>
        /// This Global Type Is Used For get location id of Sales Tran
        /// </summary>
        private int locationnumber = -1;
        /// <summary>
        /// This Global Type Is Used For get batch of Sales Tran
        /// </summary>
        private int batchnumber = -1;
        /// <summary>
        /// This Global Type Is Used For get Mfg Date of Sales Tran
        /// </summary>
        private int mfg_datenumber = -1;
        /// <summary>
        /// This Global Type Is Used For get Expiry Date of Sales Tran
        /// </summary>
        private int expiry_datenumber = -1;
        /// <summary>
        /// This Global Type Is Used For get Serial Number of Sales Tran
        /// </summary>
        private int serial_number = -1;
        /// <summary>
        /// This Global Type Is Used For get IMEI Number of Sales Tran
        /// </summary>
        private int imei_number = -1;
        /// <summary>
        /// This Global Type Is Used For get Warranty Date of Sales Tran
        /// </summary>
        private int warranty_date = -1;
        /// <summary>
        /// This Global Type Is Used For get Rate of Sales Tran
        /// </summary>
        private int rateboxnumber = 0;
        /// <summary>
        /// This Global Type Is Used For get Uid of Sales Tran
        /// </summary>
        private int uidboxnumber = -1;
        /// <summary>
        /// This Global Type Is Used For get item name  of Sales Tran
        /// </summary>
        private int itemnameboxnumber = -1;

        /// <summary>
		/// This Global Type Is Used For get Rate of Sales Tran
		/// </summary>
        private int baserateboxnumber = -1;
        private bool flag_reloadpage_stock;
        /// <summary>
        /// This Global Type Is Used For Storing Original Rate of Sales Tran
        /// </summary>
        private string original_rate = string.Empty;
        /// <summary>
        /// This Global Type Is Used For taxes and other charges of Sales Main
        /// </summary>
        private List<vw_purchase_taxes_tran_tbl> perticular_tran_list = new List<vw_purchase_taxes_tran_tbl>();
        private List<vw_purchase_taxes_tran_tbl> perticular_tran_list1 = new List<vw_purchase_taxes_tran_tbl>();
        private wcash_sales_Additional_info_tbl wcash_sales_additional_info = new wcash_sales_Additional_info_tbl();
        public List<vw_wcash_sales_tran> vw_wcash_sales = new List<vw_wcash_sales_tran>();
        public List<wcash_sales_tran_tbl> wcash_sales = new List<wcash_sales_tran_tbl>();
        public List<long> SO_ids = new List<long>();
        public List<long> SQC_ids = new List<long>();
        public List<long> SDC_ids = new List<long>();
        KDEDBContext vm = new KDEDBContext(PropGetSet.Server);
        private readonly BackgroundWorker worker = new BackgroundWorker();

        /// <summary>
        /// The order matters here: pending lines are cleared first, and cmbMainType must be filled
        /// by loadAccountandGodown before getMax reads its selected value.
        /// </summary>
        public UCWCash_SalesTran()
        {
            InitializeComponent();
            deleteUnsavedTran();
            loadgridItemAndStock();
            loadAccountandGodown();
            // getMax numbers by the selected voucher type, so it must run after
            // loadAccountandGodown has set cmbMainType.
            txt_ref_no.Text = getMax();
            datagrid_perticular_1.PreviewKeyDown += Datagrid_perticular_1_PreviewKeyDown;
            datagrid_perticular.PreviewKeyDown += Datagrid_perticular_PreviewKeyDown;
            // Only the include_tax_setting row with id 13 drives the include-VAT checkbox; if that
            // row is absent, the checkbox keeps its XAML default.
            include_tax_setting _setting = vm.include_tax_setting.FirstOrDefault(r => r.id == 13);
            if (_setting != null)
            {
                chkIncludeVat.IsChecked = _setting.include;
            }
            // A non-zero main id means an existing voucher is being opened, so it is loaded over
            // the defaults set above.
            if (PropGetSet.wcash_sales_tran_main_id != 0)
            {
                view();
            }
            worker.DoWork += worker_DoWork;
        }

        /// <summary>
        /// An empty selection converts to 0, which is then passed to GetMax as the voucher type.
        /// </summary>
        private string getMax()
        {
            long num = Convert.ToInt64(cmbMainType.SelectedValue);
            return PropGetSet.GetMax("wcash", num);
        }



        private void loadAccountandGodown()
        {
            var obj = new { year = PropGetSet.CurrentYear };
            // The context is rebuilt here, so every query below reads through a fresh context.
            vm = new KDEDBContext(PropGetSet.Server);
            if (vm.cs_billing_configration_tbl.Where(r => r.year == PropGetSet.CurrentYear).Count() > 1 && PropGetSet.sales_tran_main_id == 0)
            {
                PopupVoucherTypeSales obj_billing_config = new PopupVoucherTypeSales(1);
                obj_billing_config.ShowDialog();
            }
            txt_tr_no.Text = Convert.ToString(vm.transaction_number_tbl.FirstOrDefault(r => r.status == 1 == true).wcash_sales_tran_no);

            List<vw_ac_account_master> _acmaster = null;
            if (chkAllAccount.IsChecked == true)
            {
                _acmaster = vm.vw_ac_account_master.ToList();
                cmb_account.ItemsSource = _acmaster;
            }
            else
            {
                _acmaster = vm.vw_ac_account_master.Where(r => r.id == 3).ToList();
                cmb_account.ItemsSource = _acmaster;
            }
            cmb_account.DisplayMemberPath = "Name";
            cmb_account.SelectedValuePath = "id";
            // The account-number combo shares the same list as cmb_account, so both always offer
            // the same accounts.
            cmb_account_no.ItemsSource = _acmaster;
            cmb_account_no.DisplayMemberPath = "ac_supp_cust_id";
            cmb_account_no.SelectedValue = "id";
            cmb_godown.ItemsSource = vm.godown_master_tbl.ToList();
            cmb_godown.DisplayMemberPath = "name";
            cmb_godown.SelectedValuePath = "id";
            cmb_godown.SelectedIndex = 0;
            // Only configurations for the current year with type 4 or 0 are offered as voucher
            // types.
            cmbMainType.ItemsSource = vm.cs_billing_configration_tbl.Where(r => r.year == obj.year && (r.type == 4 || r.type == 0)).ToList();
            cmbMainType.DisplayMemberPath = "abbr";
            cmbMainType.SelectedValuePath = "id";
            if (PropGetSet.voucher_type_id != 0)
            {
                // The incoming voucher_type_id is offset by 3 to get the configuration id selected
                // here.
                cmbMainType.SelectedValue = PropGetSet.voucher_type_id + 3;
            }
            else
            {
                cmbMainType.SelectedIndex = 0;
            }
            // Resetting to 0 means a later open does not reuse the voucher type passed in for this
            // one.
            PropGetSet.voucher_type_id = 0;

            var id = Convert.ToInt64(cmbMainType.SelectedValue);
            var cs_billing_configration_tbl = vm.cs_billing_configration_tbl.FirstOrDefault(r => r.id == id);

            // The displayed number is the next one after the last billed, e.g. current_billing 41
            // shows 42. FirstOrDefault returns null when no configuration matches the selected id.
            txt_tr_no.Text = (cs_billing_configration_tbl.current_billing + 1).ToString();
            // With the all-accounts filter off, the list holds only the id 3 account, so selecting
            // index 0 preselects it.
            if (chkAllAccount.IsChecked == false)
            {
                cmb_account.SelectedIndex = 0;
            }
            LoadSalesMan();
            txt_tran_date.SelectedDate = DateTime.Now;
            grdstockdetail.PreviewKeyDown -= Grdstockdetail_PreviewKeyDown;
            grdstockdetail.PreviewKeyDown += Grdstockdetail_PreviewKeyDown;
            borderTaxes.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Delete only acts on a selected row that is not being edited, and only after the user
        /// answers Yes (No is the default button).
        /// </summary>
        private void Grdstockdetail_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            DataGrid grd = sender as DataGrid;
            if (grd != null && grd.SelectedIndex != -1)
            {
                var row = (DataGridRow)grd.ItemContainerGenerator.ContainerFromIndex(grd.SelectedIndex);
                // check for Delete Key and that editing is NOT in progress
                if (e.Key == System.Windows.Input.Key.Delete && (row == null || !row.IsEditing))
                {
                    // prompt user for confirmation
                    if (MessageBox.Show("About to delete the current row.\n\nProceed?", "Delete",
                                        MessageBoxButton.YesNo, MessageBoxImage.Question,
                                        MessageBoxResult.No) == MessageBoxResult.Yes)
                    {
                        var obj = grd.SelectedItem as vw_wcash_sales_tran;
                        // The view list and the table list are matched by the same id. A line
                        // missing from either list is skipped, not treated as an error.
                        var purchasetran = vw_wcash_sales.FirstOrDefault(r => r.id == obj.id);
                        if (purchasetran != null) vw_wcash_sales.Remove(purchasetran);

                        var Maintran = wcash_sales.FirstOrDefault(r => r.id == obj.id);
                        if (Maintran != null) wcash_sales.Remove(Maintran);


                        // The stock grid and the totals are rebuilt from the lists after the
                        // removal, so both reflect the deleted line.
                        LoadStock();
                        calculate();
                        if (txtitemstockid.Text == obj.id.ToString()) clearStockpage();
                    }
                }
            }
        }

        /// <summary>
        /// Only the in-memory lines and the grid source are cleared. Nothing is removed from the
        /// database here.
        /// </summary>
        public void deleteUnsavedTran()
        {
            wcash_sales.Clear();
            vw_wcash_sales.Clear();
            grdstockdetail.ItemsSource = null;
        }

        public void loadgridItemAndStock()
        {
            // Focus is set in Loaded because it cannot take effect before the control is in the
            // visual tree.
            Loaded += UCwcash_salesTran_Loaded;
            loadGridStock();
            loadTaxes(1);
        }

        private void UCwcash_salesTran_Loaded(object sender, RoutedEventArgs e)
        {
            txt_ref_no.Focus();
        }

        /// <summary>
        /// Mode 1 lists status-1 charges and leaves the particular as free text. Mode 2 lists
        /// status-2 charges and limits the particular to the status-3 list. Any other value changes
        /// nothing. txt_tax records which mode is active.
        /// </summary>
        public void loadTaxes(int tax)
        {
            IQueryable<sales_add_taxes_tbl> query;
            if (tax == 1)
            {
                txt_tax.Text = "1";
                query = vm.sales_add_taxes_tbl.Where(r => r.status == 1 == true);
                cmb_on.ItemsSource = query.ToList();
                cmb_on.DisplayMemberPath = "name";
                cmb_on.SelectedValuePath = "id";
                // Clearing ItemsSource and Text keeps no mode-2 particular behind once typing is
                // allowed.
                cmb_perticular.ItemsSource = null;
                cmb_perticular.Text = "";
                cmb_perticular.IsEditable = true;
                cmb_on.SelectedIndex = 0;
                cmb_plusminus.SelectedIndex = 0;
            }

            if (tax == 2)
            {
                txt_tax.Text = "2";
                query = vm.sales_add_taxes_tbl.Where(r => r.status == 2 == true);
                cmb_on.ItemsSource = query.ToList();
                cmb_on.DisplayMemberPath = "name";
                cmb_on.SelectedValuePath = "id";
                query = vm.sales_add_taxes_tbl.Where(r => r.status == 3 == true);
                cmb_perticular.ItemsSource = query.ToList();
                cmb_perticular.DisplayMemberPath = "name";
                cmb_perticular.SelectedValuePath = "id";
                cmb_perticular.IsEditable = false;
                cmb_on.SelectedIndex = 0;
                cmb_plusminus.SelectedIndex = 0;
            }
        }
    }
}
