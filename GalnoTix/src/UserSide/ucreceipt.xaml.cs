/*
 * A WPF screen for entering, viewing, saving and printing receipt vouchers, where money comes in
 * by cash or by bank cheque from an account. On load and after each save it reloads accounts and
 * transaction numbers from KDEDBContext into paired combo boxes, one showing names and one showing
 * account numbers, kept in step by selected index. Saving writes a receipt_entry_tbl row, raises
 * the receipt transaction counter for a new receipt, then builds two ledger rows and saves again
 * before sending an SMS and printing. Static PropGetSet fields carry state between this screen and
 * its popups: voucher_id names the receipt to open, and Account_Id names an account just created.
 */
using GalnoTix;
using GalnoTix.model;
using GalnoTix.model_cs;
using GalnoTix.Popup;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCReceipt.xaml
    /// </summary>
    public partial class UCReceipt : UserControl
    {
        /// <summary>
        /// The data context shared by every query and save on this screen. loadAccount and
        /// btn_view_Click replace it, so entities loaded before a replacement are no longer tracked
        /// by the context that btnSave_Click saves.
        /// </summary>
        KDEDBContext vm = new KDEDBContext(PropGetSet.Server);
        /// <summary>
        /// The constructor resets the form, and clearValues already calls loadAccount. If a popup
        /// has left PropGetSet.voucher_id non-zero, the stored receipt is then loaded over those
        /// defaults.
        /// </summary>
        public UCReceipt()
        {
            Loaded += UCReceipt_Loaded;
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
        /// Asks PropGetSet for the reference number under the "receipt" key. The same key is raised
        /// by CheckInsertMax when a new receipt is saved.
        /// </summary>
        private string getMax()
        {

            return PropGetSet.GetMax("receipt", 0);
        }
        /// <summary>
        /// Runs once the control is in the visual tree, so focus can be set. Focus cannot be set
        /// from the constructor.
        /// </summary>
        private void UCReceipt_Loaded(object sender, RoutedEventArgs e)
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
        /// Puts the form back into new-receipt state after construction and after a successful
        /// save. The trailing loadAccount call builds a new context and rebinds every account list,
        /// which drops any selection made before the call.
        /// </summary>
        private void clearValues()
        {
            txtid.Text = "";

            // The voucher number shown comes from the single row with status 1 in
            // transaction_number_tbl. If that row is absent, trnumber is null and the next line
            // throws.
            transaction_number_tbl trnumber = vm.transaction_number_tbl.Where(r => r.status == 1).FirstOrDefault();
            txt_tr_no.Text = Convert.ToString(trnumber.receipt_tran_no);
            txt_tran_date.Text = Convert.ToString(DateTime.Now);
            txt_ref_no.Text = getMax();
            cmbCash.SelectedIndex = 0;
            txt_amount.Text = "";
            txt_narration.Text = "";
            chkAllAccount.IsChecked = false;
            txt_bank_cheque.Text = "";
            cmbStatus.SelectedIndex = 0;
            txt_clear_date.Text = Convert.ToString(DateTime.Now);
            loadAccount();
        }

        /// <summary>
        /// Keyboard shortcuts for the whole grid: Ctrl+P prints, Ctrl+F opens the search popup,
        /// Ctrl+S saves, and Escape asks whether to close.
        /// </summary>
        private void Grid_PreviewKeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // This is an equality test, so P and F only act with Control alone. Ctrl+Shift+P does
            // nothing, while the Ctrl+S test below uses a flag test and also accepts Ctrl+Shift+S.
            var _mod = ((Keyboard.Modifiers == ModifierKeys.Control) ? 1 : 0);
            if (_mod == 1 && e.Key == Key.P)
            {
                // Printing needs a saved receipt; txtid is filled by view() and by a save.
                if (txtid.Text != "")
                {
                    string number = NumberToWord.WordConvert(Convert.ToDecimal(txt_amount.Text));
                    PrintInvoiceSetting.PrintReport(txtid.Text, "Receipt", false, lblBalance.Content.ToString(), number);
                }
            }
            if (_mod == 1 && e.Key == Key.F)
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



        /// <summary>
        /// Opens the receipt search dialog modally and then loads the chosen receipt. If
        /// PropGetSet.voucher_id is still 0 when the dialog closes, view() returns without changing
        /// the form.
        /// </summary>
        private void btn_view_Click(object sender, RoutedEventArgs e)
        {

            PopupReceipt_master_view_grid pr = new PopupReceipt_master_view_grid();
            // A new context is made before the dialog so that view() reads the stored state of the
            // receipt rather than entities cached earlier.
            vm = new KDEDBContext(PropGetSet.Server);
            pr.ShowDialog();
            view();
        }

        /// <summary>
        /// Fills the form from the receipt whose id is in PropGetSet.voucher_id. Filling txtid
        /// switches Save into update mode and enables printing.
        /// </summary>
        private void view()
        {
            if (PropGetSet.voucher_id == 0) { return; }

            // Customer-only filtering is switched off first, so the stored account_id can be
            // selected even when it belongs to a non-customer account.
            chkAllAccount.IsChecked = true;
            chkAllAccount_Checked(null, null);

            receipt_entry_tbl model = vm.receipt_entry_tbl.FirstOrDefault(r => r.id == PropGetSet.voucher_id);
            if (model != null)
            {
                chkAllAccount.IsChecked = true;
                loadAccount();
                txtid.Text = Convert.ToString(model.id);
                txt_tr_no.Text = Convert.ToString(model.tr_no);
                txt_ref_no.Text = Convert.ToString(model.ref_no);
                txt_tran_date.Text = Convert.ToString(model.tr_date);
                // Indexes line up with the stored values: iscash 0 is Cash and 1 is Bank, and
                // status 0, 1 and 2 select the Pending, Clear and Bounce entries that the save
                // code writes back.
                cmbCash.SelectedIndex = Convert.ToInt32(model.iscash);
                txt_amount.Text = Convert.ToString(model.amount);
                txt_narration.Text = Convert.ToString(model.narration);
                cmbStatus.SelectedIndex = Convert.ToInt32(model.status);
                txt_bank_cheque.Text = Convert.ToString(model.checkno);
                txt_clear_date.Text = Convert.ToString(model.clearing_date);
                txt_bounce_amount.Text = Convert.ToString(model.bounce_amount);
                cmb_account.SelectedValue = model.account_id;
                cmb_account_bank.SelectedValue = model.bank_account_id;

            }
            // The id is consumed here, so later constructions and searches do not reopen the same
            // receipt. This also runs when no row was found.
            PropGetSet.voucher_id = 0;
        }

        /// <summary>
        /// Refreshes the context, the next receipt transaction number and both account lists, then
        /// restores the default Cash layout with the bank, clearing and bounce panels hidden.
        /// </summary>
        private void loadAccount()
        {
            vm = new KDEDBContext(PropGetSet.Server);

             
            transaction_number_tbl trnumber = vm.transaction_number_tbl.Where(r => r.status == 1).FirstOrDefault();
            txt_tr_no.Text = Convert.ToString(trnumber.receipt_tran_no);
            BindAccount();
            BindBankAccount();

            txt_tran_date.SelectedDate = DateTime.Now;
            panel_Bank.Visibility = Visibility.Hidden;
            panel_clear.Visibility = Visibility.Hidden;
            panel_bounce.Visibility = Visibility.Hidden;

            cmbCash.SelectedIndex = 0;
        }

        /// <summary>
        /// Both bank combos get the same list instance, so equal indexes in them always refer to
        /// the same account. The selection-sync handlers depend on this.
        /// </summary>
        private void BindBankAccount()
        {
            var banks = vm.vw_ac_account_master.Where(r => r.Is_cust_supp_other == "bank").ToList();
            cmb_account_bank.ItemsSource = banks;
            cmb_account_bank.DisplayMemberPath = "Name";
            cmb_account_bank.SelectedValuePath = "id";

            cmb_account_no_bank.ItemsSource = banks;
            cmb_account_no_bank.DisplayMemberPath = "ac_supp_cust_id";
            cmb_account_no_bank.SelectedValue = "id";
        }

        /// <summary>
        /// Lists every account when chkAllAccount is checked and only customer accounts otherwise.
        /// The name and number combos share one list so their indexes stay aligned.
        /// </summary>
        private void BindAccount()
        {
            List<vw_ac_account_master> model = null;
            if (chkAllAccount.IsChecked == true)
            {
                model = vm.vw_ac_account_master.ToList();
                cmb_account.ItemsSource = model;
            }
            else
            {
                model = vm.vw_ac_account_master.Where(r => r.Is_cust_supp_other == "customer").ToList();
                cmb_account.ItemsSource = model;
            }

            cmb_account.DisplayMemberPath = "Name";
            cmb_account.SelectedValuePath = "id";

            cmb_account_no.ItemsSource = model;
            cmb_account_no.DisplayMemberPath = "ac_supp_cust_id";
            cmb_account_no.SelectedValue = "id";
        }

        /// <summary>
        /// Resets by swapping in a new UCReceipt, which runs the constructor again. This needs the
        /// parent to be a ContentControl, otherwise the cast gives null and the assignment throws.
        /// </summary>
        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            (this.Parent as ContentControl).Content = new UCReceipt();
        }

        /// <summary>
        /// After a Yes answer the home page replaces this control in its parent ContentControl. No
        /// is the default button.
        /// </summary>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            if (System.Windows.MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
            {
                (this.Parent as ContentControl).Content = new UCHomePage();
            }
        }

        private void chkAllAccount_Checked(object sender, RoutedEventArgs e)
        {
            BindAccount();
        }

        # region Account
        /// <summary>
        /// Opens the customer popup and then selects the account whose id the popup left in
        /// PropGetSet.Account_Id. The lookup runs against the database, so a newly inserted account
        /// is found even though the lists were bound earlier.
        /// </summary>
        private void hypAddNewAccount_Click(object sender, RoutedEventArgs e)
        {
            PopupCustomer pr = new PopupCustomer(string.Empty);
            pr.ShowDialog();
            vw_ac_account_master model = vm.vw_ac_account_master.FirstOrDefault(r => r.id == PropGetSet.Account_Id);
            if (model != null)
            {
                BindAccount();
                // The handler is detached around the assignment so this programmatic selection
                // does not run it.
                cmb_account.SelectionChanged -= cmb_account_no_SelectionChanged;
                cmb_account.SelectedValue = model.id;
                cmb_account.SelectionChanged += cmb_account_no_SelectionChanged;
            }
            // Cleared so a later add dialog that is cancelled cannot reselect this account.
            PropGetSet.Account_Id = 0;
        }

        private void hypAddNewAccount_bank_Click(object sender, RoutedEventArgs e)
        {
            PopupBank pr = new PopupBank(string.Empty);
            pr.ShowDialog();
            vw_ac_account_master model = vm.vw_ac_account_master.FirstOrDefault(r => r.id == PropGetSet.Account_Id);
            if (model != null)
            {
                BindBankAccount();
                cmb_account_bank.SelectionChanged -= cmb_account_no_bank_SelectionChanged;
                cmb_account_bank.SelectedValue = model.id;
                cmb_account_bank.SelectionChanged += cmb_account_no_bank_SelectionChanged;
            }
            PropGetSet.Account_Id = 0;
        }

        /// <summary>
        /// Text typed into the editable combo that matches no item leaves SelectedIndex at -1. Such
        /// text is cleared, focus is sent back, and the user is offered the add-account popup.
        /// </summary>
        private void cmb_account_LostFocus(object sender, RoutedEventArgs e)
        {
            if (cmb_account.Text != "" && cmb_account.SelectedIndex == -1)
            {
                cmb_account.Text = "";
                cmb_account.Focus();
                if (System.Windows.MessageBox.Show("Invalid Account No. Do you want to add account?", "Warning", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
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
                if (System.Windows.MessageBox.Show("Invalid Account No. Do you want to add account?", "Warning", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    hypAddNewAccount_Click(null, null);
                }
            }
        }

        /// <summary>
        /// Copies the index across, which is valid only because both combos are bound to the same
        /// list. The ledger balance of the selected account is then shown in lblBalance.
        /// </summary>
        private void cmb_account_no_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            cmb_account.SelectionChanged -= cmb_account_no_SelectionChanged;
            cmb_account.SelectedIndex = cmb_account_no.SelectedIndex;
            cmb_account.SelectionChanged += cmb_account_no_SelectionChanged;

            vw_ac_account_master model = cmb_account_no.SelectedValue as vw_ac_account_master;
            {
                if (model != null)
                {
                    long ac_id = Convert.ToInt64(model.id);
                    balnace(ac_id);
                }
            }
        }

        /// <summary>
        /// The reverse direction of the index sync. The handler is detached during the assignment
        /// so the two combos do not keep updating each other.
        /// </summary>
        private void cmb_account_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            cmb_account_no.SelectionChanged -= cmb_account_SelectionChanged;
            cmb_account_no.SelectedIndex = cmb_account.SelectedIndex;
            cmb_account_no.SelectionChanged += cmb_account_SelectionChanged;
        }
        #endregion

        #region Bank Account

        private void cmb_account_bank_LostFocus(object sender, RoutedEventArgs e)
        {
            if (cmb_account_bank.Text != "" && cmb_account_bank.SelectedIndex == -1)
            {
                cmb_account_bank.Text = "";
                cmb_account_bank.Focus();
                if (System.Windows.MessageBox.Show("Invalid Account No. Do you want to add account?", "Warning", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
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
                if (System.Windows.MessageBox.Show("Invalid Account No. Do you want to add account?", "Warning", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    hypAddNewAccount_bank_Click(null, null);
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

        #endregion

        /// <summary>
        /// Status 1 (Clear) shows the clearing-date panel and status 2 (Bounce) shows the
        /// bank-charges panel. Any other status hides both.
        /// </summary>
        private void cmbStatus_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged can fire while the XAML is still loading, before the named panels
            // exist.
            if (panel_clear == null) { return; }
            if (cmbStatus.SelectedIndex == 1)
            {
                panel_clear.Visibility = Visibility.Visible;
            }
            else
            {
                panel_clear.Visibility = Visibility.Hidden;
            }

            if (cmbStatus.SelectedIndex == 2)
            {
                panel_bounce.Visibility = Visibility.Visible;
            }
            else
            {
                panel_bounce.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Validates the form, inserts or updates the receipt, posts its ledger rows, and on
        /// success sends an SMS, clears the form and prints.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {

          

            // Every failed check appends one line, so the user sees all problems in a single
            // message box before anything is written.
            receipt_entry_tbl model = null; bool Validate = true; string ValidMsg = string.Empty;
            if (String.IsNullOrEmpty(txt_tr_no.Text))
            {
                ValidMsg = "Please Enter Valid Voucher No\n";
                Validate = false;
            }
            if (cmb_account.SelectedIndex == -1)
            {
                ValidMsg += "Please Enter Valid Account \n";
                Validate = false;
            }
            decimal amountCheck;
            if (!decimal.TryParse(txt_amount.Text, out amountCheck))
            {
                ValidMsg += "Please Enter Valid Amount \n";
                Validate = false;
            }
            // Bank receipts need a bank account. A bounced cheque also needs a numeric
            // bank-charges value.
            if (cmbCash.SelectedIndex == 1 && cmb_account_no_bank.SelectedIndex == -1)
            {
                ValidMsg += "Please Enter Valid Bank Account \n";
                Validate = false;
            }
            if (cmbStatus.SelectedIndex == 2 && !decimal.TryParse(txt_bounce_amount.Text, out _))
            {
                ValidMsg += "Please Enter Valid Banck Charges\n";
                Validate = false;
            }
            if (!Validate)
            {
                MessageBox.Show(ValidMsg);
                return;
            }
            // A filled txtid means an existing receipt, which is reloaded through the current
            // context so the save below updates it.
            if (txtid.Text != "")
            {
                long voucher_old_id = Convert.ToInt64(txtid.Text);
                model = vm.receipt_entry_tbl.FirstOrDefault(r => r.id == voucher_old_id);
            }

            // A new receipt takes the current transaction number shown in txt_tr_no and raises the
            // counter row for the next receipt. Both changes are written by the same SaveChanges
            // call.
            if (model == null)
            {
                model = new receipt_entry_tbl();
                transaction_number_tbl trnumber = vm.transaction_number_tbl.Where(r => r.status == 1).FirstOrDefault();
                trnumber.receipt_tran_no = trnumber.receipt_tran_no + 1;
            }
            model.tr_no = Convert.ToInt64(txt_tr_no.Text);
            // An empty reference falls back to the transaction number. For example, tr_no 57 gives
            // ref_no "57".
            if (String.IsNullOrEmpty(txt_ref_no.Text))
            {
                model.ref_no = txt_tr_no.Text;
            }
            else
            {
                model.ref_no = txt_ref_no.Text;
            }

            if (!String.IsNullOrWhiteSpace(txt_tran_date.Text))
            {
                model.tr_date = Convert.ToDateTime(txt_tran_date.Text);
            }

            if (cmb_account_no.SelectedIndex != -1)
            {
                model.account_id = (cmb_account_no.SelectedValue as vw_ac_account_master).id;
            }

            model.iscash = cmbCash.SelectedIndex == 0 ? 0 : 1;
            model.amount = Convert.ToDecimal(txt_amount.Text);
            model.narration = txt_narration.Text;

            if (cmb_account_no_bank.SelectedIndex != -1)
            {
                model.bank_account_id = (cmb_account_no_bank.SelectedValue as vw_ac_account_master).id;
            }
            model.checkno = txt_bank_cheque.Text;
            // The bounce amount is stored whenever the field parses, whatever the status. The
            // clearing date below is stored only for status 1.
            if (decimal.TryParse(txt_bounce_amount.Text, out decimal bounce))
            {
                model.bounce_amount = bounce;
            }

            model.status = cmbStatus.SelectedIndex;
            if (!String.IsNullOrWhiteSpace(txt_clear_date.Text) && model.status == 1)
            {
                model.clearing_date = Convert.ToDateTime(txt_clear_date.Text);
            }
            if (txtid.Text == "")
            {
                vm.receipt_entry_tbl.Add(model);
                // Only new receipts advance the reference counter, using every digit of ref_no
                // joined together. For example, "RC-0042" gives 42, while a ref_no with no digits
                // skips the call.
                if (!string.IsNullOrEmpty(model.ref_no) && model.ref_no.Any(char.IsDigit))
                {
                    PropGetSet.CheckInsertMax("receipt", Convert.ToInt64(new string(model.ref_no.Where(c => char.IsDigit(c)).ToArray())), 0);
                }
            }
            // The first save assigns model.id, which the ledger rows and the print call need. The
            // id goes to txtid too, so a Save again after a later failure updates this receipt.
            vm.SaveChanges();
            txtid.Text = Convert.ToString(model.id);

            // for ledger

            List<ledger_tran_tbl> ledger_list = new List<ledger_tran_tbl>();
            // Cash receipts post against the customer account and against fixed account id 3, with
            // status 1 and "Cash" as the label. Bank receipts use the chosen bank account and its
            // name instead, with the cheque number added to the narration.
            if (cmbCash.SelectedIndex == 0)
            {
                ledger_list.Add(PropGetSet.InsertLedgerList((long)TranEntityEnum.receipt, model.account_id, model.amount, Convert.ToString(model.tr_no), model.ref_no, model.tr_date, null, model.id, false, model.narration, 1, "Cash", 0));
                ledger_list.Add(PropGetSet.InsertLedgerList((long)TranEntityEnum.receipt, 3, model.amount, Convert.ToString(model.tr_no), model.ref_no, model.tr_date, null, model.id, true, model.narration, 1, "Cash", 0));
            }
            else if (cmbCash.SelectedIndex == 1)
            {
                // The ledger status is 1 while the cheque is Pending or Clear. A Bounce posts with 0.
                int bank_status = 1;
                if (cmbStatus.SelectedIndex == 2)
                {
                    bank_status = 0;
                }
                ledger_list.Add(PropGetSet.InsertLedgerList((long)TranEntityEnum.receipt, model.account_id, model.amount, Convert.ToString(model.tr_no), model.ref_no, model.tr_date, null, model.id, false, model.narration + ":" + model.checkno, bank_status, cmb_account_bank.Text, 0));
                ledger_list.Add(PropGetSet.InsertLedgerList((long)TranEntityEnum.receipt, model.bank_account_id, model.amount, Convert.ToString(model.tr_no), model.ref_no, model.tr_date, null, model.id, true, model.narration + ":" + model.checkno, bank_status, cmb_account_bank.Text, 0));
            }
            // Passes the ledger rows to PropGetSet together with the receipt id so they are linked
            // to this receipt. The SaveChanges call below writes the pending changes.
            PropGetSet.LedgerEntry((long)TranEntityEnum.receipt, ledger_list, model.id);
            try
            {
                // Only this second save and the steps after it are inside the try. An exception
                // here shows its message and skips the SMS, the form reset and the print.
                vm.SaveChanges();
                //SendSMS
                vw_ac_account_master objmodel = cmb_account.SelectedItem as vw_ac_account_master;
                vw_SMS_model.sendreceipt(model.amount,"",objmodel.Name,objmodel.Mobile);
                //SendSMSEnd

                System.Windows.MessageBox.Show("Record Save Successfully");
                // The account is captured before clearValues, because clearValues rebinds the
                // combos and drops their selection.
                vw_ac_account_master account_model = (cmb_account_no.SelectedValue as vw_ac_account_master);
                clearValues();
                string number = NumberToWord.WordConvert(Convert.ToDecimal(model.amount));

                if (account_model != null)
                {
                    long ac_id = Convert.ToInt64(account_model.id);
                    balnace(ac_id);
                }
                // Prints from the saved id and the balance text computed just above. The label is
                // then emptied for the next receipt.
                PrintInvoiceSetting.PrintReport(Convert.ToString(model.id), "Receipt", false, lblBalance.Content.ToString(), number);
                lblBalance.Content = "";
            }

            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("Error :" + ex.Message);
            }

        }

        /// <summary>
        /// Shows the ledger balance of an account with its direction. A balance of 1500 reads "Rs.
        /// 1500 to be received"; -250 is multiplied by Type_flag and reads "Rs. 250 to be paid".
        /// Zero also falls into the paid branch, and a null balance prints no number.
        /// </summary>
        private void balnace(long ac_id)
        {
            int Type_flag = -1;
            decimal? balance = PropGetSet.GetLedgerBalance(ac_id);

            if (balance > 0)
            {
                lblBalance.Content = string.Format("Rs. {0} to be received", balance);
            }
            else
            {
                lblBalance.Content = string.Format("Rs. {0} to be paid", balance * Type_flag); ;
            }
        }

      

        /// <summary>
        /// Filters typed characters so the box holds an optionally signed decimal. It checks the
        /// text as it would be after the insertion, not only the new character.
        /// </summary>
        private void txtStock_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // A lone minus sign is let through, since the pattern below would reject "-" on its
            // own.
            if (e.Text == @"-" && (sender as System.Windows.Controls.TextBox).Text.Insert((sender as System.Windows.Controls.TextBox).SelectionStart, e.Text).Length == 1)
            {
                e.Handled = false;
                return;
            }
          
            System.Text.RegularExpressions.Regex _regex = new System.Text.RegularExpressions.Regex(@"[-]?$^[0-9]+$|^[0-9]*[.]{0,1}[0-9]*$");
            var newText = (sender as System.Windows.Controls.TextBox).Text.Insert((sender as System.Windows.Controls.TextBox).SelectionStart, e.Text);
            // One leading minus is removed before matching, so "-3.5" is checked as "3.5". The
            // second alternative of the pattern accepts digits with at most one dot: "12." passes
            // and "12.5." is rejected.
            if (newText != "" && newText[0] == '-')
            {
                newText = newText.Substring(1, newText.Length - 1);
            }
            e.Handled = !_regex.IsMatch(newText);
        }

        /// <summary>
        /// Index 1 is Bank and shows the bank and cheque panel. Any other index hides it.
        /// </summary>
        private void cmbCash_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cmbCash.SelectedIndex == 1)
            {
                panel_Bank.Visibility = Visibility.Visible;
            }
            else
            {
                panel_Bank.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Prints the loaded or saved receipt using the amount in words and the current balance
        /// text. Unlike the Ctrl+P path, it sets PropGetSet.FromPrintButton first.
        /// </summary>
        private void btn_print_Click(object sender, RoutedEventArgs e)
        {
            if (txtid.Text != "")
            {
                PropGetSet.FromPrintButton = 1;
                string number = NumberToWord.WordConvert(Convert.ToDecimal(txt_amount.Text));
                PrintInvoiceSetting.PrintReport(txtid.Text, "Receipt", false, lblBalance.Content.ToString(), number);
            }
        }
        /// <summary>
        /// Opens the help entry registered under "Receipt".
        /// </summary>
        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            PropGetSet.OpenYoutubeHelp("Receipt");
        }
    }


}
