/*
 * Loads a saved sales transaction into the sales entry form, runs its keyboard shortcuts, and
 * edits the two lists of extra charges (particulars) shown in two grids. view() takes the
 * transaction id from PropGetSet.sales_tran_main_id and fills the header fields, item rows and
 * both particular lists. It then calls calculate() and sets the id back to 0. Double-clicking a
 * particular row opens the editor with the row's id in txt_hid_perticular and its list (1 or 2) in
 * txt_tax. txt_amount_LostFocus uses those two fields to add a new row or replace an existing one,
 * then recalculates.
 */
using GalnoTix.model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GalnoTix.UserSide
{
    public partial class UCSalesTran : UserControl
    {
        void view()
        {
            // An id of 0 means nothing is waiting to be loaded, so the form is left untouched.
            if (PropGetSet.sales_tran_main_id == 0)
            {
                return;
            }

            // Both particular lists are emptied first so rows from a previously shown transaction
            // do not remain in the grids.
            perticular_tran_list.Clear();
            perticular_tran_list1.Clear();

            chkAllAccount.IsChecked = true;
            // The handler is called directly because setting IsChecked in code raises Checked only
            // when the value changes, and the box may already be checked.
            chkAllAccount_Checked(null, null);

            clearStockpage();
            sales.Clear();
            vw_sales.Clear();
            Remaining_stock.Visibility = System.Windows.Visibility.Hidden;
            txtid.Text = PropGetSet.sales_tran_main_id.ToString();
            // Item rows come from two sources with the same master id: the table rows into sales
            // and the view rows into vw_sales. grdrStockReload then redraws the stock grid.
            sales = vm.sales_tran_tbl
                .Where(r => r.sales_master_id == PropGetSet.sales_tran_main_id).ToList();
            vw_sales = vm.vw_sales_tran.Where(r => r.sales_master_id == PropGetSet.sales_tran_main_id).ToList();
            grdrStockReload();

            if (txtid.Text == "")
            {
                return;
            }

            // If no header record exists, the header fields keep their current text, but the
            // particulars and totals below still load.
            var mn = vm.sales_tran_main_tbl.FirstOrDefault(r => r.id == PropGetSet.sales_tran_main_id);
            if (mn != null)
            {
                txt_tr_no.Text = mn.tr_no;
                txt_ref_no.Text = mn.ref_no;
                // Convert.ToString turns a null date into an empty string, so a missing date shows
                // as a blank box.
                txt_tran_date.Text = Convert.ToString(mn.tr_date);

                cmb_account.SelectedValue = mn.account_id;
                cmb_godown.SelectedValue = mn.godown_id;

                txt_order_no.Text = mn.order_no;
                txt_order_date.Text = Convert.ToString(mn.order_date);

                txt_dc_no.Text = mn.dc_no;
                txt_dc_date.Text = Convert.ToString(mn.dc_date);

                txt_quatation_no.Text = mn.quatation_no;
                txt_quatation_date.Text = Convert.ToString(mn.quatation_date);

                txt_cash_paid.Text = Convert.ToString(mn.cash_paid);
                txt_due_date.Text = Convert.ToString(mn.due_date);

                chk_manual.IsChecked = mn.is_manual;
                txt_round_off.Text = Convert.ToString(mn.round_off);
                cmbMainType.SelectedValue = mn.main_type;
                cmbSalesman.SelectedValue = mn.salesman;
                chkIncGST.IsChecked = Convert.ToBoolean(mn.incGST);
            }

            // Status 1 rows go to the first grid and status 2 rows to the second, matching the
            // "1"/"2" values used in txt_tax when editing. Each row is copied into a grid row
            // whose id is the database id as text.
            foreach (var pr in vm.sales_taxes_tran_tbl.Where(r => r.sales_master_id == PropGetSet.sales_tran_main_id && r.status == 1).ToList())
            {
                var su = new vw_purchase_taxes_tran_tbl();
                su.id = Convert.ToString(pr.id);
                su.percent = pr.percent;
                su.perticular = pr.perticular;
                su.perticular_on = pr.perticular_on;
                su.amount = pr.amount;
                su.plusminus = pr.plusminus;
                perticular_tran_list.Add(su);
            }
            datagrid_perticular.ItemsSource = perticular_tran_list;

            foreach (var pr in vm.sales_taxes_tran_tbl.Where(r => r.sales_master_id == PropGetSet.sales_tran_main_id && r.status == 2).ToList())
            {
                var su = new vw_purchase_taxes_tran_tbl();
                su.id = Convert.ToString(pr.id);
                su.percent = pr.percent;
                su.perticular = pr.perticular;
                su.perticular_on = pr.perticular_on;
                su.amount = pr.amount;
                su.plusminus = pr.plusminus;
                perticular_tran_list1.Add(su);
            }
            datagrid_perticular_1.ItemsSource = perticular_tran_list1;

            // This is null when the transaction has no additional-info row.
            sales_additional_info = vm.sales_Additional_info_tbl
                .FirstOrDefault(r => r.sales_master_id == PropGetSet.sales_tran_main_id);
            // calculate runs only after items and both particular lists are loaded, so totals
            // include every charge.
            calculate();

            // Resetting the id makes a later call with no newly set id return at the first check.
            PropGetSet.sales_tran_main_id = 0;
        }
        private void Grid_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // This requires Ctrl alone, so Ctrl+Shift+P or Ctrl+Shift+F does nothing. The Ctrl+S
            // check below uses a bit mask and also fires with extra modifiers.
            var a = Keyboard.Modifiers == ModifierKeys.Control ? 1 : 0;
  

            if (a == 1 && Key.P == e.Key && txtid.Text != "")
            {
                // The gross amount text is converted to decimal for the amount in words, so an
                // empty or non-numeric gross amount throws here.
                var res = model_cs.NumberToWord.WordConvert(Convert.ToDecimal(txt_gross_amount.Text));
                PrintInvoiceSetting.PrintReport(txtid.Text, "Invoice", true, lblBalance.Content.ToString(), res);
            }
            if (a == 1 && Key.F == e.Key)
            {
                btn_view_Click(null, null);
                e.Handled = true;
            }
            if (((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
                    && e.Key == Key.S)
            {
                btn_save_Click(null, null);
                e.Handled = true;
            }
            if (e.Key == Key.Escape)
            {
                // Escape goes through the same Yes/No confirmation as the Close button.
                btnClose_Click(null, null);
            }
        }
        private void txt_round_off_LostFocus(object sender, RoutedEventArgs e)
        {
            // An emptied round-off box is set to "0" so calculate sees a number.
            if (txt_round_off.Text == "")
            {
                txt_round_off.Text = "0";
            }
            calculate();
        }
        #region taxes:build
        private void btn_tax_close_Click(object sender, RoutedEventArgs e)
        {
            borderTaxes.Visibility = Visibility.Hidden;
        }
        #endregion
        private void grdstockdetail_AutoGeneratedColumns(object sender, EventArgs e)
        {
            // Each column whose header matches labelnameStock[i] is moved to position i+1, and
            // Sr_No is pinned to 0. For example, labels {"Item","Qty"} give Sr_No 0, Item 1, Qty
            // 2.
            for (int i = 0; i < labelnameStock.Length; i++)
            {
                foreach (DataGridColumn dataGridColumn in grdstockdetail.Columns)
                {
                    if (dataGridColumn.Header.ToString() == "Sr_No")
                    {
                        dataGridColumn.DisplayIndex = 0;
                    }
                    if (dataGridColumn.Header.ToString() == labelnameStock[i])
                    {
                        dataGridColumn.DisplayIndex = i + 1;
                    }

                }
            }
        }
   
        private void txt_amount_LostFocus(object sender, RoutedEventArgs e)
        {
            // A row needs either a nonzero percent or an amount. A percent of "0" with a blank
            // amount is rejected.
            if ((txt_per.Text.Trim() == "" || txt_per.Text == "0") && (txt_amount.Text.Trim() == ""))
            {
                MessageBox.Show("Enter Valid Perticular");
                return;
            }

            var su = new vw_purchase_taxes_tran_tbl();
            // No hidden id means a new row. Otherwise the old row is removed from the list named
            // by txt_tax and replaced by a fresh row with a new Guid, so an edited row moves to
            // the end of its grid.
            if (txt_hid_perticular.Text == "")
            {
                su.id = Guid.NewGuid().ToString();
            }
            else
            {
                var guid = txt_hid_perticular.Text.ToString();
                if (txt_tax.Text == "1")
                {
                    su = perticular_tran_list.FirstOrDefault(r => r.id == guid);
                    perticular_tran_list.Remove(su);
                }
                else
                {
                    su = perticular_tran_list1.FirstOrDefault(r => r.id == guid);
                    perticular_tran_list1.Remove(su);
                }
                su = new vw_purchase_taxes_tran_tbl();
                su.id = Guid.NewGuid().ToString();
            }

            su.perticular_on = cmb_on.Text;
            // A nonzero percent takes priority: amount is set to 0 here and computed from a base
            // below. Without a percent, the typed amount is used as a fixed charge.
            if (!string.IsNullOrEmpty(txt_per.Text) && Convert.ToDecimal(txt_per.Text) != 0)
            {
                su.amount = 0;
                su.percent = Convert.ToDecimal(txt_per.Text);
            }
            else
            {
                su.percent = 0;
                su.amount = Convert.ToDecimal(txt_amount.Text);
            }
            su.plusminus = cmb_plusminus.Text;
            su.perticular = cmb_perticular.Text;

            if (txt_tax.Text == "1")
            {
                // In the first list, "on" index 0 takes the percent of the total amount and index
                // 1 takes it of the net amount. For example, a total of 1000 at 18 gives 180. Any
                // other index leaves the amount at 0.
                if (cmb_on.SelectedIndex == 0 && su.percent != 0)
                {
                    if (string.IsNullOrWhiteSpace(txt_total_amount.Text)) { txt_total_amount.Text = "0"; }

                    su.amount = (Convert.ToDecimal(txt_total_amount.Text) *
                                 Convert.ToDecimal(txt_per.Text)) / 100;
                }
                else if (cmb_on.SelectedIndex == 1 && su.percent != 0)
                {
                    if (string.IsNullOrWhiteSpace(txt_net_amount.Text)) { txt_net_amount.Text = "0"; }

                    su.amount = (Convert.ToDecimal(txt_net_amount.Text) *
                                 Convert.ToDecimal(txt_per.Text)) / 100;
                }

                perticular_tran_list.Add(su);
                Load_Perticular();
            }
            else
            {
                // In the second list, the bases shift one step: index 0 uses the net amount and
                // index 1 uses the gross amount.
                if (cmb_on.SelectedIndex == 0 && su.percent != 0)
                {
                    if (string.IsNullOrWhiteSpace(txt_net_amount.Text)) { txt_net_amount.Text = "0"; }

                    su.amount = (Convert.ToDecimal(txt_net_amount.Text) *
                                 Convert.ToDecimal(txt_per.Text)) / 100;
                }
                else if (cmb_on.SelectedIndex == 1 && su.percent != 0)
                {
                    if (string.IsNullOrWhiteSpace(txt_gross_amount.Text)) { txt_gross_amount.Text = "0"; }
                    su.amount = (Convert.ToDecimal(txt_gross_amount.Text) * Convert.ToDecimal(txt_per.Text)) / 100;
                }

                perticular_tran_list1.Add(su);
                Load_Perticular1();
            }

            // Totals are recalculated after the list changes. The editor fields are then cleared,
            // and clearing txt_hid_perticular makes the next save add a row instead of replacing
            // one.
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
            // The Add button runs the same add-or-replace path as leaving the amount box.
            txt_amount_LostFocus(null, null);
        }
        private void datagrid_perticular_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                // Row editing starts only on a double click with a selected row whose id is not
                // empty.
                var id = datagrid_perticular.SelectedItem;
                if (id == null) return;
                var ID = ((id as vw_purchase_taxes_tran_tbl).id).ToString();
                if (ID == "") return;

                // The editor is opened first and then filled from the row. txt_tax is set to "1"
                // so saving replaces the row in the first list.
                btn_add_perticular_Click(null, null);
                txt_hid_perticular.Text = ID;
                var res = perticular_tran_list.FirstOrDefault(r => r.id == ID);
                if (res != null)
                {
                    cmb_perticular.Text = res.perticular;
                    cmb_on.Text = res.perticular_on;
                    cmb_plusminus.Text = res.plusminus;
                    txt_per.Text = Convert.ToString(res.percent);
                    txt_amount.Text = Convert.ToString(res.amount);
                    txt_tax.Text = "1";
                }
            }
        }
        private void datagrid_perticular_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            if (e.PropertyName.ToString() == "id")
            {
                e.Column.Visibility = System.Windows.Visibility.Hidden;
                // The id column is still generated but hidden, because edits look rows up by it.
                e.Cancel = false;
            }
        }
        private void datagrid_perticular_1_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                var id = datagrid_perticular_1.SelectedItem;
                if (id == null) return;
                var ID = ((id as vw_purchase_taxes_tran_tbl).id).ToString();
                if (ID == "") return;

                // Same as the first grid, except txt_tax is set to "2" so saving replaces the row
                // in the second list.
                btn_add_perticular_Click(null, null);
                txt_hid_perticular.Text = ID;
                var res = perticular_tran_list1.FirstOrDefault(r => r.id == ID);
                if (res != null)
                {
                    cmb_perticular.Text = res.perticular;
                    cmb_on.Text = res.perticular_on;
                    cmb_plusminus.Text = res.plusminus;
                    txt_per.Text = Convert.ToString(res.percent);
                    txt_amount.Text = Convert.ToString(res.amount);
                    txt_tax.Text = "2";
                }
            }
        }
        private void datagrid_perticular_1_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            if (e.PropertyName.ToString() == "id")
            {
                e.Column.Visibility = Visibility.Hidden;
                e.Cancel = false;
            }
        }
      //--------------------------------------BUTTON CLICK-----------------------------------------
        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            // Clearing swaps in a brand-new UCSalesTran in the parent ContentControl, dropping all
            // state of this instance. The parent must be a ContentControl.
            var a = this.Parent as ContentControl;
            a.Content = new UCSalesTran();
        }
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // The dialog defaults to No, and only Yes replaces this control with the home page.
            if (MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
            {
                var a = this.Parent as ContentControl;
                a.Content = new UCHomePage();
            }

        }


    }
}
