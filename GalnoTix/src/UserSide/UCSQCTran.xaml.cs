/*
 * A WPF form for entering a stock transaction, kept in memory as two lists (vw_SQC and SQC) until
 * it is saved. The constructor clears any pending rows, sets up the stock grid and tax pickers,
 * loads accounts, godowns and salesmen from the database context, then fills the reference number
 * and wires up key handlers. A setting row then decides the default for the include-VAT checkbox.
 * Deleting a grid row removes the entry with the same id from both lists, then reloads the stock
 * view and recalculates the totals.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity.Validation;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;
using Syncfusion.UI.Xaml.Grid;

namespace GalnoTix.UserSide
{
    public partial class UCSQCTran : UserControl
    {
        string original_rate = "";
        /// <summary>
        /// The constructor attaches the DoWork handler to this worker.
        /// </summary>
        private readonly BackgroundWorker worker = new BackgroundWorker();

        #region Variables
        /// <summary>
        /// Replaced by a new context in loadAccountandGodown, so every query made after that uses
        /// the new instance.
        /// </summary>
        private KDEDBContext vm = new KDEDBContext(PropGetSet.Server);
        List<model.vw_purchase_taxes_tran_tbl> perticular_tran_list = new List<model.vw_purchase_taxes_tran_tbl>();
        List<model.vw_purchase_taxes_tran_tbl> perticular_tran_list1 = new List<model.vw_purchase_taxes_tran_tbl>();
        SQC_Additional_info_tbl SQC_additional_info = new SQC_Additional_info_tbl();
        /// <summary>
        /// The view rows and the table rows are kept in parallel and matched by id when a row is
        /// deleted.
        /// </summary>
        public List<vw_SQC_tran> vw_SQC = new List<vw_SQC_tran>();
        public List<SQC_tran_tbl> SQC = new List<SQC_tran_tbl>();
        string[,] txtnameStock;
        string[] cmbtablenameStock;
        string[,] controllertypeStock;
        string[] labelnameStock;
        TextBox[] txtStock;
        SfMultiColumnDropDownControl[] cboxStock;
        DatePicker[] dpStock;
        public int countTxtStockController = 0;
        int countCmbStockController = 0;
        int countDateStockController = 0;
        int rateboxnumber = 0;
        int uidboxnumber = 0;
        int itemnameboxnumber = 0;
        int baserateboxnumber = 0;
        bool flag_reloadpage_stock = false;
        #endregion

        #region Initialization
        /// <summary>
        /// InitializeComponent must run first because every later step reads or sets named
        /// controls. loadTaxes queries the first context, before loadAccountandGodown swaps it out.
        /// </summary>
        public UCSQCTran()
        {
            InitializeComponent();
            deleteUnsavedTran();
            loadgridItemAndStock();
            loadAccountandGodown();
            txt_ref_no.Text = getMax();
            this.datagrid_perticular_1.PreviewKeyDown += new KeyEventHandler(Datagrid_perticular_1_PreviewKeyDown);
            this.datagrid_perticular.PreviewKeyDown += new KeyEventHandler(Datagrid_perticular_PreviewKeyDown);
            // The setting row with id 8 sets the checkbox. If that row is missing, the checkbox
            // keeps its XAML default.
            model.include_tax_setting i = vm.include_tax_setting.FirstOrDefault(r => r.id == 8);
            if (i != null)
            {
                chkIncludeVat.IsChecked = i.include;
            }
            worker.DoWork += worker_DoWork;
            view();
        }

        private string getMax()
        {
            return PropGetSet.GetMax("sqc", 0);
        }

        private void loadAccountandGodown()
        {
            vm = new KDEDBContext(PropGetSet.Server);
            // The first row with status 1 supplies the transaction number that is shown.
            var no = vm.transaction_number_tbl.FirstOrDefault(r => r.status == 1);
            txt_tr_no.Text = Convert.ToString(no.SQC_tran_no);
            IEnumerable<model.vw_ac_account_master> aCC = null;
            // When checked, every account is listed. Otherwise only rows marked "customer" are
            // listed. The same list feeds both the name picker and the account-number picker.
            if (chkAllAccount.IsChecked == true)
            {
                aCC = vm.vw_ac_account_master.ToList();
                cmb_account.ItemsSource = aCC;
            }
            else
            {
                aCC = vm.vw_ac_account_master.Where(r => r.Is_cust_supp_other == "customer").ToList();
                cmb_account.ItemsSource = aCC;
            }
            cmb_account.DisplayMemberPath = "Name";
            cmb_account.SelectedValuePath = "id";
            cmb_account_no.ItemsSource = aCC;
            cmb_account_no.DisplayMemberPath = "ac_supp_cust_id";
            cmb_account_no.SelectedValue = "id";
            cmb_godown.ItemsSource = vm.godown_master_tbl.ToList();
            cmb_godown.DisplayMemberPath = "name";
            cmb_godown.SelectedValuePath = "id";
            cmb_godown.SelectedIndex = 0;
            LoadSalesMan();
            txt_tran_date.SelectedDate = DateTime.Now;
            // Removing the handler before adding it keeps the subscription single when this method
            // runs again. Delegate equality compares the target and the method, so a new delegate
            // instance still matches.
            grdstockdetail.PreviewKeyDown -= new KeyEventHandler(Grdstockdetail_PreviewKeyDown);
            grdstockdetail.PreviewKeyDown += new KeyEventHandler(Grdstockdetail_PreviewKeyDown);
            borderTaxes.Visibility = Visibility.Hidden;
        }
        #endregion

        /// <summary>
        /// Deletes only when a row is selected, the row is not in edit mode and the user confirms;
        /// the dialog defaults to No. After the removal, LoadStock and calculate refresh the grid
        /// and the totals. If the edit panel is showing the deleted item, that panel is cleared.
        /// </summary>
        private void Grdstockdetail_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var grid = sender as DataGrid;
            if (grid != null && grid.SelectedIndex != -1)
            {
                // ContainerFromIndex can return null for a row that is not generated, and a null
                // row is treated as not editing.
                var row = (DataGridRow)grid.ItemContainerGenerator.ContainerFromIndex(grid.SelectedIndex);
                if (e.Key == Key.Delete && (row == null || !row.IsEditing) && MessageBox.Show("About to delete the current row.\n\nProceed?", "Delete", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                {
                    var item = grid.SelectedItem as vw_SQC_tran;
                    var viewRow = vw_SQC.FirstOrDefault(r => r.id == item.id);
                    if (viewRow != null)
                    {
                        vw_SQC.Remove(viewRow);
                    }
                    var tranRow = SQC.FirstOrDefault(r => r.id == item.id);
                    if (tranRow != null)
                    {
                        SQC.Remove(tranRow);
                    }
                    LoadStock();
                    calculate();
                    if (txtitemstockid.Text == item.id.ToString()) clearStockpage();
                }
            }
        }

        /// <summary>
        /// Empties both pending lists and detaches the grid, so no stale rows show.
        /// </summary>
        public void deleteUnsavedTran()
        {
            SQC.Clear();
            vw_SQC.Clear();
            grdstockdetail.ItemsSource = null;
        }

        #region Controller for stock
        public void loadgridItemAndStock()
        {
            // Focus is deferred until the control is loaded into the visual tree.
            this.Loaded += new RoutedEventHandler(UCSQCTran_Loaded);
            loadGridStock();
            loadTaxes(1);
        }

        private void UCSQCTran_Loaded(object sender, RoutedEventArgs e)
        {
            txt_ref_no.Focus();
        }

        #region Taxes event start
        /// <summary>
        /// Mode 1 lists status-1 entries in cmb_on and leaves the particular field as editable free
        /// text. Mode 2 lists status-2 entries and restricts the particular field to status-3
        /// entries. Any other value changes nothing. txt_tax records the chosen mode.
        /// </summary>
        public void loadTaxes(int tax)
        {
            if (tax == 1)
            {
                txt_tax.Text = "1";
                cmb_on.ItemsSource = vm.sales_add_taxes_tbl.Where(r => r.status == 1).ToList();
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
        #endregion
        #endregion
    }
}
