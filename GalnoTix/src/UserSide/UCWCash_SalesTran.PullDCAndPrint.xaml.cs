/*
 * Pulls delivery challans picked in a popup into the current wholesale cash sale bill, and also
 * handles the bill's salesman check, GST-inclusive recalculation, printing and emailing. Challan
 * ids come from the popup through the shared PropGetSet.SDC_ids list, which the pull handler reads
 * after the modal dialog closes and then replaces with an empty list. Each challan's lines go into
 * two lists, wcash_sales and vw_wcash_sales. Its charge rows go to the two charge grids and its
 * extra details to the additional-info record. calculate() then runs once over the result. Print
 * and email print a report only when txtid holds a bill id.
 */
using GalnoTix.model;
using GalnoTix.model_cs;
using GalnoTix.Popup;
using Syncfusion.UI.Xaml.Grid;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCWCash_SalesTran.xaml
    /// </summary>
    public partial class UCWCash_SalesTran : UserControl
    {
        #region Other Functions and events

        /// <summary>
        /// Copies each eligible line of every picked challan into the bill. Only the first picked
        /// challan fills the header fields, and charge rows are added only for challans that had no
        /// lines in the bill before this pull.
        /// </summary>
        private void hypPullDC_Order_Click(object sender, RoutedEventArgs e)
        {
            PullItemSDC_Popup _popup = new PullItemSDC_Popup();

            // ShowDialog blocks, so the ids are read only after the popup closes; if the popup
            // left the list null, nothing is pulled.
            _popup.ShowDialog();

            // Numbers the challans in pick order, so that only the first one sets the header.
            int count = 0;

            if (PropGetSet.SDC_ids == null)
                return;

            //Del Challan List
            foreach (var id in PropGetSet.SDC_ids)//DC
            {
                count += 1;
                // A challan whose lines are already in this bill has its charge rows there too,
                // so they are not added again below.
                bool alreadyPulled = wcash_sales.Exists(r => r.SDC_master_id == id);

                foreach (SDC_tran_tbl item in vm.SDC_tran_tbl.Where(r => r.SDC_master_id == id).ToList())//DC Tran
                {
                    wcash_sales_tran_tbl pt = new wcash_sales_tran_tbl();

                    PropGetSet.CopyPropertyValues(item, pt);

                    // A null remaining_qty is set on the source line to its full Qty, so the check
                    // below treats the line as fully open, and the new row keeps its copied Qty. A
                    // positive remaining quantity replaces the copied Qty: Qty 10 with 4 remaining
                    // pulls 4.
                    if (item.remaining_qty == null)
                        item.remaining_qty = item.Qty;
                    else if (item.remaining_qty > 0)
                        pt.Qty = item.remaining_qty;

                    // Links the bill row to its challan line; the duplicate check below uses this
                    // link.
                    pt.SDC_tran_id = item.id;

                    long id1 = 0;
                    // Max on an empty stored set throws, so the catch falls back to 0.
                    try
                    {
                        id1 = vm.wcash_sales_tran_tbl.Max(r => r.id);
                    }
                    catch (Exception)
                    {
                        id1 = 0;
                    }
                    // The new id is the highest stored id plus the highest id in the list plus
                    // one. For example, a stored max of 40 with list ids up to 2 gives 43, so ids
                    // stay unique within this batch.
                    pt.id = id1 + (wcash_sales.Max(r => (long?)r.id) ?? 0) + 1;

                    // A line is added only when its Qty and remaining quantity are both positive
                    // and no bill row already links to it, so pulling the same challan again adds
                    // no duplicate lines.
                    if (item.Qty > 0)
                        if (item.remaining_qty > 0)
                            if (!wcash_sales.Exists(r => r.SDC_tran_id == item.id))
                            {
                                pt = PropGetSet.Populate_total_for_item(pt, pt.Wolesale_Cash_Sale_Rate);
                                wcash_sales.Add(pt);
                            }
                }

                // Same steps for the view rows that feed vw_wcash_sales, with new ids based on the
                // view's stored maximum and its own list.
                foreach (vw_SDC_tran item in vm.vw_SDC_tran.Where(r => r.SDC_master_id == id).ToList())
                {
                    vw_wcash_sales_tran pt = new vw_wcash_sales_tran();

                    PropGetSet.CopyPropertyValues(item, pt);

                    if (item.remaining_qty == null)
                        item.remaining_qty = item.Qty;
                    else if (item.remaining_qty > 0)
                        pt.Qty = item.remaining_qty;

                    pt.SDC_tran_id = item.id;

                    long id1 = 0;
                    try
                    {
                        id1 = vm.vw_wcash_sales_tran.Max(r => r.id);
                    }
                    catch (Exception)
                    {
                        id1 = 0;
                    }
                    pt.id = id1 + (vw_wcash_sales.Max(r => (long?)r.id) ?? 0) + 1;

                    if (item.Qty > 0)
                        if (item.remaining_qty > 0)
                            if (!vw_wcash_sales.Exists(r => r.SDC_tran_id == item.id))
                            {
                                pt = PropGetSet.Populate_total_for_item(pt, pt.Wolesale_Cash_Sale_Rate);
                                vw_wcash_sales.Add(pt);
                            }
                }
                grdrStockReload();
                // Later challans add lines and charges but leave the header as the first challan
                // set it.
                if (count == 1)
                {
                    var dc_main = vm.SDC_tran_main_tbl.FirstOrDefault(r => r.id == id);

                    if (dc_main != null)
                    {
                        cmb_account.SelectedValue = dc_main.account_id;
                        cmb_godown.SelectedValue = dc_main.godown_id;
                        txt_dc_no.Text = dc_main.ref_no;
                        txt_dc_date.Text = Convert.ToString(dc_main.tr_date);
                        txt_cash_paid.Text = Convert.ToString(dc_main.cash_paid);
                        txt_due_date.Text = Convert.ToString(dc_main.due_date);
                        chk_manual.IsChecked = dc_main.is_manual;
                        txt_round_off.Text = Convert.ToString(dc_main.round_off);
                    }
                }

                //Perticular
                foreach (var item in vm.SDC_taxes_tran_tbl.Where(r => r.SDC_master_id == id && r.status == 1 && !alreadyPulled).ToList())
                {
                    var pt = new vw_purchase_taxes_tran_tbl();
                    pt.id = Convert.ToString(item.id);
                    pt.percent = item.percent;
                    pt.perticular = item.perticular;
                    pt.perticular_on = item.perticular_on;
                    pt.amount = item.amount;
                    pt.plusminus = item.plusminus;
                    perticular_tran_list.Add(pt);
                }
                // ItemsSource is set again after each challan so the grid shows the rows just
                // added.
                datagrid_perticular.ItemsSource = perticular_tran_list;

                //Perticular-1

                foreach (var item in vm.SDC_taxes_tran_tbl.Where(r => r.SDC_master_id == id && r.status == 2 && !alreadyPulled).ToList())
                {
                    var pt = new vw_purchase_taxes_tran_tbl();
                    pt.id = Convert.ToString(item.id);
                    pt.percent = item.percent;
                    pt.perticular = item.perticular;
                    pt.perticular_on = item.perticular_on;
                    pt.amount = item.amount;
                    pt.plusminus = item.plusminus;
                    perticular_tran_list1.Add(pt);
                }
                datagrid_perticular_1.ItemsSource = perticular_tran_list1;

                //Additional Detail

                var add_info = vm.SDC_Additional_info_tbl.FirstOrDefault(r => r.SDC_master_id == id);
                // The additional-info record is created on first use, and each challan's details
                // are then copied onto that same record.
                if (wcash_sales_additional_info == null)
                {
                    wcash_sales_additional_info = new wcash_sales_Additional_info_tbl();
                }
                PropGetSet.CopyPropertyValues(add_info, wcash_sales_additional_info);

                // Records the challan id on the form's own SDC_ids list, which is separate from
                // the shared list in PropGetSet.
                SDC_ids.Add(id);
            }


            // Totals are worked out once after all challans. The shared list is then cleared and
            // replaced, so the next popup starts with no ids.
            calculate();
            PropGetSet.SDC_ids.Clear();
            PropGetSet.SDC_ids = new List<long>();
        }

   

        /// <summary>
        /// When the typed text matches no salesman, the box is cleared and the user may add one in
        /// a popup. PropGetSet.FromMain and Employee_Account_Id carry state to and from that popup.
        /// </summary>
        private void cmbSalesman_LostFocus(object sender, RoutedEventArgs e)
        {
            if (cmbSalesman.Text != "" && cmbSalesman.SelectedIndex == -1)
            {
                cmbSalesman.Text = "";
                cmbSalesman.Focus();
                if (MessageBox.Show("Invalid Salesman. Do you want to add Salesman?", "Warning", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    PropGetSet.FromMain = 1;
                    var addw = new PopupEmployeeAccount(string.Empty);
                    addw.ShowDialog();

                    // The popup reports the new account through PropGetSet.Employee_Account_Id. It
                    // is set back to 0 afterwards so a later lookup does not reuse it.
                    var values = vm.vw_ac_account_master.FirstOrDefault(r => r.id == PropGetSet.Employee_Account_Id);
                    if (values != null)
                    {
                        LoadSalesMan();
                        // The handler is detached during the selection so that setting the value
                        // in code does not run cmb_account_no_SelectionChanged.
                        cmbSalesman.SelectionChanged -= cmb_account_no_SelectionChanged;
                        cmbSalesman.SelectedValue = values.id;
                        cmbSalesman.SelectionChanged += cmb_account_no_SelectionChanged;
                    }

                    PropGetSet.Employee_Account_Id = 0;
                }
            }
        }

        private void LoadSalesMan()
        {
            // Lists accounts whose trimmed type is "employee" and whose Department is 1, showing
            // Name and selecting by id.
            cmbSalesman.ItemsSource = vm.vw_ac_account_master.Where(r => r.Is_cust_supp_other.Trim() == "employee" && r.Department == 1).ToList();
            cmbSalesman.DisplayMemberPath = "Name";
            cmbSalesman.SelectedValuePath = "id";
        }
        private void cmbMainType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// The order number box is cleared and disabled while the box is ticked and enabled again
        /// when it is unticked; the account and godown lists reload in both cases.
        /// </summary>
        private void chkAllAccount_Checked(object sender, RoutedEventArgs e)
        {
            if (chkAllAccount.IsChecked == true)
            {
                txt_order_no.Text = "";
                txt_order_no.IsEnabled = false;
            }
            else
                txt_order_no.IsEnabled = true;
            loadAccountandGodown();
        }

        #endregion

        /// <summary>
        /// Each change to the gross amount is copied into cash paid, replacing whatever was there.
        /// </summary>
        private void txt_gross_amount_TextChanged(object sender, TextChangedEventArgs e)
        {
            txt_cash_paid.Text = txt_gross_amount.Text;
        }

        /// <summary>
        /// Prints only when there is a bill id. Convert.ToDecimal throws if the gross amount text
        /// is empty or not a number.
        /// </summary>
        private void btn_print_Click(object sender, RoutedEventArgs e)
        {
            if (txtid.Text != "")
            {
                PropGetSet.FromPrintButton = 1;

                string gross_amount = NumberToWord.WordConvert(Convert.ToDecimal(txt_gross_amount.Text));

                PrintInvoiceSetting.PrintReport(txtid.Text, "wcashOrder", true, lblBalance.Content.ToString(), gross_amount);
            }
        }

        /// <summary>
        /// Recomputes every row in both lists under the new GST setting, then refreshes the grid
        /// and the totals; original_rate is cleared afterwards.
        /// </summary>
        private void chkIncGST_Click(object sender, RoutedEventArgs e)
        {
            foreach (var r in vw_wcash_sales)
            {
                populate_item_total(r);
            }

            foreach (var r in wcash_sales)
            {
                populate_item_total(r);
            }

            grdrStockReload();
            calculate();
            original_rate = "";
        }

        #region Mail
        /// <summary>
        /// Prints as btn_print_Click does, then passes a summary of the bill and the selected
        /// customer to the background worker.
        /// </summary>
        private void btn_email_Click(object sender, RoutedEventArgs e)
        {
            if (txtid.Text != "")
            {
                PropGetSet.FromPrintButton = 1;

                string gross_amount = NumberToWord.WordConvert(Convert.ToDecimal(txt_gross_amount.Text));

                PrintInvoiceSetting.PrintReport(txtid.Text, "wcashOrder", true, lblBalance.Content.ToString(), gross_amount);
            }

            sales_tran_main_tbl sales = new sales_tran_main_tbl();
            sales.tr_no = txt_tr_no.Text;
            sales.ref_no = txt_ref_no.Text;
            if (!string.IsNullOrWhiteSpace(txt_tran_date.Text))
                sales.tr_date = Convert.ToDateTime(txt_tran_date.Text);
            // An empty gross amount is set to "0" so the conversion below does not throw.
            if (string.IsNullOrEmpty(txt_gross_amount.Text.Trim()))
            {
                txt_gross_amount.Text = "0";
            }
            sales.gross_amount = Convert.ToDecimal(txt_gross_amount.Text);


            var cust = cmb_account.SelectedItem as vw_ac_account_master;

            Param p = new Param();

            p.sales = sales;
            p.cust = cust;
            p.frommain = true;

            // If the worker is still busy, this click sends nothing.
            if (!worker.IsBusy)
                worker.RunWorkerAsync(p);
        }
        #endregion


    }
}
