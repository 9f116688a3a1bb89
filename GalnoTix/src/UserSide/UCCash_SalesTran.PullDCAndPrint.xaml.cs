/*
 * Pulls delivery challans chosen in a popup into the current cash-sales bill, and handles the
 * salesman check, account filter, GST toggle, print and email actions on the same screen. A pull
 * runs in this order: the popup fills the shared PropGetSet.SDC_ids list; each challan's item
 * lines are copied into both cash_sales and vw_cash_sales, its tax rows into two particulars grids
 * and its additional info into one object; then a single calculate() runs over the whole bill.
 * Handlers pass values to and from popups through static PropGetSet fields. SDC_ids and
 * Employee_Account_Id are reset after they are read, so the next use starts clean.
 */
using GalnoTix.model;
using GalnoTix.model_cs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Application = System.Windows.Application;
using GalnoTix.Popup;
using Window = System.Windows.Window;
using System.Security.Principal;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCCash_SalesTran.xaml
    /// </summary>
    public partial class UCCash_SalesTran : UserControl
    {
        private void hypPullDC_Order_Click(object sender, RoutedEventArgs e)
        {
            // ShowDialog blocks until the popup closes, and the chosen challan ids are then read
            // from PropGetSet.SDC_ids; a null list ends the pull with no change.
            PullItemSDC_Popup popUp = new PullItemSDC_Popup();
            popUp.ShowDialog();
            // count numbers the challans so that only the first one fills the header fields below.
            int count = 0;
            if (PropGetSet.SDC_ids == null)
            {
                return;
            }

            foreach (var item in PropGetSet.SDC_ids)
            {
                long SDC_id = item;

                count++;
                // A challan whose lines are already in this bill has its tax and charge rows there
                // too, so they are not added again below.
                bool alreadyPulled = cash_sales.Exists(r => r.SDC_master_id == SDC_id);
                foreach (var item1 in vm.SDC_tran_tbl.Where(r => r.SDC_master_id == SDC_id).ToList())
                {
                    cash_sales_tran_tbl cash_sales1 = new cash_sales_tran_tbl();

                    PropGetSet.CopyPropertyValues(item1, cash_sales1);

                    // When remaining_qty was never set, the source row gets its full Qty as
                    // remaining, so the new line keeps the copied Qty and still passes the
                    // remaining_qty > 0 test below. A positive remaining quantity replaces Qty, so
                    // only the undelivered part is billed; for example, Qty 10 with remaining 4
                    // gives a line of 4.
                    if (item1.remaining_qty == null)
                    {
                        item1.remaining_qty = item1.Qty;
                    }
                    else if (item1.remaining_qty > 0)
                    {
                        cash_sales1.Qty = item1.remaining_qty;
                    }
                    cash_sales1.SDC_tran_id = item1.id;

                    long cash_sales_id = 0;

                    try
                    {
                        // Max on an empty sequence of long throws, so the catch turns an empty
                        // saved table into a starting value of 0.
                        cash_sales_id = vm.cash_sales_tran_tbl.Max(r => r.id);
                    }
                    catch (Exception)
                    {
                        cash_sales_id = 0;
                    }

                    // Ids are taken as the saved maximum plus the largest id already on the screen
                    // plus one, so new rows keep going upward. For example, with a saved maximum
                    // of 40 and screen ids up to 2, the next line gets id 43.
                    cash_sales1.id = cash_sales_id + (cash_sales.Max(r => (long?)r.id) ?? 0) + 1;

                    // Lines with zero quantity, with nothing left to deliver, or whose challan
                    // line is already on the bill (matched on SDC_tran_id) are skipped, so pulling
                    // the same challan twice does not duplicate lines.
                    if (item1.Qty > 0 && item1.remaining_qty > 0
                     && !cash_sales.Exists(r => r.SDC_tran_id == item1.id))
                    {
                        // Totals are worked out from Cash_Sale_Rate before the line joins the
                        // list.
                        cash_sales1 = PropGetSet.Populate_total_for_item(cash_sales1, cash_sales1.Cash_Sale_Rate);
                        cash_sales.Add(cash_sales1);
                    }
                }

                // The view rows get the same copy, quantity, id and skip rules and go into
                // vw_cash_sales, with their saved id maximum taken from vm.vw_cash_sales_tran.
                foreach (var item1 in vm.vw_SDC_tran.Where(r => r.SDC_master_id == SDC_id).ToList())
                {
                    vw_cash_sales_tran vw_cash_sales1 = new vw_cash_sales_tran();
                    PropGetSet.CopyPropertyValues(item1, vw_cash_sales1);

                    if (item1.remaining_qty == null)
                    {
                        item1.remaining_qty = item1.Qty;
                    }
                    else if (item1.remaining_qty > 0)
                    {
                        vw_cash_sales1.Qty = item1.remaining_qty;
                    }
                    vw_cash_sales1.SDC_tran_id = item1.id;

                    long cash_sales_id = 0;
                    try
                    {
                        cash_sales_id = vm.vw_cash_sales_tran.Max(r => r.id);
                    }
                    catch (Exception)
                    {
                        cash_sales_id = 0;
                    }

                    vw_cash_sales1.id = cash_sales_id + (vw_cash_sales.Max(r => (long?)r.id) ?? 0) + 1;

                    if (item1.Qty > 0 && item1.remaining_qty > 0
                     && !vw_cash_sales.Exists(r => r.SDC_tran_id == item1.id))
                    {
                        vw_cash_sales1 = PropGetSet.Populate_total_for_item(vw_cash_sales1, vw_cash_sales1.Cash_Sale_Rate);
                        vw_cash_sales.Add(vw_cash_sales1);
                    }
                }

                grdrStockReload();
                // Only the first challan in the selection sets account, godown, challan number,
                // dates, cash paid, the manual flag and round off; later challans add lines only.
                if (count == 1)
                {
                    SDC_tran_main_tbl orderMainTable = vm.SDC_tran_main_tbl.FirstOrDefault(r => r.id == SDC_id);
                    if (orderMainTable != null)
                    {
                        cmb_account.SelectedValue = orderMainTable.account_id;
                        cmb_godown.SelectedValue = orderMainTable.godown_id;
                        txt_dc_no.Text = orderMainTable.ref_no;
                        txt_dc_date.Text = Convert.ToString(orderMainTable.tr_date);
                        txt_cash_paid.Text = Convert.ToString(orderMainTable.cash_paid);
                        txt_due_date.Text = Convert.ToString(orderMainTable.due_date);
                        chk_manual.IsChecked = orderMainTable.is_manual;
                        txt_round_off.Text = Convert.ToString(orderMainTable.round_off);
                    }
                }

                // Tax rows with status 1 go to the first particulars grid and rows with status 2
                // to the second. The !alreadyPulled term drops all of them when the challan was
                // already on the bill before this pull.
                foreach (var item1 in vm.SDC_taxes_tran_tbl.Where(r => r.SDC_master_id == SDC_id && r.status == 1 && !alreadyPulled).ToList())
                {
                    vw_purchase_taxes_tran_tbl vw_perticular_tran1 = new vw_purchase_taxes_tran_tbl();
                    vw_perticular_tran1.id = Convert.ToString(item1.id);
                    vw_perticular_tran1.percent = item1.percent;
                    vw_perticular_tran1.perticular = item1.perticular;
                    vw_perticular_tran1.perticular_on = item1.perticular_on;
                    vw_perticular_tran1.amount = item1.amount;
                    vw_perticular_tran1.plusminus = item1.plusminus;
                    perticular_tran_list.Add(vw_perticular_tran1);
                }
                datagrid_perticular.ItemsSource = perticular_tran_list;

                foreach (var item1 in vm.SDC_taxes_tran_tbl.Where(r => r.SDC_master_id == SDC_id && r.status == 2 && !alreadyPulled).ToList())
                {
                    vw_purchase_taxes_tran_tbl vw_perticular_tran1 = new vw_purchase_taxes_tran_tbl();
                    vw_perticular_tran1.id = Convert.ToString(item1.id);
                    vw_perticular_tran1.percent = item1.percent;
                    vw_perticular_tran1.perticular = item1.perticular;
                    vw_perticular_tran1.perticular_on = item1.perticular_on;
                    vw_perticular_tran1.amount = item1.amount;
                    vw_perticular_tran1.plusminus = item1.plusminus;
                    perticular_tran_list1.Add(vw_perticular_tran1);
                }

                datagrid_perticular_1.ItemsSource = perticular_tran_list1;

                // The same cash_sales_additional_info object receives the copy for every challan
                // pulled, and it is created only when the bill has none yet.
                SDC_Additional_info_tbl orderAdditional = vm.SDC_Additional_info_tbl.FirstOrDefault(r => r.SDC_master_id == SDC_id);
                if (cash_sales_additional_info == null)
                {
                    cash_sales_additional_info = new cash_sales_Additional_info_tbl();
                }
                PropGetSet.CopyPropertyValues(orderAdditional, cash_sales_additional_info);

                // Each pulled challan id is also kept in the screen's own SDC_ids list.
                SDC_ids.Add(SDC_id);
            }
            // calculate runs once, after all selected challans have been added.
            calculate();

            // Clearing and then replacing the shared list leaves it empty for the next popup;
            // clearing also empties it for any other holder of that same list.
            PropGetSet.SDC_ids.Clear();
            PropGetSet.SDC_ids = new List<long>();
        }

        private void cmbSalesman_LostFocus(object sender, RoutedEventArgs e)
        {
            long allLength = 0;

            // allLength only flags non-empty text. Typed text that matches no item leaves
            // SelectedIndex at -1 and is treated as an invalid salesman.
            if (cmbSalesman.Text != "")
            {
                allLength++;
            }
            if (allLength != 0 && cmbSalesman.SelectedIndex == -1)
            {
                cmbSalesman.Text = "";
                cmbSalesman.Focus();

                if (MessageBox.Show("Invalid Salesman. Do you want to add Salesman?", "Warning", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    // FromMain is set before the popup opens, and the new account's id comes back
                    // through PropGetSet.Employee_Account_Id.
                    PropGetSet.FromMain = 1;
                    PopupEmployeeAccount popup = new PopupEmployeeAccount(string.Empty);
                    popup.ShowDialog();
                    vw_ac_account_master acc = vm.vw_ac_account_master.FirstOrDefault(r => r.id == PropGetSet.Employee_Account_Id);
                    if (acc != null)
                    {
                        LoadSalesMan();
                        // The selection handler is detached while the new salesman is selected, so
                        // setting SelectedValue from code does not run
                        // cmb_account_no_SelectionChanged.
                        cmbSalesman.SelectionChanged -= cmb_account_no_SelectionChanged;
                        cmbSalesman.SelectedValue = acc.id;
                        cmbSalesman.SelectionChanged += cmb_account_no_SelectionChanged;
                    }
                    // This is reset to 0 whether or not an account was found, so a later lookup
                    // does not pick up the same id.
                    PropGetSet.Employee_Account_Id = 0;
                }
            }
        }

        private void LoadSalesMan()
        {

            // Only accounts whose trimmed Is_cust_supp_other equals "employee" exactly (case
            // matters) and whose Department is 1 are listed; Name is shown and id is the selected
            // value.
            cmbSalesman.ItemsSource = vm.vw_ac_account_master.Where(r => r.Is_cust_supp_other.Trim() == "employee" && r.Department == 1).ToList();
            cmbSalesman.DisplayMemberPath = "Name";
            cmbSalesman.SelectedValuePath = "id";

        }

        private void cmbMainType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void chkAllAccount_Checked(object sender, RoutedEventArgs e)
        {
            // Checking clears and locks the order number and unchecking unlocks it; both paths
            // then reload the account and godown lists.
            if (chkAllAccount.IsChecked == true)
            {
                txt_order_no.Text = ("");
                txt_order_no.IsEnabled = false;
            }
            else
                txt_order_no.IsEnabled = true;

            loadAccountandGodown();
        }

        private void txt_gross_amount_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Every change to the gross amount, including one made by code, overwrites cash paid,
            // so a cash paid value typed earlier is replaced.
            txt_cash_paid.Text = txt_gross_amount.Text;
        }

        private void btn_print_Click(object sender, RoutedEventArgs e)
        {
            // Printing needs a bill id in txtid, and the gross amount text must parse as a decimal
            // for the amount-in-words step.
            if ((txtid.Text) != "")
            {
                PropGetSet.FromPrintButton = 1;
                string amountwords = NumberToWord.WordConvert(Convert.ToDecimal(txt_gross_amount.Text));
                PrintInvoiceSetting.PrintReport(txtid.Text, "cashsalesOrder", true, lblBalance.Content.ToString(), amountwords);
            }
        }

        private void chkIncGST_Click(object sender, RoutedEventArgs e)
        {
            // Each line in both lists has its total rebuilt with populate_item_total, so the
            // include-GST setting takes effect; the grid reload and bill totals follow, and
            // original_rate is cleared afterwards.
            foreach (var item in vw_cash_sales)
            {
                populate_item_total(item);
            }

            foreach (var item in cash_sales)
            {
                populate_item_total(item);
            }

            grdrStockReload();
            calculate();
            original_rate = "";
        }

        private void btn_email_Click(object sender, RoutedEventArgs e)
        {
            // When the bill has an id, the same report as Print is produced before the email data
            // is built.
            if ((txtid.Text) != "")
            {
                PropGetSet.FromPrintButton = 1;
                string amountwords = NumberToWord.WordConvert(Convert.ToDecimal(txt_gross_amount.Text));
                PrintInvoiceSetting.PrintReport(txtid.Text, "cashsalesOrder", true, lblBalance.Content.ToString(), amountwords);
            }

            sales_tran_main_tbl sales = new sales_tran_main_tbl();

            sales.tr_no = txt_tr_no.Text;
            sales.ref_no = txt_ref_no.Text;

            if (!String.IsNullOrWhiteSpace(txt_tran_date.Text))
            {
                sales.tr_date = Convert.ToDateTime(txt_tran_date.Text);
            }
            // A blank gross amount is written back as "0" before conversion, and that text change
            // also sets cash paid to "0" through txt_gross_amount_TextChanged.
            if (String.IsNullOrEmpty(txt_gross_amount.Text.Trim()))
            {
                txt_gross_amount.Text = "0";
            }
            sales.gross_amount = Convert.ToDecimal(txt_gross_amount.Text);
            // The as cast gives null when no account is selected, so param.cust may be null.
            vw_ac_account_master model = cmb_account.SelectedItem as vw_ac_account_master;

            Param param = new Param();
            param.sales = sales;
            param.cust = model;
            param.frommain = true;
            // The email is sent on the background worker so the screen stays responsive. It is not
            // started again while it is still busy.
            if (!worker.IsBusy)
                worker.RunWorkerAsync(param);

        }
    }
}
