/*
 * Pulls delivery notes picked in a popup into the current wholesale sale, adds a salesman that is
 * not yet listed, refreshes line totals when the GST option changes, and prints or emails the
 * invoice. Pulling reads the ids left in PropGetSet.SDC_ids once the popup closes. For each note
 * it copies the line rows into both the wholesales and vw_wholesales lists, fills the header from
 * the first note, and adds tax and charge rows to two grids. It then runs calculate and resets the
 * shared id list. The salesman and print paths also pass values through PropGetSet flags that
 * other forms read or set.
 */
using GalnoTix.model;
using GalnoTix.Popup;
using GalnoTix.model_cs;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Drawing.Imaging;
using static System.Net.WebRequestMethods;
using System.Net.NetworkInformation;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCWholeSalesTran.xaml
    /// </summary>
    public partial class UCWholeSalesTran : UserControl
    {
        private void hypPullDC_Order_Click(object sender, RoutedEventArgs e)  /// this method is used to pull SDC,it pull from SDC_tran_tbl and SDC_tran_main_tbl SDC_taxes_tran_tbl,SDC_Additional_info_tbl
        {
            // ShowDialog blocks until the popup closes, so the loop below sees the final selection
            // in PropGetSet.SDC_ids.
            PullItemSDC_Popup popup = new PullItemSDC_Popup();
            popup.ShowDialog();

            // SR_NO counts the notes handled so far, so only the first note fills the header
            // fields below.
            int SR_NO = 0;
            // With no ids, nothing runs at all, not even calculate.
            if (PropGetSet.SDC_ids != null)
            {
                foreach (var SDC_id in PropGetSet.SDC_ids)
                {
                    SR_NO = SR_NO + 1;
                    // A note whose lines are already in this sale has its tax and charge rows
                    // there too, so they are not added again below.
                    bool alreadyPulled = wholesales.Exists(r => r.SDC_master_id == SDC_id);
                    // alreadyPulled was taken before these rows are added, so a note pulled for
                    // the first time still brings in its tax rows below.
                    var obSdc_tran_list = vm.SDC_tran_tbl.Where(r => r.SDC_master_id == SDC_id).ToList();
                    foreach (var item in obSdc_tran_list)
                    {
                        wholesales_tran_tbl wolesale_obj = new wholesales_tran_tbl();
                        PropGetSet.CopyPropertyValues(item, wolesale_obj);

                        // A null remaining_qty is set to Qty on the source row, so the whole
                        // quantity counts as remaining. A positive one replaces the copied Qty: a
                        // line of 10 with 4 remaining pulls 4. A remaining quantity of 0 leaves
                        // Qty as copied, but the row is skipped further down.
                        if (item.remaining_qty == null)
                            item.remaining_qty = item.Qty;
                        else
                        {
                            if (item.remaining_qty > 0)
                            {
                                wolesale_obj.Qty = item.remaining_qty;
                            }
                        }

                        wolesale_obj.SDC_tran_id = item.id;

                        // Max over an empty table throws, and the catch turns that into a starting
                        // value of 0.
                        long Max_id = 0;
                        try
                        {
                            Max_id = vm.wholesales_tran_tbl.Max(r => r.id);
                        }
                        catch (Exception)
                        {
                            Max_id = 0;
                        }
                        // The temporary id is the stored maximum plus the largest id already in
                        // the list plus one. For example, with a max of 40 and list ids up to 3,
                        // the next id is 44.
                        wolesale_obj.id = Max_id + (wholesales.Max(r => (long?)r.id) ?? 0) + 1;
                        // A row is added only when the source line has a positive quantity,
                        // something remains, and no row in the list already came from the same
                        // source line. This keeps a second pull of the same note from duplicating
                        // lines.
                        if (item.Qty > 0)
                        {
                            if (item.remaining_qty > 0 && !wholesales.Exists(r => r.SDC_tran_id == item.id))
                            {
                                wolesale_obj.Wolesale_Credit_Sale_Rate = item.Credit_Sale_Rate;
                                // The rate is the note's credit sale rate, and the object returned
                                // by Populate_total_for_item is the one that gets added.
                                wolesale_obj = PropGetSet.Populate_total_for_item(wolesale_obj, wolesale_obj.Wolesale_Credit_Sale_Rate);

                                wholesales.Add(wolesale_obj);
                            }
                        }
                    }
                    // The same copy, quantity and id steps are repeated for the display rows.
                    // These come from vw_SDC_tran and go into vw_wholesales, with ids counted from
                    // vw_wholesales_tran and that list.
                    var obSdc_tran_list1 = vm.vw_SDC_tran.Where(r => r.SDC_master_id == SDC_id).ToList();
                    foreach (var item in obSdc_tran_list1)
                    {
                        vw_wholesales_tran wolesale_obj = new vw_wholesales_tran();
                        PropGetSet.CopyPropertyValues(item, wolesale_obj);

                        if (item.remaining_qty == null)
                            item.remaining_qty = item.Qty;
                        else
                        {
                            if (item.remaining_qty > 0)
                            {
                                wolesale_obj.Qty = item.remaining_qty;
                            }
                        }

                        wolesale_obj.SDC_tran_id = item.id;

                        long Max_id = 0;
                        try
                        {
                            Max_id = vm.vw_wholesales_tran.Max(r => r.id);
                        }
                        catch (Exception)
                        {
                            Max_id = 0;
                        }
                        wolesale_obj.id = Max_id + (vw_wholesales.Max(r => (long?)r.id) ?? 0) + 1;
                        if (item.Qty > 0)
                        {
                            if (item.remaining_qty > 0 && !vw_wholesales.Exists(r => r.SDC_tran_id == item.id))
                            {
                                wolesale_obj.Wolesale_Credit_Sale_Rate = item.Credit_Sale_Rate;
                                wolesale_obj = PropGetSet.Populate_total_for_item(wolesale_obj, wolesale_obj.Wolesale_Credit_Sale_Rate);

                                vw_wholesales.Add(wolesale_obj);
                            }
                        }
                    }
                    // The stock grid is reloaded after each note, not once at the end.
                    grdrStockReload();


                    // Only the first selected note sets the account, godown, reference, dates,
                    // cash paid, manual flag and round off. Later notes leave them unchanged.
                    if (SR_NO == 1)
                    {
                        var obSDC_main = vm.SDC_tran_main_tbl.FirstOrDefault(r => r.id == SDC_id);
                        if (obSDC_main != null)
                        {
                            cmb_account.SelectedValue = obSDC_main.account_id;
                            cmb_godown.SelectedValue = obSDC_main.godown_id;
                            txt_dc_no.Text = obSDC_main.ref_no;
                            // Convert.ToString on a null value gives an empty string, so a note
                            // without a date clears the box.
                            txt_dc_date.Text = Convert.ToString(obSDC_main.tr_date);
                            txt_cash_paid.Text = Convert.ToString(obSDC_main.cash_paid);
                            txt_due_date.Text = Convert.ToString(obSDC_main.due_date);
                            chk_manual.IsChecked = obSDC_main.is_manual;
                            txt_round_off.Text = Convert.ToString(obSDC_main.round_off);


                        }
                    }


                    // Rows with status 1 go to the first grid and rows with status 2 to the
                    // second. The !alreadyPulled term makes both queries return nothing for a note
                    // already in the sale.
                    var item_list6 = vm.SDC_taxes_tran_tbl.Where(r => r.SDC_master_id == SDC_id && r.status == 1 && !alreadyPulled).ToList();
                    foreach (var item in item_list6)
                    {
                        GalnoTix.model.vw_purchase_taxes_tran_tbl objtt = new GalnoTix.model.vw_purchase_taxes_tran_tbl();
                        // The grid row keeps the tax id as a string.
                        objtt.id = Convert.ToString(item.id);
                        objtt.percent = item.percent;
                        objtt.perticular = item.perticular;
                        objtt.perticular_on = item.perticular_on;
                        objtt.amount = item.amount;
                        objtt.plusminus = item.plusminus;
                        perticular_tran_list.Add(objtt);
                    }
                    // The same list is assigned again on each pass, and rows from every note are
                    // appended to it.
                    datagrid_perticular.ItemsSource = perticular_tran_list;

                    var item_list7 = vm.SDC_taxes_tran_tbl.Where(r => r.SDC_master_id == SDC_id && r.status == 2 && !alreadyPulled).ToList();
                    foreach (var item in item_list7)
                    {
                        GalnoTix.model.vw_purchase_taxes_tran_tbl objtt = new GalnoTix.model.vw_purchase_taxes_tran_tbl();
                        objtt.id = Convert.ToString(item.id);
                        objtt.percent = item.percent;
                        objtt.perticular = item.perticular;
                        objtt.perticular_on = item.perticular_on;
                        objtt.amount = item.amount;
                        objtt.plusminus = item.plusminus;
                        perticular_tran_list1.Add(objtt);
                    }
                    datagrid_perticular_1.ItemsSource = perticular_tran_list1;


                    // Every note copies into one shared additional-info object, which is created
                    // only when missing. With several notes, later values can overwrite earlier
                    // ones.
                    var obSdc_Additional_info = vm.SDC_Additional_info_tbl.FirstOrDefault(r => r.SDC_master_id == SDC_id);
                    if (wholesales_additional_info == null)
                        wholesales_additional_info = new wholesales_Additional_info_tbl();

                    PropGetSet.CopyPropertyValues(obSdc_Additional_info, wholesales_additional_info);

                    // This form's own SDC_ids records the notes pulled into the sale. It is
                    // separate from PropGetSet.SDC_ids.
                    SDC_ids.Add(SDC_id);
                }

                // Totals are worked out once, after all notes are in. The shared list is then
                // cleared and replaced, so the next popup starts empty.
                calculate();
                PropGetSet.SDC_ids.Clear();
                PropGetSet.SDC_ids = new List<long>();
            }
        }

        private void cmbSalesman_LostFocus(object sender, RoutedEventArgs e)   // this method is used for add temporary salesman
        {
            // This fires only when typed text matches no list item, which leaves SelectedIndex at
            // -1. The text is cleared before asking.
            if (this.cmbSalesman.Text != "" && this.cmbSalesman.SelectedIndex == -1)
            {
                this.cmbSalesman.Text = "";
                this.cmbSalesman.Focus();
                if (System.Windows.MessageBox.Show("Invalid Salesman. Do you want to add Salesman?", "Warning", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    // FromMain is set before the employee popup opens, and Employee_Account_Id is
                    // read after it closes.
                    PropGetSet.FromMain = 1;
                    PopupEmployeeAccount popup = new PopupEmployeeAccount(string.Empty);
                    popup.ShowDialog();
                    var obAccount = this.vm.vw_ac_account_master.FirstOrDefault(r => r.id == PropGetSet.Employee_Account_Id);
                    if (obAccount != null)
                    {
                        LoadSalesMan();
                        // The handler is detached while the value is set, so
                        // cmb_account_no_SelectionChanged does not run for this change.
                        this.cmbSalesman.SelectionChanged -= this.cmb_account_no_SelectionChanged;
                        this.cmbSalesman.SelectedValue = obAccount.id;
                        this.cmbSalesman.SelectionChanged += this.cmb_account_no_SelectionChanged;
                    }
                    // The id is reset, so a later lost focus will not pick up this salesman again.
                    PropGetSet.Employee_Account_Id = 0;
                }
            }
        }

        private void LoadSalesMan()
        {
            // Only employee accounts in department 1 are listed. Trim lets padded type values
            // still match "employee".
            this.cmbSalesman.ItemsSource = this.vm.vw_ac_account_master.Where(r => r.Is_cust_supp_other.Trim() == "employee" && r.Department == 1).ToList();
            cmbSalesman.DisplayMemberPath = "Name";
            cmbSalesman.SelectedValuePath = "id";
        }

        private void cmbMainType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void chkAllAccount_Checked(object sender, RoutedEventArgs e)
        {
            // Checking the box reloads the account and godown lists.
            loadAccountandGodown();

        }
        private void btn_print_Click(object sender, RoutedEventArgs e)    // this method is used to generate report
        {
            // Nothing prints until the sale has an id in txtid. The gross amount is passed in
            // words along with the balance label text.
            if (txtid.Text != "")
            {
                PropGetSet.FromPrintButton = 1;
                string amount = NumberToWord.WordConvert(Convert.ToDecimal(txt_gross_amount.Text));
                PrintInvoiceSetting.PrintReport(txtid.Text, "wsaleOrder", true, lblBalance.Content.ToString(), amount);
            }
        }
        private void chkIncGST_Click(object sender, RoutedEventArgs e)     // this method is used when check includes GST checkbox navigate to its event
        {
            // Every line in both lists gets its totals recomputed under the new GST setting before
            // the grid and totals refresh. original_rate is then cleared.
            foreach (var item in vw_wholesales)
            {
                populate_item_total(item);
            }
            foreach (var item in wholesales)
            {
                populate_item_total(item);
            }
            grdrStockReload();
            calculate();
            original_rate = "";
        }
        private void btn_email_Click(object sender, RoutedEventArgs e)       // this method is used to mail wholesale bill to customer 
        {
            // The email path first produces the same report as the print button.
            if (txtid.Text != "")
            {
                PropGetSet.FromPrintButton = 1;
                string amount = NumberToWord.WordConvert(Convert.ToDecimal(txt_gross_amount.Text));
                PrintInvoiceSetting.PrintReport(txtid.Text, "wsaleOrder", true, lblBalance.Content.ToString(), amount);
            }

            sales_tran_main_tbl sales_main = new sales_tran_main_tbl();
            sales_main.tr_no = txt_tr_no.Text;
            sales_main.ref_no = txt_ref_no.Text;
            // The date is set only when the box has text. An empty gross amount is written back as
            // "0" so the decimal conversion succeeds.
            if (!string.IsNullOrWhiteSpace(txt_tran_date.Text))
            {
                sales_main.tr_date = Convert.ToDateTime(txt_tran_date.Text);
            }
            if (string.IsNullOrEmpty(txt_gross_amount.Text.Trim()))
            {
                txt_gross_amount.Text = "0";
            }
            sales_main.gross_amount = Convert.ToDecimal(txt_gross_amount.Text);
            // The selected customer and the sale header go to the background worker in a Param
            // with frommain set to true.
            vw_ac_account_master cust = cmb_account.SelectedItem as vw_ac_account_master;
            Param param = new Param();
            param.sales = sales_main;
            param.cust = cust;
            param.frommain = true;
            // If the worker is still busy, this click starts nothing.
            if (!worker.IsBusy)
                worker.RunWorkerAsync(param);
        }
    }
}
