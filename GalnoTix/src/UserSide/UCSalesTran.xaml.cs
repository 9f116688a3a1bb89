/*
 * Cash sales entry screen logic. Two line-item lists are shown in grids as copied snapshots and
 * edited only through those lists; the Delete key removes a row after confirmation and totals are
 * then recalculated. Two account combos are kept in step by index, and picking an account shows
 * its ledger balance. The item and account popups return their new ids through PropGetSet statics,
 * which are reset to 0 afterwards. A background worker emails the sale summary using only the
 * values passed in its argument.
 */
#region NameSpaces..
using log4net;
using Sendsms;
using Syncfusion.Windows.Controls.Input;
using Syncfusion.Windows.Reports.Viewer;
using System;
using System.Data.Entity;
using System.Dynamic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Xml.Serialization;
using GalnoTix.model;
using GalnoTix.Popup;
using GalnoTix.UserSide;

#endregion
namespace GalnoTix.UserSide
{
    public partial class UCCash_SalesTran : UserControl
    {

        /// <summary>
        /// Runs on a BackgroundWorker thread and uses no controls: the sale, customer and send flag
        /// all come from the Param in e.Argument. The mail body text combines tr_no and tr_date,
        /// and the gross amount is passed separately.
        /// </summary>
        private void worker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            var argu = e.Argument as Param;
            // sales is dynamic, so gross_amount, tr_no and tr_date are looked up at run time, and
            // a missing member throws a RuntimeBinderException here rather than failing at compile
            // time.
            dynamic sales = argu.sales;
            var cust = argu.cust;
            vw_email_model.sendsales(sales.gross_amount, "", cust.Name, cust.Email, "Invoice No : " + sales.tr_no + " on dated : " + sales.tr_date, argu.frommain);
            PropGetSet.ReportSave = "";
        }

        /// <summary>
        /// Resets the form for a new entry: empties the header fields, issues fresh reference and
        /// transaction numbers, and empties both line lists, their grids and the cash sales lists.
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
            // The row with status 1 supplies the next cash sales number, so the next line needs
            // such a row to exist.
            var res = vm.transaction_number_tbl.FirstOrDefault(r => r.status == (long?)1);
            txt_tr_no.Text = Convert.ToString(res.cash_sales_tran_no);
            // The main-type handler is called directly with null sender and args, so it must not
            // depend on either.
            cmbMainType_SelectionChanged(null,null);
            cmb_account_no.SelectedIndex = -1;
            cmb_godown.SelectedIndex = 0;
            perticular_tran_list.Clear();
            datagrid_perticular.ItemsSource = null;
            perticular_tran_list1.Clear();
            datagrid_perticular_1.ItemsSource = null;
            cash_sales.Clear();
            vw_cash_sales.Clear();
        }

        private void txt_amount_KeyDown(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// Binds the grid to a new ToList copy, so changes to perticular_tran_list1 show only after
        /// this is called again; the grid is read-only so every change goes through the list.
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

        /// <summary>
        /// The Delete key removes the selected line from perticular_tran_list after a Yes/No prompt
        /// that defaults to No.
        /// </summary>
        void Datagrid_perticular_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            DataGrid dg = sender as DataGrid;

            if (dg != null && dg.SelectedIndex != -1)
            {
                // The container can be null when the selected row is virtualised out of view; such
                // a row is not being edited.
                DataGridRow dgr = (DataGridRow)(dg.ItemContainerGenerator.ContainerFromIndex(dg.SelectedIndex));


                // A row in edit mode is skipped so that Delete still acts on the text in the cell
                // being edited.
                if (e.Key == Key.Delete && (dgr == null || !dgr.IsEditing))
                {
                    if (MessageBox.Show("About to delete the current row.\n\nProceed?", "Delete",
                                        MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                    {
                        // The grid is bound to a fresh copy of this same list in the same order,
                        // so the selected item's position in that copy is its index in the list.
                        perticular_tran_list.RemoveAt(((System.Collections.IList)dg.ItemsSource).IndexOf(dg.SelectedItem));
                        // The grid is rebound first so that it matches the list, and then
                        // calculate refreshes the totals without the removed line.
                        Load_Perticular();
                        calculate();
                    }
                }
            }
        }


        /// <summary>
        /// Same as the handler for the first grid, but acting on perticular_tran_list1 and its
        /// grid.
        /// </summary>
        void Datagrid_perticular_1_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            DataGrid dg = sender as DataGrid;

            if (dg != null && dg.SelectedIndex != -1)
            {
                DataGridRow dgr = (DataGridRow)(dg.ItemContainerGenerator.ContainerFromIndex(dg.SelectedIndex));


                if (e.Key == Key.Delete && (dgr == null || !dgr.IsEditing))
                {
                    if (MessageBox.Show("About to delete the current row.\n\nProceed?", "Delete",
                                        MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                    {
                        // As in the first grid, the item's index in the bound copy equals its
                        // index in perticular_tran_list1.
                        perticular_tran_list1.RemoveAt(((System.Collections.IList)dg.ItemsSource).IndexOf(dg.SelectedItem));
                        Load_Perticular1();
                        calculate();
                    }
                }
            }
        }


        /// <summary>
        /// Clears the amount and percent boxes, shows the tax panel and loads taxes with 1;
        /// btn_pertcular_1_Click differs only by passing 2.
        /// </summary>
        private void btn_add_perticular_Click(object sender, RoutedEventArgs e)
        {
            txt_amount.Text = "";
            txt_per.Text = "";
            borderTaxes.Visibility = System.Windows.Visibility.Visible;
            loadTaxes(1);
            cmb_perticular.Focus();
        }

        private void btn_pertcular_1_Click(object sender, RoutedEventArgs e)
        {
            txt_amount.Text = "";
            txt_per.Text = "";
            borderTaxes.Visibility = System.Windows.Visibility.Visible;
            loadTaxes(2);
            cmb_perticular.Focus();
        }

        /// <summary>
        /// With no original rate recorded there is no item total to recompute; otherwise
        /// populate_item_total rebuilds it with a null argument.
        /// </summary>
        private void chkIncludeVat_Checked(object sender, RoutedEventArgs e)
        {
            if (String.IsNullOrEmpty(original_rate))
            {
                return;
            }
            populate_item_total(null);
        }
        /// <summary>
        /// Copies the selection by index to cmb_account, so both combos must list the same accounts
        /// in the same order. The handler is detached from cmb_account around the assignment so
        /// that the assignment does not invoke it.
        /// </summary>
        private void cmb_account_no_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            {
                cmb_account.SelectionChanged -= cmb_account_no_SelectionChanged;
                cmb_account.SelectedIndex = cmb_account_no.SelectedIndex;
                cmb_account.SelectionChanged += cmb_account_no_SelectionChanged;
                {
                    // The balance is refreshed only when the selected value is a
                    // vw_ac_account_master row.
                    var dd = cmb_account_no.SelectedValue as vw_ac_account_master;
                    if (dd != null)
                    {
                        long id = Convert.ToInt64(dd.id);
                        balnace(id);
                    }
                }
            }
        }

        /// <summary>
        /// A positive ledger balance is shown as money to be received; zero or negative is shown as
        /// to be paid, with the sign flipped by flg. For example 1200 gives "Rs. 1200 to be
        /// received", -250 gives "Rs. 250 to be paid" and 0 gives "Rs. 0 to be paid".
        /// </summary>
        private void balnace(long ac_id)
        {
            int flg = -1;
            decimal? test = PropGetSet.GetLedgerBalance(ac_id);
            if (test>0)
            {
                lblBalance.Content = string.Format("Rs. {0} to be received", test);
            }
            else
            {
                lblBalance.Content = string.Format("Rs. {0} to be paid", test*flg);
            }
        }

        private void cmb_account_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            {
                cmb_account_no.SelectionChanged -= cmb_account_SelectionChanged;
                cmb_account_no.SelectedIndex = cmb_account.SelectedIndex;
                cmb_account_no.SelectionChanged += cmb_account_SelectionChanged;
            }
        }


        /// <summary>
        /// Checked enables manual round-off entry; any other state resets it to "0" and locks the
        /// box.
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
        /// Enter in the round-off box recalculates the totals with the new value.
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
            // The popup is given the current additional info, and the field is replaced by
            // whatever the popup holds when it closes.
            PopupAdditionalInfo pop = new PopupAdditionalInfo(cash_sales_additional_info);
            pop.ShowDialog();
            cash_sales_additional_info = pop.cash_sales;
        }

        private void hypAddNewItem_Click(object sender, RoutedEventArgs e)
        {
            PopupItemMaster pop = new PopupItemMaster(string.Empty);
            pop.ShowDialog();
            // The popup reports the saved item through PropGetSet.Item_master_id; no matching item
            // means nothing is reloaded.
            var query = vm.item_master_tbl.FirstOrDefault(i => i.id == PropGetSet.Item_master_id);
            if (query != null)
            {
                ReloadAllCmbForStock();
                // The new item's Uid is written only when the active stock box is the one named
                // "Uid".
                if (txtStock[uidboxnumber].Name == "Uid")
                {
                    txtStock[uidboxnumber].Text = query.Uid;
                } 
                fillSingleItemStock(query.Uid);
                OpenStockInfo(PropGetSet.Item_master_id);
            }
            // Resets the shared id to 0 so a later call does not pick up this item again.
            PropGetSet.Item_master_id = 0;

        }

        private void hypAddNewAccount_Click(object sender, RoutedEventArgs e)
        {
            PopupCustomer pop = new PopupCustomer(string.Empty);
            pop.ShowDialog();
            // The account popup returns its id through PropGetSet.Account_Id, which is reset to 0
            // afterwards.
            var query = vm.vw_ac_account_master.FirstOrDefault(r => r.id == PropGetSet.Account_Id);
            if (query != null)
            {
                loadAccountandGodown();
                // The combos are reloaded first so that the new account is present before it is
                // selected.
                cmb_account.SelectionChanged -= cmb_account_no_SelectionChanged;
                cmb_account.SelectedValue = query.id;
                cmb_account.SelectionChanged += cmb_account_no_SelectionChanged;
            }
            PropGetSet.Account_Id = 0;

        }

        private void grdstockdetail_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            
            // Only a double click loads a stock line for editing.
            if (e.ClickCount == 2)
            {
                object ss = grdstockdetail.SelectedItem;
                if (ss == null)
                {
                    return;
                }
                var stockId = (ss as vw_cash_sales_tran).id.ToString();
                if (stockId == "")
                {
                    return;
                }

                long s_id = Convert.ToInt64(stockId);

                txtitemstockid.Text = "";
                txtitemstockid.Text = s_id.ToString();
                fillSingleDataStock(s_id);
                // Name_1 of the row holds the item master id and is converted to a long here.
                long item_ID = Convert.ToInt64((ss as vw_cash_sales_tran).Name_1);
                OpenStockInfo(item_ID);
                // The stock list selects its first batch; the line keeps its own batch unless
                // another is picked.
                PropGetSet.stock_Item_master_id = cash_sales.FirstOrDefault(r => r.id == s_id)?.stock_tran_id ?? 0;
            }

        }

        private void cmb_account_no_LostFocus(object sender, RoutedEventArgs e)
        {
            // Typed text that matches no account is cleared and focus is returned. If the user
            // chooses OK, FromMain is set to 1 before the add-account popup opens.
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
            PopupCash_Sales_master_view_grid pop = new PopupCash_Sales_master_view_grid();
            // A new context is created on PropGetSet.Server before the popup opens, so later
            // queries through vm do not reuse entities cached by the old one.
            vm = new KDEDBContext(PropGetSet.Server);
            pop.ShowDialog();

            view();
        }
    }
}
