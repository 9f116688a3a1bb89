/*
 * Runs a payment voucher screen: it fills the account pickers, loads a stored payment when
 * PropGetSet.voucher_id is set, checks and saves the entry, writes two ledger rows for it, then
 * clears the form and prints the voucher. All database work goes through the shared vm context.
 * Each name combo and its account-number twin are bound to the same list, so their indexes line
 * up, and the SelectionChanged handlers copy one index to the other. Static PropGetSet fields
 * carry voucher and new-account ids to and from the popups, and are set back to 0 after use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalnoTix.model_cs;
using System.Data.Entity;
using Syncfusion.UI.Xaml.Grid;
using System.Windows;
using GalnoTix.model;
using System.Windows.Controls;
using System.Windows.Input;
using System.Text.RegularExpressions;



namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCPaymentTran.xaml
    /// </summary>
    public partial class UCPaymentTran : UserControl
    {
        /// <summary>
        /// Shared context for every query and save here. loadAccount and btn_view_Click swap in a
        /// new one, so entities read before such a call are not tracked by the replacement.
        /// </summary>
        KDEDBContext vm = new KDEDBContext(PropGetSet.Server);

        /// <summary>
        /// Builds a blank form with the next numbers filled in. If another screen set
        /// PropGetSet.voucher_id beforehand, that payment is then loaded into the form.
        /// </summary>
        public UCPaymentTran()
        {
            // Focus is set in the Loaded handler, because the control must be in the visual tree
            // before txt_ref_no can take focus.
            this.Loaded += UCReceipt_Loaded;

            InitializeComponent();
            clearValues();
            loadAccount();
            txt_ref_no.Text = getMax();

            if (PropGetSet.voucher_id != 0)
            {
                view();
            }
        }

        private string getMax()
        {
            return PropGetSet.GetMax("payment", 0);
        }
        void UCReceipt_Loaded(object sender, RoutedEventArgs e)
        {
            txt_ref_no.Focus();
        }
        private void RdBank_Checked(object sender, RoutedEventArgs e)
        {
        }
        private void RdCash_Checked(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Resets every input to a new-voucher state and rebinds the accounts. Because
        /// chkAllAccount is unchecked first, the account list falls back to suppliers only. It
        /// needs a transaction_number_tbl row with status 1; without one, v is null and reading
        /// payment_tran_no throws.
        /// </summary>
        private void clearValues()
        {
            txtid.Text = "";
            var v = vm.transaction_number_tbl.FirstOrDefault(r => r.status == 1);
            txt_tr_no.Text = Convert.ToString(v.payment_tran_no); ;
            txt_tran_date.Text = Convert.ToString(System.DateTime.Now);
            txt_ref_no.Text = getMax();

            cmbCash.SelectedIndex = 0;
            txt_amount.Text = "";
            txt_narration.Text = "";
            chkAllAccount.IsChecked = false;


            txt_bank_cheque.Text = "";
            cmbStatus.SelectedIndex = 0;
            txt_clear_date.Text = Convert.ToString(System.DateTime.Now);


            loadAccount();
        }

        /// <summary>
        /// Keyboard shortcuts. Ctrl+P prints only when a saved voucher is loaded (txtid not empty).
        /// Ctrl+F opens the search, and Escape asks before closing. The first two tests need
        /// Control alone, while the Ctrl+S test masks the modifiers, so Ctrl+Shift+S also saves.
        /// </summary>
        private void Grid_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (Keyboard.Modifiers == ModifierKeys.Control)
            {
                if (Key.P == e.Key && txtid.Text != "")
                {
                    // Convert.ToDecimal throws if the amount box holds no number at this point.
                    var amount_word = NumberToWord.WordConvert(Convert.ToDecimal(txt_amount.Text));
                    PrintInvoiceSetting.PrintReport(txtid.Text, "Payment", false, lblBalance.Content.ToString(), amount_word);
                }
            }
            if (Keyboard.Modifiers == ModifierKeys.Control)
            {
                if (Key.F == e.Key)
                {
                    btn_view_Click(null, null);
                    e.Handled = true;
                }
            }

            if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control && e.Key == Key.S)
            {
                btnSave_Click(null, null);
                e.Handled = true;
            }
            if (e.Key == Key.Escape)
            {
                btnClose_Click(null, null);
            }
        }
        /// <summary>
        /// A fresh context is made before the popup opens, so the record the popup picks is read
        /// from current data rather than from entities cached earlier.
        /// </summary>
        private void btn_view_Click(object sender, RoutedEventArgs e)
        {
            Popup.PopupPayment_master_view_grid viw = new Popup.PopupPayment_master_view_grid();
            vm = new KDEDBContext(PropGetSet.Server);
            viw.ShowDialog();

            view();
        }
        /// <summary>
        /// Fills the form from the payment whose id is in PropGetSet.voucher_id. It returns at once
        /// when that id is 0, for example when the popup closed with nothing picked.
        /// </summary>
        private void view()
        {
            if (PropGetSet.voucher_id == 0)
            {
                return;
            }
            // Switches to the all-accounts list first, so a payment whose account is not a
            // supplier can still be selected in cmb_account.
            chkAllAccount.IsChecked = true;
            chkAllAccount_Checked(null, null);

            var v = vm.payment_entry_tbl.FirstOrDefault(r => r.id == PropGetSet.voucher_id);
            if (v != null)
            {
                chkAllAccount.IsChecked = true;
                loadAccount();
                txtid.Text = Convert.ToString(v.id);
                txt_tr_no.Text = Convert.ToString(v.tr_no);
                txt_ref_no.Text = Convert.ToString(v.ref_no);
                txt_tran_date.Text = Convert.ToString(v.tr_date);

                cmbCash.SelectedIndex = Convert.ToInt32(v.iscash);
                txt_amount.Text = Convert.ToString(v.amount);
                txt_narration.Text = Convert.ToString(v.narration);


                cmbStatus.SelectedIndex = Convert.ToInt32(v.status);
                txt_bank_cheque.Text = Convert.ToString(v.checkno);
                txt_clear_date.Text = Convert.ToString(v.clearing_date);
                txt_bounce_amount.Text = Convert.ToString(v.bounce_amount);
                cmb_account.SelectedValue = v.account_id;
                cmb_account_bank.SelectedValue = v.bank_account_id;
            }
            // The id is cleared even when no row matched, so a later view call does not reload the
            // same voucher.
            PropGetSet.voucher_id = 0;


        }
        /// <summary>
        /// Opens a new context, shows the next payment transaction number from the status-1 row,
        /// rebinds both account lists, and resets the date, the cash/bank choice and the bank,
        /// clearing and bounce panels.
        /// </summary>
        private void loadAccount()
        {


            vm = new KDEDBContext(PropGetSet.Server);

            var v = vm.transaction_number_tbl.FirstOrDefault(r => r.status == 1);
            txt_tr_no.Text = Convert.ToString(v.payment_tran_no);



            BindAccount();
            BindBankAccount();

            txt_tran_date.SelectedDate = DateTime.Now;

            panel_Bank.Visibility = Visibility.Collapsed;
            panel_clear.Visibility = Visibility.Collapsed;
            panel_bounce.Visibility = Visibility.Collapsed;
            cmbCash.SelectedIndex = 0;

        }
        /// <summary>
        /// Binds only accounts whose Is_cust_supp_other is "bank". The name combo and the number
        /// combo share one list, so the same index means the same account in both.
        /// </summary>
        private void BindBankAccount()
        {
            var v = vm.vw_ac_account_master.Where(r => r.Is_cust_supp_other == "bank").ToList();
            cmb_account_bank.ItemsSource = v;
            cmb_account_bank.DisplayMemberPath = "Name";
            cmb_account_bank.SelectedValuePath = "id";

            cmb_account_no_bank.ItemsSource = v;
            cmb_account_no_bank.DisplayMemberPath = "ac_supp_cust_id";
            cmb_account_no_bank.SelectedValue = "id";
        }
        /// <summary>
        /// Lists all accounts when chkAllAccount is checked and suppliers only otherwise.
        /// cmb_account_no receives the same list instance, which keeps the two combos
        /// index-aligned. Because cmb_account_no has no SelectedValuePath, its SelectedValue is the
        /// vw_ac_account_master item itself, and the casts elsewhere rely on that.
        /// </summary>
        private void BindAccount()
        {
            List<vw_ac_account_master> v = null;
            if (chkAllAccount.IsChecked == true)
            {
                v = vm.vw_ac_account_master.ToList();
                cmb_account.ItemsSource = v;
            }
            else
            {
                v = vm.vw_ac_account_master.Where(r => r.Is_cust_supp_other == "supplier").ToList();
                cmb_account.ItemsSource = v;
            }
            cmb_account.DisplayMemberPath = "Name";
            cmb_account.SelectedValuePath = "id";

            cmb_account_no.ItemsSource = v;
            cmb_account_no.DisplayMemberPath = "ac_supp_cust_id";
            cmb_account_no.SelectedValue = "id";
        }
        /// <summary>
        /// Resets by replacing the whole control in its parent with a new instance, which reruns
        /// the constructor and picks up fresh numbers.
        /// </summary>
        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            ((ContentControl)this.Parent).Content = new UCPaymentTran();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxResult result = MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
            if (result == MessageBoxResult.Yes)
            {
                ((ContentControl)this.Parent).Content = new UCHomePage();
            }
        }

        private void chkAllAccount_Checked(object sender, RoutedEventArgs e)
        {
            BindAccount();
        }

        /// <summary>
        /// Opens the add-account popup and then reads the new id it leaves in
        /// PropGetSet.Account_Id. If that account exists, the list is rebound and the account is
        /// selected. The handler is detached during the assignment so the programmatic selection
        /// does not run it. Account_Id is reset so a stale id is never reused.
        /// </summary>
        private void hypAddNewAccount_Click(object sender, RoutedEventArgs e)
        {
            PropGetSet.FromMain = 1;
            Popup.PopupSupplierAccount psupplier = new Popup.PopupSupplierAccount(string.Empty);
            psupplier.ShowDialog();
            var vw = vm.vw_ac_account_master.FirstOrDefault(r => r.id == PropGetSet.Account_Id);
            if (vw != null)
            {
                BindAccount();
                cmb_account.SelectionChanged -= cmb_account_no_SelectionChanged;
                cmb_account.SelectedValue = vw.id;
                cmb_account.SelectionChanged += cmb_account_no_SelectionChanged;
            }
            PropGetSet.Account_Id = 0;

        }

        /// <summary>
        /// Same flow as hypAddNewAccount_Click, but for bank accounts, using the bank popup and the
        /// bank combos.
        /// </summary>
        private void hypAddNewAccount_bank_Click(object sender, RoutedEventArgs e)
        {
            PropGetSet.FromMain = 1;
            Popup.PopupBank p = new Popup.PopupBank(string.Empty);
            p.ShowDialog();
            var vw = vm.vw_ac_account_master.FirstOrDefault(r => r.id == PropGetSet.Account_Id);
            if (vw != null)
            {
                BindBankAccount();
                cmb_account_bank.SelectionChanged -= cmb_account_no_bank_SelectionChanged;
                cmb_account_bank.SelectedValue = vw.id;
                cmb_account_bank.SelectionChanged += cmb_account_no_bank_SelectionChanged;
            }
            PropGetSet.Account_Id = 0;

        }

        /// <summary>
        /// Text typed into the editable combo that matches no item leaves SelectedIndex at -1. The
        /// text is then cleared, focus is kept, and the user is offered the add-account popup.
        /// </summary>
        private void cmb_account_LostFocus(object sender, RoutedEventArgs e)
        {
            if (cmb_account.Text != "")
            {
                if (cmb_account.SelectedIndex == -1)
                {
                    cmb_account.Text = "";
                    cmb_account.Focus();
                    if (MessageBox.Show("Invalid Account No. Do you want to add account?", "Warning", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                    {
                        hypAddNewAccount_Click(null, null);
                    }
                }
            }
        }
        private void cmb_account_no_LostFocus(object sender, RoutedEventArgs e)
        {
            if (cmb_account_no.Text != "")
            {
                if (cmb_account_no.SelectedIndex == -1)
                {
                    cmb_account_no.Text = "";
                    cmb_account_no.Focus();
                    if (MessageBox.Show("Invalid Account No. Do you want to add account?", "Warning", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                    {
                        hypAddNewAccount_Click(null, null);
                    }
                }
            }
        }
        /// <summary>
        /// Copies the number combo's index to the name combo, with this handler detached from
        /// cmb_account during the copy so the assignment does not re-enter it. It then shows the
        /// chosen account's balance.
        /// </summary>
        private void cmb_account_no_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            cmb_account.SelectionChanged -= cmb_account_no_SelectionChanged;
            cmb_account.SelectedIndex = cmb_account_no.SelectedIndex;
            cmb_account.SelectionChanged += cmb_account_no_SelectionChanged;
            var account = cmb_account_no.SelectedValue as vw_ac_account_master;
            if (account != null)
            {
                var ac_id = Convert.ToInt64(account.id);
                balnace(ac_id);
            }
        }
        /// <summary>
        /// Mirror of the handler above, from the name combo to the number combo. This direction
        /// does not refresh the balance.
        /// </summary>
        private void cmb_account_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            cmb_account_no.SelectionChanged -= cmb_account_SelectionChanged;
            cmb_account_no.SelectedIndex = cmb_account.SelectedIndex;
            cmb_account_no.SelectionChanged += cmb_account_SelectionChanged;
        }
        private void cmb_account_bank_LostFocus(object sender, RoutedEventArgs e)
        {
            if (cmb_account_bank.Text != "")
            {
                if (cmb_account_bank.SelectedIndex == -1)
                {
                    cmb_account_bank.Text = "";
                    cmb_account_bank.Focus();
                    if (MessageBox.Show("Invalid Account No. Do you want to add account?", "Warning", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                    {
                        hypAddNewAccount_bank_Click(null, null);
                    }
                }
            }
        }
        private void cmb_account_no_bank_LostFocus(object sender, RoutedEventArgs e)
        {
            if (cmb_account_no_bank.Text != "")
            {
                if (cmb_account_no_bank.SelectedIndex == -1)
                {
                    cmb_account_no_bank.Text = "";
                    cmb_account_no_bank.Focus();
                    if (MessageBox.Show("Invalid Account No. Do you want to add account?", "Warning", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                    {
                        hypAddNewAccount_bank_Click(null, null);
                    }
                }
            }
        }
        private void cmb_account_no_bank_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            cmb_account_bank.SelectionChanged -= cmb_account_no_bank_SelectionChanged;
            cmb_account_bank.SelectedIndex = cmb_account_no_bank.SelectedIndex;
            cmb_account_bank.SelectionChanged += cmb_account_no_bank_SelectionChanged;
        }
        private void cmb_account_bank_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            cmb_account_no_bank.SelectionChanged -= cmb_account_bank_SelectionChanged;
            cmb_account_no_bank.SelectedIndex = cmb_account_bank.SelectedIndex;
            cmb_account_no_bank.SelectionChanged += cmb_account_bank_SelectionChanged;
        }
        /// <summary>
        /// Index 1 shows the clearing-date panel and index 2 the bounce panel, and index 0 shows
        /// neither. The null check covers the event firing while InitializeComponent is still
        /// building the tree, before panel_clear exists.
        /// </summary>
        private void cmbStatus_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (panel_clear == null)
            {
                return;
            }

            if (cmbStatus.SelectedIndex == 1)
            {
                panel_clear.Visibility = Visibility.Visible;
            }
            else
            {
                panel_clear.Visibility = Visibility.Collapsed;
            }
            if (cmbStatus.SelectedIndex == 2)
            {
                panel_bounce.Visibility = Visibility.Visible;
            }
            else
            {
                panel_bounce.Visibility = Visibility.Collapsed;

            }
        }
        /// <summary>
        /// Collects every validation message into one string, so all problems are shown together
        /// and nothing is written if any check fails.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {

            payment_entry_tbl t = null;
            bool blSave = true;
            string strSaveErrors = string.Empty;
            if (string.IsNullOrEmpty(txt_tr_no.Text))
            {
                strSaveErrors = "Please Enter Valid Voucher No" + "\n";
                blSave = false;
            }
            if (cmb_account.SelectedIndex == -1)
            {
                strSaveErrors += "Please Enter Valid Account " + "\n";
                blSave = false;
            }
            decimal amountCheck;
            if (!decimal.TryParse(txt_amount.Text, out amountCheck))
            {
                strSaveErrors += "Please Enter Valid Amount" + "\n";
                blSave = false;
            }
            // Cash/bank index 1 means bank, which needs a bank account. Status index 2 (bounce)
            // needs a numeric charge.
            if (cmbCash.SelectedIndex == 1 && cmb_account_no_bank.SelectedIndex == -1)
            {
                strSaveErrors += "Please Enter Valid Bank Account" + "\n";
                blSave = false;
            }

            if (cmbStatus.SelectedIndex == 2)
            {
                if (!decimal.TryParse(txt_bounce_amount.Text, out _))
                {
                    strSaveErrors += "Please Enter Valid Banck Charges" + "\n";
                    blSave = false;
                }
            }

            if (!blSave)
            {
                MessageBox.Show(strSaveErrors);
                return;
            }

            // Edits the loaded payment when txtid holds an id. Otherwise it creates a new one and
            // raises payment_tran_no on the status-1 row. That row is tracked by vm, so the
            // increment is stored by the SaveChanges below.
            if (txtid.Text != "")
            {
                var payment_id_old = Convert.ToInt64(txtid.Text);
                t = vm.payment_entry_tbl.FirstOrDefault(r => r.id == payment_id_old);

            }
            if (t == null)
            {
                t = new payment_entry_tbl();
                var v1 = vm.transaction_number_tbl.FirstOrDefault(r => r.status == 1);
                v1.payment_tran_no = v1.payment_tran_no + 1;

            }
            t.tr_no = Convert.ToInt64(txt_tr_no.Text);
            // An empty reference number falls back to the transaction number, for example tr_no 57
            // gives ref_no "57".
            if (string.IsNullOrEmpty(txt_ref_no.Text))
            {
                t.ref_no = txt_tr_no.Text;
            }
            else
            {
                t.ref_no = txt_ref_no.Text;
            }

            if (!string.IsNullOrWhiteSpace(txt_tran_date.Text))
            {
                t.tr_date = Convert.ToDateTime(txt_tran_date.Text);
            }

            if (cmb_account_no.SelectedIndex != -1)
            {
                t.account_id = (cmb_account_no.SelectedValue as vw_ac_account_master).id;
            }

            t.iscash = cmbCash.SelectedIndex == 0 ? 0 : 1;


            t.amount = Convert.ToDecimal(txt_amount.Text);
            t.narration = txt_narration.Text;

            if (cmb_account_no_bank.SelectedIndex != -1)
            {
                t.bank_account_id = (cmb_account_no_bank.SelectedValue as vw_ac_account_master).id;
            }
            t.checkno = txt_bank_cheque.Text;
            // Bank charges are stored whenever the box holds a number, whatever the status.
            if (decimal.TryParse(txt_bounce_amount.Text, out decimal bounce))
                t.bounce_amount = bounce;
            t.status = cmbStatus.SelectedIndex;
            if (!string.IsNullOrWhiteSpace(txt_clear_date.Text))
            {
                // A clearing date is stored only for status 1 (clear). For other statuses any
                // earlier value on an edited row is left as it was.
                if (t.status == 1)
                    t.clearing_date = Convert.ToDateTime(txt_clear_date.Text);
            }


            if (txtid.Text == "")
            {
                vm.payment_entry_tbl.Add(t);
                // Only the digits of the reference are passed on. For example "PV-0042" becomes
                // "0042", which is 42. A reference with more than 19 digits overflows
                // Convert.ToInt64.
                if (!string.IsNullOrEmpty(t.ref_no) && t.ref_no.Any(char.IsDigit))
                    PropGetSet.CheckInsertMax("payment", Convert.ToInt64(new string(t.ref_no.Where(char.IsDigit).ToArray())), 0);
            }

            // Saved before the ledger rows are built, because t.id goes into every ledger row and
            // into the print call.
            vm.SaveChanges();
            List<ledger_tran_tbl> l = new List<ledger_tran_tbl>();
            // Each payment makes two ledger rows with the same amount, one with the flag true and
            // one with false. For cash, the other side is account 3 and the label is "Cash". For
            // bank, it is the chosen bank account, labeled with the bank name.
            if (cmbCash.SelectedIndex == 0)
            {
                l.Add(PropGetSet.InsertLedgerList(11, t.account_id, t.amount, t.tr_no.ToString(), t.ref_no, t.tr_date, null, t.id, true, t.narration + ":" + t.checkno, 1, "Cash", 0M));
                l.Add(PropGetSet.InsertLedgerList(11, 3, t.amount, t.tr_no.ToString(), t.ref_no, t.tr_date, null, t.id, false, t.narration + ":" + t.checkno, 1, "Cash", 0M));
            }
            else if (cmbCash.SelectedIndex == 1)
            {
                // The flag is 1 while the cheque is Pending or Clear and 0 once it is Bounce. Cash
                // rows always pass 1.
                long status = 1;
                if (cmbStatus.SelectedIndex == 2)
                {
                    status = 0;
                }
                l.Add(PropGetSet.InsertLedgerList(11, t.account_id, t.amount, t.tr_no.ToString(), t.ref_no, t.tr_date, null, t.id, true, t.narration + ":" + t.checkno, status, cmb_account_bank.Text, 0M));
                l.Add(PropGetSet.InsertLedgerList(11, t.bank_account_id, t.amount, t.tr_no.ToString(), t.ref_no, t.tr_date, null, t.id, false, t.narration + ":" + t.checkno, status, cmb_account_bank.Text, 0M));
            }
            PropGetSet.LedgerEntry(11, l, t.id);
            vm.SaveChanges();

            MessageBox.Show("Record Save Successfully");

            // Read before clearValues, because clearValues rebinds the combos and the selection is
            // lost.
            var account = cmb_account_no.SelectedValue as vw_ac_account_master;


            clearValues();
            // Uses t.amount, because clearValues has already emptied the amount box.
            var Amt = NumberToWord.WordConvert(Convert.ToDecimal(t.amount));


            if (account != null)
            {
                var ac_id = Convert.ToInt64(account.id);
                balnace(ac_id);
            }
            PrintInvoiceSetting.PrintReport(Convert.ToString(t.id), "Payment", false, lblBalance.Content.ToString(), Amt);

        }

        /// <summary>
        /// Shows a positive balance as receivable. Zero or negative is shown as payable, with the
        /// sign flipped: -250 becomes "Rs. 250 to be paid". A null balance prints an empty amount
        /// with "to be paid".
        /// </summary>
        private void balnace(long ac_id)
        {
            int changeType = -1;
            decimal? bal = PropGetSet.GetLedgerBalance(ac_id);
            if (bal > 0)
            {
                lblBalance.Content = string.Format("Rs. {0} to be received", bal);
            }
            else
            {
                lblBalance.Content = string.Format("Rs. {0} to be paid", (bal * changeType));
            }
        }

        /// <summary>
        /// Tests the text as it would read after this keystroke. A lone "-" is allowed. Otherwise
        /// one leading "-" is stripped and the rest must be digits with at most one dot. For
        /// example, "12" plus "." gives "12." and is accepted, while "1.2" plus "." gives "1.2."
        /// and is rejected.
        /// </summary>
        private void txtStock_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (e.Text == "-")
            {
                if ((sender as TextBox).Text.Insert((sender as TextBox).SelectionStart, e.Text).Length == 1)
                {
                    e.Handled = false;
                    return;
                }
            }

            Regex reg = new Regex(@"[-]?$^[0-9]+$|^[0-9]*[.]{0,1}[0-9]*$");

            var txt1 = (sender as TextBox).Text.Insert((sender as TextBox).SelectionStart, e.Text);
            if (txt1 != "")
            {
                if (txt1[0] == '-')
                {
                    txt1 = txt1.Substring(1, txt1.Length - 1);
                }

            }
            e.Handled = !reg.IsMatch(txt1);

        }

        /// <summary>
        /// Index 1 (bank) shows the bank panel, and cash hides it.
        /// </summary>
        private void cmbCash_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cmbCash.SelectedIndex == 1)
            {
                panel_Bank.Visibility = Visibility.Visible;
            }
            else
            {
                panel_Bank.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Prints only a saved voucher, and sets PropGetSet.FromPrintButton to 1 just before the
        /// report call.
        /// </summary>
        private void btn_print_Click(object sender, RoutedEventArgs e)
        {
            if (txtid.Text != "")
            {
                PropGetSet.FromPrintButton = 1;
                var Amt = NumberToWord.WordConvert(Convert.ToDecimal(txt_amount.Text));
                PrintInvoiceSetting.PrintReport(txtid.Text, "Payment", false, lblBalance.Content.ToString(), Amt);
            }
        }

        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            PropGetSet.OpenYoutubeHelp("Payment");
        }
    }
}
