/*
 * Handles the purchase entry form's header fields, its two lists of additional charges or taxes
 * shown in two read-only grids, the paired account combo boxes, and the loading of a saved
 * purchase for viewing. Charge rows are entered in the borderTaxes panel and built in
 * txt_amount_LostFocus, which appends each one to one of the two lists as chosen by txt_tax.
 * Adding or deleting a row ends with calculate() so the totals are refreshed. Popups and this
 * control exchange values through static PropGetSet members: a handler shows a modal popup, reads
 * the id the popup left in PropGetSet after ShowDialog returns, then resets it to 0 so a later
 * call does not pick up a stale value. The lookups here all go through the shared vm context,
 * which is replaced when a saved purchase is opened.
 */
using GalnoTix.Popup;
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
    /// Interaction logic for UCPurchaseTran.xaml
    /// </summary>
    public partial class UCPurchaseTran : UserControl
    {
        /// <summary>
        /// Resets the header for a new entry; txt_tran_date and txt_round_off are not touched here,
        /// and the transaction number is refilled rather than blanked.
        /// </summary>
        void clearMasterPage()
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
            // The next purchase number is taken from the first transaction_number_tbl row whose
            // status is 1.
            txt_tr_no.Text = Convert.ToString(vm.transaction_number_tbl.FirstOrDefault(r => r.status == Convert.ToInt64(1)).purchase_tran_no);
            cmb_account_no.SelectedIndex = -1;
            // Godown goes back to the first entry while the account is left with no selection.
            cmb_godown.SelectedIndex = 0;
            // Both charge lists and the purchase item lists purchase and vw_purchase are emptied,
            // and both grids are unbound so they show nothing until they are loaded again.
            perticular_tran_list.Clear();
            datagrid_perticular.ItemsSource = null;
            perticular_tran_list1.Clear();
            datagrid_perticular_1.ItemsSource = null;
            purchase.Clear();
            vw_purchase.Clear();
        }

        private void txt_amount_KeyDown(object sender, KeyEventArgs e)
        {

        }


        /// <summary>
        /// Binds the second charge grid to a fresh ToList() copy of perticular_tran_list1; because
        /// each call produces a new list object, assigning it to ItemsSource makes the grid rebuild
        /// and show adds and removals. The grid stays read-only, so changes go through the tax
        /// panel and the Delete key handler.
        /// </summary>
        void Load_Perticular1()
        {
            datagrid_perticular_1.ItemsSource = perticular_tran_list1.ToList();
            datagrid_perticular_1.CanUserAddRows = false;
            datagrid_perticular_1.CanUserDeleteRows = false;
            datagrid_perticular_1.IsReadOnly = true;
        }
        /// <summary>
        /// Same binding as Load_Perticular1, for the first grid and perticular_tran_list.
        /// </summary>
        void Load_Perticular()
        {
            datagrid_perticular.ItemsSource = perticular_tran_list.ToList();
            datagrid_perticular.CanUserAddRows = false;
            datagrid_perticular.CanUserDeleteRows = false;
            datagrid_perticular.IsReadOnly = true;
        }

        /// <summary>
        /// Deletes the selected charge row from the first list on the Delete key after a Yes
        /// confirmation, then rebinds and recalculates. ContainerFromIndex returns null when the
        /// row has no generated container, for example when it is virtualized, and that case is
        /// treated as not editing, so deletion still proceeds; a row in edit mode is left alone.
        /// </summary>
        private void Datagrid_perticular_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var _dataGrid = sender as DataGrid;
            if (_dataGrid != null && _dataGrid.SelectedIndex != -1)
            {
                var _row = (DataGridRow)_dataGrid.ItemContainerGenerator.ContainerFromIndex(_dataGrid.SelectedIndex);

                if (e.Key == Key.Delete && (_row == null || !_row.IsEditing))
                {
                    // MessageBoxResult.No is the default result, so pressing Enter on the prompt
                    // cancels the delete.
                    if (MessageBox.Show("About to delete the current row.\n\nProceed?", "Delete", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                    {
                        // The row is removed by reference. The grid is bound to this list or a
                        // copy holding the same objects, which a sorted view shows in another order.
                        perticular_tran_list.Remove(_dataGrid.SelectedItem as vw_purchase_taxes_tran_tbl);
                        Load_Perticular();
                        calculate();
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of the first grid's handler for perticular_tran_list1, with the same prompt,
        /// rebind and recalculation.
        /// </summary>
        private void Datagrid_perticular_1_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var _dataGrid = sender as DataGrid;
            if (_dataGrid != null && _dataGrid.SelectedIndex != -1)
            {
                var _row = (DataGridRow)_dataGrid.ItemContainerGenerator.ContainerFromIndex(_dataGrid.SelectedIndex);

                if (e.Key == Key.Delete && (_row == null || !_row.IsEditing))
                {
                    if (MessageBox.Show("About to delete the current row.\n\nProceed?", "Delete", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                    {
                        perticular_tran_list1.Remove(_dataGrid.SelectedItem as vw_purchase_taxes_tran_tbl);
                        Load_Perticular1();
                        calculate();
                    }
                }
            }
        }

        /// <summary>
        /// Opens the charge panel for the first list. txt_amount_LostFocus later routes the new row
        /// by txt_tax: "1" sends it to perticular_tran_list and anything else to
        /// perticular_tran_list1.
        /// </summary>
        private void btn_add_perticular_Click(object sender, RoutedEventArgs e)
        {
            txt_amount.Text = "";
            txt_per.Text = "";
            borderTaxes.Visibility = Visibility.Visible;
            loadTaxes(1);
            cmb_perticular.Focus();
        }


        /// <summary>
        /// Same as the first list's button, but loadTaxes is called with 2 for the second list.
        /// </summary>
        private void btn_pertcular_1_Click(object sender, RoutedEventArgs e)
        {
            txt_amount.Text = "";
            txt_per.Text = "";
            borderTaxes.Visibility = Visibility.Visible;
            loadTaxes(2);
            cmb_perticular.Focus();
        }

        /// <summary>
        /// Recomputes the item total only after a rate has been captured in original_rate; with no
        /// rate yet there is nothing to recompute.
        /// </summary>
        private void chkIncludeVat_Checked(object sender, RoutedEventArgs e)
        {

            if (string.IsNullOrEmpty(original_rate))
            {
                return;
            }
            populate_item_total(null);
        }

        /// <summary>
        /// Keeps cmb_account on the same index as cmb_account_no, removing this handler from
        /// cmb_account while the index is set and adding it back afterwards, then shows the chosen
        /// account's ledger balance. The balance label only changes when SelectedValue is a
        /// vw_ac_account_master; a cleared selection leaves the previous text.
        /// </summary>
        private void cmb_account_no_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            cmb_account.SelectionChanged -= cmb_account_no_SelectionChanged;
            cmb_account.SelectedIndex = cmb_account_no.SelectedIndex;
            cmb_account.SelectionChanged += cmb_account_no_SelectionChanged;
            var selectedItem = cmb_account_no.SelectedValue as vw_ac_account_master;
            if (selectedItem != null)
            {
                long ac_id = Convert.ToInt64(selectedItem.id);
                balnace(ac_id);
            }
        }

        /// <summary>
        /// Shows the ledger balance as a positive rupee amount with a direction. A positive balance
        /// reads as money to be received; zero or negative is multiplied by type (-1) and reads as
        /// money to be paid, so -250 shows "Rs. 250 to be paid" and 0 shows "Rs. 0 to be paid".
        /// </summary>
        void balnace(long ac_id)
        {
            int type = -1;
            var balance = PropGetSet.GetLedgerBalance(ac_id);
            if (balance > 0)
            {
                lblBalance.Content = string.Format("Rs. {0} to be received", balance);
            }
            else
            {
                lblBalance.Content = string.Format("Rs. {0} to be paid", type * balance);
            }
        }

        /// <summary>
        /// Reverse direction of the index sync; only the index is copied, so both combo boxes must
        /// list their accounts in the same order.
        /// </summary>
        private void cmb_account_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            cmb_account_no.SelectionChanged -= cmb_account_SelectionChanged;
            cmb_account_no.SelectedIndex = cmb_account.SelectedIndex;
            cmb_account_no.SelectionChanged += cmb_account_SelectionChanged;
        }

        /// <summary>
        /// Tests IsChecked, so the same code serves checking and unchecking: checking enables
        /// manual round-off entry, and otherwise the round-off is reset to "0" and the field locked
        /// so no manual adjustment is left in it.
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
        /// Enter applies a typed round-off at once; leaving the field does the same through
        /// txt_round_off_LostFocus.
        /// </summary>
        private void txt_round_off_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                this.calculate();
            }
        }

        /// <summary>
        /// The stored additional info is passed to the popup and replaced with the popup's purchase
        /// value after the modal dialog closes; view() loads this same field from
        /// purchase_Additional_info_tbl.
        /// </summary>
        private void hypAdditionDetail_Click(object sender, RoutedEventArgs e)
        {
            var addition = new PopupAdditionalInfo(purchase_additional_info);
            addition.ShowDialog();
            purchase_additional_info = addition.purchase;
        }

        /// <summary>
        /// After the modal item popup closes, the new item's id is read from
        /// PropGetSet.Item_master_id. When that item exists, the stock combos are reloaded so it
        /// can be listed, its Uid is written into the stock box at uidboxnumber only when that box
        /// is named "Uid", and its stock fields are filled from the Uid. Item_master_id and
        /// FromMain are reset to 0 whether or not an item was added.
        /// </summary>
        private void hypAddNewItem_Click(object sender, RoutedEventArgs e)
        {
            var popup = new Popup.PopupItemMaster(string.Empty);
            popup.ShowDialog();
            var item = vm.item_master_tbl.FirstOrDefault(i => i.id == PropGetSet.Item_master_id);
            if (item != null)
            {
                ReloadAllCmbForStock();
                if (txtStock[uidboxnumber].Name == "Uid")
                {
                    txtStock[uidboxnumber].Text = item.Uid;
                }
                fillSingleItemStock(item.Uid);
            }
            PropGetSet.Item_master_id = 0;
            PropGetSet.FromMain = 0;



        }

        /// <summary>
        /// Same popup pattern for accounts: the new account id is read from PropGetSet.Account_Id,
        /// the account and godown lists are reloaded, and the new account is selected in
        /// cmb_account with the sync handler detached during the assignment. Both shared values are
        /// reset to 0 afterwards, including the FromMain flag set by the LostFocus handlers.
        /// </summary>
        private void hypAddNewAccount_Click(object sender, RoutedEventArgs e)
        {
            var popup = new Popup.PopupSupplierAccount(string.Empty);
            popup.ShowDialog();
            var account = vm.vw_ac_account_master.FirstOrDefault(r => r.id == PropGetSet.Account_Id);
            if (account != null)
            {
                loadAccountandGodown();
                cmb_account.SelectionChanged -= cmb_account_no_SelectionChanged;
                cmb_account.SelectedValue = account.id;
                cmb_account.SelectionChanged += cmb_account_no_SelectionChanged;
            }
            PropGetSet.Account_Id = 0;
            PropGetSet.FromMain = 0;
        }

        /// <summary>
        /// A single click loads the selected stock row for editing: its id goes into txtitemstockid
        /// and fillSingleDataStock fills the stock fields from that id. Clicks with no selected row
        /// are ignored.
        /// </summary>
        private void grdstockdetail_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 1)
            {
                var selected = grdstockdetail.SelectedItem;
                if (selected == null)
                {
                    return;
                }
                string id = (selected as vw_purchase_tran).id.ToString();
                if (id == "")
                {
                    return;
                }
                long diff_id = Convert.ToInt64(id);
                txtitemstockid.Text = "";
                txtitemstockid.Text = diff_id.ToString();
                fillSingleDataStock(diff_id);
            }
        }

        /// <summary>
        /// Text typed into the editable combo that matches no item leaves SelectedIndex at -1; the
        /// text is cleared, focus is returned, and the user may open the add-account popup, with
        /// FromMain set to 1 first. hypAddNewAccount_Click sets FromMain back to 0 when done.
        /// </summary>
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
        /// Same invalid-text check and add-account offer as cmb_account_no_LostFocus, for
        /// cmb_account.
        /// </summary>
        private void cmb_account_LostFocus(object sender, RoutedEventArgs e)
        {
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

        /// <summary>
        /// The context is replaced before the dialog is shown, so view() afterwards reads through a
        /// new KDEDBContext. The popup chooses the purchase by setting
        /// PropGetSet.Purchase_tran_main_id; leaving it at 0 makes view() return without changes.
        /// </summary>
        private void btn_view_Click(object sender, RoutedEventArgs e)
        {
            var popup = new Popup.Popup_Purchase_master_view_grid();
            vm = new KDEDBContext(PropGetSet.Server);
            popup.ShowDialog();
            view();
        }

        /// <summary>
        /// Loads a saved purchase into the form: item rows, header fields, both charge lists and
        /// the additional info, then recalculates. Charges with status 1 go to the first list and
        /// grid, and those with status 2 to the second. Database ids are stored as strings in the
        /// view rows, the same field that holds GUID strings for rows added on screen.
        /// </summary>
        void view()
        {

            if (PropGetSet.Purchase_tran_main_id == 0)
            {
                return;
            }
            // Earlier content is cleared first so rows from a previously shown purchase do not mix
            // in.
            perticular_tran_list.Clear();
            perticular_tran_list1.Clear();
            clearStockpage();
            purchase.Clear();
            vw_purchase.Clear();
            txtid.Text = PropGetSet.Purchase_tran_main_id.ToString();
            purchase = vm.purchase_tran_tbl.Where(r => r.purchase_master_id == PropGetSet.Purchase_tran_main_id).ToList();
            vw_purchase = vm.vw_purchase_tran.Where(r => r.purchase_master_id == PropGetSet.Purchase_tran_main_id).ToList();
            grdrStockReload();

            if (txtid.Text == "") return;
            var purchase_main = vm.purchase_tran_main_tbl.FirstOrDefault(r => r.id == PropGetSet.Purchase_tran_main_id);
            if (purchase_main != null)
            {
                // The all-accounts option is turned on and its handler run before
                // cmb_account.SelectedValue is set, so the selection is made against the list that
                // handler leaves in the combo.
                chkAllAccount.IsChecked = true;
                chkAllAccount_Checked(null, null);

                txt_tr_no.Text = purchase_main.tr_no;
                txt_ref_no.Text = purchase_main.ref_no;
                txt_tran_date.Text = Convert.ToString(purchase_main.tr_date);
                cmb_account.SelectedValue = purchase_main.account_id;
                cmb_godown.SelectedValue = purchase_main.godown_id;
                txt_order_no.Text = purchase_main.order_no;
                txt_order_date.Text = Convert.ToString(purchase_main.order_date);
                txt_dc_no.Text = purchase_main.dc_no;
                txt_dc_date.Text = Convert.ToString(purchase_main.dc_date);
                txt_quatation_no.Text = purchase_main.quatation_no;
                txt_quatation_date.Text = Convert.ToString(purchase_main.quatation_date);
                txt_cash_paid.Text = Convert.ToString(purchase_main.cash_paid);
                txt_due_date.Text = Convert.ToString(purchase_main.due_date);
                chk_manual.IsChecked = purchase_main.is_manual;
                txt_round_off.Text = Convert.ToString(purchase_main.round_off);
                chkIncGST.IsChecked = Convert.ToBoolean(purchase_main.incGST);
            }

            foreach (var tax in vm.purchase_taxes_tran_tbl.Where(r => r.purchase_master_id == PropGetSet.Purchase_tran_main_id && r.status == Convert.ToInt64(1)).ToList())
            {
                var perticular = new vw_purchase_taxes_tran_tbl();
                perticular.id = Convert.ToString(tax.id);
                perticular.percent = tax.percent;
                perticular.perticular = tax.perticular;
                perticular.perticular_on = tax.perticular_on;
                perticular.amount = tax.amount;
                perticular.plusminus = tax.plusminus;
                perticular_tran_list.Add(perticular);

            }
            // Here the grid is bound to the list itself rather than a copy; Load_Perticular
            // rebinds with a copy on the next change.
            datagrid_perticular.ItemsSource = perticular_tran_list;

            foreach (var tax in vm.purchase_taxes_tran_tbl.Where(r => r.purchase_master_id == PropGetSet.Purchase_tran_main_id && r.status == Convert.ToInt64(2)).ToList())
            {
                var perticular = new vw_purchase_taxes_tran_tbl();
                perticular.id = Convert.ToString(tax.id);
                perticular.percent = tax.percent;
                perticular.perticular = tax.perticular;
                perticular.perticular_on = tax.perticular_on;
                perticular.amount = tax.amount;
                perticular.plusminus = tax.plusminus;
                perticular_tran_list1.Add(perticular);

            }

            datagrid_perticular_1.ItemsSource = perticular_tran_list1;

            purchase_additional_info = vm.purchase_Additional_info_tbl.FirstOrDefault(r => r.purchase_master_id == PropGetSet.Purchase_tran_main_id);

            calculate();
            // Reset so the next view() call without a new selection returns at once.
            PropGetSet.Purchase_tran_main_id = 0;
        }

        /// <summary>
        /// Keyboard shortcuts for the whole form. Ctrl+P prints only once txtid holds a purchase
        /// id, passing the gross amount in words and the current balance text. Ctrl+P and Ctrl+F
        /// need Control alone, while the Ctrl+S test masks the modifiers and so also fires with
        /// Shift or Alt held. Escape closes the form.
        /// </summary>
        private void Grid_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            bool _isControl = (Keyboard.Modifiers == ModifierKeys.Control);
            if (_isControl && Key.P == e.Key)
            {
                if (txtid.Text != "")
                {
                    string amount_word = NumberToWord.WordConvert(Convert.ToDecimal(txt_gross_amount.Text));
                    PrintInvoiceSetting.PrintReport(txtid.Text, "purchase", true, lblBalance.Content.ToString(), amount_word);
                }
            }
            if (_isControl && Key.F == e.Key)
            {
                btn_view_Click(null, null);
                e.Handled = true;
            }
            if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control && e.Key == Key.S)
            {
                btn_save_Click(null, null);
                e.Handled = true;
            }
            if (e.Key == Key.Escape)
            {
                btnClose_Click(null, null);
            }
        }

        /// <summary>
        /// An empty round-off is written back as "0" before recalculating, so the field is never
        /// left blank when calculate() runs.
        /// </summary>
        private void txt_round_off_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txt_round_off.Text == "")
            {
                txt_round_off.Text = "0";
            }
            calculate();
        }

        /// <summary>
        /// Hides the panel without adding a row; typed values stay until the panel is reopened, and
        /// the open buttons clear the amount and percent fields.
        /// </summary>
        private void btn_tax_close_Click(object sender, RoutedEventArgs e)
        {
            borderTaxes.Visibility = Visibility.Hidden;
        }

        private void grdstockdetail_AutoGeneratedColumns(object sender, EventArgs e)
        {
            for (int i = 0; i < labelnameStock.Length; i++)
            {
                foreach (var column in grdstockdetail.Columns)
                {
                    if (column.Header.ToString() == "Sr_No")
                    {
                        column.DisplayIndex = 0;
                    }
                    if (column.Header.ToString() == labelnameStock[i])
                    {
                        column.DisplayIndex = i + 1;
                    }
                }
            }
        }

        /// <summary>
        /// Builds one charge row from the tax panel, adds it to the list chosen by txt_tax ("1" for
        /// perticular_tran_list, otherwise perticular_tran_list1), then recalculates, hides the
        /// panel and clears its inputs. Non-numeric percent or amount text makes Convert.ToDecimal
        /// throw a FormatException.
        /// </summary>
        private void txt_amount_LostFocus(object sender, RoutedEventArgs e)
        {
            // A row needs either a percent other than empty or "0", or a fixed amount.
            if ((txt_per.Text.Trim() == "" || txt_per.Text == "0") && txt_amount.Text.Trim() == "")
            {
                MessageBox.Show("Enter Valid Perticular");
                return;
            }
            var perticular = new vw_purchase_taxes_tran_tbl();
            // When txt_hid_perticular holds an id, the row being edited is removed and a new row
            // with a new GUID takes its place, so an edited row moves to the end of its list.
            if (txt_hid_perticular.Text == "")
            {
                perticular.id = Guid.NewGuid().ToString();
            }
            else
            {
                var id = txt_hid_perticular.Text.ToString();
                if (txt_tax.Text == "1")
                {
                    perticular = perticular_tran_list.FirstOrDefault(r => r.id == id);
                    perticular_tran_list.Remove(perticular);
                }
                else
                {
                    perticular = perticular_tran_list1.FirstOrDefault(r => r.id == id);
                    perticular_tran_list1.Remove(perticular);
                }
                perticular = new vw_purchase_taxes_tran_tbl();
                perticular.id = Guid.NewGuid().ToString();
            }
            perticular.perticular_on = cmb_on.Text;
            // A nonzero percent takes priority and the fixed amount is set to 0. Only when the
            // percent is empty or zero is txt_amount read as a fixed amount.
            if (!string.IsNullOrEmpty(txt_per.Text) && Convert.ToDecimal(txt_per.Text) != 0)
            {
                perticular.amount = 0;
                perticular.percent = Convert.ToDecimal(txt_per.Text);
            }
            else
            {
                perticular.percent = 0;
                perticular.amount = Convert.ToDecimal(txt_amount.Text);
            }

            perticular.plusminus = cmb_plusminus.Text;
            perticular.perticular = cmb_perticular.Text;
            // For the first list a percent is applied to the base chosen in cmb_on: index 0 uses
            // txt_total_amount and index 1 uses txt_net_amount. A total of 2000 at 18 percent
            // gives an amount of 2000 * 18 / 100 = 360. A blank base is written back as "0",
            // giving an amount of 0.
            if (txt_tax.Text == "1")
            {
                if (cmb_on.SelectedIndex == 0)
                {
                    if (perticular.percent != 0)
                    {
                        if (string.IsNullOrWhiteSpace(txt_total_amount.Text))
                        {
                            txt_total_amount.Text = "0";
                        }
                        perticular.amount = Convert.ToDecimal(txt_total_amount.Text) * (Convert.ToDecimal(txt_per.Text)) / 100;
                    }
                }
                else if (cmb_on.SelectedIndex == 1)
                {
                    if (perticular.percent != 0)
                    {
                        if (string.IsNullOrWhiteSpace(txt_net_amount.Text))
                        {
                            txt_net_amount.Text = "0";
                        }
                        perticular.amount = Convert.ToDecimal(txt_net_amount.Text) * (Convert.ToDecimal(txt_per.Text)) / 100;
                    }
                }
                perticular_tran_list.Add(perticular);
                Load_Perticular();
                datagrid_perticular.PreviewKeyDown += Datagrid_perticular_PreviewKeyDown;
            }
            else
            {
                // The second list computes a percent only against txt_net_amount (cmb_on index 1);
                // for any other index a percent row keeps the amount of 0 set above.
                if (cmb_on.SelectedIndex == 1)
                {
                    if (perticular.percent != 0)
                    {
                        if (string.IsNullOrWhiteSpace(txt_net_amount.Text))
                        {
                            txt_net_amount.Text = "0";
                        }
                        perticular.amount = Convert.ToDecimal(txt_net_amount.Text) * (Convert.ToDecimal(txt_per.Text)) / 100;
                    }
                }
                
                perticular_tran_list1.Add(perticular);
                Load_Perticular1();
                datagrid_perticular_1.PreviewKeyDown += Datagrid_perticular_1_PreviewKeyDown;
                // Adding a row to the second list also unchecks chkIncGST.
                chkIncGST.IsChecked = false;
            }
            // Totals are recalculated with the new row in place; the panel is then closed, focus
            // moves to the second list's add button, and the inputs are cleared for the next row.
            calculate();
            borderTaxes.Visibility = Visibility.Hidden;
            btn_pertcular_1.Focus();
            txt_amount.Text = "";
            txt_per.Text = "";
            txt_hid_perticular.Text = "";
            cmb_perticular.SelectedIndex = -1;
        }

        /// <summary>
        /// The add button runs the same code as leaving the amount field, so both paths build and
        /// add the row in the same way.
        /// </summary>
        private void btn_tax_add_Click(object sender, RoutedEventArgs e)
        {
            txt_amount_LostFocus(null, null);
        }
    }
     
}
