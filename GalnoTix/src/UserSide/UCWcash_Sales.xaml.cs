/*
 * Code-behind for a WPF user control that builds, edits and clears a cash sales entry. Line items
 * and two lists of particulars live in fields; each particulars grid is bound to a copy of its
 * list, so every change to a list is followed by a rebind and, where totals change, by
 * calculate(). Popups for new items, accounts and extra details pass their results back either
 * through static PropGetSet properties, which are reset to 0 after reading, or through a property
 * on the popup itself. A background worker sends the sales email without touching any controls.
 */
using GalnoTix.Popup;
using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using GalnoTix.model;
using Microsoft.Win32;
using System.Xaml;
using System.Windows;
using System.Data.Entity;
using System.ComponentModel;
using Sendsms;

namespace GalnoTix.UserSide
{
    public partial class UCWCash_SalesTran : UserControl
    {
        /// <summary>
        /// Runs on the worker thread and expects e.Argument to be a Param. Any other argument makes
        /// p null and fails on the next line. Because sales is dynamic, gross_amount, tr_no and
        /// tr_date are resolved only at run time, so a missing member throws here rather than at
        /// compile time.
        /// </summary>
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            Param p = e.Argument as Param;
            dynamic data = p.sales;
            vw_ac_account_master cust = p.cust;
            // The subject is built from the sale, for example "Invoice No : 15 on dated : "
            // followed by tr_date as formatted by ToString.
            vw_email_model.sendsales(data.gross_amount, "", cust.Name, cust.Email, "Invoice No : " + data.tr_no + " on dated : " + data.tr_date, p.frommain);
            // ReportSave is emptied only after the email call returns.
            PropGetSet.ReportSave = "";
        }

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
            txt_dc_date.Text="";
            // Expects at least one row with status 1. The next transaction number is taken from
            // the first such row; if there is none, result is null and the next line throws.
            var result = vm.transaction_number_tbl.Where(r => r.status == 1).FirstOrDefault();
            txt_tr_no.Text = Convert.ToString(result.wcash_sales_tran_no);
            // Calls the main type handler directly with null sender and args, so that handler must
            // not use either of them.
            cmbMainType_SelectionChanged(null, null);
            cmb_account_no.SelectedIndex = -1;
            cmb_godown.SelectedIndex = 0;
            // Both lists and both grid sources are cleared, so no snapshot of the previous entry
            // stays on screen.
            perticular_tran_list.Clear();
            datagrid_perticular.ItemsSource = null;
            perticular_tran_list1.Clear();
            datagrid_perticular_1.ItemsSource = null;
            wcash_sales.Clear();
            vw_wcash_sales.Clear();
        }

        private void txt_amount_KeyDown(object sender, KeyEventArgs e)
        {
        }

        private void Load_Perticular()
        {
            // ToList gives the grid a copy of the list. Later changes to the list stay hidden
            // until this method runs again.
            datagrid_perticular.ItemsSource = perticular_tran_list.ToList();
            datagrid_perticular.CanUserAddRows = false;
            datagrid_perticular.CanUserDeleteRows = false;
            datagrid_perticular.IsReadOnly = true;
        }
        private void Load_Perticular1()
        {
            datagrid_perticular_1.ItemsSource = perticular_tran_list1.ToList();
            datagrid_perticular_1.CanUserAddRows = false;
            datagrid_perticular_1.CanUserDeleteRows = false;
            datagrid_perticular_1.IsReadOnly = true;
        }
        private void Datagrid_perticular_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            DataGrid dg = sender as DataGrid;
            if (dg != null && dg.SelectedIndex != -1)
            {
                // ContainerFromIndex returns null for a row that has not been generated, for
                // example one scrolled out of view. Such a row is treated as not being edited, so
                // Delete still applies to it.
                DataGridRow row = (DataGridRow)dg.ItemContainerGenerator.ContainerFromIndex(dg.SelectedIndex);
                if (e.Key == Key.Delete && (row == null || !row.IsEditing))
                {
                    // The default button is No, so pressing Enter on the prompt keeps the row.
                    if (MessageBox.Show("About to delete the current row.\n\nProceed?", "Delete", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                    {
                        // The selected row is removed by reference. The grid shows a snapshot of
                        // this list holding the same objects, which a sorted view shows in another
                        // order.
                        perticular_tran_list.Remove(dg.SelectedItem as vw_purchase_taxes_tran_tbl);
                        Load_Perticular();
                        calculate();
                    }
                }
            }
        }
        private void Datagrid_perticular_1_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            DataGrid dg = sender as DataGrid;
            if (dg != null && dg.SelectedIndex != -1)
            {
                DataGridRow row = (DataGridRow)dg.ItemContainerGenerator.ContainerFromIndex(dg.SelectedIndex);
                if (e.Key == Key.Delete && (row == null || !row.IsEditing))
                {
                    if (MessageBox.Show("About to delete the current row.\n\nProceed?", "Delete", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                    {
                        // Same removal by reference as the first grid, against
                        // perticular_tran_list1.
                        perticular_tran_list1.Remove(dg.SelectedItem as vw_purchase_taxes_tran_tbl);
                        Load_Perticular1();
                        calculate();
                    }
                }
            }
        }
        /// <summary>
        /// The two add buttons differ only in the value passed to loadTaxes, 1 here and 2 in the
        /// other button.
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
            // With no original rate stored there is nothing to recompute, so the item total is
            // left unchanged.
            if (String.IsNullOrEmpty(original_rate))
            {
                return;
            }
           populate_item_total(null);
        }
        private void cmb_account_no_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // This handler is detached from cmb_account while its index is set, so that change
            // cannot run this method again. The two combos are matched by index, so they must list
            // accounts in the same order.
            cmb_account.SelectionChanged -= cmb_account_no_SelectionChanged;
            cmb_account.SelectedIndex = cmb_account_no.SelectedIndex;
            cmb_account.SelectionChanged += cmb_account_no_SelectionChanged;
            var item = cmb_account_no.SelectedValue as vw_ac_account_master;
            if (item != null)
            {
                Int64 id = Convert.ToInt64(item.id);
                balnace(id);
            }
        }

        /// <summary>
        /// A positive balance is shown as is. Any other value is multiplied by -1, so -250 becomes
        /// "Rs. 250 to be paid" and 0 becomes "Rs. 0 to be paid". A null balance gives "Rs.  to be
        /// paid", because the formatted null is empty.
        /// </summary>
        private void balnace(Int64 ac_id)
        {

            int plus_or_minus = -1;
            decimal? rec = PropGetSet.GetLedgerBalance(ac_id);
            if (rec > 0)
            {
                lblBalance.Content = String.Format("Rs. {0} to be received", rec);
            }
            else
            {
                lblBalance.Content = String.Format("Rs. {0} to be paid", rec * plus_or_minus);
            }
        }
        /// <summary>
        /// Mirrors the account selection into the account number combo by index. No balance is
        /// shown from this side.
        /// </summary>
        private void cmb_account_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            cmb_account_no.SelectionChanged -= cmb_account_SelectionChanged;
            cmb_account_no.SelectedIndex = cmb_account.SelectedIndex;
            cmb_account_no.SelectionChanged += cmb_account_SelectionChanged;
        }

        private void chk_manual_Checked(object sender, RoutedEventArgs e)
        {
            // The method reads IsChecked rather than assuming the box is checked, so the same
            // method can also handle unchecking. Unchecking puts the round-off back to "0" and
            // locks it.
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
            if (e.Key == Key.Return)
            {
                // Totals are recomputed only on Enter, so a round-off typed without Enter does not
                // count until calculate() runs again.
                calculate();
            }
        }

        private void hypAdditionDetail_Click(object sender, RoutedEventArgs e)
        {
            // The popup gets the current additional info, and whatever its wcash_sales holds after
            // it closes replaces the field, however the dialog was closed.
            model.PopupAdditionalInfo popupAdditionalInfo = new model.PopupAdditionalInfo(wcash_sales_additional_info);
            popupAdditionalInfo.ShowDialog();
            wcash_sales_additional_info = popupAdditionalInfo.wcash_sales;
        }

        private void hypAddNewItem_Click(object sender, RoutedEventArgs e)
        {
            PopupItemMaster popupItemMaster = new PopupItemMaster(String.Empty);
            popupItemMaster.ShowDialog();
            // The item saved in the popup comes back through PropGetSet.Item_master_id. If no item
            // matches that id, nothing is reloaded.
            var itemMaster = vm.item_master_tbl.Where(i => i.id == PropGetSet.Item_master_id).FirstOrDefault();
            if (itemMaster != null)
            {
                ReloadAllCmbForStock();

                // The new item's Uid is written only when the stock box at uidboxnumber is the one
                // named "Uid". fillSingleItemStock runs in either case.
                if (txtStock[uidboxnumber].Name == "Uid")
                {
                    txtStock[uidboxnumber].Text = itemMaster.Uid;
                }
                fillSingleItemStock(itemMaster.Uid);
            }
            // The id is reset so a later lookup cannot pick up this item again.
            PropGetSet.Item_master_id = 0;
        }

        private void hypAddNewAccount_Click(object sender, RoutedEventArgs e)
        {
            PopupCustomer popupCustomer = new PopupCustomer(String.Empty);
            popupCustomer.ShowDialog();
            // The popup reports the saved account through PropGetSet.Account_Id, which is cleared
            // at the end whether or not an account was found.
            var account = vm.vw_ac_account_master.Where(r => r.id == PropGetSet.Account_Id).FirstOrDefault();
            if (account != null)
            {
                loadAccountandGodown();
                // The account is selected with cmb_account_no_SelectionChanged detached from
                // cmb_account, so that handler does not run for this selection.
                cmb_account.SelectionChanged -= cmb_account_no_SelectionChanged;
                cmb_account.SelectedValue = account.id;
                cmb_account.SelectionChanged += cmb_account_no_SelectionChanged;
            }
            PropGetSet.Account_Id = 0;
        }

        private void grdstockdetail_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Only a double click loads a line. The selected row's id is loaded into the edit
            // fields, and its Name_1 is read as the item id for the stock info.
            if (e.ClickCount == 2)
            {
                object item = grdstockdetail.SelectedItem;
                if (item == null) return;
                string id = (item as vw_wcash_sales_tran).id.ToString();
                if (id == "") return;
                Int64 Id = Convert.ToInt64(id);
                txtitemstockid.Text = "";
                txtitemstockid.Text = Id.ToString();
                this.fillSingleDataStock(Id);
                Int64 itemId = Convert.ToInt64((item as vw_wcash_sales_tran).Name_1);
                OpenStockInfo(itemId);
                // The stock list selects its first batch; the line keeps its own batch unless
                // another is picked.
                PropGetSet.stock_Item_master_id = wcash_sales.FirstOrDefault(r => r.id == Id)?.stock_tran_id ?? 0;
            }
        }

        private void cmb_account_no_LostFocus(object sender, RoutedEventArgs e)
        {
            // Text that matches no account is treated as invalid. It is cleared and focus returns
            // to the box before the user is offered the new account popup.
            if (cmb_account_no.Text != "" && cmb_account_no.SelectedIndex == -1)
            {
                cmb_account_no.Text = "";
                cmb_account_no.Focus();
                if (MessageBox.Show("Invalid Account No. Do you want to add account?", "Warning", System.Windows.MessageBoxButton.OKCancel) == System.Windows.MessageBoxResult.OK)
                {
                    // FromMain is set to 1 before the popup opens.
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
                if (MessageBox.Show("Invalid Account No. Do you want to add account?", "Warning", System.Windows.MessageBoxButton.OKCancel) == System.Windows.MessageBoxResult.OK)
                {
                    PropGetSet.FromMain = 1;
                    hypAddNewAccount_Click(null, null);
                }
            }
        }
        private void btn_view_Click(object sender, RoutedEventArgs e)
        {
            PopupWCash_Sales_master_view_grid popup = new PopupWCash_Sales_master_view_grid();
            // vm is replaced with a new KDEDBContext on PropGetSet.Server before the view popup
            // opens, so view() reads through the new instance after the popup closes.
            vm = new KDEDBContext(PropGetSet.Server);
            popup.ShowDialog();
            view();
        }
    }
}
