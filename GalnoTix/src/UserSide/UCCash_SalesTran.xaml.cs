/*
 * Provides a WPF screen for entering and editing cash sales bills. The constructor clears any
 * leftover rows, sets up the stock grid and tax panel, and fills the account, godown, voucher-type
 * and salesman choices. Only after that does it read the reference number, because getMax depends
 * on the voucher type selected during that setup. Line items are kept in two lists that share row
 * ids: the grid's view rows in vw_cash_sales and the table rows in cash_sales. Deleting with the
 * Delete key removes a row from both lists, then reloads the grid and recalculates the totals.
 */
using GalnoTix.model;
using GalnoTix.Popup;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Linq;
using System.Transactions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.ComponentModel;
using System.Windows.Threading;
using System.Security.Cryptography;
using Sendsms;
using Syncfusion.UI.Xaml.Grid;
namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCCash_SalesTran.xaml
    /// </summary>
    public partial class UCCash_SalesTran : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// These parallel fixed-size arrays hold up to 40 dynamically created stock input controls,
        /// together with their names, tables and controller types.
        /// </summary>
        string[,] txtnameStock = new string[40, 2];
        string[] cmbtablenameStock = new string[40];
        string[,] controllertypeStock = new string[40, 2];
        string[] labelnameStock = new string[40];
        TextBox[] txtStock = new TextBox[40];
        Syncfusion.UI.Xaml.Grid.SfMultiColumnDropDownControl[] cboxStock = new Syncfusion.UI.Xaml.Grid.SfMultiColumnDropDownControl[40];
        DatePicker[] dpStock = new DatePicker[40];
        int countTxtStockController = 0;
        int countCmbStockController = 0;
        int countDateStockController = 0;
        int rateboxnumber = 0;
        int uidboxnumber = -1;
        int itemnameboxnumber = -1;
        int baserateboxnumber = -1;
        bool flag_reloadpage_stock;
        string original_rate = string.Empty;
        int godownnumber = -1;
        int locationnumber = -1;
        int batchnumber = -1;
        int mfg_datenumber = -1;
        int expiry_datenumber = -1;
        int serial_number = -1;
        int imei_number = -1;
        int warranty_date = -1;
        List<vw_purchase_taxes_tran_tbl> perticular_tran_list = new List<vw_purchase_taxes_tran_tbl>();
        List<vw_purchase_taxes_tran_tbl> perticular_tran_list1 = new List<vw_purchase_taxes_tran_tbl>();
        cash_sales_Additional_info_tbl cash_sales_additional_info = new cash_sales_Additional_info_tbl();
        /// <summary>
        /// vw_cash_sales feeds the grid and cash_sales holds the matching table rows; the Delete
        /// handler looks up a row in both by the same id.
        /// </summary>
        public List<vw_cash_sales_tran> vw_cash_sales = new List<vw_cash_sales_tran>();
        public List<cash_sales_tran_tbl> cash_sales = new List<cash_sales_tran_tbl>();
        public List<long> SO_ids = new List<long>();
        public List<long> SQC_ids = new List<long>();
        public List<long> SDC_ids = new List<long>();
        /// <summary>
        /// loadAccountandGodown replaces this context, so later queries use the instance created
        /// there.
        /// </summary>
        KDEDBContext vm = new KDEDBContext(PropGetSet.Server);
        private readonly BackgroundWorker worker = new BackgroundWorker();

        public UCCash_SalesTran()
        {
            Logging ll = new Logging(this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "Cash Sales Started", null, null, null, null, null);
            PropGetSet.log.Info("" + ll.ToString());
            InitializeComponent();
            ConnectControlEvents();
            // Clears both line lists and unbinds the grid, so a fresh screen starts with no
            // carried-over rows.
            deleteUnsavedTran();
            loadgridItemAndStock();

            loadAccountandGodown();
            // Must run after loadAccountandGodown, because getMax reads the voucher type that
            // method selects in cmbMainType.
            txt_ref_no.Text = getMax();
         
            datagrid_perticular_1.PreviewKeyDown += Datagrid_perticular_1_PreviewKeyDown;
            datagrid_perticular.PreviewKeyDown += Datagrid_perticular_PreviewKeyDown;

            // Only the setting row with id 12 controls this box; if that row is missing, the
            // checkbox keeps its markup default.
            var include_tax = vm.include_tax_setting.FirstOrDefault(r => r.id == 12);
            if (include_tax != null)
            {
                chkIncludeVat.IsChecked = include_tax.include;
            }



            // A nonzero stored id means an existing bill is being opened, so its data is loaded
            // into the form.
            if (PropGetSet.cash_sales_tran_main_id != 0)
            {
                view();
            }

            // The handler is attached here but the worker is not started in the constructor.
            worker.DoWork += worker_DoWork;

             ll = new Logging(this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "Cash Sales End", null, null, null, null, null);
            PropGetSet.log.Info("" + ll.ToString());
        }
        string getMax()
        {
            // Convert.ToInt64 turns a null selection into 0, so with no voucher type selected the
            // lookup runs with billing id 0.
            var billing_id = Convert.ToInt64(cmbMainType.SelectedValue);
            string maxiRecord = PropGetSet.GetMax("cashsales", billing_id);

            Logging ll = new Logging(this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "max value", maxiRecord, null, null, null, null);
            PropGetSet.log.Info("" + ll.ToString());

            return maxiRecord;
        }
       

        void loadAccountandGodown()
        {
            vm = new KDEDBContext(PropGetSet.Server);

            // When the current year has more than one billing configuration and this is a new
            // bill, a modal popup asks for the voucher type before setup continues.
            if (vm.cs_billing_configration_tbl.Where(r => r.year == PropGetSet.CurrentYear).Count() > 1)
            {
                if (PropGetSet.cash_sales_tran_main_id == 0)
                {
                    PopupVoucherTypeSales popup = new PopupVoucherTypeSales(1);
                    popup.ShowDialog();
                }
            }

            #region "bill No"
            var transaction_number = vm.transaction_number_tbl.FirstOrDefault(r => r.status == 1);
            txt_tr_no.Text = Convert.ToString(transaction_number.cash_sales_tran_no);
            #endregion

            var account_master_list = new List<vw_ac_account_master>();
            // With the box checked, every account is offered; otherwise only the account with id 3
            // is offered and is preselected further down.
            if (chkAllAccount.IsChecked == true)
            {
               account_master_list= vm.vw_ac_account_master.ToList();
                 cmb_account.ItemsSource = account_master_list;

            }
            else
            {
                account_master_list = vm.vw_ac_account_master.Where(r => r.id == 3).ToList();
                cmb_account.ItemsSource = account_master_list;
            }
            cmb_account.DisplayMemberPath = "Name";
            cmb_account.SelectedValuePath = "id";

            // The account-number dropdown shares the same list but displays each account's
            // ac_supp_cust_id.
            cmb_account_no.ItemsSource = account_master_list;
            cmb_account_no.DisplayMemberPath = "ac_supp_cust_id";
            cmb_account_no.SelectedValue = "id";
            

           cmb_godown.ItemsSource = vm.godown_master_tbl.ToList();
            cmb_godown.DisplayMemberPath = "name";
            cmb_godown.SelectedValuePath = "id";
            cmb_godown.SelectedIndex = 0;


            int year = PropGetSet.CurrentYear;
            // Offers only configurations for the current year whose type is 3 or 0.
            cmbMainType.ItemsSource = vm.cs_billing_configration_tbl.Where(r => r.year == year && (r.type == 3 || r.type == 0)).ToList();
            cmbMainType.DisplayMemberPath = "abbr";
            cmbMainType.SelectedValuePath = "id";
            if (PropGetSet.voucher_type_id != 0)
            {
                // The stored choice is offset by 2, so a stored 1 selects the configuration with
                // id 3.
                cmbMainType.SelectedValue = PropGetSet.voucher_type_id + 2;
            }
            else
            {
                cmbMainType.SelectedIndex = 0;
            }

            // Reset so the popup's choice applies only to this load and not to the next screen
            // opened.
            PropGetSet.voucher_type_id = 0;


            long id = Convert.ToInt64(cmbMainType.SelectedValue);

            var billing = vm.cs_billing_configration_tbl.FirstOrDefault(r => r.id == id);
            // Shows the next bill number for the selected configuration: a current_billing of 41
            // displays 42.
            txt_tr_no.Text = (billing.current_billing + 1).ToString();


            if (chkAllAccount.IsChecked == false)
            {
                cmb_account.SelectedIndex = 0;
            }

            LoadSalesMan();
            txt_tran_date.SelectedDate = DateTime.Now;

            // Detaching before attaching keeps the handler from being attached twice if this
            // method runs again.
            grdstockdetail.PreviewKeyDown -= Grdstockdetail_PreviewKeyDown;
            grdstockdetail.PreviewKeyDown += Grdstockdetail_PreviewKeyDown;
            borderTaxes.Visibility = Visibility.Hidden;
        }

        private void Grdstockdetail_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var grid = sender as DataGrid;

            if (grid != null && grid.SelectedIndex != -1)
            {
                // The row container can be null for rows not currently generated; the check below
                // treats such a row as not being edited.
                var gridRow = (DataGridRow)grid.ItemContainerGenerator.ContainerFromIndex(grid.SelectedIndex);

                // Delete acts only when the row is not in edit mode, so pressing Delete inside a
                // cell still edits its text.
                if (e.Key == Key.Delete && (gridRow == null || !gridRow.IsEditing))
                {
                    if (System.Windows.MessageBox.Show("About to delete the current row.\n\nProceed?", "Delete", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                    {
                        var stock = grid.SelectedItem as vw_cash_sales_tran;

                        // Removes the row by id from both lists; an id missing from either list is
                        // simply skipped.
                        var ss_list = vw_cash_sales.FirstOrDefault(r => r.id == stock.id);
                        if (ss_list != null)
                        {
                            vw_cash_sales.Remove(ss_list);
                        }

                        var cs = cash_sales.FirstOrDefault(r => r.id == stock.id);
                        if (cs != null)
                        {
                            cash_sales.Remove(cs);
                        }


                        // Rebinds the grid and recomputes the totals from the remaining rows, then
                        // clears the entry form if it was showing the deleted row.
                        LoadStock();

                        calculate();
                        if (txtitemstockid.Text == stock.id.ToString()) clearStockpage();
                    }
                }
            }
        }


        public void deleteUnsavedTran()
        {
            cash_sales.Clear();
            vw_cash_sales.Clear();
            grdstockdetail.ItemsSource = null;
        }
        public void loadgridItemAndStock()
        {
            // Subscribes to Loaded so the reference-number box gets focus once the control is
            // displayed.
            this.Loaded += new RoutedEventHandler(UCcash_salesTran_Loaded);
            loadGridStock();
            loadTaxes(1);
        }

        private void UCcash_salesTran_Loaded(object sender, RoutedEventArgs e)
        {
            txt_ref_no.Focus();
        }



        /// <summary>
        /// Mode 1 offers tax options with status 1 and leaves the particular box as free text; mode
        /// 2 offers status 2 options and a fixed status 3 particular list. Any other value changes
        /// nothing.
        /// </summary>
        public void loadTaxes(int tax)
        {
            if (tax == 1)
            {
                // Records the current mode in txt_tax so other code can tell which list is shown.
                txt_tax.Text = "1";

                var tax_setting = vm.sales_add_taxes_tbl.Where(r => r.status == 1);
                cmb_on.ItemsSource = tax_setting.ToList();
                cmb_on.DisplayMemberPath = "name";
                cmb_on.SelectedValuePath = "id";

                cmb_perticular.ItemsSource = null;
                cmb_perticular.Text = "";
                cmb_perticular.IsEditable = true;

                cmb_on.SelectedIndex = 0;
                cmb_plusminus.SelectedIndex = 0;
            }
            if (tax == 2)
            {
                txt_tax.Text = "2";

                var tax_setting = vm.sales_add_taxes_tbl.Where(r => r.status == 2);
                cmb_on.ItemsSource = tax_setting.ToList();
                cmb_on.DisplayMemberPath = "name";
                cmb_on.SelectedValuePath = "id";

                var particular_setting = vm.sales_add_taxes_tbl.Where(r => r.status == 3);
                cmb_perticular.ItemsSource = particular_setting.ToList();
                cmb_perticular.DisplayMemberPath = "name";
                cmb_perticular.SelectedValuePath = "id";

                cmb_perticular.IsEditable = false;
                cmb_on.SelectedIndex = 0;
                cmb_plusminus.SelectedIndex = 0;
            }
        }

    }
}
