/*
 * Runs a WPF screen for entering, reopening, saving and printing credit note records. The
 * constructor clears the form and binds the account combo boxes from a database context. It then
 * loads a record when PropGetSet.voucher_id is set, and view() resets that id to 0. Saving checks
 * the fields and writes a creditnote_entry_tbl row, taking a new transaction number when the
 * record is new, then posts two ledger rows, clears the form and prints. Paired combo boxes share
 * one account list, so an index picked in one is copied to the other while the handler is
 * detached, and values pass between this screen and its popups through static PropGetSet members.
 */
using GalnoTix.model;
using GalnoTix.model_cs;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCCreditNoteTran.xaml
    /// </summary>
    public partial class UCCreditNoteTran : UserControl
    {
        /// <summary>
        /// Database context for every query and save here; loadAccount and btn_view_Click replace
        /// it with a new instance so later queries read current rows rather than values already
        /// cached.
        /// </summary>
        private KDEDBContext vm = new KDEDBContext(PropGetSet.Server);

        public UCCreditNoteTran()
        {
            // The Loaded handler is attached before the XAML is built; it only moves focus once
            // the control is shown.
            Loaded += UCReceipt_Loaded;
            InitializeComponent();
            clearValues();
            loadAccount();
            txt_ref_no.Text = getMax();
            // A nonzero voucher_id left by another screen opens that saved record at once instead
            // of a blank form.
            if (PropGetSet.voucher_id != 0)
            {
                view();
            }
        }

        /// <summary>
        /// Reference number suggested by PropGetSet for the "creditnote" series; save passes the
        /// digits of the used reference back through CheckInsertMax.
        /// </summary>
        private string getMax()
        {
            return PropGetSet.GetMax("creditnote");
        }

        private void UCReceipt_Loaded(object sender, RoutedEventArgs e)
        {
            txt_ref_no.Focus();
        }

        private void Rdcreditnote_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void RdCash_Checked(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Resets every field to a blank new entry. The shown transaction number is only a preview;
        /// btnSave_Click reads the counter again when it actually creates a record.
        /// </summary>
        private void clearValues()
        {
            txtid.Text = "";

            // If no transaction_number_tbl row has status 1, FirstOrDefault returns null and
            // reading creditnote_tran_no throws.
            txt_tr_no.Text = Convert.ToString(vm.transaction_number_tbl.FirstOrDefault(r => r.status == 1).creditnote_tran_no);

            txt_tran_date.Text = System.DateTime.Now.ToString();

            txt_ref_no.Text = getMax();
            cmbCash.SelectedIndex = 0;

            txt_amount.Text = "";
            txt_narration.Text = "";

            chkAllAccount.IsChecked = false;
            cmbStatus.SelectedIndex = 0;
            txt_clear_date.Text = DateTime.Now.ToString();

            loadAccount();
        }

        /// <summary>
        /// PreviewKeyUp on the grid gives keyboard shortcuts: Ctrl+P prints, Ctrl+F opens the
        /// record picker, Ctrl+S saves and Escape asks to close. P and F need Ctrl alone, while S
        /// is checked by bit mask, so Ctrl+Shift+S also saves.
        /// </summary>
        private void Grid_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (Keyboard.Modifiers == ModifierKeys.Control && Key.P == e.Key)
            {
                // Printing needs a saved record, which txtid holds only after view() loaded one.
                if (txtid.Text != "")
                {
                    string amtword = NumberToWord.WordConvert(Convert.ToDecimal(txt_amount.Text));
                    PrintInvoiceSetting.PrintReport(txtid.Text, "CreditNote", false, "", amtword);
                }
            }

            if (Keyboard.Modifiers == ModifierKeys.Control && Key.F == e.Key)
            {
                btn_view_Click(null, null);
                e.Handled = true;
            }

            if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                if (e.Key == Key.S)
                {
                    btnSave_Click(null, null);                    
                    e.Handled = true;
                }
            }

            if (e.Key == Key.Escape)
            {
                btnClose_Click(null, null);
            }
        }

        /// <summary>
        /// The context is renewed before the dialog so that view() afterwards sees rows saved
        /// elsewhere. If voucher_id is still 0 when the dialog closes, view() leaves the form
        /// unchanged.
        /// </summary>
        private void btn_view_Click(object sender, RoutedEventArgs e)
        {
            Popup.PopupCreditnote_master_view_grid p = new Popup.PopupCreditnote_master_view_grid();
            vm = new KDEDBContext(PropGetSet.Server);
            p.ShowDialog();
            view();
        }

        /// <summary>
        /// Fills the form from the record whose id is in PropGetSet.voucher_id, then sets that id
        /// back to 0 so a later screen or a later call does not load it again.
        /// </summary>
        private void view()
        {
            if (PropGetSet.voucher_id == 0)
            {
                return;
            }
            // Checking chkAllAccount makes BindAccount list all accounts, not only customers, so a
            // stored account_id of any type can be selected at the end.
            chkAllAccount.IsChecked = true;
            chkAllAccount_Checked(null, null);
            creditnote_entry_tbl cm = vm.creditnote_entry_tbl.FirstOrDefault(r => r.id == PropGetSet.voucher_id);

            if (cm != null)
            {
                chkAllAccount.IsChecked = true;
                loadAccount();
                txtid.Text = Convert.ToString(cm.id);
                txt_tr_no.Text = Convert.ToString(cm.tr_no);
                txt_ref_no.Text = Convert.ToString(cm.ref_no);
                txt_tran_date.Text = Convert.ToString(cm.tr_date);
                // iscash and status are stored as 0 or 1 and used straight as combo indexes,
                // matching how btnSave_Click maps them.
                cmbCash.SelectedIndex = Convert.ToInt32(cm.iscash);
                txt_amount.Text = Convert.ToString(cm.amount);
                txt_narration.Text = Convert.ToString(cm.narration);
                cmbStatus.SelectedIndex = Convert.ToInt32(cm.status);
                txt_clear_date.Text = Convert.ToString(cm.clearing_date);
                cmb_account.SelectedValue = cm.account_id;
            }
            PropGetSet.voucher_id = 0;
        }

        /// <summary>
        /// Rebinds both account lists on a fresh context and refreshes the transaction number
        /// preview. It also hides the bank and clearing panels and sets the cash combo back to
        /// index 0.
        /// </summary>
        private void loadAccount()
        {
            vm = new KDEDBContext(PropGetSet.Server);
            txt_tr_no.Text = Convert.ToString(vm.transaction_number_tbl.FirstOrDefault(r => r.status == 1).creditnote_tran_no);
            BindAccount();
            BindBankAccount();

            txt_tran_date.SelectedDate = System.DateTime.Now;
            panel_Bank.Visibility= Visibility.Collapsed;
            panel_clear.Visibility = Visibility.Collapsed;
            cmbCash.SelectedIndex = 0;
        }

        /// <summary>
        /// One list feeds both bank combos, so the same index in each points to the same account
        /// row, which the SelectionChanged handlers below rely on.
        /// </summary>
        private void BindBankAccount()
        {
            var ldgr = vm.vw_ac_account_master.Where(r => r.Is_cust_supp_other == "bank").ToList();
            cmb_account_bank.ItemsSource = ldgr;
            cmb_account_bank.DisplayMemberPath = "Name";
            cmb_account_bank.SelectedValuePath = "id";
            cmb_account_no_bank.ItemsSource = ldgr;
            cmb_account_no_bank.DisplayMemberPath = "ac_supp_cust_id";
            cmb_account_no_bank.SelectedValue = "id";
        }

        /// <summary>
        /// With chkAllAccount unchecked only rows whose Is_cust_supp_other is "customer" are
        /// offered. Both combos again share one list, so name and account code stay at matching
        /// indexes.
        /// </summary>
        private void BindAccount()
        {
            List<vw_ac_account_master> ldgr = null;

            if (chkAllAccount.IsChecked == true)
            {
                ldgr = vm.vw_ac_account_master.ToList();
                cmb_account.ItemsSource = ldgr;
            }
            else
            {
                ldgr = vm.vw_ac_account_master.Where(r => r.Is_cust_supp_other == "customer").ToList();
                cmb_account.ItemsSource = ldgr;
            }

            cmb_account.DisplayMemberPath = "Name";
            cmb_account.SelectedValuePath = "id";
            cmb_account_no.ItemsSource = ldgr;
            cmb_account_no.DisplayMemberPath = "ac_supp_cust_id";
            cmb_account_no.SelectedValue = "id";
        }

        /// <summary>
        /// Swapping in a new instance reruns the constructor, giving a blank form.
        /// </summary>
        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            ((ContentControl)Parent).Content = new UCCreditNoteTran();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // The dialog defaults to No, so pressing Enter keeps the screen open.
            if (MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
            {
                ((ContentControl)Parent).Content = new UCHomePage();
            }
        }

        private void chkAllAccount_Checked(object sender, RoutedEventArgs e)
        {
            loadAccount();
        }

        /// <summary>
        /// After the customer popup closes, PropGetSet.Account_Id is looked up. When it names an
        /// existing account the list is rebound and that account is selected with the handler
        /// detached; the id is then reset to 0 so a later lookup does not pick it again.
        /// </summary>
        private void hypAddNewAccount_Click(object sender, RoutedEventArgs e)
        {
            Popup.PopupCustomer popcustomer = new Popup.PopupCustomer(string.Empty);
            popcustomer.ShowDialog();
            vw_ac_account_master itm = vm.vw_ac_account_master.FirstOrDefault(r => r.id == PropGetSet.Account_Id);
            if (itm != null)
            {
                BindAccount();
                cmb_account.SelectionChanged -= cmb_account_no_SelectionChanged;
                cmb_account.SelectedValue = itm.id;
                cmb_account.SelectionChanged += cmb_account_no_SelectionChanged;
            }
            PropGetSet.Account_Id = 0;
        }

        private void hypAddNewAccount_creditnote_Click(object sender, RoutedEventArgs e)
        {
            Popup.PopupBank popbank = new Popup.PopupBank(string.Empty);
            popbank.ShowDialog();
            vw_ac_account_master itm = vm.vw_ac_account_master.FirstOrDefault(r => r.id == PropGetSet.Account_Id);
            if (itm != null)
            {
                BindBankAccount();
                cmb_account_bank.SelectionChanged -= cmb_account_no_creditnote_SelectionChanged;
                cmb_account_bank.SelectedValue = itm.id;
                cmb_account_bank.SelectionChanged += cmb_account_no_creditnote_SelectionChanged;
            }
            PropGetSet.Account_Id = 0;
        }

        private void cmb_account_LostFocus(object sender, RoutedEventArgs e)
        {
            // Text that matches no list entry leaves SelectedIndex at -1, so the text is cleared
            // and the user is offered to create the account.
            if (cmb_account.Text != "" && cmb_account.SelectedIndex == -1)
            {
                cmb_account.Text = "";
                cmb_account.Focus();
                if (MessageBox.Show("Invalid Account No. Do you want to add account?", "Warning", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    PropGetSet.FromMain = 1;
                    hypAddNewAccount_Click(null, null);
                }
            }
        }

        private void cmb_account_no_LostFocus(object sender, RoutedEventArgs e)
        {
            if (cmb_account_no.Text != "" && cmb_account_no.SelectedIndex == -1)
            {
                cmb_account_no.Text = "";
                cmb_account_no.Focus();
                if (MessageBox.Show("Invalid Account No. Do you want to add account?", "Warning", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    PropGetSet.FromMain = 1;
                    hypAddNewAccount_Click(null, null);
                }
            }
        }

        /// <summary>
        /// The name combo is set to the same index as the code combo, which is valid because
        /// BindAccount gives both the same list. The handler is detached meanwhile so setting the
        /// index does not call it again.
        /// </summary>
        private void cmb_account_no_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            cmb_account.SelectionChanged -= cmb_account_no_SelectionChanged;
            cmb_account.SelectedIndex = cmb_account_no.SelectedIndex;
            cmb_account.SelectionChanged += cmb_account_no_SelectionChanged;
            // The cast expects SelectedValue to be the whole account row; for anything else itm is
            // null and the balance label is not updated.
            model.vw_ac_account_master itm = cmb_account_no.SelectedValue as model.vw_ac_account_master;
            if (itm != null)
            {
                long ac_id = Convert.ToInt64(itm.id);
                balnace(ac_id);
            }
        }

        /// <summary>
        /// Mirrors the name combo's index onto the code combo, detaching the handler for the same
        /// reason.
        /// </summary>
        private void cmb_account_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            cmb_account_no.SelectionChanged -= cmb_account_SelectionChanged;
            cmb_account_no.SelectedIndex = cmb_account.SelectedIndex;
            cmb_account_no.SelectionChanged += cmb_account_SelectionChanged;
        }

        private void cmb_account_creditnote_LostFocus(object sender, RoutedEventArgs e)
        {
            if (cmb_account_bank.Text != "" && cmb_account_bank.SelectedIndex == -1)
            {
                cmb_account_bank.Text = "";
                cmb_account_bank.Focus();
                if (MessageBox.Show("Invalid Account No. Do you want to add account?", "Warning", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    PropGetSet.FromMain = 1;
                    hypAddNewAccount_creditnote_Click(null, null);
                }
            }
        }

        private void cmb_account_no_creditnote_LostFocus(object sender, RoutedEventArgs e)
        {
            if (cmb_account_no_bank.Text != "" && cmb_account_no_bank.SelectedIndex == -1)
            {
                cmb_account_no_bank.Text = "";
                cmb_account_no_bank.Focus();
                if (MessageBox.Show("Invalid Account No. Do you want to add account?", "Warning", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    PropGetSet.FromMain = 1;
                    hypAddNewAccount_creditnote_Click(null, null);
                }
            }
        }

        private void cmb_account_no_creditnote_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            cmb_account_bank.SelectionChanged -= cmb_account_no_creditnote_SelectionChanged;
            cmb_account_bank.SelectedIndex = cmb_account_no_bank.SelectedIndex;
            cmb_account_bank.SelectionChanged += cmb_account_no_creditnote_SelectionChanged;
        }

        private void cmb_account_creditnote_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            cmb_account_no_bank.SelectionChanged -= cmb_account_creditnote_SelectionChanged;
            cmb_account_no_bank.SelectedIndex = cmb_account_bank.SelectedIndex;
            cmb_account_no_bank.SelectionChanged += cmb_account_creditnote_SelectionChanged;
        }

        /// <summary>
        /// SelectionChanged can fire while InitializeComponent is still building the XAML, before
        /// panel_clear is assigned, hence the null check. Index 0 hides the clearing date and any
        /// other index shows it.
        /// </summary>
        private void cmbStatus_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (panel_clear == null)
            {
                return;
            }
            if (cmbStatus.SelectedIndex == 0)
            {
                panel_clear.Visibility= Visibility.Collapsed;
            }
            else
            {
                panel_clear.Visibility = Visibility.Visible;
            }
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            creditnote_entry_tbl creditnote_tbl = null;

            bool flg = true; string msg = string.Empty;
            // Every failed check adds its own line to msg, so one message box lists all problems
            // before the method stops.
            if (string.IsNullOrEmpty(txt_tr_no.Text))
            {
                msg = "Please Enter Valid Voucher No\n";
                flg = false;
            }
            if (cmb_account.SelectedIndex == -1)
            {
                msg += "Please Enter Valid Account \n";
                flg = false;
            }
            decimal amountCheck;
            if (!decimal.TryParse(txt_amount.Text, out amountCheck))
            {
                msg += "Please Enter Valid Amount \n";
                flg = false;
            }

            if (!flg)
            {
                MessageBox.Show(msg);
                return;
            }

            // A filled txtid means an existing record is edited; if its row is gone, the code
            // falls through and creates a new one.
            if (txtid.Text != "")
            {
                long voucher_old_id = Convert.ToInt64(txtid.Text);
                creditnote_tbl = vm.creditnote_entry_tbl.FirstOrDefault(r => r.id == voucher_old_id);
            }
            if (creditnote_tbl == null)
            {
                creditnote_tbl = new creditnote_entry_tbl();
                transaction_number_tbl trnumber = vm.transaction_number_tbl.FirstOrDefault(r => r.status == 1);
                // Reload reads the counter from the database again rather than from the context
                // cache. For example, a stored value of 57 gives this record tr_no 57 and leaves
                // 58 to be saved with it.
                vm.Entry(trnumber).Reload();
                txt_tr_no.Text = Convert.ToString(trnumber.creditnote_tran_no);
                trnumber.creditnote_tran_no = trnumber.creditnote_tran_no + 1;
            }

            creditnote_tbl.tr_no = Convert.ToInt64(txt_tr_no.Text);
            // An empty reference takes the transaction number, so ref_no is never left blank.
            if (string.IsNullOrEmpty(txt_ref_no.Text))
            {
                creditnote_tbl.ref_no = txt_tr_no.Text;
            }
            else { creditnote_tbl.ref_no = txt_ref_no.Text; }

            if (!string.IsNullOrWhiteSpace(txt_tran_date.Text))
            {
                creditnote_tbl.tr_date = Convert.ToDateTime(txt_tran_date.Text);
            }
            // account_id is only set when the code combo has a selection; the check above tested
            // the name combo, which the handlers keep at the same index.
            if (cmb_account_no.SelectedIndex != -1)
            {
                creditnote_tbl.account_id = (cmb_account_no.SelectedValue as model.vw_ac_account_master).id;
            }

            creditnote_tbl.iscash = cmbCash.SelectedIndex == 0 ? 0 : 1;
            // The amount has been checked above. Only the keystroke filter below limits what
            // can be typed.
            creditnote_tbl.amount = Convert.ToDecimal(txt_amount.Text);
            creditnote_tbl.narration = txt_narration.Text;
            creditnote_tbl.status = cmbStatus.SelectedIndex == 0 ? 0 : 1;
            // A clearing date is stored only when status is 1; with status 0 an edited record
            // keeps whatever clearing_date it already had.
            if (!string.IsNullOrWhiteSpace(txt_clear_date.Text) && creditnote_tbl.status==1)
            {
                creditnote_tbl.clearing_date = Convert.ToDateTime(txt_clear_date.Text);
            }
            if (txtid.Text == "")
            {
                vm.creditnote_entry_tbl.Add(creditnote_tbl);
                if (!string.IsNullOrEmpty(creditnote_tbl.ref_no) && creditnote_tbl.ref_no.Any(char.IsDigit))
                {
                    // Only the digits of the reference are passed on, for example "CN-0042"
                    // becomes 42. A reference with no digits leaves the maximum as it is.
                    PropGetSet.CheckInsertMax("creditnote", Convert.ToInt64(new string(creditnote_tbl.ref_no.Where(char.IsDigit).ToArray())));
                }
            }

            // Saving first gives a new record its id, which both ledger rows and LedgerEntry need
            // below.
            vm.SaveChanges();
            

            List<ledger_tran_tbl> ldgr = new List<ledger_tran_tbl>();
            // Two rows for the same amount are built: one on the chosen account with flag false,
            // and one on account 27 with flag true that also carries the account name.
            ldgr.Add(PropGetSet.InsertLedgerList(13, creditnote_tbl.account_id, creditnote_tbl.amount, Convert.ToString(creditnote_tbl.tr_no), creditnote_tbl.ref_no, creditnote_tbl.tr_date, null, creditnote_tbl.id,false, creditnote_tbl.narration));
            ldgr.Add(PropGetSet.InsertLedgerList(13, 27, creditnote_tbl.amount, Convert.ToString(creditnote_tbl.tr_no), creditnote_tbl.ref_no, creditnote_tbl.tr_date, null, creditnote_tbl.id,true, creditnote_tbl.narration, 1, cmb_account.Text));
            PropGetSet.LedgerEntry(13, ldgr,creditnote_tbl.id);
            vm.SaveChanges();

            MessageBox.Show("Record Save Successfully");
                // The selected account is read before clearValues rebinds the combos, which would
                // otherwise lose the selection.
                var itm = cmb_account_no.SelectedValue as model.vw_ac_account_master;
                clearValues();
                string amtword = NumberToWord.WordConvert(Convert.ToDecimal(creditnote_tbl.amount));
                if (itm != null)
                {
                    long ac_id = Convert.ToInt64(itm.id);
                    balnace(ac_id);                
                }
            // The printout gets the balance text left in lblBalance; if no account was captured,
            // that is whatever the label showed before.
            PrintInvoiceSetting.PrintReport(Convert.ToString(creditnote_tbl.id), "CreditNote", false, lblBalance.Content.ToString(), amtword);
        }

        /// <summary>
        /// Turns the ledger balance into label text. For example, 250 gives "Rs. 250 to be
        /// received", while -250 times mul gives "Rs. 250 to be paid". Zero and null both go to the
        /// else branch.
        /// </summary>
        private void balnace(long ac_id)
        {
            int mul = -1;
            decimal? result = PropGetSet.GetLedgerBalance(ac_id);
            if (result > 0)
            {
                lblBalance.Content = string.Format("Rs. {0} to be received", result);
            }
            else
            {
                lblBalance.Content = string.Format("Rs. {0} to be paid", result * mul);

            }
        }

        /// <summary>
        /// Checks the text as it would be after the keystroke and rejects the keystroke when it
        /// does not match. A lone "-" as the whole text is let through first.
        /// </summary>
        private void txtStock_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (e.Text == "-" &&
                ((sender as TextBox).Text.Insert(
                  (sender as TextBox).SelectionStart, e.Text).Length == 1))
            {
                e.Handled = false;
            }
            else
            {
                System.Text.RegularExpressions.Regex regex =
                                   new System.Text.RegularExpressions.Regex(@"[-]?$^[0-9]+$|^[0-9]*[.]{0,1}[0-9]*$");
                string textToCheck = (sender as TextBox).Text.Insert(
                               (sender as TextBox).SelectionStart,
                               e.Text);
                // A leading minus is removed before matching, so "-3.5" is tested as "3.5". The
                // second alternative accepts digits with at most one dot: "12.5" passes, while
                // "1.2.3" is rejected.
                if (textToCheck != "" && textToCheck[0] == '-')
                {
                    textToCheck = textToCheck.Substring(1, textToCheck.Length - 1);
                }
                e.Handled = !regex.IsMatch(textToCheck);
            }
        }

        private void cmbCash_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void cmb_account_bank_LostFocus(object sender, RoutedEventArgs e)
        {

        }

        private void cmb_account_bank_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void cmb_account_no_bank_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void cmb_account_no_bank_LostFocus(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// The same print as Ctrl+P, except that PropGetSet.FromPrintButton is set to 1 first.
        /// </summary>
        private void btn_print_Click(object sender, RoutedEventArgs e)
        {
            if (txtid.Text != "")
            {
                PropGetSet.FromPrintButton = 1;
                string amtword = NumberToWord.WordConvert(Convert.ToDecimal(txt_amount.Text));
                PrintInvoiceSetting.PrintReport(txtid.Text, "CreditNote", false, "", amtword);
            }
        }

        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            PropGetSet.OpenYoutubeHelp("Credit Note");
        }
    }
}
