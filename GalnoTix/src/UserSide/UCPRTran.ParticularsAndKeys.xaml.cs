/*
 * Runs a transaction entry screen whose lines, header fields and two lists of charge or tax
 * particulars come from one master record, with totals kept current through calculate().
 * Particulars live in perticular_tran_list and perticular_tran_list1, each shown in its own
 * read-only grid, and are added or edited through the borderTaxes panel. In that panel txt_tax
 * picks the target list ("1" or "2") and txt_hid_perticular holds the id of the entry being
 * replaced. view() reloads everything for the id left in PropGetSet.PR_tran_main_id, and every
 * handler that changes a list or round-off calls calculate() afterwards. Keyboard shortcuts map to
 * view, save, print and close.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Syncfusion.Windows.Controls.Grid;
using Syncfusion.Windows.Controls.Input;
using Syncfusion.Windows.Shared;
using GalnoTix.model;
using GalnoTix.model_cs;
using Syncfusion.Windows.Controls.Grid.Converter;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using GalnoTix.Popup;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCPRTran.xaml
    /// </summary>
    public partial class UCPRTran : UserControl
    {
        /// <summary>
        /// Binds the first particulars grid to a fresh snapshot of perticular_tran_list, so edits
        /// to the list show only after this is called again.
        /// </summary>
        private void Load_Perticular()
        {
            // ToList builds a new list holding the same objects, so reassigning ItemsSource makes
            // the grid redraw even when the items are unchanged.
            datagrid_perticular.ItemsSource = perticular_tran_list.ToList();
            datagrid_perticular.CanUserAddRows = false;
            datagrid_perticular.CanUserDeleteRows = false;
            datagrid_perticular.IsReadOnly = true;

        }
        /// <summary>
        /// Deletes the selected particular from the first list on the Delete key, then rebinds the
        /// grid and recomputes totals.
        /// </summary>
        void Datagrid_perticular_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var _grd = sender as DataGrid;
            if (_grd != null && _grd.SelectedIndex!=-1)
            {
                // ContainerFromIndex returns null for a row that is not realized (scrolled out of
                // view), and the check below treats that case as not editing.
                DataGridRow dgr = (DataGridRow)_grd.ItemContainerGenerator.ContainerFromIndex(_grd.SelectedIndex);
                if (e.Key == System.Windows.Input.Key.Delete && (dgr == null || !dgr.IsEditing)) //allow delete only when not editing
                {
                    // No is the default result, so only an explicit Yes removes the row.
                    if (MessageBox.Show("About to delete the current row.\n\nProceed?", "Delete", MessageBoxButton.YesNo,
                        MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                    {
                        // The row is removed by reference. The grid is bound to this list or a
                        // copy holding the same objects, which a sorted view shows in another order.
                        perticular_tran_list.Remove(_grd.SelectedItem as vw_purchase_taxes_tran_tbl);
                        Load_Perticular();
                        calculate();
                    }
                }
            }
        }
        /// <summary>
        /// Same delete flow as the first grid, but it acts on perticular_tran_list1 and rebinds
        /// through Load_Perticular1.
        /// </summary>
        void Datagrid_perticular_1_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var _grd = sender as DataGrid;
            if (_grd != null && _grd.SelectedIndex != -1)
            {
                DataGridRow dgr = (DataGridRow)_grd.ItemContainerGenerator.ContainerFromIndex(_grd.SelectedIndex);
                if (e.Key == System.Windows.Input.Key.Delete && (dgr == null || !dgr.IsEditing)) //allow delete only when not editing
                {
                    if (MessageBox.Show("About to delete the current row.\n\nProceed?", "Delete", MessageBoxButton.YesNo,
                        MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                    {
                        perticular_tran_list1.Remove(_grd.SelectedItem as vw_purchase_taxes_tran_tbl);
                        Load_Perticular1();
                        calculate();
                    }
                }
            }
        }
        /// <summary>
        /// Opens the particulars panel with empty amount and percent boxes; this button passes 1 to
        /// loadTaxes and the other button passes 2.
        /// </summary>
        void btn_add_perticular_Click(object sender, RoutedEventArgs e)
        {
            txt_amount.Text = "";
            txt_per.Text = "";
            borderTaxes.Visibility = Visibility.Visible;
            loadTaxes(1);
            cmb_perticular.Focus();
        }

        void btn_pertcular_1_Click(object sender, RoutedEventArgs e)
        {
            txt_amount.Text = "";
            txt_per.Text = "";
            borderTaxes.Visibility = Visibility.Visible;
            loadTaxes(2);
            cmb_perticular.Focus();
        }

        /// <summary>
        /// Recomputes the item total only while original_rate holds text. chkIncGST_Click empties
        /// it, so this handler does nothing after that until something sets it again.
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
        /// Copies the selected index into cmb_account, so both combos must list the same accounts
        /// in the same order. A handler is detached from cmb_account around the assignment and
        /// reattached after it; then the chosen account's ledger balance is shown.
        /// </summary>
        private void cmb_account_no_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            cmb_account.SelectionChanged -= cmb_account_no_SelectionChanged;
            cmb_account.SelectedIndex = cmb_account_no.SelectedIndex;
            cmb_account.SelectionChanged += cmb_account_no_SelectionChanged;

            // balnace of particular ac
            var account = cmb_account_no.SelectedValue as vw_ac_account_master;
            if (account != null)
            {
                long ac_id = Convert.ToInt64(account.id);
                balnace(ac_id);
            }
        }

        /// <summary>
        /// A positive balance reads "to be received". Zero or negative reads "to be paid" with the
        /// sign flipped, e.g. -250 shows "Rs. 250 to be paid" and 0 shows "Rs. 0 to be paid".
        /// </summary>
        private void balnace(long ac_id)
        {
            int sign = -1;
            decimal? balance1 = PropGetSet.GetLedgerBalance(ac_id);
            if (balance1 > 0)
            {
                lblBalance.Content = string.Format("Rs. {0} to be received", balance1);
            }
            else
            {
                lblBalance.Content = string.Format("Rs. {0} to be paid", balance1 * sign);
            }
        }

        /// <summary>
        /// Mirrors the selection back into cmb_account_no by index, with its own handler detached
        /// during the assignment.
        /// </summary>
        private void cmb_account_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            cmb_account_no.SelectionChanged -= cmb_account_SelectionChanged;
            cmb_account_no.SelectedIndex = cmb_account.SelectedIndex;
            cmb_account_no.SelectionChanged += cmb_account_SelectionChanged;
        }

        /// <summary>
        /// Manual round-off makes the box editable. Unchecking resets it to 0 and locks it, so
        /// later totals use no round-off.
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
        /// Enter in the round-off box recomputes totals at once instead of waiting for focus to
        /// leave.
        /// </summary>
        private void txt_round_off_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                calculate();
            }
        }

        /// <summary>
        /// ShowDialog blocks, so win.PR is read back only after the popup closes, replacing
        /// PR_additional_info with whatever the popup holds then.
        /// </summary>
        private void hypAdditionDetail_Click(object sender, RoutedEventArgs e)
        {

            PopupAdditionalInfo win = new PopupAdditionalInfo(PR_additional_info);
            win.ShowDialog();
            PR_additional_info = win.PR;
        }

        /// <summary>
        /// After the item popup closes, looks up the id left in PropGetSet.Item_master_id. If it
        /// matches an item, the combos are reloaded and that item's stock is filled in.
        /// </summary>
        void hypAddNewItem_Click(object sender, RoutedEventArgs e)
        {
            var wind = new PopupItemMaster(string.Empty);
            wind.ShowDialog();
            var item = vm.item_master_tbl.FirstOrDefault(i => i.id == PropGetSet.Item_master_id);
            if (item != null)
            {
                ReloadAllCmbForStock();
                // Only the stock box at uidboxnumber gets the item's Uid, and only when that box
                // is named "Uid".
                if(txtStock[uidboxnumber].Name== "Uid")
                {
                    txtStock[uidboxnumber].Text = item.Uid;
                }
                fillSingleItemStock(item.Uid);
            }
            // Resets the shared id so a later lookup cannot pick up this item again.
            PropGetSet.Item_master_id = 0;
        }
        /// <summary>
        /// After the account popup, selects the account whose id is in PropGetSet.Account_Id once
        /// the combos are reloaded, then clears that shared id.
        /// </summary>
        void hypAddNewAccount_Click(object sender, RoutedEventArgs e)
        {
            var wind = new PopupSupplierAccount(string.Empty);
            wind.ShowDialog();
            var account = vm.vw_ac_account_master.FirstOrDefault(r => r.id == PropGetSet.Account_Id);
            if (account != null)
            {
                loadAccountandGodown();
                // The handler is detached so setting SelectedValue here does not run it.
                cmb_account.SelectionChanged -= cmb_account_no_SelectionChanged;
                cmb_account.SelectedValue = account.id;
                cmb_account.SelectionChanged += cmb_account_no_SelectionChanged;
            }
            PropGetSet.Account_Id = 0;

        }

        /// <summary>
        /// A double click loads the clicked stock line into the entry fields by its id; single
        /// clicks are ignored.
        /// </summary>
        void grdstockdetail_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                object item = grdstockdetail.SelectedItem;
                if (item == null)
                {
                    return;
                }
                var id1 = (item as vw_PR_tran).id.ToString();
                if (id1 == "")
                {
                    return;
                }
                long id = Convert.ToInt64(id1);

                txtitemstockid.Text = "";
                txtitemstockid.Text = id.ToString();
                fillSingleDataStock(id);
                // A batch picked before for another line is dropped, so Add keeps this line's own.
                PropGetSet.stock_Item_master_id = 0;
            }
        }
        /// <summary>
        /// Typed text that matches no account is cleared and focus is kept in the box. The user may
        /// then open the add-account popup, with PropGetSet.FromMain set to 1 first.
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
        /// Same check as the account-number combo, applied to the account-name combo.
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
        /// A new KDEDBContext is created before the picker opens, so view() queries fresh data for
        /// the record id the picker leaves in PropGetSet.PR_tran_main_id.
        /// </summary>
        void btn_view_Click(object sender, RoutedEventArgs e)
        {
            PopupPR_master_view_grid win = new PopupPR_master_view_grid();
            vm = new KDEDBContext(PropGetSet.Server);
            win.ShowDialog();
            view();

        }
        /// <summary>
        /// Returns at once when no record was picked (id 0). Otherwise it clears both particular
        /// lists and the stock page, then loads lines, header fields, particulars and additional
        /// info. It recomputes totals and finally resets the shared id to 0.
        /// </summary>
        private void view()
        {
            if (PropGetSet.PR_tran_main_id == 0)
                return;
            perticular_tran_list.Clear();
            perticular_tran_list1.Clear(); clearStockpage(); PR.Clear(); vw_PR.Clear();
            Remaining_stock.Visibility = Visibility.Hidden;
            txtid.Text = PropGetSet.PR_tran_main_id.ToString();
            // PR holds the table rows and vw_PR the view rows for the same master id;
            // chkIncGST_Click recomputes totals on both.
            PR = (from r in vm.PR_tran_tbl where r.PR_master_id == PropGetSet.PR_tran_main_id select r).ToList();
            vw_PR = (from r in vm.vw_PR_tran where r.PR_master_id == PropGetSet.PR_tran_main_id select r).ToList();
            grdrStockReload();
            if (txtid.Text != "")
            {
                var PR_main = vm.PR_tran_main_tbl.FirstOrDefault(r => r.id == PropGetSet.PR_tran_main_id);
                if (PR_main != null)
                {
                    txt_tr_no.Text = PR_main.tr_no;
                    txt_ref_no.Text = PR_main.ref_no;
                    txt_tran_date.Text = Convert.ToString(PR_main.tr_date);
                    cmb_account.SelectedValue = PR_main.account_id;
                    cmb_godown.SelectedValue = PR_main.godown_id;
                    txt_order_no.Text = PR_main.order_no;
                    txt_order_date.Text = Convert.ToString(PR_main.order_date);
                    txt_dc_no.Text = PR_main.dc_no;
                    txt_dc_date.Text = Convert.ToString(PR_main.dc_date);
                    txt_quatation_no.Text = PR_main.quatation_no;
                    txt_quatation_date.Text = Convert.ToString(PR_main.quatation_date);
                    txt_cash_paid.Text = Convert.ToString(PR_main.cash_paid);
                    txt_due_date.Text = Convert.ToString(PR_main.due_date);
                    chk_manual.IsChecked = PR_main.is_manual;
                    txt_round_off.Text = Convert.ToString(PR_main.round_off);
                    chkIncGST.IsChecked = Convert.ToBoolean(PR_main.incGST);
                }
                // Saved particulars with status 1 fill the first list and status 2 the second. The
                // database id becomes a string here, while entries added on screen get Guid
                // strings.
                foreach (var r1 in vm.PR_taxes_tran_tbl.Where(r => r.PR_master_id == PropGetSet.PR_tran_main_id && r.status == 1).ToList())
                {
                    GalnoTix.model.vw_purchase_taxes_tran_tbl s = new GalnoTix.model.vw_purchase_taxes_tran_tbl();
                    s.id = Convert.ToString(r1.id);
                    s.percent = r1.percent;
                    s.perticular = r1.perticular;
                    s.perticular_on = r1.perticular_on;
                    s.amount = r1.amount;
                    s.plusminus = r1.plusminus;
                    perticular_tran_list.Add(s);
                }
                // Binds the list itself rather than a snapshot as Load_Perticular does, so the
                // grid stays tied to this list until the next rebind.
                datagrid_perticular.ItemsSource = perticular_tran_list;
                foreach (var r1 in vm.PR_taxes_tran_tbl.Where(r => r.PR_master_id == PropGetSet.PR_tran_main_id && r.status == 2).ToList())
                {
                    GalnoTix.model.vw_purchase_taxes_tran_tbl s = new GalnoTix.model.vw_purchase_taxes_tran_tbl();
                    s.id = Convert.ToString(r1.id);
                    s.percent = r1.percent;
                    s.perticular = r1.perticular;
                    s.perticular_on = r1.perticular_on;
                    s.amount = r1.amount;
                    s.plusminus = r1.plusminus;
                    perticular_tran_list1.Add(s);
                }
                datagrid_perticular_1.ItemsSource = perticular_tran_list1;
                PR_additional_info = vm.PR_Additional_info_tbl.FirstOrDefault(r => r.PR_master_id == PropGetSet.PR_tran_main_id);

                // Totals are computed only after both particular lists are filled, since
                // calculate() reads them.
                calculate();
                PropGetSet.PR_tran_main_id = 0;
            }
        }

        /// <summary>
        /// Ctrl+P prints when a record is loaded, Ctrl+F opens the picker, Ctrl+S saves and Esc
        /// asks to close. Ctrl+P and Ctrl+F need Control alone (exact comparison), while Ctrl+S
        /// also fires with Shift or Alt held, because it tests the Control bit.
        /// </summary>
        private void Grid_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            int ctrlButton = Keyboard.Modifiers == ModifierKeys.Control ? 1 : 0;
            if (ctrlButton != 0 && Key.P == e.Key && txtid.Text != "")
            {
                // The gross amount text must parse as a decimal for the amount-in-words conversion
                // passed to the report.
                string str = NumberToWord.WordConvert(Convert.ToDecimal(txt_gross_amount.Text));
                PrintInvoiceSetting.PrintReport(txtid.Text, "PROrder", true, lblBalance.Content.ToString(), str);
            }
            if (ctrlButton != 0 && Key.F == e.Key)
            {
                btn_view_Click(null, null);
                e.Handled = true;
            }
            if (((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control) && e.Key == Key.S)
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
        /// An empty round-off box is set to 0 before calculate() runs, so it always reads a number.
        /// </summary>
        private void txt_round_off_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txt_round_off.Text == "")
            {
                txt_round_off.Text = "0";
            }
            calculate();
        }

        private void btn_tax_close_Click(object sender, RoutedEventArgs e)
        {
            borderTaxes.Visibility = Visibility.Hidden;
        }


        /// <summary>
        /// Puts Sr_No first and each column whose header equals labelnameStock[i] at position i+1.
        /// For example, labels {"Uid","Qty"} give Sr_No 0, Uid 1 and Qty 2.
        /// </summary>
        private void grdstockdetail_AutoGeneratedColumns(object sender, EventArgs e)
        {
            for (int i = 0; i < labelnameStock.Length; i++)
            {
                foreach (var item in grdstockdetail.Columns)
                {
                    if (item.Header.ToString() == "Sr_No")
                        item.DisplayIndex = 0;
                    if (item.Header.ToString() == labelnameStock[i])
                    {
                        item.DisplayIndex = i + 1;
                    }

                }
            }
        }

        /// <summary>
        /// Commits the panel into the list chosen by txt_tax. It rejects input with no amount and a
        /// blank or zero percent. When txt_hid_perticular holds an id, the old entry is removed and
        /// a new object with a new Guid is added, so an edited entry moves to the end of its list.
        /// </summary>
        private void txt_amount_LostFocus(object sender, RoutedEventArgs e)
        {
            if ((txt_per.Text.Trim() == "" || txt_per.Text == "0") && txt_amount.Text.Trim() == "")
            {
                MessageBox.Show("Enter Valid Perticular");
                return;
            }
            GalnoTix.model.vw_purchase_taxes_tran_tbl s = new GalnoTix.model.vw_purchase_taxes_tran_tbl();
            if (txt_hid_perticular.Text == "")
            {
                s.id = Guid.NewGuid().ToString();
            }
            else
            {
                var perticular_id = txt_hid_perticular.Text.ToString();
                if (txt_tax.Text == "1")
                {
                    s = perticular_tran_list.FirstOrDefault(r => r.id == perticular_id);
                    perticular_tran_list.Remove(s);
                }
                else
                {
                    s = perticular_tran_list1.FirstOrDefault(r => r.id == perticular_id);
                    perticular_tran_list1.Remove(s);
                }
                s = new GalnoTix.model.vw_purchase_taxes_tran_tbl();
                s.id = Guid.NewGuid().ToString();
            }
            s.perticular_on = cmb_on.Text;

            // A nonzero percent wins over any typed amount: percent "5" with amount "100" stores
            // percent 5 and amount 0, and the amount is then computed from a base below.
            if (!string.IsNullOrEmpty(txt_per.Text) && Convert.ToDecimal(txt_per.Text) != 0)
            {
                s.amount = 0;
                s.percent = Convert.ToDecimal(txt_per.Text);
            }
            else
            {
                s.percent = 0;
                s.amount = Convert.ToDecimal(txt_amount.Text);
            }

            s.plusminus = cmb_plusminus.Text;
            s.perticular = cmb_perticular.Text;
            // For list 1 the percent applies to txt_total_amount when On is index 0, and to
            // txt_net_amount when it is index 1. For example, a total of 2000 at 5 percent gives
            // 100. Any other index leaves the amount at 0.
            if (txt_tax.Text == "1")
            {
                if (cmb_on.SelectedIndex == 0 && s.percent != 0)
                {
                    // A blank base box is written back as 0, so the product becomes 0 instead of a
                    // parse failure.
                    if (String.IsNullOrWhiteSpace(txt_total_amount.Text))
                    {
                        txt_total_amount.Text = "0";
                    }
                    s.amount = Convert.ToDecimal(txt_total_amount.Text) * Convert.ToDecimal(txt_per.Text) / 100;
                }
                if (cmb_on.SelectedIndex == 1 && s.percent != 0)
                {
                    if (String.IsNullOrWhiteSpace(txt_net_amount.Text))
                    {
                        txt_net_amount.Text = "0";
                    }
                    s.amount = Convert.ToDecimal(txt_net_amount.Text) * Convert.ToDecimal(txt_per.Text) / 100;
                }
                perticular_tran_list.Add(s);
                Load_Perticular();
                this.datagrid_perticular.PreviewKeyDown += new KeyEventHandler(Datagrid_perticular_PreviewKeyDown);
            }
            else
            {
                // For list 2 the base is txt_net_amount at index 0 and txt_gross_amount at index
                // 1. For example, a net of 1500 at 2 percent gives 30.
                if (cmb_on.SelectedIndex == 0 && s.percent != 0)
                {
                    if (String.IsNullOrWhiteSpace(txt_net_amount.Text))
                    {
                        txt_net_amount.Text = "0";
                    }
                    s.amount = Convert.ToDecimal(txt_net_amount.Text) * Convert.ToDecimal(txt_per.Text) / 100;
                }
                else if (cmb_on.SelectedIndex == 1 && s.percent != 0)
                {
                    if (String.IsNullOrWhiteSpace(txt_gross_amount.Text))
                    {
                        txt_gross_amount.Text = "0";
                    }
                    s.amount = Convert.ToDecimal(txt_gross_amount.Text) * Convert.ToDecimal(txt_per.Text) / 100;
                }
                perticular_tran_list1.Add(s);
                Load_Perticular1();
                this.datagrid_perticular_1.PreviewKeyDown += new KeyEventHandler(Datagrid_perticular_1_PreviewKeyDown);
            }
            // After recomputing, the panel is hidden and its fields reset; clearing
            // txt_hid_perticular makes the next commit a new entry.
            calculate();
            borderTaxes.Visibility = Visibility.Hidden;
            btn_pertcular_1.Focus();
            txt_amount.Text = "";
            txt_per.Text = "";
            txt_hid_perticular.Text = "";
            cmb_perticular.SelectedIndex = -1;
        }

        /// <summary>
        /// The Add button goes through the same commit path as leaving the amount box.
        /// </summary>
        private void btn_tax_add_Click(object sender, RoutedEventArgs e)
        {
            txt_amount_LostFocus(null, null);
        }

        /// <summary>
        /// On double click, first opens the panel, which blanks the amount and percent boxes, then
        /// fills it from the entry. Reversing the order would wipe the loaded values.
        /// </summary>
        private void datagrid_perticular_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                object item = datagrid_perticular.SelectedItem;
                if (item == null)
                {
                    return;
                }
                var ID = (item as GalnoTix.model.vw_purchase_taxes_tran_tbl).id.ToString();
                if (ID == "")
                {
                    return;
                }
                btn_add_perticular_Click(null, null);
                // Setting the hidden id makes the next commit replace this entry, and txt_tax "1"
                // sends it back to the first list.
                txt_hid_perticular.Text = ID;
                var perticular = perticular_tran_list.FirstOrDefault(r => r.id == ID);
                if (perticular != null)
                {
                    cmb_perticular.Text = perticular.perticular;
                    cmb_on.Text = perticular.perticular_on;
                    cmb_plusminus.Text = perticular.plusminus;
                    txt_per.Text = Convert.ToString(perticular.percent);
                    txt_amount.Text = Convert.ToString(perticular.amount);
                    txt_tax.Text = "1";
                }
            }
        }

        /// <summary>
        /// The id column is generated but hidden; ids stay on the items because the edit and delete
        /// lookups need them.
        /// </summary>
        private void datagrid_perticular_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            if (e.PropertyName.ToString() == "id")
            {
                e.Column.Visibility = Visibility.Hidden;
                e.Cancel = false;
            }
        }


        /// <summary>
        /// Same edit flow as the first grid, but it reads perticular_tran_list1 and sets txt_tax to
        /// "2", so the commit replaces the entry in the second list.
        /// </summary>
        private void datagrid_perticular_1_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                object item = datagrid_perticular_1.SelectedItem;
                if (item == null)
                {
                    return;
                }
                var ID = (item as GalnoTix.model.vw_purchase_taxes_tran_tbl).id.ToString();
                if (ID == "")
                {
                    return;
                }

                btn_add_perticular_Click(null, null);
                txt_hid_perticular.Text = ID;
                var perticular = perticular_tran_list1.FirstOrDefault(r => r.id == ID);
                if (perticular != null)
                {
                    cmb_perticular.Text = perticular.perticular;
                    cmb_on.Text = perticular.perticular_on;
                    cmb_plusminus.Text = perticular.plusminus;
                    txt_per.Text = Convert.ToString(perticular.percent);
                    txt_amount.Text = Convert.ToString(perticular.amount);
                    txt_tax.Text = "2";
                }
            }
        }

        /// <summary>
        /// Hides the id column of the second grid in the same way.
        /// </summary>
        private void datagrid_perticular_1_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            if (e.PropertyName.ToString() == "id")
            {
                e.Column.Visibility = Visibility.Hidden;
                e.Cancel = false;
            }
        }

        /// <summary>
        /// Swaps in a brand-new instance in the parent ContentControl, dropping every list, field
        /// and loaded record.
        /// </summary>
        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            ((this.Parent as ContentControl)).Content = new UCPRTran();
        }

        /// <summary>
        /// Only a confirmed Yes replaces this screen with the home page.
        /// </summary>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question,
                           MessageBoxResult.No) == MessageBoxResult.Yes)
            {
                ((this.Parent as ContentControl)).Content = new UCHomePage();
            }
        }
        /// <summary>
        /// Prints only when a record id is loaded. Unlike the Ctrl+P path, it sets
        /// PropGetSet.FromPrintButton to 1 before printing.
        /// </summary>
        void btn_print_Click(object sender, RoutedEventArgs e)
        {
            if (txtid.Text != "")
            {
                PropGetSet.FromPrintButton = 1;
                string str = NumberToWord.WordConvert(Convert.ToDecimal(txt_gross_amount.Text));
                PrintInvoiceSetting.PrintReport(txtid.Text, "PROrder", true, lblBalance.Content.ToString(), str);
            }
        }

        /// <summary>
        /// Recomputes each line total in both line lists for the new GST setting, refreshes the
        /// stock grid and totals, then empties original_rate.
        /// </summary>
        private void chkIncGST_Click(object sender, RoutedEventArgs e)
        {

            foreach (var loop in vw_PR)
            {
                populate_item_total(loop);
            }
            foreach (var loop in PR)
            {
                populate_item_total(loop);
            }
            grdrStockReload();
            calculate();
            original_rate = "";
        }

        /// <summary>
        /// Opens the help entry registered under "Purchase Return".
        /// </summary>
        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            PropGetSet.OpenYoutubeHelp("Purchase Return");
        }


    }

}
