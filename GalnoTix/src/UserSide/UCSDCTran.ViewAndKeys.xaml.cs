/*
 * Loads a saved SDC transaction into the form, handles keyboard shortcuts, and maintains two
 * separate lists of charge or tax rows that feed the totals. view() takes the id handed over in
 * PropGetSet.SDC_tran_main_id and fills the header fields, the item lists SDC and vw_SDC, and both
 * charge grids. It then runs calculate() and resets the shared id. Charge rows are built in the
 * tax panel by txt_amount_LostFocus, where txt_tax picks the target list and txt_hid_perticular
 * holds the id of a row being edited. A double-click on a grid row loads that row back into the
 * panel. Print and email both call PrintInvoiceSetting.PrintReport with the gross amount in words.
 */
using GalnoTix.Popup;
using GalnoTix.model;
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
    public partial class UCSDCTran : UserControl
    {
        /// <summary>
        /// Does anything only while PropGetSet.SDC_tran_main_id is nonzero, and sets it back to 0
        /// at the end. A second call therefore does nothing until another screen sets the id again.
        /// </summary>
        private void view()
        {
            // Starts with a null id so the same anonymous type can be reassigned with the real id
            // further down; the charge and additional-info queries compare against context.id.
            var context = new { id = new long?() };

            if (PropGetSet.SDC_tran_main_id != 0)
            {
                // Both charge lists are emptied first; without this, opening another transaction
                // would append its rows to the ones already shown.
                perticular_tran_list.Clear();
                perticular_tran_list1.Clear();
                chkAllAccount.IsChecked = true;
                // Called directly because setting IsChecked to a value it already has raises no
                // Checked event, and the account and godown lists must be loaded either way.
                chkAllAccount_Checked(null, null);
                clearStockpage();
                SDC.Clear();
                vw_SDC.Clear();
                Remaining_stock.Visibility = Visibility.Hidden;
                txtid.Text = PropGetSet.SDC_tran_main_id.ToString();
                // Both item lists are materialised with ToList so later edits and grdrStockReload
                // work on in-memory copies.
                SDC = vm.SDC_tran_tbl.Where(r => r.SDC_master_id == PropGetSet.SDC_tran_main_id).ToList();
                vw_SDC = vm.vw_SDC_tran.Where(r => r.SDC_master_id == PropGetSet.SDC_tran_main_id).ToList();
                grdrStockReload();

                // txtid was just filled from a nonzero id, so this branch is always taken here.
                if (txtid.Text != "")
                {
                    var tr = vm.SDC_tran_main_tbl.FirstOrDefault(r => r.id == PropGetSet.SDC_tran_main_id);
                    if (tr != null)
                    {
                        txt_tr_no.Text = tr.tr_no;
                        txt_ref_no.Text = tr.ref_no;
                        // Convert.ToString turns a null value into an empty string, so missing
                        // dates leave the box blank.
                        txt_tran_date.Text = Convert.ToString(tr.tr_date);
                        cmb_account.SelectedValue = tr.account_id;
                        cmb_godown.SelectedValue = tr.godown_id;
                        txt_order_no.Text = tr.order_no;
                        txt_order_date.Text = Convert.ToString(tr.order_date);
                        txt_dc_no.Text = tr.dc_no;
                        txt_dc_date.Text = Convert.ToString(tr.dc_date);
                        txt_quatation_no.Text = tr.quatation_no;
                        txt_quatation_date.Text = Convert.ToString(tr.quatation_date);
                        txt_cash_paid.Text = Convert.ToString(tr.cash_paid);
                        txt_due_date.Text = Convert.ToString(tr.due_date);
                        chk_manual.IsChecked = tr.is_manual;
                        txt_round_off.Text = Convert.ToString(tr.round_off);
                        cmbSalesman.SelectedValue = tr.salesman;
                        // Convert.ToBoolean of a null value gives false, so a missing incGST flag
                        // unchecks the box.
                        chkIncGST.IsChecked = Convert.ToBoolean(tr.incGST);
                    }


                    context = new { id = new long?(PropGetSet.SDC_tran_main_id) };

                    // For Collection of tax from collection tax tran table  and to show taxes in datagrid
                    foreach (var v in vm.SDC_taxes_tran_tbl.Where(r => r.SDC_master_id == context.id && r.status == 1).ToList())
                    {
                        vw_purchase_taxes_tran_tbl tbl = new vw_purchase_taxes_tran_tbl();

                        tbl.id = Convert.ToString(v.id);
                        tbl.percent = v.percent;
                        tbl.perticular = v.perticular;
                        tbl.perticular_on = v.perticular_on;
                        tbl.amount = v.amount;
                        tbl.plusminus = v.plusminus;

                        perticular_tran_list.Add(tbl);
                    }

                    datagrid_perticular.ItemsSource = perticular_tran_list;

                    // For Collection of tax from collection tax tran table  and to show taxes in datagrid
                    foreach (var v in vm.SDC_taxes_tran_tbl.Where(r => r.SDC_master_id == context.id && r.status == 2).ToList())
                    {
                        vw_purchase_taxes_tran_tbl tbl = new vw_purchase_taxes_tran_tbl();

                        tbl.id = Convert.ToString(v.id);
                        tbl.percent = v.percent;
                        tbl.perticular = v.perticular;
                        tbl.perticular_on = v.perticular_on;
                        tbl.amount = v.amount;
                        tbl.plusminus = v.plusminus;

                        perticular_tran_list1.Add(tbl);
                    }

                    datagrid_perticular_1.ItemsSource = perticular_tran_list1;

                    // May be null when no additional-info row exists for this transaction.
                    SDC_additional_info = vm.SDC_Additional_info_tbl.FirstOrDefault(r => r.SDC_master_id == context.id);


                    // Runs only after both charge lists are filled, so the totals include the
                    // loaded charges.
                    calculate();
                }

                PropGetSet.SDC_tran_main_id = 0;
            }
        }

        /// <summary>
        /// Ctrl+P prints, Ctrl+F runs view, Ctrl+S saves and Escape asks to close. P and F test
        /// Modifiers for equality, so Ctrl+Shift+P does nothing, while S tests the Control bit, so
        /// Ctrl+Shift+S also saves.
        /// </summary>
        private void Grid_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            bool ctrl = Keyboard.Modifiers == ModifierKeys.Control;

            if (ctrl && Key.P == e.Key)
            {
                if (txtid.Text != "")
                {
                    // txt_gross_amount must hold a decimal number here; its words, the id and
                    // lblBalance's text go to the report.
                    string _amtinwrd = NumberToWord.WordConvert(Convert.ToDecimal(txt_gross_amount.Text));
                    PrintInvoiceSetting.PrintReport(txtid.Text, "SalesDC",true, lblBalance.Content.ToString(), _amtinwrd);
                }
            }
            if (ctrl && Key.F == e.Key)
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
            // An empty round-off becomes "0" so calculate always reads a number.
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
        /// Moves Sr_No to the first position and each column whose header equals labelnameStock[i]
        /// to position i+1. For example, labels {"Item","Qty"} put Item at 1 and Qty at 2.
        /// </summary>
        private void grdstockdetail_AutoGeneratedColumns(object sender, EventArgs e)
        {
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
                        dc.DisplayIndex = (i + 1);
                    }
                }
            }
        }

        private void txt_amount_LostFocus(object sender, RoutedEventArgs e)
        {
            // Rejects only when the percent is blank or exactly "0" and the amount is blank as
            // well.
            if ((txt_per.Text.Trim() == "" || txt_per.Text == "0") && txt_amount.Text.Trim() == "")
            {
                MessageBox.Show("Enter Valid Perticular");
                return;
            }
            vw_purchase_taxes_tran_tbl tbl = new vw_purchase_taxes_tran_tbl();

            // An empty hidden id means a new row. Otherwise the old row is removed from the list
            // chosen by txt_tax, and a fresh row with a new Guid replaces it, so an edited row
            // moves to the end of its list.
            if (txt_hid_perticular.Text == ""){
                tbl.id = Guid.NewGuid().ToString();
            }else{
                string guid = txt_hid_perticular.Text.ToString();
                if (txt_tax.Text == "1")
                {
                    // The found row is used only for Remove; tbl is replaced by a new object right
                    // after.
                    tbl = perticular_tran_list.FirstOrDefault(r => r.id == guid);
                    perticular_tran_list.Remove(tbl);
                }else{
                    tbl = perticular_tran_list1.FirstOrDefault(r => r.id == guid);
                    perticular_tran_list1.Remove(tbl);
                }

                tbl = new vw_purchase_taxes_tran_tbl();
                tbl.id = Guid.NewGuid().ToString();
            }

            
            // The OK row's basis is the cmb_on text, but the amount calculation below uses
            // cmb_on's SelectedIndex.
            tbl.perticular_on = cmb_on.Text;
            // A nonzero percent takes priority and the typed amount is dropped. The amount is only
            // used when the percent is empty or zero, such as "0.00" shown for a saved fixed charge.
            if (!string.IsNullOrEmpty(txt_per.Text) && Convert.ToDecimal(txt_per.Text) != 0)
            {
                tbl.amount = 0;
                tbl.percent = Convert.ToDecimal(txt_per.Text);
            }else{
                tbl.percent = 0;
                tbl.amount = Convert.ToDecimal(txt_amount.Text);
            }

            tbl.plusminus = cmb_plusminus.Text;
            tbl.perticular = cmb_perticular.Text;

            // First list: index 0 takes the percent of txt_total_amount and index 1 takes it of
            // txt_net_amount. For example, a net of 2000 at 5 percent gives an amount of 100. A
            // blank base is written back as "0" and gives 0.
            if (txt_tax.Text == "1"){
                if (cmb_on.SelectedIndex == 0)
                {
                    if (tbl.percent != 0)
                    {
                        if (string.IsNullOrWhiteSpace(txt_total_amount.Text))
                        {
                            txt_total_amount.Text = "0";
                        }
                        tbl.amount = Convert.ToDecimal(txt_total_amount.Text) * Convert.ToDecimal(txt_per.Text) / 100;
                    }
                }
                if (cmb_on.SelectedIndex == 1)
                {
                    if (tbl.percent != 0) {
                        if (string.IsNullOrWhiteSpace(txt_net_amount.Text))
                        {
                            txt_net_amount.Text = "0";
                        }
                        tbl.amount = Convert.ToDecimal(txt_net_amount.Text) * Convert.ToDecimal(txt_per.Text) / 100;
                    }
                }

                perticular_tran_list.Add(tbl);
                Load_Perticular();
                datagrid_perticular.PreviewKeyDown += new KeyEventHandler(Datagrid_perticular_PreviewKeyDown);
            }else{
                // Second list: only index 1 computes from the net amount. A percent row with any
                // other basis keeps the amount 0 set above.
                if (cmb_on.SelectedIndex == 1)
                {
                    if (tbl.percent != 0)
                    {
                        if (string.IsNullOrWhiteSpace(txt_net_amount.Text))
                        {
                            txt_net_amount.Text = "0";
                        }
                        tbl.amount = Convert.ToDecimal(txt_net_amount.Text) * Convert.ToDecimal(txt_per.Text) / 100;
                    }
                }

                perticular_tran_list1.Add(tbl);
                Load_Perticular1();
                datagrid_perticular_1.PreviewKeyDown += new KeyEventHandler(Datagrid_perticular_1_PreviewKeyDown);
            }

            // After the totals are recomputed, the panel closes and its inputs are cleared.
            // Clearing txt_hid_perticular makes the next entry a new row instead of an edit.
            calculate();
            borderTaxes.Visibility = Visibility.Hidden;
            btn_pertcular_1.Focus();
            txt_amount.Text = "";
            txt_per.Text = "";
            txt_hid_perticular.Text = "";
            cmb_perticular.SelectedIndex = -1;
        }

        /// <summary>
        /// Reuses the LostFocus handler, which reads only the panel fields and not sender or e.
        /// </summary>
        private void btn_tax_add_Click(object sender, RoutedEventArgs e)
        {
            txt_amount_LostFocus(null, null);
        }
        /// <summary>
        /// A double-click on a first-list row calls btn_add_perticular_Click, then fills the panel
        /// from that row. It stores the row id and sets txt_tax to "1", so saving replaces the row
        /// in the first list.
        /// </summary>
        private void datagrid_perticular_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                var x = datagrid_perticular.SelectedItem;
                if (x == null) { return; }

                string ID = (x as vw_purchase_taxes_tran_tbl).id.ToString();
                if (ID == "") { return; }

                btn_add_perticular_Click(null, null);
                txt_hid_perticular.Text = ID;

                vw_purchase_taxes_tran_tbl tbl = perticular_tran_list.FirstOrDefault(r => r.id == ID);
                if (tbl!=null)
                {
                    cmb_perticular.Text = tbl.perticular;
                    cmb_on.Text = tbl.perticular_on;
                    cmb_plusminus.Text = tbl.plusminus;
                    // Both percent and amount are shown; on save a nonzero percent wins and the
                    // amount is recomputed.
                    txt_per.Text = Convert.ToString(tbl.percent);
                    txt_amount.Text = Convert.ToString(tbl.amount);
                    txt_tax.Text = "1";
                }
            }
        }
        /// <summary>
        /// Hides the id column, which holds a database id or a Guid and is used only to find rows
        /// for editing.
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
        /// Same as the first-list double-click, but it looks up perticular_tran_list1 and sets
        /// txt_tax to "2".
        /// </summary>
        private void datagrid_perticular_1_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                var x = datagrid_perticular_1.SelectedItem;
                if (x == null) { return; }

                string ID = (x as vw_purchase_taxes_tran_tbl).id.ToString();
                if (ID == "") { return; }

                btn_add_perticular_Click(null, null);
                txt_hid_perticular.Text = ID;

                vw_purchase_taxes_tran_tbl tbl = perticular_tran_list1.FirstOrDefault(r => r.id == ID);
                if (tbl != null)
                {
                    cmb_perticular.Text = tbl.perticular;
                    cmb_on.Text = tbl.perticular_on;
                    cmb_plusminus.Text = tbl.plusminus;
                    txt_per.Text = Convert.ToString(tbl.percent);
                    txt_amount.Text = Convert.ToString(tbl.amount);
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

        /// <summary>
        /// Swaps in a new instance of this control, discarding every unsaved field and list; Parent
        /// must be a ContentControl.
        /// </summary>
        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            (Parent as ContentControl).Content = new UCSDCTran();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // The default button is No, so pressing Enter on the prompt keeps the screen open.
            MessageBoxResult result = MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
            if (result == MessageBoxResult.Yes)
            {
                (this.Parent as ContentControl).Content = new UCHomePage();
            }
        }

        private void chkAllAccount_Checked(object sender, RoutedEventArgs e)
        {
            loadAccountandGodown();
        }

        /// <summary>
        /// Typed text that matches no salesman is cleared, and the user is offered to add one in
        /// PopupEmployeeAccount.
        /// </summary>
        private void cmbSalesman_LostFocus(object sender, RoutedEventArgs e)
        {
            if (cmbSalesman.Text != "")
            {
                if (cmbSalesman.SelectedIndex == -1)
                {
                    cmbSalesman.Text = "";
                    cmbSalesman.Focus();

                    MessageBoxResult result = MessageBox.Show("Invalid Salesman. Do you want to add Salesman?", "Warning", MessageBoxButton.OKCancel);
                    if (result == MessageBoxResult.OK)
                    {
                        PropGetSet.FromMain = 1;
                        var iwindow = new PopupEmployeeAccount(string.Empty);
                        iwindow.ShowDialog();

                        // The popup reports its result through PropGetSet.Employee_Account_Id. The
                        // list is reloaded so the new account exists before it is selected.
                        var _selaccdepart = vm.vw_ac_account_master.FirstOrDefault(r => r.id == PropGetSet.Employee_Account_Id);
                        if (_selaccdepart != null)
                        {
                            LoadSalesMan();
                            // The handler is detached during the programmatic selection so it does
                            // not run for it.
                            cmbSalesman.SelectionChanged -= cmb_account_no_SelectionChanged;
                            cmbSalesman.SelectedValue = _selaccdepart.id;
                            cmbSalesman.SelectionChanged += cmb_account_no_SelectionChanged;
                        }
                        // Reset so a later popup that adds nothing is not mistaken for this one.
                        PropGetSet.Employee_Account_Id = 0;
                    }
                    else
                    {
                        return;
                    }
                }
            }
        }

        void LoadSalesMan()
        {
            // Only employee accounts with Department 1 are listed, and the type text is trimmed
            // before comparing.
            cmbSalesman.ItemsSource = vm.vw_ac_account_master.Where(r => r.Is_cust_supp_other.Trim() == "employee" && r.Department == 1).ToList();
            cmbSalesman.DisplayMemberPath = "Name";
            cmbSalesman.SelectedValuePath = "id";
        }

        private void btn_print_Click(object sender, RoutedEventArgs e)
        {
            if (txtid.Text != "")
            {
                // FromPrintButton is set before the shared PrintReport call; the email handler
                // sets 2 for the same call.
                PropGetSet.FromPrintButton = 1;
                string _amtinwrd = NumberToWord.WordConvert(Convert.ToDecimal(txt_gross_amount.Text));
                PrintInvoiceSetting.PrintReport(txtid.Text, "SalesDC",true, lblBalance.Content.ToString(), _amtinwrd);
            }
        }

        /// <summary>
        /// Toggling GST-inclusive recomputes every item total in both lists and then reloads the
        /// grid and the totals.
        /// </summary>
        private void chkIncGST_Click(object sender, RoutedEventArgs e)
        {
            foreach (var v in vw_SDC)
            {
                populate_item_total(v);
            }
            foreach (var v in SDC)
            {
                populate_item_total(v);
            }

            grdrStockReload();
            calculate();
            original_rate = "";
        }

        private void btn_email_Click(object sender, RoutedEventArgs e)
        {
            if (txtid.Text != "")
            {
                PropGetSet.FromPrintButton = 2;
                string _amtinwrd = NumberToWord.WordConvert(Convert.ToDecimal(txt_gross_amount.Text));
                PrintInvoiceSetting.PrintReport(txtid.Text, "SalesDC", true, lblBalance.Content.ToString(), _amtinwrd);
            }

            // Builds a sales_tran_main_tbl holding only the number, reference, date and gross
            // amount. It is sent with the selected account to the background worker.
            sales_tran_main_tbl tran = new sales_tran_main_tbl();

            tran.tr_no = txt_tr_no.Text;
            tran.ref_no = txt_ref_no.Text;

            if (!string.IsNullOrWhiteSpace(txt_tran_date.Text))
            {
                tran.tr_date = Convert.ToDateTime(txt_tran_date.Text);
            }

            if (string.IsNullOrEmpty(txt_gross_amount.Text.Trim()))
            {
                txt_gross_amount.Text = "0";
            }
            tran.gross_amount = Convert.ToDecimal(txt_gross_amount.Text);

            vw_ac_account_master model = cmb_account.SelectedItem as vw_ac_account_master;

            Param param = new Param();
            param.sales = tran;
            param.cust = model;
            param.frommain = true;
            // A click while the worker is still busy sends nothing, though the report step above
            // has already run.
            if (!worker.IsBusy)
                worker.RunWorkerAsync(param);
        }

        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Passes the screen name to PropGetSet.OpenYoutubeHelp.
            PropGetSet.OpenYoutubeHelp("Sale DC");
        }
    }
}
