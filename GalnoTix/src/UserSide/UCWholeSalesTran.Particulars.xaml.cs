/*
 * Implements the remaining event handlers and helpers of the wholesale transaction screen: account
 * selection and balance display, the two read-only particulars grids with delete-by-key, round-off
 * and VAT toggles, and popups for adding items, accounts, additional info and viewing saved bills.
 * The two particulars lists are the data behind the grids: every change goes through the list and
 * then a Load method rebuilds the grid from a fresh copy, after which calculate() recomputes
 * totals. Popups hand their results back through static PropGetSet fields, which are read after
 * ShowDialog returns and then reset to 0. A background worker sends the sales email from a Param
 * argument.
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
    public partial class UCWholeSalesTran : UserControl
    {
        /// <summary>
        /// DoWork runs on the BackgroundWorker thread, so it reads only the Param it was given and
        /// touches no controls; it expects e.Argument to be a Param with sales, cust and frommain
        /// set.
        /// </summary>
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            Param param = e.Argument as Param;
            dynamic sales = param.sales;
            vw_ac_account_master cust = param.cust;

            // The mail subject text is built from the transaction number and date of the dynamic
            // sales object, which must therefore expose gross_amount, tr_no and tr_date.
            vw_email_model.sendsales(sales.gross_amount, "", cust.Name, cust.Email, "Invoice No : " + sales.tr_no + " on dated : " + sales.tr_date, param.frommain);

            PropGetSet.ReportSave = "";
        }

        /// <summary>
        /// Resets the whole entry form for a new bill: text boxes, combos, both particulars lists
        /// and grids, and the wholesales collections.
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

            // txt_ref_no was cleared above but is set again here; this getMax() value is the one
            // that stays.
            txt_order_date.Text = ""; txt_quatation_date.Text = ""; txt_dc_date.Text = ""; txt_ref_no.Text = getMax();

            // Requires a row with status 1 in transaction_number_tbl; its wholesales_tran_no
            // becomes the next transaction number shown.
            txt_tr_no.Text = Convert.ToString(vm.transaction_number_tbl.FirstOrDefault(r => r.status == 1).wholesales_tran_no);

            // Called with null arguments to rerun whatever the main type selection sets up, now
            // that the form is empty.
            cmbMainType_SelectionChanged(null, null);

            cmb_account_no.SelectedIndex = -1;
            cmb_godown.SelectedIndex = 0;
            // Each list is cleared and its grid source set to null, since a grid holds only a
            // copied list and would keep showing old rows otherwise.
            perticular_tran_list.Clear();
            datagrid_perticular.ItemsSource = null;

            perticular_tran_list1.Clear();
            datagrid_perticular_1.ItemsSource = null;

            wholesales.Clear();
            vw_wholesales.Clear();
        }

        private void txt_amount_KeyDown(object sender, KeyEventArgs e)
        {

        }

        /// <summary>
        /// The grid gets a ToList copy, so later edits to perticular_tran_list1 show only after
        /// this method runs again; the grid is locked so rows change only through the list.
        /// </summary>
        void Load_Perticular1()
        {
            datagrid_perticular_1.ItemsSource = perticular_tran_list1.ToList();
            datagrid_perticular_1.CanUserAddRows = false;
            datagrid_perticular_1.CanUserDeleteRows = false;
            datagrid_perticular_1.IsReadOnly = true;
        }

        void Load_Perticular()
        {
            datagrid_perticular.ItemsSource = perticular_tran_list.ToList();
            datagrid_perticular.CanUserAddRows = false;
            datagrid_perticular.CanUserDeleteRows = false;
            datagrid_perticular.IsReadOnly = true;
        }

        /// <summary>
        /// Delete removes the selected row only when it is not being edited, so pressing Delete
        /// inside a cell still edits text.
        /// </summary>
        private void Datagrid_perticular_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var grid = sender as DataGrid;
            if (grid != null && grid.SelectedIndex != -1)
            {
                // The row container can be null when the selected row is virtualized off screen;
                // such a row is not being edited.
                DataGridRow r = (DataGridRow)grid.ItemContainerGenerator.ContainerFromIndex(grid.SelectedIndex);
                if (e.Key == Key.Delete && (r == null || !r.IsEditing))
                {
                    //User is not in edit mode so we can initiate our deleting logic.
                    if (MessageBox.Show("About to delete the current row.\n\nProceed?", "Delete", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                    {
                        // The row is removed by reference: the grid shows a ToList copy holding
                        // the same objects, which a sorted view shows in another order.
                        perticular_tran_list.Remove(grid.SelectedItem as vw_purchase_taxes_tran_tbl);
                        Load_Perticular();
                        // Totals depend on the particulars, so they are recomputed right after the
                        // grid is rebuilt.
                        calculate();
                    }
                }
            }
        }

        /// <summary>
        /// Same delete flow as the first grid, applied to perticular_tran_list1 and its grid.
        /// </summary>
        private void Datagrid_perticular_1_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var grid = sender as DataGrid;
            if (grid != null && grid.SelectedIndex != -1)
            {
                DataGridRow r = (DataGridRow)grid.ItemContainerGenerator.ContainerFromIndex(grid.SelectedIndex);
                if (e.Key == Key.Delete && (r == null || !r.IsEditing))
                {
                    //User is not in edit mode so we can initiate our deleting logic.
                    if (MessageBox.Show("About to delete the current row.\n\nProceed?", "Delete", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                    {
                        // User has clicked the 'YES' button so we can delete...
                        perticular_tran_list1.Remove(grid.SelectedItem as vw_purchase_taxes_tran_tbl);
                        Load_Perticular1();
                        calculate();
                    }
                }
            }
        }
        /// <summary>
        /// Both particulars buttons clear the amount and percent boxes and open the same taxes
        /// panel; they differ only in the value passed to loadTaxes.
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

        /// <summary>
        /// Does nothing until an item rate has been loaded into original_rate; otherwise the item
        /// total is rebuilt with the new VAT setting.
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
        /// Keeps the two account combos on the same index, then shows the ledger balance of the
        /// chosen account.
        /// </summary>
        private void cmb_account_no_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // This handler is detached from cmb_account while its index is copied, so the copy
            // cannot call this method again from that combo.
            cmb_account.SelectionChanged -= cmb_account_no_SelectionChanged;
            cmb_account.SelectedIndex = cmb_account_no.SelectedIndex;
            cmb_account.SelectionChanged += cmb_account_no_SelectionChanged;

            vw_ac_account_master account = cmb_account_no.SelectedValue as vw_ac_account_master;
            if (account != null)
            {
                long ac_id = Convert.ToInt64(account.id);
                balnace(ac_id);
            }
        }

        /// <summary>
        /// A positive balance is shown as money to receive; zero or negative is multiplied by -1,
        /// so -250 shows as "Rs. 250 to be paid". A null balance takes the else branch and prints
        /// an empty amount.
        /// </summary>
        void balnace(long ac_id)
        {
            int dc_type = -1;
            decimal? balance = PropGetSet.GetLedgerBalance(ac_id);
            if (balance > 0)
            {
                lblBalance.Content = string.Format("Rs. {0} to be received", balance);
            }
            else
            {
                lblBalance.Content = string.Format("Rs. {0} to be paid", balance * dc_type);
            }
        }

        /// <summary>
        /// Mirror of the account-number handler, copying the index back the other way with its own
        /// handler detached.
        /// </summary>
        private void cmb_account_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            cmb_account_no.SelectionChanged -= cmb_account_SelectionChanged;
            cmb_account_no.SelectedIndex = cmb_account.SelectedIndex;
            cmb_account_no.SelectionChanged += cmb_account_SelectionChanged;
        }

        /// <summary>
        /// Unchecked, the round-off is forced to "0" and locked, so only manual mode can carry a
        /// custom value.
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
        /// Round-off changes take effect only when Enter is pressed, which reruns calculate().
        /// </summary>
        private void txt_round_off_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                calculate();
            }
        }

        /// <summary>
        /// The popup edits the current additional info; whatever it holds when the modal dialog
        /// closes replaces the stored value.
        /// </summary>
        private void hypAdditionDetail_Click(object sender, RoutedEventArgs e)
        {
            PopupAdditionalInfo info = new PopupAdditionalInfo(wholesales_additional_info);
            info.ShowDialog();
            wholesales_additional_info = info.wholesales;
        }

        /// <summary>
        /// The item popup reports the new item through PropGetSet.Item_master_id; combos are
        /// reloaded so the new item can be selected.
        /// </summary>
        private void hypAddNewItem_Click(object sender, RoutedEventArgs e)
        {
            PopupItemMaster itemMaster = new PopupItemMaster(string.Empty);
            itemMaster.ShowDialog();

            item_master_tbl model = vm.item_master_tbl.FirstOrDefault(i => i.id == PropGetSet.Item_master_id);
            if (model != null)
            { 
                ReloadAllCmbForStock();
                // The Uid is written only if the box at uidboxnumber is the Uid box, then the
                // stock row is filled from that Uid.
                if (txtStock[uidboxnumber].Name == "Uid")
                {
                    txtStock[uidboxnumber].Text = model.Uid;
                }
                fillSingleItemStock(model.Uid);
            }
            // Reset so a later popup that saves nothing is not read as this item again.
            PropGetSet.Item_master_id = 0;
        }

        private void hypAddNewAccount_Click(object sender, RoutedEventArgs e)
        {
            PopupCustomer customer = new PopupCustomer(string.Empty);
            customer.ShowDialog();
            // The account popup reports the saved account through PropGetSet.Account_Id, which is
            // looked up here and then reset to 0.
            vw_ac_account_master model = vm.vw_ac_account_master.FirstOrDefault(r => r.id == PropGetSet.Account_Id);
            if (model != null)
            {
                loadAccountandGodown();
                cmb_account.SelectionChanged -= cmb_account_no_SelectionChanged;
                cmb_account.SelectedValue = model.id;
                cmb_account.SelectionChanged += cmb_account_no_SelectionChanged;
            }
            PropGetSet.Account_Id = 0;
        }

        /// <summary>
        /// A double-click loads the chosen stock line for editing: its id goes to txtitemstockid
        /// and fillSingleDataStock, and Name_1 is parsed as the id passed to OpenStockInfo.
        /// </summary>
        private void grdstockdetail_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                object selectedItem = grdstockdetail.SelectedItem;
                if (selectedItem == null)
                    return;
                string Id = (selectedItem as vw_wholesales_tran).id.ToString();
                if (Id == "")
                    return;
                long Id_ = Convert.ToInt64(Id);
                txtitemstockid.Text = "";
                txtitemstockid.Text = Id_.ToString();
                fillSingleDataStock(Id_);
                long tr_id = Convert.ToInt64((selectedItem as vw_wholesales_tran).Name_1);
                OpenStockInfo(tr_id);
                // The stock list selects its first batch; the line keeps its own batch unless
                // another is picked.
                PropGetSet.stock_Item_master_id = wholesales.FirstOrDefault(r => r.id == Id_)?.stock_tran_id ?? 0;
            }

        }

        /// <summary>
        /// Text typed that matches no account is cleared and focus kept on the combo; choosing OK
        /// sets FromMain to 1 and opens the add-account popup.
        /// </summary>
        private void cmb_account_no_LostFocus(object sender, RoutedEventArgs e)
        {
            if (cmb_account_no.Text != "" && cmb_account_no.SelectedIndex == -1)
            {
                cmb_account_no.Text = ""; cmb_account_no.Focus();
                if (MessageBox.Show("Invalid Account No. Do you want to add account?", "Warning", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    PropGetSet.FromMain = 1;
                    hypAddNewAccount_Click(null, null);
                }
            }
        }

        private void cmb_account_LostFocus(object sender, RoutedEventArgs e)
        {
            if (cmb_account.Text != "" && cmb_account.SelectedIndex == -1)
            {
                cmb_account.Text = ""; cmb_account.Focus();
                if (MessageBox.Show("Invalid Account No. Do you want to add account?", "Warning", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    PropGetSet.FromMain = 1;
                    hypAddNewAccount_Click(null, null);
                }
            }
        }

        /// <summary>
        /// vm is replaced with a new context built from PropGetSet.Server before the modal view
        /// opens, and view() runs only after that dialog closes.
        /// </summary>
        private void btn_view_Click(object sender, RoutedEventArgs e)
        {
            PopupWholeSales_master_view_grid viewGrid = new PopupWholeSales_master_view_grid();
            vm = new KDEDBContext(PropGetSet.Server);
            viewGrid.ShowDialog();
            view();
        }
    }
}
