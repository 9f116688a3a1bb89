/*
 * Provides a WPF control for entering a purchase transaction, backed by in-memory purchase lists
 * and an entity context. The constructor clears those lists, sets up the stock grid and charge
 * dropdowns, loads accounts, godowns and the voucher number, and wires key handlers. It also
 * applies the stored include-tax setting and opens an existing record through view() when
 * PropGetSet holds a non-zero purchase id. Pressing Delete on the stock grid removes the row from
 * both lists after confirmation and the sold check, then calls LoadStock and calculate. loadTaxes
 * switches the charge dropdowns between two modes selected by status values.
 */
using log4net;
using Sendsms;
using Syncfusion.UI.Xaml.Grid;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;
using GalnoTix.model;
using System.Windows.Threading;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCPurchaseTran.xaml
    /// </summary>
    public partial class UCPurchaseTran : UserControl
    {
        #region varibale

        private string original_rate = string.Empty;
        /// <summary>
        /// Control names for the stock fields in base rate, rate, uid order, matching the first
        /// three entries of labelnameStock.
        /// </summary>
        private string[,] txtnameStock = { { "txtbaserateStock", "txtrateStock", "txtuidStock" } };
        private string[] cmbtablenameStock = { "item_detail" };
        /// <summary>
        /// A two-row table: the first row gives a control kind for each of four stock fields, and
        /// the second row repeats "stockitemcombobox" for each of them.
        /// </summary>
        private string[,] controllertypeStock = { { "textbox", "textbox", "textbox" ,"combobox"},{ "stockitemcombobox", "stockitemcombobox", "stockitemcombobox", "stockitemcombobox" } };
        private string[] labelnameStock = { "txtstocklabelbaserate", "txtstocklabelrate", "txtstocklabeluid", "txtstocklabelitemname" };
        private TextBox[] txtStock;
        private SfMultiColumnDropDownControl[] cboxStock;
        private DatePicker[] dpStock;
        private int countTxtStockController = 0;
        private int countCmbStockController = 0;
        private int countDateStockController = 0;

        private int rateboxnumber = 0;
        private int uidboxnumber = 0;
        private int itemnameboxnumber = 0;
        private int baserateboxnumber = 0;
        private bool flag_reloadpage_stock;
        private List<GalnoTix.model.vw_purchase_taxes_tran_tbl> perticular_tran_list = new List<GalnoTix.model.vw_purchase_taxes_tran_tbl>();
        private List<GalnoTix.model.vw_purchase_taxes_tran_tbl> perticular_tran_list1 = new List<GalnoTix.model.vw_purchase_taxes_tran_tbl>();

        private GalnoTix.model.purchase_Additional_info_tbl purchase_additional_info = new GalnoTix.model.purchase_Additional_info_tbl();
       
        /// <summary>
        /// vw_purchase and purchase are kept in step by id; the Delete handler removes the matching
        /// id from both.
        /// </summary>
        public List<GalnoTix.model.vw_purchase_tran> vw_purchase = new List<GalnoTix.model.vw_purchase_tran>();
        public List<GalnoTix.purchase_tran_tbl> purchase = new List<GalnoTix.purchase_tran_tbl>();
        public List<long> PO_ids = new List<long>();
        public List<long> QC_ids = new List<long>();
        public List<long> DC_ids = new List<long>();
        /// <summary>
        /// This context is replaced by a new one in loadAccountandGodown, so queries made after
        /// that call use the new instance.
        /// </summary>
        private GalnoTix.KDEDBContext vm = new GalnoTix.KDEDBContext(PropGetSet.Server);
        private readonly BackgroundWorker worker = new BackgroundWorker();

        #endregion varibale

        public UCPurchaseTran()
        {
            InitializeComponent();
            // These calls need the controls built by InitializeComponent. loadTaxes runs on the
            // first context, before loadAccountandGodown replaces vm.
            deleteUnsavedTran();
            loadgridItemAndStock();
            loadAccountandGodown();
            datagrid_perticular_1.PreviewKeyDown += Datagrid_perticular_1_PreviewKeyDown;
            datagrid_perticular.PreviewKeyDown += Datagrid_perticular_PreviewKeyDown;

            // The setting row with id 1 drives the checkbox; if that row is absent, the checkbox
            // keeps its XAML state.
            var include_tax = vm.include_tax_setting.FirstOrDefault(r => r.id == 1);
            if (include_tax != null)
            {
                chkIncludeVat.IsChecked = include_tax.include;
            }
            // A zero id means a new entry, so view() is skipped.
            if (PropGetSet.Purchase_tran_main_id != 0)
            {
                view();
            }
            // DoWork is only attached here; the worker is not started in this control's shown
            // code.
            worker.DoWork += worker_DoWork;
        }

        private void loadAccountandGodown()
        {
            vm = new GalnoTix.KDEDBContext(PropGetSet.Server);
            // The displayed transaction number comes from the first counter row whose status is 1.
            var maxVoucherNumber = vm.transaction_number_tbl.FirstOrDefault(r => r.status == 1);

            txt_tr_no.Text = Convert.ToString(maxVoucherNumber.purchase_tran_no);

            List<GalnoTix.model.vw_ac_account_master> accounts = null;
            // The checkbox widens the list from suppliers only (Is_cust_supp_other == "supplier")
            // to every account.
            if (chkAllAccount.IsChecked == true)
            {
                accounts = vm.vw_ac_account_master.ToList();
                cmb_account.ItemsSource = accounts;
            }
            else
            {
                accounts = vm.vw_ac_account_master.Where(r => r.Is_cust_supp_other == "supplier").ToList();
                cmb_account.ItemsSource = accounts;
            }

            cmb_account.ItemsSource = accounts;
            cmb_account.DisplayMemberPath = "Name";
            cmb_account.SelectedValuePath = "id";

            // The account-number dropdown shares the same list object, showing ac_supp_cust_id
            // instead of Name.
            cmb_account_no.ItemsSource = accounts;
            cmb_account_no.DisplayMemberPath = "ac_supp_cust_id";
            cmb_account_no.SelectedValue = "id";

            cmb_godown.ItemsSource = vm.godown_master_tbl.ToList();
            cmb_godown.DisplayMemberPath = "name";
            cmb_godown.SelectedValuePath = "id";
            cmb_godown.SelectedIndex = 0;
            txt_tran_date.SelectedDate = DateTime.Now;

            // Removing the handler before adding it keeps repeated calls from attaching it twice.
            grdstockdetail.PreviewKeyDown -= Grdstockdetail_PreviewKeyDown;
            grdstockdetail.PreviewKeyDown += Grdstockdetail_PreviewKeyDown;

            borderTaxes.Visibility = System.Windows.Visibility.Hidden;
        }

        private void Grdstockdetail_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var d = sender as DataGrid;
            // SelectedIndex is -1 when nothing is selected. The row container can be null when it
            // has not been generated, and the handler then does nothing.
            if (d != null && d.SelectedIndex != -1)
            {
                var row = (DataGridRow)d.ItemContainerGenerator.ContainerFromIndex(d.SelectedIndex);
                if (row == null)
                {
                    return;
                }
                // Delete is acted on only outside edit mode, so pressing Delete while editing a
                // cell still changes the cell text.
                if (e.Key == Key.Delete && !row.IsEditing)
                {
                    // The dialog defaults to No, so pressing Enter on it keeps the row.
                    if (MessageBox.Show("About to delete the current row." + "\n\n" + "Proceed?", "Delete", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                    {
                        var m = d.SelectedItem as vw_purchase_tran;

                        // If checkDelete returns false for the row's stock transaction, the
                        // handler stops before either list is touched.
                        if (!PropGetSet.checkDelete(m.stock_tran_id))
                        {
                            MessageBox.Show("Can't delete this record item has been sold for this");
                            return;
                        }
                        // Each list is searched separately by id, and a missing entry in one list
                        // does not stop removal from the other.
                        var d0 = vw_purchase.FirstOrDefault(r => r.id == m.id);
                        if (d0 != null)
                        {
                            vw_purchase.Remove(d0);
                        }

                        var d1 = purchase.FirstOrDefault(r => r.id == m.id);
                        if (d1 != null)
                        {
                            purchase.Remove(d1);
                        }
                        LoadStock();
                        calculate();
                        // The stock entry form is cleared only when it holds the deleted item,
                        // compared through its id text.
                        if (txtitemstockid.Text == m.id.ToString()) clearStockpage();
                    }
                }
            }
        }

        public void deleteUnsavedTran()
        {
            purchase.Clear();
            vw_purchase.Clear();
            // Setting ItemsSource to null detaches the grid from the cleared list.
            grdstockdetail.ItemsSource = null;
        }

        public void loadgridItemAndStock()
        {
            // The Loaded subscription gives focus to the reference number box once the control is
            // shown.
            Loaded += UCPurchaseTran_Loaded;
            loadGridStock();
            loadTaxes(1);
        }

        private void UCPurchaseTran_Loaded(object sender, RoutedEventArgs e)
        {
            txt_ref_no.Focus();
        }
        /// <summary>
        /// Mode 1 puts status-1 charges in cmb_on and leaves the particular box empty for free
        /// text. Mode 2 puts status-2 charges in cmb_on and status-3 options in a non-editable
        /// cmb_perticular. Any other value changes nothing, and txt_tax records the chosen mode.
        /// </summary>
        public void loadTaxes(int tax)
        {
            if (tax == 1)
            {
                txt_tax.Text = "1";
                var q = vm.purchase_add_taxes_tbl.Where(r => r.status == 1);
                cmb_on.ItemsSource = q.ToList();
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
                var q = vm.purchase_add_taxes_tbl.Where(r => r.status == 2);
                cmb_on.ItemsSource = q.ToList();
                cmb_on.DisplayMemberPath = "name";
                cmb_on.SelectedValuePath = "id";
                var q1 = vm.purchase_add_taxes_tbl.Where(r => r.status == 3);
                cmb_perticular.ItemsSource = q1.ToList();
                cmb_perticular.DisplayMemberPath = "name";
                cmb_perticular.SelectedValuePath = "id";
                cmb_perticular.IsEditable = false;
                cmb_on.SelectedIndex = 0;
                cmb_plusminus.SelectedIndex = 0;
            }
        }
    }
}
