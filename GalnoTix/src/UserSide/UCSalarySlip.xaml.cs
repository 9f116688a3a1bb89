/*
 * Enters and saves one employee's monthly salary slip in a WPF control. Earnings lines (status 1)
 * and deduction lines (status 2) are kept in two in-memory lists, shown in read-only grids and
 * summed into totals and a net salary. Saving writes or updates the master row, replaces every
 * transaction row of that slip with the current lists, posts two ledger entries dated to the last
 * day of the chosen month, then clears the form and prints. A slip is loaded into the form when
 * PropGetSet.salary_main_id is nonzero, either at construction or after the register popup closes,
 * and view() resets that id to 0 once it has used it. All database reads and writes go through the
 * shared context vm.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using GalnoTix.model;
using System.Data;
using System.Data.Entity;
using System.Windows.Threading;
using System.Text.RegularExpressions;
namespace GalnoTix.UserSide
{
    public partial class UCSalarySlip : UserControl
    {
        /// <summary>
        /// Shared by every query and save in this control; loadAccount and btn_register_Click
        /// replace it with a new context so later reads see current data.
        /// </summary>
        KDEDBContext vm = new KDEDBContext(PropGetSet.Server);
        /// <summary>
        /// Earnings lines (status 1). The grid shows a copy of this list, so every change must be
        /// followed by loadDebitCredit to appear on screen.
        /// </summary>
        List<vw_salaryslip_tran> debit_entry = new List<vw_salaryslip_tran>();
        /// <summary>
        /// Deduction lines (status 2), kept the same way as the earnings list.
        /// </summary>
        List<vw_salaryslip_tran> credit_entry = new List<vw_salaryslip_tran>();
        int count;
        public UCSalarySlip()
        {
            // loadAccount must run first because it fills the employee, year and month combos that
            // view() later selects values in.
            InitializeComponent(); loadAccount();
            loadDebitCredit();
            Loaded += UCJournalTran_Loaded;
            count = vm.journal_tran_tbl.Count() + 1;
            // view() only runs when a slip id was set before this control was created;
            // btn_clear_Click sets it to 0 first, so a cleared page starts blank.
            if (PropGetSet.salary_main_id != 0)
            {
                view();
            }
        }
        void UCJournalTran_Loaded(object sender, RoutedEventArgs e)
        {
            // Rebinding replaces the bank combo's items, which can drop the current selection, so
            // the selected value is saved before the rebind and restored after it.
            cmb_employee.Focus(); var ac = cmb_account_no_bank.SelectedValue; BindBankAccount(); cmb_account_no_bank.SelectedValue = ac;
            panel_Bank.Visibility = cmbCash.SelectedIndex == 1 ? Visibility.Visible : Visibility.Hidden;
        }

        /// <summary>
        /// Clears the two amount boxes, rebinds both grids and recomputes the totals. Net salary is
        /// earnings minus deductions: earnings of 25000 and 5000 with a deduction of 2000 give
        /// totals of 30000 and 2000 and a net of 28000.
        /// </summary>
        void loadDebitCredit()
        {
            txt_debit.Text = ""; txt_credit.Text = "";
            // ToList gives the grid a new list on every call, so it rebinds and redraws; the items
            // in it are still the same objects as in debit_entry.
            dataGridDebit.ItemsSource = debit_entry.ToList();
            dataGridCredit.ItemsSource = credit_entry.ToList();
            dataGridDebit.CanUserAddRows = false;
            dataGridDebit.CanUserDeleteRows = false;
            dataGridDebit.IsReadOnly = true;
            dataGridCredit.CanUserAddRows = false;
            dataGridCredit.CanUserDeleteRows = false;
            dataGridCredit.IsReadOnly = true;
            // The save handler later reads these total boxes back as the stored totals, so they
            // must be refreshed after every change to the lists.
            txt_debit_total.Text = Convert.ToString(debit_entry.Sum(r => r.amount));
            txt_credit_total.Text = Convert.ToString(credit_entry.Sum(r => r.amount));
            txt_net_salary.Text = Convert.ToString(debit_entry.Sum(r => r.amount) - credit_entry.Sum(r => r.amount));
        }
        void loadAccount()
        {
            vm = new KDEDBContext(PropGetSet.Server);
            cmb_employee.ItemsSource = vm.vw_employee_master.ToList();
            cmb_employee.DisplayMemberPath = "Name";
            cmb_employee.SelectedValuePath = "id";
            cmb_year.Items.Clear();
            // Offers the previous, current and next year, with the current year selected.
            cmb_year.Items.Add(DateTime.Now.Year - 1);
            cmb_year.Items.Add(DateTime.Now.Year);
            cmb_year.Items.Add(DateTime.Now.Year + 1);
            cmb_year.SelectedIndex = 1;
            string[] inf = System.Globalization.DateTimeFormatInfo.InvariantInfo.
                   MonthNames;
            // Index 0 is January, so the month number used elsewhere is always SelectedIndex + 1.
            cmb_month.ItemsSource = inf;
            cmb_month.SelectedIndex = DateTime.Now.Month - 1;
            // Particular suggestions are the distinct narrations already saved: earnings
            // narrations (status 1) for the first combo and deduction narrations (status 2) for
            // the second.
            cmb_perticular.ItemsSource = vm.salaryslip_tran_tbl.Where(r => r.status == 1).Select(r => r.narration).Distinct().ToList();
            cmb_perticular1.ItemsSource = vm.salaryslip_tran_tbl.Where(r => r.status == 2).Select(r => r.narration).Distinct().ToList();
        }

        /// <summary>
        /// Removes the selected earnings line on Delete after a Yes/No prompt. The prompt defaults
        /// to No.
        /// </summary>
        void Datagrid_Debit_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            DataGrid dataGrid = sender as DataGrid;
            if (dataGrid != null && dataGrid.SelectedIndex != -1)
            {
                // The row container can be null when it has not been generated; the delete is
                // still allowed in that case, and it is skipped only while the row is being
                // edited.
                DataGridRow row = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(dataGrid.SelectedIndex);
                if (e.Key == Key.Delete && (row == null || !row.IsEditing) && System.Windows.MessageBox.Show("About to delete the current row.\n\nProceed?", "Delete", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                {
                    // The grid shows a copy of this list holding the same objects, so the selected
                    // item is removed by reference; a sorted view may differ in order.
                    debit_entry.Remove(dataGrid.SelectedItem as vw_salaryslip_tran);
                    loadDebitCredit();
                }
            }
        }
        /// <summary>
        /// Same Delete handling as the earnings grid, applied to the deductions list.
        /// </summary>
        void Datagrid_Credit_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            DataGrid dataGrid = sender as DataGrid;
            if (dataGrid != null && dataGrid.SelectedIndex != -1)
            {
                DataGridRow row = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(dataGrid.SelectedIndex);
                if (e.Key == Key.Delete && (row == null || !row.IsEditing) && System.Windows.MessageBox.Show("About to delete the current row.\n\nProceed?", "Delete", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                {
                    // Removed by reference like the earnings grid, as a sorted view may differ in
                    // order.
                    credit_entry.Remove(dataGrid.SelectedItem as vw_salaryslip_tran);
                    loadDebitCredit();
                }
            }
        }
        /// <summary>
        /// Adds a new earnings line or updates the one picked by double-click. txthiddebit holds
        /// the id of the picked line; an empty box means a new line.
        /// </summary>
        private void btn_debit_Click(object sender, RoutedEventArgs e)
        {
            // TryParse guards the Convert.ToDecimal below, so text that cannot be parsed never
            // reaches it.
            if (!decimal.TryParse(txt_debit.Text, out _))
            {
                MessageBox.Show("Please Enter Amount");
                txt_debit.Focus();
                return;
            }
            vw_salaryslip_tran t = new vw_salaryslip_tran();
            if (txthiddebit.Text == "")
            {
                t.id = Guid.NewGuid().ToString();
            }
            else
            {
                // A match is the same object held in debit_entry, so setting its fields below
                // edits the list in place.
                t = debit_entry.Where(r => r.id == txthiddebit.Text).FirstOrDefault();
                // If the remembered id is not in the list, the input is treated as a new line, and
                // clearing the hidden box makes the add step below run.
                if (t == null)
                {
                    t = new vw_salaryslip_tran();
                    t.id = Guid.NewGuid().ToString();
                    txthiddebit.Text = "";
                }
            }
            t.amount = Convert.ToDecimal(txt_debit.Text);
            t.Name = cmb_perticular.Text;
            t.status = 1;
            // Only new lines are appended; an edited line is already in the list and would be
            // duplicated.
            if (txthiddebit.Text == "")
            {
                debit_entry.Add(t);
            }
            // Clears the hidden id so the next click adds a new line instead of editing this one.
            txthiddebit.Text = ""; cmb_perticular.SelectedIndex = -1; cmb_perticular.Text = "";
            loadDebitCredit();
            // Moves focus to the deduction particulars to continue entry.
            cmb_perticular1.Focus();
        }

        /// <summary>
        /// Mirror of btn_debit_Click for deductions, using txthidcredit and status 2.
        /// </summary>
        private void btn_credit_Click(object sender, RoutedEventArgs e)
        {
            if (!decimal.TryParse(txt_credit.Text, out _))
            {
                MessageBox.Show("Please Enter Amount");
                txt_credit.Focus();
                return;
            }
            vw_salaryslip_tran t = new vw_salaryslip_tran();
            if (txthidcredit.Text == "")
            {
                t.id = Guid.NewGuid().ToString();
            }
            else
            {
                t = credit_entry.Where(r => r.id == txthidcredit.Text).FirstOrDefault();
                if (t == null)
                {
                    t = new vw_salaryslip_tran();
                    t.id = Guid.NewGuid().ToString();
                    txthidcredit.Text = "";
                }
            }
            t.amount = Convert.ToDecimal(txt_credit.Text);
            t.Name = cmb_perticular1.Text;
            t.status = 2;
            if (txthidcredit.Text == "")
            {
                credit_entry.Add(t);
            }
            txthidcredit.Text = ""; cmb_perticular1.SelectedIndex = -1; cmb_perticular1.Text = "";
            loadDebitCredit();
            txt_payment_detail.Focus();
        }
        /// <summary>
        /// Collects every validation message before showing them together, so the user sees all
        /// problems at once.
        /// </summary>
        private void btn_save_Click(object sender, RoutedEventArgs e)
        {
            salaryslip_master_tbl salary_main = null;
            bool ok = true;
            string msg = string.Empty;
            if (debit_entry.Count == 0)
            {
                msg = msg + "Please Enter Valid Transactions \n"; ok = false;
            }
            if (cmb_employee.SelectedIndex == -1)
            {
                msg = msg + "Please Select Employee \n"; ok = false;
            }
            // Any payment mode other than index 0 requires a bank account to be selected.
            if (cmbCash.SelectedIndex > 0 && cmb_account_no_bank.SelectedIndex == -1)
            {
                msg = msg + "Please Enter Valid Bank Account \n";
                ok = false;
            }
            if (!ok)
            {
                MessageBox.Show(msg);
                return;
            }
            // txtid is filled by view(). A non-empty value means the existing master row is loaded
            // and updated.
            if (txtid.Text != "")
            {
                long journal_id = Convert.ToInt64(txtid.Text);
                salary_main = vm.salaryslip_master_tbl.Where(r => r.id == journal_id).FirstOrDefault();
            }
            // When there is no existing row, a new master is created and the journal_tran_no
            // counter on the status-1 row of transaction_number_tbl is increased by one; that
            // change is stored by the next SaveChanges.
            if (salary_main == null)
            {
                salary_main = new salaryslip_master_tbl();
                var tran_num = vm.transaction_number_tbl.Where(r => r.status == 1).FirstOrDefault();
                tran_num.journal_tran_no = tran_num.journal_tran_no + 1;
            }
            salary_main.payment_detail = txt_payment_detail.Text;
            salary_main.narration = txt_narration.Text;
            // The totals and net salary come from the text boxes filled by loadDebitCredit, not
            // from a new sum here.
            salary_main.total_earning = Convert.ToDecimal(txt_debit_total.Text);
            salary_main.total_deduction = Convert.ToDecimal(txt_credit_total.Text);
            // Converts the month index back to a month number, for example index 3 gives month 4.
            salary_main.month = cmb_month.SelectedIndex + 1;
            salary_main.year = Convert.ToInt32(cmb_year.Text);
            // txt_month_days is filled by cmb_month_SelectionChanged from the chosen year and
            // month.
            salary_main.days_of_month = Convert.ToInt32(txt_month_days.Text);
            // Empty leave boxes are stored as 0.
            if (string.IsNullOrEmpty(txt_paid_leaves.Text))
            {
                salary_main.paid_leaves = 0;
            }
            else
            {
                
                salary_main.paid_leaves = Convert.ToDecimal(txt_paid_leaves.Text);
            }
            if (string.IsNullOrEmpty(txt_unpaid_leaves.Text))
            {
                salary_main.unpaid_leaves = 0;
            }
            else
            {
                
                salary_main.unpaid_leaves = Convert.ToDecimal(txt_unpaid_leaves.Text);
            }
            // When working days is empty, it defaults to the full number of days in the month, for
            // example 31. The box is updated too, so the form shows the stored value.
            if (string.IsNullOrEmpty(txt_working_days.Text))
            {

                txt_working_days.Text = txt_month_days.Text;
            }
            salary_main.working_dayes = Convert.ToDecimal(txt_working_days.Text);
            salary_main.employee_id = Convert.ToInt64(cmb_employee.SelectedValue);
            salary_main.net_salary = Convert.ToDecimal(txt_net_salary.Text);
            salary_main.modeofpayment = cmbCash.SelectedIndex;
            if(cmbCash.SelectedIndex > 0)
            {
                salary_main.ac_id = Convert.ToInt64(cmb_account_no_bank.SelectedValue);
            }
            // Only a new master is added; an existing one is already tracked by vm, so SaveChanges
            // updates it.
            if (txtid.Text == "")
            {
                vm.salaryslip_master_tbl.Add(salary_main);
            }
            // The master is saved first so its id can be used as the foreign key for the line rows
            // below.
            vm.SaveChanges();
            // Every stored line of this slip is deleted and rewritten from the two lists, so grid
            // edits and removals take effect by replacement.
            var oldrecord = vm.salaryslip_tran_tbl.Where(r => r.salaryslip_master_id == salary_main.id);
            if (oldrecord != null)
            {
                vm.salaryslip_tran_tbl.RemoveRange(oldrecord);
            }
            vm.SaveChanges();
            // Earnings are written before deductions. Each row keeps its line's status (1 or 2),
            // and the line's Name is stored as the narration.
            foreach (vw_salaryslip_tran t in debit_entry)
            {
                salaryslip_tran_tbl st = new salaryslip_tran_tbl();
                st.amount = t.amount;
                st.narration = t.Name;
                st.status = t.status;
                st.insert_date = DateTime.Now;
                st.salaryslip_master_id = salary_main.id;
                vm.salaryslip_tran_tbl.Add(st);
            }
            foreach (vw_salaryslip_tran t in credit_entry)
            {
                salaryslip_tran_tbl st = new salaryslip_tran_tbl();
                st.amount = t.amount;
                st.narration = t.Name;
                st.status = t.status;
                st.insert_date = DateTime.Now;
                st.salaryslip_master_id = salary_main.id;
                vm.salaryslip_tran_tbl.Add(st);
            }
            vm.SaveChanges();

            int no = Convert.ToInt32(salary_main.year.Value);
            int month = Convert.ToInt32(salary_main.month.Value);
            // The last day of the slip month is found by taking the 1st of the month, adding one
            // month and subtracting one day. For month 4, the 1st of month 5 minus a day gives day
            // 30.
            DateTime LastDayOfMonth = new DateTime(no , month, 1);
            LastDayOfMonth = LastDayOfMonth.AddMonths(1).AddDays(-1);

            // Two ledger entries for the net salary share the slip id as their reference: one for
            // the employee and one for ledger id 29, with opposite values of the boolean flag.
            // LedgerEntry receives both, together with the slip id.
            List<ledger_tran_tbl> ll = new List<ledger_tran_tbl>();
                ll.Add(PropGetSet.InsertLedgerList((long)enums.ledger_entity_type_list.TRAN_ENTITY_SALARY_SLIP, salary_main.employee_id, salary_main.net_salary, Convert.ToString(salary_main.id), Convert.ToString(salary_main.id), LastDayOfMonth, null, salary_main.id, false, salary_main.narration, 1, "", 0));
                ll.Add(PropGetSet.InsertLedgerList((long)enums.ledger_entity_type_list.TRAN_ENTITY_SALARY_SLIP, 29, salary_main.net_salary, Convert.ToString(salary_main.id), Convert.ToString(salary_main.id), LastDayOfMonth, null, salary_main.id, true, salary_main.narration, 1, "", 0));
            PropGetSet.LedgerEntry((long)enums.ledger_entity_type_list.TRAN_ENTITY_SALARY_SLIP, ll, salary_main.id);

            vm.SaveChanges();
            MessageBox.Show("Transaction Saved Successfully");
            // The form is cleared before printing; salary_main still holds the saved id that is
            // passed to the report.
            clearMasterPage();
            PrintInvoiceSetting.PrintReport(Convert.ToString(salary_main.id), "SalarySlip", false, "", "");
        }
        /// <summary>
        /// Empties both lists and the input boxes, then loadAccount creates a new context and
        /// resets the year and month to the current date, and loadDebitCredit refreshes the grids
        /// and totals.
        /// </summary>
        void clearMasterPage()
        {
            txtid.Text = "";
            txt_narration.Text = "";
            debit_entry.Clear();
            credit_entry.Clear();
            txt_working_days.Text = "";
            txt_paid_leaves.Text = "";
            txt_unpaid_leaves.Text = "";
            txt_payment_detail.Text = "";
            txt_narration.Text = "";
            loadAccount();
            loadDebitCredit();
        }
        /// <summary>
        /// The id and status columns stay generated (Cancel is false) but are hidden, so only the
        /// particulars and amount are visible.
        /// </summary>
        void grddebit_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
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
        void grdcredit_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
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
        /// On a double-click, loads the selected earnings line into the entry controls and stores
        /// its id in txthiddebit, so the next add click updates this line in place.
        /// </summary>
        private void datagrid_debit_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                object ob = dataGridDebit.SelectedItem;
                if (ob == null)
                {
                    return;
                }
                // Line ids are the GUID strings given when lines are created or loaded, so an
                // empty id means there is nothing to edit.
                string ID = (ob as vw_salaryslip_tran).id.ToString();
                if (ID == "")
                {
                    return;
                }
                txthiddebit.Text = ID;
                vw_salaryslip_tran at = debit_entry.Where(r => r.id == ID).FirstOrDefault();
                if (at != null)
                {
                    cmb_perticular.SelectedItem = at.Name;
                    txt_debit.Text = Convert.ToString(at.amount);
                }
            }
        }
        /// <summary>
        /// Same double-click edit for deductions, using txthidcredit and the second particulars
        /// combo.
        /// </summary>
        private void datagrid_credit_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                object ob = dataGridCredit.SelectedItem;
                if (ob == null)
                {
                    return;
                }
                string ID = (ob as vw_salaryslip_tran).id.ToString();
                if (ID == "")
                {
                    return;
                }
                txthidcredit.Text = ID;
                vw_salaryslip_tran at = credit_entry.Where(r => r.id == ID).FirstOrDefault();
                if (at != null)
                {
                    cmb_perticular1.SelectedItem = at.Name;
                    txt_credit.Text = Convert.ToString(at.amount);
                }
            }
        }
        
        /// <summary>
        /// The popup is expected to set PropGetSet.salary_main_id. After it closes, view() loads
        /// that slip, or does nothing when the id is still 0.
        /// </summary>
        private void btn_register_Click(object sender, RoutedEventArgs e)
        {
            Popup.UCSalary_master_grid_view o = new Popup.UCSalary_master_grid_view();
            // A new context is created before the dialog so the slip read afterwards reflects
            // current database rows.
            vm = new KDEDBContext(PropGetSet.Server);
            o.ShowDialog();
            view();
        }
        /// <summary>
        /// Loads the slip whose id is in PropGetSet.salary_main_id into the form, then resets that
        /// id to 0.
        /// </summary>
        void view()
        {
            if (PropGetSet.salary_main_id == 0)
            {
                return;
            }
            debit_entry.Clear();
            credit_entry.Clear();
            txtid.Text = PropGetSet.salary_main_id
                .ToString();
            if (txtid.Text == "")
            {
                return;
            }
            // Stored lines are split by status into earnings (1) and deductions (2).
            List<salaryslip_tran_tbl> salary_tran_debit = vm.salaryslip_tran_tbl.Where(r => r.salaryslip_master_id == PropGetSet
                .salary_main_id && r.status == 1).ToList();
            List<salaryslip_tran_tbl> salary_tran_credit = vm.salaryslip_tran_tbl.Where(r => r.salaryslip_master_id == PropGetSet
                .salary_main_id && r.status == 2).ToList();
            foreach (salaryslip_tran_tbl st in salary_tran_debit)
                {
                    // Inside these loops, vm is a local line object that hides the context field.
                    // Each line gets a new GUID that is used only for editing within the form.
                    vw_salaryslip_tran vm = new vw_salaryslip_tran();
                    vm.amount = st.amount;
                    vm.Name = st.narration;
                    vm.status = st.status;
                    vm.id = Guid.NewGuid().ToString();
                    debit_entry.Add(vm);
                }
            foreach (salaryslip_tran_tbl st in salary_tran_credit)
            {
                vw_salaryslip_tran vm = new vw_salaryslip_tran();
                vm.amount = st.amount;
                vm.Name = st.narration;
                vm.status = st.status;
                vm.id = Guid.NewGuid().ToString();
                credit_entry.Add(vm);
            }
            // The employee selection is cleared, set to the stored employee, and the handler is
            // called directly so the designation is filled from the loaded slip.
            cmb_employee.SelectedIndex = -1;
            salaryslip_master_tbl salary_main = vm.salaryslip_master_tbl.Where(r => r.id == PropGetSet.salary_main_id).FirstOrDefault();
            txt_narration.Text = salary_main.narration;
            cmb_employee.SelectedValue = salary_main.employee_id;
            cmb_employee_SelectionChanged(null, null);
            txt_payment_detail.Text = salary_main.payment_detail;
            // The year is set before the month, so the month handler, when it runs, counts days
            // for the loaded year.
            cmb_year.Text = Convert.ToString(salary_main.year);
            cmb_month.SelectedIndex = Convert.ToInt16(salary_main.month - 1);
            txt_paid_leaves.Text = Convert.ToString(salary_main.paid_leaves);
            txt_unpaid_leaves.Text = Convert.ToString(salary_main.unpaid_leaves);
            txt_working_days.Text = Convert.ToString(salary_main.working_dayes);
            cmbCash.SelectedIndex = Convert.ToInt32(salary_main.modeofpayment);
            // Bank accounts are bound before ac_id is assigned so the stored id can match an item.
            BindBankAccount();
            cmb_account_no_bank.SelectedValue = salary_main.ac_id;
            // Consuming the id here keeps a later construction or register call from reloading the
            // same slip.
            PropGetSet.salary_main_id = 0;
            loadDebitCredit();
        }
        /// <summary>
        /// Filters amount input. It builds the text as it would be with the typed characters
        /// inserted at the caret, allows a lone leading minus, strips one leading minus, and then
        /// requires digits with at most one dot.
        /// </summary>
        private void txtAmount_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (e.Text == "")
            {
                return;
            }
            // A minus is accepted when it would be the whole text, for example typed into an empty
            // box.
            if (e.Text == "-" && (sender as TextBox).Text.Insert((sender as TextBox).SelectionStart, e.Text).Length == 1)
            {
                e.Handled = false;
                return;
            }
            Regex regex = new Regex(@"[-]?$^[0-9]+$|^[0-9]*[.]{0,1}[0-9]*$");
            string str = (sender as TextBox).Text.Insert((sender as TextBox).SelectionStart, e.Text);
            // Stripping one leading minus lets "-12.5" be checked as "12.5". "5-" does not start
            // with a minus, so it is rejected.
            if (str != "" && str[0] == '-')
            {
                str = str.Substring(1, str.Length - 1);
            }
            // Handled = true blocks the input; "1.2" passes and "1.2." is blocked.
            e.Handled = !regex.IsMatch(str);
        }
        /// <summary>
        /// Keyboard shortcuts act on key release: Ctrl+P prints the loaded slip, Ctrl+F opens the
        /// register, Ctrl+S saves and Escape asks to close.
        /// </summary>
        private void Grid_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // This exact comparison means Ctrl+P and Ctrl+F fire only with Control alone, while
            // the Ctrl+S test below also fires when other modifiers are held.
            bool isCntrlPressed = (Keyboard.Modifiers == ModifierKeys.Control) ? true : false;
            if (isCntrlPressed && Key.P == e.Key)
            {
                if (txtid.Text != "")
                {
                    PrintInvoiceSetting.PrintReport(txtid.Text, "SalarySlip", false, "", "");
                }
            }
            if (isCntrlPressed && Key.F == e.Key)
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
        /// The id is reset before the new control is constructed so its constructor does not call
        /// view(). The parent is cast to ContentControl, and this control is swapped for a blank
        /// one.
        /// </summary>
        private void btn_clear_Click(object sender, RoutedEventArgs e)
        {
            PropGetSet.salary_main_id = 0;
            ((ContentControl)Parent).Content = new UCSalarySlip();
        }

        /// <summary>
        /// After a Yes, the parent ContentControl shows the home page instead of this control.
        /// </summary>
        private void btn_close_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
            {
                ((ContentControl)Parent).Content = new UCHomePage();
            }
        }
        /// <summary>
        /// Fills the designation from the employee view. Sender and args are not used, which lets
        /// view() call it with nulls.
        /// </summary>
        private void cmb_employee_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cmb_employee.SelectedIndex != -1)
            {
                long empid = Convert.ToInt64(cmb_employee.SelectedValue);
                var em_gr = vm.vw_employee_master.Where(r => r.id == empid).FirstOrDefault();
                if (em_gr != null)
                {
                    txt_designation.Text = em_gr.Designation;
                }
            }
        }

        /// <summary>
        /// Recomputes the days of the month from the chosen year and month, for example 29 or 28
        /// for index 1 depending on the year.
        /// </summary>
        private void cmb_month_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            txt_month_days.Text = Convert.ToString(DateTime.DaysInMonth(Convert.ToInt32(cmb_year.Text), cmb_month.SelectedIndex + 1));
        }
        /// <summary>
        /// Working days are recalculated when focus leaves the paid leaves box.
        /// </summary>
        private void txt_paid_leaves_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            calculatedays();
        }

        /// <summary>
        /// Both bank combos share one list, one showing Name and the other ac_supp_cust_id, both
        /// keyed by id, so the same index always means the same account.
        /// </summary>
        void BindBankAccount()
        {
            List<vw_ac_account_master> ba = vm.vw_ac_account_master.Where(r => r.Is_cust_supp_other == "bank").ToList();
            cmb_account_bank.ItemsSource = ba;
            cmb_account_bank.DisplayMemberPath = "Name";
            cmb_account_bank.SelectedValuePath = "id";
            cmb_account_no_bank.ItemsSource = ba;
            cmb_account_no_bank.DisplayMemberPath = "ac_supp_cust_id";
            cmb_account_no_bank.SelectedValuePath = "id";
        }
        /// <summary>
        /// Opens the add-bank popup, then selects the account whose id the popup left in
        /// PropGetSet.Account_Id, and resets that id to 0 afterwards.
        /// </summary>
        private void hypAddNewAccount_bank_Click(object sender, RoutedEventArgs e)
        {
            Popup.PopupBank bank = new Popup.PopupBank(string.Empty);
            bank.ShowDialog();
            vw_ac_account_master supp = vm.vw_ac_account_master.Where(r => r.id == PropGetSet.Account_Id).FirstOrDefault();
            if (supp != null)
            {
                // The handler named here is detached while the value is set, so it does not run
                // for this programmatic change.
                BindBankAccount(); cmb_account_bank.SelectionChanged -= cmb_account_no_bank_SelectionChanged;
                cmb_account_bank.SelectedValue = supp.id;
                cmb_account_bank.SelectionChanged += cmb_account_no_bank_SelectionChanged;
            }
            PropGetSet.Account_Id = 0;
        }
        /// <summary>
        /// Typed text that matches no account is cleared, focus returns to the box, and OK opens
        /// the add-account popup.
        /// </summary>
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
            /// <summary>
            /// Working days are the month's days minus unpaid and paid leaves; text that cannot be
            /// parsed counts as 0. With 30 days, 2 paid and 1.5 unpaid the result is 26.5.
            /// </summary>
            void calculatedays()
        {
            decimal paidleave = 0;
            decimal unpaidleave = 0;
            if (txt_paid_leaves.Text != "")
            {
                try
                {
                    paidleave = Convert.ToDecimal(txt_paid_leaves.Text);
                }
                catch (Exception)
                {
                }
            }
            if (txt_unpaid_leaves.Text != "")
            {
                try
                {
                    unpaidleave = Convert.ToDecimal(txt_unpaid_leaves.Text);
                }
                catch (Exception)
                {
                }
            }
            txt_working_days.Text = Convert.ToString(Convert.ToInt32(txt_month_days.Text) - unpaidleave - paidleave);
        }

        /// <summary>
        /// Hooked to selection changes, so the calculation reruns as the unpaid leaves text or
        /// caret changes.
        /// </summary>
        private void txt_unpaid_leaves_SelectionChanged(object sender, RoutedEventArgs e)
        {
            calculatedays();
        }

        private void txt_narration_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        /// <summary>
        /// FromPrintButton is set before printing, and the print only runs for a slip that has been
        /// loaded or saved.
        /// </summary>
        private void btn_print_Click(object sender, RoutedEventArgs e)
        {
            if(txtid.Text != "")
            {
                PropGetSet.FromPrintButton = 1;
                PrintInvoiceSetting.PrintReport(txtid.Text, "SalarySlip", false, "", "");
            }
        }

        /// <summary>
        /// Copies the selected index to the other bank combo. The handler named here is detached
        /// from the target during the copy so the change does not bounce back.
        /// </summary>
        private void cmb_account_no_bank_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            cmb_account_bank.SelectionChanged -= cmb_account_no_bank_SelectionChanged;
            cmb_account_bank.SelectedIndex = cmb_account_no_bank.SelectedIndex;
            cmb_account_bank.SelectionChanged += cmb_account_no_bank_SelectionChanged;
        }

        /// <summary>
        /// Reverse direction of the index sync, detaching the named handler in the same way.
        /// </summary>
        private void cmb_account_bank_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            cmb_account_no_bank.SelectionChanged -= cmb_account_bank_SelectionChanged;
            cmb_account_no_bank.SelectedIndex = cmb_account_bank.SelectedIndex;
            cmb_account_no_bank.SelectionChanged += cmb_account_bank_SelectionChanged;
        }

        /// <summary>
        /// SelectionChanged can fire while InitializeComponent is still running, before panel_Bank
        /// is assigned, hence the null check. The bank panel is shown only for payment mode index
        /// 1.
        /// </summary>
        private void cmbCash_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (panel_Bank == null)
            {
                return;
            }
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
        /// Opens the help for this screen by its topic name.
        /// </summary>
        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            PropGetSet.OpenYoutubeHelp("Salary Slip");
        }
    }
}
