/*
 * Sets up and runs a WPF form for entering sales order lines, with account, godown, tax and
 * stock-line selectors. The constructor first empties the in-memory line lists, then loads the tax
 * pickers, the account and godown combos and the next reference number. It then wires key
 * handlers, applies the include-tax setting, registers the background worker and calls view(). The
 * lines are held in two parallel lists, SO and vw_SO, matched by id. Deleting a grid row removes
 * the matching entry from each list, then refreshes stock and totals.
 */
using System;
using log4net;
using GalnoTix.model;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;
using System.Data.Entity;
using Syncfusion.UI.Xaml.Grid;
using System.Linq.Expressions;
using Syncfusion.UI.Xaml.Grid.Converter;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCSOTran.xaml
    /// </summary>
    public partial class UCSOTran : UserControl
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
        private int rateboxnumber;
        private int uidboxnumber;
        private int itemnameboxnumber;
        private int baserateboxnumber;
        private bool flag_reloadpage_stock;
        List<vw_purchase_taxes_tran_tbl> perticular_tran_list = new List<vw_purchase_taxes_tran_tbl>();
        List<vw_purchase_taxes_tran_tbl> perticular_tran_list1 = new List<vw_purchase_taxes_tran_tbl>();
        SO_Additional_info_tbl SO_additional_info = new SO_Additional_info_tbl();
        /// <summary>
        /// Paired with SO by id: the delete handler removes the entry with the same id from each
        /// list, skipping a list that lacks it.
        /// </summary>
        public List<vw_SO_tran> vw_SO = new List<vw_SO_tran>();
        public List<SO_tran_tbl> SO = new List<SO_tran_tbl>();
        BackgroundWorker worker = new BackgroundWorker();
        /// <summary>
        /// Replaced by a fresh context in loadAccountandGodown, so loadTaxes(1) in the constructor
        /// queries this first instance and later queries use the new one.
        /// </summary>
        KDEDBContext vm = new KDEDBContext(PropGetSet.Server);
        public UCSOTran()
        {
            InitializeComponent();
            
            // Runs before any loading so the form starts with empty line lists and an unbound
            // detail grid.
            deleteUnsavedTran();
            loadgridItemAndStock();            
            loadAccountandGodown();
            txt_ref_no.Text = getMax();
            datagrid_perticular_1.PreviewKeyDown += Datagrid_perticular_1_PreviewKeyDown;
            datagrid_perticular.PreviewKeyDown += Datagrid_perticular_PreviewKeyDown;
            // Only the setting row with id 7 controls the include-VAT checkbox; if that row is
            // absent the checkbox keeps its markup state.
            include_tax_setting itax = vm.include_tax_setting.FirstOrDefault(r => r.id == 7);
            if (itax != null)
            {
                chkIncludeVat.IsChecked = itax.include;
            }
            worker.DoWork += worker_DoWork;
            view();
        }
        private string getMax()
        {
            return PropGetSet.GetMax("so", 0);
        }
        
        #region LoadData
        private void loadAccountandGodown()
        {
            
            vm = new KDEDBContext(PropGetSet.Server);
            // Requires a transaction_number_tbl row with status 1; its SO_tran_no becomes the
            // displayed transaction number.
            transaction_number_tbl t_n = vm.transaction_number_tbl.FirstOrDefault(r => r.status == 1);
            txt_tr_no.Text = Convert.ToString(t_n.SO_tran_no);
            List<vw_ac_account_master> c = null;
            // When chkAllAccount is ticked every account is listed, otherwise only rows whose
            // Is_cust_supp_other equals "customer".
            if (chkAllAccount.IsChecked == true)
            {
                c = vm.vw_ac_account_master.ToList();
                cmb_account.ItemsSource = c;
            }
            else
            {
                c = vm.vw_ac_account_master.Where(r => r.Is_cust_supp_other == "customer").ToList();
                cmb_account.ItemsSource = c;
            }
            cmb_account.DisplayMemberPath = "Name";
            cmb_account.SelectedValuePath = "id";
            //account master
            cmb_account_no.ItemsSource = c;
            cmb_account_no.DisplayMemberPath = "ac_supp_cust_id";
            cmb_account_no.SelectedValue = "id";
            // godown master
            cmb_godown.ItemsSource = vm.godown_master_tbl.ToList();
            cmb_godown.DisplayMemberPath = "name";
            cmb_godown.SelectedValuePath = "id";
            // Preselects the first godown so a location is set by default.
            cmb_godown.SelectedIndex = 0;
            LoadSalesMan();

            txt_tran_date.SelectedDate = DateTime.Now;
            // Unsubscribing before subscribing keeps a single Delete handler on the grid even if
            // this method runs more than once.
            grdstockdetail.PreviewKeyDown -= Grdstockdetail_PreviewKeyDown;
            grdstockdetail.PreviewKeyDown += Grdstockdetail_PreviewKeyDown;

            borderTaxes.Visibility = Visibility.Hidden;
        }
        private void Grdstockdetail_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var grid = sender as DataGrid;
            // SelectedIndex is -1 when no row is selected, so the key is ignored then.
            if (grid != null && grid.SelectedIndex != -1)
            {
                var rowIndex = grid.SelectedIndex;
                var row = (DataGridRow)grid.ItemContainerGenerator.ContainerFromIndex(rowIndex);
                // A null row means no container is generated for it; Delete only removes a line
                // when the row is not being edited, so cell edits keep normal Delete behaviour.
                if (e.Key == Key.Delete && (row == null || !row.IsEditing))
                {
                    if (MessageBox.Show("About to delete the current row." +
                        "\n\nProceed?", "Delete",
                        MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No)
                        == MessageBoxResult.Yes)
                    {
                        vw_SO_tran q = grid.SelectedItem as vw_SO_tran;
                        vw_SO_tran vw = vw_SO.FirstOrDefault(r => r.id == q.id);
                        if (vw != null) vw_SO.Remove(vw);
                        SO_tran_tbl s = SO.FirstOrDefault(r => r.id == q.id);
                        if (s != null) SO.Remove(s);
                        LoadStock();
                        calculate();
                        // If the removed line is the one currently loaded in the stock entry
                        // fields, those fields are cleared so they no longer point at a deleted
                        // id.
                        if (txtitemstockid.Text == q.id.ToString()) clearStockpage();
                    }
                }
            }
        }
        
        public void deleteUnsavedTran()
        {
            SO.Clear();
            vw_SO.Clear();
            grdstockdetail.ItemsSource = null;
        }
        #endregion

        #region grid data
        public void loadgridItemAndStock()
        {           
            // Focus is set in the Loaded handler, once the control is in the visual tree, rather
            // than during construction.
            this.Loaded += UCSOTran_Loaded;
            loadGridStock();
            loadTaxes(1);
        }

        void UCSOTran_Loaded(object sender, RoutedEventArgs e)
        {            
            txt_ref_no.Focus();
        }


        #endregion
        /// <summary>
        /// Mode 1 lists status-1 taxes and leaves cmb_perticular empty and free-typed; mode 2 lists
        /// status-2 taxes and fills cmb_perticular with status-3 rows as a fixed choice. Any other
        /// value changes nothing, and txt_tax records the chosen mode.
        /// </summary>
        public void loadTaxes(int tax)
        {
            if (tax == 1)
            {
                txt_tax.Text = "1";
                IQueryable<sales_add_taxes_tbl> s = vm.sales_add_taxes_tbl.Where(r => r.status == 1);
                cmb_on.ItemsSource = s.ToList();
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
                IQueryable<sales_add_taxes_tbl> s = vm.sales_add_taxes_tbl.Where(r => r.status == 2);
                cmb_on.ItemsSource = s.ToList();
                cmb_on.DisplayMemberPath = "name";
                cmb_on.SelectedValuePath = "id";
                IQueryable<sales_add_taxes_tbl> s1 = vm.sales_add_taxes_tbl.Where(r => r.status == 3);
                cmb_perticular.ItemsSource = s1.ToList();
                cmb_perticular.DisplayMemberPath = "name";
                cmb_perticular.SelectedValuePath = "id";
                cmb_perticular.IsEditable = false;
           
                cmb_on.SelectedIndex = 0;
                cmb_plusminus.SelectedIndex = 0;
            }
        }
    }
}
