/*
 * Handles the particular rows, account selection and keyboard shortcuts for the UCSQCTran entry
 * form. There are two lists of particular rows, perticular_tran_list and perticular_tran_list1.
 * Both are edited through one shared tax panel, and each change rebinds the list's grid and reruns
 * calculate(). view() loads a saved record, picked through PropGetSet.SQC_tran_main_id, into the
 * header fields, the stock lists and both particular lists, while clearMasterPage resets them for
 * a new entry. Popups hand their results back through PropGetSet fields, which are reset to 0
 * after being read.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Syncfusion.Windows.Tools.Controls;
using GalnoTix.model;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCSQCTran.xaml
    /// </summary>
    public partial class UCSQCTran : UserControl
    {
        /// <summary>
        /// Resets the header fields, both particular lists and grids, and the SQC and vw_SQC lists
        /// so a new entry can start. Needs at least one transaction_number_tbl row with status 1,
        /// because its SQC_tran_no is read without a null check.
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
            // txt_ref_no was blanked a few lines above and is now refilled from getMax().
            txt_ref_no.Text = getMax();
            var transaction_number = vm.transaction_number_tbl.FirstOrDefault(r => r.status == 1 );
            txt_tr_no.Text = Convert.ToString(transaction_number.SQC_tran_no);
            cmb_account_no.SelectedIndex = -1;
            // The godown goes back to the first entry rather than to no selection, unlike the
            // account combo above.
            cmb_godown.SelectedIndex = 0;
            perticular_tran_list.Clear();
            datagrid_perticular.ItemsSource = null;
            perticular_tran_list1.Clear();
            datagrid_perticular_1.ItemsSource = null;
            SQC.Clear();
            vw_SQC.Clear();

        }

        private void txt_amount_KeyDown(object sender, KeyEventArgs e)
        {

        }

        /// <summary>
        /// Binds the second list as a ToList snapshot, so later changes to perticular_tran_list1
        /// only appear after another call. The grid is read-only, so rows change only through the
        /// tax panel or the Delete key handler.
        /// </summary>
        void Load_Perticular1()
        {

            datagrid_perticular_1.ItemsSource = perticular_tran_list1.ToList();
            datagrid_perticular_1.CanUserAddRows = false;
            datagrid_perticular_1.CanUserDeleteRows = false;
            datagrid_perticular_1.IsReadOnly = true;
        }

        /// <summary>
        /// Same as Load_Perticular1 but for the first list: the grid shows a copy and must be
        /// reloaded after every change to perticular_tran_list.
        /// </summary>
        void Load_Perticular()
        {

            datagrid_perticular.ItemsSource = perticular_tran_list.ToList();
            datagrid_perticular.CanUserAddRows = false;
            datagrid_perticular.CanUserDeleteRows = false;
            datagrid_perticular.IsReadOnly = true;

        }

        private void Datagrid_perticular_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Handles Delete on the first particular grid. Nothing happens unless a row is
            // selected.
            DataGrid grid = sender as DataGrid;
            if (grid != null && grid.SelectedIndex != -1)
            {
                DataGridRow r = (DataGridRow)grid.ItemContainerGenerator.ContainerFromIndex(grid.SelectedIndex);
                // Delete is ignored while the row is in edit mode, so pressing Delete inside a
                // cell edits the text instead of removing the row. A row with no generated
                // container is treated as not editing.
                if (e.Key == Key.Delete && (r == null || !r.IsEditing))
                {
                    // The dialog defaults to No, so pressing Enter on it keeps the row.
                    MessageBoxResult result = MessageBox.Show("About to delete the current row.\n\nProceed?", "Delete",
                                                              MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
                    if (result == MessageBoxResult.Yes)
                    {
                        // The selected row is removed by reference. ItemsSource is a copy of the
                        // list holding the same objects, which a sorted view shows in another
                        // order.
                        perticular_tran_list.Remove(grid.SelectedItem as model.vw_purchase_taxes_tran_tbl);
                        // Rebinding shows the shortened list, and calculate() then recomputes the
                        // totals without the removed charge.
                        Load_Perticular();
                        calculate();
                    }
                }

            }
        }

        private void Datagrid_perticular_1_PreviewKeyDown(object sender, KeyEventArgs e)
        {

            // Mirrors Datagrid_perticular_PreviewKeyDown for the second grid: a confirmed Delete
            // removes the row from perticular_tran_list1, rebinds and recalculates.
            DataGrid grid = sender as DataGrid;
            if (grid != null && grid.SelectedIndex != -1)
            {
                DataGridRow r = (DataGridRow)grid.ItemContainerGenerator.ContainerFromIndex(grid.SelectedIndex);
                if (e.Key == Key.Delete && (r == null || !r.IsEditing))
                {
                    MessageBoxResult result = MessageBox.Show("About to delete the current row.\n\nProceed?", "Delete",
                                                              MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
                    if (result == MessageBoxResult.Yes)
                    {
                        perticular_tran_list1.Remove(grid.SelectedItem as model.vw_purchase_taxes_tran_tbl);
                        Load_Perticular1();
                        calculate();
                    }
                }
            }
        }

        private void btn_add_perticular_Click(object sender, RoutedEventArgs e)
        {
            // Opens the tax panel with cleared amount and percent fields. The argument given to
            // loadTaxes is the only difference from btn_pertcular_1_Click.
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
            // The item total is recomputed only once original_rate holds a value. Before any item
            // rate is loaded, toggling the box does nothing.
            if (string.IsNullOrEmpty(original_rate))
            {
                return;
            }
            populate_item_total(null);
        }

        private void cmb_account_no_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Copies the account number combo's index into cmb_account, so both combos must list
            // the accounts in the same order to show the same account.
            cmb_account.SelectionChanged -= new SelectionChangedEventHandler(cmb_account_no_SelectionChanged);
            cmb_account.SelectedIndex = cmb_account_no.SelectedIndex;
            cmb_account.SelectionChanged += new SelectionChangedEventHandler(cmb_account_no_SelectionChanged);
            // The ledger balance is shown only when the selection is a vw_ac_account_master.
            // Clearing the selection leaves the previous balance label in place.
            var customer = cmb_account_no.SelectedValue as vw_ac_account_master;
            if (customer != null)
            {
                long id = Convert.ToInt64(customer.id);
                balnace(id);

            }

        }
        /// <summary>
        /// Shows the ledger balance as an amount to receive or to pay. Example: 500 gives "Rs. 500
        /// to be received", and -250 is multiplied by -1 to give "Rs. 250 to be paid". A balance of
        /// exactly 0 falls into the else branch and shows "Rs. 0 to be paid".
        /// </summary>
        private void balnace(long ac_id)
        {
            //============to View Balance==========
            int positive = (-1);
            var balance = PropGetSet.GetLedgerBalance(ac_id);
            if (balance > 0)
            {
                lblBalance.Content = string.Format("Rs. {0} to be received", balance);
            }
            else
            {
                lblBalance.Content = string.Format("Rs. {0} to be paid", balance * positive);
            }
        }
        private void cmb_account_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The reverse sync: cmb_account's index is copied into cmb_account_no, which relies on
            // both lists having the same order.
            cmb_account_no.SelectionChanged -= new SelectionChangedEventHandler(cmb_account_SelectionChanged);
            cmb_account_no.SelectedIndex = cmb_account.SelectedIndex;
            cmb_account_no.SelectionChanged += new SelectionChangedEventHandler(cmb_account_SelectionChanged);
        }




        private void chk_manual_Checked(object sender, RoutedEventArgs e)
        {
            // When checked, round-off is typed by hand. Otherwise it is forced to 0 and locked, so
            // a stale manual value cannot stay in the totals.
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
            // Enter in the round-off box recomputes the totals at once, without waiting for
            // LostFocus.
            if (e.Key == Key.Enter)
            {
                calculate();
            }
        }

        private void hypAdditionDetail_Click(object sender, RoutedEventArgs e)
        {
            // The popup receives the current SQC_additional_info and its SQC property replaces the
            // field after the dialog closes, whether or not anything was edited.
            PopupAdditionalInfo wind = new PopupAdditionalInfo(SQC_additional_info);
            wind.ShowDialog();
            SQC_additional_info = wind.SQC;

        }

        private void hypAddNewItem_Click(object sender, RoutedEventArgs e)
        {
            Popup.PopupItemMaster wind = new Popup.PopupItemMaster(string.Empty);
            wind.ShowDialog();
            // After the dialog, PropGetSet.Item_master_id identifies the newly added item. If it
            // is 0 or matches no item, nothing is refreshed.
            var item = vm.item_master_tbl.FirstOrDefault(i => i.id == PropGetSet.Item_master_id);
            if (item != null)
            {
                ReloadAllCmbForStock();
                // The Uid is written only when the text box at uidboxnumber is the one named
                // "Uid". Then fillSingleItemStock loads the item's stock details by that Uid.
                if (txtStock[uidboxnumber].Name == "Uid")
                {
                    txtStock[uidboxnumber].Text = item.Uid;
                }
                fillSingleItemStock(item.Uid);
            }
            // Resetting the shared id keeps a later dialog that adds nothing from reselecting this
            // item.
            PropGetSet.Item_master_id = 0;
        }

        private void hypAddNewAccount_Click(object sender, RoutedEventArgs e)
        {
            Popup.PopupCustomer wind = new Popup.PopupCustomer(string.Empty);
            wind.ShowDialog();
            // Like the item popup, the new account's id comes back through PropGetSet.Account_Id
            // and is reset to 0 afterwards.
            var account = vm.vw_ac_account_master.FirstOrDefault(r => r.id == PropGetSet.Account_Id);
            if (account != null)
            {
                loadAccountandGodown();
                cmb_account.SelectionChanged -= new SelectionChangedEventHandler(cmb_account_no_SelectionChanged);
                // Selects the new account in cmb_account by its id once the combos have been
                // reloaded by loadAccountandGodown.
                cmb_account.SelectedValue = account.id;
                cmb_account.SelectionChanged += new SelectionChangedEventHandler(cmb_account_no_SelectionChanged);
            }
            PropGetSet.Account_Id = 0;
        }

        private void grdstockdetail_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Only a double click loads a stock row. Its id is copied into txtitemstockid before
            // fillSingleDataStock fills the stock fields from that id.
            if (e.ClickCount == 2)
            {
                object item = grdstockdetail.SelectedItem;
                if (item == null) return;
                string ID = (item as vw_SQC_tran).id.ToString();
                if (ID == "")
                {
                    return;
                }
                long id = Convert.ToInt64(ID);
                txtitemstockid.Text = "";
                txtitemstockid.Text = id.ToString();


                fillSingleDataStock(id);


            }
        }

        private void cmb_account_no_LostFocus(object sender, RoutedEventArgs e)
        {
            // Text typed into the combo that matches no entry leaves SelectedIndex at -1. The text
            // is then cleared, focus returns, and the user is offered the add-account popup with
            // PropGetSet.FromMain set to 1 first.
            if (cmb_account_no.Text != "")
            {
                if (cmb_account_no.SelectedIndex == -1)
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
        }

        private void cmb_account_LostFocus(object sender, RoutedEventArgs e)
        {
            // Same check as cmb_account_no_LostFocus, applied to the account name combo.
            if (cmb_account.Text != "")
            {
                if (cmb_account.SelectedIndex == -1)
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

        private void btn_view_Click(object sender, RoutedEventArgs e)
        {
            Popup.PopupSQC_master_view_grid wind = new Popup.PopupSQC_master_view_grid();
            // A fresh KDEDBContext is created before the dialog, so view() reads current rows
            // rather than data cached by the earlier context.
            this.vm = new KDEDBContext(PropGetSet.Server);
            wind.ShowDialog();
            view();
        }

        /// <summary>Loads the quotation whose id PropGetSet.SQC_tran_main_id holds (the popup's choice, or a report's).</summary>
        private void view()
        {
            // Does nothing while the shared id is 0, for example when the dialog closed without a
            // choice.
            if (PropGetSet.SQC_tran_main_id != 0)
            {
                perticular_tran_list.Clear();
                perticular_tran_list1.Clear();
                clearStockpage();
                SQC.Clear();
                vw_SQC.Clear();
                txtid.Text = PropGetSet.SQC_tran_main_id.ToString();

                // The stock rows are read in two forms: SQC_tran_tbl rows into SQC and vw_SQC_tran
                // rows into vw_SQC. grdrStockReload then shows them.
                SQC = vm.SQC_tran_tbl.Where(r => r.SQC_master_id == PropGetSet.SQC_tran_main_id).ToList();
                vw_SQC = vm.vw_SQC_tran.Where(r => r.SQC_master_id == PropGetSet.SQC_tran_main_id).ToList();
                grdrStockReload();
                if (txtid.Text != "")
                {
                    // This local SQC hides the SQC list field inside the block and holds the
                    // header row.
                    SQC_tran_main_tbl SQC = vm.SQC_tran_main_tbl.FirstOrDefault(r => r.id == PropGetSet.SQC_tran_main_id);
                    if (SQC != null)
                    {

                        txt_tr_no.Text = SQC.tr_no;
                        txt_ref_no.Text = SQC.ref_no;
                        txt_tran_date.Text = Convert.ToString(SQC.tr_date);
                        cmb_account.SelectedValue = SQC.account_id;
                        cmb_godown.SelectedValue = SQC.godown_id;
                        txt_order_no.Text = SQC.order_no;
                        txt_order_date.Text = Convert.ToString(SQC.order_date);
                        txt_dc_no.Text = SQC.dc_no;
                        txt_dc_date.Text = Convert.ToString(SQC.dc_date);
                        txt_quatation_no.Text = SQC.quatation_no;
                        txt_quatation_date.Text = Convert.ToString(SQC.quatation_date);
                        txt_cash_paid.Text = Convert.ToString(SQC.cash_paid);
                        txt_due_date.Text = Convert.ToString(SQC.due_date);
                        chk_manual.IsChecked = SQC.is_manual;
                        txt_round_off.Text = Convert.ToString(SQC.round_off);
                        cmbSalesman.SelectedValue = SQC.salesman;
                        chkIncGST.IsChecked = Convert.ToBoolean(SQC.incGST);

                    }

                    // Saved charges are split by status: status 1 rows go to the first particular
                    // list and status 2 rows go to the second. Each row's numeric id is kept as
                    // text in the row's id.
                    foreach (SQC_taxes_tran_tbl r in vm.SQC_taxes_tran_tbl.Where(r => r.SQC_master_id == PropGetSet.SQC_tran_main_id && r.status == 1).ToList())
                    {
                        vw_purchase_taxes_tran_tbl model = new vw_purchase_taxes_tran_tbl();
                        model.id = Convert.ToString(r.id);
                        model.percent = r.percent;
                        model.perticular = r.perticular;
                        model.perticular_on = r.perticular_on;
                        model.amount = r.amount;
                        model.plusminus = r.plusminus;
                        perticular_tran_list.Add(model);
                    }
                    // Unlike Load_Perticular, the list itself is bound here rather than a copy.
                    // The next Load_Perticular call replaces it with a snapshot.
                    datagrid_perticular.ItemsSource = perticular_tran_list;
                    foreach (SQC_taxes_tran_tbl r in vm.SQC_taxes_tran_tbl.Where(r => r.SQC_master_id == PropGetSet.SQC_tran_main_id && r.status == 2).ToList())
                    {
                        vw_purchase_taxes_tran_tbl model = new vw_purchase_taxes_tran_tbl();
                        model.id = Convert.ToString(r.id);
                        model.percent = r.percent;
                        model.perticular = r.perticular;
                        model.perticular_on = r.perticular_on;
                        model.amount = r.amount;
                        model.plusminus = r.plusminus;
                        perticular_tran_list1.Add(model);

                    }
                    datagrid_perticular_1.ItemsSource = perticular_tran_list1;
                    SQC_additional_info = vm.SQC_Additional_info_tbl.FirstOrDefault(r => r.SQC_master_id == PropGetSet.SQC_tran_main_id);
                    // Totals are recomputed from the loaded rows. The shared id is then reset so a
                    // later view() call loads nothing until another record is picked.
                    calculate();
                    PropGetSet.SQC_tran_main_id = 0;
                }
            }
        }

        private void Grid_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            Int32 isCtrlKeyPressed = Keyboard.Modifiers == ModifierKeys.Control ? 1 : 0;
            // Ctrl+P prints only when a record is loaded (txtid is set). The amount in words is
            // built from txt_gross_amount, which must hold a number for Convert.ToDecimal.
            if (isCtrlKeyPressed == 1 && Key.P == e.Key && txtid.Text!="")
            {
                string WordUpper = "\0";
                WordUpper = model_cs.NumberToWord.WordConvert(Convert.ToDecimal(txt_gross_amount.Text));

                PrintInvoiceSetting.PrintReport(txtid.Text, "SQCOrder", true, lblBalance.Content.ToString(), WordUpper);
            }

            if ((isCtrlKeyPressed == 1 && Key.F == e.Key))
            {
                btn_view_Click(null, null);
                e.Handled = true;
            }
            // This check masks the modifiers, so Ctrl+Shift+S also saves. The Ctrl+P and Ctrl+F
            // checks need Control alone.
            if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control && e.Key == Key.S)
            {
                btn_save_Click(null, null);
                e.Handled = true;
            }
            // Escape closes the form through btnClose_Click and is not marked handled.
            if (e.Key==Key.Escape)
            {
                btnClose_Click(null, null);
            }
        }

        private void txt_round_off_LostFocus(object sender, RoutedEventArgs e)
        {
            // A blank round-off becomes "0" before calculate(), so the totals never read an empty
            // round-off box.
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

        private void grdstockdetail_AutoGeneratedColumns(object sender, EventArgs e)
        {
            // Orders the stock grid's columns: "Sr_No" goes first and each header in
            // labelnameStock goes to its position plus one. Example: {"Uid","Qty"} gives Sr_No 0,
            // Uid 1 and Qty 2. Columns not named in labelnameStock keep their generated positions.
            for (int j = 0; j < labelnameStock.Length; j++)
            {
                foreach (var r in grdstockdetail.Columns)
                {
                    if (r.Header.ToString() == "Sr_No")
                    {
                        r.DisplayIndex = 0;
                    }
                    if (r.Header.ToString() == labelnameStock[j])
                    {
                        r.DisplayIndex = j + 1;
                    }
                }
            }
        }

        private void txt_amount_LostFocus(object sender, RoutedEventArgs e)
        {
            // A row is accepted when a percent other than "0" or any amount is typed. Otherwise a
            // message is shown and the panel stays open.
            if ((txt_per.Text.Trim() != "" && txt_per.Text != "0") || txt_amount.Text.Trim() != "")
            {
                vw_purchase_taxes_tran_tbl model = new vw_purchase_taxes_tran_tbl();
                // An empty txt_hid_perticular means a new row. Otherwise the row with that id is
                // removed from the list chosen by txt_tax, and a new row with a new GUID takes its
                // place.
                if (txt_hid_perticular.Text == "")
                {
                    model.id = Guid.NewGuid().ToString();
                }
                else
                {
                    string guid = txt_hid_perticular.Text.ToString();
                    if (txt_tax.Text == "1")
                    {
                        model = perticular_tran_list.FirstOrDefault(r => r.id == guid);
                        perticular_tran_list.Remove(model);
                    }
                    else
                    {
                        model = perticular_tran_list1.FirstOrDefault(r => r.id == guid);
                        perticular_tran_list1.Remove(model);
                    }
                    model = new vw_purchase_taxes_tran_tbl();
                    model.id = Guid.NewGuid().ToString();
                }
                model.perticular_on = cmb_on.Text;
                // A non-zero percent takes precedence, and the amount is worked out from it below.
                // Only when the percent is empty or zero is the typed amount used as a fixed value.
                if (!string.IsNullOrEmpty(txt_per.Text) && Convert.ToDecimal(txt_per.Text) != 0)
                {
                    model.amount = 0;
                    model.percent = Convert.ToDecimal(txt_per.Text);
                }
                else
                {
                    model.percent = 0;
                    model.amount = Convert.ToDecimal(txt_amount.Text);
                }
                model.plusminus = cmb_plusminus.Text;
                model.perticular = cmb_perticular.Text;
                // Percent rows take their base from the header totals. In the first list, cmb_on
                // index 0 uses txt_total_amount and index 1 uses txt_net_amount. Example: 5
                // percent of 2000 gives an amount of 100. For any other index a percent row keeps
                // amount 0.
                if (txt_tax.Text == "1")
                {
                    if (cmb_on.SelectedIndex == 0)
                    {
                        if (model.percent != 0)
                        {
                            // A blank base field is set to "0" on screen, so the percent row's
                            // amount comes out as 0.
                            if (string.IsNullOrWhiteSpace(txt_total_amount.Text))
                            {
                                txt_total_amount.Text = "0";
                            }
                            model.amount = Convert.ToDecimal(txt_total_amount.Text) * Convert.ToDecimal(txt_per.Text) / 100;
                        }
                    } 
                    else if (cmb_on.SelectedIndex == 1)
                    {
                        if (model.percent != 0)
                        {
                            if (string.IsNullOrWhiteSpace(txt_net_amount.Text))
                            {
                                txt_net_amount.Text = "0";
                            }
                            model.amount = Convert.ToDecimal(txt_net_amount.Text) * Convert.ToDecimal(txt_per.Text) / 100;
                        }
                    }
                    perticular_tran_list.Add(model);
                    Load_Perticular();

                    datagrid_perticular.PreviewKeyDown += new KeyEventHandler(Datagrid_perticular_PreviewKeyDown);
                }
                else
                {
                    // In the second list, cmb_on index 0 uses txt_net_amount and index 1 uses
                    // txt_gross_amount as the base.
                    if (cmb_on.SelectedIndex == 0)
                    {
                        if (model.percent != 0)
                        {
                            if (string.IsNullOrWhiteSpace(txt_net_amount.Text))
                            {
                                txt_net_amount.Text = "0";
                            }
                            model.amount = Convert.ToDecimal(txt_net_amount.Text) * Convert.ToDecimal(txt_per.Text) / 100;
                        }
                    } else if (cmb_on.SelectedIndex == 1)
                    {
                        if (model.percent != 0)
                        {
                            if (string.IsNullOrWhiteSpace(txt_gross_amount.Text))
                            {
                                txt_gross_amount.Text = "0";
                            }
                            model.amount = Convert.ToDecimal(txt_gross_amount.Text) * Convert.ToDecimal(txt_per.Text) / 100;
                        }
                    }
                    perticular_tran_list1.Add(model);
                    Load_Perticular1();

                    datagrid_perticular_1.PreviewKeyDown += new KeyEventHandler(Datagrid_perticular_1_PreviewKeyDown);
                }
                // Totals are recomputed after the new row is added. The panel is then hidden and
                // reset, and clearing txt_hid_perticular makes the next entry a new row.
                calculate();

                borderTaxes.Visibility = Visibility.Hidden;
                btn_pertcular_1.Focus();
                txt_amount.Text = "";
                txt_per.Text = "";
                txt_hid_perticular.Text = "";
                cmb_perticular.SelectedIndex = -1;
            }
            else
            {
                MessageBox.Show("Enter Valid Perticular");
                return;
            }
        }

        private void btn_tax_add_Click(object sender, RoutedEventArgs e)
        {
            // The Add button runs the same save path as leaving the amount box.
            txt_amount_LostFocus(null, null);
        }

        private void datagrid_perticular_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A double click opens the tax panel preloaded with the chosen row of the first list.
            // txt_hid_perticular holds its id so that saving replaces the row instead of adding
            // one.
            if (e.ClickCount == 2)
            {
                object item = datagrid_perticular.SelectedItem;
                if (item == null) return;
                string ID = (item as vw_purchase_taxes_tran_tbl).id.ToString();
                if (ID == "")
                {
                    return;
                }
                btn_add_perticular_Click(null, null);
                txt_hid_perticular.Text = ID;
                var result = perticular_tran_list.FirstOrDefault(r => r.id == ID);
                if (result != null)
                {
                    cmb_perticular.Text = result.perticular;
                    cmb_on.Text = result.perticular_on;
                    cmb_plusminus.Text = result.plusminus;
                    txt_per.Text = Convert.ToString(result.percent);
                    txt_amount.Text = Convert.ToString(result.amount);
                    // txt_tax is set to "1" because only the first list can be edited this way,
                    // which sends the save back to perticular_tran_list.
                    txt_tax.Text = "1";
                }
            }
        }

        private void datagrid_perticular_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            // The id column is hidden because it only holds the row key used for edits and
            // deletes.
            if (e.PropertyName.ToString() == "id")
            {
                e.Column.Visibility = Visibility.Hidden;
                e.Cancel = false;
            }
        }
    }
}
