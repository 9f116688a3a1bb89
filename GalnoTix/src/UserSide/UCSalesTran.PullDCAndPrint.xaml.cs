/*
 * Handles part of the sales entry screen: it pulls delivery-challan lines into the current sale,
 * checks the salesman field, recomputes line totals when GST inclusion changes, and prints or
 * e-mails the invoice. The pull handler reads the challan ids that a modal dialog leaves in
 * PropGetSet.SDC_ids. It copies each challan's item rows into both the sales and vw_sales lists
 * and its tax rows into the two particulars lists, then runs calculate() once and resets the
 * shared id list. Print and e-mail both call PrintInvoiceSetting.PrintReport and are told apart by
 * PropGetSet.FromPrintButton being 1 or 2.
 */
using GalnoTix.model;
using GalnoTix.model_cs;
using GalnoTix.Popup;
using log4net;
using Sendsms;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity.Validation;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCSalesTran.xaml
    /// </summary>
    public partial class UCSalesTran : UserControl
    {
        /// <summary>
        /// Runs after the modal dialog closes, so the shared id list is read only once the user has
        /// chosen. A null list ends the handler with nothing pulled.
        /// </summary>
        private void hypPullDC_Order_Click(object sender, RoutedEventArgs e)
        {
            PullItemSDC_Popup window = new PullItemSDC_Popup();
            window.ShowDialog();
            int sdcCount = 0;
            if (PropGetSet.SDC_ids == null)
            {
                return;
            }
            foreach (long SDC_id in PropGetSet.SDC_ids)
            {
                // Counts challans processed so far, so that the form header is filled only from
                // the first challan chosen.
                sdcCount++;
                // A challan whose lines are already in this sale has its tax and charge rows there
                // too, so they are not added again below.
                bool alreadyPulled = sales.Exists(r => r.SDC_master_id == SDC_id);
                var SDCs = vm.SDC_tran_tbl.Where(r => r.SDC_master_id == SDC_id).ToList();
                foreach (var item in SDCs)
                {
                    sales_tran_tbl sales_tran = new sales_tran_tbl();
                    PropGetSet.CopyPropertyValues(item, sales_tran);
                    // A null remaining quantity is treated as fully open and set to Qty on the
                    // challan row. A positive remaining quantity replaces the copied Qty. Example:
                    // Qty 10 with remaining 4 gives a sale line of 4, and Qty 10 with remaining
                    // null gives 10.
                    if (item.remaining_qty == null) { item.remaining_qty = item.Qty; } else if (item.remaining_qty > 0) { sales_tran.Qty = item.remaining_qty; }
                    // Links the sale line back to its challan line; the check below uses this link
                    // so pulling the same challan twice adds no duplicate lines.
                    sales_tran.SDC_tran_id = item.id;
                    long maxId = 0;
                    try
                    {
                        // Max over an empty table throws, so the catch starts the numbering from
                        // 0.
                        maxId = vm.sales_tran_tbl.Max(r => r.id);
                    }
                    catch (Exception)
                    {
                        maxId = 0;
                    }
                    // Temporary id is one past the stored maximum plus the largest queued id, so
                    // each pulled line gets a distinct id until saved. Example: stored max 40
                    // with queued ids up to 2 gives 43.
                    sales_tran.id = maxId + (sales.Max(r => (long?)r.id) ?? 0) + 1;
                    // Only lines with positive Qty and positive remaining quantity that are not
                    // already linked are totalled at the credit sale rate and queued.
                    if (item.Qty > 0 && item.remaining_qty > 0 && !sales.Exists(r => r.SDC_tran_id == item.id))
                    {
                        sales_tran = PropGetSet.Populate_total_for_item(sales_tran, sales_tran.Credit_Sale_Rate);
                        sales.Add(sales_tran);
                    }
                }
                // Repeats the same copy for the view rows, with ids numbered separately from the
                // vw_sales_tran table and the vw_sales list.
                var vw_SDC_tran = vm.vw_SDC_tran.Where(r => r.SDC_master_id == SDC_id).ToList();
                foreach (var item in vw_SDC_tran)
                {
                    vw_sales_tran vw_sales_tran = new vw_sales_tran();
                    PropGetSet.CopyPropertyValues(item, vw_sales_tran);
                    if (item.remaining_qty == null) { item.remaining_qty = item.Qty; } else if (item.remaining_qty > 0) { vw_sales_tran.Qty = item.remaining_qty; }
                    vw_sales_tran.SDC_tran_id = item.id;
                    long maxId = 0;
                    try
                    {
                        maxId = vm.vw_sales_tran.Max(r => r.id);
                    }
                    catch (Exception)
                    {
                        maxId = 0;
                    }

                    vw_sales_tran.id = maxId + (vw_sales.Max(r => (long?)r.id) ?? 0) + 1;
                    if (item.Qty > 0 && item.remaining_qty > 0 && !vw_sales.Exists(r => r.SDC_tran_id == item.id))
                    {
                        vw_sales_tran = PropGetSet.Populate_total_for_item(vw_sales_tran, vw_sales_tran.Credit_Sale_Rate);
                        vw_sales.Add(vw_sales_tran);
                    }
                }
                grdrStockReload();
                // With several challans chosen, account, godown, reference, dates, cash paid,
                // manual flag and round-off come from the first one only. Example: choosing 7 then
                // 9 fills the header from 7.
                if (sdcCount == 1)
                {
                    var SDC_master = vm.SDC_tran_main_tbl.FirstOrDefault(r => r.id == SDC_id);
                    if (SDC_master != null)
                    {
                        cmb_account.SelectedValue = SDC_master.account_id;
                        cmb_godown.SelectedValue = SDC_master.godown_id;
                        txt_dc_no.Text = SDC_master.ref_no;
                        txt_dc_date.Text = Convert.ToString(SDC_master.tr_date);
                        txt_cash_paid.Text = Convert.ToString(SDC_master.cash_paid);
                        txt_due_date.Text = Convert.ToString(SDC_master.due_date);
                        chk_manual.IsChecked = SDC_master.is_manual;
                        txt_round_off.Text = Convert.ToString(SDC_master.round_off);
                    }
                }
                // Rows with status 1 go to the first particulars grid and rows with status 2 to
                // the second. Because alreadyPulled is part of the filter, both queries return
                // nothing for a challan that was in the sale before this pass.
                var SDC_taxes = vm.SDC_taxes_tran_tbl.Where(r => r.SDC_master_id == SDC_id && r.status == 1 && !alreadyPulled).ToList();
                foreach (var item in SDC_taxes)
                {
                    vw_purchase_taxes_tran_tbl taxes = new vw_purchase_taxes_tran_tbl();
                    taxes.id = Convert.ToString(item.id);
                    taxes.percent = item.percent;
                    taxes.perticular = item.perticular;
                    taxes.perticular_on = item.perticular_on;
                    taxes.amount = item.amount;
                    taxes.plusminus = item.plusminus;
                    perticular_tran_list.Add(taxes);
                }
                // Rebinds the grid to the same list after each challan so that rows added in this
                // pass are shown.
                datagrid_perticular.ItemsSource = perticular_tran_list;

                var SDC_taxes1 = vm.SDC_taxes_tran_tbl.Where(r => r.SDC_master_id == SDC_id && r.status == 2 && !alreadyPulled).ToList();
                foreach (var item in SDC_taxes1)
                {
                    vw_purchase_taxes_tran_tbl taxes = new vw_purchase_taxes_tran_tbl();
                    taxes.id = Convert.ToString(item.id);
                    taxes.percent = item.percent;
                    taxes.perticular = item.perticular;
                    taxes.perticular_on = item.perticular_on;
                    taxes.amount = item.amount;
                    taxes.plusminus = item.plusminus;
                    perticular_tran_list1.Add(taxes);
                }
                datagrid_perticular_1.ItemsSource = perticular_tran_list1;
                var SDC_Additional_info = vm.SDC_Additional_info_tbl.FirstOrDefault(r => r.SDC_master_id == SDC_id);

                // The additional-info object is created only when missing, and each challan's info
                // is then copied into that one object.
                if (sales_additional_info == null) { sales_additional_info = new sales_Additional_info_tbl(); }
                PropGetSet.CopyPropertyValues(SDC_Additional_info, sales_additional_info);
                // Records the challan id in this control's own list, which is separate from the
                // shared PropGetSet list cleared below.
                SDC_ids.Add(SDC_id);
            }
            // Totals are computed once after all challans are merged. The shared list is then
            // cleared and replaced so that the next dialog starts empty.
            calculate();
            PropGetSet.SDC_ids.Clear();
            PropGetSet.SDC_ids = new List<long>();
        }


        private void cmbSalesman_LostFocus(object sender, RoutedEventArgs e)
        {
            // Text that matches no item leaves SelectedIndex at -1, so free-typed names are
            // cleared and focus is returned before the offer to add a salesman.
            if (cmbSalesman.Text != "" && cmbSalesman.SelectedIndex == -1)
            {
                cmbSalesman.Text = "";
                cmbSalesman.Focus();

                if (MessageBox.Show("Invalid Salesman. Do you want to add Salesman?", "Warning", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    PropGetSet.FromMain = 1;
                    PopupEmployeeAccount popupEmployeeAccount = new PopupEmployeeAccount(string.Empty);
                    popupEmployeeAccount.ShowDialog();
                    // The employee popup leaves the new account's id in
                    // PropGetSet.Employee_Account_Id; if it matches no account, the combo is left
                    // as it was.
                    var ledger = vm.vw_ac_account_master.FirstOrDefault(r => r.id == PropGetSet.Employee_Account_Id);
                    if (ledger != null)
                    {
                        LoadSalesMan();
                        // The handler is detached while the value is set in code, so
                        // cmb_account_no_SelectionChanged does not run for this selection.
                        cmbSalesman.SelectionChanged -= cmb_account_no_SelectionChanged;
                        cmbSalesman.SelectedValue = ledger.id;
                        cmbSalesman.SelectionChanged += cmb_account_no_SelectionChanged;
                    }
                    // Reset so that a later popup cannot reuse the previous id.
                    PropGetSet.Employee_Account_Id = 0;
                }
            }
        }

        private void LoadSalesMan()
        {
            // Lists only accounts whose trimmed type is "employee" with Department 1, showing Name
            // and selecting by id.
            cmbSalesman.ItemsSource = vm.vw_ac_account_master.Where(r => r.Is_cust_supp_other.Trim() == "employee" && r.Department == 1).ToList();
            cmbSalesman.DisplayMemberPath = "Name";
            cmbSalesman.SelectedValuePath = "id";
        }

        private void cmbMainType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void chkAllAccount_Checked(object sender, RoutedEventArgs e)
        {
            loadAccountandGodown();
        }

        private void btn_print_Click(object sender, RoutedEventArgs e)
        {
            // Printing needs an id in txtid; with an empty id the click does nothing.
            if (txtid.Text != "")
            {
                PropGetSet.FromPrintButton = 1;
                // The gross amount is passed to the report in words, together with the balance
                // label text.
                string amt = NumberToWord.WordConvert(Convert.ToDecimal(txt_gross_amount.Text));
                PrintInvoiceSetting.PrintReport(txtid.Text, "Invoice", true, lblBalance.Content.ToString(), amt);
            }
        }

        /// <summary>
        /// Recomputes every line in both the view list and the stored list so that the grid and the
        /// saved rows agree, then refreshes the grid and the sale totals.
        /// </summary>
        private void chkIncGST_Click(object sender, RoutedEventArgs e)
        {
            foreach (var item in vw_sales)
            {
                populate_item_total(item);
            }
            foreach (var item in sales)
            {
                populate_item_total(item);
            }
            grdrStockReload();
            calculate();
            original_rate = "";
        }

        private void btn_email_Click(object sender, RoutedEventArgs e)
        {
            if (txtid.Text != "")
            {
                PropGetSet.FromPrintButton = 2;  // this is to send email
                string amt = NumberToWord.WordConvert(Convert.ToDecimal(txt_gross_amount.Text));
                PrintInvoiceSetting.PrintReport(txtid.Text, "Invoice", true, lblBalance.Content.ToString(), amt);
            }

            // The summary for the background e-mail is built from the form fields whether or not
            // the report step above ran.
            sales_tran_main_tbl sales_master = new sales_tran_main_tbl();
            sales_master.tr_no = txt_tr_no.Text;
            sales_master.ref_no = txt_ref_no.Text;
            if (!string.IsNullOrWhiteSpace(txt_tran_date.Text))
            {
                sales_master.tr_date = Convert.ToDateTime(txt_tran_date.Text);
            }
            // An empty gross amount is written back to the box as "0" so that the conversion below
            // has a number to parse.
            if (string.IsNullOrEmpty(txt_gross_amount.Text.Trim()))
            {
                txt_gross_amount.Text = "0";
            }
            sales_master.gross_amount = Convert.ToDecimal(txt_gross_amount.Text);
            var selectedValue = cmb_account.SelectedItem as vw_ac_account_master;

            Param param = new Param();

            param.sales = sales_master;
            param.cust = selectedValue;
            param.frommain = true;
            // The email summary is sent on the background worker so the screen stays responsive.
            // RunWorkerAsync throws if the worker is still busy with an earlier e-mail.
            if (!worker.IsBusy)
                worker.RunWorkerAsync(param);

        }

        /// <summary>
        /// Opens the help video for the "Sale" topic.
        /// </summary>
        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            PropGetSet.OpenYoutubeHelp("Sale");
        }
    }
}
