using GalnoTix.model;
using GalnoTix.Popup;
using Syncfusion.UI.Xaml.Grid;
using System;
using System.Collections.Generic;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.ComponentModel;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCwholesalesTran.xaml
    /// </summary>
    public partial class UCWholeSalesTran : UserControl
    {
        public UCWholeSalesTran()
        {
            InitializeComponent();
            // The lists are cleared and the grid detached before any loading, so a reused control
            // starts with no pending rows.
            deleteUnsavedTran();
            loadgridItemAndStock();
            loadAccountandGodown();
            // This must follow loadAccountandGodown, because getMax reads the voucher type that
            // cmbMainType only gets there.
            txt_ref_no.Text = getMax();
            datagrid_perticular_1.PreviewKeyDown += Datagrid_perticular_1_PreviewKeyDown;
            datagrid_perticular.PreviewKeyDown += Datagrid_perticular_PreviewKeyDown;
            // Only the include_tax_setting row with id 11 is read; if it is absent, chkIncludeVat
            // keeps its XAML default.
            include_tax_setting include_tax = vm.include_tax_setting.FirstOrDefault(r => r.id == 11);
            if (include_tax != null)
            {
                chkIncludeVat.IsChecked = include_tax.include;
            }
            // A nonzero shared main id means an existing transaction is opened, so view() fills
            // the form after the defaults above are set.
            if (PropGetSet.wholesales_tran_main_id != 0)
            {
                view();
            }
            worker.DoWork += worker_DoWork;
        }


        /// <summary>
        /// These arrays and counters describe the stock entry controls: names, source tables,
        /// control types and labels, with counts per control kind.
        /// </summary>
        String[,] txtnameStock;
        String[] cmbtablenameStock;
        String[,] controllertypeStock;
        String[] labelnameStock;
        TextBox[] txtStock;
        SfMultiColumnDropDownControl[] cboxStock;
        DatePicker[] dpStock;
        int countTxtStockController = 0;
        int countCmbStockController = 0;
        int countDateStockController = 0;
        int rateboxnumber = 0;
        /// <summary>
        /// These column positions start at -1 until set, while rateboxnumber starts at 0.
        /// </summary>
        int uidboxnumber = -1;
        int itemnameboxnumber = -1;
        int baserateboxnumber = -1;

        int godownnumber = -1;
        int locationnumber = -1;
        int batchnumber = -1;
        int mfg_datenumber = -1;
        int expiry_datenumber = -1;
        int serial_number = -1;
        int imei_number = -1;
        int warranty_date = -1;

        String original_rate = string.Empty;
        bool flag_reloadpage_stock = false;
        private List<GalnoTix.model.vw_purchase_taxes_tran_tbl> perticular_tran_list = new List<GalnoTix.model.vw_purchase_taxes_tran_tbl>();
        private List<GalnoTix.model.vw_purchase_taxes_tran_tbl> perticular_tran_list1 = new List<GalnoTix.model.vw_purchase_taxes_tran_tbl>();
        private wholesales_Additional_info_tbl wholesales_additional_info = new wholesales_Additional_info_tbl();

        /// <summary>
        /// vw_wholesales feeds the grid and wholesales holds the matching rows, and they are paired
        /// by id, so both must be edited together.
        /// </summary>
        public List<vw_wholesales_tran> vw_wholesales = new List<vw_wholesales_tran>();
        public List<wholesales_tran_tbl> wholesales = new List<wholesales_tran_tbl>();
        public List<Int64> SO_ids = new List<Int64>();
        public List<Int64> SQC_ids = new List<Int64>();
        public List<Int64> SDC_ids = new List<Int64>();

        private KDEDBContext vm = new KDEDBContext(PropGetSet.Server);
        private readonly BackgroundWorker worker = new BackgroundWorker();

        private String getMax()
        {
            Int64 type = Convert.ToInt64(cmbMainType.SelectedValue);
            return PropGetSet.GetMax("wsales", type);
        }

        private void loadAccountandGodown()
        {
            // The context is rebuilt here, replacing the one made by the field initializer, so
            // later queries read fresh data.
            vm = new KDEDBContext(PropGetSet.Server);
            // The voucher type popup opens only when the current year has more than one billing
            // configuration and sales_tran_main_id is zero.
            if (vm.cs_billing_configration_tbl.Where(r => r.year == PropGetSet.CurrentYear).Count() > 1 && PropGetSet.sales_tran_main_id == 0)
            {
                PopupVoucherTypeSales popup = new PopupVoucherTypeSales(1);
                popup.ShowDialog();
            }
            transaction_number_tbl tt = vm.transaction_number_tbl.FirstOrDefault(r => r.status == 1);
            txt_tr_no.Text = Convert.ToString(tt.wholesales_tran_no);
            List<vw_ac_account_master> ledgers;
            if (chkAllAccount.IsChecked == true)
            {
                ledgers = vm.vw_ac_account_master.ToList();
                cmb_account.ItemsSource = ledgers;
            }
            else
            {
                // Unless chkAllAccount is checked, only ledgers marked "customer" are offered, and
                // cmb_account_no shares the same list.
                ledgers = vm.vw_ac_account_master.Where(r => r.Is_cust_supp_other == "customer").ToList();
                cmb_account.ItemsSource = ledgers;
            }
            cmb_account.DisplayMemberPath = "Name";
            cmb_account.SelectedValuePath = "id";

            cmb_account_no.ItemsSource = ledgers;
            cmb_account_no.DisplayMemberPath = "ac_supp_cust_id";
            cmb_account_no.SelectedValue = "id";

            cmb_godown.ItemsSource = vm.godown_master_tbl.ToList();
            cmb_godown.DisplayMemberPath = "name";
            cmb_godown.SelectedValuePath = "id";
            cmb_godown.SelectedIndex = 0;

            int year = PropGetSet.CurrentYear;
            // Only configurations of the current year with type 2 or 0 are listed as voucher
            // types.
            cmbMainType.ItemsSource = vm.cs_billing_configration_tbl.Where(r => (r.year == year) && (r.type == 2 || r.type == 0)).ToList();
            cmbMainType.DisplayMemberPath = "abbr";
            cmbMainType.SelectedValuePath = "id";
            // A preset voucher_type_id picks the entry whose id is one higher; it is reset to zero
            // right after, so it applies to one opening only.
            if (PropGetSet.voucher_type_id != 0)
            {
                cmbMainType.SelectedValue = PropGetSet.voucher_type_id + 1;
            }
            else
            {
                cmbMainType.SelectedIndex = 0;
            }
            PropGetSet.voucher_type_id = 0;

            long id = Convert.ToInt64(cmbMainType.SelectedValue);
            cs_billing_configration_tbl tmp2 = vm.cs_billing_configration_tbl.FirstOrDefault(r => r.id == id);
            // The shown number is the selected configuration's current_billing plus one, e.g. 41
            // gives 42, and it replaces the value set from transaction_number_tbl.
            txt_tr_no.Text = (tmp2.current_billing + 1) + "";

            LoadSalesMan();

            txt_tran_date.SelectedDate = DateTime.Now;
            // The handler is removed before being added so repeated calls leave exactly one
            // subscription.
            grdstockdetail.PreviewKeyDown -= Grdstockdetail_PreviewKeyDown;
            grdstockdetail.PreviewKeyDown += Grdstockdetail_PreviewKeyDown;
            borderTaxes.Visibility = Visibility.Hidden;
        }

        private void Grdstockdetail_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            DataGrid dataGrid = sender as DataGrid;
            if (dataGrid != null && dataGrid.SelectedIndex != -1)
            {
                var rowContainer = dataGrid.ItemContainerGenerator.ContainerFromIndex(dataGrid.SelectedIndex) as DataGridRow;
                // Delete acts only when the selected row is not in edit mode, so Delete typed
                // inside a cell editor does not remove the row.
                if (e.Key == System.Windows.Input.Key.Delete && (rowContainer == null || !rowContainer.IsEditing))
                {
                    if (MessageBox.Show("About to delete the current row.\n\nProceed?", "Delete", MessageBoxButton.YesNo,
                                              MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                    {
                        // The row is removed from both lists by id, then LoadStock and calculate
                        // refresh the grid and totals from what remains.
                        vw_wholesales_tran tmp2 = dataGrid.SelectedItem as vw_wholesales_tran;
                        var tmp = vw_wholesales.FirstOrDefault(r => r.id == tmp2.id);
                        if (tmp != null)
                        {
                            vw_wholesales.Remove(tmp);
                        }
                        var tmp3 = wholesales.FirstOrDefault(r => r.id == tmp2.id);
                        if (tmp3 != null)
                        {
                            wholesales.Remove(tmp3);
                        }
                        LoadStock();
                        calculate();
                        // If the deleted row is the one loaded in the stock editor, the editor is
                        // cleared so it does not point at a removed row.
                        if (txtitemstockid.Text == tmp2.id.ToString()) clearStockpage();
                    }
                }
            }
        }

        /// <summary>
        /// Clears both lists and detaches the grid, which leaves the grid empty until LoadStock
        /// binds it again.
        /// </summary>
        public void deleteUnsavedTran()
        {
            wholesales.Clear();
            vw_wholesales.Clear();
            grdstockdetail.ItemsSource = null;
        }

        public void loadgridItemAndStock()
        {
            // Focus is set in Loaded because a control can only take focus once it is in the
            // visual tree.
            this.Loaded += UCwholesalesTran_Loaded;
            loadGridStock();
            loadTaxes(1);
        }

        private void UCwholesalesTran_Loaded(object sender, RoutedEventArgs e)
        {
            txt_ref_no.Focus();
        }

        /// <summary>
        /// tax selects one of two modes and stores it in txt_tax; any value other than 1 or 2
        /// leaves the controls as they are.
        /// </summary>
        public void loadTaxes(int tax)
        {
            if (tax == 1)
            {
                // In mode 1, cmb_on lists taxes with status 1, and cmb_perticular has no source
                // and is editable for free text.
                txt_tax.Text = "1";
                IQueryable<sales_add_taxes_tbl> tax_list = vm.sales_add_taxes_tbl.Where(r => r.status == 1);
                cmb_on.ItemsSource = tax_list.ToList();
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
                // In mode 2, cmb_on lists status 2 entries and cmb_perticular lists status 3
                // entries as a fixed, non-editable choice.
                txt_tax.Text = "2";
                IQueryable<sales_add_taxes_tbl> tax_list = vm.sales_add_taxes_tbl.Where(r => r.status == 2);
                cmb_on.ItemsSource = tax_list.ToList();
                cmb_on.DisplayMemberPath = "name";
                cmb_on.SelectedValuePath = "id";
                IQueryable<sales_add_taxes_tbl> tax_list1 = vm.sales_add_taxes_tbl.Where(r => r.status == 3);
                cmb_perticular.ItemsSource = tax_list1.ToList();
                cmb_perticular.DisplayMemberPath = "name";
                cmb_perticular.SelectedValuePath = "id";
                cmb_perticular.IsEditable = false;
                // Both modes reset cmb_on and cmb_plusminus to their first entry, so a mode switch
                // never keeps an old selection.
                cmb_on.SelectedIndex = 0;
                cmb_plusminus.SelectedIndex = 0;
            }
        }
    }
}
