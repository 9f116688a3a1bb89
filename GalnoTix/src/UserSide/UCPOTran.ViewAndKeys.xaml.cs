/*
 * Loads a saved purchase order into this screen, handles its keyboard shortcuts and edits the two
 * lists of extra charges or taxes. btn_view_Click shows a modal picker, then view() reads the
 * order id from the shared static PropGetSet.PO_tran_main_id. view() fills the item lists, header
 * fields and charge lists, runs calculate() and resets that id to 0. A charge row is edited by
 * double-clicking it, which fills the tax panel and sets txt_tax to "1" or "2" to name its list.
 * txt_amount_LostFocus then swaps in a new row with an amount worked out from a base total, and
 * recalculates.
 */
using GalnoTix.Popup;
using GalnoTix.UserSide;
using GalnoTix.model;
using GalnoTix.model_cs;
using Microsoft.Win32;
using Syncfusion.XlsIO;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GalnoTix.UserSide
{
    public partial class UCPOTran : UserControl
    {
        /// <summary>
        /// Opens the order picker and loads whatever order id is set once it closes.
        /// </summary>
        private void btn_view_Click(object sender, RoutedEventArgs e)
        {
            PopupPO_master_view_grid popup = new PopupPO_master_view_grid();
            // A new context is made before loading so the queries in view() read current rows
            // rather than entities tracked by the previous context.
            this.vm = new KDEDBContext(PropGetSet.Server);

            popup.ShowDialog();
            // Runs only after the modal dialog closes; if no id was set it returns at once and the
            // screen keeps its current order.
            view();
        }

        /// <summary>Loads the order whose id PropGetSet.PO_tran_main_id holds (the picker's choice, or a report's).</summary>
        private void view()
        {
            // Zero means no order was chosen, and this guard comes before any clearing so the
            // current screen is kept.
            if (PropGetSet.PO_tran_main_id == 0)
            {
                return;
            }

            // Every list is emptied first so rows from the previously shown order cannot mix with
            // the new one's.
            perticular_tran_list.Clear();
            perticular_tran_list1.Clear();
            clearStockpage();
            PO.Clear();
            vw_PO.Clear();
            txtid.Text = PropGetSet.PO_tran_main_id.ToString();
            // PO holds the editable item rows and vw_PO the view rows; both are filled before
            // grdrStockReload() so the reload sees the new order's items.
            PO = vm.PO_tran_tbl.Where(r => r.PO_master_id == PropGetSet.PO_tran_main_id).ToList();
            vw_PO = vm.vw_PO_tran.Where(r => r.PO_master_id == PropGetSet.PO_tran_main_id).ToList();
            grdrStockReload();

            // txtid was just set from a non-zero id, so this block always runs here.
            if (txtid.Text != "")
            {
                // If no header row matches, the header fields are left as they were while the
                // charges are still loaded.
                PO_tran_main_tbl PO_tran_main_tbl = vm.PO_tran_main_tbl.FirstOrDefault(r => r.id == PropGetSet.PO_tran_main_id);
                if (PO_tran_main_tbl != null)
                {
                    txt_tr_no.Text = PO_tran_main_tbl.tr_no;
                    txt_ref_no.Text = PO_tran_main_tbl.ref_no;
                    txt_tran_date.Text = Convert.ToString(PO_tran_main_tbl.tr_date);
                    cmb_account.SelectedValue = PO_tran_main_tbl.account_id;
                    cmb_godown.SelectedValue = PO_tran_main_tbl.godown_id;
                    txt_order_no.Text = PO_tran_main_tbl.order_no;
                    txt_order_date.Text = Convert.ToString(PO_tran_main_tbl.order_date);
                    txt_dc_no.Text = PO_tran_main_tbl.dc_no;
                    txt_dc_date.Text = Convert.ToString(PO_tran_main_tbl.dc_date);
                    txt_quatation_no.Text = PO_tran_main_tbl.quatation_no;
                    txt_quatation_date.Text = Convert.ToString(PO_tran_main_tbl.quatation_date);
                    txt_cash_paid.Text = Convert.ToString(PO_tran_main_tbl.cash_paid);
                    txt_due_date.Text = Convert.ToString(PO_tran_main_tbl.due_date);
                    chk_manual.IsChecked = PO_tran_main_tbl.is_manual;
                    txt_round_off.Text = Convert.ToString(PO_tran_main_tbl.round_off);
                    // Convert.ToBoolean turns a null stored value into false, so the box is
                    // unchecked rather than indeterminate.
                    chkIncGST.IsChecked = Convert.ToBoolean(PO_tran_main_tbl.incGST);
                }

                // Rows with status 1 go to the first charges grid and rows with status 2 to the
                // second; ids become strings so they share the id format used for new GUID rows.
                foreach (PO_taxes_tran_tbl r in vm.PO_taxes_tran_tbl.Where(r => r.PO_master_id == PropGetSet.PO_tran_main_id && r.status == 1).ToList())
                {
                    vw_purchase_taxes_tran_tbl perticular = new vw_purchase_taxes_tran_tbl();
                    perticular.id = Convert.ToString(r.id);
                    perticular.percent = r.percent;
                    perticular.perticular = r.perticular;
                    perticular.perticular_on = r.perticular_on;
                    perticular.amount = r.amount;
                    perticular.plusminus = r.plusminus;
                    perticular_tran_list.Add(perticular);
                }
                datagrid_perticular.ItemsSource = perticular_tran_list;
                foreach (PO_taxes_tran_tbl r in vm.PO_taxes_tran_tbl.Where(r => r.PO_master_id == PropGetSet.PO_tran_main_id && r.status == 2).ToList())
                {
                    vw_purchase_taxes_tran_tbl perticular = new vw_purchase_taxes_tran_tbl();
                    perticular.id = Convert.ToString(r.id);
                    perticular.percent = r.percent;
                    perticular.perticular = r.perticular;
                    perticular.perticular_on = r.perticular_on;
                    perticular.amount = r.amount;
                    perticular.plusminus = r.plusminus;
                    perticular_tran_list1.Add(perticular);
                }
                datagrid_perticular_1.ItemsSource = perticular_tran_list1;

                // Stays null when the order has no additional-info row.
                PO_additional_info = vm.PO_Additional_info_tbl.FirstOrDefault(r => r.PO_master_id == PropGetSet.PO_tran_main_id);

                // Runs after both charge lists are filled so the totals include them.
                calculate();
            }
            // Resetting the shared id makes a later call without a new choice return early instead
            // of reloading this order.
            PropGetSet.PO_tran_main_id = 0;
        }

        /// <summary>
        /// Ctrl+P prints the loaded order, Ctrl+F opens the picker, Ctrl+S saves and Escape asks to
        /// close the screen.
        /// </summary>
        private void Grid_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // This test needs Control alone, so Ctrl+Shift+P or Ctrl+Shift+F do nothing, while the
            // Ctrl+S test below only checks that Control is among the held modifiers.
            int ctrl = (Keyboard.Modifiers == ModifierKeys.Control) ? 1 : 0;
            if (ctrl == 1 && Key.P == e.Key && txtid.Text != "")
            {
                // txt_gross_amount must hold a decimal here, because it is converted to give the
                // amount in words.
                string amount_word = NumberToWord.WordConvert(Convert.ToDecimal(txt_gross_amount.Text));
                PrintInvoiceSetting.PrintReport(txtid.Text, "PurchaseOrder", true, lblBalance.Content.ToString(), amount_word);
            }
            if (ctrl == 1 && e.Key == Key.F)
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

        private void txt_round_off_LostFocus(object sender, RoutedEventArgs e)
        {
            // An empty round-off becomes "0" so calculate() reads a number.
            if (txt_round_off.Text == "")
            {
                txt_round_off.Text = "0";
            }
            calculate();
        }

        private void btn_tax_close_Click(object sender, RoutedEventArgs e)
        {
            borderTaxes.Visibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// Places the Sr_No column first and each column named in labelnameStock at its index plus
        /// one; with labelnameStock {"Item","Qty"}, Sr_No goes to 0, Item to 1 and Qty to 2.
        /// </summary>
        private void grdstockdetail_AutoGeneratedColumns(object sender, EventArgs e)
        {
            for (int j = 0; j < labelnameStock.Length; j++)
            {
                foreach (DataGridColumn column in grdstockdetail.Columns)
                {
                    if (column.Header.ToString() == "Sr_No")
                    {
                        column.DisplayIndex = 0;
                    }
                    if (column.Header.ToString() == labelnameStock[j])
                        column.DisplayIndex = (j + 1);
                }
            }
        }

        private void txt_amount_LostFocus(object sender, RoutedEventArgs e)
        {
            // A row needs a non-zero percent or an amount; when a percent is given, the typed
            // amount is ignored.
            if ((txt_per.Text.Trim() == "" || txt_per.Text == "0") && txt_amount.Text.Trim() == "")
            {
                MessageBox.Show("Enter Valid Perticular");
                return;
            }
            vw_purchase_taxes_tran_tbl perticular = new vw_purchase_taxes_tran_tbl();

            // An empty hidden id means a new row; otherwise the row with that id is removed from
            // the list txt_tax names.
            if (txt_hid_perticular.Text == "")
            {
                perticular.id = Guid.NewGuid().ToString();
            }
            else
            {
                string guid = txt_hid_perticular.Text.ToString();
                if (txt_tax.Text == "1")
                {
                    perticular = (perticular_tran_list.FirstOrDefault(r => r.id == guid));
                    perticular_tran_list.Remove(perticular);
                }
                else
                {
                    perticular = (perticular_tran_list1.FirstOrDefault(r => r.id == guid));
                    perticular_tran_list1.Remove(perticular);
                }
                // The edited row is replaced by a new object with a new GUID, so after an edit it
                // sits at the end of its list.
                perticular = new vw_purchase_taxes_tran_tbl();
                perticular.id = Guid.NewGuid().ToString();
            }

            perticular.perticular_on = cmb_on.Text;

            // A non-zero percent wins and the amount is worked out below; otherwise the row keeps
            // a fixed amount and a percent of 0.
            if (!string.IsNullOrEmpty(txt_per.Text) && Convert.ToDecimal(txt_per.Text) != 0)
            {
                perticular.amount = 0;
                perticular.percent = Convert.ToDecimal(txt_per.Text);
            }
            else
            {
                perticular.percent = 0;
                perticular.amount = Convert.ToDecimal(txt_amount.Text);
            }
            perticular.plusminus = cmb_plusminus.Text;

            perticular.perticular = cmb_perticular.Text;
            // For the first list, cmb_on index 0 takes the percent of txt_total_amount and index 1
            // of txt_net_amount; 18 percent on 1000 gives an amount of 180. Any other index leaves
            // a percent row's amount at 0.
            if (txt_tax.Text == "1")
            {
                if (cmb_on.SelectedIndex == 0)
                {
                    if (perticular.percent != 0)
                    {
                        if (string.IsNullOrWhiteSpace(txt_total_amount.Text))
                        {
                            txt_total_amount.Text = "0";
                        }
                        perticular.amount = Convert.ToDecimal(txt_total_amount.Text) * Convert.ToDecimal(txt_per.Text) / 100;
                    }
                }
                if (cmb_on.SelectedIndex == 1)
                {
                    if (perticular.percent != 0)
                    {
                        if (string.IsNullOrWhiteSpace(txt_net_amount.Text))
                        {
                            txt_net_amount.Text = "0";
                        }
                        perticular.amount = Convert.ToDecimal(txt_net_amount.Text) * Convert.ToDecimal(txt_per.Text) / 100;
                    }
                }

                perticular_tran_list.Add(perticular);
                Load_Perticular();

                datagrid_perticular.PreviewKeyDown += new KeyEventHandler(Datagrid_perticular_PreviewKeyDown);
            }
            else
            {

                // For the second list the bases are txt_net_amount for index 0 and
                // txt_gross_amount for index 1.
                if (cmb_on.SelectedIndex == 0)
                {
                    if (perticular.percent != 0)
                    {
                        if (string.IsNullOrWhiteSpace(txt_net_amount.Text))
                        {
                            txt_net_amount.Text = "0";
                        }
                        perticular.amount = Convert.ToDecimal(txt_net_amount.Text) * Convert.ToDecimal(txt_per.Text) / 100;
                    }
                }
                else if (cmb_on.SelectedIndex == 1)
                {
                    if (perticular.percent != 0)
                    {
                        if (string.IsNullOrWhiteSpace(txt_gross_amount.Text))
                        {
                            txt_gross_amount.Text = "0";
                        }
                        perticular.amount = Convert.ToDecimal(txt_gross_amount.Text) * Convert.ToDecimal(txt_per.Text) / 100;
                    }
                }
                perticular_tran_list1.Add(perticular);
                Load_Perticular1();

                datagrid_perticular_1.PreviewKeyDown += new KeyEventHandler(Datagrid_perticular_1_PreviewKeyDown);
            }

            // Totals are recalculated with the changed row, then the panel is hidden and its
            // inputs cleared; clearing the hidden id makes the next entry a new row.
            calculate();
            borderTaxes.Visibility = Visibility.Collapsed;
            btn_pertcular_1.Focus();

            txt_amount.Text = "";
            txt_per.Text = "";
            txt_hid_perticular.Text = "";
            cmb_perticular.SelectedIndex = -1;
        }

        private void btn_tax_add_Click(object sender, RoutedEventArgs e)
        {
            // The add button goes through the same path as leaving the amount box.
            txt_amount_LostFocus(null, null);
        }

        private void datagrid_perticular_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A double-click loads the selected row into the tax panel for editing.
            if (e.ClickCount == 2)
            {
                object si = datagrid_perticular.SelectedItem;
                if (si == null)
                {
                    return;
                }
                string ID = (si as vw_purchase_taxes_tran_tbl).id.ToString();
                if (ID == "")
                {
                    return;
                }
                btn_add_perticular_Click(null, null);
                txt_hid_perticular.Text = ID;
                vw_purchase_taxes_tran_tbl perticular = perticular_tran_list.FirstOrDefault(r => r.id == ID);
                if (perticular != null)
                {
                    cmb_perticular.Text = perticular.perticular;
                    cmb_on.Text = perticular.perticular_on;
                    cmb_plusminus.Text = perticular.plusminus;
                    txt_per.Text = Convert.ToString(perticular.percent);
                    txt_amount.Text = Convert.ToString(perticular.amount);
                    // "1" tells txt_amount_LostFocus to remove the old row from the first list
                    // when the edit is saved.
                    txt_tax.Text = "1";
                }

            }
        }

        private void datagrid_perticular_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            // The id column is generated but collapsed, so each row keeps its id for editing while
            // the grid does not show it.
            if (e.PropertyName.ToString() == "id")
            {
                e.Column.Visibility = Visibility.Collapsed;
                e.Cancel = false;
            }

        }
        private void datagrid_perticular_1_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Same as the first grid's double-click, for the second list.
            if (e.ClickCount == 2)
            {
                object si = datagrid_perticular_1.SelectedItem;
                if (si == null)
                {
                    return;
                }
                string ID = (si as vw_purchase_taxes_tran_tbl).id.ToString();
                if (ID == "")
                {
                    return;
                }
                btn_add_perticular_Click(null, null);
                txt_hid_perticular.Text = ID;
                vw_purchase_taxes_tran_tbl perticular = perticular_tran_list1.FirstOrDefault(r => r.id == ID);
                if (perticular != null)
                {
                    cmb_perticular.Text = perticular.perticular;
                    cmb_on.Text = perticular.perticular_on;
                    cmb_plusminus.Text = perticular.plusminus;
                    txt_per.Text = Convert.ToString(perticular.percent);
                    txt_amount.Text = Convert.ToString(perticular.amount);
                    // "2" makes the save remove the old row from the second list.
                    txt_tax.Text = "2";
                }
            }
        }

        private void datagrid_perticular_1_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            if (e.PropertyName.ToString() == "id")
            {
                e.Column.Visibility = Visibility.Collapsed;
                e.Cancel = false;
            }
        }

        /// <summary>
        /// Resets the screen by putting a new instance of this control in the parent
        /// ContentControl, so all lists and fields start empty.
        /// </summary>
        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            (this.Parent as ContentControl).Content = new UCPOTran();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // No is the default answer, so pressing Enter keeps the screen open.
            MessageBoxResult result = MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
            if (result == MessageBoxResult.Yes)
            {
                (this.Parent as ContentControl).Content = new UCHomePage();
            }
        }

        /// <summary>
        /// Printing runs only when an order is loaded; unlike Ctrl+P, this path sets
        /// PropGetSet.FromPrintButton to 1 first.
        /// </summary>
        private void btn_print_Click(object sender, RoutedEventArgs e)
        {
            if (txtid.Text != "")
            {
                PropGetSet.FromPrintButton = 1;
                string amount_word = NumberToWord.WordConvert(Convert.ToDecimal(txt_gross_amount.Text));
                PrintInvoiceSetting.PrintReport(txtid.Text, "PurchaseOrder", true, lblBalance.Content.ToString(), amount_word);
            }
        }

        /// <summary>
        /// Recomputes every item's totals, in both item lists, under the new GST setting before
        /// reloading the grid and the order totals.
        /// </summary>
        private void chkIncGST_Click(object sender, RoutedEventArgs e)
        {
            foreach (vw_PO_tran r in vw_PO)
            {
                populate_item_total(r);
            }

            foreach (PO_tran_tbl r in PO)
            {
                populate_item_total(r);
            }
            grdrStockReload();
            calculate();
            original_rate = "";
        }

        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Opens the help video for the "Purchase Order" topic.
            PropGetSet.OpenYoutubeHelp("Purchase Order");
        }
    }
}
