/*
 * Code-behind for a voucher form that totals item rows and two lists of additions and deductions,
 * then writes the voucher, its rows, its charges and extra details to the data context. Calculate
 * builds the totals from the vw_QC rows, runs perticular_tran_list, then perticular_tran_list1,
 * and writes the results to the amount boxes. The save handler validates input and recalculates,
 * then saves the master row first so its id can key the child rows. After saving it resets the
 * form and prints the voucher with the account balance and the gross amount in words. The
 * remaining handlers keep the two account combos in step, rebind and recalculate when charge rows
 * are deleted, and open popups that add items, accounts or extra details.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using GalnoTix.model;
using GalnoTix.Popup;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCQCTran.xaml
    /// </summary>
    public partial class UCQCTran : UserControl
    {
        #region Calculate Amounts

        private void calculate()
        {
            // The three boxes are zeroed first, so they read "0" rather than stale values if a
            // later step throws.
            txt_total_amount.Text = "0";
            txt_net_amount.Text = "0";
            txt_gross_amount.Text = "0";
            decimal? sum = 0;
            string on;
            sum = 0;
            decimal temp = 0;
            if (txtid.Text != "")
            {
                // Edit
                long QC_id = Convert.ToInt64(txtid.Text);
            }
            // The total amount is the plain sum of each displayed row's Total; if any Total is
            // null, the nullable sum becomes null.
            foreach (var r in vw_QC.ToList())
            {
                sum = sum + r.Total;
            }
            txt_total_amount.Text = sum.ToString();
            on = "Total Amount";
            // Charges apply in a fixed chain: first-list entries on "Total Amount", then
            // first-list entries on "Net Amount", giving the net amount. After that come
            // second-list entries on "Net Amount", then second-list entries on "Gross Amount".
            // Each step starts from the running result of the step before.
            sum = Perticular_list_sum(sum, on);
            on = "Net Amount";
            sum = Perticular_list_sum(sum, on);
            txt_net_amount.Text = sum.ToString();
            sum = Perticular_list1_sum(sum, on);
            on = "Gross Amount";
            sum = Perticular_list1_sum(sum, on);
            // Both grids are rebound because the sum helpers rewrite the amount of percentage
            // rows, and each grid shows a copy of its list.
            Load_Perticular();
            Load_Perticular1();

            // A manual round-off is added only when the box parses as a decimal; other text is
            // ignored. For example, a gross of 1049.60 with round-off 0.40 gives 1050.00.
            if (chk_manual.IsChecked == true && txt_round_off.Text != "")
            {
                if (decimal.TryParse(txt_round_off.Text, out temp))
                {
                    sum = sum + temp;
                }
            }
            txt_gross_amount.Text = sum.ToString();
            // With the inclusive-GST box ticked, the gross shown is the net amount, so second-list
            // charges and any round-off are not shown in it.
            if (chkIncGST.IsChecked == true)
            {
                txt_gross_amount.Text = txt_net_amount.Text;
            }
            Load_Perticular();
            Load_Perticular1();
        }
        /// <summary>
        /// Applies the second list's entries whose perticular_on matches on, in list order. A
        /// non-zero percent recomputes the entry's amount from the running sum, rounded to two
        /// places. A zero percent keeps the stored fixed amount. "+" adds the amount and any other
        /// sign subtracts it, so later entries see earlier ones. Example: sum 1000 with 5% "+" then
        /// 10% "-" gives 50 (sum 1050), then 105 (sum 945).
        /// </summary>
        private decimal? Perticular_list1_sum(decimal? sum, string on)
        {
            foreach (var r in from r in perticular_tran_list1 where r.perticular_on == @on select r)
            {
                if (r.percent != 0)
                {
                    // Math.Round on a decimal with no mode uses banker's rounding, so a value such
                    // as 12.345 becomes 12.34.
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
        /// Same running-sum rule as Perticular_list1_sum, but over perticular_tran_list; it is kept
        /// separate because the two lists feed different stages of calculate.
        /// </summary>
        private decimal? Perticular_list_sum(decimal? sum, string on)
        {
            foreach (var r in from r in perticular_tran_list where r.perticular_on == @on select r)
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

        #endregion Calculate Amounts

        #region "Save Button"

        /// <summary>
        /// Validation collects every message before showing them together, so the user sees all
        /// problems at once; nothing is written if any check fails.
        /// </summary>
        private void btn_save_Click(object sender, RoutedEventArgs e)
        {
            QC_tran_main_tbl QC_main = null;
            bool valid = true;
            string error = string.Empty;
            if (string.IsNullOrEmpty(txt_tr_no.Text))
            {
                error = "Please Enter Valid Transaction No\n";
                valid = false;
            }
            if (cmb_account.SelectedIndex == -1)
            {
                error = error + "Please Enter Valid Account \n";
                valid = false;
            }
            // Saving is refused only when both the displayed rows and the rows to be stored are
            // empty.
            if ((vw_QC.Count == 0) && QC.Count == 0)
            {
                error = error + "Please Enter Valid Transactions \n";
                valid = false;
            }
            if (!(valid))
            {
                MessageBox.Show(error);
                return;
            }

            // Totals are recalculated so the amounts saved match the current rows and charges, not
            // what the boxes last showed.
            calculate();
            IQueryable<QC_tran_tbl> QCTran;
            IQueryable<QC_taxes_tran_tbl> taxtran;
            IQueryable<QC_Additional_info_tbl> itemAdditionInfo;
            #region GodownAdd
            // A godown name typed but not chosen from the list is added as a new master row by the
            // SaveChanges call below, and the voucher takes its id after that save.
            godown_master_tbl gdm = null;
            if (cmb_godown.SelectedIndex == -1)
            {
                gdm = new godown_master_tbl();
                gdm.name = cmb_godown.Text;
                vm.godown_master_tbl.Add(gdm);
            }
            #endregion
            #region "MASTER DETAIL SAVE"

            // When txtid holds an id, the existing voucher is updated in place; if no row has that
            // id, a new voucher is created instead.
            if (txtid.Text != "")
            {
                // Edit
                var QC_old_id = Convert.ToInt64(txtid.Text);
                QC_main = vm.QC_tran_main_tbl.Where(r => r.id == QC_old_id).FirstOrDefault();
            }
            if (QC_main == null)
            {
                // New
                QC_main = new QC_tran_main_tbl();
                
            }
            
            QC_main.tr_no = txt_tr_no.Text;
            QC_main.ref_no = txt_ref_no.Text;
            // Each date is set only when its box has text, so on edit a blank box keeps the stored
            // date. Text that cannot be read as a date makes Convert.ToDateTime throw.
            if (!string.IsNullOrWhiteSpace(txt_tran_date.Text))
            {
                QC_main.tr_date = Convert.ToDateTime(txt_tran_date.Text);
            }
            QC_main.order_no = txt_order_no.Text;
            if (!string.IsNullOrWhiteSpace(txt_order_date.Text))
            {
                QC_main.order_date = Convert.ToDateTime(txt_order_date.Text);
            }
            QC_main.dc_no = txt_dc_no.Text;
            if (!string.IsNullOrWhiteSpace(txt_dc_date.Text))
            {
                QC_main.dc_date = Convert.ToDateTime(txt_dc_date.Text);
            }
            QC_main.quatation_no = txt_quatation_no.Text;
            if (!string.IsNullOrWhiteSpace(txt_quatation_date.Text))
            {
                QC_main.quatation_date = Convert.ToDateTime(txt_quatation_date.Text);
            }
            QC_main.account_id = Convert.ToInt64(cmb_account.SelectedValue);
            // Convert.ToInt64 of a null SelectedValue gives 0; that happens for a newly typed
            // godown, whose id is filled in after the save below.
            QC_main.godown_id = Convert.ToInt64(cmb_godown.SelectedValue);
            // Blank amount boxes are set to "0" first, both on screen and in the saved value, so
            // Convert.ToDecimal is never given empty text.
            if (string.IsNullOrEmpty(txt_total_amount.Text.Trim())) { txt_total_amount.Text = "0"; }
            QC_main.total_amount = Convert.ToDecimal(txt_total_amount.Text);
            if (string.IsNullOrEmpty(txt_net_amount.Text.Trim())) { txt_net_amount.Text = "0"; }
            QC_main.net_amount = Convert.ToDecimal(txt_net_amount.Text);
            QC_main.is_manual = chk_manual.IsChecked;
            if (string.IsNullOrEmpty(txt_round_off.Text.Trim())) { txt_round_off.Text = "0"; }
            // Non-numeric text is stored as 0, as calculate leaves it out of the gross amount.
            decimal round_off;
            decimal.TryParse(txt_round_off.Text, out round_off);
            QC_main.round_off = round_off;
            if (string.IsNullOrEmpty(txt_gross_amount.Text.Trim())) { txt_gross_amount.Text = "0"; }
            QC_main.gross_amount = Convert.ToDecimal(txt_gross_amount.Text);
            if (string.IsNullOrEmpty(txt_cash_paid.Text.Trim())) { txt_cash_paid.Text = "0"; }
            QC_main.cash_paid = Convert.ToDecimal(txt_cash_paid.Text);
            if (!string.IsNullOrWhiteSpace(txt_due_date.Text))
            {
                QC_main.due_date = Convert.ToDateTime(txt_due_date.Text);
            }
            QC_main.incGST = (chkIncGST.IsChecked == true) ? 1 : 0;
            QC_main.status = 1;

            #endregion
            #region OldequipmentAdd

            // An id of 0 marks a voucher not yet in the database. It is added, and the counter in
            // the active transaction-number row is raised, so clearMasterPage later shows the next
            // number.
            if (QC_main.id == 0)
            {
                vm.QC_tran_main_tbl.Add(QC_main);
                transaction_number_tbl tran = vm.transaction_number_tbl.Where(r => r.status == 1).FirstOrDefault();
                tran.QC_tran_no = tran.QC_tran_no + 1;
            }
            vm.UndoUpdates(vm);
            // This save must come before the child rows, since QC_main.id is used as their master
            // id from here on.
            vm.SaveChanges();
            if (gdm != null)
            {
                // The new godown's id is known only after the save above; this change is written
                // by the final SaveChanges.
                QC_main.godown_id = Convert.ToInt64(gdm.id);
            }
            #endregion
            #region PoTranSave
            // Table QC_tran_tbl
            // Delete old
            QCTran = vm.QC_tran_tbl.Where(r => r.QC_master_id == QC_main.id);
            if (QCTran != null)
            {

                // Stored item rows of this voucher are removed and saved before the current rows
                // are inserted again, so an edit replaces the full set.
                vm.QC_tran_tbl.RemoveRange(QCTran);
                
            }
            vm.SaveChanges();
            // Add New
            foreach (var r in QC)
            {
                // Uid is read from the matching displayed row before id is reset. Each row to
                // store needs a vw_QC row with the same id, or FirstOrDefault returns null and the
                // read throws.
                r.Uid = vw_QC.Where(ra => ra.id == r.id).FirstOrDefault().Uid;
                // Resetting id to 0 makes each row a new insert; remaining_qty starts at the full
                // Qty.
                r.id = 0;
                r.status = 1;
                r.QC_master_id = QC_main.id;
                r.remaining_qty = r.Qty;
                vm.QC_tran_tbl.Add(r);
                

            }
            #endregion
            #region TaxeTranSave
            // Table QC_taxes_tran_tbl
            // Delete old
            taxtran = vm.QC_taxes_tran_tbl.Where(r => r.QC_master_id == QC_main.id);
            if (taxtran != null)
            {
                vm.QC_taxes_tran_tbl.RemoveRange(taxtran);
            }
            // First-list charges are stored with status 1 and second-list charges with status 2,
            // which keeps the two lists apart in the single tax table.
            foreach (vw_purchase_taxes_tran_tbl r in perticular_tran_list)
            {
                QC_taxes_tran_tbl dr = new QC_taxes_tran_tbl();
                dr.QC_master_id = QC_main.id;
                dr.percent = r.percent;
                dr.perticular = r.perticular;
                dr.perticular_on = r.perticular_on;
                dr.amount = r.amount;
                dr.plusminus = r.plusminus;
                dr.status = 1;
                vm.QC_taxes_tran_tbl.Add(dr);
            }
            foreach (vw_purchase_taxes_tran_tbl r in perticular_tran_list1)
            {
                QC_taxes_tran_tbl dr = new QC_taxes_tran_tbl();
                dr.QC_master_id = QC_main.id;
                dr.percent = r.percent;
                dr.perticular = r.perticular;
                dr.perticular_on = r.perticular_on;
                dr.amount = r.amount;
                dr.plusminus = r.plusminus;
                dr.status = 2;
                vm.QC_taxes_tran_tbl.Add(dr);
            }

            #endregion
            #region AdditonalInfoSave
            //Additional Table
            itemAdditionInfo = vm.QC_Additional_info_tbl.Where(r => r.QC_master_id == QC_main.id);
            if (itemAdditionInfo != null)
            {
                vm.QC_Additional_info_tbl.RemoveRange(itemAdditionInfo);
            }
            // Additional details are stored only when the party address is not the empty string;
            // the old record is removed either way.
            if (QC_additional_info == null) { QC_additional_info = new QC_Additional_info_tbl(); }

            if (QC_additional_info.party_address != "")
            {

                QC_additional_info.QC_master_id = QC_main.id;
                vm.QC_Additional_info_tbl.Add(QC_additional_info);

            }
            // One save commits the item rows, the charges, the additional details and the godown
            // id update together.
            vm.SaveChanges();
            #endregion
            // The amount in words and the selected party are taken now, because the reset calls
            // below clear the form and the account selection.
            var amount_word = GalnoTix.model_cs.NumberToWord.WordConvert(Convert.ToDecimal((QC_main.gross_amount)));
            MessageBox.Show("Transaction Saved Successfully");
            vw_ac_account_master party = cmb_account_no.SelectedValue as vw_ac_account_master;

            deleteUnsavedTran();
            ReloadAllCmbForStock();
            loadAccountandGodown();
            clearStockpage();
            clearMasterPage();
            txt_ref_no.Focus();
            chk_manual.IsChecked = false;
            txt_round_off.Text = "";
            txtid.Text = "";
            // rateboxnumber 0 means no rate box was recorded, so nothing is cleared.
            if (rateboxnumber != 0) { txtStock[rateboxnumber].Text = ""; }
            QC_additional_info = new QC_Additional_info_tbl();
            // The balance label is refreshed for the saved party before printing, since
            // PrintReport reads lblBalance; it is cleared only afterwards.
            if (party != null)
            {
                long id = Convert.ToInt64(party.id);
                balnace(id);
            }
            PrintInvoiceSetting.PrintReport(Convert.ToString(QC_main.id), "QCOrder", true, lblBalance.Content.ToString(), amount_word);

            lblBalance.Content = "";

        }
        #endregion
        /// <summary>
        /// Resets the voucher header, the charge lists and both row collections. The transaction
        /// number box gets the current counter from the active transaction-number row, which throws
        /// if no row has status 1.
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
            txt_tr_no.Text = Convert.ToString(vm.transaction_number_tbl.Where(r => r.status == 1).FirstOrDefault().QC_tran_no);
            cmb_account_no.SelectedIndex = -1;
            cmb_godown.SelectedIndex = 0;
            perticular_tran_list.Clear();
            datagrid_perticular.ItemsSource = null;
            perticular_tran_list1.Clear();
            datagrid_perticular_1.ItemsSource = null;
            QC.Clear();
            vw_QC.Clear();
        }
        private void txt_amount_KeyDown(object sender, KeyEventArgs e)
        {
        }
        /// <summary>
        /// Binds a copy of the second list, so the grid does not follow later changes to the list;
        /// callers rebind after each change. The grid is read-only, so edits go through the lists
        /// only.
        /// </summary>
        private void Load_Perticular1()

        {
            datagrid_perticular_1.ItemsSource = perticular_tran_list1.ToList();
            datagrid_perticular_1.CanUserAddRows = false;
            datagrid_perticular_1.CanUserDeleteRows = false;
            datagrid_perticular_1.IsReadOnly = true;
        }

        private void Load_Perticular()
        {
            datagrid_perticular.ItemsSource = perticular_tran_list.ToList();
            datagrid_perticular.CanUserAddRows = false;
            datagrid_perticular.CanUserDeleteRows = false;
            datagrid_perticular.IsReadOnly = true;
        }
        private void Datagrid_perticular_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            DataGrid gd = (DataGrid)sender;
            if (gd != null && gd.SelectedIndex != -1)
            {
                // ContainerFromIndex returns null when the row has no generated container, for
                // example when scrolled out under virtualization; the Delete test treats that as
                // not editing.
                DataGridRow r = (DataGridRow)gd.ItemContainerGenerator.ContainerFromIndex(gd.SelectedIndex);
                if (e.Key == Key.Delete && (r == null || !r.IsEditing))
                {
                    //Suppress Delete if in edit mode.
                    if (MessageBox.Show("About to delete the current row.\n\nProceed?", "Delete", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                    {
                        // The row is removed by reference. The grid is bound to a copy of this
                        // list holding the same objects, which a sorted view shows in another order.
                        perticular_tran_list.Remove(gd.SelectedItem as vw_purchase_taxes_tran_tbl);
                        // The grid is rebound and the totals redone, because the removed charge
                        // may have changed every later amount in the chain.
                        Load_Perticular();
                        calculate();
                    }
                }
            }
        }
        private void Datagrid_perticular_1_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            DataGrid gd = (DataGrid)sender;
            if (gd != null && gd.SelectedIndex != -1)
            {
                DataGridRow r = (DataGridRow)gd.ItemContainerGenerator.ContainerFromIndex(gd.SelectedIndex);

                if (e.Key == Key.Delete && (r == null || !r.IsEditing))
                {
                    //Suppress Delete if in edit mode.
                    if (MessageBox.Show("About to delete the current row.\n\nProceed?", "Delete", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                    {
                        // Removing from perticular_tran_list1 only affects the second-list stage
                        // of calculate, but the whole chain is recomputed.
                        perticular_tran_list1.Remove(gd.SelectedItem as vw_purchase_taxes_tran_tbl);
                        Load_Perticular1();
                        calculate();
                    }
                }
            }
        }
        /// <summary>
        /// Opens the charge entry panel with empty amount and percent boxes; it passes 1, while
        /// btn_pertcular_1_Click passes 2.
        /// </summary>
        private void btn_add_perticular_Click(object sender, RoutedEventArgs e)
        {
            txt_amount.Text = "";
            txt_per.Text = "";
            borderTaxes.Visibility = Visibility.Visible;
            loadTaxes(1);
            cmb_perticular.Focus();
        }

        private void btn_pertcular_1_Click(object sender, RoutedEventArgs e)
        {
            txt_amount.Text = "";
            txt_per.Text = "";
            borderTaxes.Visibility = Visibility.Visible;
            loadTaxes(2);
            cmb_perticular.Focus();
        }
        private void chkIncludeVat_Checked(object sender, RoutedEventArgs e)
        {
            // The item total is recomputed only when original_rate holds text.
            if (string.IsNullOrEmpty(original_rate)) { return; }
            populate_item_total(null);
        }
        /// <summary>
        /// Copies the account-number selection to the account-name combo by index, so both combos
        /// must list accounts in the same order. It then shows the ledger balance of the chosen
        /// account.
        /// </summary>
        private void cmb_account_no_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.cmb_account.SelectionChanged -= new System.Windows.Controls.SelectionChangedEventHandler(cmb_account_no_SelectionChanged);
            cmb_account.SelectedIndex = cmb_account_no.SelectedIndex;
            this.cmb_account.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(cmb_account_no_SelectionChanged);
            vw_ac_account_master party = cmb_account_no.SelectedValue as vw_ac_account_master;
            if (party != null)
            {
                long id = Convert.ToInt64(party.id);
                balnace(id);
            }
        }

        /// <summary>
        /// A positive balance reads as money to be received; zero or negative flips the sign and
        /// reads as money to be paid. For example, -250 shows as "Rs. 250 to be paid". A null
        /// balance falls to the else branch and shows no figure.
        /// </summary>
        void balnace(long ac_id)
        {
            int factor = -1;
            decimal? balance = PropGetSet.GetLedgerBalance(ac_id);
            if (balance > 0)
            {
                lblBalance.Content = string.Format("Rs. {0} to be received", balance);
            }
            else
            {
                lblBalance.Content = string.Format("Rs. {0} to be paid", balance * factor);
            }
        }
        /// <summary>
        /// Mirrors the account-name selection onto the account-number combo by index.
        /// </summary>
        private void cmb_account_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.cmb_account_no.SelectionChanged -= new System.Windows.Controls.SelectionChangedEventHandler(cmb_account_SelectionChanged);
            cmb_account_no.SelectedIndex = cmb_account.SelectedIndex;
            this.cmb_account_no.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(cmb_account_SelectionChanged);
        }
        /// <summary>
        /// When run with the box unchecked, the round-off is reset to "0" and locked, so calculate
        /// adds nothing from it.
        /// </summary>
        private void chk_manual_Checked(object sender, RoutedEventArgs e)
        {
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

        /// <summary>
        /// Enter recalculates the totals so a typed round-off shows in the gross amount at once.
        /// </summary>
        private void txt_round_off_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                calculate();
            }
        }

        private void hypAdditionDetail_Click(object sender, RoutedEventArgs e)
        {
            // The popup edits the current details object, and whatever it returns in QC replaces
            // the form's copy that save later stores.
            PopupAdditionalInfo popup = new PopupAdditionalInfo(QC_additional_info);
            popup.ShowDialog();
            QC_additional_info = popup.QC;
        }

        private void hypAddNewItem_Click(object sender, RoutedEventArgs e)
        {

            PopupItemMaster popup = new PopupItemMaster(string.Empty);
            popup.ShowDialog();
            // The popup leaves the new item's id in PropGetSet.Item_master_id. If an item with
            // that id exists, the combos are reloaded and the item is filled into the stock entry.
            var data = vm.item_master_tbl.Where(i => i.id == PropGetSet.Item_master_id).FirstOrDefault();
            if (data != null)
            {
                ReloadAllCmbForStock();
                // For UID
                if (txtStock[uidboxnumber].Name == "Uid") { txtStock[uidboxnumber].Text = data.Uid; }
                fillSingleItemStock(data.Uid);
            }
            // The shared id is reset so a later popup closed without saving does not pick up this
            // item again.
            PropGetSet.Item_master_id = 0;
        }

        private void hypAddNewAccount_Click(object sender, RoutedEventArgs e)
        {
            PopupSupplierAccount popup = new PopupSupplierAccount(string.Empty);
            popup.ShowDialog();
            // The new account's id comes back through PropGetSet.Account_Id. Once the accounts are
            // reloaded, it is selected by value with the handler detached while the value is set.
            var data = vm.vw_ac_account_master.Where(r => r.id == PropGetSet.Account_Id).FirstOrDefault();
            if (data != null)
            {
                loadAccountandGodown();
                this.cmb_account.SelectionChanged -= new System.Windows.Controls.SelectionChangedEventHandler(cmb_account_no_SelectionChanged);
                cmb_account.SelectedValue = data.id;
                this.cmb_account.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(cmb_account_no_SelectionChanged);
            }
            PropGetSet.Account_Id = 0;
        }

        private void grdstockdetail_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Only a double click loads the selected row into the stock entry boxes;
            // txtitemstockid gets the row id.
            if (e.ClickCount == 2)
            {
                object item = grdstockdetail.SelectedItem;
                if (item == null) { return; }
                string t = (item as vw_QC_tran).id.ToString();
                if (t == "") { return; }
                long id = Convert.ToInt64(t);
                txtitemstockid.Text = "";
                txtitemstockid.Text = id.ToString();
                fillSingleDataStock(id);
            }
        }

        private void cmb_account_no_LostFocus(object sender, RoutedEventArgs e)
        {
            // Text typed that matches no account is cleared and focus returned. The user is then
            // offered the add-account popup, with PropGetSet.FromMain set to 1 first.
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

        private void cmb_account_LostFocus(object sender, RoutedEventArgs e)
        {
            // Same check as the account-number combo, applied to the account-name combo.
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
    }
}
