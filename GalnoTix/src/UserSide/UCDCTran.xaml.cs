/*
 * A WPF user control for entering a stock transaction against a supplier account, a godown and a
 * date, with a grid of item lines and a panel of added or deducted taxes. The constructor clears
 * any pending lines, loads the stock grid and the status-1 tax lists, fills the account and godown
 * pickers, and sets the include-tax checkbox from setting row 4. When PropGetSet.DC_tran_main_id
 * is nonzero, view() is also called. Item lines are kept twice, as view rows in vw_DC and table
 * rows in DC, matched by id. Deleting a line removes it from both lists before LoadStock and
 * calculate run.
 */
using GalnoTix.model;
using Syncfusion.UI.Xaml.Grid;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GalnoTix.UserSide {
    /// <summary>
    /// Interaction logic for UCDCTran.xaml
    /// </summary>
    public partial class UCDCTran : UserControl {
        private string original_rate = string.Empty;
        private List<vw_purchase_taxes_tran_tbl> perticular_tran_list = new List<vw_purchase_taxes_tran_tbl>();
        private List<vw_purchase_taxes_tran_tbl> perticular_tran_list1 = new List<vw_purchase_taxes_tran_tbl>();
        DC_Additional_info_tbl DC_additional_info = new DC_Additional_info_tbl();
        private string[,] txtnameStock, controllertypeStock;
        private string[] cmbtablenameStock, labelnameStock;

        private TextBox[] txtStock;
        private SfMultiColumnDropDownControl[] cboxStock;
        private DatePicker[] dpStock;
        private int countTxtStockController, countCmbStockController, countDateStockController;


        /// <summary>
        /// View rows for the grid; the Delete handler finds these by id, the same id it uses for
        /// the matching DC entries.
        /// </summary>
        public List<vw_DC_tran> vw_DC = new List<vw_DC_tran>();
        public List<DC_tran_tbl> DC = new List<model.DC_tran_tbl>();
        public List<long> PO_ids = new List<long>();
        /// <summary>
        /// Created here, then replaced in loadAccountandGodown, so the include-tax lookup in the
        /// constructor runs on the second context.
        /// </summary>
        KDEDBContext vm = new KDEDBContext(PropGetSet.Server);

        int rateboxnumber, uidboxnumber, itemnameboxnumber, baserateboxnumber;
        private bool flag_reloadpage_stock;

        public UCDCTran() {
            InitializeComponent();
            // Called first so the control starts with both line lists and the grid source empty.
            deleteUnsavedTran();
            loadgridItemAndStock();
            loadAccountandGodown();
            datagrid_perticular_1.PreviewKeyDown += Datagrid_perticular_1_PreviewKeyDown;
            datagrid_perticular.PreviewKeyDown += Datagrid_perticular_PreviewKeyDown;

            // If no setting row with id 4 exists, the checkbox keeps its XAML value.
            var includeTaxSetting = vm.include_tax_setting.FirstOrDefault(r => r.id == 4);
            if (includeTaxSetting != null) {
                chkIncludeVat.IsChecked = includeTaxSetting.include;

            }


            // Zero means a new entry, and the form stays blank; any other id makes the constructor
            // call view().
            if (PropGetSet.DC_tran_main_id != 0) {
                view();
            }



        }

        private void loadAccountandGodown() {
            vm = new KDEDBContext(PropGetSet.Server);
            // The displayed transaction number comes from the row whose status is 1.
            transaction_number_tbl ObjTransaction_number_tbl = vm.transaction_number_tbl.FirstOrDefault(r => r.status == 1);
            txt_tr_no.Text = Convert.ToString(ObjTransaction_number_tbl.DC_tran_no);

            cmb_account.ItemsSource = vm.vw_ac_account_master.Where(r => r.Is_cust_supp_other == "supplier").ToList();
            cmb_account.DisplayMemberPath = "Name";
            cmb_account.SelectedValuePath = "id";

            cmb_account_no.ItemsSource = vm.vw_ac_account_master.Where(r => r.Is_cust_supp_other == "supplier").ToList();
            cmb_account_no.DisplayMemberPath = "ac_supp_cust_id";
            cmb_account_no.SelectedValue = "id";

            cmb_godown.ItemsSource = vm.godown_master_tbl.ToList();
            cmb_godown.DisplayMemberPath = "name";
            cmb_godown.SelectedValuePath = "id";
            // Selects the first godown so the form always starts with one chosen.
            cmb_godown.SelectedIndex = 0;
            txt_tran_date.SelectedDate = DateTime.Now;

            // Unsubscribing before subscribing keeps repeated calls from attaching the handler
            // twice, which would show the delete prompt twice.
            grdstockdetail.PreviewKeyDown -= Grdstockdetail_PreviewKeyDown;
            grdstockdetail.PreviewKeyDown += Grdstockdetail_PreviewKeyDown;
            borderTaxes.Visibility = Visibility.Hidden;


        }

        private void Grdstockdetail_PreviewKeyDown(object sender, KeyEventArgs e) {
            DataGrid dataGrid = sender as DataGrid;
            // A SelectedIndex of -1 means no row is selected, so there is nothing to delete.
            if (dataGrid != null && dataGrid.SelectedIndex != -1) {
                DataGridRow dr = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(dataGrid.SelectedIndex);


                // Delete acts only when the row is not in edit mode, so Delete inside a cell still
                // edits text; a null container is treated as not editing.
                if (e.Key == Key.Delete && (dr == null || !dr.IsEditing)) {


                    MessageBoxResult result = MessageBox.Show("About to delete the current row.\n\nProceed?", "Delete",
                      MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No
                    );
                    if (result == MessageBoxResult.Yes) {
                        var item = dataGrid.SelectedItem;

                        vw_DC_tran line = item as vw_DC_tran;
                        // A false result means stock from this line has already been sold, and
                        // both lists are left untouched.
                        if (PropGetSet.checkDelete(line.stock_tran_id) == false) {
                            MessageBox.Show("Can't delete this record item has been sold for this");
                            return;
                        }
                        // Each list is searched separately by id, so a row present in only one
                        // list is still removed from it.
                        var viewRow = vw_DC.FirstOrDefault(r => r.id == line.id);
                        if (viewRow != null) {
                            vw_DC.Remove(viewRow);
                        }
                        var tranRow = DC.FirstOrDefault(r => r.id == line.id);
                        if (tranRow != null) {
                            DC.Remove(tranRow);
                        }
                        // Both lists have already been trimmed by this point, so LoadStock and
                        // calculate work on the reduced data.
                        LoadStock();
                        calculate();
                        // Clears the stock entry panel only when it currently holds the deleted
                        // line's id.
                        if (txtitemstockid.Text == line.id.ToString()) clearStockpage();
                    }
                }
            }
        }

        public void deleteUnsavedTran() {
            DC.Clear();
            vw_DC.Clear();
            grdstockdetail.ItemsSource = null;
        }

        public void loadgridItemAndStock() {
            // Focus is set from the Loaded event, once the control is in the visual tree.
            this.Loaded += UCPOTran_Loaded;
            loadGridStock();
            loadTaxes(1);
        }

        private void UCPOTran_Loaded(object sender, RoutedEventArgs e) {
            txt_ref_no.Focus();
        }

        /// <summary>
        /// Mode 1 lists status-1 entries in cmb_on and leaves the particular box free-text; mode 2
        /// lists status-2 entries and restricts the particular box to status-3 entries; other
        /// values change nothing.
        /// </summary>
        public void loadTaxes(int tax) {
            if (tax == 1) {
                txt_tax.Text = "1";
                var query = from row in vm.purchase_add_taxes_tbl
                            where row.status == 1
                            select row;
                cmb_on.ItemsSource = query.ToList();
                cmb_on.DisplayMemberPath = "name";
                cmb_on.SelectedValuePath = "id";


                // The list is detached and the text cleared before the box becomes editable, so
                // mode 1 starts with an empty free-text field.
                cmb_perticular.ItemsSource = null;
                cmb_perticular.Text = "";
                cmb_perticular.IsEditable = true;
                cmb_on.SelectedIndex = 0;

                cmb_plusminus.SelectedIndex = 0;
            }
            if (tax == 2) {
                // txt_tax records which mode is active.
                txt_tax.Text = "2";
                var query1 = from row in vm.purchase_add_taxes_tbl
                             where row.status == 2
                             select row;
                cmb_on.ItemsSource = query1.ToList();
                cmb_on.DisplayMemberPath = "name";
                cmb_on.SelectedValuePath = "id";




                var query = from row in vm.purchase_add_taxes_tbl
                            where row.status == 3
                            select row;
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
