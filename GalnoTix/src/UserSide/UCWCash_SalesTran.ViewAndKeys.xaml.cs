/*
 * Loads a saved cash sales transaction into the form, maps keyboard shortcuts to form actions, and
 * manages the two lists of extra charges that feed the totals. view() takes the record id from
 * PropGetSet.wcash_sales_tran_main_id and reads the header, line items, status 1 and status 2
 * charges and additional info from vm. It then calls calculate() and resets that id to 0. The
 * charge entry panel borderTaxes is shared by both lists: txt_tax says which list an entry belongs
 * to, and txt_hid_perticular holds the id of the entry being edited. Double-clicking a grid row
 * fills the panel, and txt_amount_LostFocus or the add button writes the entry back and
 * recalculates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Data;
using GalnoTix.model;
using Syncfusion.ReportViewer.Wpf;
using GalnoTix.model_cs;
using System.Windows.Threading;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCWCash_SalesTran.xaml
    /// </summary>
    public partial class UCWCash_SalesTran : UserControl
    {
        /// <summary>
        /// Returns at once when the shared id is 0, which is the value it holds after a previous
        /// load has finished.
        /// </summary>
        private void view()
        {
            if (PropGetSet.wcash_sales_tran_main_id == 0)
            {
                return;
            }
            // The all-accounts handler is run here, before cmb_account.SelectedValue is set from
            // the header further down.
            chkAllAccount.IsChecked = true;
            chkAllAccount_Checked(null, null);
            // Both charge lists and the stock lists are emptied first, so loading a record does
            // not append to rows left from an earlier one.
            perticular_tran_list.Clear(); perticular_tran_list1.Clear();
            clearStockpage();
            wcash_sales.Clear(); vw_wcash_sales.Clear();
            Remaining_stock.Visibility = Visibility.Hidden;
            txtid.Text = PropGetSet.wcash_sales_tran_main_id.ToString();
            // Line items are taken from both the table and the view for the same master id, and
            // grdrStockReload runs only after both lists are filled.
            wcash_sales = vm.wcash_sales_tran_tbl.Where(r => r.wcash_sales_master_id == PropGetSet.wcash_sales_tran_main_id).ToList();
            vw_wcash_sales = vm.vw_wcash_sales_tran.Where(r => r.wcash_sales_master_id == PropGetSet.wcash_sales_tran_main_id).ToList();
            grdrStockReload();
            if (txtid.Text == "")
            {
                return;
            }
            // FirstOrDefault gives null when no header row matches; the header fields then keep
            // their current contents, but charges and totals still load.
            wcash_sales_tran_main_tbl dbqurey = vm.wcash_sales_tran_main_tbl.Where(r => r.id == PropGetSet.wcash_sales_tran_main_id).FirstOrDefault();


            if (dbqurey != null)
            {
                txt_tr_no.Text = dbqurey.tr_no;
                txt_ref_no.Text = dbqurey.ref_no;
                txt_tran_date.Text = dbqurey.tr_date.ToString();
                cmb_account.SelectedValue = dbqurey.account_id;
                cmb_godown.SelectedValue = dbqurey.godown_id;
                txt_order_no.Text = dbqurey.order_no;
                txt_order_date.Text = dbqurey.order_date.ToString();
                txt_dc_no.Text = dbqurey.dc_no;
                txt_dc_date.Text = dbqurey.dc_date.ToString();
                txt_quatation_no.Text = dbqurey.quatation_no;
                txt_quatation_date.Text = dbqurey.quatation_date.ToString();
                txt_cash_paid.Text = dbqurey.cash_paid.ToString();
                txt_due_date.Text = dbqurey.due_date.ToString();
                chk_manual.IsChecked = dbqurey.is_manual;
                txt_round_off.Text = Convert.ToString(dbqurey.round_off);
                cmbMainType.SelectedValue = dbqurey.main_type;
                cmbSalesman.SelectedValue = dbqurey.salesman;
                chkIncGST.IsChecked = Convert.ToBoolean(dbqurey.incGST);
            }
            // Status 1 charges go to the first list and grid. Each is copied into a
            // vw_purchase_taxes_tran_tbl with its id turned into a string, because the edit
            // handlers match rows by string id, the same as new rows that get Guid strings.
            var vqury = vm.wcash_sales_taxes_tran_tbl.Where(r => r.wcash_sales_master_id == PropGetSet.wcash_sales_tran_main_id && r.status == 1).ToList();
            foreach (var item in vqury)
            {
                vw_purchase_taxes_tran_tbl pp = new vw_purchase_taxes_tran_tbl();
                pp.id = Convert.ToString(item.id);
                pp.percent = item.percent;
                pp.perticular = item.perticular;
                pp.perticular_on = item.perticular_on;
                pp.amount = item.amount;
                pp.plusminus = item.plusminus;
                perticular_tran_list.Add(pp);
            }
            datagrid_perticular.ItemsSource = perticular_tran_list;

            // Status 2 charges go to the second list and grid the same way.
            var vqury1 = vm.wcash_sales_taxes_tran_tbl.Where(r => r.wcash_sales_master_id == PropGetSet.wcash_sales_tran_main_id && r.status == 2).ToList();
            foreach (var item in vqury1)
            {
                vw_purchase_taxes_tran_tbl pp = new vw_purchase_taxes_tran_tbl();
                pp.id = Convert.ToString(item.id);
                pp.percent = item.percent;
                pp.perticular = item.perticular;
                pp.perticular_on = item.perticular_on;
                pp.amount = item.amount;
                pp.plusminus = item.plusminus;
                perticular_tran_list1.Add(pp);
            }
            datagrid_perticular_1.ItemsSource = perticular_tran_list1;

            // This stays null when the record has no additional info row.
            wcash_sales_additional_info = vm.wcash_sales_Additional_info_tbl.Where(r => r.wcash_sales_master_id == PropGetSet.wcash_sales_tran_main_id).FirstOrDefault();
            // Totals are recalculated only after the header, items and both charge lists are in
            // place.
            calculate();
            // Clearing the id means a later call to view() returns early instead of loading the
            // same record again.
            PropGetSet.wcash_sales_tran_main_id = 0;
        }


        private void Grid_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // Ctrl+P and Ctrl+F need Control alone, while the Ctrl+S test below masks the
            // modifiers. For example, Ctrl+Shift+S still saves, but Ctrl+Shift+P does not print.
            int ctrl = Keyboard.Modifiers == ModifierKeys.Control ? 1 : 0;
            if (ctrl != 0 && Key.P == e.Key)
            {
                // Printing runs only when a record id is shown. The gross amount is converted to
                // words for the invoice, and Convert.ToDecimal throws if that text is not a
                // number.
                if (txtid.Text != "")
                {
                    string wordamount = NumberToWord.WordConvert(Convert.ToDecimal(txt_gross_amount.Text));
                    PrintInvoiceSetting.PrintReport(txtid.Text, "wcashOrder", true, lblBalance.Content.ToString(), wordamount);
                }
            }
            if (ctrl != 0 && Key.F == e.Key)
            {
                btn_view_Click(null, null);
                e.Handled = true;
            }

            if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                if (e.Key == Key.S)
                {
                    btn_save_Click(null, null);
                    e.Handled = true;
                }
            }
            // Escape goes through the close confirmation rather than closing directly.
            if (e.Key == Key.Escape)
            {
                btnClose_Click(null, null);
            }
        }

        private void txt_round_off_LostFocus(object sender, RoutedEventArgs e)
        {
            // An empty round-off box is reset to 0 before the totals are recalculated.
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
        /// <summary>
        /// Puts Sr_No first and places the column whose header equals labelnameStock[i] at position
        /// i + 1. For example, with labels {"Item","Qty"} the order is Sr_No 0, Item 1, Qty 2.
        /// Headers not in the array keep the positions the grid gave them.
        /// </summary>
        private void grdstockdetail_AutoGeneratedColumns(object sender, EventArgs e)
        {
            for (int i = 0; i < labelnameStock.Length; i++)
            {
                foreach (DataGridColumn col in grdstockdetail.Columns)
                {
                    if (col.Header.ToString() == "Sr_No")
                    {
                        col.DisplayIndex = 0;
                    }
                    if (col.Header.ToString() == labelnameStock[i])
                    {
                        col.DisplayIndex = i + 1;
                    }

                }
            }
        }
        private void txt_amount_LostFocus(object sender, RoutedEventArgs e)
        {
            // An entry is rejected only when the percent is blank or "0" and the amount is also
            // blank.
            if ((txt_per.Text.Trim() == "" || txt_per.Text == "0") && txt_amount.Text.Trim() == "")
            {
                MessageBox.Show("Enter Valid Perticular");
                return;
            }

            vw_purchase_taxes_tran_tbl p = new vw_purchase_taxes_tran_tbl();
            // A blank hidden id means a new charge gets a fresh Guid.
            if (txt_hid_perticular.Text == "")
            {
                p.id = Guid.NewGuid().ToString();
            }
            else
            {

                // When editing, the old entry is removed from the list chosen by txt_tax ("1"
                // means the first list, any other value the second). It is replaced by a new
                // object with a new Guid, so the edited charge moves to the end of its list.
                string guid = txt_hid_perticular.Text.ToString();
                if (txt_tax.Text == "1")
                {
                    p = perticular_tran_list.FirstOrDefault(r => r.id == guid);
                    perticular_tran_list.Remove(p);
                }
                else
                {
                    p = perticular_tran_list1.FirstOrDefault(r => r.id == guid);
                    perticular_tran_list1.Remove(p);
                }
                p = new vw_purchase_taxes_tran_tbl();
                p.id = Guid.NewGuid().ToString();
            }
            p.perticular_on = cmb_on.Text;
            // A nonzero percent wins over the amount box: the amount starts at 0 and is computed
            // from a base below. Otherwise the typed amount is used, and a non-numeric amount
            // throws.
            if (!string.IsNullOrEmpty(txt_per.Text) && Convert.ToDecimal(txt_per.Text) != 0)
            {
                p.amount = 0;
                p.percent = Convert.ToDecimal(txt_per.Text);
            }
            else
            {
                p.percent = 0;
                p.amount = Convert.ToDecimal(txt_amount.Text);
            }

            p.plusminus = cmb_plusminus.Text;
            p.perticular = cmb_perticular.Text;

            if (txt_tax.Text == "1")
            {
                // In the first list, option 0 takes the percent of txt_total_amount and option 1
                // the percent of txt_net_amount. For example, 5% of a total of 2000 gives an
                // amount of 100. With any other selection, a percent charge keeps an amount of 0.
                if (cmb_on.SelectedIndex == 0)
                {
                    if (p.percent != 0)
                    {
                        // A blank base box is set to "0" on screen so the conversion does not
                        // fail, and the charge amount becomes 0.
                        if (string.IsNullOrWhiteSpace(txt_total_amount.Text))
                        {
                            txt_total_amount.Text = "0";
                        }
                        p.amount = Convert.ToDecimal(txt_total_amount.Text) * Convert.ToDecimal(txt_per.Text) / 100;
                    }

                }
                else if (cmb_on.SelectedIndex == 1)
                {
                    if (p.percent != 0)
                    {
                        if (string.IsNullOrWhiteSpace(txt_net_amount.Text))
                        {
                            txt_net_amount.Text = "0";
                        }
                        p.amount = Convert.ToDecimal(txt_net_amount.Text) * Convert.ToDecimal(txt_per.Text) / 100;
                    }
                }
                // Load_Perticular refreshes the first grid after the list changes.
                perticular_tran_list.Add(p);
                Load_Perticular();
            }
            else
            {
                // In the second list, a percent charge on option 0 (Net Amount) uses
                // txt_net_amount and on option 1 (Gross Amount) uses txt_gross_amount.
                if (cmb_on.SelectedIndex == 0)
                {
                    if (p.percent != 0)
                    {
                        if (string.IsNullOrWhiteSpace(txt_net_amount.Text))
                        {
                            txt_net_amount.Text = "0";
                        }
                        p.amount = Convert.ToDecimal(txt_net_amount.Text) * Convert.ToDecimal(txt_per.Text) / 100;
                    }
                }
                else if (cmb_on.SelectedIndex == 1)
                {
                    if (p.percent != 0)
                    {
                        if (string.IsNullOrWhiteSpace(txt_gross_amount.Text))
                        {
                            txt_gross_amount.Text = "0";
                        }
                        p.amount = Convert.ToDecimal(txt_gross_amount.Text) * Convert.ToDecimal(txt_per.Text) / 100;
                    }
                }
                // Load_Perticular1 refreshes the second grid.
                perticular_tran_list1.Add(p);
                Load_Perticular1();
            }
            // After recalculating, the panel is hidden and its inputs are cleared so the next
            // entry starts blank. txt_tax is not reset and keeps its last value.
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
            // The add button uses the same path as leaving the amount box.
            txt_amount_LostFocus(null, null);
        }

        private void datagrid_perticular_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A double-click opens the charge panel and then fills it from the selected row of the
            // first list. The hidden id is set after the panel is opened, so the next save
            // replaces this row.
            if (e.ClickCount == 2)
            {
                var selectedItem = datagrid_perticular.SelectedItem;
                if (selectedItem != null)
                {
                    var id = (selectedItem as vw_purchase_taxes_tran_tbl).id.ToString();
                    if (id != "")
                    {
                        btn_add_perticular_Click(null, null);
                        txt_hid_perticular.Text = id;


                        var query = perticular_tran_list.FirstOrDefault(r => r.id == id);
                        if (query != null)
                        {
                            cmb_perticular.Text = query.perticular;
                            cmb_on.Text = query.perticular_on;
                            cmb_plusminus.Text = query.plusminus;
                            txt_per.Text = Convert.ToString(query.percent);
                            txt_amount.Text = Convert.ToString(query.amount);
                            // "1" sends the edited entry back to the first list.
                            txt_tax.Text = "1";
                        }
                    }
                }
            }
        }

        private void datagrid_perticular_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            // The id column is hidden but stays bound, so the double-click handler can still read
            // the row id.
            if (e.PropertyName.ToString() == "id")
            {
                e.Column.Visibility = Visibility.Hidden;
                e.Cancel = false;
            }
        }

        private void datagrid_perticular_1_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Same as the first grid, but it reads from the second list and sets txt_tax to "2".
            if (e.ClickCount == 2)
            {
                var selectedItem = datagrid_perticular_1.SelectedItem;
                if (selectedItem != null)
                {
                    var id = (selectedItem as vw_purchase_taxes_tran_tbl).id.ToString();
                    if (id != "")
                    {
                        btn_add_perticular_Click(null, null);
                        txt_hid_perticular.Text = id;


                        var query = perticular_tran_list1.FirstOrDefault(r => r.id == id);
                        if (query != null)
                        {
                            cmb_perticular.Text = query.perticular;
                            cmb_on.Text = query.perticular_on;
                            cmb_plusminus.Text = query.plusminus;
                            txt_per.Text = Convert.ToString(query.percent);
                            txt_amount.Text = Convert.ToString(query.amount);
                            txt_tax.Text = "2";
                        }
                    }
                }
            }
        }

        private void datagrid_perticular_1_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            // Hides the id column of the second grid in the same way.
            if (e.PropertyName.ToString() == "id")
            {
                e.Column.Visibility = Visibility.Hidden;
                e.Cancel = false;
            }
        }

        /// <summary>
        /// Clears the form by swapping in a new instance, which discards all entered state. The
        /// parent must be a ContentControl.
        /// </summary>
        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            (this.Parent as ContentControl).Content = new UCWCash_SalesTran();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // No is the default answer, so pressing Enter on the prompt keeps the form open. Yes
            // replaces the control with the home page.
            if (MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
            {
                (this.Parent as ContentControl).Content = new UCHomePage();
            }
        }


    }
}
