/*
 * Backs a WPF entry screen for SDC transactions. The constructor clears any in-memory lines, loads
 * the stock grid and the tax choices, fills the account, godown and salesman lists, and shows the
 * next reference number. When PropGetSet.SDC_tran_main_id is nonzero, it then loads that existing
 * record through view(). Two parallel lists hold the lines: vw_SDC holds display rows and SDC
 * holds table rows, matched by id. Deleting a grid row removes it from both lists, then reloads
 * the stock grid and recalculates the totals.
 */
using GalnoTix.model;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Syncfusion.UI.Xaml.Grid;
using System.Windows.Threading;

namespace GalnoTix.UserSide
{
    public partial class UCSDCTran : UserControl
    {
        ImageSource imgEdit = new BitmapImage(new Uri("/GalnoTix;component/Assets/img/Edit.png", UriKind.Relative));
        ImageSource imgUpdate = new BitmapImage(new Uri("/GalnoTix;component/Assets/img/update.png", UriKind.Relative));

        /// <summary>
        /// Created at field initialisation. loadAccountandGodown replaces it with a fresh context,
        /// so the tax queries in loadTaxes(1) run on this first instance and later queries use the
        /// new one.
        /// </summary>
        KDEDBContext vm = new KDEDBContext(PropGetSet.Server);

        /// <summary>
        /// These arrays have a fixed capacity of 20 entries per dimension, so any code that fills
        /// them by index must stay below that bound.
        /// </summary>
        string[,] txtnameStock = new string[20, 20];
        string[] cmbtablenameStock = new string[20];
        string[,] controllertypeStock = new string[20, 20];
        string[] labelnameStock = new string[20];
        TextBox[] txtStock = new TextBox[20];
        SfMultiColumnDropDownControl[] cboxStock = new SfMultiColumnDropDownControl[20];
        DatePicker[] dpStock = new DatePicker[20];
        int countTxtStockController = 0, countCmbStockController = 0, countDateStockController = 0;
        public List<vw_SDC_tran> vw_SDC = new List<vw_SDC_tran>();
        public List<SDC_tran_tbl> SDC = new List<SDC_tran_tbl>();
        string original_rate = string.Empty;
        public List<long> SO_ids = new List<long>();
        /// <summary>
        /// Apart from rateboxnumber, which starts at 0, these position fields start at -1, which is
        /// not a valid array index.
        /// </summary>
        int rateboxnumber = 0, uidboxnumber = -1, itemnameboxnumber = -1, baserateboxnumber = -1;
        int godownnumber = -1, locationnumber = -1, batchnumber = -1;
        int mfg_datenumber = -1, expiry_datenumber = -1;
        int serial_number = -1, imei_number = -1, warranty_date = -1;

        List<vw_purchase_taxes_tran_tbl> perticular_tran_list = new List<vw_purchase_taxes_tran_tbl>();
        List<vw_purchase_taxes_tran_tbl> perticular_tran_list1 = new List<vw_purchase_taxes_tran_tbl>();
        bool flag_reloadpage_stock = false;
        readonly BackgroundWorker worker = new BackgroundWorker();

        SDC_Additional_info_tbl SDC_additional_info = new SDC_Additional_info_tbl();

        public UCSDCTran()
        {
            InitializeComponent();
            // Empties both line lists and unbinds the grid before anything is loaded, so a reused
            // screen starts with no leftover lines.
            deleteUnsavedTran();
            loadgridItemAndStock();
            loadAccountandGodown();
            txt_ref_no.Text = getMax();
            datagrid_perticular_1.PreviewKeyDown += Datagrid_perticular_1_PreviewKeyDown;
            datagrid_perticular.PreviewKeyDown += Datagrid_perticular_PreviewKeyDown;
            // The tax-inclusion default comes from the setting row with id 9. If that row is
            // absent, the checkbox keeps its markup value.
            include_tax_setting include = vm.include_tax_setting.FirstOrDefault(r => r.id == 9);
            if (include != null)
            {
                chkIncludeVat.IsChecked = include.include;
            }
            if (PropGetSet.SDC_tran_main_id != 0)
            {
                view();
            }
            worker.DoWork += worker_DoWork;
        }

        private string getMax()
        {
            return PropGetSet.GetMax("sdc", 0);
        }

        private void loadAccountandGodown()
        {
            vm = new KDEDBContext(PropGetSet.Server);
            // Precondition: a transaction_number_tbl row with status 1 must exist. Otherwise
            // resultno is null and reading SDC_tran_no throws.
            transaction_number_tbl resultno = vm.transaction_number_tbl.FirstOrDefault(r => r.status == 1);
            txt_tr_no.Text = Convert.ToString(resultno.SDC_tran_no);
            List<vw_ac_account_master> resultAc_master = null;
            // With chkAllAccount ticked, every account is offered. Otherwise only accounts whose
            // Is_cust_supp_other is "customer" are listed.
            if (chkAllAccount.IsChecked == true)
            {
                resultAc_master = vm.vw_ac_account_master.ToList();
                cmb_account.ItemsSource = resultAc_master;
            }
            else
            {
                resultAc_master = vm.vw_ac_account_master.Where(r => r.Is_cust_supp_other == "customer").ToList();
                cmb_account.ItemsSource = resultAc_master;
            }
            cmb_account.DisplayMemberPath = "Name";
            cmb_account.SelectedValuePath = "id";

            // The account-number combo reuses the same list, so both combos offer the same
            // records, one shown by name and one by account id.
            cmb_account_no.ItemsSource = resultAc_master;
            cmb_account_no.DisplayMemberPath = "ac_supp_cust_id";
            cmb_account_no.SelectedValue = "id";

            cmb_godown.ItemsSource = vm.godown_master_tbl.ToList();
            cmb_godown.DisplayMemberPath = "name";
            cmb_godown.SelectedValuePath = "id";
            cmb_godown.SelectedIndex = 0;

            LoadSalesMan();



            txt_tran_date.SelectedDate = DateTime.Now;

            // The handler is detached before it is attached, so calling this method again does not
            // make the Delete key fire the handler twice.
            grdstockdetail.PreviewKeyDown -= Grdstockdetail_PreviewKeyDown;
            grdstockdetail.PreviewKeyDown += Grdstockdetail_PreviewKeyDown;

            borderTaxes.Visibility = Visibility.Collapsed;
        }

        private void Grdstockdetail_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var grid = sender as DataGrid;
            if (grid != null && grid.SelectedIndex != -1)
            {
                // ContainerFromIndex returns a row container only while the selected row is
                // realized.
                var rowContainer = grid.ItemContainerGenerator.ContainerFromIndex(grid.SelectedIndex) as DataGridRow;
                // rowContainer is only non-null while the selected row is realized; a virtualized,
                // scrolled-off selection has no container and is treated as not editing.
                if (e.Key == Key.Delete && (rowContainer == null || !rowContainer.IsEditing))
                {
                    // MessageBoxResult.No is the default button, so pressing Enter at the prompt
                    // keeps the row.
                    if (System.Windows.MessageBox.Show("About to delete the current row.\n\nProceed?",
                                "Delete", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                    {
                        vw_SDC_tran vd = grid.SelectedItem as vw_SDC_tran;
                        // The line is found by id in each list separately, because the grid's
                        // selected object need not be the same instance that the lists hold.
                        vw_SDC_tran vd1 = vw_SDC.FirstOrDefault(r => r.id == vd.id);
                        if (vd1 != null)
                            vw_SDC.Remove(vd1);



                        SDC_tran_tbl vd2 = SDC.FirstOrDefault(r => r.id == vd.id);
                        if (vd2 != null)
                            SDC.Remove(vd2);
                        // The grid and totals are rebuilt from the shortened lists. If the deleted
                        // line is the one loaded in the edit panel, because txtitemstockid holds
                        // its id, that panel is cleared as well.
                        LoadStock();
                        calculate();
                        if (txtitemstockid.Text == vd.id.ToString()) clearStockpage();
                    }
                }
            }
        }

        public void deleteUnsavedTran()
        {
            SDC.Clear();
            vw_SDC.Clear();
            grdstockdetail.ItemsSource = null;
        }

        public void loadgridItemAndStock()
        {
            // Focus is deferred to the Loaded event because WPF can only give keyboard focus to an
            // element once it is in the visual tree.
            this.Loaded += UCSDCTran_Loaded;
            loadGridStock();
            loadTaxes(1);
        }

        void UCSDCTran_Loaded(object sender, RoutedEventArgs e)
        {
            txt_ref_no.Focus();
        }

        /// <summary>
        /// A tax value of 1 or 2 selects a mode, and txt_tax records that mode. Any other value
        /// changes nothing. Mode 1 fills cmb_on from status-1 taxes and leaves the particular box
        /// as editable free text. Mode 2 fills cmb_on from status-2 taxes and restricts the
        /// particular box to a fixed list of status-3 taxes.
        /// </summary>
        public void loadTaxes(int tax)
        {
            IQueryable<sales_add_taxes_tbl> resultAccount;
            if (tax == 1)
            {
                txt_tax.Text = "1";
                resultAccount = vm.sales_add_taxes_tbl.Where(r => r.status == 1);
                cmb_on.ItemsSource = resultAccount.ToList();
                cmb_on.DisplayMemberPath = "name";
                cmb_on.SelectedValuePath = "id";

                // The items are cleared before the text is reset, so that in mode 1 the editable
                // box starts empty rather than showing a leftover mode-2 selection.
                cmb_perticular.ItemsSource = null;
                cmb_perticular.Text = "";
                cmb_perticular.IsEditable = true;
                cmb_on.SelectedIndex = 0;
                cmb_plusminus.SelectedIndex = 0;
            }

            if (tax == 2)
            {
                txt_tax.Text = "2";
                resultAccount = vm.sales_add_taxes_tbl.Where(r => r.status == 2);
                cmb_on.ItemsSource = resultAccount.ToList();
                cmb_on.DisplayMemberPath = "name";
                cmb_on.SelectedValuePath = "id";

                resultAccount = vm.sales_add_taxes_tbl.Where(r => r.status == 3);
                cmb_perticular.ItemsSource = resultAccount.ToList();
                cmb_perticular.DisplayMemberPath = "name";
                cmb_perticular.SelectedValuePath = "id";
                cmb_perticular.IsEditable = false;
                cmb_on.SelectedIndex = 0;
                cmb_plusminus.SelectedIndex = 0;
            }
        }

    }
}
