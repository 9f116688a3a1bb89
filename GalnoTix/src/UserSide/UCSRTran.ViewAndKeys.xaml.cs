/*
 * Loads a saved sale-return record into the UCSRTran form, answers keyboard shortcuts, and manages
 * two lists of tax and charge rows along with the print, email, close and salesman actions. view
 * reads the record id from PropGetSet.SR_tran_main_id and fills the item lists SR and vw_SR, the
 * header fields, the two tax lists (split by status 1 and 2) and the additional info. It then
 * calls calculate and resets the id to 0. Tax rows are added or edited through
 * txt_amount_LostFocus, which reads txt_hid_perticular to find the row being edited and txt_tax to
 * choose the list. Many handlers call one another directly with null sender and event arguments.
 */
using GalnoTix.model;
using GalnoTix.Popup;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GalnoTix.model_cs;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCSRTran.xaml
    /// </summary>
    public partial class UCSRTran : UserControl
    {
        #region view
        /// <summary>
        /// Does nothing unless PropGetSet.SR_tran_main_id holds a record id. Because the id is set
        /// back to 0 at the end, a second call does nothing until the id is set again.
        /// </summary>
        private void view()
        {
            if (PropGetSet.SR_tran_main_id == 0)
                return;

            //----------------- load grid and account and godown
            chkAllAccount.IsChecked = true;
            // Runs loadAccountandGodown through the checkbox handler, passing nulls. This happens
            // before cmb_account and cmb_godown are given the stored ids further down.
            chkAllAccount_Checked(null, null);

            // Empties both tax lists and both item lists so that rows from a previously shown
            // record are not mixed into this one.
            perticular_tran_list.Clear();
            perticular_tran_list1.Clear();
            clearStockpage();
            SR.Clear();
            vw_SR.Clear();

            txtid.Text = PropGetSet.SR_tran_main_id.ToString();
            // SR and vw_SR are filtered by the same master id, so they describe the same items of
            // this return.
            SR = (from r in vm.SR_tran_tbl
                  where r.SR_master_id == PropGetSet.SR_tran_main_id
                  select r).ToList();
            vw_SR = (from r in vm.vw_SR_tran
                     where r.SR_master_id == PropGetSet.SR_tran_main_id
                     select r).ToList();

            grdrStockReload();

            if (txtid.Text == "")
                return;

            // If no header row matches, the header fields keep whatever they held before, but the
            // tax lists and additional info below still load.
            SR_tran_main_tbl sales = vm.SR_tran_main_tbl.FirstOrDefault(r => r.id == PropGetSet.SR_tran_main_id);
            if (sales != null)
            {
                txt_tr_no.Text = sales.tr_no;
                txt_ref_no.Text = sales.ref_no;
                txt_tran_date.Text = Convert.ToString(sales.tr_date);
                cmb_account.SelectedValue = sales.account_id;
                cmb_godown.SelectedValue = sales.godown_id;
                txt_order_no.Text = sales.order_no;
                txt_order_date.Text = Convert.ToString(sales.order_date);
                txt_dc_no.Text = sales.dc_no;
                txt_dc_date.Text = Convert.ToString(sales.dc_date);
                txt_quatation_no.Text = sales.quatation_no;
                txt_quatation_date.Text = Convert.ToString(sales.quatation_date);
                txt_cash_paid.Text = Convert.ToString(sales.cash_paid);
                txt_due_date.Text = Convert.ToString(sales.due_date);
                chk_manual.IsChecked = sales.is_manual;
                txt_round_off.Text = Convert.ToString(sales.round_off);
                cmbSalesman.SelectedValue = sales.salesman;
                chkIncGST.IsChecked = Convert.ToBoolean(sales.incGST);
            }

            //------------------Tax 1 and 2---------------
            var ID = PropGetSet.SR_tran_main_id;
            //------------------Tax 1
            foreach (var item in vm.SR_taxes_tran_tbl.Where(r => (r.SR_master_id == ID && r.status == 1)).ToList())
            {
                // Rows with status 1 go to the first tax list and rows with status 2 go to the
                // second. The stored numeric id becomes a string, and the edit handlers find rows
                // by comparing that string.
                vw_purchase_taxes_tran_tbl objTemp = new vw_purchase_taxes_tran_tbl();
                objTemp.id = Convert.ToString(item.id);
                objTemp.percent = item.percent;
                objTemp.perticular = item.perticular;
                objTemp.perticular_on = item.perticular_on;
                objTemp.amount = item.amount;
                objTemp.plusminus = item.plusminus;
                perticular_tran_list.Add(objTemp);
            }
            datagrid_perticular.ItemsSource = perticular_tran_list;
            //-------------------Tax 2
            foreach (var item in vm.SR_taxes_tran_tbl.Where(r => (r.SR_master_id == ID && r.status == 2)).ToList())
            {
                vw_purchase_taxes_tran_tbl objTemp = new vw_purchase_taxes_tran_tbl();
                objTemp.id = Convert.ToString(item.id);
                objTemp.percent = item.percent;
                objTemp.perticular = item.perticular;
                objTemp.perticular_on = item.perticular_on;
                objTemp.amount = item.amount;
                objTemp.plusminus = item.plusminus;
                perticular_tran_list1.Add(objTemp);
            }
            datagrid_perticular_1.ItemsSource = perticular_tran_list1;

            //----------Other Info-------------
            SR_additional_info = vm.SR_Additional_info_tbl.FirstOrDefault(r => r.SR_master_id == ID);

            //------------Calculate -------------------
            calculate();

            // Clears the shared id so the record is not loaded again by a later call.
            PropGetSet.SR_tran_main_id = 0;
        }
        #endregion

        #region Keypress/Button Click

        /// <summary>
        /// Ctrl+P and Ctrl+F compare Modifiers for equality, so they fire only when Control is the
        /// sole modifier held. Ctrl+S uses a bitwise test, so it also fires when other modifiers
        /// are held with Control. Escape goes through the close confirmation.
        /// </summary>
        private void Grid_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            int ctrlKey = Keyboard.Modifiers == ModifierKeys.Control ? 1 : 0;

            if (ctrlKey == 1 && Key.P == e.Key && txtid.Text != "")
            {
                // Convert.ToDecimal throws if txt_gross_amount holds empty or non-numeric text.
                string amount = NumberToWord.WordConvert(Convert.ToDecimal(txt_gross_amount.Text));
                PrintInvoiceSetting.PrintReport(txtid.Text, "SROrder", true,lblBalance.Content.ToString(), amount);
            }

            if (ctrlKey == 1 && Key.F == e.Key)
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
        /// An empty round-off box is set to "0" before calculate runs.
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
            borderTaxes.Visibility = Visibility.Hidden;
        }
        #endregion

        #region grid stock detail /add one row and pertucular
        /// <summary>
        /// Orders the grid columns by their position in labelnameStock, with Sr_No fixed first. For
        /// example, with labelnameStock {"Item","Qty"}, Sr_No gets index 0, Item gets 1 and Qty
        /// gets 2.
        /// </summary>
        private void grdstockdetail_AutoGeneratedColumns(object sender, EventArgs e)
        {

            for (int i = 0; i < labelnameStock.Length; i++)
            {
                foreach (var item in grdstockdetail.Columns)
                {
                    if (item.Header.ToString() == "Sr_No") { item.DisplayIndex = 0; }
                    if (item.Header.ToString() == labelnameStock[i])
                    {
                        item.DisplayIndex = i + 1;
                    }
                }
            }
        }

        /// <summary>
        /// Rejects the entry only when the percent is empty or "0" and the amount is also empty.
        /// For example, percent "5" with an empty amount goes ahead.
        /// </summary>
        private void txt_amount_LostFocus(object sender, RoutedEventArgs e)
        {
            if ((txt_per.Text.Trim() == "" || txt_per.Text == "0") && txt_amount.Text.Trim() == "")
            {
                MessageBox.Show("Enter Valid Perticular");
                return;
            }

            //------Calculate Amount---------
            vw_purchase_taxes_tran_tbl objTemp = new vw_purchase_taxes_tran_tbl();

            //------New or Edit---------            
            if (txt_hid_perticular.Text == "")
            {

                objTemp.id = Guid.NewGuid().ToString();

            }
            else
            {
                // When editing, the old row is removed from the list that txt_tax selects. A new
                // object with a new Guid takes its place, so the edited row is appended at the end
                // of the list.
                var guid = txt_hid_perticular.Text.ToString();
                if (txt_tax.Text == "1")
                {
                    objTemp = perticular_tran_list.FirstOrDefault(r => r.id == guid);
                    perticular_tran_list.Remove(objTemp);
                }
                else
                {
                    objTemp = perticular_tran_list1.FirstOrDefault(r => r.id == guid);
                    perticular_tran_list1.Remove(objTemp);
                }

                objTemp = new vw_purchase_taxes_tran_tbl
                {
                    id = Guid.NewGuid().ToString()
                };
            }

            objTemp.perticular_on = cmb_on.Text;
            //--------------Amount-------------
            if (!string.IsNullOrEmpty(txt_per.Text) && Convert.ToDecimal(txt_per.Text) != 0)
            {
                objTemp.amount = 0;
                objTemp.percent = Convert.ToDecimal(txt_per.Text);
            }
            else
            {
                objTemp.percent = 0;
                objTemp.amount = Convert.ToDecimal(txt_amount.Text);
            }

            objTemp.plusminus = cmb_plusminus.Text;
            objTemp.perticular = cmb_perticular.Text;

            // In the first list, cmb_on index 0 applies the percent to txt_total_amount and index
            // 1 applies it to txt_net_amount. For example, a total of 1000 at 5 percent gives
            // 1000*5/100 = 50. An empty base box is set to "0" first.
            if (txt_tax.Text == "1")
            {
                if (cmb_on.SelectedIndex == 0)
                {
                    if (objTemp.percent != 0)
                    {
                        if (String.IsNullOrWhiteSpace(txt_total_amount.Text))
                        {
                            txt_total_amount.Text = "0";
                        }
                        objTemp.amount = Convert.ToDecimal(txt_total_amount.Text) * Convert.ToDecimal(txt_per.Text) / 100;
                    }
                }

                if (cmb_on.SelectedIndex == 1)
                {
                    if (objTemp.percent != 0)
                    {
                        if (String.IsNullOrWhiteSpace(txt_net_amount.Text))
                        {
                            txt_net_amount.Text = "0";
                        }
                        objTemp.amount = Convert.ToDecimal(txt_net_amount.Text) * Convert.ToDecimal(txt_per.Text) / 100;
                    }
                }
                perticular_tran_list.Add(objTemp);
                Load_Perticular();
                // Each added row subscribes the handler again, and += does not check for an
                // existing subscription, so the handler runs once per subscription made.
                datagrid_perticular.PreviewKeyDown += Datagrid_perticular_PreviewKeyDown;
            }
            else
            {

                // In the second list, only cmb_on index 1 computes from txt_net_amount. With any
                // other selection, a percent row keeps the amount of 0 set above.
                if (cmb_on.SelectedIndex == 1)
                {
                    if (objTemp.percent != 0)
                    {
                        if (String.IsNullOrWhiteSpace(txt_net_amount.Text))
                        {
                            txt_net_amount.Text = "0";
                        }
                        objTemp.amount = Convert.ToDecimal(txt_net_amount.Text) * Convert.ToDecimal(txt_per.Text) / 100;
                    }
                }
                perticular_tran_list1.Add(objTemp);
                Load_Perticular1();
                datagrid_perticular_1.PreviewKeyDown += Datagrid_perticular_1_PreviewKeyDown;
            }

            // Totals are recalculated after the list changes. The inputs are then cleared, and the
            // empty txt_hid_perticular makes the next entry a new row.
            calculate();//Calculate Amount

            borderTaxes.Visibility = Visibility.Hidden;
            btn_pertcular_1.Focus();

            //-------Clear Perticular--- 
            txt_amount.Text = "";
            txt_per.Text = "";
            txt_hid_perticular.Text = "";
            cmb_perticular.SelectedIndex = -1;
        }

        /// <summary>
        /// The add button reuses the same add-or-edit logic as leaving the amount box.
        /// </summary>
        private void btn_tax_add_Click(object sender, RoutedEventArgs e)
        {
            txt_amount_LostFocus(null, null);
        }

        /// <summary>
        /// On a double-click, runs the add-button handler first, then stores the row id in
        /// txt_hid_perticular and copies the row's values into the panel. txt_tax "1" makes the
        /// next save replace this row in the first list.
        /// </summary>
        private void datagrid_perticular_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                var selctedItem = datagrid_perticular.SelectedItem;

                if (selctedItem == null)
                {
                    return;
                }
                var ID = (selctedItem as vw_purchase_taxes_tran_tbl).id.ToString();
                if (ID == "")
                    return;

                btn_add_perticular_Click(null, null);
                txt_hid_perticular.Text = ID;
                var objTemp = perticular_tran_list.FirstOrDefault(r => r.id == ID);
                if (objTemp != null)
                {
                    cmb_perticular.Text = objTemp.perticular;
                    cmb_on.Text = objTemp.perticular_on;
                    cmb_plusminus.Text = objTemp.plusminus;
                    txt_per.Text = Convert.ToString(objTemp.percent);
                    txt_amount.Text = Convert.ToString(objTemp.amount);
                    txt_tax.Text = "1";
                }
            }
        }

        /// <summary>
        /// Hides the generated id column so the row key is not shown, while the column is still
        /// created.
        /// </summary>
        private void datagrid_perticular_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            if (e.PropertyName.ToString() == "id")
            {
                e.Column.Visibility = Visibility.Hidden;
                e.Cancel = false;
            }
        }

        /// <summary>
        /// Works the same way as the first grid, but for the second list; txt_tax "2" routes the
        /// save to perticular_tran_list1.
        /// </summary>
        private void datagrid_perticular_1_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                var selctedItem = datagrid_perticular_1.SelectedItem;

                if (selctedItem == null)
                {
                    return;
                }
                var ID = (selctedItem as vw_purchase_taxes_tran_tbl).id.ToString();
                if (ID == "")
                    return;

                btn_add_perticular_Click(null, null);
                txt_hid_perticular.Text = ID;
                var objTemp = perticular_tran_list1.FirstOrDefault(r => r.id == ID);
                if (objTemp != null)
                {
                    cmb_perticular.Text = objTemp.perticular;
                    cmb_on.Text = objTemp.perticular_on;
                    cmb_plusminus.Text = objTemp.plusminus;
                    txt_per.Text = Convert.ToString(objTemp.percent);
                    txt_amount.Text = Convert.ToString(objTemp.amount);
                    txt_tax.Text = "2";
                }
            }
        }

        /// <summary>
        /// Hides the id column of the second grid, just as for the first.
        /// </summary>
        private void datagrid_perticular_1_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            if (e.PropertyName.ToString() == "id")
            {
                e.Column.Visibility = Visibility.Hidden;
                e.Cancel = false;
            }
        }
        #endregion

        #region Other Button

        /// <summary>
        /// Replaces this control with a fresh UCSRTran, which discards every unsaved value. The
        /// parent must be a ContentControl; with any other parent the cast gives null.
        /// </summary>
        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
           (this.Parent as ContentControl).Content = new UCSRTran();
        }

        /// <summary>
        /// The question defaults to No, so pressing Enter keeps the form open. Yes swaps in the
        /// home page.
        /// </summary>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
            {
                 (this.Parent as ContentControl).Content = new UCHomePage();
            }
        }

        #endregion

        #region Account & godown & with All account

        /// <summary>
        /// Reloads the account and godown lists whenever the checkbox is checked; view also calls
        /// it directly.
        /// </summary>
        private void chkAllAccount_Checked(object sender, RoutedEventArgs e)
        {
            loadAccountandGodown();
        }

        #endregion

        #region Calculate and caption

        /// <summary>
        /// Text that matches no list item (SelectedIndex -1) is cleared. Answering OK sets
        /// PropGetSet.FromMain to 1 and opens the employee popup, then reads
        /// PropGetSet.Employee_Account_Id after the dialog closes.
        /// </summary>
        private void cmbSalesman_LostFocus(object sender, RoutedEventArgs e)
        {
            if (cmbSalesman.Text != "" && cmbSalesman.SelectedIndex == -1)
            {
                cmbSalesman.Text = "";
                cmbSalesman.Focus();

                if (MessageBox.Show("Invalid Salesman. Do you want to add Salesman?", "Warning",
                MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    PropGetSet.FromMain = 1; PopupEmployeeAccount pm = new PopupEmployeeAccount(string.Empty);
                    pm.ShowDialog();
                    vw_ac_account_master a = vm.vw_ac_account_master.FirstOrDefault(r => r.id == PropGetSet.Employee_Account_Id);
                    if (a != null)
                    {
                        LoadSalesMan();
                        // cmb_account_no_SelectionChanged is detached while the new salesman is
                        // selected, so that handler does not run for this selection.
                        cmbSalesman.SelectionChanged -= cmb_account_no_SelectionChanged;
                        cmbSalesman.SelectedValue = a.id;
                        cmbSalesman.SelectionChanged += cmb_account_no_SelectionChanged;
                    }
                    // Resets the shared id so a later lookup does not pick up this salesman again.
                    PropGetSet.Employee_Account_Id = 0;
                }
            }
        }

        /// <summary>
        /// Sets PropGetSet.FromPrintButton to 1 before printing. The Ctrl+P path does not set it.
        /// </summary>
        private void btn_print_Click(object sender, RoutedEventArgs e)
        {
            if (txtid.Text != "")
            {
                PropGetSet.FromPrintButton = 1;
                string amount = NumberToWord.WordConvert(Convert.ToDecimal(txt_gross_amount.Text));
                PrintInvoiceSetting.PrintReport(txtid.Text, "SROrder", true, lblBalance.Content.ToString(), amount);
            }
        }


        /// <summary>
        /// Recomputes each item's total in both vw_SR and SR through populate_item_total, then
        /// reloads the grid and recalculates. original_rate is cleared afterwards.
        /// </summary>
        private void chkIncGST_Click(object sender, RoutedEventArgs e)
        {
            foreach (var item in vw_SR)
            {
                populate_item_total(item);
            }

            foreach (var item in SR)
            {
                populate_item_total(item);
            }

            grdrStockReload();
            calculate();

            original_rate = "";
        }

        #endregion

        #region email

        /// <summary>
        /// Prints first when a record id is present. It then builds a sales_tran_main_tbl from the
        /// header boxes, setting the date only when text is present and turning an empty gross
        /// amount into "0".
        /// </summary>
        private void btn_email_Click(object sender, RoutedEventArgs e)
        {
            if (txtid.Text != "")
            {
                PropGetSet.FromPrintButton = 1;
                string amount1 = NumberToWord.WordConvert(Convert.ToDecimal(txt_gross_amount.Text));
                PrintInvoiceSetting.PrintReport(txtid.Text, "SROrder", true, lblBalance.Content.ToString(), amount1);
            }

            sales_tran_main_tbl saletran = new sales_tran_main_tbl();
            saletran.tr_no = txt_tr_no.Text;
            saletran.ref_no = txt_ref_no.Text;
            if (!String.IsNullOrWhiteSpace(txt_tran_date.Text))
            {
                saletran.tr_date = Convert.ToDateTime(txt_tran_date.Text);
            }
            if (string.IsNullOrEmpty(txt_gross_amount.Text.Trim()))
            {
                txt_gross_amount.Text = "0";
            }
            saletran.gross_amount = Convert.ToDecimal(txt_gross_amount.Text);

            vw_ac_account_master cust = cmb_account.SelectedItem as vw_ac_account_master;
            // Passes the header and the selected customer to the background worker. If the worker
            // is still busy, this request is dropped without any message.
            Param pm = new Param();
            pm.sales = saletran;
            pm.cust = cust;
            pm.frommain = true;

            if (!worker.IsBusy)
                worker.RunWorkerAsync(pm);
        }

        #endregion

        /// <summary>
        /// Opens the help entry named "Sale Return" through PropGetSet.OpenYoutubeHelp.
        /// </summary>
        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            PropGetSet.OpenYoutubeHelp("Sale Return");
        }
    }
}
