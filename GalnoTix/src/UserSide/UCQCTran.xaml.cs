/*
 * Sets up a WPF screen for entering a QC transaction against a supplier and godown. The
 * constructor empties the in-memory lines, builds the stock grid and the tax pickers, loads the
 * supplier, godown and next-number data, wires the key handlers, applies the include-tax setting
 * and then calls view. Each line is held twice: as a vw_QC_tran in vw_QC and as a QC_tran_tbl in
 * QC, matched by id. Deleting a grid row removes it from both lists and then recalculates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Data;
using System.Windows.Threading;
using Syncfusion.UI.Xaml.Grid;
using GalnoTix.model;
using GalnoTix;
using Syncfusion.XlsIO;
using Syncfusion.UI.Xaml.Grid.Converter;
using Syncfusion.Data.Extensions;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCQCTran.xaml
    /// </summary>
    public partial class UCQCTran : UserControl
    {

        public UCQCTran()
        {
            InitializeComponent();
            // Clearing first means the grid starts with no items, even though the lists are
            // already empty when they are created.
            deleteUnsavedTran();
            loadgridItemAndStock();
            // This step replaces vm with a new context, so the tax queries in the step before use
            // the first context and every later query uses this one.
            loadAccountandGodown();
            datagrid_perticular_1.PreviewKeyDown += Datagrid_perticular_1_PreviewKeyDown;
            datagrid_perticular.PreviewKeyDown += Datagrid_perticular_PreviewKeyDown;
            // The include-VAT checkbox is taken from the setting row with id 3. If that row is
            // missing, the checkbox keeps its XAML state.
            include_tax_setting vt = vm.include_tax_setting.FirstOrDefault(r => r.id == 3);
            if (vt != null)
            {
                chkIncludeVat.IsChecked = vt.include;
            }
            view();
        }
        #region Transaction

        #region variables
        /// <summary>
        /// The vw_QC and QC lists must use the same id for the same line, because the delete
        /// handler finds each row by item.id in both lists separately.
        /// </summary>
        public List<vw_QC_tran> vw_QC = new List<vw_QC_tran>();
        public List<QC_tran_tbl> QC = new List<QC_tran_tbl>();
        KDEDBContext vm = new KDEDBContext(PropGetSet.Server);
        List<vw_purchase_taxes_tran_tbl> perticular_tran_list = new List<vw_purchase_taxes_tran_tbl>();
        List<vw_purchase_taxes_tran_tbl> perticular_tran_list1 = new List<vw_purchase_taxes_tran_tbl>();
        string original_rate = string.Empty;
        QC_Additional_info_tbl QC_additional_info = new QC_Additional_info_tbl();
        string[,] txtnameStock;
        string[] cmbtablenameStock;
        string[,] controllertypeStock;
        string[] labelnameStock;
        TextBox[] txtStock;
        SfMultiColumnDropDownControl[] cboxStock;
        DatePicker[] dpStock;
        int countTxtStockController;
        int countCmbStockController;
        int countDateStockController;
        int rateboxnumber;
        int uidboxnumber;
        int itemnameboxnumber;
        int baserateboxnumber;
        bool flag_reloadpage_stock;

        private void Grdstockdetail_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var grid = sender as DataGrid;
            if (grid != null && grid.SelectedIndex != -1)
            {
                var gridRow = (DataGridRow)grid.ItemContainerGenerator.ContainerFromIndex(grid.SelectedIndex);
                // Delete only acts when the selected row is not in edit mode, so pressing Delete
                // while editing a cell edits the text instead of removing the line. A row scrolled
                // out of view has no container and cannot be in edit mode.
                if (e.Key == Key.Delete && (gridRow == null || !gridRow.IsEditing))
                {
                    if (MessageBox.Show("About to delete the current row.\n\nProceed?", "Delete", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                    {
                        vw_QC_tran item = grid.SelectedItem as vw_QC_tran;

                        // A row found in only one of the lists is still removed from that list,
                        // since each lookup is checked for null on its own.
                        vw_QC_tran vw_line = vw_QC.FirstOrDefault(r => r.id == item.id);
                        if (vw_line != null)
                        {
                            vw_QC.Remove(vw_line);
                        }
                        QC_tran_tbl line = QC.FirstOrDefault(r => r.id == item.id);
                        if (line != null)
                        {
                            QC.Remove(line);
                        }
                        // The stock grid is reloaded before totals are recalculated. If the
                        // deleted line is the one open in the stock form (txtitemstockid holds its
                        // id), the form is cleared so it cannot edit a line that no longer exists.
                        LoadStock();
                        calculate();
                        if (txtitemstockid.Text == item.id.ToString()) clearStockpage();
                    }

                }
            }
        }
        public void deleteUnsavedTran()
        {
            QC.Clear();
            vw_QC.Clear();
            grdstockdetail.ItemsSource = null;
        }
        #endregion
        #region Load Functions
        public void loadgridItemAndStock()
        {
            // Focusing the reference box waits for the Loaded event, because focus cannot be set
            // before the control is in the visual tree.
            this.Loaded += UCPOTran_Loaded;
            loadGridStock();
            loadTaxes(1);
        }

        private void UCPOTran_Loaded(object sender, RoutedEventArgs e)
        {
            txt_ref_no.Focus();
        }
        /// <summary>
        /// Mode 1 lists the status-1 taxes under "on" and leaves the particular box free-text. Mode
        /// 2 lists the status-2 taxes and limits the particular to a fixed list of status-3
        /// entries. Any other value changes nothing. txt_tax records the chosen mode.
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
        private void loadAccountandGodown()
        {
            vm = new KDEDBContext(PropGetSet.Server);
            // This expects a transaction_number_tbl row with status 1, whose QC_tran_no becomes
            // the number shown for this transaction.
            transaction_number_tbl trnumber = vm.transaction_number_tbl.FirstOrDefault(r => r.status == 1);
            txt_tr_no.Text = Convert.ToString(trnumber.QC_tran_no);
            // The same supplier rows feed two combos: one shows the name and the other shows the
            // account code.
            cmb_account.ItemsSource = vm.vw_ac_account_master.Where(r => r.Is_cust_supp_other == "supplier").ToList();
            cmb_account.DisplayMemberPath = "Name";
            cmb_account.SelectedValuePath = "id";
            cmb_account_no.ItemsSource = vm.vw_ac_account_master.Where(r => r.Is_cust_supp_other == "supplier").ToList();
            cmb_account_no.DisplayMemberPath = "ac_supp_cust_id";
            cmb_account_no.SelectedValue = "id";
            cmb_godown.ItemsSource = vm.godown_master_tbl.ToList();
            cmb_godown.DisplayMemberPath = "name";
            cmb_godown.SelectedValuePath = "id";
            cmb_godown.SelectedIndex = 0;
            txt_tran_date.SelectedDate = DateTime.Now;
            // The handler is removed and then added again, so calling this method more than once
            // never fires the delete prompt twice.
            grdstockdetail.PreviewKeyDown -= Grdstockdetail_PreviewKeyDown;
            grdstockdetail.PreviewKeyDown += Grdstockdetail_PreviewKeyDown;
            // The tax entry panel starts hidden.
            borderTaxes.Visibility = System.Windows.Visibility.Hidden;
        }

        #endregion
        #endregion

    }
}
