/*
 * Handles the particulars, account and stock-line parts of a transaction entry screen. Two charge
 * lists each back a read-only grid that is rebound from a fresh ToList copy after every change,
 * and calculate() is then rerun so totals follow. The two account combo boxes are kept on the same
 * index, and picking an account shows its ledger balance. Popups for new accounts, items and
 * additional info hand their result back through PropGetSet fields, which are reset to 0
 * afterwards. A background worker passes the sale's gross amount, number and date with the
 * customer's name and email to vw_email_model.sendsales.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Data.SqlClient;
using GalnoTix;
using System.Data.Entity;
using GalnoTix.model;
using GalnoTix.Popup;
using System.ComponentModel;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCSDCTran.xaml
    /// </summary>
    public partial class UCSDCTran : UserControl
    {
        /// <summary>
        /// Runs on the BackgroundWorker thread; e.Argument is expected to be a Param, and sales is
        /// dynamic, so gross_amount, tr_no and tr_date are resolved at run time.
        /// </summary>
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            Param param = e.Argument as Param;
            dynamic sales = param.sales;
            vw_ac_account_master cust = param.cust;

            // The subject is built as "Invoice No : " plus the number, then " on dated : " plus
            // the date.
            vw_email_model.sendsales(sales.gross_amount, "", cust.Name, cust.Email, "Invoice No : " + sales.tr_no + " on dated : " + sales.tr_date, param.frommain);

            PropGetSet.ReportSave = "";
        }

        /// <summary>
        /// Resets the form for a new entry: text fields are emptied first, then the reference
        /// number and transaction number are filled in again.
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

            // The displayed transaction number is the SDC_tran_no of the first row whose status is
            // 1.
            var v = vm.transaction_number_tbl.FirstOrDefault(r => r.status == 1); ;

            txt_tr_no.Text = Convert.ToString(v.SDC_tran_no);

            cmb_account_no.SelectedIndex = -1;
            // The account is left unselected, but the godown goes back to its first entry rather
            // than to none.
            cmb_godown.SelectedIndex = 0;
            // Each backing list is cleared and its grid unbound, so neither grid keeps showing
            // rows from the previous entry.
            perticular_tran_list.Clear();
            datagrid_perticular.ItemsSource = null;
            perticular_tran_list1.Clear();
            datagrid_perticular_1.ItemsSource = null;

            SDC.Clear();
            vw_SDC.Clear();

        }

        private void txt_amount_KeyDown(object sender, KeyEventArgs e)
        {

        }

        /// <summary>
        /// ItemsSource gets a new list on each call, so calling this again after the backing list
        /// changes is what refreshes the grid; it stays read-only, so rows change only through the
        /// list.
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
        /// Delete removes the selected row only when the row is not being edited and the user
        /// confirms; the dialog defaults to No.
        /// </summary>
        private void Datagrid_perticular_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            DataGrid grid = (sender as DataGrid);
            if (grid != null && grid.SelectedIndex != -1)
            {
                // The container can be null when the selected row is virtualized off screen, in
                // which case the row cannot be in edit mode.
                DataGridRow row = (DataGridRow)grid.ItemContainerGenerator.ContainerFromIndex(grid.SelectedIndex);
                if (e.Key == Key.Delete && (row == null || !row.IsEditing))
                {
                    if (MessageBox.Show("About to delete the current row.\n\nProceed?", "Delete", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                    {
                        // The grid shows a copy holding the same objects as perticular_tran_list,
                        // so the selected item is removed by reference whatever the sort order.
                        perticular_tran_list.Remove(grid.SelectedItem as vw_purchase_taxes_tran_tbl);
                        Load_Perticular();
                        // Totals are recomputed after the removal, so they never include the
                        // deleted row.
                        calculate();
                    }
                }
            }
        }

        /// <summary>
        /// Same delete flow as the first grid, applied to perticular_tran_list1.
        /// </summary>
        private void Datagrid_perticular_1_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            DataGrid grid = (sender as DataGrid);
            if (grid != null && grid.SelectedIndex != -1)
            {
                DataGridRow row = (DataGridRow)grid.ItemContainerGenerator.ContainerFromIndex(grid.SelectedIndex);
                if (e.Key == Key.Delete && (row == null || !row.IsEditing))
                {
                    if (MessageBox.Show("About to delete the current row.\n\nProceed?", "Delete", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                    {
                        perticular_tran_list1.Remove(grid.SelectedItem as vw_purchase_taxes_tran_tbl);
                        Load_Perticular1();
                        calculate();
                    }
                }
            }
        }

        /// <summary>
        /// Both add buttons open the same tax panel; the argument to loadTaxes is 1 here and 2 for
        /// the second list.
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
        /// Recomputes the item total with VAT only once original_rate holds a value; until then the
        /// check has no effect.
        /// </summary>
        private void chkIncludeVat_Checked(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(original_rate)) //cannot continue if it is empty
            {
                return;
            }
            populate_item_total(null);
        }

        /// <summary>
        /// The index is copied to cmb_account while this handler is detached from cmb_account, then
        /// it is reattached.
        /// </summary>
        private void cmb_account_no_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            cmb_account.SelectionChanged -= cmb_account_no_SelectionChanged;
            cmb_account.SelectedIndex = cmb_account_no.SelectedIndex;
            cmb_account.SelectionChanged += cmb_account_no_SelectionChanged;

            vw_ac_account_master ac = cmb_account_no.SelectedValue as vw_ac_account_master;
            if (ac != null)
            {
                long ac_id = Convert.ToInt64(ac.id);
                balnace(ac_id);
            }
        }


        /// <summary>
        /// A positive balance is shown as owed to us; zero, negative or null all fall to the "to be
        /// paid" branch. Example: -250 times the multiplier -1 gives "Rs. 250 to be paid". A null
        /// balance formats as an empty amount.
        /// </summary>
        private void balnace(long ac_id)
        {
            int multiplier = -1; //ie. debit

            decimal? opening_balance = PropGetSet.GetLedgerBalance(ac_id);

            if (opening_balance > 0)
            {
                lblBalance.Content = string.Format("Rs. {0} to be received", opening_balance);
            }
            else
            {
                lblBalance.Content = string.Format("Rs. {0} to be paid", opening_balance * multiplier);
            }
        }

        private void cmb_account_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            cmb_account_no.SelectionChanged -= cmb_account_SelectionChanged;
            cmb_account_no.SelectedIndex = cmb_account.SelectedIndex;
            cmb_account_no.SelectionChanged += cmb_account_SelectionChanged;
        }

        /// <summary>
        /// Reads IsChecked instead of assuming a checked state, so the else branch can serve an
        /// uncheck; round-off is forced to 0 before the box is disabled so a manual value does not
        /// stay behind.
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
        /// Enter in the round-off box is what applies a manual round-off to the totals.
        /// </summary>
        private void txt_round_off_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                calculate();
            }
        }

        /// <summary>
        /// The popup starts from the current additional info, and after it closes its SDC replaces
        /// the stored value.
        /// </summary>
        private void hypAdditionDetail_Click(object sender, RoutedEventArgs e)
        {
            PopupAdditionalInfo pai = new PopupAdditionalInfo(SDC_additional_info);
            pai.ShowDialog();

            SDC_additional_info = pai.SDC;
        }

        /// <summary>
        /// The new item's id comes back through PropGetSet.Item_master_id; if it matches an item,
        /// the stock combos are reloaded and the item is filled into the current stock line.
        /// </summary>
        private void hypAddNewItem_Click(object sender, RoutedEventArgs e)
        {
            PopupItemMaster pim = new PopupItemMaster(string.Empty);
            pim.ShowDialog();

            var v = vm.item_master_tbl.FirstOrDefault(i => i.id == PropGetSet.Item_master_id);
            if (v != null)
            {
                ReloadAllCmbForStock();
                // The Uid is written only when the box at uidboxnumber is the one named Uid.
                if (txtStock[uidboxnumber].Name == "Uid")
                {
                    txtStock[uidboxnumber].Text = v.Uid;
                }
                fillSingleItemStock(v.Uid);
            }
            // Reset so a later lookup does not pick up this item again.
            PropGetSet.Item_master_id = 0;
        }

        /// <summary>
        /// After the customer popup, the new account is found by PropGetSet.Account_Id, the
        /// accounts are reloaded, and it is selected by id in cmb_account.
        /// </summary>
        private void hypAddNewAccount_Click(object sender, RoutedEventArgs e)
        {
            PopupCustomer pc = new PopupCustomer(string.Empty);
            pc.ShowDialog();

            var v = vm.vw_ac_account_master.FirstOrDefault(r => r.id == PropGetSet.Account_Id);
            if (v != null)
            {
                loadAccountandGodown();
                cmb_account.SelectionChanged -= cmb_account_no_SelectionChanged;
                cmb_account.SelectedValue = v.id;
                cmb_account.SelectionChanged += cmb_account_no_SelectionChanged;
            }
            PropGetSet.Account_Id = 0;
        }


        /// <summary>
        /// A double-click loads the selected stock line for editing: its id goes into
        /// txtitemstockid, the line is filled, and Name_1, parsed as a long, is passed to
        /// OpenStockInfo.
        /// </summary>
        private void grdstockdetail_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                var obj = grdstockdetail.SelectedItem;
                if (obj == null)
                {
                    return;
                }
                else
                {
                    string sr = (obj as vw_SDC_tran).id.ToString();
                    if (sr == "")
                    {
                        return;
                    }

                    long v = Convert.ToInt64(sr);

                    txtitemstockid.Text = "";
                    txtitemstockid.Text = v.ToString();
                    fillSingleDataStock(v);

                    long id = Convert.ToInt64((obj as vw_SDC_tran).Name_1);
                    OpenStockInfo(id);
                    // The stock list selects its first batch; the line keeps its own batch unless
                    // another is picked.
                    PropGetSet.stock_Item_master_id = SDC.FirstOrDefault(r => r.id == v)?.stock_tran_id ?? 0;

                }
            }
        }

        /// <summary>
        /// Text that matches no account is cleared and focus returns here; FromMain is set to 1
        /// before the add-account popup is offered.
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
            PopupSDC_master_view_grid p = new PopupSDC_master_view_grid();
            // A new context is created before the popup is shown, so view() reads through this
            // context after the popup closes rather than through entities loaded by the old one.
            vm = new KDEDBContext(PropGetSet.Server);
            p.ShowDialog();
            view();
        }
    }
}
