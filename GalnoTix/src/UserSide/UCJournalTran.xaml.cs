/*
 * Implements a WPF screen for entering a journal voucher. Debit lines and credit lines are built
 * up in two in-memory lists, each shown in a read-only grid with a running total, and are saved
 * only when both totals match. The constructor loads the accounts and the next voucher number. If
 * PropGetSet.journal_main_id is nonzero, view() then reloads that stored voucher into the lists.
 * Every add, edit, delete or reload changes the lists and then calls loadDebitCredit to rebind the
 * grids and totals. Saving writes the header, replaces its detail rows, builds ledger rows, clears
 * the form and prints.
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
    /// Interaction logic for UCJournalTran.xaml
    /// </summary>
    public partial class UCJournalTran : UserControl
    {
        /// <summary>
        /// Database context shared by all handlers. loadAccount and btn_register_Click replace it
        /// with a new context, so later queries run against a fresh one.
        /// </summary>
        KDEDBContext vm = new KDEDBContext(PropGetSet.Server);
        /// <summary>
        /// Set in the constructor to the row count of journal_tran_tbl plus one.
        /// </summary>
        private int count;
        /// <summary>
        /// Debit lines of the voucher on screen, held in memory until save. Each item's id is a
        /// generated GUID string used only to find the line again for editing; it is not a database
        /// key.
        /// </summary>
        private readonly List<vw_journal_tran> debit_entry = new List<vw_journal_tran>();
        /// <summary>
        /// Credit lines, kept the same way as debit_entry.
        /// </summary>
        private readonly List<vw_journal_tran> credit_entry = new List<vw_journal_tran>();
        /// <summary>
        /// Order matters here. loadAccount fills the combos and the voucher number before view()
        /// overwrites the number, reference and narration with a stored voucher's values.
        /// loadDebitCredit shows empty grids first, and view calls it again once the lists are
        /// filled.
        /// </summary>
        public UCJournalTran()
        {
            InitializeComponent();

            loadAccount();
            loadDebitCredit();

            Loaded += UCJournalTran_Loaded;
            count = vm.journal_tran_tbl.Count() + 1;

            // A nonzero id means a voucher was chosen for editing. view loads it and sets txtid,
            // so a later save updates that header instead of inserting a new one.
            if (PropGetSet.journal_main_id != 0)
            {
                view();
            }

        }

        /// <summary>
        /// Focus is set here, after the control has loaded, rather than in the constructor.
        /// </summary>
        private void UCJournalTran_Loaded(object sender, RoutedEventArgs e)
        {
            txt_ref_no.Focus();
        }

        /// <summary>
        /// Rebinds both grids from the lists and recomputes both totals. It also clears the amount
        /// boxes and the account-name combos, so the entry fields are ready for the next line. An
        /// empty list sums to 0, so both totals read 0 and btn_save_Click can still parse them.
        /// </summary>
        private void loadDebitCredit()
        {
            txt_debit.Text = "";
            txt_credit.Text = "";
            cmb_account.SelectedIndex = -1;
            cmb_account1.SelectedIndex = -1;
            // ToList gives the grid a new list instance, which makes it refresh; binding the field
            // list itself would not show in-place changes. The copy holds the same objects.
            dataGridDebit.ItemsSource = debit_entry.ToList();
            dataGridCredit.ItemsSource = credit_entry.ToList();

            // The grids are read-only. Lines change only through the entry fields, double-click
            // editing and the Delete key handlers, so the two lists stay the single source of the
            // lines.
            dataGridDebit.CanUserAddRows = false;
            dataGridDebit.CanUserDeleteRows = false;
            dataGridDebit.IsReadOnly = true;

            dataGridCredit.CanUserAddRows = false;
            dataGridCredit.CanUserDeleteRows = false;
            dataGridCredit.IsReadOnly = true;

            // For example, debit lines of 60 and 40 show a debit total of 100.
            txt_debit_total.Text = Convert.ToString(debit_entry.Sum(r => r.amount));
            txt_credit_total.Text = Convert.ToString(credit_entry.Sum(r => r.amount));
        }

        /// <summary>
        /// Creates a new context and reads the transaction-number row with status 1. Its
        /// journal_tran_no is shown as the voucher number; this is the same counter that
        /// btn_save_Click increments for a new voucher.
        /// </summary>
        private void loadAccount()
        {
            vm = new KDEDBContext(PropGetSet.Server);
            var transaction = vm.transaction_number_tbl.FirstOrDefault(r => r.status == 1);
            txt_tr_no.Text = Convert.ToString(transaction.journal_tran_no);

            // The SelectionChanged handlers keep each name combo and its number combo in step by
            // index, so both combos of a pair must list the same rows in the same order. Each gets
            // its own ToList of the same view.
            cmb_account.ItemsSource = vm.vw_ac_account_master.ToList();
            // The name combo shows Name and yields id as SelectedValue; btn_debit_Click stores
            // that value as AccountId.
            cmb_account.DisplayMemberPath = "Name";
            cmb_account.SelectedValuePath = "id";

            cmb_account_no.ItemsSource = vm.vw_ac_account_master.ToList();
            cmb_account_no.DisplayMemberPath = "ac_supp_cust_id";
            cmb_account_no.SelectedValue = "id";

            cmb_account1.ItemsSource = vm.vw_ac_account_master.ToList();
            cmb_account1.DisplayMemberPath = "Name";
            cmb_account1.SelectedValuePath = "id";

            cmb_account_no1.ItemsSource = vm.vw_ac_account_master.ToList();
            cmb_account_no1.DisplayMemberPath = "ac_supp_cust_id";
            cmb_account_no1.SelectedValue = "id";


            // Defaults the date to today for a new voucher; view replaces it with the stored date.
            txt_tran_date.SelectedDate = DateTime.Now;

        }

        /// <summary>
        /// Typed text that matches no item leaves SelectedIndex at -1. In that case the text is
        /// cleared and focus is returned to the combo, so no free text remains in it.
        /// </summary>
        private void cmb_account_no_LostFocus(object sender, RoutedEventArgs e)
        {
            if (cmb_account_no.Text != "" && cmb_account_no.SelectedIndex == -1)
            {
                cmb_account_no.Text = "";
                cmb_account_no.Focus();
                MessageBox.Show("Invalid Account No. Do you want to add account?", "Warning", MessageBoxButton.OKCancel);
            }
        }

        private void cmb_account_LostFocus(object sender, RoutedEventArgs e)
        {
            if (cmb_account.Text != "" && cmb_account.SelectedIndex == -1)
            {
                cmb_account.Text = "";
                cmb_account.Focus();
                MessageBox.Show("Invalid Account No. Do you want to add account?", "Warning", MessageBoxButton.OKCancel);
            }
        }

        /// <summary>
        /// Copies the account-number combo's index to the account-name combo, so both show the same
        /// account; -1 clears both. This handler is removed from cmb_account around the assignment,
        /// so it does not run for the change it causes.
        /// </summary>
        private void cmb_account_no_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            cmb_account.SelectionChanged -= cmb_account_no_SelectionChanged;
            cmb_account.SelectedIndex = cmb_account_no.SelectedIndex;
            cmb_account.SelectionChanged += cmb_account_no_SelectionChanged;
        }

        private void cmb_account_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            cmb_account_no.SelectionChanged -= cmb_account_SelectionChanged;
            cmb_account_no.SelectedIndex = cmb_account.SelectedIndex;
            cmb_account_no.SelectionChanged += cmb_account_SelectionChanged;
        }


        /// <summary>
        /// The combos ending in 1 form the credit-side pair that btn_credit_Click reads. Their
        /// handlers repeat the debit-side pair's checks and syncing.
        /// </summary>
        private void cmb_account_no1_LostFocus(object sender, RoutedEventArgs e)
        {
            if (cmb_account_no1.Text != "" && cmb_account_no1.SelectedIndex == -1)
            {
                cmb_account_no1.Text = "";
                cmb_account_no1.Focus();
                MessageBox.Show("Invalid Account No. Do you want to add account?", "Warning", MessageBoxButton.OKCancel);
            }
        }

        private void cmb_account1_LostFocus(object sender, RoutedEventArgs e)
        {
            if (cmb_account1.Text != "" && cmb_account1.SelectedIndex == -1)
            {
                cmb_account1.Text = "";
                cmb_account1.Focus();
                MessageBox.Show("Invalid Account No. Do you want to add account?", "Warning", MessageBoxButton.OKCancel);
            }
        }

        private void cmb_account_no1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            cmb_account1.SelectionChanged -= cmb_account_no1_SelectionChanged;
            cmb_account1.SelectedIndex = cmb_account_no1.SelectedIndex;
            cmb_account1.SelectionChanged += cmb_account_no1_SelectionChanged;
        }

        private void cmb_account1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            cmb_account_no1.SelectionChanged -= cmb_account1_SelectionChanged;
            cmb_account_no1.SelectedIndex = cmb_account1.SelectedIndex;
            cmb_account_no1.SelectionChanged += cmb_account1_SelectionChanged;
        }
        /// <summary>
        /// Handled in PreviewKeyDown, so it runs before the grid's own key handling. A null row
        /// container still allows deletion. Only the Delete key outside row edit mode, followed by
        /// a Yes answer, removes the selected line.
        /// </summary>
        private void Datagrid_Debit_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (sender is System.Windows.Controls.DataGrid datagrid && datagrid.SelectedIndex != -1)
            {
                DataGridRow row = (System.Windows.Controls.DataGridRow)datagrid.ItemContainerGenerator.ContainerFromIndex(datagrid.SelectedIndex);
                if (e.Key == Key.Delete && (row == null || !row.IsEditing))
                {
                    MessageBoxResult messageBoxResult = System.Windows.MessageBox.Show("About to delete the current row.\n\nProceed?", "Delete", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
                    if (messageBoxResult == MessageBoxResult.Yes)
                    {
                        // Removes by reference. The grid is bound to a copy of debit_entry holding
                        // the same objects, which a sorted view shows in another order.
                        debit_entry.Remove(datagrid.SelectedItem as vw_journal_tran);

                        loadDebitCredit();

                    }
                }
            }

        }

        /// <summary>
        /// Same as the debit handler, but removes from credit_entry.
        /// </summary>
        private void Datagrid_Credit_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (sender is System.Windows.Controls.DataGrid datagrid && datagrid.SelectedIndex != -1)
            {
                DataGridRow row = (System.Windows.Controls.DataGridRow)datagrid.ItemContainerGenerator.ContainerFromIndex(datagrid.SelectedIndex);
                if (e.Key == Key.Delete && (row == null || !row.IsEditing))
                {
                    MessageBoxResult messageBoxResult = System.Windows.MessageBox.Show("About to delete the current row.\n\nProceed?", "Delete", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
                    if (messageBoxResult == MessageBoxResult.Yes)
                    {
                        credit_entry.Remove(datagrid.SelectedItem as vw_journal_tran);
                        loadDebitCredit();
                    }
                }
            }

        }

        /// <summary>
        /// Adds or updates a debit line. txthiddebit holds the id of a line picked by double-click;
        /// an empty value means a new line. For example, double-click a line and change its amount
        /// to 75: the same object is found in debit_entry and updated in place. It is not added
        /// again because txthiddebit is set, and the rebind shows 75 in the grid and the total.
        /// </summary>
        private void btn_debit_Click(object sender, RoutedEventArgs e)
        {
            if (cmb_account.SelectedIndex == -1)
            {
                MessageBox.Show("Please Select Account");
                cmb_account.Focus();
                return;
            }

            if (!decimal.TryParse(txt_debit.Text, out _))
            {
                MessageBox.Show("Please Enter Amount");
                txt_debit.Focus();
                return;
            }

            vw_journal_tran debit = new vw_journal_tran();
            if (txthiddebit.Text == "")
            {
                debit.id = Guid.NewGuid().ToString();
            }
            else
            {
                // If the picked line is no longer in the list, for instance deleted after the
                // double-click, a new line is made instead. The hidden id is cleared so that line
                // gets added.
                debit = debit_entry.FirstOrDefault(r => r.id == txthiddebit.Text);
                if (debit == null)
                {
                    debit = new vw_journal_tran();
                    debit.id = Guid.NewGuid().ToString();
                    txthiddebit.Text = "";
                }
            }

            debit.AccountId = Convert.ToInt64(cmb_account.SelectedValue);
            debit.Name = cmb_account.Text;
            // Convert.ToDecimal and decimal.TryParse both use the current culture, so text that
            // passed the check above converts the same way here.
            debit.amount = Convert.ToDecimal(txt_debit.Text);
            // status marks the side of the line; view filters stored rows by this value to rebuild
            // the two lists.
            debit.status = (int)Status.Debit;
            if (txthiddebit.Text == "")
            {
                debit_entry.Add(debit);
            }
            txthiddebit.Text = "";
            loadDebitCredit();

            // Moves focus to the credit account-number combo so the balancing credit can be
            // entered next.
            cmb_account_no1.Focus();
        }

        /// <summary>
        /// Mirror of btn_debit_Click for credit lines, using txthidcredit and the credit-side
        /// combos.
        /// </summary>
        private void btn_credit_Click(object sender, RoutedEventArgs e)
        {
            if (cmb_account1.SelectedIndex == -1)
            {
                MessageBox.Show("Please Select Account");
                cmb_account1.Focus();
                return;
            }

            if (!decimal.TryParse(txt_credit.Text, out _))
            {
                MessageBox.Show("Please Enter Amount");
                txt_credit.Focus();
                return;
            }

            vw_journal_tran credit = new vw_journal_tran();
            if (txthidcredit.Text == "")
            {
                credit.id = Guid.NewGuid().ToString();
            }
            else
            {
                credit = credit_entry.FirstOrDefault(r => r.id == txthidcredit.Text);
                if (credit == null)
                {
                    credit = new vw_journal_tran();
                    credit.id = Guid.NewGuid().ToString();
                    txthidcredit.Text = "";
                }
            }
            credit.AccountId = Convert.ToInt64(cmb_account1.SelectedValue);
            credit.Name = cmb_account1.Text;
            credit.amount = Convert.ToDecimal(txt_credit.Text);
            credit.status = (int)Status.Credit;

            if (txthidcredit.Text == "")
            {
                credit_entry.Add(credit);
            }
            txthidcredit.Text = "";
            loadDebitCredit();


            // After a credit line, focus moves to the narration box.
            txt_narration.Focus();
        }

        /// <summary>
        /// Validates the form, then writes in stages. The header is saved first so a new header has
        /// its database id before detail rows reference it. The old detail rows are then deleted,
        /// new detail rows are inserted from both lists, and ledger rows are built last.
        /// </summary>
        private void btn_save_Click(object sender, RoutedEventArgs e)
        {
            journal_main_tbl journal_main = null;
            bool valid = true;
            string errorMessage = string.Empty;

            // Errors accumulate, so a single dialog lists every failed check.
            if (string.IsNullOrEmpty(txt_tr_no.Text))
            {
                errorMessage = "Please Enter Valid Transaction No\n";
                valid = false;
            }

            if (debit_entry.Count == 0)
            {
                errorMessage += "Please Enter Valid Transactions \n";
                valid = false;
            }

            // Compares the totals written by loadDebitCredit as numbers. For example, debits 60 + 40
            // against a credit of 100 give 100 on both sides, so the voucher saves.
            if (Convert.ToDecimal(txt_credit_total.Text) != Convert.ToDecimal(txt_debit_total.Text))
            {
                errorMessage += "Debit and Credit Entry are not matched \n";
                valid = false;
            }

            if (!valid)
            {
                MessageBox.Show(errorMessage);
                return;
            }
            // txtid is set by view when an existing voucher is open. If no header is found, a new
            // header is created below.
            if (txtid.Text != "")
            {
                var journal_id = Convert.ToInt64(txtid.Text);
                journal_main = vm.journal_main_tbl.FirstOrDefault(r => r.id == journal_id);
            }

            // For a new voucher, the counter row is incremented in the same context, so the next
            // SaveChanges stores it with the header. For example, a counter of 15 shown as voucher
            // 15 holds 16 after the save, and clearMasterPage then shows 16.
            if (journal_main == null)
            {
                journal_main = new journal_main_tbl();
                var transaction = vm.transaction_number_tbl.FirstOrDefault(r => r.status == 1);
                transaction.journal_tran_no = transaction.journal_tran_no + 1;
            }

            journal_main.tr_no = txt_tr_no.Text;
            // A blank reference number defaults to the voucher number.
            if (string.IsNullOrEmpty(txt_ref_no.Text))
            {
                txt_ref_no.Text = txt_tr_no.Text;
            }
            journal_main.ref_no = txt_ref_no.Text;
            // A blank date box leaves tr_date as it already is on the header.
            if (!string.IsNullOrWhiteSpace(txt_tran_date.Text))
            {
                journal_main.tr_date = Convert.ToDateTime(txt_tran_date.Text);
            }
            journal_main.narration = txt_narration.Text;
            journal_main.debit_total = Convert.ToDecimal(txt_debit_total.Text);
            journal_main.credit_total = Convert.ToDecimal(txt_credit_total.Text);

            // Only a new voucher is added; an existing header loaded by vm is tracked, so its
            // changed fields save without Add.
            if (txtid.Text == "")
            {
                vm.journal_main_tbl.Add(journal_main);
            }

            vm.SaveChanges();


            // Detail rows are replaced wholesale: every stored row of this header is removed and
            // both lists are inserted again. Edited, deleted and added lines all end up stored
            // without tracking each change. For a new header the query finds no rows.
            var journal_tran = vm.journal_tran_tbl.Where(r => r.journal_master_id == journal_main.id);
            if (journal_tran != null)
            {
                vm.journal_tran_tbl.RemoveRange(journal_tran);
            }
            vm.SaveChanges();

            // Each in-memory line becomes one stored row linked to the header. Its status keeps
            // the side, which view uses to split the rows on reload.
            foreach (var debit in debit_entry)
            {
                var journal_main_tran = new journal_tran_tbl();
                journal_main_tran.amount = debit.amount;
                journal_main_tran.ac_id = debit.AccountId;
                journal_main_tran.status = debit.status;
                journal_main_tran.insert_date = DateTime.Now;
                journal_main_tran.journal_master_id = journal_main.id;
                vm.journal_tran_tbl.Add(journal_main_tran);
            }

            foreach (var credit in credit_entry)
            {
                var journal_main_tran = new journal_tran_tbl();
                journal_main_tran.amount = credit.amount;
                journal_main_tran.ac_id = credit.AccountId;
                journal_main_tran.status = credit.status;
                journal_main_tran.insert_date = DateTime.Now;
                journal_main_tran.journal_master_id = journal_main.id;
                vm.journal_tran_tbl.Add(journal_main_tran);
            }
            vm.SaveChanges();

            // Builds one ledger row per line through PropGetSet.InsertLedgerList. Debits pass true
            // and credits pass false, together with the voucher number, reference, date and header
            // id. The whole list is then handed to PropGetSet.LedgerEntry with the same 17 and the
            // header id.
            var ledg = new List<ledger_tran_tbl>();
            foreach (var debit in debit_entry)
            {
                ledg.Add(PropGetSet.InsertLedgerList(17, debit.AccountId, debit.amount, Convert.ToString(journal_main.tr_no), journal_main.ref_no, journal_main.tr_date, null, journal_main.id, true, debit.Name, 1, "", 0m));
            }
            foreach (var credit in credit_entry)
            {
                ledg.Add(PropGetSet.InsertLedgerList(17, credit.AccountId, credit.amount, Convert.ToString(journal_main.tr_no), journal_main.ref_no, journal_main.tr_date, null, journal_main.id, false, credit.Name, 1, "", 0m));
            }
            PropGetSet.LedgerEntry(17, ledg, journal_main.id);

            vm.SaveChanges();
            MessageBox.Show("Transaction Saved Successfully");
            // The amount in words comes from the credit total before clearMasterPage resets it.
            // The local journal_main still holds the saved id for the print call that follows.
            string word = NumberToWord.WordConvert(Convert.ToDecimal(txt_credit_total.Text));

            clearMasterPage();
            PrintInvoiceSetting.PrintReport(Convert.ToString(journal_main.id), "JournalEntry", false, "", word);
        }

        /// <summary>
        /// Resets the form for the next new voucher. It shows the current counter value, empties
        /// both lists, reloads the accounts with a fresh context and rebinds the grids.
        /// </summary>
        private void clearMasterPage()
        {
            txt_ref_no.Text = "";
            txtid.Text = "";
            var transaction = vm.transaction_number_tbl.FirstOrDefault(r => r.status == 1);
            txt_tr_no.Text = Convert.ToString(transaction.journal_tran_no);
            cmb_account_no.SelectedIndex = -1;
            txt_narration.Text = "";
            debit_entry.Clear();
            credit_entry.Clear();
            loadAccount();
            loadDebitCredit();
        }

        /// <summary>
        /// Hides the id column (the in-memory GUID) and the status column (the side marker). Both
        /// columns are still generated, only not shown.
        /// </summary>
        private void grddebit_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            if (e.PropertyName.ToString() == "id")
            {
                e.Column.Visibility = Visibility.Hidden;
                e.Cancel = false;
            }

            if (e.PropertyName.ToString() == "status")
            {
                e.Column.Visibility = Visibility.Hidden;
                e.Cancel = false;
                return;
            }
        }

        /// <summary>
        /// Same column hiding for the credit grid.
        /// </summary>
        private void grdcredit_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            if (e.PropertyName.ToString() == "id")
            {
                e.Column.Visibility = Visibility.Hidden;
                e.Cancel = false;
            }

            if (e.PropertyName.ToString() == "status")
            {
                e.Column.Visibility = Visibility.Hidden;
                e.Cancel = false;
                return;
            }
        }

        /// <summary>
        /// A double-click loads the selected line into the debit entry fields and stores its id in
        /// txthiddebit, so the next btn_debit_Click updates that line instead of adding one.
        /// Setting SelectedValue to AccountId selects the matching account in the name combo.
        /// </summary>
        private void datagrid_debit_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                var selected = dataGridDebit.SelectedItem;
                if (selected == null)
                {
                    return;
                }

                string ID = (selected as vw_journal_tran).id.ToString();
                if (ID == "")
                {
                    return;
                }
                txthiddebit.Text = ID;
                var debit = debit_entry.FirstOrDefault(r => r.id == ID);
                if (debit != null)
                {
                    cmb_account.SelectedValue = debit.AccountId;
                    txt_debit.Text = Convert.ToString(debit.amount);
                }
            }
        }

        /// <summary>
        /// Same as the debit double-click, filling the credit entry fields and txthidcredit.
        /// </summary>
        private void datagrid_credit_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                var selected = dataGridCredit.SelectedItem;
                if (selected == null)
                {
                    return;
                }

                string ID = (selected as vw_journal_tran).id.ToString();
                if (ID == "")
                {
                    return;
                }
                txthidcredit.Text = ID;

                var credit = credit_entry.FirstOrDefault(r => r.id == ID);
                if (credit != null)
                {
                    cmb_account1.SelectedValue = credit.AccountId;
                    txt_credit.Text = Convert.ToString(credit.amount);
                }

            }
        }

        /// <summary>
        /// Opens the register as a modal dialog; the context is renewed first. After the dialog
        /// closes, view() reloads whichever voucher PropGetSet.journal_main_id then names, and
        /// returns without change when it is zero.
        /// </summary>
        private void btn_register_Click(object sender, RoutedEventArgs e)
        {
            Popup.PopupJournal_master_view_grid popup = new Popup.PopupJournal_master_view_grid();
            vm = new KDEDBContext(PropGetSet.Server);
            popup.ShowDialog();
            view();
        }

        /// <summary>
        /// Rebuilds both lists from the stored detail rows of the chosen header, split by status.
        /// Each line gets a new GUID for in-memory editing, and its name is looked up from the
        /// account view. The header fields are then copied to the form and the grids are rebound.
        /// </summary>
        private void view()
        {
            if (PropGetSet.journal_main_id == 0)
            {
                return;
            }
            debit_entry.Clear();
            credit_entry.Clear();
            // Setting txtid makes a later save update this header rather than insert a new one.
            txtid.Text = PropGetSet.journal_main_id.ToString();


            if (txtid.Text == "")
            {
                return;
            }

            var debit = vm.journal_tran_tbl.Where(r => r.journal_master_id == PropGetSet.journal_main_id && r.status == (int)Status.Debit).ToList();
            var credit = vm.journal_tran_tbl.Where(r => r.journal_master_id == PropGetSet.journal_main_id && r.status == (int)Status.Credit).ToList();
            foreach (var debit_item in debit)
            {
                if (debit_item == null)
                {
                    continue;
                }
                vw_journal_tran debits = new vw_journal_tran();
                debits.amount = debit_item.amount;
                debits.AccountId = debit_item.ac_id;
                debits.status = debit_item.status;
                debits.Name = vm.vw_ac_account_master.FirstOrDefault(r => r.id == debits.AccountId).Name;

                debits.id = Guid.NewGuid().ToString();
                debit_entry.Add(debits);
            }

            foreach (var credit_item in credit)
            {
                if (credit_item == null)
                {
                    continue;
                }
                vw_journal_tran credits = new vw_journal_tran();
                credits.amount = credit_item.amount;
                credits.AccountId = credit_item.ac_id;
                credits.status = credit_item.status;
                credits.Name = vm.vw_ac_account_master.FirstOrDefault(r => r.id == credits.AccountId).Name;
                credits.id = Guid.NewGuid().ToString();
                credit_entry.Add(credits);
            }

            var journal_main = vm.journal_main_tbl.FirstOrDefault(r => r.id == PropGetSet.journal_main_id);
            txt_narration.Text = journal_main.narration;
            txt_tr_no.Text = journal_main.tr_no;
            txt_ref_no.Text = journal_main.ref_no;
            txt_tran_date.Text = Convert.ToString(journal_main.tr_date);
            loadDebitCredit();

        }

        /// <summary>
        /// Filters keystrokes in the amount boxes. It builds the text as it would be with the typed
        /// text inserted at the caret, strips a leading minus, and checks the rest against the
        /// pattern. For example, "12" plus "." gives "12.", which passes; typing a second "." gives
        /// "12..", which fails, so e.Handled is true and the key is dropped.
        /// </summary>
        private void txtAmount_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (e.Text == "")
                return;

            // A minus sign that would make up the whole text is let through.
            if (e.Text == "-" && (sender as System.Windows.Controls.TextBox).Text.Insert((sender as System.Windows.Controls.TextBox).SelectionStart, e.Text).Length == 1)
            {

                e.Handled = false;
                return;
            }
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"[-]?$^[0-9]+$|^[0-9]*[.]{0,1}[0-9]*$");
            string txt = (sender as TextBox).Text.Insert((sender as TextBox).SelectionStart, e.Text);

            if (txt != "")
                if (txt[0] == '-')
                {
                    txt = txt.Substring(1, txt.Length - 1);
                }
            e.Handled = !regex.IsMatch(txt);
        }

        /// <summary>
        /// Keyboard shortcuts: Ctrl+P reprints an open voucher, Ctrl+F opens the register, Ctrl+S
        /// saves and Escape asks to close. The handlers are called with null arguments, which they
        /// do not read. P and F need Control alone, while S accepts Control with other modifiers,
        /// so Ctrl+Shift+S saves but Ctrl+Shift+P does not print.
        /// </summary>
        private void Grid_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            bool t = Keyboard.Modifiers == ModifierKeys.Control;
            if (t && e.Key == Key.P)
            {
                if (txtid.Text != "")
                {
                    string word = NumberToWord.WordConvert(Convert.ToDecimal(txt_credit_total.Text));
                    PrintInvoiceSetting.PrintReport(txtid.Text, "JournalEntry", false, "", word);
                }
            }

            if (t && e.Key == Key.F)
            {
                btn_register_Click(null, null);
                e.Handled = true;
            }
            if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control && e.Key == Key.S)
            {
                btn_save_Click(null, null);
                e.Handled = true;
            }

            if (e.Key == Key.Escape)
            {
                btn_close_Click(null, null);
            }
        }

        /// <summary>
        /// Clearing swaps in a new instance of this control, which reruns the constructor. If
        /// PropGetSet.journal_main_id is still nonzero, the new instance reloads that voucher.
        /// </summary>
        private void btn_clear_Click(object sender, RoutedEventArgs e)
        {
            (Parent as System.Windows.Controls.ContentControl).Content = new UCJournalTran();
        }

        /// <summary>
        /// After a Yes answer, the parent content control shows the home page instead of this
        /// control.
        /// </summary>
        private void btn_close_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxResult messageBoxResult = MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
            if (messageBoxResult == MessageBoxResult.Yes)
                (Parent as System.Windows.Controls.ContentControl).Content = new UCHomePage();
        }

        /// <summary>
        /// Prints only when txtid holds a voucher id. It sets PropGetSet.FromPrintButton to 1
        /// first, which the Ctrl+P path does not do.
        /// </summary>
        private void btn_print_Click(object sender, RoutedEventArgs e)
        {
            if (txtid.Text != "")
            {
                PropGetSet.FromPrintButton = 1;
                string word = NumberToWord.WordConvert(Convert.ToDecimal(txt_credit_total.Text));
                PrintInvoiceSetting.PrintReport(txtid.Text, "JournalEntry", false, "", word);
            }
        }

        /// <summary>
        /// Opens the help for "Journal Entry" through PropGetSet.
        /// </summary>
        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            PropGetSet.OpenYoutubeHelp("Journal Entry");
        }
    }
}
