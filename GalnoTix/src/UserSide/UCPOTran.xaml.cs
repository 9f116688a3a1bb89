/*
 * A WPF user control for entering a purchase order: it keeps the order's item rows in memory,
 * lists supplier accounts and godowns, and sets up the additional-tax entry. The constructor first
 * empties the row lists and detaches the stock grid. It then loads the stock grid and the mode 1
 * taxes, the accounts and godowns, the key handlers and the VAT checkbox, and finally calls
 * view(). Two lists hold the rows: vw_PO for display and PO for saving. They are matched by id, so
 * deleting a row removes it from both and then calls LoadStock and calculate.
 */
using Syncfusion.UI.Xaml.Grid;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace GalnoTix.UserSide
{
    public partial class UCPOTran : UserControl
    {
        string original_rate = string.Empty;

        string[,] txtnameStock;
        string[] cmbtablenameStock;
        string[,] controllertypeStock;
        string[] labelnameStock;
        TextBox[] txtStock = null;
        SfMultiColumnDropDownControl[] cboxStock = null;
        DatePicker[] dpStock = null;

        int countTxtStockController;
        int countCmbStockController;
        int countDateStockController;

        int rateboxnumber;
        int uidboxnumber;
        int itemnameboxnumber;
        int baserateboxnumber;
        bool flag_reloadpage_stock;

        List<GalnoTix.model.vw_purchase_taxes_tran_tbl> perticular_tran_list = new List<GalnoTix.model.vw_purchase_taxes_tran_tbl>();
        List<GalnoTix.model.vw_purchase_taxes_tran_tbl> perticular_tran_list1 = new List<GalnoTix.model.vw_purchase_taxes_tran_tbl>();
        PO_Additional_info_tbl PO_additional_info = new PO_Additional_info_tbl();
        /// <summary>
        /// Rows are matched to PO entries by id; a change to one list needs the same change to the
        /// other.
        /// </summary>
        public List<GalnoTix.model.vw_PO_tran> vw_PO = new List<GalnoTix.model.vw_PO_tran>();
        public List<PO_tran_tbl> PO = new List<PO_tran_tbl>();

        /// <summary>
        /// Shared database context, replaced by loadAccountandGodown, so later queries go through
        /// the newer instance.
        /// </summary>
        KDEDBContext vm = new KDEDBContext(PropGetSet.Server);

        public UCPOTran()
        {
            InitializeComponent();
            deleteUnsavedTran();
            loadgridItemAndStock();
            loadAccountandGodown();
            datagrid_perticular_1.PreviewKeyDown += Datagrid_perticular_1_PreviewKeyDown;
            datagrid_perticular.PreviewKeyDown += Datagrid_perticular_PreviewKeyDown;
            // Setting row id 2 drives the VAT checkbox; if the row is absent, the checkbox keeps
            // its markup default.
            var setting = vm.include_tax_setting.FirstOrDefault(r => r.id == 2);

            if (setting != null)
            {
                chkIncludeVat.IsChecked = setting.include;
            }
            view();
        }

        private void loadAccountandGodown()
        {
            vm = new KDEDBContext(PropGetSet.Server);
            // The next PO number shown comes from the first transaction_number_tbl row with status
            // 1.
            var pre = vm.transaction_number_tbl.FirstOrDefault(r => r.status == 1);

            txt_tr_no.Text = Convert.ToString(pre.PO_tran_no);

            cmb_account.ItemsSource = vm.vw_ac_account_master.Where(r => r.Is_cust_supp_other == "supplier").ToList();
            cmb_account.DisplayMemberPath = "Name";
            cmb_account.SelectedValuePath = "id";
            cmb_account_no.ItemsSource = vm.vw_ac_account_master.Where(r => r.Is_cust_supp_other == "supplier").ToList();
            cmb_account_no.DisplayMemberPath = "ac_supp_cust_id";
            cmb_account_no.SelectedValue = ("id");

            cmb_godown.ItemsSource = vm.godown_master_tbl.ToList();
            cmb_godown.DisplayMemberPath = "name";
            cmb_godown.SelectedValuePath = "id";
            cmb_godown.SelectedIndex = 0;

            txt_tran_date.SelectedDate = DateTime.Now;

            // Removing before adding keeps a repeated call from attaching the handler twice, which
            // would prompt twice per Delete.
            grdstockdetail.PreviewKeyDown -= Grdstockdetail_PreviewKeyDown;
            grdstockdetail.PreviewKeyDown += Grdstockdetail_PreviewKeyDown;

            borderTaxes.Visibility = Visibility.Hidden;
        }

        private void Grdstockdetail_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            DataGrid datagrid = sender as DataGrid;

            // SelectedIndex -1 means no row is selected, so the key is ignored.
            if (datagrid != null && datagrid.SelectedIndex != -1)
            {
                // Row can be null when the selected row is scrolled out of view and not realized;
                // such a row cannot be in edit mode.
                DataGridRow row = (DataGridRow)datagrid.ItemContainerGenerator.ContainerFromIndex(datagrid.SelectedIndex);
                // Delete removes a row only when the row is not being edited, so the key still
                // deletes text inside a cell.
                if (e.Key == System.Windows.Input.Key.Delete && (row == null || !row.IsEditing))
                {
                    // The dialog defaults to No, so pressing Enter by mistake keeps the row.
                    if (MessageBox.Show("About to delete the current row.\n\nProceed?", "Delete", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                    {
                        var selectedItem = datagrid.SelectedItem as GalnoTix.model.vw_PO_tran;
                        {
                            // Each list is searched by id on its own, so a row missing from one
                            // list is still removed from the other.
                            var x = vw_PO.FirstOrDefault(r => r.id == selectedItem.id);
                            if (x != null)
                            {
                                vw_PO.Remove(x);
                            }

                            var y = PO.FirstOrDefault(r => r.id == selectedItem.id);
                            if (y != null)
                            {
                                PO.Remove(y);
                            }
                        }

                        // Stock and totals are rebuilt only after both removals, so they no longer
                        // count the deleted row.
                        LoadStock();
                        calculate();
                        // The stock form is cleared only when it shows the deleted row, found by
                        // comparing its id as text.
                        if (txtitemstockid.Text == selectedItem.id.ToString()) clearStockpage();
                    }
                }
            }
        }

        public void deleteUnsavedTran()
        {
            PO.Clear();
            vw_PO.Clear();
            // Nulling the source detaches the grid from the lists just cleared.
            grdstockdetail.ItemsSource = null;
        }

        public void loadgridItemAndStock()
        {
            // Focus is set once the control is loaded, since focusing during construction has no
            // visual tree to act on.
            Loaded += UCPOTran_Loaded;
            loadGridStock();
            loadTaxes(1);
        }

        private void UCPOTran_Loaded(object sender, RoutedEventArgs e)
        {
            txt_ref_no.Focus();
        }

        /// <summary>
        /// Mode 1 lists status 1 taxes and leaves the particular as free text. Mode 2 lists status
        /// 2 taxes, with status 3 rows as fixed particulars. txt_tax records the mode, and any
        /// other value changes nothing.
        /// </summary>
        public void loadTaxes(int tax)
        {
            if (tax == 1)
            {
                txt_tax.Text = "1";
                cmb_on.ItemsSource = vm.purchase_add_taxes_tbl.Where(r => r.status == 1).ToList();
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
                cmb_on.ItemsSource = vm.purchase_add_taxes_tbl.Where(r => r.status == 2).ToList();
                cmb_on.DisplayMemberPath = "name";
                cmb_on.SelectedValuePath = "id";
                cmb_perticular.ItemsSource = vm.purchase_add_taxes_tbl.Where(r => r.status == 3).ToList();
                cmb_perticular.DisplayMemberPath = "name";
                cmb_perticular.SelectedValuePath = "id";
                cmb_perticular.IsEditable = false;
                cmb_on.SelectedIndex = 0;
                cmb_plusminus.SelectedIndex = 0;
            }
        }
    }
}
