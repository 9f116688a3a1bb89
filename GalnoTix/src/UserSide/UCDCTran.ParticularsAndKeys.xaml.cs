/*
 * Handles the particulars part of a transaction form and the actions around it. Charge or
 * deduction rows are kept in two lists, perticular_tran_list and perticular_tran_list1, each shown
 * in its own read-only grid. Rows are added, edited and deleted through one shared entry panel,
 * borderTaxes, and txt_tax.Text decides which list a saved row goes to. view() reloads a saved
 * record whose id is handed over in PropGetSet.DC_tran_main_id; it does nothing when that id is 0
 * and sets it back to 0 when it finishes. The two account combo boxes are kept on the same index,
 * and key shortcuts on the grid run print, view, save and close.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GalnoTix.model;
using System.Data.Entity;
using GalnoTix.Popup;
using Syncfusion.UI.Xaml.Grid;
using Syncfusion.ExcelExport;
using Syncfusion.GridExcelConverter;
using Microsoft.Win32;
using Syncfusion.XlsIO;
using Syncfusion.UI.Xaml.Grid.Converter;
using GalnoTix.model_cs;


namespace GalnoTix.UserSide
{
    public partial class UCDCTran
    {
        /// <summary>
        /// Resets the header fields for a new entry. The next transaction number comes from the
        /// transaction_number_tbl row with status 1, so such a row must exist; otherwise
        /// FirstOrDefault returns null and reading DC_tran_no throws.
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

            txt_tr_no.Text = Convert.ToString(vm.transaction_number_tbl.FirstOrDefault(r => r.status == 1).DC_tran_no);
            // The account is left with no selection, but the godown goes back to the first entry
            // rather than being blank.
            cmb_account_no.SelectedIndex = -1;
            cmb_godown.SelectedIndex = 0;
            // Each list is emptied and its grid's ItemsSource is set to null, so neither grid
            // keeps showing rows from the previous record.
            perticular_tran_list.Clear();
            datagrid_perticular.ItemsSource = null;

            perticular_tran_list1.Clear();
            datagrid_perticular_1.ItemsSource = null;

            DC.Clear();
            vw_DC.Clear();
        }

      
    
        private void txt_amount_KeyDown(object sender, KeyEventArgs e)
        {
          
        }

        /// <summary>
        /// Binds a ToList snapshot, so later changes to perticular_tran_list1 do not show until
        /// this runs again. The grid is locked against editing, so rows change only through the
        /// entry panel or the Delete key.
        /// </summary>
        private void Load_Perticular1()
        {
            datagrid_perticular_1.ItemsSource = perticular_tran_list1.ToList();
            datagrid_perticular_1.CanUserAddRows = false;
            datagrid_perticular_1.CanUserDeleteRows = false;
            datagrid_perticular_1.IsReadOnly = true;
        }
        /// <summary>
        /// Same as Load_Perticular1, for the first list and datagrid_perticular.
        /// </summary>
        private void Load_Perticular()
        {
            datagrid_perticular.ItemsSource = perticular_tran_list.ToList();
            datagrid_perticular.CanUserAddRows = false;
            datagrid_perticular.CanUserDeleteRows = false;
            datagrid_perticular.IsReadOnly = true;
        }

        /// <summary>
        /// Handles Delete on the selected row. ContainerFromIndex returns null for a row that has
        /// no generated container, and that case counts as not editing. A row in edit mode keeps
        /// the key. The confirmation box defaults to No.
        /// </summary>
        private void Datagrid_perticular_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            DataGrid dg = sender as DataGrid;
            if (dg != null && dg.SelectedIndex != -1)
            {
                DataGridRow dr = (DataGridRow)dg.ItemContainerGenerator.ContainerFromIndex(dg.SelectedIndex);
                if (e.Key == Key.Delete && (dr == null || !dr.IsEditing))
                {
                    if (System.Windows.MessageBox.Show("About to delete the current row.\n\nProceed?", "Delete", System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question, System.Windows.MessageBoxResult.No) == System.Windows.MessageBoxResult.Yes)
                    {
                        // The row is removed by reference. The grid is bound to this list or a
                        // copy holding the same objects, which a sorted view shows in another order.
                        perticular_tran_list.Remove(dg.SelectedItem as vw_purchase_taxes_tran_tbl);
                        // Rebinding refreshes the grid from the list, and calculate runs again on
                        // the shortened list.
                        Load_Perticular();
                        calculate();
                    }
                }
            }
        }

        /// <summary>
        /// Does the same as Datagrid_perticular_PreviewKeyDown, for the second list and
        /// datagrid_perticular_1.
        /// </summary>
        private void Datagrid_perticular_1_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            DataGrid dg = sender as DataGrid;
            if (dg != null && dg.SelectedIndex != -1)
            {
                DataGridRow dr = (DataGridRow)dg.ItemContainerGenerator.ContainerFromIndex(dg.SelectedIndex);
                if (e.Key == Key.Delete && (dr == null || !dr.IsEditing))
                {
                    if (System.Windows.MessageBox.Show("About to delete the current row.\n\nProceed?", "Delete", System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question, System.Windows.MessageBoxResult.No) == System.Windows.MessageBoxResult.Yes)
                    {
                        perticular_tran_list1.Remove(dg.SelectedItem as vw_purchase_taxes_tran_tbl);
                        Load_Perticular1();
                        calculate();
                    }
                }
            }
        }

        /// <summary>
        /// Opens the entry panel for the first list, with the amount and percent cleared so the
        /// previous entry does not carry over. It passes 1 to loadTaxes, where
        /// btn_pertcular_1_Click passes 2.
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
        /// Does nothing until original_rate holds a value; otherwise it recomputes the item total,
        /// passing null.
        /// </summary>
        private void chkIncludeVat_Checked(object sender, RoutedEventArgs e)
        {
            if(string.IsNullOrEmpty(original_rate))
            {
                return;
            }

            populate_item_total(null);
        }

        /// <summary>
        /// Copies the selected index to cmb_account. This handler is taken off cmb_account for the
        /// assignment and put back afterwards, so the programmatic change does not run it there.
        /// Mirroring by index only works while both combos list the same accounts in the same
        /// order.
        /// </summary>
        private void cmb_account_no_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            cmb_account.SelectionChanged -= cmb_account_no_SelectionChanged;
            cmb_account.SelectedIndex = cmb_account_no.SelectedIndex;
            cmb_account.SelectionChanged += cmb_account_no_SelectionChanged;

            var obj = cmb_account_no.SelectedValue as vw_ac_account_master;
            if (obj != null)
            {
                long id = Convert.ToInt64(obj.id);
                balnace(id);

            }
        }

        /// <summary>
        /// Shows the ledger balance as a positive figure with a direction. A positive balance is
        /// shown as is, with "to be received". Zero or a negative balance is multiplied by side
        /// (-1), so -250 becomes "Rs. 250 to be paid" and 0 becomes "Rs. 0 to be paid".
        /// </summary>
        private void balnace(long ac_id)
        {
            int side = -1;

            var balance = PropGetSet.GetLedgerBalance(ac_id);

            if (balance > 0)
            {
                lblBalance.Content = string.Format("Rs. {0} to be received", balance);
            }
            else
            {
                lblBalance.Content = string.Format("Rs. {0} to be paid", balance * side);
            }
        }

        /// <summary>
        /// Does the reverse of cmb_account_no_SelectionChanged, with itself taken off
        /// cmb_account_no for the assignment.
        /// </summary>
        private void cmb_account_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            cmb_account_no.SelectionChanged -= cmb_account_SelectionChanged;
            cmb_account_no.SelectedIndex = cmb_account.SelectedIndex;
            cmb_account_no.SelectionChanged += cmb_account_SelectionChanged;
        }

        /// <summary>
        /// Reads IsChecked, so one handler covers both states. Round-off can be typed only in
        /// manual mode; leaving manual mode forces it back to "0".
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
        /// Enter in the round-off box recalculates at once, without waiting for focus to leave.
        /// </summary>
        private void txt_round_off_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                calculate();
            }
        }

        /// <summary>
        /// The popup starts from the current additional info, and its DC is taken back after it
        /// closes, whatever button closed it.
        /// </summary>
        private void hypAdditionDetail_Click(object sender, RoutedEventArgs e)
        {
            PopupAdditionalInfo pop_addinf = new PopupAdditionalInfo(DC_additional_info);
            pop_addinf.ShowDialog();
            DC_additional_info = pop_addinf.DC;
        }

        /// <summary>
        /// After the item popup, looks up the item whose id is in PropGetSet.Item_master_id. When
        /// one is found, the stock combos are reloaded, the Uid goes into the stock box at
        /// uidboxnumber if that box is named "Uid", and the item's stock details are filled. The id
        /// is set back to 0 so a later call cannot pick up a stale value.
        /// </summary>
        private void hypAddNewItem_Click(object sender, RoutedEventArgs e)
        {
            PopupItemMaster p_itm = new PopupItemMaster(string.Empty);
            p_itm.ShowDialog();

            var v = vm.item_master_tbl.FirstOrDefault(i => i.id == PropGetSet.Item_master_id);
            if (v != null)
            {
                ReloadAllCmbForStock();
                if (txtStock[uidboxnumber].Name == "Uid")
                {
                    txtStock[uidboxnumber].Text = v.Uid;
                }
                fillSingleItemStock(v.Uid);
            }
            PropGetSet.Item_master_id = 0;
        }

        /// <summary>
        /// Works like hypAddNewItem_Click, using PropGetSet.Account_Id. The account list is
        /// reloaded so the new account can be selected in cmb_account, and the sync handler is
        /// taken off during the assignment.
        /// </summary>
        private void hypAddNewAccount_Click(object sender, RoutedEventArgs e)
        {
            PopupSupplierAccount ps = new PopupSupplierAccount(string.Empty);
            ps.ShowDialog();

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
        /// Only a double-click counts. The selected stock row's id is written to txtitemstockid and
        /// then used to fill the stock entry fields for editing.
        /// </summary>
        private void grdstockdetail_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                var data = grdstockdetail.SelectedItem;
                if (data == null)
                {
                    return;
                }

                var id = (data as vw_DC_tran).id.ToString();
                if (id == "")
                {
                    return;
                }

                long cn = Convert.ToInt64(id);
                txtitemstockid.Text = "";
                txtitemstockid.Text = cn.ToString();

                fillSingleDataStock(cn);
            }
        }

        /// <summary>
        /// Text that matches no account is cleared and focus is sent back. If the user chooses OK,
        /// FromMain is set to 1 and the add-account popup opens.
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
        /// Same check as cmb_account_no_LostFocus, for cmb_account.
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
        /// A new context is created before the picker opens, so view() queries fresh data rather
        /// than entities an earlier context may still be tracking.
        /// </summary>
        private void btn_view_Click(object sender, RoutedEventArgs e)
        {
            PopupDC_master_view_grid pop_purview = new PopupDC_master_view_grid();
            vm = new KDEDBContext(PropGetSet.Server);
            pop_purview.ShowDialog();
            view();
        }
        /// <summary>
        /// Loads the record whose id is in PropGetSet.DC_tran_main_id into the form. Both lists,
        /// the stock page and the item lists are cleared first, so rows from the previous record
        /// are not mixed in.
        /// </summary>
        private void view()
        {
            if (PropGetSet.DC_tran_main_id == 0)
            {
                return;
            }
            perticular_tran_list.Clear();
            perticular_tran_list1.Clear();

            clearStockpage();
            DC.Clear();
            vw_DC.Clear();

            txtid.Text = PropGetSet.DC_tran_main_id.ToString();

            // DC holds the stored item rows and vw_DC the view rows used for the stock grid; both
            // are filtered by the same master id.
            DC = (from r in vm.DC_tran_tbl where r.DC_master_id == PropGetSet.DC_tran_main_id select r).ToList();
            vw_DC = (from r in vm.vw_DC_tran where r.DC_master_id == PropGetSet.DC_tran_main_id select r).ToList();
            grdrStockReload();

            if (txtid.Text == "")
            {
                return;
            }

            var main_tbl = vm.DC_tran_main_tbl.FirstOrDefault(r => r.id == PropGetSet.DC_tran_main_id);
            if (main_tbl != null)
            {
                txt_tr_no.Text = main_tbl.tr_no;
                txt_ref_no.Text = main_tbl.ref_no;
                txt_tran_date.Text = Convert.ToString(main_tbl.tr_date);
                cmb_account.SelectedValue = main_tbl.account_id;
                cmb_godown.SelectedValue = main_tbl.godown_id;

                txt_order_no.Text = main_tbl.order_no;
                txt_order_date.Text = Convert.ToString(main_tbl.order_date);
                txt_dc_no.Text = main_tbl.dc_no;
                txt_dc_date.Text = Convert.ToString(main_tbl.dc_date);
                txt_quatation_no.Text = main_tbl.quatation_no;
                txt_quatation_date.Text = Convert.ToString(main_tbl.quatation_date);

                txt_cash_paid.Text = Convert.ToString(main_tbl.cash_paid);
                txt_due_date.Text = Convert.ToString(main_tbl.due_date);
                chk_manual.IsChecked = main_tbl.is_manual;
                txt_round_off.Text = Convert.ToString(main_tbl.round_off);

                chkIncGST.IsChecked = Convert.ToBoolean(main_tbl.incGST);

            }

            // Saved particulars with status 1 go to the first list and those with status 2 to the
            // second. Each id becomes a string so loaded rows can be matched the same way as new
            // rows, which get Guid strings.
            foreach (var r in vm.DC_taxes_tran_tbl.Where(r => (r.DC_master_id == PropGetSet.DC_tran_main_id) && r.status == 1).ToList())
            {
                var perticular = new vw_purchase_taxes_tran_tbl();
                perticular.id = Convert.ToString(r.id);
                perticular.percent = r.percent;
                perticular.perticular = r.perticular;
                perticular.perticular_on = r.perticular_on;
                perticular.amount = r.amount;
                perticular.plusminus = r.plusminus;
                perticular_tran_list.Add(perticular);
            }
            // Here the grid is bound to the list itself, not a ToList copy as in Load_Perticular.
            datagrid_perticular.ItemsSource = perticular_tran_list;

            foreach (var r in vm.DC_taxes_tran_tbl.Where(r => r.DC_master_id == PropGetSet.DC_tran_main_id && r.status == 2).ToList())
            {
                var perticular = new vw_purchase_taxes_tran_tbl();
                perticular.id = Convert.ToString(r.id);
                perticular.percent = r.percent;
                perticular.perticular = r.perticular;
                perticular.perticular_on = r.perticular_on;
                perticular.amount = r.amount;
                perticular.plusminus = r.plusminus;
                perticular_tran_list1.Add(perticular);
            }
            datagrid_perticular_1.ItemsSource = perticular_tran_list1;


            DC_additional_info = vm.DC_Additional_info_tbl.FirstOrDefault(r => r.DC_master_id == PropGetSet.DC_tran_main_id);

            calculate();
            // Clearing the id means another call without a new pick from the view popup loads
            // nothing.
            PropGetSet.DC_tran_main_id = 0;
        }

        /// <summary>
        /// Ctrl+P needs a loaded record, and the gross amount must be numeric text, because
        /// Convert.ToDecimal throws on empty or non-numeric text. Ctrl+P and Ctrl+F need Control
        /// alone. Ctrl+S tests only the Control bit, so Ctrl+Shift+S also saves.
        /// </summary>
        private void Grid_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            int ctrlKey = Keyboard.Modifiers == ModifierKeys.Control ? 1 : 0;

            if (ctrlKey != 0 && Key.P == e.Key)
            {
                if (txtid.Text != "")
                {
                    string res = NumberToWord.WordConvert(Convert.ToDecimal(txt_gross_amount.Text));
                    PrintInvoiceSetting.PrintReport(txtid.Text, "purchaseDc", true, lblBalance.Content.ToString(), res);
                }
            }


            if (ctrlKey != 0 && Key.F == e.Key)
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
        /// An empty round-off becomes "0" before recalculating, so the field always holds a number
        /// afterwards.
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
        /// Only hides the panel; its fields keep their values until the next add button clears
        /// them.
        /// </summary>
        private void btn_tax_close_Click(object sender, RoutedEventArgs e)
        {
            borderTaxes.Visibility = System.Windows.Visibility.Hidden;
        }

        /// <summary>
        /// Puts Sr_No first and each column whose header matches labelnameStock[j] at position j+1.
        /// For labels ["Uid","Qty"], Sr_No goes to 0, Uid to 1 and Qty to 2.
        /// </summary>
        private void grdstockdetail_AutoGeneratedColumns(object sender, EventArgs e)
        {
            for (int j = 0; j < labelnameStock.Length; j++)
            {
                foreach (DataGridColumn da in grdstockdetail.Columns)
                {
                    if (da.Header.ToString() == "Sr_No")
                    {
                        da.DisplayIndex = 0;
                    }

                    if (da.Header.ToString() == labelnameStock[j])
                    {
                        da.DisplayIndex = j + 1;
                    }
                }
            }
        }

        /// <summary>
        /// Adds or replaces one particular row. It rejects an entry with no percent (blank or "0")
        /// and a blank amount. When txt_hid_perticular holds an id, the old row is removed from the
        /// list chosen by txt_tax and a new row with a fresh Guid is added in its place. An edited
        /// row therefore moves to the end of its list.
        /// </summary>
        private void txt_amount_LostFocus(object sender, RoutedEventArgs e)
        {
            if ((txt_per.Text.Trim() == "" || txt_per.Text == "0") && txt_amount.Text.Trim() == "")
            {
                MessageBox.Show("Enter Valid Perticular");
                return;
            }

            vw_purchase_taxes_tran_tbl vw_ptt = new vw_purchase_taxes_tran_tbl();
            if (txt_hid_perticular.Text == "")
            {
                vw_ptt.id = Guid.NewGuid().ToString();
            }
            else
            {
                var guid = txt_hid_perticular.Text.ToString();
                if (txt_tax.Text == "1")
                {
                    vw_ptt = perticular_tran_list.FirstOrDefault(r => r.id == guid);
                    perticular_tran_list.Remove(vw_ptt);
                }
                else
                {
                    vw_ptt = perticular_tran_list1.FirstOrDefault(r => r.id == guid);
                    perticular_tran_list1.Remove(vw_ptt);
                }

                vw_ptt = new vw_purchase_taxes_tran_tbl();
                vw_ptt.id = Guid.NewGuid().ToString();
            }

            vw_ptt.perticular_on = cmb_on.Text;

            // A non-zero percent takes precedence: the amount is then computed from a base below.
            // Otherwise the typed amount is used as is. Either text must be numeric, or
            // Convert.ToDecimal throws.
            if (!string.IsNullOrEmpty(txt_per.Text) && Convert.ToDecimal(txt_per.Text) != 0)
            {
                vw_ptt.amount = 0;
                vw_ptt.percent = Convert.ToDecimal(txt_per.Text);
            }
            else
            {
                vw_ptt.percent = 0;
                vw_ptt.amount = Convert.ToDecimal(txt_amount.Text);

            }

            vw_ptt.plusminus = cmb_plusminus.Text;
            vw_ptt.perticular = cmb_perticular.Text;
            if (txt_tax.Text == "1")
            {
                // For the first list, "on" index 0 takes the percent of the total amount and index
                // 1 of the net amount. For example, 5% of a total of 2000 gives 100. With any
                // other index, the amount stays 0.
                if (cmb_on.SelectedIndex == 0 && vw_ptt.percent != 0)
                {
                    // An empty base is set to "0" first, so the conversion succeeds and the field
                    // shows 0.
                    if (string.IsNullOrWhiteSpace(txt_total_amount.Text))
                        txt_total_amount.Text = "0";
                    vw_ptt.amount = (Convert.ToDecimal(txt_total_amount.Text) * Convert.ToDecimal(txt_per.Text)) / 100;
                }
                if (cmb_on.SelectedIndex == 1 && vw_ptt.percent != 0)
                {
                    if (string.IsNullOrWhiteSpace(txt_net_amount.Text))
                        txt_net_amount.Text = "0";
                    vw_ptt.amount = (Convert.ToDecimal(txt_net_amount.Text) * Convert.ToDecimal(txt_per.Text)) / 100;
                }
                perticular_tran_list.Add(vw_ptt);
                Load_Perticular();
                datagrid_perticular.PreviewKeyDown += Datagrid_perticular_PreviewKeyDown;
            }
            else
            {
                // For the second list the bases move up a step: index 0 uses the net amount and
                // index 1 the gross amount.
                if (cmb_on.SelectedIndex == 0 && vw_ptt.percent != 0)
                {
                    if (string.IsNullOrWhiteSpace(txt_net_amount.Text))
                        txt_net_amount.Text = "0";
                    vw_ptt.amount = (Convert.ToDecimal(txt_net_amount.Text) * Convert.ToDecimal(txt_per.Text)) / 100;
                }
                else if (cmb_on.SelectedIndex == 1 && vw_ptt.percent != 0)
                {
                    if (string.IsNullOrWhiteSpace(txt_gross_amount.Text))
                        txt_gross_amount.Text = "0";
                    vw_ptt.amount = (Convert.ToDecimal(txt_gross_amount.Text) * Convert.ToDecimal(txt_per.Text)) / 100;
                }

                perticular_tran_list1.Add(vw_ptt);
                Load_Perticular1();
                datagrid_perticular_1.PreviewKeyDown += Datagrid_perticular_1_PreviewKeyDown;
            }
            calculate();

            borderTaxes.Visibility = System.Windows.Visibility.Hidden;
            btn_pertcular_1.Focus();
            txt_amount.Text = "";
            txt_per.Text = "";
            // Clearing the hidden id ends edit mode, so the next save adds a new row.
            txt_hid_perticular.Text = "";
            cmb_perticular.SelectedIndex = -1;

        }

        /// <summary>
        /// The Add button runs the same logic as leaving the amount box.
        /// </summary>
        private void btn_tax_add_Click(object sender, RoutedEventArgs e)
        {
            txt_amount_LostFocus(null, null);
        }

        /// <summary>
        /// A double-click opens the panel and fills it from the chosen row. The row's id goes into
        /// the hidden field, and txt_tax is set to "1" so the save replaces the row in the first
        /// list.
        /// </summary>
        private void datagrid_perticular_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                var data = datagrid_perticular.SelectedItem;
                if (data == null)
                {
                    return;
                }

                var ID = (data as vw_purchase_taxes_tran_tbl).id.ToString();
                if (ID == "")
                {
                    return;
                }

                btn_add_perticular_Click(null, null);
                txt_hid_perticular.Text = ID;

                var retrun_value = perticular_tran_list.FirstOrDefault(r => r.id == ID);
                if (retrun_value != null)
                {
                    cmb_perticular.Text = retrun_value.perticular;
                    cmb_on.Text = retrun_value.perticular_on;
                    cmb_plusminus.Text = retrun_value.plusminus;
                    txt_per.Text = Convert.ToString(retrun_value.percent);
                    txt_amount.Text = Convert.ToString(retrun_value.amount);
                    txt_tax.Text = "1";
                }
            }

        }

        /// <summary>
        /// The id column is still generated but hidden, so Guid and database ids are kept on each
        /// row but not shown.
        /// </summary>
        private void datagrid_perticular_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            if (e.PropertyName.ToString() == "id")
            {
                e.Column.Visibility = System.Windows.Visibility.Hidden;
                e.Cancel = false;
            }
        }
    }
}
