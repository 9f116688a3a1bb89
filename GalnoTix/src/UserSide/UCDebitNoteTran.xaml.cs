/*
 * Runs a WPF screen for entering, reloading, saving and printing debit note vouchers against an
 * account. The constructor and clearValues fill the form from the shared data context, and view
 * fills it from a stored entry whenever PropGetSet.voucher_id names one. btnSave_Click validates
 * the form, inserts or updates the entry, posts a debit and a credit ledger row through
 * PropGetSet, then resets the form and prints. The account-name and account-number combos share
 * one list, and their SelectionChanged handlers copy the selected index between them. PropGetSet's
 * static fields carry state to and from the popups and other screens, and the code resets them to
 * 0 after use.
 */
using GalnoTix.model;
using GalnoTix.model_cs;
using GalnoTix.Popup;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCDebitNoteTran.xaml
    /// </summary>
    public partial class UCDebitNoteTran : UserControl
    {
        #region member variables
        /// <summary>
        /// Data context shared by every method here. loadAccount and btn_view_Click replace it, so
        /// rows read before a replacement belong to the old context, and btnSave_Click writes
        /// through whichever context is current.
        /// </summary>
        KDEDBContext vm = new KDEDBContext(PropGetSet.Server);
        #endregion 

        #region constructor
        public UCDebitNoteTran()
        {
            // Loaded is hooked before InitializeComponent, so focus moves to the reference box
            // once the control is shown.
            this.Loaded += UCReceipt_Loaded;
            InitializeComponent();
            clearValues();
            loadAccount(); //load customer account
            // Set again after clearValues so the box shows the latest value from getMax once the
            // combos are bound.
            txt_ref_no.Text = getMax();
            // Another screen or the view popup can set PropGetSet.voucher_id before this control
            // is built, in which case the stored entry replaces the blank form.
            if (PropGetSet.voucher_id != 0)
            {
                view();
            }

        }
        /// <summary>
        /// Asks PropGetSet.GetMax for the "debitnote" key with 0; btnSave_Click passes the same key
        /// to CheckInsertMax, so the two calls work on the same counter.
        /// </summary>
        string getMax()
        {
            return PropGetSet.GetMax("debitnote", 0);
        }
        #endregion

        #region events and its methods

        private void UCReceipt_Loaded(object sender, RoutedEventArgs e)
        {
            txt_ref_no.Focus();
        }

        private void Rddebitnote_Checked(object sender, RoutedEventArgs e)
        {

        }

        private void RdCash_Checked(object sender, RoutedEventArgs e)
        {
        }


        private void clearValues()
        {
            txtid.Text = "";
            // Needs a transaction_number_tbl row with status 1; with none, FirstOrDefault returns
            // null and reading debitnote_tran_no throws.
            txt_tr_no.Text = Convert.ToString(vm.transaction_number_tbl.FirstOrDefault(r => r.status == 1).debitnote_tran_no); //transaction_number
            txt_tran_date.Text = Convert.ToString(DateTime.Now);
            txt_ref_no.Text = getMax();
            cmbCash.SelectedIndex = 0; //cash/credit

            txt_amount.Text = "";
            txt_narration.Text = "";
            chkAllAccount.IsChecked = false;

            //load status and date
            cmbStatus.SelectedIndex = 0;
            txt_clear_date.Text = Convert.ToString(DateTime.Now);
            // Rebinds both account lists, hides the bank and clearing panels and sets the payment
            // type back to its first entry.
            loadAccount();

        }


        private void Grid_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // Ctrl+P and Ctrl+F match only when Control is the sole modifier, while the Ctrl+S
            // test below masks Control, so Ctrl+Shift+S also saves.
            int ctrl = (Keyboard.Modifiers == ModifierKeys.Control) ? 1 : 0;
            if (ctrl == 1 && e.Key == Key.P)
            {
                // Printing by shortcut works only for an entry that has been saved or loaded,
                // since only then is txtid filled.
                if (txtid.Text != "")
                {
                    string amount_workd = NumberToWord.WordConvert(Convert.ToDecimal(txt_amount.Text));
                    PrintInvoiceSetting.PrintReport(txtid.Text, "DebitNote", false, lblBalance.Content.ToString(), amount_workd);
                }
            }
            if (ctrl == 1 && e.Key == Key.F)
            {
                btn_view_Click(null, null);
                e.Handled = true;
            }

            //using keyboard command
            if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control && e.Key == Key.S)
            {
                //keyboard save
                btnSave_Click(null, null);
                e.Handled = true;
            }

            //close
            if (e.Key == Key.Escape)
            {
                btnClose_Click(null, null);
            }
        }


        private void btn_view_Click(object sender, RoutedEventArgs e)
        {

            // The form is filled only if PropGetSet.voucher_id is nonzero once the dialog closes;
            // otherwise view returns without changing anything.
            PopupDebitnote_master_view_grid winPopup = new PopupDebitnote_master_view_grid();
            // A fresh context is made before view runs, so it reads the current stored rows and
            // not ones cached by the old context.
            vm = new KDEDBContext(PropGetSet.Server);
            winPopup.ShowDialog();
            view();
        }

        private void view()
        {
            //declaration
            if (PropGetSet.voucher_id == 0)
            {
                return;
            }
            //bind account in combo
            chkAllAccount.IsChecked = true;
            // Checking chkAllAccount lists every account, not only suppliers, so the stored
            // account_id can be found among the combo's items.
            chkAllAccount_Checked(null, null);

            //checking voucher_no & voucher_id is null
            if (vm.debitnote_entry_tbl.FirstOrDefault(r => r.id == PropGetSet.voucher_id) != null)
            {
                chkAllAccount.IsChecked = true;
                loadAccount();
                txtid.Text = Convert.ToString(vm.debitnote_entry_tbl.Where(r => r.id == PropGetSet.voucher_id).FirstOrDefault().id);
                txt_tr_no.Text = Convert.ToString(vm.debitnote_entry_tbl.Where(r => r.id == PropGetSet.voucher_id).FirstOrDefault().tr_no);
                txt_ref_no.Text = Convert.ToString(vm.debitnote_entry_tbl.Where(r => r.id == PropGetSet.voucher_id).FirstOrDefault().ref_no);
                txt_tran_date.Text = Convert.ToString(vm.debitnote_entry_tbl.Where(r => r.id == PropGetSet.voucher_id).FirstOrDefault().tr_date);
                cmbCash.SelectedIndex = Convert.ToInt32(vm.debitnote_entry_tbl.Where(r => r.id == PropGetSet.voucher_id).FirstOrDefault().iscash);
                txt_amount.Text = Convert.ToString(vm.debitnote_entry_tbl.Where(r => r.id == PropGetSet.voucher_id).FirstOrDefault().amount);
                txt_narration.Text = Convert.ToString(vm.debitnote_entry_tbl.Where(r => r.id == PropGetSet.voucher_id).FirstOrDefault().narration);
                // iscash and status are stored as 0 or 1, which btnSave_Click derives from these
                // same combo indexes, so they round-trip to the same selection.
                cmbStatus.SelectedIndex = Convert.ToInt32(vm.debitnote_entry_tbl.Where(r => r.id == PropGetSet.voucher_id).FirstOrDefault().status);

                //set account in combo
                cmb_account.SelectedValue = vm.debitnote_entry_tbl.Where(r => r.id == PropGetSet.voucher_id).FirstOrDefault().account_id;


            }
            // Cleared here so the entry is not loaded a second time when the next control is built
            // or the view dialog is closed without a choice.
            PropGetSet.voucher_id = 0;
        }


        //load account type 
        private void loadAccount()
        {
            // A new context on every call means the lists and the transaction number reflect what
            // is stored now.
            vm = new KDEDBContext(PropGetSet.Server);
            //load debit note no
            txt_tr_no.Text = Convert.ToString(vm.transaction_number_tbl.FirstOrDefault(r => r.status == 1).debitnote_tran_no); //transaction_number

            //load account
            BindAccount();
            BindBankAccount();

            txt_tran_date.SelectedDate = DateTime.Now;

            //payment type 

            panel_Bank.Visibility = Visibility.Hidden;
            panel_clear.Visibility = Visibility.Hidden;

            cmbCash.SelectedIndex = 0;

        }

        private void BindBankAccount()
        {
            // The name combo and the number combo get the same list, so a given index refers to
            // the same account in both, which the index-copying SelectionChanged handlers depend
            // on.
            var lst_acc = vm.vw_ac_account_master.Where(r => r.Is_cust_supp_other == "bank").ToList();
            cmb_account_bank.ItemsSource = lst_acc;
            cmb_account_bank.DisplayMemberPath = "Name";
            cmb_account_bank.SelectedValuePath = "id";

            cmb_account_no_bank.ItemsSource = lst_acc;
            cmb_account_no_bank.DisplayMemberPath = "ac_supp_cust_id";
            cmb_account_no_bank.SelectedValue = "id";

        }

        private void BindAccount()
        {
            List<vw_ac_account_master> lst_acc = null;
            // Checked lists every account; unchecked lists only those whose Is_cust_supp_other is
            // "supplier".
            if (chkAllAccount.IsChecked == true)
            {
                lst_acc = vm.vw_ac_account_master.ToList();
                cmb_account.ItemsSource = lst_acc;
            }
            else
            {
                lst_acc = vm.vw_ac_account_master.Where(r => r.Is_cust_supp_other == "supplier").ToList();
                cmb_account.ItemsSource = lst_acc;
            }

            cmb_account.DisplayMemberPath = "Name";
            cmb_account.SelectedValuePath = "id";

            // Sharing lst_acc with cmb_account keeps the indexes of the two combos in step.
            cmb_account_no.ItemsSource = lst_acc;
            cmb_account_no.DisplayMemberPath = "ac_supp_cust_id";
            cmb_account_no.SelectedValue = "id";
        }



        //clear 
        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            (((this.Parent) as ContentControl).Content) = new UCDebitNoteTran();
        }



        //close
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // The default answer is No, so pressing Enter on the prompt keeps the screen open.
            MessageBoxResult result = MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
            if (result == MessageBoxResult.Yes)
            {
                ((this.Parent) as ContentControl).Content = new UCHomePage();
            }
        }




        private void chkAllAccount_Checked(object sender, RoutedEventArgs e)
        {
            loadAccount();
        }



        private void hypAddNewAccount_Click(object sender, RoutedEventArgs e)
        {
            PopupSupplierAccount popw = new PopupSupplierAccount(string.Empty);
            popw.ShowDialog();

            // Looks up PropGetSet.Account_Id after the popup closes; when it matches an account,
            // the list is rebound and that account is selected with the handler detached while the
            // value is set.
            var acc = vm.vw_ac_account_master.FirstOrDefault(r => r.id == PropGetSet.Account_Id);
            if (acc != null)
            {
                BindAccount();
                cmb_account.SelectionChanged -= cmb_account_no_SelectionChanged;
                cmb_account.SelectedValue = acc.id;
                cmb_account.SelectionChanged += cmb_account_no_SelectionChanged;
            }
            // Reset so that a later popup closed without a new account does not select a stale
            // one.
            PropGetSet.Account_Id = 0;
        }


        private void hypAddNewAccount_debitnote_Click(object sender, RoutedEventArgs e)
        {

            PopupBank popw = new PopupBank(string.Empty);
            popw.ShowDialog();

            // Same pattern as hypAddNewAccount_Click, but with the bank popup and the bank combos.
            var acc = vm.vw_ac_account_master.FirstOrDefault(r => r.id == PropGetSet.Account_Id);
            if (acc != null)
            {
                BindBankAccount();
                cmb_account_bank.SelectionChanged -= cmb_account_no_debitnote_SelectionChanged;
                cmb_account_bank.SelectedValue = acc.id;
                cmb_account_bank.SelectionChanged += cmb_account_no_debitnote_SelectionChanged;
            }
            PropGetSet.Account_Id = 0;
        }


        private void cmb_account_LostFocus(object sender, RoutedEventArgs e)
        {
            // Text typed without choosing a list item leaves SelectedIndex at -1, so the text is
            // cleared and focus returned, and the user may add the account through the supplier
            // popup.
            if (cmb_account.Text != "" && cmb_account.SelectedIndex == -1)
            {
                //select from dropdown.. please otherwise it will create blank values..
                cmb_account.Text = "";
                cmb_account.Focus(); //sets the cursor to customer combo
                if (MessageBox.Show("Invalid Account No. Do you want to add account?", "Warning", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    // PropGetSet.FromMain is set to 1 before the popup opens; the popup is the
                    // code that reads it.
                    PropGetSet.FromMain = 1;
                    this.hypAddNewAccount_Click(null, null);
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
                    this.hypAddNewAccount_Click(null, null);
                }
            }
        }

        private void cmb_account_no_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The handler is detached while the index is copied, so setting cmb_account does not
            // call this handler again in a loop.
            cmb_account.SelectionChanged -= cmb_account_no_SelectionChanged;
            cmb_account.SelectedIndex = cmb_account_no.SelectedIndex;
            cmb_account.SelectionChanged += cmb_account_no_SelectionChanged;
            // SelectedValue is read as the whole vw_ac_account_master item; when it is one, the
            // balance label is refreshed for that account's id.
            vw_ac_account_master vw = cmb_account_no.SelectedValue as vw_ac_account_master;
            if (vw != null)
            {
                long ac_id = Convert.ToInt64(vw.id);
                balnace(ac_id);
            }
        }

        private void cmb_account_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Copies the name combo's index into the number combo, with the handler detached on
            // cmb_account_no during the copy.
            cmb_account_no.SelectionChanged -= cmb_account_SelectionChanged;

            cmb_account_no.SelectedIndex = cmb_account.SelectedIndex;

            cmb_account_no.SelectionChanged += cmb_account_SelectionChanged;
        }

        private void cmb_account_debitnote_LostFocus(object sender, RoutedEventArgs e)
        {
            // Same invalid-entry check as cmb_account_LostFocus, for the bank name combo, and it
            // offers the bank popup instead.
            if (cmb_account_bank.Text != "" && cmb_account_bank.SelectedIndex == -1)
            {
                cmb_account_bank.Text = "";
                cmb_account_bank.Focus();
                if (MessageBox.Show("Invalid Account No. Do you want to add account?", "Warning", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    PropGetSet.FromMain = 1;
                    this.hypAddNewAccount_debitnote_Click(null, null);
                }
            }
        }

        private void cmb_account_no_debitnote_LostFocus(object sender, RoutedEventArgs e)
        {
            if (cmb_account_no_bank.Text != "" && cmb_account_no_bank.SelectedIndex == -1)
            {
                cmb_account_no_bank.Text = "";
                cmb_account_no_bank.Focus();
                if (MessageBox.Show("Invalid Account No. Do you want to add account?", "Warning", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    PropGetSet.FromMain = 1;
                    this.hypAddNewAccount_debitnote_Click(null, null);
                }
            }
        }

        private void cmb_account_no_debitnote_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Keeps the bank name combo on the same index as the bank number combo, both bound to
            // the one list from BindBankAccount.
            cmb_account_bank.SelectionChanged -= cmb_account_no_debitnote_SelectionChanged;
            cmb_account_bank.SelectedIndex = cmb_account_no_bank.SelectedIndex;
            cmb_account_bank.SelectionChanged += cmb_account_no_debitnote_SelectionChanged;

        }

        private void cmb_account_debitnote_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            cmb_account_no_bank.SelectionChanged -= cmb_account_debitnote_SelectionChanged;

            cmb_account_no_bank.SelectedIndex = cmb_account_bank.SelectedIndex;

            cmb_account_no_bank.SelectionChanged += cmb_account_debitnote_SelectionChanged;

        }

        private void cmbStatus_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged can fire while InitializeComponent is still loading the XAML,
            // before panel_clear has been assigned, so the handler returns if it is still null.
            if (panel_clear == null)
            {
                return;
            }
            // Index 0 hides the clearing date. Any other index shows it, and btnSave_Click stores
            // clearing_date only when status is 1.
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

            //debit note entry master
            debitnote_entry_tbl debitnote_entry_tbl = null;




            //checking validation
            bool validate = true;
            string error_string = string.Empty;

            //checkig bill no empty
            if (String.IsNullOrEmpty(txt_tr_no.Text))
            {
                // Messages pile up so that every failed check is shown at once; for example, an
                // empty voucher number and an amount of "abc" give two lines in one box.
                error_string = "Please Enter Valid Voucher No\n";
                validate = false;
            }
            //customer checkig
            if (cmb_account.SelectedIndex == -1)
            {
                error_string += "Please Enter Valid Account \n";
                validate = false; //account no is automatically slected if Account combo is selected
            }
            //amount checking
            decimal amount_check;
            if (!decimal.TryParse(txt_amount.Text, out amount_check))
            {
                error_string += "Please Enter Valid Amount \n";
                validate = false;
            }

            if (!validate)
            {
                MessageBox.Show(error_string);
                return;
            }

            //enter data in debit note entry master
            if (txtid.Text != "")
            {
                // A filled txtid means the form holds a stored entry, so that row is updated; if
                // it no longer exists, a new entry is made instead.
                long voucher_old_id = Convert.ToInt64(txtid.Text);
                debitnote_entry_tbl = vm.debitnote_entry_tbl.FirstOrDefault(r => r.id == voucher_old_id);
            }
            if (debitnote_entry_tbl == null)
            {
                // The transaction counter goes up only for a new entry; the row is tracked by vm,
                // so the change is written by the SaveChanges below.
                debitnote_entry_tbl = new debitnote_entry_tbl();
                //increment debit note no
                vm.transaction_number_tbl.FirstOrDefault(r => r.status == 1).debitnote_tran_no = vm.transaction_number_tbl.FirstOrDefault(r => r.status == 1).debitnote_tran_no + 1; //incrementing debit note no          
            }

            debitnote_entry_tbl.tr_no = Convert.ToInt64(txt_tr_no.Text);

            // An empty reference falls back to the voucher number, so ref_no is never left empty.
            if (string.IsNullOrEmpty(txt_ref_no.Text))
                debitnote_entry_tbl.ref_no = txt_tr_no.Text;
            else
                debitnote_entry_tbl.ref_no = txt_ref_no.Text;


            if (!String.IsNullOrWhiteSpace(txt_tran_date.Text))
            {
                debitnote_entry_tbl.tr_date = Convert.ToDateTime(txt_tran_date.Text);
            }
            if (cmb_account_no.SelectedIndex != -1)
            {
                // SelectedValue is cast to the account item here too; when nothing is selected,
                // account_id keeps its previous value.
                debitnote_entry_tbl.account_id = (cmb_account_no.SelectedValue as vw_ac_account_master).id;
            }
            //cash/credit
            debitnote_entry_tbl.iscash = cmbCash.SelectedIndex == 0 ? 0 : 1;
            // The TryParse check above ensures this conversion succeeds.
            debitnote_entry_tbl.amount = Convert.ToDecimal(txt_amount.Text);
            debitnote_entry_tbl.narration = txt_narration.Text;
            //status
            debitnote_entry_tbl.status = cmbStatus.SelectedIndex == 0 ? 0 : 1;
            // A clearing date is written only when the status is 1; with status 0, any earlier
            // clearing_date on an updated entry is left as it was.
            if (!String.IsNullOrWhiteSpace(txt_clear_date.Text))
            {
                if (debitnote_entry_tbl.status == 1)
                {
                    debitnote_entry_tbl.clearing_date = Convert.ToDateTime(txt_clear_date.Text);
                }
            }

            if (txtid.Text == "")
            {
                // Only a new entry is added; an existing one is already tracked by vm and is saved
                // by SaveChanges.
                vm.debitnote_entry_tbl.Add(debitnote_entry_tbl);
                //checking if max in debitnote tran no
                if (!string.IsNullOrEmpty(debitnote_entry_tbl.ref_no) && debitnote_entry_tbl.ref_no.Any(char.IsDigit))
                    PropGetSet.CheckInsertMax("debitnote", Convert.ToInt64(new string(debitnote_entry_tbl.ref_no.Where(char.IsDigit).ToArray())), 0);

            }
            // The entry is saved before the ledger rows are built, because they carry
            // debitnote_entry_tbl.id.
            vm.SaveChanges();

            List<ledger_tran_tbl> lst = new List<ledger_tran_tbl>();
            // Two ledger rows for the same amount: this one debits (true) the chosen account, and
            // the next credits (false) account 26, with the selected account's name as its last
            // argument.
            lst.Add(PropGetSet.InsertLedgerList(14, debitnote_entry_tbl.account_id, debitnote_entry_tbl.amount,
                   Convert.ToString(debitnote_entry_tbl.tr_no), debitnote_entry_tbl.ref_no, debitnote_entry_tbl.tr_date, null, debitnote_entry_tbl.id, true/*dr*/,
                   debitnote_entry_tbl.narration, 1, ""));
            lst.Add(PropGetSet.InsertLedgerList(14, 26, debitnote_entry_tbl.amount,
                   Convert.ToString(debitnote_entry_tbl.tr_no), debitnote_entry_tbl.ref_no, debitnote_entry_tbl.tr_date, null, debitnote_entry_tbl.id, false/*cr*/,
                   debitnote_entry_tbl.narration, 1, cmb_account.Text));

            PropGetSet.LedgerEntry(14, lst, debitnote_entry_tbl.id); //call staical function save in database

            // A second save writes whatever vm still has pending after the ledger posting.
            vm.SaveChanges();
            //save successfully saved
            MessageBox.Show("Record Save Successfully");
            // The selection is read before clearValues, because clearValues rebinds the account
            // combos and loses it.
            vw_ac_account_master vw = cmb_account_no.SelectedValue as vw_ac_account_master;
            clearValues();
            // The amount in words comes from the saved entry, since clearValues has just emptied
            // txt_amount.
            string amount_workd = NumberToWord.WordConvert(Convert.ToDecimal(debitnote_entry_tbl.amount));
            //print invoice

            if (vw != null)
            {
                long ac_id = Convert.ToInt64(vw.id);
                // The balance is refreshed before printing, so the report gets the label text that
                // includes this entry.
                balnace(ac_id);
            }

            PrintInvoiceSetting.PrintReport(Convert.ToString(debitnote_entry_tbl.id), "DebitNote", false, lblBalance.Content.ToString(), amount_workd);
        }
        /// <summary>
        /// Formats the ledger balance for the label. For example, 500 gives "Rs. 500 to be
        /// received", and -300 is multiplied by -1 to give "Rs. 300 to be paid". A null balance
        /// fails the &gt; 0 test and prints with an empty amount.
        /// </summary>
        void balnace(long ac_id)
        {
            int dr_cr_reverse = -1;
            //calculating balance amount
            decimal? balance = PropGetSet.GetLedgerBalance(ac_id);
            if (balance > 0)
                lblBalance.Content = string.Format("Rs. {0} to be received", balance);
            else
                lblBalance.Content = string.Format("Rs. {0} to be paid", balance * dr_cr_reverse);
        }

        private void txtStock_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // A minus is let through on its own only when it would be the whole text, that is,
            // typed into an empty box.
            if (e.Text == "-" && ((sender as TextBox).Text.Insert((sender as TextBox).SelectionStart, e.Text)).Length == 1)
            {
                e.Handled = false; return;
            }
            Regex regex = new Regex("[-]?$^[0-9]+$|^[0-9]*[.]{0,1}[0-9]*$");

            // Builds the text as it would read with the new input placed at the caret, then checks
            // it without a leading minus. For example, "-12.5" is tested as "12.5" and passes,
            // while "1.2.3" fails because the second pattern allows at most one dot.
            string txt_result = (sender as TextBox).Text.Insert((sender as TextBox).SelectionStart, e.Text);
            if (txt_result != "" && txt_result[0] == '-')
            {
                txt_result = txt_result.Substring(1, txt_result.Length - 1);
            }
            e.Handled = !regex.IsMatch(txt_result);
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

        private void btn_print_Click(object sender, RoutedEventArgs e)
        {
            //open printing report
            if (txtid.Text != "")
            {
                // PropGetSet.FromPrintButton is set to 1 only on this path; the Ctrl+P shortcut
                // prints the same report without setting it.
                PropGetSet.FromPrintButton = 1;
                string amount_workd = NumberToWord.WordConvert(Convert.ToDecimal(txt_amount.Text));
                PrintInvoiceSetting.PrintReport(txtid.Text, "DebitNote", false, lblBalance.Content.ToString(), amount_workd);
            }
        }

        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Opens the help through PropGetSet, using the topic name "Debit Note".
            PropGetSet.OpenYoutubeHelp("Debit Note");
        }
    }
    #endregion
}
