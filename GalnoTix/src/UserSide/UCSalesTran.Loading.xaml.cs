/*
 * Sets up the sales transaction screen when it is constructed. It clears any pending line items,
 * fills the account, godown, voucher type, salesman and tax pickers from the database context
 * `vm`, and sets the reference and transaction numbers. The public lists `vw_sales` and `sales`
 * hold line items in memory and are kept in step by id; deleting a row in the stock grid removes
 * it from both, then reloads stock and recalculates totals. The constructor's order matters:
 * `getMax` reads the voucher type chosen by `loadAccountandGodown`, so it must run after it.
 */
using GalnoTix.model;
using System.ComponentModel;
using Syncfusion.UI.Xaml.Grid;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Syncfusion.UI.Xaml.Grid.Helpers;
using GalnoTix.Popup;
using System.Data;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCSalesTran.xaml
    /// </summary>
    public partial class UCSalesTran : UserControl
    {
        private string original_rate = string.Empty;
        private string[,] txtnameStock;
        private string[] cmbtablenameStock;
        private string[,] controllertypeStock;
        private string[] labelnameStock;
        private TextBox[] txtStock;
        private SfMultiColumnDropDownControl[] cboxStock;
        private DatePicker[] dpStock;
        private int countTxtStockController;
        private int countCmbStockController;
        private int countDateStockController;
        int godownnumber = -1;
        int locationnumber = -1;
        int rateboxnumber = 0;
        int uidboxnumber = -1;

        int batchnumber = -1;
        int mfg_datenumber = -1;
        int expiry_datenumber = -1;
        int serial_number = -1;
        int imei_number = -1;
        int itemnameboxnumber = -1;
        int warranty_date = -1;

        int baserateboxnumber = -1;
        bool flag_reloadpage_stock;
        List<vw_purchase_taxes_tran_tbl> perticular_tran_list = new List<vw_purchase_taxes_tran_tbl>();
        List<vw_purchase_taxes_tran_tbl> perticular_tran_list1 = new List<vw_purchase_taxes_tran_tbl>();
        sales_Additional_info_tbl sales_additional_info = new sales_Additional_info_tbl();

        /// <summary>
        /// `vw_sales` and `sales` are parallel lists; the delete handler looks up the same id in
        /// each one.
        /// </summary>
        public List<vw_sales_tran> vw_sales = new List<vw_sales_tran>();
        public List<sales_tran_tbl> sales = new List<sales_tran_tbl>();
        public List<long> SO_ids = new List<long>();
        public List<long> SQC_ids = new List<long>();
        public List<long> SDC_ids = new List<long>();
        /// <summary>
        /// Shared by every query in this partial; `loadAccountandGodown` replaces it with a new
        /// context, so queries made after that call use the new instance.
        /// </summary>
        KDEDBContext vm = new KDEDBContext(PropGetSet.Server);
        readonly BackgroundWorker worker = new BackgroundWorker();
        public UCSalesTran()
        {
            InitializeComponent();
            // The lists and the grid are cleared before anything is loaded, so a new screen starts
            // with no line items.
            deleteUnsavedTran();
            loadgridItemAndStock();
            loadAccountandGodown();
            // Runs after `loadAccountandGodown` because it depends on the voucher type already
            // selected in `cmbMainType`.
            txt_ref_no.Text = getMax();
            datagrid_perticular_1.PreviewKeyDown += Datagrid_perticular_1_PreviewKeyDown;
            datagrid_perticular.PreviewKeyDown += Datagrid_perticular_PreviewKeyDown;
            // The setting row with id 6 gives the initial state of the VAT-inclusive checkbox; if
            // that row is absent, the checkbox keeps its XAML value.
            include_tax_setting inc_set = vm.include_tax_setting.FirstOrDefault(r => r.id == 6);
            if (inc_set != null)
            {
                chkIncludeVat.IsChecked = inc_set.include;
            }
            // A nonzero id means an existing transaction is being opened, so `view()` loads it
            // after the defaults are set.
            if (PropGetSet.sales_tran_main_id != 0)
            {
                view();
            }

            worker.DoWork += worker_DoWork;
            worker.RunWorkerCompleted += worker_RunWorkerCompleted;
        }
        private string getMax()
        {
            // If nothing is selected, `Convert.ToInt64(null)` returns 0, and that id is passed on.
            long id = Convert.ToInt64(cmbMainType.SelectedValue);
            return PropGetSet.GetMax("sales", id);
        }
        private void loadAccountandGodown()
        {
            // Replaces the shared context, so the queries below and later ones in this control
            // read through this new instance.
            vm = new KDEDBContext(PropGetSet.Server);
            int cnt = vm.cs_billing_configration_tbl.Count();
            int count = vm.cs_billing_configration_tbl.Where(r => r.year == PropGetSet.CurrentYear).Count();
            // The voucher-type popup is shown only for a new transaction when the current year has
            // more than one billing configuration.
            if (count > 1 && PropGetSet.sales_tran_main_id == 0)
            {
                PopupVoucherTypeSales pvs = new PopupVoucherTypeSales(1);
                pvs.ShowDialog();
            }

            transaction_number_tbl tnt = vm.transaction_number_tbl.FirstOrDefault(r => r.status == 1);
            txt_tr_no.Text = Convert.ToString(tnt.sales_tran_no);

            List<vw_ac_account_master> acc = null;
            // With the checkbox ticked, every account is listed; otherwise only accounts marked as
            // customers are listed.
            if (chkAllAccount.IsChecked == true)
            {
                acc = vm.vw_ac_account_master.ToList();
                cmb_account.ItemsSource = acc;
            }
            else
            {
                acc = vm.vw_ac_account_master.Where(r => r.Is_cust_supp_other == "customer").ToList();
                cmb_account.ItemsSource = acc;
            }
            cmb_account.DisplayMemberPath = "Name";
            cmb_account.SelectedValuePath = "id";
            // The account-number picker uses the same list as the name picker, so both offer the
            // same accounts.
            cmb_account_no.ItemsSource = acc;
            cmb_account_no.DisplayMemberPath = "ac_supp_cust_id";
            cmb_account_no.SelectedValue = ("id");
            cmb_godown.ItemsSource = vm.godown_master_tbl.ToList();
            cmb_godown.DisplayMemberPath = "name";
            cmb_godown.SelectedValuePath = "id";
            cmb_godown.SelectedIndex = 0;
            int year = PropGetSet.CurrentYear;
            // Only billing configurations of the current year with type 0 or 1 are offered as
            // voucher types.
            cmbMainType.ItemsSource = vm.cs_billing_configration_tbl.Where(r => r.year == year && (r.type == 1 || r.type == 0)).ToList();
            cmbMainType.DisplayMemberPath = "abbr";
            cmbMainType.SelectedValuePath = "id";
            // A voucher type set in `PropGetSet` is used once and then reset to 0 below, so the
            // next screen falls back to the first entry.
            if (PropGetSet.voucher_type_id != 0)
            {
                cmbMainType.SelectedValue = PropGetSet.voucher_type_id;
            }
            else
            {
                cmbMainType.SelectedIndex = 0;
            }
            PropGetSet.voucher_type_id = 0;

            long id = Convert.ToInt64(cmbMainType.SelectedValue);
            cs_billing_configration_tbl cbt = vm.cs_billing_configration_tbl.FirstOrDefault(r => r.id == id);
            // The displayed number is the configuration's `current_billing` plus one; for example,
            // 41 gives 42.
            txt_tr_no.Text = Convert.ToString(cbt.current_billing + 1);
            LoadSalesMan();
            txt_tran_date.SelectedDate = DateTime.Now;
            // Removing the handler before adding it keeps a repeated call from attaching it twice.
            grdstockdetail.PreviewKeyDown -= Grdstockdetail_PreviewKeyDown;
            grdstockdetail.PreviewKeyDown += Grdstockdetail_PreviewKeyDown;
            borderTaxes.Visibility = Visibility.Hidden;
        }

        private void Grdstockdetail_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            DataGrid grd = sender as DataGrid;
            if (grd != null && grd.SelectedIndex != -1)
            {
                DataGridRow row = (DataGridRow)grd.ItemContainerGenerator.ContainerFromIndex(grd.SelectedIndex);
                // Delete acts only when the selected row is not being edited, so pressing Delete
                // inside a cell editor still edits text.
                if (e.Key == Key.Delete && (row == null || !row.IsEditing))
                {
                    // The dialog defaults to No, so pressing Enter by accident cancels the
                    // deletion.
                    if (MessageBox.Show("About to delete the current row.\n\nProceed?", "Delete",
                          MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                    {
                        vw_sales_tran o = grd.SelectedItem as vw_sales_tran;
                        vw_sales_tran s = vw_sales.FirstOrDefault(r => r.id == o.id);
                        if (s != null)
                        {
                            vw_sales.Remove(s);
                        }
                        sales_tran_tbl t = sales.FirstOrDefault(r => r.id == o.id);
                        if (t != null)
                        {
                            sales.Remove(t);
                        }
                        // Stock and totals are recomputed from the shortened lists.
                        LoadStock();
                        calculate();
                        // If the stock entry form is showing the deleted item, it is cleared so
                        // that item cannot be edited afterwards.
                        if (txtitemstockid.Text == o.id.ToString()) clearStockpage();
                    }
                }
            }
        }
        public void deleteUnsavedTran()
        {
            sales.Clear();
            vw_sales.Clear();
            grdstockdetail.ItemsSource = null;
        }
        public void loadgridItemAndStock()
        {
            // Attaches the handler that puts focus on the reference number once the control has
            // loaded.
            Loaded += UCsalesTran_Loaded;
            loadGridStock();
            loadTaxes(1);
        }
        private void UCsalesTran_Loaded(object sender, RoutedEventArgs e)
        {
            txt_ref_no.Focus();
        }
        /// <summary>
        /// Mode 1 offers the status-1 tax options and leaves the particular field as free text;
        /// mode 2 offers the status-2 options and makes particular a fixed pick from the status-3
        /// entries; any other value changes nothing.
        /// </summary>
        public void loadTaxes(int tax)
        {
            if (tax == 1)
            {
                // `txt_tax` records which mode is currently shown.
                txt_tax.Text = "1";
                cmb_on.ItemsSource = vm.sales_add_taxes_tbl.Where(r => r.status == 1).ToList();

                cmb_on.DisplayMemberPath = "name";
                cmb_on.SelectedValuePath = "id";

                // Mode 1 clears any list left by mode 2 so the field becomes free text again.
                cmb_perticular.ItemsSource = null;
                cmb_perticular.Text = "";
                cmb_perticular.IsEditable = true;
                cmb_on.SelectedIndex = 0;
                cmb_plusminus.SelectedIndex = 0;
            }

            if (tax == 2)
            {
                txt_tax.Text = "2";
                cmb_on.ItemsSource = vm.sales_add_taxes_tbl.Where(r => r.status == 2).ToList();

                cmb_on.DisplayMemberPath = "name";
                cmb_on.SelectedValuePath = "id";

                cmb_perticular.ItemsSource = vm.sales_add_taxes_tbl.Where(r => r.status == 3).ToList();

                cmb_perticular.DisplayMemberPath = "name";
                cmb_perticular.SelectedValuePath = "id";

                cmb_perticular.IsEditable = false;
                cmb_on.SelectedIndex = 0;
                cmb_plusminus.SelectedIndex = 0;
            }
        }
    }
}
