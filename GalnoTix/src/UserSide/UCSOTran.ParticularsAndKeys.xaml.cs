/*
 * Runs the sales-order screen's master section: clearing and reloading a saved order, two lists of
 * tax or charge entries, account and godown pickers, and keyboard shortcuts. Saved orders come in
 * through view(), which reads the id left in PropGetSet.SO_tran_main_id and fills the header
 * fields, the item rows and both entry lists from the database context vm. Tax entries are added
 * or edited in one shared panel; txt_tax decides whether perticular_tran_list (status 1) or
 * perticular_tran_list1 (status 2) receives them. Each change to either list rebinds its grid and
 * ends with calculate(), which refreshes the totals. Popup dialogs hand new ids back through
 * PropGetSet fields, which are reset to 0 after use.
 */
using GalnoTix.model;
using GalnoTix.Popup;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GalnoTix;
using GalnoTix.model_cs;
namespace GalnoTix.UserSide
{
    public partial class UCSOTran : UserControl
    {
        /// <summary>
        /// Resets the form for a new order. The reference number is cleared and then refilled from
        /// getMax(). The transaction number comes from the first transaction_number_tbl row with
        /// status 1, and at least one such row must exist or the property access on the null result
        /// throws.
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
            txt_ref_no.Text = getMax();
            txt_tr_no.Text = Convert.ToString(vm.transaction_number_tbl.FirstOrDefault(r => r.status == 1).SO_tran_no);
            cmb_account_no.SelectedIndex = -1;
            cmb_godown.SelectedIndex = 0;
            perticular_tran_list.Clear();
            datagrid_perticular.ItemsSource = null;
            perticular_tran_list1.Clear();
            datagrid_perticular_1.ItemsSource = null;
            SO.Clear();
            vw_SO.Clear();
            // ItemsSource is set to null before Items.Clear(), because WPF rejects direct changes
            // to Items while an ItemsSource is bound.
            grdstockdetail.ItemsSource = null;
            grdstockdetail.Items.Clear();
            SO_additional_info = null;
            txt_ref_no.Focus();
            // Focus is set twice, so the stock grid is the control left focused.
            grdstockdetail.Focus();
        }
        private void txt_amount_KeyDown(object sender, KeyEventArgs e)
        {
        }
        private void Load_Perticular1()
        {
            // ToList() binds a fresh copy of the list, so the grid shows only what the list held
            // at this moment. Later edits to perticular_tran_list1 appear only after this method
            // runs again.
            datagrid_perticular_1.ItemsSource = perticular_tran_list1.ToList();
            datagrid_perticular_1.CanUserAddRows = false;
            datagrid_perticular_1.CanUserDeleteRows = false;
            datagrid_perticular_1.IsReadOnly = true;
        }

        private void Load_Perticular()
        {
            // Same snapshot binding as Load_Perticular1, for the first list.
            datagrid_perticular.ItemsSource = perticular_tran_list.ToList();
            datagrid_perticular.CanUserAddRows = false;
            datagrid_perticular.CanUserDeleteRows = false;
            datagrid_perticular.IsReadOnly = true;
        }
        private void Datagrid_perticular_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            DataGrid grid = sender as DataGrid; //Sender is object type so cast it back to DataGrid type 
            if (grid != null && grid.SelectedIndex != -1)
            {
                DataGridRow r = (DataGridRow)grid.ItemContainerGenerator.ContainerFromIndex(grid.SelectedIndex); //Get the DataGridRow
                // Delete is only acted on when the selected row is not being edited. Otherwise the
                // key would remove a row while its cell is still being typed into. A null row
                // container, when the row isn't realized, counts as not editing.
                if (e.Key == Key.Delete && (r == null || !r.IsEditing))
                {
                    MessageBoxResult result = MessageBox.Show("About to delete the current row.\n\nProceed?", "Delete", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
                    //Confirm deletion
                    if (result == MessageBoxResult.Yes)
                    {
                        // The row is removed by reference. The grid is bound to a copy of this
                        // list holding the same objects, which a sorted view shows in another order.
                        perticular_tran_list.Remove(grid.SelectedItem as vw_purchase_taxes_tran_tbl);
                        Load_Perticular();
                        calculate();
                    }
                }
            }
        }
        private void Datagrid_perticular_1_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            DataGrid grid = sender as DataGrid; //Sender is object type so cast it back to DataGrid type 
            if (grid != null && grid.SelectedIndex != -1)
            {
                DataGridRow r = (DataGridRow)grid.ItemContainerGenerator.ContainerFromIndex(grid.SelectedIndex); //Get the DataGridRow
                if (e.Key == Key.Delete && (r == null || !r.IsEditing))
                {
                    MessageBoxResult result = MessageBox.Show("About to delete the current row.\n\nProceed?", "Delete", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
                    //Confirm deletion
                    if (result == MessageBoxResult.Yes)
                    {
                        // After removal the grid is rebound from the list and the totals are
                        // recomputed, so the deleted charge stops counting at once.
                        perticular_tran_list1.Remove(grid.SelectedItem as vw_purchase_taxes_tran_tbl);
                        Load_Perticular1();
                        calculate();
                    }
                }
            }
        }

        /// <summary>
        /// Opens the shared entry panel with cleared inputs for the first list. The other button
        /// passes 2 instead of 1 to loadTaxes.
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
            // Does nothing until original_rate holds a value, so toggling the box before an item
            // rate exists doesn't recompute a row.
            if (string.IsNullOrEmpty(original_rate)) return;
            populate_item_total(null);
        }
        private void cmb_account_no_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The handler is detached from cmb_account while its index is copied, so the
            // assignment doesn't call back into this method. The two combos are kept on the same
            // index.
            cmb_account.SelectionChanged -= cmb_account_no_SelectionChanged;
            cmb_account.SelectedIndex = cmb_account_no.SelectedIndex;
            cmb_account.SelectionChanged += cmb_account_no_SelectionChanged;
            // SelectedValue must be a vw_ac_account_master; any other value leaves the balance
            // label unchanged.
            vw_ac_account_master id = cmb_account_no.SelectedValue as vw_ac_account_master;
            if (id != null)
            {
                long ac_id = Convert.ToInt64(id.id);
                balnace(ac_id);
            }
        }
        /// <summary>
        /// Shows the ledger balance with its direction. A positive balance is money to be received.
        /// Zero, negative or null falls to the else branch, where the sign is flipped. For example,
        /// -250 shows as "Rs. 250 to be paid". A null balance stays null and prints as an empty
        /// amount.
        /// </summary>
        void balnace(long ac_id)
        {
            int a = -1;
            decimal? balnace = PropGetSet.GetLedgerBalance(ac_id);
            if (balnace > 0)
            {
                lblBalance.Content = string.Format("Rs. {0} to be received", balnace);
            }
            else
            {
                lblBalance.Content = string.Format("Rs. {0} to be paid", balnace * a);
            }
        }
        private void cmb_account_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            cmb_account_no.SelectionChanged -= cmb_account_SelectionChanged;
            cmb_account_no.SelectedIndex = cmb_account.SelectedIndex;
            cmb_account_no.SelectionChanged += cmb_account_SelectionChanged;
        }

       
        /// <summary>
        /// Tests IsChecked rather than assuming the box was checked, so one handler covers both
        /// states. Turning manual off resets round-off to 0 and locks the box. calculate() is not
        /// called here.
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

        private void txt_round_off_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter recomputes the totals with the new round-off without leaving the box.
            if (e.Key == Key.Return)
            {
                calculate();
            }
        }

        private void hypAdditionDetail_Click(object sender, RoutedEventArgs e)
        {
            // The current additional info goes into the dialog, and whatever the dialog holds in
            // SO afterwards replaces it, however the dialog was closed.
            PopupAdditionalInfo pi = new PopupAdditionalInfo(SO_additional_info);
            pi.ShowDialog();
            SO_additional_info = pi.SO;
        }

        private void hypAddNewItem_Click(object sender, RoutedEventArgs e)
        {
            PopupItemMaster pi = new PopupItemMaster(String.Empty);
            pi.ShowDialog();
            // The item dialog reports the new item's id through PropGetSet.Item_master_id. The id
            // is reset to 0 afterwards so a later call can't pick up a stale value.
            item_master_tbl id = vm.item_master_tbl.FirstOrDefault(i => i.id == PropGetSet.Item_master_id);
            if (id != null)
            {
                ReloadAllCmbForStock();
                // The Uid is only written when the stock box at uidboxnumber is the Uid field.
                if (txtStock[uidboxnumber].Name == "Uid")
                {
                    txtStock[uidboxnumber].Text = id.Uid;
                }
                fillSingleItemStock(id.Uid);
            }
            PropGetSet.Item_master_id = 0;
        }
        private void hypAddNewAccount_Click(object sender, RoutedEventArgs e)
        {
            PopupCustomer pi = new PopupCustomer(String.Empty);
            pi.ShowDialog();
            // Same handoff through PropGetSet.Account_Id. Account lists are reloaded before the
            // new account is selected, so its id exists in cmb_account's items.
            vw_ac_account_master id = vm.vw_ac_account_master.FirstOrDefault(r => r.id == PropGetSet.Account_Id);
            if (id != null)
            {
                loadAccountandGodown();
                cmb_account.SelectionChanged -= cmb_account_no_SelectionChanged;
                cmb_account.SelectedValue = id.id;
                cmb_account.SelectionChanged += cmb_account_no_SelectionChanged;
            }
            PropGetSet.Account_Id = 0;
        }
        private void grdstockdetail_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Only double-clicks load a row. The row's id is copied to txtitemstockid and its
            // stock fields are filled for editing.
            if (e.ClickCount != 2) return;
            object selectitem = grdstockdetail.SelectedItem;
            if (selectitem == null) return;
            String Id = (selectitem as vw_SO_tran).id.ToString();
            if (Id == "") return;
            long id = Convert.ToInt64(Id);
            txtitemstockid.Text = "";
            txtitemstockid.Text = id.ToString();
            fillSingleDataStock(id);
        }
        private void cmb_account_no_LostFocus(object sender, RoutedEventArgs e)
        {
            // Typed text that matches no item leaves SelectedIndex at -1. The text is cleared and
            // focus returns to the combo before offering to create the account. FromMain is set to
            // 1 before the dialog opens.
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
            PopupSO_master_view_grid popup = new PopupSO_master_view_grid();
            // A new context is created before the dialog, so the following lookups in view() read
            // current database rows rather than cached ones.
            vm = new KDEDBContext(PropGetSet.Server);
            popup.ShowDialog();
            view();
        }

        /// <summary>Loads the order whose id PropGetSet.SO_tran_main_id holds (the popup's choice, or a report's).</summary>
        private void view()
        {
            // a carries the order id as a nullable long for the two tax queries below.
            var a = new { id = (Int64?)0 };
            if (PropGetSet.SO_tran_main_id == 0) return;
            perticular_tran_list.Clear();
            perticular_tran_list1.Clear();
            clearStockpage();
            SO.Clear();
            vw_SO.Clear();
            txtid.Text = PropGetSet.SO_tran_main_id.ToString();
            // SO holds the table rows used for saving, and vw_SO holds the view rows that fill the
            // stock grid.
            SO = vm.SO_tran_tbl.Where(r => r.SO_master_id == PropGetSet.SO_tran_main_id).ToList();
            vw_SO = vm.vw_SO_tran.Where(r => r.SO_master_id == PropGetSet.SO_tran_main_id).ToList();
            grdrStockReload();
            if (txtid.Text == "") return;
            SO_tran_main_tbl SO_master_id = vm.SO_tran_main_tbl.FirstOrDefault(r => r.id == PropGetSet.SO_tran_main_id);
            if (SO_master_id != null)
            {
                txt_tr_no.Text = SO_master_id.tr_no;
                txt_ref_no.Text = SO_master_id.ref_no;
                txt_tran_date.Text = Convert.ToString(SO_master_id.tr_date);
                cmb_account.SelectedValue = SO_master_id.account_id;
                cmb_godown.SelectedValue = SO_master_id.godown_id;
                txt_order_no.Text = SO_master_id.order_no;
                txt_order_date.Text = Convert.ToString(SO_master_id.order_date);
                txt_dc_no.Text = SO_master_id.dc_no;
                txt_dc_date.Text = Convert.ToString(SO_master_id.dc_date);
                txt_quatation_no.Text = SO_master_id.quatation_no;
                txt_quatation_date.Text = Convert.ToString(SO_master_id.quatation_date);
                txt_cash_paid.Text = Convert.ToString(SO_master_id.cash_paid);
                txt_due_date.Text = Convert.ToString(SO_master_id.due_date);
                chk_manual.IsChecked = SO_master_id.is_manual;
                txt_round_off.Text = Convert.ToString(SO_master_id.round_off);
                cmbSalesman.SelectedValue = SO_master_id.salesman;
                chkIncGST.IsChecked = Convert.ToBoolean(SO_master_id.incGST);
            }
            a = new { id = (Int64?)PropGetSet.SO_tran_main_id };
            foreach (var item in vm.SO_taxes_tran_tbl.Where(r => r.SO_master_id == a.id && r.status == 1).ToList())
            {
                vw_purchase_taxes_tran_tbl pur_tax = new vw_purchase_taxes_tran_tbl();
                // Database ids are stored as strings, the same type as the Guid strings that new
                // entries receive. Lookups by id therefore work for saved and new entries alike.
                pur_tax.id = Convert.ToString(item.id);
                pur_tax.percent = item.percent;
                pur_tax.perticular = item.perticular;
                pur_tax.perticular_on = item.perticular_on;
                pur_tax.amount = item.amount;
                pur_tax.plusminus = item.plusminus;
                perticular_tran_list.Add(pur_tax);
            }
            // The grid is bound to the list itself here, not to a ToList() copy as in
            // Load_Perticular.
            datagrid_perticular.ItemsSource = perticular_tran_list;
            foreach (var item in vm.SO_taxes_tran_tbl.Where(r => r.SO_master_id == a.id && r.status == 2).ToList())
            {
                vw_purchase_taxes_tran_tbl pur_tax = new vw_purchase_taxes_tran_tbl();
                pur_tax.id = Convert.ToString(item.id);
                pur_tax.percent = item.percent;
                pur_tax.perticular = item.perticular;
                pur_tax.perticular_on = item.perticular_on;
                pur_tax.amount = item.amount;
                pur_tax.plusminus = item.plusminus;
                perticular_tran_list1.Add(pur_tax);
            }
            datagrid_perticular_1.ItemsSource = perticular_tran_list1;
            SO_additional_info = vm.SO_Additional_info_tbl.FirstOrDefault(r => r.SO_master_id == a.id);
            calculate();
            PropGetSet.SO_tran_main_id = 0;
            cmb_account_no.Focus();
        }
        private void Grid_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // Modifiers must equal Control exactly, so Ctrl+Shift+P or Ctrl+Shift+F do not match.
            int c = (Keyboard.Modifiers == ModifierKeys.Control) ? 1 : 0;
            // Printing needs a loaded order (txtid set). The gross amount is passed both as words
            // and alongside the balance label text.
            if (c == 1 && Key.P == e.Key && txtid.Text != "")
            {
                var txt_total_amount_in_words = NumberToWord.WordConvert(Convert.ToDecimal(txt_gross_amount.Text));
                PrintInvoiceSetting.PrintReport(txtid.Text, "SalesOrder", true, lblBalance.Content.ToString(), txt_total_amount_in_words);
            }
            if (c == 1 && Key.F == e.Key)
            {
                btn_view_Click(null, null);
                e.Handled = true;
            }
            if (e.Key == Key.Escape)
            {
                btnClose_Click(null, null);
            }
        }
        private void txt_round_off_LostFocus(object sender, RoutedEventArgs e)
        {
            // A blank round-off becomes "0" before calculate(), so the totals always read a
            // number.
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
            // Places Sr_No first and each column whose header equals labelnameStock[i] at position
            // i + 1. For example, with labels {"Uid","Qty"} the order is Sr_No 0, Uid 1, Qty 2.
            // Columns with other headers are not moved.
            for (int i = 0; i < labelnameStock.Length; i++)
            {
                foreach (DataGridColumn dc in grdstockdetail.Columns)
                {
                    if (dc.Header.ToString() == "Sr_No")
                    {
                        dc.DisplayIndex = 0;
                    }
                    if (dc.Header.ToString() == labelnameStock[i])
                    {
                        dc.DisplayIndex = i + 1;
                    }
                }
            }
        }
        private void txt_amount_LostFocus(object sender, RoutedEventArgs e)
        {
            // An entry needs either a non-zero percent or a typed amount. A percent that is blank
            // or "0" together with a blank amount is rejected.
            if ((txt_per.Text.Trim() == "" || txt_per.Text == "0") && txt_amount.Text.Trim() == "")
            {
                MessageBox.Show("Enter Valid Perticular");
                return;
            }
            vw_purchase_taxes_tran_tbl taxtable = new vw_purchase_taxes_tran_tbl();
            // An empty txt_hid_perticular means a new entry. Otherwise it holds the id of the
            // entry being edited.
            if (txt_hid_perticular.Text == "")
            {
                taxtable.id = Guid.NewGuid().ToString();
            }
            else
            {
                string guid = txt_hid_perticular.Text.ToString();
                // When editing, the old entry is removed from the list txt_tax selects, and a new
                // object with a fresh Guid takes its place. The edited entry therefore moves to
                // the end of its list.
                if (txt_tax.Text == "1")
                {
                    taxtable = perticular_tran_list.FirstOrDefault(r => r.id == guid);
                    perticular_tran_list.Remove(taxtable);
                }else
                {
                    taxtable = perticular_tran_list1.FirstOrDefault(r => r.id == guid);
                    perticular_tran_list1.Remove(taxtable);
                }
                taxtable = new vw_purchase_taxes_tran_tbl();
                taxtable.id = Guid.NewGuid().ToString();
            } 
            taxtable.perticular_on = cmb_on.Text;
            // A non-empty, non-zero percent wins over the amount box; the amount is then derived
            // below. Only when the percent is blank or zero is the typed amount stored as a flat
            // value.
            if (!String.IsNullOrEmpty(txt_per.Text) && Convert.ToDecimal(txt_per.Text) != 0)
            {
                taxtable.amount = 0;
                taxtable.percent = Convert.ToDecimal(txt_per.Text);
            }
            else
            {
                taxtable.percent = 0;
                taxtable.amount= Convert.ToDecimal(txt_amount.Text);
            }
            taxtable.plusminus = cmb_plusminus.Text;
            taxtable.perticular = cmb_perticular.Text;
            // For the first list, a percent is taken of the total amount for index 0 and of the
            // net amount for index 1. For example, 18 percent on a total of 1000 gives 180. A
            // blank base box is set to "0" first, so the amount becomes 0. Any other index leaves
            // amount at 0.
            if(txt_tax.Text =="1")
            { 
                if (cmb_on.SelectedIndex == 0)
                {
                    if (taxtable.percent != 0)
                    {
                        if (string.IsNullOrWhiteSpace(txt_total_amount.Text)) txt_total_amount.Text = "0";
                        taxtable.amount = Convert.ToDecimal(txt_total_amount.Text) * Convert.ToDecimal(txt_per.Text) / 100;
                    }
                }else if(cmb_on.SelectedIndex == 1)
                {
                    if (taxtable.percent != 0)
                    {
                        if (string.IsNullOrWhiteSpace(txt_net_amount.Text)) txt_net_amount.Text = "0";
                        taxtable.amount = Convert.ToDecimal(txt_net_amount.Text) * Convert.ToDecimal(txt_per.Text) / 100;
                    }
                }
                perticular_tran_list.Add(taxtable);
                Load_Perticular();
                // Removing the handler before adding it keeps exactly one subscription, however
                // many entries are saved.
                datagrid_perticular.PreviewKeyDown -= Datagrid_perticular_PreviewKeyDown;
                datagrid_perticular.PreviewKeyDown += Datagrid_perticular_PreviewKeyDown;
            }
            else
            {
                // In the second list a percent is computed against the net amount for index 0
                // and against the gross amount for index 1.
                if (cmb_on.SelectedIndex == 0)
                {
                    if (taxtable.percent != 0)
                    {
                        if (string.IsNullOrWhiteSpace(txt_net_amount.Text)) txt_net_amount.Text = "0";
                        taxtable.amount = Convert.ToDecimal(txt_net_amount.Text) * Convert.ToDecimal(txt_per.Text) / 100;
                    }
                }
                else if (cmb_on.SelectedIndex == 1)
                {
                    if (taxtable.percent != 0)
                    {
                        if (string.IsNullOrWhiteSpace(txt_gross_amount.Text)) txt_gross_amount.Text = "0";
                        taxtable.amount = Convert.ToDecimal(txt_gross_amount.Text) * Convert.ToDecimal(txt_per.Text) / 100;
                    }
                }
                perticular_tran_list1.Add(taxtable);
                Load_Perticular1();
                datagrid_perticular_1.PreviewKeyDown -= Datagrid_perticular_1_PreviewKeyDown;
                datagrid_perticular_1.PreviewKeyDown += Datagrid_perticular_1_PreviewKeyDown;
            }
            // The totals are recomputed after the list changes. The panel is then hidden, and its
            // inputs and the edit id are cleared, so the next save counts as a new entry.
            calculate();
            borderTaxes.Visibility = Visibility.Hidden;
            btn_pertcular_1.Focus();
            txt_amount.Text = "";
            txt_per.Text = "";
            txt_hid_perticular.Text = "";
            cmb_perticular.SelectedIndex = -1;
        }
        private void btn_tax_add_Click(object sender, RoutedEventArgs e)
        {
            // The button saves through the same path as leaving the amount box, validation
            // included.
            txt_amount_LostFocus(null,null);
        }
        private void datagrid_perticular_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount != 2) return;
            object selectitem = datagrid_perticular.SelectedItem;
            if (selectitem == null) return;
            String ID = (selectitem as vw_purchase_taxes_tran_tbl).id.ToString();
            if (ID == "") return;
            // The panel is opened and cleared first, then filled with the entry. txt_tax is set to
            // "1", so saving replaces the entry in the first list. Only perticular_tran_list is
            // searched for the id.
            btn_add_perticular_Click(null, null);
            txt_hid_perticular.Text = ID;
            vw_purchase_taxes_tran_tbl edit = perticular_tran_list.FirstOrDefault(r => r.id == ID);
            if(edit != null)
            {
                cmb_perticular.Text = edit.perticular;
                cmb_on.Text = edit.perticular_on;
                cmb_plusminus.Text = edit.plusminus;
                txt_per.Text = Convert.ToString(edit.percent);
                txt_amount.Text = Convert.ToString(edit.amount);
                txt_tax.Text = "1";
            }
        }
        private void datagrid_perticular_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            // The id column is hidden but still generated, so each row keeps the id that the edit
            // and delete lookups use.
            if (e.PropertyName.ToString() == "id")
            {
                e.Column.Visibility = Visibility.Hidden;
                e.Cancel = false;
            }
        }
    }
}
