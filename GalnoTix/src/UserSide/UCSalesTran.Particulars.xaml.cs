/*
 * Partial code-behind for the sales transaction control. It covers the two particulars grids, the
 * paired account combo boxes, the popups for adding items and accounts, and background sending of
 * the sales e-mail. Each particulars grid shows a copy of its backing list, so every change to a
 * list must be followed by its Load method to show it and by calculate to refresh totals. Popups
 * hand results back through static PropGetSet fields, and the handlers reset those fields to zero
 * after reading them.
 */
using GalnoTix;
using GalnoTix.model;
using GalnoTix.Popup;
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Data.Entity;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCSalesTran.xaml
    /// </summary>
    public partial class UCSalesTran : UserControl
    {
        /// <summary>
        /// Runs as the BackgroundWorker's DoWork handler, off the UI thread, so it reads everything
        /// from the Param argument rather than from controls. The sales object is dynamic, so
        /// gross_amount, tr_no and tr_date are resolved at run time.
        /// </summary>
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
           
            Param para = e.Argument as Param;
            dynamic sales = para.sales;
            vw_ac_account_master cust = para.cust;

            // The text passed after the customer's e-mail combines the invoice number and date,
            // e.g. "Invoice No : 12 on dated : " followed by the date.
            vw_email_model.sendsales(sales.gross_amount, 
                "", cust.Name, cust.Email, "Invoice No : " + sales.tr_no + " on dated : " + sales.tr_date, para.frommain);

            PropGetSet.ReportSave = "";
        }
        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {

        }

        /// <summary>
        /// Returns the form to a blank entry state. It resets every input, takes a fresh reference
        /// number from getMax and a transaction number from the transaction number table, and
        /// clears both particulars lists and the sales collections.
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
            // Uses the first row whose status is 1 as the source of the next sales transaction
            // number.
            var valFirst = vm.transaction_number_tbl.Where(r => r.status == 1).FirstOrDefault();

            txt_tr_no.Text = Convert.ToString(valFirst.sales_tran_no);
            // Called with null arguments to rerun the type-dependent setup for the reset form.
            cmbMainType_SelectionChanged(null, null);
            cmb_account_no.SelectedIndex = -1;
            cmb_godown.SelectedIndex = 0;
            perticular_tran_list.Clear();
            // The grid is unbound rather than left on its old copy, which would still show the
            // cleared rows.
            datagrid_perticular.ItemsSource = null;

            perticular_tran_list1.Clear();
            datagrid_perticular_1.ItemsSource = null;

            sales.Clear();
            vw_sales.Clear();
        }

        private void txt_amount_KeyDown(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// Binds a ToList snapshot, so later changes to perticular_tran_list1 show only after this
        /// runs again. The grid is read-only, so rows change only through the list.
        /// </summary>
        private void Load_Perticular1()
        {
            datagrid_perticular_1.ItemsSource = perticular_tran_list1.ToList();
            datagrid_perticular_1.CanUserAddRows = false;
            datagrid_perticular_1.CanUserDeleteRows = false;
            datagrid_perticular_1.IsReadOnly = true;
        }
        /// <summary>
        /// Same snapshot binding as Load_Perticular1, for perticular_tran_list and its grid.
        /// </summary>
        private void Load_Perticular()
        {
            datagrid_perticular.ItemsSource = perticular_tran_list.ToList();
            datagrid_perticular.CanUserAddRows = false;
            datagrid_perticular.CanUserDeleteRows = false;
            datagrid_perticular.IsReadOnly = true;
        }

        private void Datagrid_perticular_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var dataGrid = sender as DataGrid;
            if (dataGrid != null && dataGrid.SelectedIndex != -1)
            {
                var rowContainer = dataGrid.ItemContainerGenerator
                    .ContainerFromIndex(dataGrid.SelectedIndex) as DataGridRow;
                // rowContainer can be null when the selected row has no generated container, for
                // example a virtualized row scrolled out of view; such a row is not being edited.
                if (e.Key == Key.Delete && (rowContainer == null || !rowContainer.IsEditing))
                {
                    //Warn for deleting the current row
                    if (System.Windows.MessageBox.Show("About to delete the current row.\n\nProceed?", "Delete",
                            MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                    {
                        // The grid's source is a ToList() copy of perticular_tran_list, so the
                        // selected item's position in that copy is its index in the backing list.
                        // Load_Perticular then rebinds a fresh copy, and calculate recomputes
                        // totals without the removed line.
                        perticular_tran_list.RemoveAt(((System.Collections.IList)dataGrid.ItemsSource).IndexOf(dataGrid.SelectedItem));
                        Load_Perticular();
                        calculate();
                    }
                }
            }
        }
        /// <summary>
        /// Mirror of Datagrid_perticular_PreviewKeyDown for the second grid. It relies on the same
        /// fact: the grid shows a copy of perticular_tran_list1 in the same order, so the index
        /// found in ItemsSource is valid for RemoveAt.
        /// </summary>
        private void Datagrid_perticular_1_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var dataGrid = sender as DataGrid;
            if (dataGrid != null && dataGrid.SelectedIndex != -1)
            {
                var rowContainer = dataGrid.ItemContainerGenerator
                    .ContainerFromIndex(dataGrid.SelectedIndex) as DataGridRow;
                if (e.Key == Key.Delete && (rowContainer == null || !rowContainer.IsEditing))
                {
                    //Warn for deleting the current row
                    if (System.Windows.MessageBox.Show("About to delete the current row.\n\nProceed?", "Delete",
                            MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                    {
                        perticular_tran_list1.RemoveAt(((System.Collections.IList)dataGrid.ItemsSource).IndexOf(dataGrid.SelectedItem));
                        Load_Perticular1();
                        calculate();
                    }
                }
            }
        }
        /// <summary>
        /// Opens the taxes panel with the amount and percent boxes cleared. The only difference
        /// from btn_pertcular_1_Click is the argument 1 passed to loadTaxes.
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
            // Until original_rate holds a value there is no rate to recompute from, so toggling
            // the box does nothing.
            if (string.IsNullOrEmpty(original_rate))
                return;

            populate_item_total(null);
        }

        /// <summary>
        /// Keeps cmb_account on the same index as cmb_account_no. A handler is detached during the
        /// assignment so the two boxes do not keep re-triggering each other. The chosen account's
        /// ledger balance is then shown.
        /// </summary>
        private void cmb_account_no_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            cmb_account.SelectionChanged -= cmb_account_no_SelectionChanged;
            cmb_account.SelectedIndex = cmb_account_no.SelectedIndex;
            cmb_account.SelectionChanged += cmb_account_no_SelectionChanged;

            var ac = cmb_account_no.SelectedValue as vw_ac_account_master;
            if (ac != null)
            {
                var ac_id = Convert.ToInt64(ac.id);
                balnace(ac_id);
            }
        }
        /// <summary>
        /// Shows a positive balance as an amount to be received. Anything else is multiplied by -1
        /// and shown as an amount to be paid, e.g. -250 becomes "Rs. 250 to be paid" and 0 becomes
        /// "Rs. 0 to be paid".
        /// </summary>
        void balnace(long ac_id)
        {
            int type = -1;
            var val = PropGetSet.GetLedgerBalance(ac_id);
            if (val > 0)
            {
                lblBalance.Content = string.Format("Rs. {0} to be received", val);
            }
            else
            {
                lblBalance.Content = string.Format("Rs. {0} to be paid", val * type);
            }

        }

        /// <summary>
        /// Reverse of the sync above: copies cmb_account's index into cmb_account_no with this
        /// handler detached while it does so.
        /// </summary>
        private void cmb_account_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            cmb_account_no.SelectionChanged -= cmb_account_SelectionChanged;
            cmb_account_no.SelectedIndex = cmb_account.SelectedIndex;
            cmb_account_no.SelectionChanged += cmb_account_SelectionChanged;
        }

        private void chk_manual_Checked(object sender, RoutedEventArgs e)
        {
            // Checks IsChecked itself, so one handler serves both checking and unchecking.
            // Unchecking puts the round-off back to "0" so a manual value is not carried on.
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

        private void txt_round_off_KeyDown(object sender, KeyEventArgs e)
        {
            // The round-off value is applied to the totals only when Enter is pressed.
            if (e.Key == Key.Return)
            {
                calculate();
            }
        }

        private void hypAdditionDetail_Click(object sender, RoutedEventArgs e)
        {
            // The popup is modal. After it closes, its sales property replaces
            // sales_additional_info whether or not the user changed anything.
            PopupAdditionalInfo PopupAdditionalInfo = new PopupAdditionalInfo(sales_additional_info);
            PopupAdditionalInfo.ShowDialog();
            sales_additional_info = PopupAdditionalInfo.sales;
        }

        private void hypAddNewItem_Click(object sender, RoutedEventArgs e)
        {
            // PopupItemMaster reports the item it saved through PropGetSet.Item_master_id. The id
            // is cleared afterwards so a later call does not pick up a stale item.
            PopupItemMaster PopupItemMaster = new PopupItemMaster(string.Empty);
            PopupItemMaster.ShowDialog();

            item_master_tbl item_result = vm.item_master_tbl.Where(i => i.id == PropGetSet.Item_master_id).FirstOrDefault();
            if (item_result != null)
            {
                ReloadAllCmbForStock();
                // The Uid is written only when the stock box at uidboxnumber is the one named
                // "Uid".
                if (txtStock[uidboxnumber].Name == "Uid")
                {
                    txtStock[uidboxnumber].Text = item_result.Uid;
                }
                fillSingleItemStock(item_result.Uid);
                OpenStockInfo(PropGetSet.Item_master_id);

            }
            PropGetSet.Item_master_id = 0;
        }

        private void hypAddNewAccount_Click(object sender, RoutedEventArgs e)
        {
            // The new account's id comes back in PropGetSet.Account_Id. The lists are reloaded
            // before selecting it so the new account is present, and the id is reset afterwards.
            PopupCustomer PopupCustomer = new PopupCustomer(string.Empty);
            PopupCustomer.ShowDialog();
            vw_ac_account_master result = vm.vw_ac_account_master.Where(r => r.id == PropGetSet.Account_Id).FirstOrDefault();

            if (result != null)
            {
                loadAccountandGodown();
                cmb_account.SelectionChanged -= cmb_account_no_SelectionChanged;
                cmb_account.SelectedValue = result.id;
                cmb_account.SelectionChanged += cmb_account_no_SelectionChanged;
            }
            PropGetSet.Account_Id = 0;
        }

        private void grdstockdetail_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Only a double click loads the clicked sales line back into the stock entry fields
            // for editing.
            if (e.ClickCount == 2)
            {
                object item = grdstockdetail.SelectedItem;
                if (item == null)
                    return;

                string id = (item as vw_sales_tran).id.ToString();
                if (id == "")
                    return;

                long i_id = Convert.ToInt64(id);
                txtitemstockid.Text = "";
                txtitemstockid.Text = i_id.ToString();
                fillSingleDataStock(i_id);
                // The row's Name_1 value is converted to the item id whose stock information is
                // opened.
                var item_id = Convert.ToInt64((item as vw_sales_tran).Name_1);
                OpenStockInfo(item_id);
                // The stock list selects its first batch; the line keeps its own batch unless
                // another is picked.
                PropGetSet.stock_Item_master_id = sales.FirstOrDefault(r => r.id == i_id)?.stock_tran_id ?? 0;
            }
        }

        private void cmb_account_no_LostFocus(object sender, RoutedEventArgs e)
        {
            // Text that matches no entry is cleared and focus is kept on the box. Setting
            // PropGetSet.FromMain to 1 before the popup opens lets the user add the account
            // instead.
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
            // Same check as cmb_account_no_LostFocus, for the name combo box.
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
            // Any exception from the popup or from view is shown with its message and stack trace
            // instead of being thrown further.
            try
            {
                PopupSales_master_view_grid popupDialog = new PopupSales_master_view_grid();
                // The context is replaced before the dialog runs, so view afterwards queries
                // through a new context instead of one holding entities loaded earlier.
                vm = new KDEDBContext(PropGetSet.Server);
                popupDialog.ShowDialog();
                view();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + " " + ex.StackTrace);
            }
        }
    }
}
