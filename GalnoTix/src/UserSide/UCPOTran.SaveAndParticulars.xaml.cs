/*
 * Handles purchase order entry for a WPF control: it totals the order, saves it with its child
 * rows, and runs the form's grid, combo box and popup handlers. calculate sums the line totals. It
 * then applies the first particulars list to the "Total Amount" and "Net Amount" stages, which
 * gives the net amount. The second list is applied on "Net Amount" and "Gross Amount", and the
 * round-off is added last. Saving runs calculate first and writes the master row. It saves once so
 * new rows get ids, replaces the order's lines, particulars and additional info, saves again, then
 * resets the form and prints.
 */
using GalnoTix.model;
using GalnoTix.Popup;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCPOTran.xaml
    /// </summary>
    public partial class UCPOTran : UserControl
    {
        /// <summary>
        /// Rebuilds the three total boxes from the current lines and both particulars lists. For
        /// example, lines of 600 and 400 give a total of 1000. An 18% "+" row on "Total Amount"
        /// adds 180, so the net is 1180. A 5% "+" row in the second list on "Net Amount" adds 59,
        /// so the gross is 1239. sum is nullable, so a line whose Total is null makes every later
        /// sum null and shows as empty text.
        /// </summary>
        private void calculate()
        {
            txt_total_amount.Text = "0";
            txt_net_amount.Text = "0";
            txt_gross_amount.Text = "0";
            decimal? sum = 0;

            if (txtid.Text != "")
            {
                long id = Convert.ToInt64(txtid.Text);
            }

            // The total is the plain sum of the line totals, before any particulars are applied.
            foreach (var item in vw_PO.ToList())
            {
                sum = sum + item.Total;
            }



            txt_total_amount.Text = sum.ToString();


            // Stage order matters: each percentage row is worked out on the running sum left by
            // the rows before it.
            string on = "Total Amount";
            sum = Perticular_list_sum(sum, on);
            on = "Net Amount";
            sum = Perticular_list_sum(sum, on);
            txt_net_amount.Text = sum.ToString();
            // Rows of the second list on "Net Amount" are applied after the net box is filled, so
            // they change only the gross amount.
            sum = Perticular_list1_sum(sum, on);
            on = "Gross Amount";
            sum = Perticular_list1_sum(sum, on);



            // The sum helpers overwrite the amount of percentage rows, so the grids are rebound to
            // show the new values.
            Load_Perticular();
            Load_Perticular1();

            // Round-off counts only in manual mode and only when the text parses as a decimal.
            // Other text is ignored here.
            if (chk_manual.IsChecked == true && txt_round_off.Text != "")
            {
                decimal round_off;
                if (decimal.TryParse(txt_round_off.Text, out round_off))
                {
                    sum = sum + round_off;
                }
            }
            txt_gross_amount.Text = sum.ToString();

            // With GST included, the gross box shows the net amount, so second-list rows and
            // round-off drop out of what is displayed and saved.
            if (chkIncGST.IsChecked == true) {
                txt_gross_amount.Text = txt_net_amount.Text;
            }

            Load_Perticular();
            Load_Perticular1();
        }

        /// <summary>
        /// Applies the second list's rows for one stage, in list order. A row with a non-zero
        /// percent gets its amount recomputed as sum × percent / 100, rounded to 2 places, before
        /// it is used. For example, sum 1180 at 5% gives 59.00. A zero-percent row keeps its fixed
        /// amount. plusminus "+" adds the amount, and any other value subtracts it. Because each
        /// row changes sum, two 10% rows on 1000 give 100 and then 110, ending at 1210.
        /// </summary>
        private decimal? Perticular_list1_sum(decimal? sum, string on)
        {
            foreach (var r in perticular_tran_list1.Where(r => r.perticular_on == on))
            {
                if (r.percent != 0)
                {
                    r.amount = Convert.ToDecimal(Math.Round(Convert.ToDecimal(sum * r.percent) / 100, 2));
                }
                if (r.plusminus == "+")
                {
                    sum = sum + r.amount;
                }
                else
                {
                    sum = sum - r.amount;
                }
            }

            return sum;
        }

        /// <summary>
        /// Same stage logic as Perticular_list1_sum, run over the first list. It also writes
        /// recomputed amounts back into the rows, which the save step later copies.
        /// </summary>
        private decimal? Perticular_list_sum(decimal? sum, string on)
        {

            foreach (var r in perticular_tran_list.Where(r => r.perticular_on == on))
            {
                if (r.percent != 0)
                {
                    r.amount = Convert.ToDecimal(Math.Round(Convert.ToDecimal(sum * r.percent) / 100, 2));
                }
                if (r.plusminus == "+")
                {
                    sum = sum + r.amount;
                }
                else
                {
                    sum = sum - r.amount;
                }
            }

            return sum;
        }

        #region "Save Button Click"
        /// <summary>
        /// Validation collects every failed check into one message and stops before anything is
        /// written.
        /// </summary>
        private void btn_save_Click(object sender, RoutedEventArgs e)
        {
            PO_tran_main_tbl PO_main = null;
            bool save = true;
            string err = string.Empty;

            if (string.IsNullOrEmpty(txt_tr_no.Text))
            {
                err = "Please Enter Valid Transaction No" + "\n";
                save = false;
            }

            if (cmb_account.SelectedIndex == -1)
            {
                err = err + "Please Enter Valid Account " + "\n";
                save = false;
            }

            if (vw_PO.Count == 0)
            {
                err = err + "Please Enter Valid Transactions " + "\n";
                save = false;
            }
            if (!save)
            {
                MessageBox.Show(err);
                return;
            }

            // Recalculating first makes the stored totals match the current lines and particulars,
            // not stale box text.
            calculate();
            IQueryable<PO_tran_tbl> PO_tran;
            IQueryable<PO_taxes_tran_tbl> PO_taxes;
            IQueryable<PO_Additional_info_tbl> PO_additional_info_new;

            vw_ac_account_master ac;
            string amount_word;
            // Stays null unless a new godown is created, and the post-save id copy depends on
            // that.
            godown_master_tbl godown = null;
            // Text typed into the godown box that matches no entry is added as a new godown on the
            // next save. The order takes the new godown's id once that save has given it one.
            if (cmb_godown.SelectedIndex == -1)
            {
                // New Entry Of Godown
                godown = new godown_master_tbl();
                godown.name = cmb_godown.Text;
                vm.godown_master_tbl.Add(godown);
            }

            if (txtid.Text != "")
            {
                long PO_old_id = Convert.ToInt64(txtid.Text);
                // An existing order is edited in place when txtid holds its id. Otherwise, or if
                // no row has that id, a new master is created.
                PO_main = vm.PO_tran_main_tbl.FirstOrDefault(r => r.id == PO_old_id);
            }

            if (PO_main == null)
            {
                PO_main = new PO_tran_main_tbl();
            }

            //here Saving Master Entries
            PO_main.tr_no = txt_tr_no.Text;
            PO_main.ref_no = txt_ref_no.Text;
            if (!string.IsNullOrWhiteSpace(txt_tran_date.Text))
            {
                PO_main.tr_date = Convert.ToDateTime(txt_tran_date.Text);
            }
            PO_main.order_no = txt_order_no.Text;
            if (!string.IsNullOrWhiteSpace(txt_order_date.Text))
            {
                PO_main.order_date = Convert.ToDateTime(txt_order_date.Text);
            }
            PO_main.dc_no = txt_dc_no.Text;
            if (!string.IsNullOrWhiteSpace(txt_dc_date.Text))
            {
                PO_main.dc_date = Convert.ToDateTime(txt_dc_date.Text);
            }
            PO_main.quatation_no = txt_quatation_no.Text;
            if (!string.IsNullOrWhiteSpace(txt_quatation_date.Text))
            {
                PO_main.quatation_date = Convert.ToDateTime(txt_quatation_date.Text);
            }
            PO_main.account_id = Convert.ToInt64(cmb_account.SelectedValue);
            // For a new godown there is no selected value, so this gives 0 until the id is copied
            // in after the first save.
            PO_main.godown_id = Convert.ToInt64(cmb_godown.SelectedValue);
            if (string.IsNullOrEmpty(txt_total_amount.Text.Trim()))
            {
                txt_total_amount.Text = "0";
            }
            // Blank amount boxes are set to "0" first, so each Convert.ToDecimal gets numeric
            // text.
            PO_main.total_amount = Convert.ToDecimal(txt_total_amount.Text);
            if (string.IsNullOrEmpty(txt_net_amount.Text.Trim()))
            {
                txt_net_amount.Text = "0";
            }
            PO_main.net_amount = Convert.ToDecimal(txt_net_amount.Text);
            PO_main.is_manual = chk_manual.IsChecked;
            if (string.IsNullOrEmpty(txt_round_off.Text.Trim()))
            {
                txt_round_off.Text = "0";
            }
            // Non-numeric text is stored as 0, as calculate leaves it out of the gross amount.
            decimal round_off;
            decimal.TryParse(txt_round_off.Text, out round_off);
            PO_main.round_off = round_off;
            if (string.IsNullOrEmpty(txt_gross_amount.Text.Trim()))
            {
                txt_gross_amount.Text = "0";
            }
            PO_main.gross_amount = Convert.ToDecimal(txt_gross_amount.Text);
            if (string.IsNullOrEmpty(txt_cash_paid.Text.Trim()))
            {
                txt_cash_paid.Text = "0";
            }
            PO_main.cash_paid = Convert.ToDecimal(txt_cash_paid.Text);
            if (!string.IsNullOrWhiteSpace(txt_due_date.Text))
            {
                PO_main.due_date = Convert.ToDateTime(txt_due_date.Text);
            }
            // Stored as 1 or 0 rather than as the checkbox's nullable bool.
            PO_main.incGST = chkIncGST.IsChecked == true ? 1 : 0;
            PO_main.status = 1; //new entry
            // An id of 0 means the master has never been saved. Adding it also advances the PO
            // counter on the active (status 1) number row, and clearMasterPage reads that counter
            // back as the next transaction number.
            if (PO_main.id == 0)
            {
                vm.PO_tran_main_tbl.Add(PO_main);
                vm.transaction_number_tbl.FirstOrDefault(r=> r.status == 1).PO_tran_no = vm.transaction_number_tbl.FirstOrDefault(r => r.status == 1).PO_tran_no + 1;
            }

            vm.UndoUpdates(vm);
            // This first save gives a new master and a new godown their ids, which the child rows
            // and godown_id below need.
            vm.SaveChanges();
            if (godown != null)
            {
                // The new godown's id is copied in after the save, and the final SaveChanges
                // stores it.
                PO_main.godown_id = Convert.ToInt64(godown.id);
            }
            // All lines stored for this order are deleted, and the deletion is saved before the
            // current lines are inserted again.
            PO_tran = vm.PO_tran_tbl.Where(r => r.PO_master_id == PO_main.id);
            if (PO_tran != null)
            {
                vm.PO_tran_tbl.RemoveRange(PO_tran);
            }
            vm.SaveChanges();
            // Each PO entry must have a vw_PO row with the same id, from which it takes its Uid.
            // Setting id to 0 makes it insert as a new row. remaining_qty starts at the full
            // quantity.
            foreach (PO_tran_tbl sdr in PO)
            {

                sdr.Uid = vw_PO.FirstOrDefault(r => r.id == sdr.id).Uid;
                sdr.id = 0;

                sdr.status = 1;
                sdr.PO_master_id = PO_main.id;
                sdr.remaining_qty = sdr.Qty;
                vm.PO_tran_tbl.Add(sdr);
            }


            //Taxes save
            PO_taxes = vm.PO_taxes_tran_tbl.Where(r => r.PO_master_id == PO_main.id);
            if (PO_taxes != null)
            {
                vm.PO_taxes_tran_tbl.RemoveRange(PO_taxes);
            }
            foreach (vw_purchase_taxes_tran_tbl pur in perticular_tran_list)
            {
                PO_taxes_tran_tbl sdr = new PO_taxes_tran_tbl();
                sdr.PO_master_id = PO_main.id;
                sdr.percent = pur.percent;
                sdr.perticular = pur.perticular;
                sdr.perticular_on = pur.perticular_on;
                sdr.amount = pur.amount;
                sdr.plusminus = pur.plusminus;
                sdr.status = 1;
                vm.PO_taxes_tran_tbl.Add(sdr);
            }

            foreach (vw_purchase_taxes_tran_tbl pur in perticular_tran_list1)
            {
                PO_taxes_tran_tbl sdr = new PO_taxes_tran_tbl();
                sdr.PO_master_id = PO_main.id;
                sdr.percent = pur.percent;
                sdr.perticular = pur.perticular;
                sdr.perticular_on = pur.perticular_on;
                sdr.amount = pur.amount;
                sdr.plusminus = pur.plusminus;
                sdr.status = 2;
                vm.PO_taxes_tran_tbl.Add(sdr);
            }

            // The stored additional info is replaced by the in-memory object. That object is
            // stored only when its party_address is not exactly "".
            PO_additional_info_new = vm.PO_Additional_info_tbl.Where(r => r.PO_master_id == PO_main.id);
            if (PO_additional_info_new != null)
            {
                vm.PO_Additional_info_tbl.RemoveRange(PO_additional_info_new);
            }
            if (PO_additional_info == null)
            {
                PO_additional_info = new PO_Additional_info_tbl();
            }
            if (PO_additional_info.party_address != "")
            {
                PO_additional_info.PO_master_id = PO_main.id;
                vm.PO_Additional_info_tbl.Add(PO_additional_info);
            }
            // Commits the child rows, the godown id and the deletions made since the previous
            // save.
            vm.SaveChanges();
            MessageBox.Show("Transaction Saved Successfully");
            // The account and the amount in words are captured before the form is cleared, because
            // clearing resets the account selection.
            ac = cmb_account_no.SelectedValue as vw_ac_account_master;
            amount_word = GalnoTix.model_cs.NumberToWord.WordConvert(Convert.ToDecimal(PO_main.gross_amount));
            deleteUnsavedTran();
            ReloadAllCmbForStock();
            loadAccountandGodown();
            clearStockpage();
            clearMasterPage();
            txt_ref_no.Focus();
            chk_manual.IsChecked = false;
            txt_round_off.Text = "";
            txtid.Text = "";
            if (rateboxnumber != 0)
            {
                txtStock[rateboxnumber].Text = "";
            }
            PO_additional_info = new PO_Additional_info_tbl();

			// The balance is refreshed so the label holds the current ledger text when it is
			// passed to the print call.
			if (ac != null)
            {
                long AccountId = Convert.ToInt64(ac.id);
                balnace(AccountId);
            }



            // Prints the saved order by its id, with the balance text and the amount in words, and
            // then clears the label.
            PrintInvoiceSetting.PrintReport(PO_main.id.ToString(), "PurchaseOrder", true,lblBalance.Content.ToString(),amount_word);
            lblBalance.Content = "";

        }
        #endregion
        #region "Clear Master Page"
        /// <summary>
        /// Resets the order form for a new entry. The transaction number is read from the counter
        /// that a save of a new order has just advanced. The godown goes to the first entry, and
        /// both particulars lists and both line collections are emptied.
        /// </summary>
        private void clearMasterPage()
        {
            txt_amount.Text = "";
            txt_cash_paid.Text = "";
            txt_due_date.Text = "";
            txt_dc_no.Text = "";
            txt_gross_amount.Text = "";
            txt_net_amount.Text = "";
            txt_order_no.Text = "";
            txt_per.Text = "";
            txt_quatation_no.Text = "";
            txt_ref_no.Text = "";
            txt_tax.Text = "";
            txt_total_amount.Text = "";
            txt_order_date.Text = "";
            txt_quatation_date.Text = "";
            txt_dc_date.Text = "";
            txt_tr_no.Text = Convert.ToString(vm.transaction_number_tbl.FirstOrDefault(r => r.status == 1).PO_tran_no);
            cmb_account_no.SelectedIndex = -1;
            cmb_godown.SelectedIndex = 0;

            perticular_tran_list.Clear();
            datagrid_perticular.ItemsSource = null;
            perticular_tran_list1.Clear();
            datagrid_perticular_1.ItemsSource = null;

            PO.Clear();
            vw_PO.Clear();

        }
        #endregion
        #region "Check All Numaric"
        private void txt_amount_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
        }
        #endregion
        #region "Load Perticular 1"
        /// <summary>
        /// Binds the grid to a fresh copy of the list, so reassigning it rebuilds the rows after
        /// amounts change in place. The grid is read-only, so rows change only through the add
        /// buttons and the Delete key.
        /// </summary>
        private void Load_Perticular1()
        {
            datagrid_perticular_1.ItemsSource = perticular_tran_list1.ToList();
            datagrid_perticular_1.CanUserAddRows = false;
            datagrid_perticular_1.CanUserDeleteRows = false;
            datagrid_perticular_1.IsReadOnly = true;
        }
        #endregion
        #region "Load Perticular 2"
        /// <summary>
        /// Same binding for the first particulars list.
        /// </summary>
        private void Load_Perticular()
        {
            datagrid_perticular.ItemsSource = perticular_tran_list.ToList();
            datagrid_perticular.CanUserAddRows = false;
            datagrid_perticular.CanUserDeleteRows = false;
            datagrid_perticular.IsReadOnly = true;
        }
        #endregion
        #region "Datagrid_Preview Key Down 1"
        /// <summary>
        /// Delete removes the selected first-list row only when the row is not being edited and the
        /// user confirms. No is the default. After that the totals are recalculated.
        /// </summary>
        private void Datagrid_perticular_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            var grid = sender as DataGrid;
            if (grid != null && grid.SelectedIndex != -1)
            {
                DataGridRow row = (DataGridRow)grid.ItemContainerGenerator.ContainerFromIndex(grid.SelectedIndex);
                // A row that has no generated container counts as not editing.
                if (e.Key == System.Windows.Input.Key.Delete && (row == null || !row.IsEditing))
                {
                    if (MessageBox.Show("About to delete the current row.\n\nProceed?", "Delete", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                    {
                        {
                            // The row is removed by reference. The grid is bound to this list or
                            // a copy holding the same objects, which a sorted view shows in
                            // another order.
                            perticular_tran_list.Remove(grid.SelectedItem as vw_purchase_taxes_tran_tbl);
                            Load_Perticular();
                            calculate();


                        }
                    }
                }
            }
        }
        #endregion
        #region "Datagrid_Preview Key Down 2"
        /// <summary>
        /// Same delete flow for the second particulars list.
        /// </summary>
        private void Datagrid_perticular_1_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            var grid = sender as DataGrid;
            if (grid != null && grid.SelectedIndex != -1)
            {
                DataGridRow row = (DataGridRow)grid.ItemContainerGenerator.ContainerFromIndex(grid.SelectedIndex);
                if (e.Key == System.Windows.Input.Key.Delete && (row == null || !row.IsEditing))
                {
                    if (MessageBox.Show("About to delete the current row.\n\nProceed?", "Delete", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                    {
                        {
                            perticular_tran_list1.Remove(grid.SelectedItem as vw_purchase_taxes_tran_tbl);
                            Load_Perticular1();
                            calculate();

                        }
                    }
                }
            }
        }
        #endregion
        #region "Btn_add_perticular Click"
        /// <summary>
        /// Opens the particulars panel with empty amount and percent boxes. This button passes 1 to
        /// loadTaxes and the one below passes 2.
        /// </summary>
        private void btn_add_perticular_Click(object sender, RoutedEventArgs e)
        {
            txt_amount.Text = "";
            txt_per.Text = "";
            borderTaxes.Visibility = System.Windows.Visibility.Visible;
            loadTaxes(1);
            cmb_perticular.Focus();
        }
        #endregion
        #region "Btn_pertcular_1 Click"
        private void btn_pertcular_1_Click(object sender, RoutedEventArgs e)
        {
            txt_amount.Text = "";
            txt_per.Text = "";
            borderTaxes.Visibility = System.Windows.Visibility.Visible;
            loadTaxes(2);
            cmb_perticular.Focus();
        }
        #endregion

        private void chkIncludeVat_Checked(object sender, RoutedEventArgs e)
        {
            // Item totals are rebuilt only once an original rate has been recorded.
            if (string.IsNullOrEmpty(original_rate))
            {
                return;
            }
            populate_item_total(null);
        }

        //When we select the account no it should display respective acc name and vice versa
        #region "Cmb Account No Selection Changed"
        private void cmb_account_no_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Copies the account-number selection to the account-name combo. This handler is
            // detached from that combo's event while its index is set.
            cmb_account.SelectionChanged -= new SelectionChangedEventHandler(cmb_account_no_SelectionChanged);
            cmb_account.SelectedIndex = cmb_account_no.SelectedIndex;
            cmb_account.SelectionChanged += new SelectionChangedEventHandler(cmb_account_no_SelectionChanged);
            vw_ac_account_master r = cmb_account_no.SelectedValue as vw_ac_account_master;
            if (r != null)
            {
                long account_id = Convert.ToInt64(r.id);
                balnace(account_id);
            }
        }

        /// <summary>
        /// Shows the ledger balance as a positive figure with a direction. For example, 500 gives
        /// "Rs. 500 to be received", while -250 gives "Rs. 250 to be paid". Zero falls into the "to
        /// be paid" branch.
        /// </summary>
        private void balnace(long ac_id)
        {
            int trtype = -1;
            var closing_balance = PropGetSet.GetLedgerBalance(ac_id);
            if (closing_balance > 0)
            {
                lblBalance.Content = string.Format("Rs. {0} to be received", closing_balance);
            }
            else
            {
                lblBalance.Content = string.Format("Rs. {0} to be paid", closing_balance * trtype);
            }
        }
        #endregion
        #region "Cmb Account Selection Changed"
        private void cmb_account_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //here selct  index is swap
            cmb_account_no.SelectionChanged -= new SelectionChangedEventHandler(cmb_account_SelectionChanged);
            // Copies the name selection back to the number combo, with this handler detached from
            // that combo's event during the change.
            cmb_account_no.SelectedIndex = cmb_account.SelectedIndex;
            cmb_account_no.SelectionChanged += new SelectionChangedEventHandler(cmb_account_SelectionChanged);
        }
        #endregion
        #region "Chk Mannual Checked"
        //when mannual is checked then user can write its own round of value
        private void chk_manual_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            // The else branch resets round-off to "0" and locks the box. It does not recalculate.
            if (chk_manual.IsChecked == true)
            {
                txt_round_off.IsEnabled = true;
            }
            else
            {
                txt_round_off.Text = "0";
                txt_round_off.IsEnabled = false;
            }
        }
        #endregion
        #region "Txt Round of KeyDown"
        //when user press enter
        private void txt_round_off_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Enter recalculates, so a typed round-off shows in the gross amount.
            if (e.Key == System.Windows.Input.Key.Return)
            {
                calculate();
            }
        }
        #endregion
        #region "Hyp Additional Detail Click"
        private void hypAdditionDetail_Click(object sender, System.Windows.RoutedEventArgs e)
        {

            // The popup gets the current additional info, and whatever it holds when closed is
            // kept for the next save.
            PopupAdditionalInfo obj = new PopupAdditionalInfo(PO_additional_info);
            obj.ShowDialog();
            PO_additional_info = obj.PO;

        }
        #endregion
        #region "Hyp Add New Item Click"
        private void hypAddNewItem_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            PopupItemMaster p = new PopupItemMaster(string.Empty);
            p.ShowDialog();
            // The popup reports a newly created item through PropGetSet.Item_master_id, and the id
            // is reset to 0 afterwards so it is not picked up again.
            item_master_tbl item_master = vm.item_master_tbl.FirstOrDefault(i => i.id == PropGetSet.Item_master_id);
            if (item_master != null)             //when adding new item it will be auto populated in the transaction page
            {
                ReloadAllCmbForStock();
                // The Uid box is filled only if the tracked stock box is the one named Uid.
                if (txtStock[uidboxnumber].Name == "Uid")// for track when user pressed the Add new item which tbx loses the focus
                {
                    txtStock[uidboxnumber].Text = item_master.Uid;
                }
                fillSingleItemStock(item_master.Uid);

            }
            PropGetSet.Item_master_id = 0;

        }
        #endregion
        #region "Hyp Add New Account Click"
        private void hypAddNewAccount_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            PopupSupplierAccount pa = new PopupSupplierAccount(string.Empty);
            pa.ShowDialog();
            // A new account is read back through PropGetSet.Account_Id. The lists are reloaded and
            // the account is selected with this handler detached, and the id is then reset to 0.
            vw_ac_account_master account = vm.vw_ac_account_master.FirstOrDefault(r => r.id == PropGetSet.Account_Id);
            if (account != null)
            {
                loadAccountandGodown();
                cmb_account.SelectionChanged -= new SelectionChangedEventHandler(cmb_account_no_SelectionChanged);
                cmb_account.SelectedValue = account.id;
                cmb_account.SelectionChanged += new SelectionChangedEventHandler(cmb_account_no_SelectionChanged);
            }
            PropGetSet.Account_Id = 0;
        }
        #endregion
        #region "_grdstockdetail_MouseLeftButtonDown"
        private void grdstockdetail_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // A double-click loads the clicked line into the stock editor, and its id is kept in
            // txtitemstockid.
            if (e.ClickCount == 2)
            {
                object selected = grdstockdetail.SelectedItem;  // this will return row object
                if (selected == null)
                    return;

                var id = (selected as vw_PO_tran).id.ToString();
                if (id == "")
                    return;

                long single_stock_id = Convert.ToInt64(id);
                txtitemstockid.Text = "";
                txtitemstockid.Text = single_stock_id.ToString();
                fillSingleDataStock(single_stock_id); //it will fill the details of the stock

            }
        }
        #endregion
        #region "Cmb Account No LostFocus"
        private void cmb_account_no_LostFocus(object sender, RoutedEventArgs e)
        {
            // Typed text that matches no account is cleared, focus returns to the box, and the
            // user is offered the add-account popup. PropGetSet.FromMain is set to 1 before the
            // popup opens.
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
        #endregion
        #region "Cmb Account LostFocus"
        private void cmb_account_LostFocus(object sender, RoutedEventArgs e)
        {
            // Same check for the account-name combo.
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
        #endregion
    }
}
