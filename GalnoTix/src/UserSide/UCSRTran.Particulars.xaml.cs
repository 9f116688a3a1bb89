/*
 * Code-behind for the sales-return entry screen, covering two particulars grids, account
 * selection, helper popups and a background email step. Each particulars grid shows a ToList
 * snapshot of its list, so every change to the list is followed by a reload and then calculate()
 * to refresh the totals. The account combo boxes mirror each other's selected index, and choosing
 * an account shows its ledger balance. Popups hand back the saved id through PropGetSet fields,
 * which are read once the dialog closes and then set back to 0. After a popup, the screen reloads
 * its combo boxes and selects or fills the new record.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GalnoTix.model;
using GalnoTix.Popup;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCSRTran.xaml
    /// </summary>
    public partial class UCSRTran : UserControl
    {
        /// <summary>
        /// Runs on a BackgroundWorker thread and reads only the Param passed as e.Argument, never
        /// the screen's controls. It emails the sale's gross amount to the customer's name and
        /// address, with a subject built from the transaction number and date, and then clears
        /// PropGetSet.ReportSave.
        /// </summary>
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            Param oo = e.Argument as Param;
            dynamic sales = oo.sales;
            vw_ac_account_master cust = oo.cust;
            vw_email_model.sendsales(sales.gross_amount, "", cust.Name, cust.Email, "Invoice No : " + sales.tr_no + " on dated : " + sales.tr_date, oo.frommain);
            PropGetSet.ReportSave = "";
        }


        /// <summary>
        /// Returns the form to a blank entry state. The reference number comes from getMax() and
        /// the transaction number from the first transaction_number_tbl row whose status is 1, so
        /// such a row must exist or the property access throws.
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

            txt_ref_no.Text = getMax();
            txt_tr_no.Text = Convert.ToString(vm.transaction_number_tbl.FirstOrDefault(r => r.status == 1).SR_tran_no);

            // A selected index of -1 leaves the account empty, while the godown falls back to the
            // first entry rather than to no selection.
            cmb_account_no.SelectedIndex = -1;
            cmb_godown.SelectedIndex = 0;

            // Both the lists and the grid bindings are cleared, because the grids hold snapshot
            // copies that would otherwise keep showing the old rows.
            perticular_tran_list.Clear();
            datagrid_perticular.ItemsSource = null;

            perticular_tran_list1.Clear();
            datagrid_perticular_1.ItemsSource = null;

            SR.Clear();
            vw_SR.Clear();
        }

        private void txt_amount_KeyDown(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// Binds a ToList snapshot, so a later change to perticular_tran_list1 stays invisible
        /// until this method runs again. The grid is read-only, so rows change only through the add
        /// panel and the Delete key handler.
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
            DataGrid grid = sender as DataGrid;
            if (grid != null && grid.SelectedIndex != -1)
            {
                // ContainerFromIndex returns null when the row is virtualized out of view; such a
                // row is not being edited.
                DataGridRow row = (DataGridRow)grid.ItemContainerGenerator.ContainerFromIndex(grid.SelectedIndex);
                // Delete acts only when the selected row is not in edit mode, so pressing Delete
                // inside a cell being edited still edits the text and does not remove the row.
                if (e.Key == Key.Delete && (row == null || !row.IsEditing))
                {
                    if (MessageBox.Show("About to delete the current row.\n\nProceed?", "Delete", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                    {
                        // The row is removed by reference. Load_Perticular binds a ToList copy
                        // holding the same objects, which a sorted view shows in another order.
                        perticular_tran_list.Remove(grid.SelectedItem as vw_purchase_taxes_tran_tbl);
                        Load_Perticular();
                        calculate();
                    }
                }
            }
        }

        private void Datagrid_perticular_1_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            DataGrid grid = sender as DataGrid;
            if (grid != null && grid.SelectedIndex != -1)
            {
                DataGridRow row = (DataGridRow)grid.ItemContainerGenerator.ContainerFromIndex(grid.SelectedIndex);
                if (e.Key == Key.Delete && (row == null || !row.IsEditing))
                {
                    if (MessageBox.Show("About to delete the current row.\n\nProceed?", "Delete", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                    {
                        // The order here matters: remove from the source list, rebind the snapshot
                        // so the grid drops the row, then recalculate the totals from the lists.
                        perticular_tran_list1.Remove(grid.SelectedItem as vw_purchase_taxes_tran_tbl);
                        Load_Perticular1();
                        calculate();
                    }
                }
            }
        }

        /// <summary>
        /// Shares the tax panel and the amount and percent inputs with the second grid's button,
        /// clearing them first so values from the last entry are not carried over. This button
        /// passes 1 to loadTaxes and the other passes 2.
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
            // Until an item rate has been captured, there is nothing to recompute the VAT
            // inclusion against.
            if (string.IsNullOrEmpty(original_rate))
            {
                return;
            }
            populate_item_total(null);
        }

        private void cmb_account_no_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Copies the index to the twin combo box while this handler is detached from it, so
            // the assignment does not re-enter this handler if it is attached there.
            cmb_account.SelectionChanged -= cmb_account_no_SelectionChanged;
            cmb_account.SelectedIndex = cmb_account_no.SelectedIndex;
            cmb_account.SelectionChanged += cmb_account_no_SelectionChanged;

            vw_ac_account_master li = cmb_account_no.SelectedValue as vw_ac_account_master;

            if (li != null)
            {
                long account_id = Convert.ToInt64(li.id);
                // Only a real account selection shows a balance; a cleared selection leaves the
                // label as it was.
                balnace(account_id);

            }

        }
        private void balnace(long ac_id)
        {

            // A non-positive balance is multiplied by -1 for display, so a balance of -250 shows
            // as "Rs. 250 to be paid" and 0 shows as "Rs. 0 to be paid". Only positive values read
            // "to be received".
            int order = -1;

            var ss = PropGetSet.GetLedgerBalance(ac_id);

            if (ss > 0)
                lblBalance.Content = string.Format("Rs. {0} to be received", ss);
            else
                lblBalance.Content = string.Format("Rs. {0} to be paid", ss * order);
        }
        private void cmb_account_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            cmb_account_no.SelectionChanged -= cmb_account_SelectionChanged;
            cmb_account_no.SelectedIndex = cmb_account.SelectedIndex;
            cmb_account_no.SelectionChanged += cmb_account_SelectionChanged;

        }

        private void chk_manual_Checked(object sender, RoutedEventArgs e)
        {
            // When manual round-off is turned off, the field is reset to "0" as well as disabled,
            // so a value typed earlier does not remain in it.
            if (chk_manual.IsChecked == true)
                txt_round_off.IsEnabled = true;
            else
            {
                txt_round_off.Text = "0";
                txt_round_off.IsEnabled = false;
            }
        }

        private void txt_round_off_KeyDown(object sender, KeyEventArgs e)
        {
            // Totals are recalculated only when Return is pressed, not on each keystroke.
            if (e.Key == Key.Return)
            {
                calculate();
            }
        }

        private void hypAdditionDetail_Click(object sender, RoutedEventArgs e)
        {
            PopupAdditionalInfo pop = new PopupAdditionalInfo(SR_additional_info);
            pop.ShowDialog();
            // The popup is given the current additional-info object and its SR value is read back
            // after the dialog closes.
            SR_additional_info = pop.SR;
        }

        private void hypAddNewItem_Click(object sender, RoutedEventArgs e)
        {
            PopupItemMaster p = new PopupItemMaster(string.Empty);
            p.ShowDialog();
            // The item popup reports the saved item through PropGetSet.Item_master_id. The field
            // is reset to 0 afterwards, so a later popup closed without saving does not find this
            // item again.
            var select = vm.item_master_tbl.FirstOrDefault(i => i.id == PropGetSet.Item_master_id);

            if (select != null)
            {
                ReloadAllCmbForStock();
                // The new item's Uid is written only when the active stock input box is the one
                // named "Uid".
                if (txtStock[uidboxnumber].Name == "Uid")
                {
                    txtStock[uidboxnumber].Text = select.Uid;
                }
                fillSingleItemStock(select.Uid);
            }
            PropGetSet.Item_master_id = 0;
        }

        private void hypAddNewAccount_Click(object sender, RoutedEventArgs e)
        {
            PopupCustomer p = new PopupCustomer(string.Empty);
            p.ShowDialog();
            vw_ac_account_master select = vm.vw_ac_account_master.FirstOrDefault(r => r.id == PropGetSet.Account_Id);

            if (select != null)
            {
                // The account list is reloaded first so the new account exists in the combo box
                // before it is selected.
                loadAccountandGodown();
                cmb_account.SelectionChanged -= cmb_account_no_SelectionChanged;
                cmb_account.SelectedValue = select.id;
                cmb_account.SelectionChanged += cmb_account_no_SelectionChanged;

            }
            PropGetSet.Account_Id = 0;
        }

        private void grdstockdetail_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Only a double click loads the selected stock row. Its id is written to
            // txtitemstockid, which fillSingleDataStock then uses to edit that row.
            if (e.ClickCount == 2)
            {
                var itemrow = grdstockdetail.SelectedItem;

                if (itemrow == null) return;
                string idvalue = (itemrow as vw_SR_tran).id.ToString();

                if (idvalue == "")
                {
                    return;
                }

                long rem_id = Convert.ToInt64(idvalue);
                txtitemstockid.Text = "";
                txtitemstockid.Text = rem_id.ToString();

                fillSingleDataStock(rem_id);
            }
        }

        private void cmb_account_no_LostFocus(object sender, RoutedEventArgs e)
        {

            // Text that matches no item leaves SelectedIndex at -1. The text is then cleared and
            // focus returned, so an invalid account cannot stay on the form.
            if (cmb_account_no.Text != "" && cmb_account_no.SelectedIndex == -1)
            {
                cmb_account_no.Text = "";
                cmb_account_no.Focus();

                if (MessageBox.Show("Invalid Account No. Do you want to add account?", "Warning", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    // FromMain is set before the add-account handler is called directly. The
                    // handler ignores its sender and event arguments, so null is passed for both.
                    PropGetSet.FromMain = 1;
                    hypAddNewAccount_Click(null, null);
                }
            }
        }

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

        private void btn_view_Click(object sender, RoutedEventArgs e)
        {
            PopupSR_master_view_grid lw = new PopupSR_master_view_grid();
            // vm is replaced before the dialog opens, so later queries, including those made by
            // view(), go through a new context created from PropGetSet.Server.
            vm = new KDEDBContext(PropGetSet.Server);
            lw.ShowDialog();
            view();
        }
    }
}
