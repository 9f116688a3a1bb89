/*
 * Runs a WPF form for entering, loading, saving and printing one bank or cash entry. The
 * constructor fills a blank form from the database context. If a voucher id is waiting in the
 * shared PropGetSet state, it then loads that entry; the search popup sets the same id. Saving
 * validates the fields and writes a bank_entry_tbl row, then builds two mirrored ledger rows,
 * passes them to PropGetSet.LedgerEntry, saves again, clears the form and prints. Account combos
 * come in name and number pairs whose selection handlers keep both on the same index;
 * PropGetSet.voucher_id and Account_Id carry ids back from popups and are reset to zero once read.
 */
using GalnoTix.model;
using GalnoTix.model_cs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCBankTran.xaml
    /// </summary>
    public partial class UCBankTran : UserControl
    {
        /// <summary>
        /// Database context for the whole form. loadAccount and btn_view_Click replace it with a
        /// new one, so later queries and SaveChanges calls go through whichever context was created
        /// last.
        /// </summary>
        KDEDBContext vm = new KDEDBContext(PropGetSet.Server);
        public UCBankTran()
        {
            // Hooked before InitializeComponent so the reference box gets focus once the control
            // is shown.
            this.Loaded += UCReceipt_Loaded;
            InitializeComponent();
            clearValues();
            loadAccount();
            txt_ref_no.Text = getMax();
            // A non-zero voucher_id means another screen picked an entry to open; view loads it
            // and sets the id back to 0.
            if (PropGetSet.voucher_id != 0)
            {
                view();
            }
        }

        #region Helper Function
        /// <summary>
        /// Returns the text PropGetSet.GetMax gives for the "banktran" key; btnSave_Click reports
        /// the digits of each new reference back under the same key through CheckInsertMax.
        /// </summary>
        string getMax() { return PropGetSet.GetMax("banktran", 0); }
        #endregion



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

        private void clearValues()
        {
            txtid.Text = "";
            // The voucher number is read from the transaction_number_tbl row whose status is 1,
            // the same row btnSave_Click increments when a new entry is saved.
            txt_tr_no.Text = Convert.ToString(vm.transaction_number_tbl.FirstOrDefault(r => r.status == 1).bank_tran_no);
            txt_tran_date.Text = Convert.ToString(System.DateTime.Now);
            txt_ref_no.Text = getMax();
            cmbCash.SelectedIndex = 0;
            txt_amount.Text = "";
            txt_narration.Text = "";
            chkAllAccount.IsChecked = false;
            txt_bank_cheque.Text = "";
            cmbStatus.SelectedIndex = 0;
            txt_clear_date.Text = Convert.ToString(System.DateTime.Now);
            // loadAccount rebinds every account combo against a fresh context, which also drops
            // any account that was selected.
            loadAccount();
        }

        private void Grid_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // Ctrl+P and Ctrl+F need Ctrl alone, while the Ctrl+S test below only checks the Ctrl
            // bit, so Ctrl+Shift+S still saves.
            bool ctrlkey = Keyboard.Modifiers == ModifierKeys.Control;
            // Printing from the keyboard works only when a saved entry is loaded, because txtid is
            // empty for a new one.
            if (ctrlkey && Key.P == e.Key && txtid.Text != "")
            {
                string money = NumberToWord.WordConvert(Convert.ToDecimal(txt_amount.Text));
                PrintInvoiceSetting.PrintReport(txtid.Text, "BankCash", false, lblBalance.Content.ToString(), money);
            }
            if (ctrlkey && Key.F == e.Key)
            {
                btn_view_Click(null, null);
                e.Handled = true;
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

        private void btn_view_Click(object sender, RoutedEventArgs e)
        {
            GalnoTix.Popup.PopupBankTran_master_view_grid _window = new Popup.PopupBankTran_master_view_grid();
            // A new context is made before the search dialog, so view reads the entry as it is
            // stored now; the dialog is expected to set PropGetSet.voucher_id, and view returns at
            // once if it is still 0.
            vm = new KDEDBContext(PropGetSet.Server);
            _window.ShowDialog();
            view();
        }
        void view()
        {
            if (PropGetSet.voucher_id == 0)
            {
                return;
            }

            // Checking "all accounts" and reloading binds cmb_account to every account rather than
            // only bank ones, so the stored account_id can be selected.
            chkAllAccount.IsChecked = true;
            chkAllAccount_Checked(null, null);
            var dr_le = vm.bank_entry_tbl.FirstOrDefault(r => r.id == PropGetSet.voucher_id);
            if (dr_le != null)
            {
                chkAllAccount.IsChecked = true;
                // loadAccount resets the date, the cash index and the panels, so it has to run
                // before the fields are filled from the row.
                loadAccount();
                txtid.Text = Convert.ToString(dr_le.id);
                txt_tr_no.Text = Convert.ToString(dr_le.tr_no);
                txt_ref_no.Text = Convert.ToString(dr_le.ref_no);
                txt_tran_date.Text = Convert.ToString(dr_le.tr_date);
                // iscash and status are stored as 0 or 1 and map straight onto the combo indexes,
                // which is how btnSave_Click writes them.
                cmbCash.SelectedIndex = Convert.ToInt32(dr_le.iscash);
                txt_amount.Text = Convert.ToString(dr_le.amount);
                txt_narration.Text = Convert.ToString(dr_le.narration);
                cmbStatus.SelectedIndex = Convert.ToInt32(dr_le.status);
                txt_bank_cheque.Text = Convert.ToString(dr_le.checkno);
                txt_clear_date.Text = Convert.ToString(dr_le.clearing_date);
                cmb_account.SelectedValue = dr_le.account_id;
                cmb_account_bank.SelectedValue = dr_le.bank_account_id;
            }
            // Cleared whether or not a row was found, so a later call does not reload the same
            // entry.
            PropGetSet.voucher_id = 0;
        }
        private void loadAccount()
        {
            vm = new KDEDBContext(PropGetSet.Server);
            txt_tr_no.Text = Convert.ToString(vm.transaction_number_tbl.FirstOrDefault(r => r.status == 1).bank_tran_no);
            BindAccount();
            BindBankAccount();
            txt_tran_date.SelectedDate = DateTime.Now;
            // Both panels start hidden; cmbStatus_SelectionChanged shows panel_clear again when
            // the status is not the first item.
            panel_Bank.Visibility = Visibility.Hidden;
            panel_clear.Visibility = Visibility.Hidden;
            cmbCash.SelectedIndex = 0;
        }
        private void BindBankAccount()
        {
            // Bank accounts are the view rows whose Is_cust_supp_other is "bank".
            List<vw_ac_account_master> _Account_list = vm.vw_ac_account_master.Where(r => r.Is_cust_supp_other == "bank").ToList();
            cmb_account_bank.ItemsSource = _Account_list;
            cmb_account_bank.DisplayMemberPath = "Name";
            cmb_account_bank.SelectedValuePath = "id";
            // The same list feeds both combos, so index i names the same account in each. With no
            // SelectedValuePath set, the number combo's SelectedValue is the whole row, which is
            // why other code casts it to vw_ac_account_master.
            cmb_account_no_bank.ItemsSource = _Account_list;
            cmb_account_no_bank.DisplayMemberPath = "ac_supp_cust_id";
            cmb_account_no_bank.SelectedValue = "id";
        }

        private void BindAccount()
        {
            List<vw_ac_account_master> _Account_list = null;
            // When checked, cmb_account lists every account; otherwise it lists the same bank-only
            // rows as BindBankAccount.
            if (chkAllAccount.IsChecked == true)
            {
                _Account_list = vm.vw_ac_account_master.ToList();
                cmb_account.ItemsSource = _Account_list;
            }
            else
            {
                _Account_list = vm.vw_ac_account_master.Where(r => r.Is_cust_supp_other == "bank").ToList();
                cmb_account.ItemsSource = _Account_list;
            }
            cmb_account.DisplayMemberPath = "Name";
            cmb_account.SelectedValuePath = "id";
            cmb_account_no.ItemsSource = _Account_list;
            cmb_account_no.DisplayMemberPath = "ac_supp_cust_id";
            cmb_account_no.SelectedValue = "id";
        }

        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            // Swapping in a new instance re-runs the constructor, giving an empty form with a new
            // context and voucher number.
            var window_container = this.Parent as ContentControl;
            window_container.Content = new UCBankTran();
        }
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            var messageBoxResult = MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
            if (messageBoxResult == MessageBoxResult.Yes)
            {
                var window_container = this.Parent as ContentControl;
                window_container.Content = new UCHomePage();
            }

        }

        private void chkAllAccount_Checked(object sender, RoutedEventArgs e)
        {
            loadAccount();
        }

        private void hypAddNewAccount_Click(object sender, RoutedEventArgs e)
        {
            GalnoTix.Popup.PopupBank win = new GalnoTix.Popup.PopupBank(string.Empty);
            win.ShowDialog();
            // The popup is expected to leave the new account's id in PropGetSet.Account_Id; if it
            // is 0 or matches no row, the combo is left as it was.
            vw_ac_account_master acl = vm.vw_ac_account_master.FirstOrDefault(r => r.id == PropGetSet.Account_Id);
            if (acl != null)
            {
                BindAccount();
                // The selection handler is detached while the new account is selected, so that
                // setting it does not run the pair-sync code.
                cmb_account.SelectionChanged -= cmb_account_no_SelectionChanged;
                cmb_account.SelectedValue = acl.id;
                cmb_account.SelectionChanged += cmb_account_no_SelectionChanged;
            }
            // Reset so that a later popup that is closed without saving does not reselect this
            // account.
            PropGetSet.Account_Id = 0;
        }
        private void hypAddNewAccount_bank_Click(object sender, RoutedEventArgs e)
        {
            GalnoTix.Popup.PopupBank win = new GalnoTix.Popup.PopupBank(string.Empty);
            win.ShowDialog();
            vw_ac_account_master acl = vm.vw_ac_account_master.FirstOrDefault(r => r.id == PropGetSet.Account_Id);
            if (acl != null)
            {
                BindBankAccount();
                cmb_account_bank.SelectionChanged -= cmb_account_no_bank_SelectionChanged;
                cmb_account_bank.SelectedValue = acl.id;
                cmb_account_bank.SelectionChanged += cmb_account_no_bank_SelectionChanged;
            }
            PropGetSet.Account_Id = 0;
        }

        private void cmb_account_LostFocus(object sender, RoutedEventArgs e)
        {
            // Typed text that matches no item leaves SelectedIndex at -1. The text is cleared,
            // focus is kept on the combo and the user is offered the add-account popup.
            if (cmb_account.Text != "" && cmb_account.SelectedIndex == -1)
            {
                cmb_account.Text = "";
                cmb_account.Focus();
                MessageBoxResult result = MessageBox.Show("Invalid Account No. Do you want to add account?", "Warning", MessageBoxButton.OKCancel);
                if (result == MessageBoxResult.OK)
                {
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
                MessageBoxResult result = MessageBox.Show("Invalid Account No. Do you want to add account?", "Warning", MessageBoxButton.OKCancel);
                if (result == MessageBoxResult.OK)
                {
                    hypAddNewAccount_Click(null, null);
                }
            }
        }

        private void cmb_account_no_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Detached around the index copy so the change made here does not call this handler
            // again if it is attached to cmb_account.
            cmb_account.SelectionChanged -= cmb_account_no_SelectionChanged;
            cmb_account.SelectedIndex = cmb_account_no.SelectedIndex;
            cmb_account.SelectionChanged += cmb_account_no_SelectionChanged;
            // The number combo's SelectedValue is the whole row, and its id drives the balance
            // label.
            var entity = this.cmb_account_no.SelectedValue as GalnoTix.model.vw_ac_account_master;
            if (entity != null)
            {
                long ac_id = Convert.ToInt64(entity.id);
                balnace(ac_id);
            }
        }
        private void cmb_account_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Mirror of cmb_account_no_SelectionChanged for the other direction, without the
            // balance update.
            cmb_account_no.SelectionChanged -= cmb_account_SelectionChanged;
            cmb_account_no.SelectedIndex = cmb_account.SelectedIndex;
            cmb_account_no.SelectionChanged += cmb_account_SelectionChanged;
        }
        private void cmb_account_bank_LostFocus(object sender, RoutedEventArgs e)
        {
            if (cmb_account_bank.Text != "" && cmb_account_bank.SelectedIndex == -1)
            {
                cmb_account_bank.Text = "";
                cmb_account_bank.Focus();
                MessageBoxResult result = MessageBox.Show("Invalid Account No. Do you want to add account?", "Warning", MessageBoxButton.OKCancel);
                if (result == MessageBoxResult.OK)
                {
                    hypAddNewAccount_bank_Click(null, null);
                }
            }
        }
        private void cmb_account_no_bank_LostFocus(object sender, RoutedEventArgs e)
        {
            if (cmb_account_no_bank.Text != "" && cmb_account_no_bank.SelectedIndex == -1)
            {
                cmb_account_no_bank.Text = "";
                cmb_account_no_bank.Focus();
                MessageBoxResult result = MessageBox.Show("Invalid Account No. Do you want to add account?", "Warning", MessageBoxButton.OKCancel);
                if (result == MessageBoxResult.OK)
                {
                    hypAddNewAccount_bank_Click(null, null);
                }
            }
        }

        private void cmb_account_no_bank_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Keeps the bank name and bank number combos on the same index, detaching the handler
            // during the copy.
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

        private void cmbStatus_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged can fire before panel_clear has been created; in that case there is
            // nothing to show or hide.
            if (panel_clear == null)
            {
                return;
            }
            if (cmbStatus.SelectedIndex == 0)
            {
                panel_clear.Visibility = Visibility.Hidden;
            }
            else
            {
                panel_clear.Visibility = Visibility.Visible;
            }
        }
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            bank_entry_tbl entry = null;
            // Every failed check adds its line to msg, so the user sees all problems in one
            // message box before anything is saved.
            bool valid = true;
            string msg = string.Empty;
            if (string.IsNullOrEmpty(txt_tr_no.Text))
            {
                msg = "Please Enter Valid Voucher No\n";
                valid = false;
            }
            if (cmb_account.SelectedIndex == -1)
            {
                msg += "Please Enter Valid Account \n";
                valid = false;
            }
            decimal amount_check;
            if (!decimal.TryParse(txt_amount.Text, out amount_check))
            {
                msg += "Please Enter Valid Amount \n";
                valid = false;
            }
            if (!valid)
            {
                MessageBox.Show(msg);
                return;
            }
            // txtid holds the id of a loaded entry, so a non-empty value updates that row instead
            // of adding a new one.
            if (txtid.Text != "")
            {
                long voucher_old_id = Convert.ToInt64(txtid.Text);
                entry = vm.bank_entry_tbl.FirstOrDefault(r => r.id == voucher_old_id);
            }
            if (entry == null)
            {
                entry = new bank_entry_tbl();
                //-----------------rno increments here
                var _trn = vm.transaction_number_tbl.FirstOrDefault(r => r.status == 1);
                // The counter row is only bumped for new entries and is written by the first
                // SaveChanges together with the entry.
                _trn.bank_tran_no = _trn.bank_tran_no + 1;
            }
            entry.tr_no = Convert.ToInt64(txt_tr_no.Text);
            // An empty reference falls back to the voucher number, so ref_no is never empty on
            // save.
            if (string.IsNullOrEmpty(txt_ref_no.Text))
                entry.ref_no = txt_tr_no.Text;
            else
                entry.ref_no = txt_ref_no.Text;
            if (!string.IsNullOrWhiteSpace(txt_tran_date.Text))
            {
                entry.tr_date = Convert.ToDateTime(txt_tran_date.Text);
            }
            // With no account number selected, account_id is not assigned and keeps its default or
            // stored value.
            if (cmb_account_no.SelectedIndex != -1)
                entry.account_id = (cmb_account_no.SelectedValue as GalnoTix.model.vw_ac_account_master).id;

            // Cash index 0 is stored as 0 and any other index as 1, the same as status below.
            entry.iscash = cmbCash.SelectedIndex == 0 ? 0 : 1;
            entry.amount = Convert.ToDecimal(txt_amount.Text);
            entry.narration = txt_narration.Text;
            if (cmb_account_no_bank.SelectedIndex != -1)
                entry.bank_account_id = (cmb_account_no_bank.SelectedValue as GalnoTix.model.vw_ac_account_master).id;
            entry.checkno = txt_bank_cheque.Text;
            entry.status = cmbStatus.SelectedIndex == 0 ? 0 : 1;
            // The clearing date is written only when the status is 1, matching the clear panel
            // being visible only for non-zero status.
            if (!string.IsNullOrWhiteSpace(txt_clear_date.Text))
            {
                if (entry.status == 1)
                    entry.clearing_date = Convert.ToDateTime(txt_clear_date.Text);
            }


            if (txtid.Text == "")
            {
                vm.bank_entry_tbl.Add(entry);
                // Only new entries update the "banktran" counter, using the digits of the
                // reference; for example "BT-0042" gives "0042", which is passed as 42.
                if (!String.IsNullOrEmpty(entry.ref_no) && entry.ref_no.Any(char.IsDigit))
                {
                    PropGetSet.CheckInsertMax("banktran", Convert.ToInt64(new string(entry.ref_no.Where(char.IsDigit).ToArray())),0);
                }
            }
            // The entry and counter are saved before the ledger rows are built from entry.id and
            // the other entry fields.
            vm.SaveChanges();

            List<ledger_tran_tbl> _ledgerlist = new List<ledger_tran_tbl>();


            // Index 0 labels both rows "Deposite", with the entry's account given true and account
            // 3 given false; any other index swaps the two flags and labels them "Withdraw". Both
            // rows carry 12, the amount, voucher and reference numbers, date, narration and
            // entry.id.
            if (cmbCash.SelectedIndex == 0)
            {
                _ledgerlist.Add(PropGetSet.InsertLedgerList(12, entry.account_id, entry.amount, Convert.ToString(entry.tr_no), entry.ref_no, entry.tr_date, null, entry.id, true, entry.narration, 1, "Deposite"));
                _ledgerlist.Add(PropGetSet.InsertLedgerList(12, 3, entry.amount,Convert.ToString( entry.tr_no), entry.ref_no, entry.tr_date, null, entry.id, false, entry.narration, 1, "Deposite"));
            }
            else
            {
                _ledgerlist.Add(PropGetSet.InsertLedgerList(12, entry.account_id, entry.amount, Convert.ToString(entry.tr_no), entry.ref_no, entry.tr_date, null, entry.id, false, entry.narration, 1, "Withdraw"));
                _ledgerlist.Add(PropGetSet.InsertLedgerList(12, 3, entry.amount, Convert.ToString(entry.tr_no), entry.ref_no, entry.tr_date, null, entry.id, true, entry.narration, 1, "Withdraw"));
            }
            // PropGetSet.LedgerEntry receives both rows keyed by type 12 and the entry id, and the
            // second SaveChanges commits whatever it changed on this context.
            PropGetSet.LedgerEntry(12, _ledgerlist, entry.id);
            vm.SaveChanges();
            MessageBox.Show("Record Save Successfully");
            // Read before clearValues, because clearing rebinds the combos and loses the
            // selection.
            GalnoTix.model.vw_ac_account_master entity = cmb_account_no.SelectedValue as GalnoTix.model.vw_ac_account_master;
            clearValues();

            // The amount is converted to words from the saved entry, since clearValues has already
            // emptied txt_amount.
            string money = NumberToWord.WordConvert(Convert.ToDecimal(entry.amount));

            if (entity != null)
            {
                long ac_id = Convert.ToInt64(entity.id);
                balnace(ac_id);
            }
            // Prints the entry just saved by its id, passing the balance text for the account
            // chosen before clearing.
            PrintInvoiceSetting.PrintReport(Convert.ToString(entry.id), "BankCash", false, lblBalance.Content.ToString(), money);
        }
        void balnace(long ac_id)
        {
            // A positive balance is shown as received; any other value is negated and shown as
            // paid, for example 500 gives "Rs. 500 to be received" and -200 gives "Rs. 200 to be
            // paid". A null balance fails the test and prints an empty amount.
            int multiple_with = -1;
            decimal? account_bal = PropGetSet.GetLedgerBalance(ac_id);
            if (account_bal > 0)
            {
                lblBalance.Content = String.Format("Rs. {0} to be received", account_bal);
            }
            else
            {
                lblBalance.Content = String.Format("Rs. {0} to be paid", account_bal * multiple_with);
            }
        }

        private void txtStock_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // A lone minus sign is allowed so the user can begin a negative number.
            if (e.Text == "-" && (sender as TextBox).Text.Insert((sender as TextBox).SelectionStart, e.Text).Length == 1)
            {
                e.Handled = false;
                return;
            }
            // The proposed text is built by inserting the typed characters at the caret. One
            // leading minus is dropped, and the rest must match the pattern, for example "12.5" is
            // accepted and "1.2.3" is rejected.
            var regex = new System.Text.RegularExpressions.Regex("[-]?$^[0-9]+$|^[0-9]*[.]{0,1}[0-9]*$");
            string str = (sender as TextBox).Text.Insert((sender as TextBox).SelectionStart, e.Text);
            if (str != "" && str[0] == '-')
            {
                str = str.Substring(1, str.Length - 1);
            }
            e.Handled = !regex.IsMatch(str);
        }

        private void cmbCash_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void btn_print_Click(object sender, RoutedEventArgs e)
        {
            if (txtid.Text != "")
            {
                // Sets the shared FromPrintButton flag before printing, which the Ctrl+P path does
                // not do.
                PropGetSet.FromPrintButton = 1;
                string money = NumberToWord.WordConvert(Convert.ToDecimal(txt_amount.Text));
                PrintInvoiceSetting.PrintReport(txtid.Text, "BankCash", false, lblBalance.Content.ToString(), money);
            }
        }

        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Opens the help topic named "Bank Cash Deposit" through PropGetSet.
            PropGetSet.OpenYoutubeHelp("Bank Cash Deposit");
        }
    }
}
