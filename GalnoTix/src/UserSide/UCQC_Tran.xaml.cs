/*
 * Backs a WPF user control for entering a "QC" transaction. The New and Save buttons read the
 * form's text boxes, date pickers and combo boxes into a transaction record and a matching balance
 * record, validate them, and pass both to stQCTranData.InsertUpdateData along with particular
 * lines converted to DataTables. After a save returns, clear() resets the form and fetches the
 * next "QC" transaction number. Choosing a party account looks up and shows its balance in en-IN
 * currency. Adding or modifying item stock depends on the rights in MainWindow.mymodule and opens
 * frmItemStockMasterEntry through UIHelper.ShowHideMyContent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Data;
using GalnoTix.Helper;
using GalnoTix.model;
using log4net;
using System.Windows.Input;
using System.Collections.ObjectModel;
using SelvoNo_UI.Helper;
using GalnoTix.Model;
using GalnoTix.Helper;
using System.Reflection;
using GalnoTix.Master.Reports;
using GalnoTix.Helper.Receipt;
using GalnoTix.Master.Reports;
using Syncfusion.UI.Xaml.Grid.Converter;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCQC_Tran.xaml
    /// </summary>
    public partial class UCQCTran : UserControl
    {
        #region Declarations
        /// <summary>
        /// Logger named after this control's type; saveData, stockedit and Print write their caught
        /// exceptions here.
        /// </summary>
        ILog _log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        List<ModTax> taxapplicable;
        ModTax currtax;
        /// <summary>
        /// clear() replaces this with a new empty collection each time the form is reset.
        /// </summary>
        private ObservableCollection<cmbTax> cmbTaxDetail;
        private DateTime dueDate;
        decimal total_amount;
        taxcal _taxcal;
        Nullable<long> status_id;
        #endregion
        #region Form Event
        public UCQCTran()
        {

            InitializeComponent();
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

        }
        #endregion
        #region " Button Events "
        private void btn_new_Click(object sender, RoutedEventArgs e)
        {
            saveData("new");
        }
        private void btn_save_Click(object sender, RoutedEventArgs e)
        {
            saveData("save");
        }
        /// <summary>
        /// caption is not read here; New and Save both run the same save path. Any parse failure
        /// below (empty date, non-numeric amount, null combo value) is caught, logged and shown,
        /// and the form is not cleared.
        /// </summary>
        void saveData(string caption)
        {
            try
            {

                // An empty id box becomes "-1" so the Convert.ToInt64 calls below get a number
                // instead of throwing FormatException on an empty string.
                if (txtid.Text == "") txtid.Text = "-1";
                QC_tran_tbl st = new QC_tran_tbl();
                st.id = Convert.ToInt64(txtid.Text);
                st.tran_type = "QC";
                st.tran_no = txt_tr_no.Text;
                st.tran_date = Convert.ToDateTime(txt_tran_date.Text);
                st.ref_No = txt_ref_no.Text;
                st.quatation_no = txt_quatation_no.Text;
                st.quatation_date = txt_quatation_date.SelectedDate;
                // SelectedValue.ToString() throws when nothing is selected, and that exception
                // ends up in the catch below; a selected "-1" parses to -1, which checkValidation
                // then reports as a missing Party Account.
                st.ac_id = Convert.ToInt32(cmb_account.SelectedValue.ToString());
                st.cr_dr = "Dr";
                st.dc_no = txt_dc_no.Text;
                st.dc_date = txt_dc_date.SelectedDate;
                // Same rule as the party account: -1 here is reported by checkValidation as a
                // missing Shipping Account.
                st.shipping_ac_id = Convert.ToInt32(cmb_account_no.SelectedValue.ToString());
                st.total_amount = Convert.ToDecimal(txt_total_amount.Text);
                st.round_off = Convert.ToDecimal(txt_round_off.Text);
                st.gross_amount = Convert.ToDecimal(txt_gross_amount.Text);
                st.cash_paid = "0";
                st.trcm_id = Convert.ToInt32(cmb_perticular.SelectedValue.ToString());
                st.status_id = 332;
                st.narration = "test ";
                // The balance record repeats the transaction's id, number, party account and date,
                // and its amount is the gross amount rather than the total, e.g. total 1000 with
                // round-off 0.40 and gross 1000.40 gives a balance amount of 1000.40.
                QC_bal_tran_tbl sb_bal = new QC_bal_tran_tbl();
                sb_bal.id = Convert.ToInt64(txtid.Text);
                sb_bal.tran_type = "QC";
                sb_bal.tran_no = txt_tr_no.Text;
                sb_bal.dr_cr = "DR";
                sb_bal.ac_id = Convert.ToInt32(cmb_account.SelectedValue.ToString());
                sb_bal.cc_id = 1;
                sb_bal.amount = Convert.ToDecimal(txt_gross_amount.Text);
                sb_bal.narration = "Test";
                sb_bal.tran_date = Convert.ToDateTime(txt_tran_date.Text);
                string errmsg = "";
                // Validation runs only after every field above has been converted, so its message
                // is shown only when all the parsing succeeded.
                if (checkValidation(ref errmsg, st) == false)
                {
                    MessageBox.Show(errmsg, "Stock Issue", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }
                else
                {
                    DataTable tblPerticular;

                    DataTable tblStockIssue;
                    
                        // The particular rows are turned into DataTables so they can be passed to
                        // InsertUpdateData next to the two records.
                        tblPerticular = DBMethod.ConvertObservableCollectionToDataTable(getPerticularCollection());
                        tblStockIssue = DBMethod.ConvertObservableCollectionToDataTable(getPerticularCollection());
                    

                    int ret = 0;
                    // Arguments go in the order header, balance row, then the two tables; if this
                    // throws, clear() is skipped and the user's entries stay on screen.
                    ret = stQCTranData.InsertUpdateData(st, sb_bal,tblPerticular ,tblStockIssue );
                    clear();
                    // These assignments run after clear(), so they override it: cmb_perticular
                    // ends at "-1" instead of the 12 set in clear(), and cmb_account is set again,
                    // this time as the string "-1".
                    cmb_perticular.SelectedValue = "-1";
                    cmb_godown.SelectedValue = "2";
                    cmb_account_no.SelectedValue = "4";
                    cmb_account.SelectedValue = "-1";
                }
            }
            catch (Exception ex)
            {
                _log.Error($"Error in saveData():{ex.Message}");
                // The user sees the raw exception message with no title or icon.
                MessageBox.Show(ex.Message);
            }


        }
        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            clear();
        }
        private void btnadd_Click(object sender, RoutedEventArgs e)
        {
            // Add is allowed when the rights string contains "A" or the user is an admin; the id
            // passed to the entry form comes from txtitemstockid.
            if (MainWindow.mymodule.user_rights.Contains("A") == true || MainWindow.mymodule.is_admin == true)
            {
                UI.frmItemStockMasterEntry _isFrm = new UI.frmItemStockMasterEntry(Convert.ToInt64(txtitemstockid.Text), "Add");
                UIHelper.ShowHideMyContent(this, _isFrm);
            }
        }
        private void stockedit(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Two checks must both pass: "U" or admin, then "C". For example, rights "U" alone
                // stop here, "UC" reach the prompt, and an admin whose rights lack "C" is also
                // stopped.
                if (MainWindow.mymodule.user_rights.Contains("U") == true || MainWindow.mymodule.is_admin == true)
                {
                    if (MainWindow.mymodule.user_rights.Contains("C") == true)
                    {
                        if (grdstockdetail.Items.Count > 0)
                        {
                            // The cast throws InvalidCastException if the selected row is not a
                            // QC_tran_tbl; the catch below only logs it and shows no message.
                            QC_tran_tbl sim = (QC_tran_tbl)grdstockdetail.SelectedItem;

                            if (sim != null)
                            {

                                string errmsg = "";
                                errmsg = "Do you want to Modify the selected\r\n item stock.";
                                // The entry form opens in Modify mode, with the selected row's id,
                                // only after the user answers Yes.
                                if (MessageBox.Show(errmsg, "Stock Entry Modify", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                                {
                                    UI.frmItemStockMasterEntry _isFrm = new UI.frmItemStockMasterEntry(sim.id, "Modify");
                                    UIHelper.ShowHideMyContent(this, _isFrm);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _log.Error($"Error in stockedit():{ex.Message}");
            }

        }
        #endregion
        #region "Dropdown Events"
        private void cmb_account_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A null selection resets the label to "0"; the values "-1" and the DataRowView type
            // name leave the label as it was.
            if (cmb_account.SelectedValue != null)
            {
                if (cmb_account.SelectedValue.ToString() != "System.Data.DataRowView" && cmb_account.SelectedValue.ToString() != "-1" && cmb_account.SelectedValue.ToString() != "System.Data.DataRowView")
                {
                    stAccountDtlData stAccount_data = new stAccountDtlData();
                    // The en-IN culture gives the rupee symbol and Indian digit grouping, so a
                    // balance of 150000 is shown as 1,50,000.00 after the symbol.
                    lblBalance.Content = String.Format(System.Globalization.CultureInfo.GetCultureInfo("en-IN"), "{0:c}", stAccount_data.GetAccountBalance(Convert.ToInt32(cmb_account.SelectedValue.ToString())));
                }
            }
            else
            {
                lblBalance.Content = "0";
            }
        }
        private void cmb_account_no_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }
        private void cmb_account_no_LostFocus(object sender, RoutedEventArgs e)
        {
        }
        #endregion
        #region " Methods Details "
        /// <summary>
        /// Builds one message from all failed checks: the first failure writes a full sentence and
        /// each later one adds ", Name", so an empty transaction number plus a party account of -1
        /// gives "Please enter the Transaction No., Party Account". Every failing check takes
        /// focus, so the last failing control keeps it. The method returns true only if errmsg is
        /// still empty at the end, and any text the caller passed in counts as a failure.
        /// </summary>
        private Boolean checkValidation(ref string errmsg, QC_tran_tbl _st)
        {
            if (String.IsNullOrEmpty(txtid.Text))
            {
                txtid.Text = "-1";
            }
            if (string.IsNullOrWhiteSpace(_st.tran_no))
            {
                if (string.IsNullOrEmpty(errmsg))
                {
                    errmsg = "Please enter the Transaction No.";
                }
                else
                {
                    errmsg = errmsg + ", Transaction No";
                }
                txt_tr_no.Focus();
            }
            if (_st.ac_id == -1)
            {
                if (string.IsNullOrEmpty(errmsg))
                {
                    errmsg = "Please select the Party Account.";
                }
                else
                {
                    errmsg = errmsg + ", Party Account";
                }
                cmb_account.Focus();
            }
            if (_st.shipping_ac_id == -1)
            {
                if (string.IsNullOrEmpty(errmsg))
                {
                    errmsg = "Please select the Shipping Account.";
                }
                else
                {
                    errmsg = errmsg + ", Shipping Account";
                }
                cmb_account_no.Focus();
            }
            // The test is on the text: only an empty box or exactly "0" fails, while "0.00" passes
            // this check.
            if (txt_gross_amount.Text == "0" || String.IsNullOrEmpty(txt_gross_amount.Text))
            {
                if (String.IsNullOrEmpty(errmsg))
                {
                    errmsg = "Please Enter the the Gross Amount.";
                }
                else
                {
                    errmsg = errmsg + ",Invalid Net Amount";
                }
                txt_gross_amount.Focus();
            }
            // Fails when the particulars grid shows no rows, whatever its ItemsSource holds.
            if (datagrid_perticular.Items.Count == 0)
            {
                if (String.IsNullOrEmpty(errmsg))
                {
                    errmsg = "Please add the perticular details.";
                }
                else
                {
                    errmsg = errmsg + ",perticular Details";
                }
                datagrid_perticular.Focus();
            }
            if (String.IsNullOrEmpty(errmsg))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Resets the form for a new entry: the transaction number comes from
        /// timeMethods.GetLastNoByTranType("QC"), the transaction and DC dates become today, the
        /// quotation date is emptied, the amount boxes become "0", and both particulars grids lose
        /// their ItemsSource.
        /// </summary>
        private void clear()
        {
            txt_tr_no.Text = timeMethods.GetLastNoByTranType("QC").ToString();
            txt_quatation_no.Text = "";
            txt_quatation_date.SelectedDate=null;
            txt_ref_no.Text = "";
            txt_dc_no.Text = "";
            txt_dc_date.SelectedDate = DateTime.Now;
            txt_tran_date.SelectedDate = DateTime.Now;
            cmb_account.SelectedValue = -1;
            cmb_perticular.SelectedValue = 12;
            lblBalance.Content = "";
            datagrid_perticular.ItemsSource = null;
            datagrid_perticular_1.ItemsSource = null;
            txt_total_amount.Text = "0";
            txt_round_off.Text = "0";
            txt_gross_amount.Text = "0";
            txt_cash_paid.Text = "0";
            cmbTaxDetail = new ObservableCollection<cmbTax>();
            txt_tax.Text = "0";
            chkIncludeVat.IsChecked = false;
        }

        private void loadCompanyAccount(long cc_id)
        {

        }
        #endregion

        private void chk_manual_Checked(object sender, RoutedEventArgs e)
        {

        }

        private void grdstockdetail_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {

        }

        private void grdstockdetail_AutoGeneratedColumns(object sender, EventArgs e)
        {

        }

        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {

        }

        private void grdstockdetail_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

        }

        private void btn_add_perticular_Click(object sender, RoutedEventArgs e)
        {
        }

        private void datagrid_perticular_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

        }

        private void datagrid_perticular_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {

        }

        private void datagrid_perticular_1_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {

        }

        private void datagrid_perticular_1_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

        }

        private void txt_round_off_KeyDown(object sender, KeyEventArgs e)
        {
        }

        private void Grid_PreviewKeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {

        }

        private void btn_pertcular_1_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Convert.ToChar needs a one-character string; setting Handled to true drops the keystroke
        /// when amountValidation rejects that character against the box's current text.
        /// </summary>
        private void txtStock_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            char cc = System.Convert.ToChar(e.Text);
            EditTransaction et = new EditTransaction();
            e.Handled = !et.amountValidation(cc, ((TextBox)sender).Text);
        }

        private void txt_round_off_LostFocus(object sender, RoutedEventArgs e)
        {

        }

        private void btn_tax_close_Click(object sender, RoutedEventArgs e)
        {

        }

        private void hypPullOrder_Click(object sender, RoutedEventArgs e)
        {

        }

        private void cmb_account_LostFocus(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Loads the stored transaction with number ret, passes it and ret to a QC window through
        /// modelProperty, builds its document, and then shows the window without blocking; any
        /// error is logged together with the exception.
        /// </summary>
        private void Print(int ret)
        {
            try
            {

                cls_qc_tran_tbl _qc = new cls_qc_tran_tbl();
                _qc = stQCTranData.getTranDataForPrint(ret);
                QC _pinvoice = new QC();
                _pinvoice.modelProperty(_qc, ret);
                _pinvoice.showDocument();
                _pinvoice.Show();

            }
            catch (Exception ex)
            {
                _log.Error($"Error in Print():{ex.Message}", ex);
            }
        }

        private void chkIncludeVat_Checked(object sender, RoutedEventArgs e)
        {

        }

        private void txt_amount_LostFocus(object sender, RoutedEventArgs e)
        {

        }

        private void hypAdditionDetail_Click(object sender, RoutedEventArgs e)
        {

        }

        private void hyperlink1_Click(object sender, RoutedEventArgs e)
        {

        }

        private void hyperlink2_Click(object sender, RoutedEventArgs e)
        {

        }

        private void hypAddNewItem_Click(object sender, RoutedEventArgs e)
        {

        }

        private void btn_view_Click(object sender, RoutedEventArgs e)
        {

        }

        private void btn_print_Click(object sender, RoutedEventArgs e)
        {

        }

        private void btn_tax_add_Click(object sender, RoutedEventArgs e)
        {

        }

        private void chkIncGST_Click(object sender, RoutedEventArgs e)
        {

        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {

        }

        private void hypAddNewAccount_Click(object sender, RoutedEventArgs e)
        {
        }

        private void txt_tenant_val_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox _tmp = (TextBox)sender;
            decimal tmp = 0;
            // An empty box or non-numeric text is treated as 0.
            decimal.TryParse(_tmp.Text, out tmp);
            // The "0,0.00" pattern groups thousands and always shows at least two integer digits
            // under the current culture, so 1234.5 becomes 1,234.50 and 5 becomes 05.00.
            _tmp.Text = String.Format("{0:0,0.00}", tmp);
        }

        private void cmb_tran_mode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }
    }
}
