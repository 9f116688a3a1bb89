/*
 * A WPF screen for recording petty cash transactions. Expense lines are kept in an in-memory list
 * until saving, which writes a header row, replaces its detail rows and posts two ledger entries.
 * The constructor shows the next transaction number and the previously used particulars. If
 * PropGetSet.petty_cash_main_id is nonzero, view() loads that saved transaction for editing and
 * then resets the id to zero. Add and double-click edit the list, and loadPettyCash rebinds the
 * grid and recomputes the total. The hidden boxes txtid (saved header id) and txthiddebit (id of
 * the row being edited) carry state between the handlers.
 */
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
    /// Interaction logic for UCPettyCashTran.xaml
    /// </summary>
    public partial class UCPettyCashTran : UserControl
    {
        /// <summary>
        /// Shared by every query and save here. It is recreated in loadAccountandGodown and
        /// btn_register_Click so later reads see current data, and only entities it tracks are
        /// written by SaveChanges.
        /// </summary>
        KDEDBContext vm = new KDEDBContext(PropGetSet.Server);
        /// <summary>
        /// Working rows for the grid. Each id is a GUID string used only to find rows on screen; it
        /// is never copied to the database rows.
        /// </summary>
        List<vw_petty_cash_tran> petty_cash_list = new List<vw_petty_cash_tran>();
        public UCPettyCashTran()
        {
            InitializeComponent();
            // Runs before view() so that view can overwrite the number and date with those of a
            // saved transaction.
            loadAccountandGodown();
            this.Loaded += UCJournalTran_Loaded;
            if (PropGetSet.petty_cash_main_id != 0)
            {
                view();
            }
        }

        private void loadAccountandGodown()
        {
            vm = new KDEDBContext(PropGetSet.Server);
            // Shows the counter from the transaction_number_tbl row whose status is 1. If no such
            // row exists, the dereference throws.
            txt_tr_no.Text = Convert.ToString(vm.transaction_number_tbl.FirstOrDefault(r => r.status == 1).petty_cash_tran_no);
            // The Contains check keeps the combo free of duplicates when this runs again from
            // clearMasterPage.
            vm.vw_petty_cash_tran.Select(r => r.perticular).Distinct().ToList().ForEach(r => { if (!cmb_perticular.Items.Contains(r)) { cmb_perticular.Items.Add(r); } });
            txt_tran_date.Text = DateTime.Now.ToString();
        }
        private void loadPettyCash()
        {
            cmb_perticular.SelectedIndex = -1; cmb_perticular.Text = "";
            txt_perticular_amount.Text = "";
            // Binding a fresh copy each time makes the grid refresh, since the list itself raises
            // no change notifications.
            dataGrid.ItemsSource = petty_cash_list.ToList();
            dataGrid.CanUserAddRows = false;
            dataGrid.CanUserDeleteRows = false;
            dataGrid.IsReadOnly = true;
            // The total is the sum of all row amounts, so an empty list shows 0.
            txt_total_amount.Text = Convert.ToString(petty_cash_list.Sum(r => r.amount));
        }

        private void UCJournalTran_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            txt_tran_date.Focus();
        }

        private void Datagrid_Debit_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            DataGrid dg = sender as DataGrid;
            if (dg != null && dg.SelectedIndex != -1)
            {
                // The container can be null for a row that is not realised, and in that case the
                // delete still goes ahead.
                DataGridRow row = (DataGridRow)dg.ItemContainerGenerator.ContainerFromIndex(dg.SelectedIndex);
                if (e.Key == Key.Delete && (row == null || !row.IsEditing))
                {
                    if (MessageBox.Show("About to delete the current row.\n\nProceed?", "Delete", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                    {
                        // The row is removed by reference. The grid is bound to a copy of this
                        // list holding the same objects, which a sorted view shows in another order.
                        petty_cash_list.Remove(dg.SelectedItem as vw_petty_cash_tran);
                        loadPettyCash();
                    }
                }
            }
        }

        private void btn_add_Click(object sender, RoutedEventArgs e)
        {
            if (cmb_perticular.Text == "") { System.Windows.MessageBox.Show("Please Select Account"); cmb_perticular.Focus(); return; }
            if (string.IsNullOrEmpty(txt_perticular_amount.Text)) { System.Windows.MessageBox.Show("Please Enter Amount"); txt_perticular_amount.Focus(); return; }
            decimal amount;
            if (!decimal.TryParse(txt_perticular_amount.Text, out amount)) { System.Windows.MessageBox.Show("Please Enter Amount"); txt_perticular_amount.Focus(); return; }
            vw_petty_cash_tran temp = new vw_petty_cash_tran();
            // An empty txthiddebit means a new row; otherwise it holds the id of a row picked by
            // double-click.
            if (txthiddebit.Text == "")
            {
                temp.id = Guid.NewGuid().ToString();
            }
            else
            {
                temp = petty_cash_list.FirstOrDefault(r => r.id == txthiddebit.Text);
                // If that id is no longer in the list, for example because the row was deleted
                // after being picked, the entry becomes a new row and the hidden id is cleared so
                // it gets appended below.
                if (temp == null) { temp = new vw_petty_cash_tran(); temp.id = Guid.NewGuid().ToString(); txthiddebit.Text = ""; }
            }
            temp.perticular = Convert.ToString(cmb_perticular.Text);
            temp.amount = amount;
            temp.status = 1;
            // A picked row is changed in place, so only new rows are added.
            if (txthiddebit.Text == "")
            {
                petty_cash_list.Add(temp);
            }
            txthiddebit.Text = "";
            loadPettyCash();
            btn_save.Focus();
            
        }

        private void btn_save_Click(object sender, RoutedEventArgs e)
        {
            petty_cash_main_tbl petty_cash_main = null;
            bool valid = true;
            string messagetext = string.Empty;
            if (string.IsNullOrEmpty(txt_tr_no.Text)) { messagetext = "Please Enter Valid Transaction No" + "\n"; valid = false; }
            // The messages accumulate, so both problems are reported in one box.
            if (petty_cash_list.Count == 0) { messagetext += "Please Enter Valid Transactions " + "\n"; valid = false; }
            if (valid == false) { System.Windows.MessageBox.Show(messagetext); return; }
            // txtid is filled by view(), so a nonempty value means an existing header is being
            // edited.
            if (txtid.Text != "")
            {
                long petty_cash_id = Convert.ToInt64(txtid.Text);
                petty_cash_main = vm.petty_cash_main_tbl.FirstOrDefault(r => r.id == petty_cash_id);
            }
            // For a new header, the tracked counter row is bumped in the same unit of work; with
            // 41 shown, the saved header gets tr_no 41 and the counter becomes 42.
            if (petty_cash_main == null)
            {
                petty_cash_main = new petty_cash_main_tbl();
                var trnumber = vm.transaction_number_tbl.FirstOrDefault(r => r.status == 1);
                trnumber.petty_cash_tran_no = trnumber.petty_cash_tran_no + 1;
            }
            petty_cash_main.tr_no = txt_tr_no.Text;
            if (!string.IsNullOrWhiteSpace(txt_tran_date.Text))
            {
                petty_cash_main.tr_date = Convert.ToDateTime(txt_tran_date.Text);
            }
            // The total comes from the text box filled by loadPettyCash rather than from the list,
            // so it holds the total as of the last rebind.
            petty_cash_main.total_amount = Convert.ToDecimal(txt_total_amount.Text);
            // An edited header is already tracked by vm, so only a new one is added.
            if (txtid.Text == "")
            {
                vm.petty_cash_main_tbl.Add(petty_cash_main);
            }
            // The header is saved first, before its id is used to select and write the detail
            // rows.
            vm.SaveChanges();
            // All earlier detail rows for this header are deleted and rewritten from the list,
            // rather than matched one by one.
            var delete_record = vm.petty_cash_tran_tbl.Where(r=>r.petty_cash_main_id==petty_cash_main.id);
            if (delete_record != null)
            {
                vm.petty_cash_tran_tbl.RemoveRange(delete_record);
            }
            vm.SaveChanges();
            foreach (var r in petty_cash_list)
            {
                petty_cash_tran_tbl t = new petty_cash_tran_tbl();
                t.amount = r.amount;
                t.perticular = r.perticular;
                t.status = r.status;
                t.insert_date = DateTime.Now;
                t.petty_cash_main_id = petty_cash_main.id;
                vm.petty_cash_tran_tbl.Add(t);
            }
            vm.SaveChanges();
            List<ledger_tran_tbl> ledgerlist = new List<ledger_tran_tbl>();
            // Two entries for the same total, tr_no, date and header id. They differ only in the
            // numeric argument 3 versus 25 and the boolean false versus true.
            ledgerlist.Add(PropGetSet.InsertLedgerList((long)EnumPetty_cash_CR_DR.petty_cash_DR, 3, petty_cash_main.total_amount, System.Convert.ToString(petty_cash_main.tr_no), "", petty_cash_main.tr_date, null, petty_cash_main.id, false, "", 1, "", Convert.ToDecimal(0)));
            ledgerlist.Add(PropGetSet.InsertLedgerList((long)EnumPetty_cash_CR_DR.petty_cash_DR, 25, petty_cash_main.total_amount, System.Convert.ToString(petty_cash_main.tr_no), "", petty_cash_main.tr_date, null, petty_cash_main.id, true, "", 1, "", Convert.ToDecimal(0)));
            // Passes both entries together with the petty cash type and the header id.
            PropGetSet.LedgerEntry((long)EnumPetty_cash_CR_DR.petty_cash_DR, ledgerlist, petty_cash_main.id);
            vm.SaveChanges();
            System.Windows.MessageBox.Show("Transaction Saved Successfully");
            // Resets the form for the next entry before printing the saved transaction by its
            // header id.
            clearMasterPage();
            txt_tran_date.Focus();
            PrintInvoiceSetting.PrintReport(Convert.ToString(petty_cash_main.id), "PettyCash",false,"","");
        }

        private void clearMasterPage()
        {
            // The counter is read after the increment saved above, so this shows the next free
            // number.
            txt_tr_no.Text = Convert.ToString(vm.transaction_number_tbl.FirstOrDefault(r => r.status == 1).petty_cash_tran_no);
            txtid.Text = "";
            cmb_perticular.SelectedIndex = -1;
            txt_total_amount.Text = "";
            petty_cash_list.Clear();
            loadAccountandGodown();
            loadPettyCash();
        }
        private void grddebit_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            // id and status stay bound but hidden, perticular and amount are shown, and every
            // other property gets no column.
            if (e.PropertyName.ToString() == "id") { e.Column.Visibility = Visibility.Hidden; e.Cancel = false; }
            if (e.PropertyName.ToString() == "status") { e.Column.Visibility = Visibility.Hidden; e.Cancel = false; return; }
            if (e.PropertyName.ToString() == "perticular" || e.PropertyName.ToString() == "amount") { e.Cancel = false; return; }
            e.Cancel = true;
        }
        private void datagrid_debit_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                object item = dataGrid.SelectedItem;
                if (item != null)
                { 
                    // A double-click copies the row into the input boxes and records its id, so
                    // the next Add updates that row instead of appending one.
                    System.String ID = (item as vw_petty_cash_tran).id.ToString();
                    if (ID != "")
                    {
                        txthiddebit.Text = ID;
                        vw_petty_cash_tran tmp = petty_cash_list.FirstOrDefault(r => r.id == ID);
                        if(tmp!=null)
                        {
                            // The combo items are plain strings, so setting SelectedValue to the
                            // text selects the matching entry.
                            cmb_perticular.SelectedValue = tmp.perticular;
                            txt_perticular_amount.Text = Convert.ToString(tmp.amount);
                        }
                    }
                }
            }
        }

        private void btn_register_Click(object sender, RoutedEventArgs e)
        {
            PopupPetty_cash_master_view_grid popup = new PopupPetty_cash_master_view_grid();
            // A fresh context makes view() read the current database state after the popup closes.
            vm = new KDEDBContext(PropGetSet.Server);
            
            popup.ShowDialog();

            // view() loads whatever header id PropGetSet.petty_cash_main_id holds and does nothing
            // when it is zero.
            view();
        }

        private void view()
        {
            if (PropGetSet.petty_cash_main_id == 0) { return; }
            petty_cash_list.Clear();
            txtid.Text = PropGetSet.petty_cash_main_id.ToString();
            if (txtid.Text == "") { return; }
            foreach (var r in vm.petty_cash_tran_tbl.Where(r => r.petty_cash_main_id == PropGetSet.petty_cash_main_id).ToList())
            {
                vw_petty_cash_tran tmp = new vw_petty_cash_tran();
                tmp.amount = r.amount;
                tmp.status = r.status;
                tmp.perticular = r.perticular;
                // Loaded rows get new GUIDs because only screen-side ids are needed; save rewrites
                // all detail rows anyway.
                tmp.id = Guid.NewGuid().ToString();
                petty_cash_list.Add(tmp);
            }
            // Throws if no header has this id.
            var data = vm.petty_cash_main_tbl.FirstOrDefault(r => r.id == PropGetSet.petty_cash_main_id);
            txt_tr_no.Text = data.tr_no;
            txt_tran_date.Text =Convert.ToString(data.tr_date);
            loadPettyCash();
            // Reset so the same transaction is not reloaded by a later constructor call or a later
            // view().
            PropGetSet.petty_cash_main_id = 0;
        }
        private void txtAmount_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (e.Text == "") { return; }
            else if (e.Text == "-"
                   && ((sender as TextBox).Text.Insert((sender as TextBox).SelectionStart, e.Text)).Length == 1)
            {
                // A lone minus as the whole text is let through so that a negative number can be
                // started.
                e.Handled = false; return;
            }
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"[-]?$^[0-9]+$|^[0-9]*[.]{0,1}[0-9]*$");
            // Builds the text as it would be after this keystroke and strips one leading minus
            // before matching; with "12" and the caret at the end, typing "." gives "12." and is
            // allowed, while typing "a" gives "12a" and is blocked.
            string test = (sender as TextBox).Text.Insert((sender as TextBox).SelectionStart, e.Text);
            if (test != "")
                if (test[0] == '-')
                    test = test.Substring(1, test.Length - 1);

            e.Handled = !regex.IsMatch(test);
        }

        private void Grid_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // P and F need Control alone, while the S check below tests the Control flag only, so
            // Ctrl+Shift+S also saves.
            var keyboardModifier = Keyboard.Modifiers == ModifierKeys.Control ? 1 : 0;
            if (keyboardModifier == 1 && Key.P == e.Key && txtid.Text!="")
            {
                PrintInvoiceSetting.PrintReport(txtid.Text, "PettyCash",false,"","");
            }
            if (keyboardModifier == 1 && Key.F == e.Key)
            {
                this.btn_register_Click(null, null);
                e.Handled = true;
            }
            if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control && e.Key == Key.S)
            {
                this.btn_save_Click(null, null);
                e.Handled = true;
            }
            if (e.Key == Key.Escape)
            {
                // Escape goes through the same confirmation as the Close button.
                this.btn_close_Click(null,null);
            }
        }

        /// <summary>
        /// Clearing replaces this control with a new instance, so the constructor reruns and all
        /// state is reset; this needs the parent to be a ContentControl.
        /// </summary>
        private void btn_clear_Click(object sender, RoutedEventArgs e)
        {
            (this.Parent as ContentControl).Content = new UCPettyCashTran();
        }

        private void btn_close_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
            {
                (this.Parent as ContentControl).Content = new UCHomePage();
            }
            
        }

        private void cmb_perticular_KeyUp(object sender, KeyEventArgs e)
        {
            
        }

        private void cmb_perticular_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            string Perticular = cmb_perticular.Text;
            if (!string.IsNullOrEmpty(Perticular))
            {
                // Upper-cases the first letter only, so "tea" becomes "Tea".
                Perticular = Perticular.First().ToString().ToUpper() + Perticular.Substring(1);
                cmb_perticular.Text = Perticular;
            }
        }

        private void btn_print_Click(object sender, RoutedEventArgs e)
        {
            // Unlike the Ctrl+P path, this sets PropGetSet.FromPrintButton to 1 before printing,
            // and it prints only a saved transaction.
            if (txtid.Text != "") { PropGetSet.FromPrintButton = 1; PrintInvoiceSetting.PrintReport(txtid.Text, "PettyCash", false, "", ""); }
        }
        private void Image_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Opens help by the topic name "Petty Cash".
            PropGetSet.OpenYoutubeHelp("Petty Cash");
        }
    }
}
