/*
 * Drives a WPF entry screen for "SR" transactions, keeping each entered line twice, as a grid row
 * in vw_SR and as a table row in SR, both matched by id. The constructor clears any earlier lines,
 * loads the stock grid and tax mode 1, fills the account, godown and salesman pickers, and sets
 * the reference number. If PropGetSet.SR_tran_main_id is nonzero, it then calls view(). All
 * database reads go through the shared vm context, which loadAccountandGodown replaces with a
 * fresh one. Deleting a grid row with the Delete key removes it from both lists and then reloads
 * the grid and totals.
 */
using GalnoTix.model;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity.SqlServer;
using System.Linq;
using System.Net.Mail;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCSRtran.xaml
    /// </summary>
    public partial class UCSRTran : UserControl
    {
        string[,] txtnameStock;
        string[] cmbtablenameStock;
        string[,] controllertypeStock;
        string[] labelnameStock;
        TextBox[] txtStock;
        Syncfusion.UI.Xaml.Grid.SfMultiColumnDropDownControl[] cboxStock;
        DatePicker[] dpStock;
        int countTxtStockController;
        int countCmbStockController;
        int countDateStockController;
        int rateboxnumber;
        int uidboxnumber;
        int itemnameboxnumber;
        int baserateboxnumber;
        bool flag_reloadpage_stock;
        string original_rate = string.Empty;

        List<vw_purchase_taxes_tran_tbl> perticular_tran_list = new List<vw_purchase_taxes_tran_tbl>();
        List<vw_purchase_taxes_tran_tbl> perticular_tran_list1 = new List<vw_purchase_taxes_tran_tbl>();
        SR_Additional_info_tbl SR_additional_info = new SR_Additional_info_tbl();

        /// <summary>
        /// Grid-side copy of the entered lines; each entry should have a matching id in SR so that
        /// a delete can remove both.
        /// </summary>
        public List<vw_SR_tran> vw_SR = new List<vw_SR_tran>();
        public List<SR_tran_tbl> SR = new List<SR_tran_tbl>();
        private readonly BackgroundWorker worker = new BackgroundWorker();
        /// <summary>
        /// Shared by every query in the control; loadAccountandGodown swaps in a new instance, so
        /// later loads read through that one.
        /// </summary>
        KDEDBContext vm = new KDEDBContext(PropGetSet.Server);
        public UCSRTran()
        {
            InitializeComponent();
            HookLayoutEvents();
            deleteUnsavedTran();
            loadgridItemAndStock();
            loadAccountandGodown();
            LoadSalesMan();
            txt_ref_no.Text = getMax();
            datagrid_perticular_1.PreviewKeyDown += new KeyEventHandler(Datagrid_perticular_1_PreviewKeyDown);
            datagrid_perticular.PreviewKeyDown += new KeyEventHandler(Datagrid_perticular_PreviewKeyDown);

            // The setting row with id 10 decides whether the include-VAT box starts checked; if
            // there is no such row, the box keeps its XAML state.
            var include_tax = vm.include_tax_setting.FirstOrDefault(r => r.id == 10);
            if (include_tax != null)
            {
                chkIncludeVat.IsChecked = include_tax.include;
            }
            if (PropGetSet.SR_tran_main_id != 0)
            {
                view();
            }
            // Only the DoWork handler is attached here; nothing in this control starts the worker.
            worker.DoWork += new DoWorkEventHandler(worker_DoWork);
        }
        #region "Method"
        private string getMax()
        {
            return PropGetSet.GetMax("sr", 0);
        }
        /// <summary>
        /// Also sets the transaction number shown from the first transaction_number_tbl row whose
        /// status is 1, and sets today as the date.
        /// </summary>
        void loadAccountandGodown()
        {
            vm = new KDEDBContext(PropGetSet.Server);
            var number = vm.transaction_number_tbl.FirstOrDefault(r => r.status == 1);
            txt_tr_no.Text = Convert.ToString(number.SR_tran_no);
            List<vw_ac_account_master> accounts = null;
            // When "all accounts" is checked, every account is listed; otherwise only those marked
            // "customer". The name picker and the account-number picker share this same list.
            if (chkAllAccount.IsChecked == true)
            {
                accounts = vm.vw_ac_account_master.ToList();
                cmb_account.ItemsSource = accounts;
            }
            else
            {
                accounts = vm.vw_ac_account_master.Where(r => r.Is_cust_supp_other == "customer").ToList();
                cmb_account.ItemsSource = accounts;
            }


            cmb_account.DisplayMemberPath = "Name";
            cmb_account.SelectedValuePath = "id";

            cmb_account_no.ItemsSource = accounts;
            cmb_account_no.DisplayMemberPath = "ac_supp_cust_id";
            cmb_account_no.SelectedValue = "id";

            cmb_godown.ItemsSource = vm.godown_master_tbl.ToList();
            cmb_godown.DisplayMemberPath = "name";
            cmb_godown.SelectedValuePath = "id";
            // Preselects the first godown, so the godown picker is never empty when at least one
            // godown exists.
            cmb_godown.SelectedIndex = 0;
            txt_tran_date.SelectedDate = DateTime.Now;
            // Removing the handler before adding it keeps it attached once, even if this method
            // runs again.
            grdstockdetail.PreviewKeyDown -= new KeyEventHandler(Grdstockdetail_PreviewKeyDown);
            grdstockdetail.PreviewKeyDown += new KeyEventHandler(Grdstockdetail_PreviewKeyDown);

            borderTaxes.Visibility = System.Windows.Visibility.Hidden;
        }
        void LoadSalesMan()
        {
            // Lists only employees in department 1; the type is trimmed before comparing, so
            // padded values still match.
            cmbSalesman.ItemsSource = vm.vw_ac_account_master
                .Where(r => r.Is_cust_supp_other.Trim() == "employee" && r.Department.Value == 1)
                .ToList();
            cmbSalesman.DisplayMemberPath = "Name";
            cmbSalesman.SelectedValuePath = "id";

        }
        private void Grdstockdetail_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            System.Windows.Controls.DataGrid grid = sender as System.Windows.Controls.DataGrid;

            // Acts only when a row is selected.
            if (grid != null && grid.SelectedIndex != -1)
            {
                System.Windows.Controls.DataGridRow row = (System.Windows.Controls.DataGridRow)grid.ItemContainerGenerator.ContainerFromIndex(grid.SelectedIndex);
                // Ignores Delete while the row is being edited, so the key can still clear cell
                // text; a null row, e.g. one not currently generated, is still treated as
                // deletable.
                if (e.Key == Key.Delete && (row == null || !row.IsEditing))
                {
                    if (MessageBox.Show("About to delete the current row.\n\nProceed?", "Delete", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                    {
                        vw_SR_tran dg = grid.SelectedItem as vw_SR_tran;
                        // PropGetSet.checkDelete decides by the row's stock_tran_id; when it
                        // returns false, both lists stay as they were.
                        if (!PropGetSet.checkDelete(dg.stock_tran_id))
                        {
                            MessageBox.Show("Can't delete this record item has been sold for this");
                            return;
                        }
                        // Removes the line from both lists by id; either copy may be absent, and
                        // then only the other one is removed.
                        vw_SR_tran vw = vw_SR.FirstOrDefault(r => r.id == dg.id);
                        if (vw != null)
                        {
                            vw_SR.Remove(vw);
                        }
                        SR_tran_tbl tblsale = SR.FirstOrDefault(r => r.id == dg.id);
                        if (tblsale != null)
                        {
                            SR.Remove(tblsale);
                        }
                        // Rebinds the grid, then recalculates the totals from the reduced lists.
                        LoadStock();
                        calculate();
                        // If the deleted line is the one loaded in the stock entry fields, those
                        // fields are cleared so they do not edit a row that no longer exists.
                        if (txtitemstockid.Text == dg.id.ToString()) clearStockpage();
                    }
                }
            }
        }

        /// <summary>
        /// Empties both line lists and unbinds the grid, so a new screen starts with no leftover
        /// lines.
        /// </summary>
        public void deleteUnsavedTran()
        {
            SR.Clear();
            vw_SR.Clear();
            grdstockdetail.ItemsSource = null;
        }

        public void loadgridItemAndStock()
        {
            // Hooks Loaded so focus can move to the reference number field once the control is
            // displayed.
            this.Loaded += UCSRTran_Loaded;
            loadGridStock();
            loadTaxes(1);
        }

        void UCSRTran_Loaded(object sender, RoutedEventArgs e)
        {
            txt_ref_no.Focus();
        }
        #endregion

        /// <summary>
        /// Mode 1 fills "on" with tax rows of status 1 and leaves the particular box empty and
        /// free-typed. Mode 2 fills "on" with status 2 rows and particular with status 3 rows, and
        /// locks particular to that list. Any other value changes nothing; txt_tax records which
        /// mode was loaded.
        /// </summary>
        public void loadTaxes(int tax)
        {
            if (tax == 1)
            {
                txt_tax.Text = "1";
                IQueryable<sales_add_taxes_tbl> sales_add_taxes_tbl = vm.sales_add_taxes_tbl
                    .Where(r => r.status == 1);

                cmb_on.ItemsSource = sales_add_taxes_tbl.ToList();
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
                IQueryable<sales_add_taxes_tbl> sales_add_taxes_TBL_1 = vm.sales_add_taxes_tbl
                    .Where(r => r.status == 2);

                cmb_on.ItemsSource = sales_add_taxes_TBL_1.ToList();
                cmb_on.DisplayMemberPath = "name";
                cmb_on.SelectedValuePath = "id";

                IQueryable<sales_add_taxes_tbl> sales_add_taxes_TBL_2 = vm.sales_add_taxes_tbl
                    .Where(r => r.status == 3);

                cmb_perticular.ItemsSource = sales_add_taxes_TBL_2.ToList();
                cmb_perticular.DisplayMemberPath = "name";
                cmb_perticular.SelectedValuePath = "id";
                cmb_perticular.IsEditable = false;
                cmb_on.SelectedIndex = 0;
                cmb_plusminus.SelectedIndex = 0;
            }
          
        }
    }
}
