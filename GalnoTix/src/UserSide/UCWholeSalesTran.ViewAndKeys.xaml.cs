/*
 * Loads a saved wholesale transaction into this form and handles the screen's shortcut keys, the
 * taxes/charges popup, the stock grid's column order and navigation away from the screen. view()
 * reads the pending id from PropGetSet and reloads the line items from vm. It then fills the
 * header fields and the two tax lists, calls calculate(), and clears the id so a later call
 * returns at once unless a new id is set. The popup edits one of the two tax lists, chosen by
 * txt_tax ("1" or "2"). txt_hid_perticular holds the id of the row being replaced, and
 * txt_amount_LostFocus commits the edit and recalculates.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity.Validation;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GalnoTix.model;
using GalnoTix.model_cs;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCWholeSalesTran.xaml
    /// </summary>
    public partial class UCWholeSalesTran : UserControl
    {
        void view()
        {
            long tran_main_id = PropGetSet.wholesales_tran_main_id;
            // Zero means no transaction is waiting to be shown, so the form is left exactly as it
            // is.
            if (tran_main_id == 0)
                return;

            chkAllAccount.IsChecked = true;
            chkAllAccount_Checked(null, null);
            // Every list is emptied before reloading so that rows from a previously shown
            // transaction do not stay mixed in with the new ones.
            perticular_tran_list.Clear();
            perticular_tran_list1.Clear();
            clearStockpage();
            wholesales.Clear();
            vw_wholesales.Clear();
            Remaining_stock.Visibility = Visibility.Hidden;
            txtid.Text = PropGetSet.wholesales_tran_main_id.ToString();
            // Both the table rows and the view rows are filtered by the same master id; the stock
            // grid reload that follows works from these lists.
            wholesales = vm.wholesales_tran_tbl.Where(r => r.wholesales_master_id == PropGetSet.wholesales_tran_main_id).ToList();
            vw_wholesales = vm.vw_wholesales_tran.Where(r => r.wholesales_master_id == PropGetSet.wholesales_tran_main_id).ToList();
            
            grdrStockReload();
            if (txtid.Text=="")
            {
                return;
            }
            // If no header row exists, the header fields keep whatever they held before, but the
            // tax rows and additional info below still load.
            wholesales_tran_main_tbl pt = vm.wholesales_tran_main_tbl.Where(r => r.id == PropGetSet.wholesales_tran_main_id).FirstOrDefault();
            if (pt != null)
            {
                txt_tr_no.Text = pt.tr_no;
                txt_ref_no.Text = pt.ref_no;
                txt_tran_date.Text = Convert.ToString(pt.tr_date);
                cmb_account.SelectedValue = pt.account_id;
                cmb_godown.SelectedValue = pt.godown_id;
                txt_order_no.Text = pt.order_no;
                txt_order_date.Text = Convert.ToString(pt.order_date);
                txt_dc_no.Text = pt.dc_no;
                txt_dc_date.Text = Convert.ToString(pt.dc_date);
                txt_quatation_no.Text = pt.quatation_no;
                txt_quatation_date.Text = Convert.ToString(pt.quatation_date);
                txt_cash_paid.Text = Convert.ToString(pt.cash_paid);
                txt_due_date.Text = Convert.ToString(pt.due_date);
                chk_manual.IsChecked = pt.is_manual;
                txt_round_off.Text = Convert.ToString(pt.round_off);
                cmbMainType.SelectedValue = pt.main_type;
                cmbSalesman.SelectedValue = pt.salesman;
                chkIncGST.IsChecked = Convert.ToBoolean(pt.incGST);
            }
            {
                // Tax rows with status 1 feed the first grid; the next block loads status 2 rows
                // into the second grid.
                var ids = tran_main_id;
                List<wholesales_taxes_tran_tbl> s_perticular =
                    (from r in vm.wholesales_taxes_tran_tbl
                     where r.wholesales_master_id == ids
                     && r.status == 1
                     select r).ToList();
                foreach (var i in s_perticular)
                {
                    // Stored rows are copied into vw_purchase_taxes_tran_tbl with the id as a
                    // string, the same shape the popup uses for rows it adds with Guid ids.
                    var obj = new model.vw_purchase_taxes_tran_tbl();
                    obj.id = Convert.ToString(i.id);
                    obj.percent = i.percent;
                    obj.perticular = i.perticular;
                    obj.perticular_on = i.perticular_on;
                    obj.amount = i.amount;
                    obj.plusminus = i.plusminus;
                    perticular_tran_list.Add(obj);
                }
                datagrid_perticular.ItemsSource = perticular_tran_list;
            }
            {
                var ids = tran_main_id;
                List<wholesales_taxes_tran_tbl> s_perticular =
                    (from r in vm.wholesales_taxes_tran_tbl
                     where r.wholesales_master_id == ids
                     && r.status == 2
                     select r).ToList();
                foreach (var i in s_perticular)
                {
                    var obj = new model.vw_purchase_taxes_tran_tbl();
                    obj.id = Convert.ToString(i.id);
                    obj.percent = i.percent;
                    obj.perticular = i.perticular;
                    obj.perticular_on = i.perticular_on;
                    obj.amount = i.amount;
                    obj.plusminus = i.plusminus;
                    perticular_tran_list1.Add(obj);
                }
                datagrid_perticular_1.ItemsSource = perticular_tran_list1;
            }

            {
                var ids = tran_main_id;
                // This is null when the transaction has no additional-info row.
                wholesales_additional_info = vm.wholesales_Additional_info_tbl.Where(r => r.wholesales_master_id == ids).FirstOrDefault();
            }

            // Totals are recalculated only after the line items and both tax lists are in place.
            calculate();

            PropGetSet.wholesales_tran_main_id = 0;

        }
        private void Grid_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // k is 1 only when Control is the sole modifier, whereas the Ctrl+S test below masks
            // the modifiers, so Ctrl+Shift+S still saves.
            var k = (Keyboard.Modifiers == ModifierKeys.Control ? 1 : 0);
            if (k != 0)
            {
                if (Key.P == e.Key)
                {
                    if (txtid.Text != "")
                    {
                        // Convert.ToDecimal throws a FormatException if the gross amount box is
                        // empty or not numeric, so printing expects totals to have been
                        // calculated.
                        string w = NumberToWord.WordConvert(Convert.ToDecimal(txt_gross_amount.Text));
                        PrintInvoiceSetting.PrintReport(txtid.Text, "wsaleOrder", true, lblBalance.Content.ToString(), w);
                    }
                }
                if (Key.F == e.Key)	// Searcg sales tran
                {
                    btn_view_Click(null, null);
                    e.Handled = true;
                    return;
                }
            }
            if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control && e.Key == Key.S)/*Short cut key for save record*/
            {
                btn_save_Click(null, null);
                e.Handled = true;
                return;
            }
            if (e.Key == Key.Escape)
            {
                btnClose_Click(null, null);
            }
        }
        /// <summary>
        /// An emptied round-off box is reset to "0" so that calculate() always reads a number.
        /// </summary>
        private void txt_round_off_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txt_round_off.Text == "")
            {
                txt_round_off.Text = "0";
            }
            calculate();
        }

        private void btn_tax_close_Click(object sender, RoutedEventArgs e)
        {
            this.borderTaxes.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// For each index i in labelnameStock, the column whose header matches labelnameStock[i] is
        /// moved to position i + 1, and Sr_No is pinned at 0. For example, {"Item","Qty"} gives
        /// Sr_No 0, Item 1 and Qty 2.
        /// </summary>
        private void grdstockdetail_AutoGeneratedColumns(object sender, EventArgs e)
        {
            for (int i = 0; i < labelnameStock.Length; i++)
            {
                foreach (DataGridColumn column in grdstockdetail.Columns)
                {
                    if (column.Header.ToString() == "Sr_No")
                    {
                        column.DisplayIndex = 0;
                    }
                    if (column.Header.ToString() == labelnameStock[i])
                    {
                        column.DisplayIndex = i + 1;
                    }
                }
            }
        }
        /// <summary>
        /// Commits the popup's values as a tax row in the list chosen by txt_tax, then refreshes
        /// that grid and the totals. It is also run by btn_tax_add_Click.
        /// </summary>
        private void txt_amount_LostFocus(object sender, RoutedEventArgs e)
        {
            // An empty or zero percent with an empty amount means there is nothing to compute, so
            // no row is added.
            if ((txt_per.Text.Trim() == "" || txt_per.Text == "0") && txt_amount.Text.Trim() == "")
            {
                MessageBox.Show("Enter Valid Perticular");
                return;
            }
            var obj = new model.vw_purchase_taxes_tran_tbl();

            // With no hidden id the row is new. Otherwise the old row is removed from its list and
            // a fresh object with a new Guid is built, so an edit becomes a remove followed by an
            // add at the end of the list.
            if (txt_hid_perticular.Text == "")
            { obj.id = (Guid.NewGuid()).ToString(); }
            else
            {
                string id = txt_hid_perticular.Text.ToString();
                if (txt_tax.Text == "1")
                {
                    obj = perticular_tran_list.FirstOrDefault(r => r.id == id); perticular_tran_list.Remove(obj);
                }
                else
                {
                    obj = perticular_tran_list1.FirstOrDefault(r => r.id == id); perticular_tran_list1.Remove(obj);
                }
                obj = new model.vw_purchase_taxes_tran_tbl(); obj.id = (Guid.NewGuid()).ToString();
            }
            obj.perticular_on = cmb_on.Text;
            // A nonzero percent wins over a typed amount. The amount is then reset to 0 here and
            // recomputed from a base below; otherwise the percent is 0 and the typed amount is
            // used.
            if (!string.IsNullOrEmpty(txt_per.Text) && Convert.ToDecimal(txt_per.Text) != 0)
            {
                obj.amount = 0; obj.percent = Convert.ToDecimal(txt_per.Text);
            }
            else {
                obj.percent = 0; obj.amount = Convert.ToDecimal(txt_amount.Text);
            }
            obj.plusminus = cmb_plusminus.Text;
            obj.perticular = cmb_perticular.Text;

            if (txt_tax.Text == "1")
            {
                // For the first list, index 0 of cmb_on takes the percent of the total amount and
                // index 1 takes it of the net amount. For example, a total of 1000 at 5 percent
                // gives an amount of 50.
                if (cmb_on.SelectedIndex == 0)
                {
                    if (obj.percent != 0)
                    {
                        // An empty base box is set to "0" first so the conversion cannot fail and
                        // the amount comes out as 0.
                        if (string.IsNullOrWhiteSpace(txt_total_amount.Text)) { txt_total_amount.Text = "0"; }
                        obj.amount = Convert.ToDecimal(txt_total_amount.Text) * Convert.ToDecimal(txt_per.Text) / 100;}
                }
                if (cmb_on.SelectedIndex == 1)
                {
                    if (obj.percent != 0)
                    {
                        if (string.IsNullOrWhiteSpace(txt_net_amount.Text)) { txt_net_amount.Text = "0"; }
                        obj.amount = Convert.ToDecimal(txt_net_amount.Text) * Convert.ToDecimal(txt_per.Text) / 100;
                    }
                }
                perticular_tran_list.Add(obj);
                Load_Perticular();
            }
            else
            {
                // For the second list only index 1 (net amount) is computed, so a percent row with
                // index 0 keeps an amount of 0.
                if (cmb_on.SelectedIndex == 1)
                {
                    if (obj.percent != 0)
                    {
                        if (string.IsNullOrWhiteSpace(txt_net_amount.Text)) { txt_net_amount.Text = "0"; }
                        obj.amount = Convert.ToDecimal(txt_net_amount.Text) * Convert.ToDecimal(txt_per.Text) / 100;
                    }
                }
                perticular_tran_list1.Add(obj);
                Load_Perticular1();
            }
            // After the totals are recalculated, the popup is hidden and its inputs are cleared so
            // the next entry starts blank and is treated as new.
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
            txt_amount_LostFocus(null, null);
        }



        /// <summary>
        /// A double click on a row opens the popup and fills it from that row. Setting
        /// txt_hid_perticular and txt_tax to "1" makes the next commit replace this row in the
        /// first list.
        /// </summary>
        private void datagrid_perticular_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                object item = datagrid_perticular.SelectedItem;
                if (item == null)
                    return;
                string ID = (item as vw_purchase_taxes_tran_tbl).id.ToString();
                if (ID == "")
                    return;
                btn_add_perticular_Click(null, null);
                // The id is written after btn_add_perticular_Click runs, so it is in place when
                // the edit is committed.
                txt_hid_perticular.Text = ID;
                var obj = perticular_tran_list.FirstOrDefault(r => r.id == ID);
                if (obj != null)
                {
                    cmb_perticular.Text = obj.perticular;
                    cmb_on.Text = obj.perticular_on;
                    cmb_plusminus.Text = obj.plusminus;
                    txt_per.Text = Convert.ToString(obj.percent);
                    txt_amount.Text = Convert.ToString(obj.amount);
                    txt_tax.Text = "1";
                }
            }
        }

        /// <summary>
        /// The id column is still generated (Cancel stays false) but hidden, so rows keep their ids
        /// for editing without showing them.
        /// </summary>
        private void datagrid_perticular_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            if (e.PropertyName.ToString() == "id")
            {
                e.Column.Visibility = System.Windows.Visibility.Hidden;
                e.Cancel = false;
            }
        }

        /// <summary>
        /// Same as the first grid's handler, but it reads from perticular_tran_list1 and sets
        /// txt_tax to "2" so the commit replaces the row in the second list.
        /// </summary>
        private void datagrid_perticular_1_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                object item = datagrid_perticular_1.SelectedItem;
                if (item == null)
                    return;
                string ID = (item as vw_purchase_taxes_tran_tbl).id.ToString();
                if (ID == "")
                    return;
                btn_add_perticular_Click(null, null);
                txt_hid_perticular.Text = ID;
                var obj = perticular_tran_list1.FirstOrDefault(r => r.id == ID);
                if (obj != null)
                {
                    cmb_perticular.Text = obj.perticular;
                    cmb_on.Text = obj.perticular_on;
                    cmb_plusminus.Text = obj.plusminus;
                    txt_per.Text = Convert.ToString(obj.percent);
                    txt_amount.Text = Convert.ToString(obj.amount);
                    txt_tax.Text = "2";
                }
            }
        }

        private void datagrid_perticular_1_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            if (e.PropertyName.ToString() == "id")
            {
                e.Column.Visibility = System.Windows.Visibility.Hidden;
                e.Cancel = false;
            }
        }
        /// <summary>
        /// Replaces this control in its parent with a new instance, which drops every unsaved value
        /// and list on the form.
        /// </summary>
        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            var a = this.Parent as ContentControl;
            a.Content = new UCWholeSalesTran();
        }
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // Defaults to No, so pressing Enter on the prompt keeps the screen open.
            MessageBoxResult res = System.Windows.MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
            if (res == MessageBoxResult.Yes)
            {
                // On Yes the parent ContentControl is switched to the home page, discarding any
                // unsaved changes.
                var a = this.Parent as ContentControl;
                a.Content = new UCHomePage();
            }
        }
    }
}
