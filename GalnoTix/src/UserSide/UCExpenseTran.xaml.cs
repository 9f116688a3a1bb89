/*
 * A WPF user control for entering, reopening, saving and printing expense vouchers paid either in
 * cash or from a bank account. One Entity Framework context field supplies the account lists and
 * the voucher counter, and loadAccount replaces it with a new context before rebinding the combos.
 * Static PropGetSet values carry state between this control and its dialogs. voucher_id names a
 * voucher to load, and Account_Id returns a newly added account; each is reset to 0 once it has
 * been read. Saving validates the form, writes the expense row, saves once so the row has its id,
 * then posts two ledger rows, saves again, resets the form and prints. The account name and
 * account number combos share one list and mirror each other's SelectedIndex.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using GalnoTix.model;
using GalnoTix.model_cs;
using GalnoTix;
using GalnoTix.Popup;
using System.Windows.Input;
using System.Data.Entity;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCExpenseTran.xaml
    /// </summary>
    public partial class UCExpenseTran : UserControl
    {
        /// <summary>
        /// Shared context used by every query here. loadAccount and btn_view_Click replace it, so
        /// entities read earlier are no longer tracked; btnSave_Click therefore re-reads the edited
        /// row by txtid in whichever context is current.
        /// </summary>
        KDEDBContext vm = new KDEDBContext(PropGetSet.Server);

        /// <summary>
        /// clearValues already ends with loadAccount, and the explicit loadAccount call runs it a
        /// second time. The reference number is then refilled. A pending PropGetSet.voucher_id
        /// makes the new control open that voucher straight away.
        /// </summary>
        public UCExpenseTran()
        {
            this.Loaded += new System.Windows.RoutedEventHandler(UCReceipt_Loaded);
            InitializeComponent();
            clearValues();
            loadAccount();
            txt_ref_no.Text = getMax();
            if (PropGetSet.voucher_id != 0)
            {
                view();
            }
        }

        /// <summary>
        /// Reads the next reference number from PropGetSet under the key "expensetran".
        /// btnSave_Click hands new reference digits back under the same key through CheckInsertMax.
        /// </summary>
        private string getMax()
        {
            return PropGetSet.GetMax("expensetran", 0);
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
        /// Resets the form for a new voucher. This needs a transaction_number_tbl row with status
        /// 1; without one, FirstOrDefault returns null and reading expense_tran_no throws.
        /// </summary>
        private void clearValues()
        {
            var tr_no = vm.transaction_number_tbl.FirstOrDefault(r => r.status == Convert.ToInt64(1)).expense_tran_no;
            txt_tr_no.Text = Convert.ToString(tr_no);

            txt_tran_date.Text = Convert.ToString(DateTime.Now);
            txt_ref_no.Text = getMax();
            cmbCash.SelectedIndex = 0;
            txt_amount.Text = "";
            txt_narration.Text = "";
            chkAllAccount.IsChecked = false;

            txt_bank_cheque.Text = "";
            txtid.Text = "";
            txt_bounce_amount.Text = "";
            // Index 0 also hides the clear-date and bounce panels through
            // cmbStatus_SelectionChanged.
            cmbStatus.SelectedIndex = 0;
            txt_clear_date.Text = Convert.ToString(DateTime.Now);
            // chkAllAccount was just cleared, so the rebind lists only the filtered expense
            // accounts.
            loadAccount();
        }

        private void Grid_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // isCtrl demands Ctrl with no other modifier, so Ctrl+Shift+P or Ctrl+Shift+F does
            // nothing. The Ctrl+S test below uses a bitmask, so Ctrl+Shift+S still saves.
            int isCtrl = Keyboard.Modifiers == ModifierKeys.Control ? 1 : 0;
            decimal printAmount;
            // Printing works only for a voucher already saved or loaded, where txtid is filled,
            // and only when the amount parses. Unlike btn_print_Click, this path does not set
            // FromPrintButton.
            if (isCtrl == 1 && Key.P == e.Key && txtid.Text != "" && decimal.TryParse(txt_amount.Text, out printAmount))
            {
                string Amtinwordswithpaisa = NumberToWord.WordConvert(printAmount);
                PrintInvoiceSetting.PrintReport(txtid.Text, "Expense", false, lblBalance.Content.ToString(), Amtinwordswithpaisa);
            }

            if (isCtrl == 1 && Key.F == e.Key)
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
            // The context is renewed before the search dialog opens, so view reads current data.
            // If the dialog leaves voucher_id at 0, view returns without changing anything.
            PopupExpense_master_view_grid popview = new PopupExpense_master_view_grid();
            vm = new KDEDBContext(PropGetSet.Server);
            popview.ShowDialog();
            view();
        }

        /// <summary>
        /// Fills the form from the voucher whose id is in PropGetSet.voucher_id. The checkbox is
        /// ticked and the list rebound first, so the saved account can be selected even when it
        /// lies outside the filtered groups.
        /// </summary>
        private void view()
        {
            if (PropGetSet.voucher_id == 0)
            {
                return;
            }
            chkAllAccount.IsChecked = true;
            chkAllAccount_Checked(null, null);

            var bill = vm.expense_entry_tbl.FirstOrDefault(r => r.id == PropGetSet.voucher_id);
            if (bill != null)
            {
                chkAllAccount.IsChecked = true;
                // loadAccount sets cmbCash back to 0 and hides the panels. The cmbCash and
                // cmbStatus assignments below must come after it, so their SelectionChanged
                // handlers show the right bank, clear and bounce panels.
                loadAccount();
                txtid.Text = Convert.ToString(bill.id);
                txt_tr_no.Text = Convert.ToString(bill.tr_no);
                txt_ref_no.Text = System.Convert.ToString(bill.ref_no);
                txt_tran_date.Text = Convert.ToString(bill.tr_date);
                // The stored flags are used directly as combo indexes: iscash 0 is cash and 1 is
                // bank, and status 0, 1 and 2 select the three status entries.
                cmbCash.SelectedIndex =Convert.ToInt32(bill.iscash);
                txt_amount.Text = Convert.ToString(bill.amount);
                txt_narration.Text = Convert.ToString(bill.narration);
                cmbStatus.SelectedIndex = Convert.ToInt32(bill.status);
                txt_bank_cheque.Text = Convert.ToString(bill.checkno);
                txt_clear_date.Text = Convert.ToString(bill.clearing_date);
                txt_bounce_amount.Text = Convert.ToString(bill.bounce_amount);

                cmb_account.SelectedValue = bill.account_id;
                cmb_account_bank.SelectedValue = bill.bank_account_id;
            }
            // Cleared whether or not the row was found, so a later new control or search does not
            // reopen the same voucher.
            PropGetSet.voucher_id = 0;
        }

        /// <summary>
        /// Creates a new context, so the counter and account lists come from the database and not
        /// from cached entities. It then resets the mode to cash and hides every optional panel.
        /// </summary>
        private void loadAccount()
        {
            vm = new KDEDBContext(PropGetSet.Server);
            var tr_no = vm.transaction_number_tbl.FirstOrDefault(r => r.status == Convert.ToInt64(1)).expense_tran_no;
            txt_tr_no.Text = Convert.ToString(tr_no);
            BindAccount();
            BindBankAccount();
            txt_tran_date.SelectedDate = DateTime.Now;
            panel_Bank.Visibility = System.Windows.Visibility.Hidden;
            panel_clear.Visibility = System.Windows.Visibility.Hidden;
            panel_bounce.Visibility = System.Windows.Visibility.Hidden;
            cmbCash.SelectedIndex = 0;
        }

        /// <summary>
        /// The same list feeds the bank name combo and the bank number combo, so equal indexes mean
        /// the same account. With no SelectedValuePath on the number combo, its SelectedValue is
        /// the whole vw_ac_account_master row, which btnSave_Click casts.
        /// </summary>
        private void BindBankAccount()
        {
            var ac = vm.vw_ac_account_master.Where(r => r.Is_cust_supp_other == "bank").ToList();
            cmb_account_bank.ItemsSource = ac;
            cmb_account_bank.DisplayMemberPath = "Name";
            cmb_account_bank.SelectedValuePath = "id";
            cmb_account_no_bank.ItemsSource = ac; ;
            cmb_account_no_bank.DisplayMemberPath = "ac_supp_cust_id";
            cmb_account_no_bank.SelectedValue = "id";
        }

        /// <summary>
        /// With the checkbox ticked, every account is listed. Otherwise the list keeps accounts
        /// whose group has nature_of_group 2 and whose code is neither A6 nor A38. As with the bank
        /// combos, both account combos get one list, and the number combo's SelectedValue is the
        /// row itself.
        /// </summary>
        private void BindAccount()
        {
            var ac = new List<vw_ac_account_master>();
            if (chkAllAccount.IsChecked == true)
            {
                ac = vm.vw_ac_account_master.ToList();
                cmb_account.ItemsSource = ac;
            }

            else
            {
                var group_ids = vm.ac_group_master_tbl.Where(r => r.nature_of_group == 2).Select(r => r.id).ToList();
                ac = vm.vw_ac_account_master.Where(r => r.ac_supp_cust_id != "A6" && r.ac_supp_cust_id != "A38" && group_ids.Contains((long)r.ac_group_master)).ToList();
                cmb_account.ItemsSource = ac;
            }

            cmb_account.DisplayMemberPath = "Name";
            cmb_account.SelectedValuePath = "id";
            cmb_account_no.ItemsSource = ac; ;
            cmb_account_no.DisplayMemberPath = "ac_supp_cust_id";
            cmb_account_no.SelectedValue = "id";
        }

        /// <summary>
        /// Swaps this control for a fresh instance, which gives a new context and a blank form. The
        /// parent must be a ContentControl, or the cast throws.
        /// </summary>
        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            ((ContentControl)this.Parent).Content = new UCExpenseTran();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // The default button is No, so pressing Enter at the prompt keeps the form open.
            if (MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
            {
                ((ContentControl)this.Parent).Content = new UCHomePage();
            }
        }

        private void chkAllAccount_Checked(object sender, RoutedEventArgs e)
        {
            BindAccount();
        }

        /// <summary>
        /// Opens the add-account dialog and then looks up PropGetSet.Account_Id. If that account
        /// exists, the list is rebound and the account selected while the sync handler is detached.
        /// If the checkbox is unticked and the new account falls outside the filtered groups,
        /// SelectedValue matches nothing and the selection stays empty.
        /// </summary>
        private void hypAddNewAccount_Click(object sender, RoutedEventArgs e)
        {
            PropGetSet.FromMain = 1;
            PopupExpneseMaster pop = new PopupExpneseMaster(string.Empty);
            pop.ShowDialog();
            var data = vm.vw_ac_account_master.FirstOrDefault(r => r.id == PropGetSet.Account_Id);
            if (data != null)
            {
                BindAccount();
                cmb_account.SelectionChanged -= new SelectionChangedEventHandler(cmb_account_no_SelectionChanged);
                cmb_account.SelectedValue = data.id;
                cmb_account.SelectionChanged += new SelectionChangedEventHandler(cmb_account_no_SelectionChanged);
            }
            PropGetSet.Account_Id = 0;
        }


        /// <summary>
        /// Bank version of hypAddNewAccount_Click. It rebinds only the bank lists, which include
        /// accounts marked "bank" and nothing else.
        /// </summary>
        private void hypAddNewAccount_bank_Click(object sender, RoutedEventArgs e)
        {
            PropGetSet.FromMain = 1;
            PopupBank pop = new PopupBank(string.Empty);
            pop.ShowDialog();
            var data = vm.vw_ac_account_master.FirstOrDefault(r => r.id == PropGetSet.Account_Id);
            if (data != null)
            {
                BindBankAccount();
                cmb_account_bank.SelectionChanged -= new SelectionChangedEventHandler(cmb_account_no_bank_SelectionChanged);
                cmb_account_bank.SelectedValue = data.id;
                cmb_account_bank.SelectionChanged += new SelectionChangedEventHandler(cmb_account_no_bank_SelectionChanged);
            }
            PropGetSet.Account_Id = 0;
        }

        /// <summary>
        /// Text typed in the editable combo that matches no item leaves SelectedIndex at -1. The
        /// text is then cleared, focus returns, and the user may open the add-account dialog.
        /// </summary>
        private void cmb_account_LostFocus(object sender, RoutedEventArgs e)
        {
            if (cmb_account.Text != "" && cmb_account.SelectedIndex == -1)
            {
                cmb_account.Text = "";
                cmb_account.Focus();
                if (MessageBox.Show("Invalid Account No. Do you want to add account?", "Warning", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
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
                if (MessageBox.Show("Invalid Account No. Do you want to add account?", "Warning", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    hypAddNewAccount_Click(null, null);
                }
            }
        }

        /// <summary>
        /// Copies the number combo's index to the name combo. This is valid only because both were
        /// bound to the same list. The handler is taken off cmb_account while that index is set, so
        /// the mirrored change does not re-enter this method through that combo. The running
        /// balance is then shown for the chosen row.
        /// </summary>
        private void cmb_account_no_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            cmb_account.SelectionChanged -= new SelectionChangedEventHandler(cmb_account_no_SelectionChanged);
            cmb_account.SelectedIndex = cmb_account_no.SelectedIndex;
            cmb_account.SelectionChanged += new SelectionChangedEventHandler(cmb_account_no_SelectionChanged);

            var acc = cmb_account_no.SelectedValue as vw_ac_account_master;

            if (acc != null)
            {
                long ac_id = Convert.ToInt64(acc.id);
                balnace(ac_id);
            }
        }

        /// <summary>
        /// Reverse direction of the mirror above. It shows no balance; the balance comes from the
        /// number combo's handler when its index changes.
        /// </summary>
        private void cmb_account_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            cmb_account_no.SelectionChanged -= new SelectionChangedEventHandler(cmb_account_SelectionChanged);
            cmb_account_no.SelectedIndex = cmb_account.SelectedIndex;
            cmb_account_no.SelectionChanged += new SelectionChangedEventHandler(cmb_account_SelectionChanged);
        }

        private void cmb_account_bank_LostFocus(object sender, RoutedEventArgs e)
        {
            if (cmb_account_bank.Text != "" && cmb_account_bank.SelectedIndex == -1)
            {
                cmb_account_bank.Text = "";
                cmb_account_bank.Focus();
                if (MessageBox.Show("Invalid Account No. Do you want to add account?", "Warning", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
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
                if (MessageBox.Show("Invalid Account No. Do you want to add account?", "Warning", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    hypAddNewAccount_bank_Click(null, null);
                }
            }
        }

        /// <summary>
        /// Same index mirroring for the bank pair, which also shares one list from BindBankAccount.
        /// </summary>
        private void cmb_account_no_bank_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            cmb_account_bank.SelectionChanged -= new SelectionChangedEventHandler(cmb_account_no_bank_SelectionChanged);
            cmb_account_bank.SelectedIndex = cmb_account_no_bank.SelectedIndex;
            cmb_account_bank.SelectionChanged += new SelectionChangedEventHandler(cmb_account_no_bank_SelectionChanged);
        }

        private void cmb_account_bank_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            cmb_account_no_bank.SelectionChanged -= new SelectionChangedEventHandler(cmb_account_bank_SelectionChanged);
            cmb_account_no_bank.SelectedIndex = cmb_account_bank.SelectedIndex;
            cmb_account_no_bank.SelectionChanged += new SelectionChangedEventHandler(cmb_account_bank_SelectionChanged);
        }

        /// <summary>
        /// SelectionChanged can fire while the XAML is still loading, before panel_clear exists,
        /// which is why the null check comes first. Index 1 shows the clearing date, index 2 shows
        /// bank charges, and index 0 hides both.
        /// </summary>
        private void cmbStatus_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (panel_clear == null)
            {
                return;
            }
            if (cmbStatus.SelectedIndex == 1)
            {
                panel_clear.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                panel_clear.Visibility = System.Windows.Visibility.Hidden;
            }

            if (cmbStatus.SelectedIndex == 2)
            {
                panel_bounce.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                panel_bounce.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        /// <summary>
        /// Every validation failure is collected so that one message box lists them all. Once input
        /// passes, the row is created or updated, saved, posted to the ledger, saved again, and the
        /// form is reset and printed.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            expense_entry_tbl data = null;

            var valid = true;
            var errmsg = string.Empty;
            if (string.IsNullOrEmpty(txt_tr_no.Text))
            {
                errmsg = "Please Enter Valid Voucher No" + "\n";
                valid = false;
            }

            if (cmb_account.SelectedIndex == -1)
            {
                errmsg += "Please Enter Valid Account " + "\n";
                valid = false;
            }

            decimal amountValue;
            if (!decimal.TryParse(txt_amount.Text, out amountValue))
            {
                errmsg += "Please Enter Valid Amount" + "\n";
                valid = false;
            }

            if (cmbCash.SelectedIndex == 1 && cmb_account_no_bank.SelectedIndex == -1)
            {
                errmsg += "Please Enter Valid Bank Account" + "\n";
                valid = false;
            }

            // Bank charges are required only for a bounced cheque, and must be a number.
            if (cmbStatus.SelectedIndex == 2 && !decimal.TryParse(txt_bounce_amount.Text, out _))
            {
                errmsg += "Please Enter Valid Banck Charges" + "\n";
                valid = false;
            }

            if (!valid)
            {
                MessageBox.Show(errmsg);
                return;
            }

            // A filled txtid means an edit. The row is re-read in the current context so that its
            // changes are tracked by the context whose SaveChanges runs below.
            if (txtid.Text != "")
            {
                var voucher_old_id = Convert.ToInt64(txtid.Text);
                data = vm.expense_entry_tbl.FirstOrDefault(r => r.id == voucher_old_id);
            }

            // The counter row is incremented only when no existing row was found.
            if (data == null)
            {
                data = new expense_entry_tbl();
                // Post-increment on a row the context tracks: the bumped expense_tran_no is
                // written by the SaveChanges below, in the same call that inserts the voucher.
                vm.transaction_number_tbl.FirstOrDefault(r => r.status == Convert.ToInt64(1)).expense_tran_no++;
            }
            data.tr_no = Convert.ToInt64(txt_tr_no.Text);
            // An empty reference falls back to the voucher number, so ref_no is always filled.
            if (string.IsNullOrEmpty(txt_ref_no.Text))
            {
                data.ref_no = txt_tr_no.Text;
            }
            else
            {
                data.ref_no = txt_ref_no.Text;
            }
            if (!string.IsNullOrWhiteSpace(txt_tran_date.Text))
            {
                data.tr_date = Convert.ToDateTime(txt_tran_date.Text);
            }
            // Reads the row from the number combo, which the mirroring keeps on the same index as
            // the name combo checked in validation.
            if (cmb_account_no.SelectedIndex != -1)
            {
                data.account_id = (cmb_account_no.SelectedValue as vw_ac_account_master).id;
            }
            data.iscash = (cmbCash.SelectedIndex == 0 ? Convert.ToInt64(0) : Convert.ToInt64(1));
            data.amount = Convert.ToDecimal(txt_amount.Text);
            data.narration = txt_narration.Text;

            // Stored whenever a bank is selected, even in cash mode.
            if (cmb_account_no_bank.SelectedIndex != -1)
            {
                data.bank_account_id = (cmb_account_no_bank.SelectedValue as vw_ac_account_master).id;
            }
            data.checkno = txt_bank_cheque.Text;

            // Bank charges are stored whenever they parse, whatever the status.
            if (decimal.TryParse(txt_bounce_amount.Text, out decimal bounce))
            {
                data.bounce_amount = bounce;
            }

            data.status = Convert.ToInt64(cmbStatus.SelectedIndex);

            // The clearing date is written only for status 1. Under any other status an edited row
            // keeps its earlier clearing_date.
            if (!string.IsNullOrWhiteSpace(txt_clear_date.Text))
            {
                if (data.status == 1)
                {
                    data.clearing_date = Convert.ToDateTime(txt_clear_date.Text);
                }
            }

            // Only a new voucher is added. For example, a reference "EXP-0042" keeps the digits
            // "0042", and CheckInsertMax receives 42; a reference with no digits is skipped.
            if (txtid.Text == "")
            {
                vm.expense_entry_tbl.Add(data);

                if (!string.IsNullOrEmpty(data.ref_no))
                {
                    var refDigits = new string(data.ref_no.Where(char.IsDigit).ToArray());
                    if (refDigits != "")
                    {
                        PropGetSet.CheckInsertMax("expensetran", Convert.ToInt64(refDigits));
                    }
                }
            }
            // This first save gives a new row its database id. The ledger rows below carry
            // data.id, so they must be built after it.
            vm.SaveChanges();

            #region Ledger
            var ledgerList = new List<ledger_tran_tbl>();

            // Cash mode posts the amount twice under voucher type 22: against the chosen account
            // with flag true, and against account 3 with flag false. Both rows have status 1 and
            // the label "Cash".
            if (cmbCash.SelectedIndex == 0)
            {
                ledgerList.Add(PropGetSet.InsertLedgerList(22, data.account_id, data.amount, Convert.ToString(data.tr_no), data.ref_no, data.tr_date, null, data.id, true, data.narration + ":" + data.checkno, 1, "Cash", 0));
                ledgerList.Add(PropGetSet.InsertLedgerList(22, 3, data.amount, Convert.ToString(data.tr_no), data.ref_no, data.tr_date, null, data.id, false, data.narration + ":" + data.checkno, 1, "Cash", 0));
            }
            else if (cmbCash.SelectedIndex == 1)
            {
                // In bank mode, the ledger status is 1 only while the cheque status is index 0.
                // Cleared or bounced cheques post with status 0, and the counterpart is the
                // selected bank account, labelled with its name.
                long status = 1;
                if (cmbStatus.SelectedIndex != 0)
                {
                    status = 0;
                }
                ledgerList.Add(PropGetSet.InsertLedgerList(22, data.account_id, data.amount, Convert.ToString(data.tr_no), data.ref_no, data.tr_date, null, data.id, true, data.narration + ":" + data.checkno, status, cmb_account_bank.Text, 0));
                ledgerList.Add(PropGetSet.InsertLedgerList(22, data.bank_account_id, data.amount, Convert.ToString(data.tr_no), data.ref_no, data.tr_date, null, data.id, false, data.narration + ":" + data.checkno, status, cmb_account_bank.Text, 0));
            }
            PropGetSet.LedgerEntry(22, ledgerList, data.id);

            #endregion

            vm.SaveChanges();
            MessageBox.Show("Record Save Successfully");
            // The account is read before clearValues rebinds the combos and clears the selection.
            // The balance then refreshes lblBalance, and PrintReport reads that label afterwards.
            var acc = cmb_account_no.SelectedValue as vw_ac_account_master;
            clearValues();
            string Amtinwordswithpaisa = NumberToWord.WordConvert(Convert.ToDecimal(data.amount));
            if (acc != null)
            {
                long ac_id = Convert.ToInt64(acc.id);
                balnace(ac_id);
            }
            PrintInvoiceSetting.PrintReport(Convert.ToString(data.id), "Expense", false, lblBalance.Content.ToString(), Amtinwordswithpaisa);
        }

        /// <summary>
        /// A positive balance reads as money to be received. Anything else is flipped by
        /// isDischarge; for example, -250 becomes "Rs. 250 to be paid", and 0 reads "Rs. 0 to be
        /// paid".
        /// </summary>
        private void balnace(long ac_id)
        {
            int isDischarge = -1;
            var bal = PropGetSet.GetLedgerBalance(ac_id);
            if (bal > 0)
            {
                lblBalance.Content = string.Format("Rs. {0} to be received", bal);
            }
            else
            {
                lblBalance.Content = string.Format("Rs. {0} to be paid", bal * isDischarge);
            }
        }

        /// <summary>
        /// Checks the text as it would read after the keystroke. A "-" is accepted when it would be
        /// the only character. Otherwise one leading "-" is dropped and the rest must be digits
        /// with at most one dot. For example, "12" plus "." gives "12.", which is accepted, while
        /// "12-" is rejected.
        /// </summary>
        private void txtStock_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (e.Text == "-" && (sender as TextBox).Text.Insert((sender as TextBox).SelectionStart, e.Text).Length == 1)
            {
                e.Handled = false;
                return;
            }
            Regex regex = new Regex(@"[-]?$^[0-9]+$|^[0-9]*[.]{0,1}[0-9]*$");
            var txt = (sender as TextBox).Text.Insert((sender as TextBox).SelectionStart, e.Text);
            if (txt != "" && txt[0] == '-')
            {
                txt = txt.Substring(1, txt.Length - 1);
            }
            e.Handled = !regex.IsMatch(txt);
        }

        /// <summary>
        /// Index 1 is bank mode, which shows the bank account and cheque panel. Any other index
        /// hides it.
        /// </summary>
        private void cmbCash_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cmbCash.SelectedIndex == 1)
            {
                panel_Bank.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                panel_Bank.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        /// <summary>
        /// Same conditions as Ctrl+P, but this path sets PropGetSet.FromPrintButton before
        /// printing.
        /// </summary>
        private void btn_print_Click(object sender, RoutedEventArgs e)
        {
            decimal printAmount;
            if (txtid.Text != "" && decimal.TryParse(txt_amount.Text, out printAmount))
            {
                PropGetSet.FromPrintButton = 1;
                string Amtinwordswithpaisa = NumberToWord.WordConvert(printAmount);
                PrintInvoiceSetting.PrintReport(txtid.Text, "Expense", false, lblBalance.Content.ToString(), Amtinwordswithpaisa);
            }
        }

        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Opens help under the topic "Expense Voucher" through PropGetSet.
            PropGetSet.OpenYoutubeHelp("Expense Voucher");
        }


    }
}
