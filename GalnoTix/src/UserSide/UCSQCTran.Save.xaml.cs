/*
 * Totals the rows of an order, applies two lists of percentage or fixed additions and deductions,
 * and saves everything through the data context vm. btn_save_Click validates the header fields,
 * calls calculate to refresh the three amount boxes, then fills a new or existing header row from
 * the controls and saves it. It then deletes that header's old line, charge and additional-info
 * rows and re-adds them from SQC, perticular_tran_list, perticular_tran_list1 and
 * SQC_additional_info. Afterwards it resets the screen, prints the order and starts worker, whose
 * worker_DoWork sends the email in the background.
 */
using GalnoTix.model;
using GalnoTix.model_cs;
using Microsoft.CSharp.RuntimeBinder;
using Syncfusion.Data.Extensions;
using Syncfusion.UI.Xaml.Grid;
using Syncfusion.UI.Xaml.Grid.Helpers;
using Syncfusion.UI.Xaml.ScrollAxis;
using Syncfusion.XlsIO;
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCSQCTran.xaml
    /// </summary>
    public partial class UCSQCTran : UserControl
    {
        /// <summary>
        /// Writes the line total, net and gross amounts into their text boxes. Example: lines total
        /// 1000, a 10% "+" entry on "Total Amount" makes 1100, which with no "Net Amount" entries
        /// is the net; second-list entries on "Net Amount" and "Gross Amount" plus any manual
        /// round-off then give the gross.
        /// </summary>
        void calculate()
        {
            txt_total_amount.Text = "0";
            txt_net_amount.Text = "0";
            txt_gross_amount.Text = "0";
            decimal? sum = Convert.ToDecimal(0);
            string on;
            decimal j = 0;
            if (txtid.Text != "")
            {
                long old_id = Convert.ToInt64(txtid.Text);
            }
            foreach (var r in vw_SQC.ToList())
            {
                sum = sum + r.Total;
            }
            txt_total_amount.Text = sum.ToString();
            on = "Total Amount";
            sum = Perticular_list_sum(sum, on);
            on = "Net Amount";
            sum = Perticular_list_sum(sum, on);
            txt_net_amount.Text = sum.ToString();
            // on still holds "Net Amount" here, so second-list entries on the net are applied
            // before those on the gross.
            sum = Perticular_list1_sum(sum, on);
            on = "Gross Amount";
            sum = Perticular_list1_sum(sum, on);
            // Both loaders run once after the entry amounts are recomputed and again at the end of
            // the method.
            Load_Perticular();
            Load_Perticular1();

            if (chk_manual.IsChecked == true && txt_round_off.Text != "")
            {
                // TryParse leaves j at 0 for non-numeric text, so such a round-off adds nothing.
                decimal.TryParse(txt_round_off.Text, out j);
                sum = sum + j;
            }
            txt_gross_amount.Text = sum.ToString();
            if (chkIncGST.IsChecked == true)
            {
                // Only the shown gross changes to match the net; sum is not used after this.
                txt_gross_amount.Text = txt_net_amount.Text;
            }
            Load_Perticular();
            Load_Perticular1();
        }
        /// <summary>
        /// Same rule as Perticular_list_sum, applied to the second entry list.
        /// </summary>
        private decimal? Perticular_list1_sum(decimal? sum, string on)
        {
            foreach (var r in perticular_tran_list1.Where(r => r.perticular_on == on))
            {
                if (r.percent != 0)
                {
                    r.amount = Convert.ToDecimal(Math.Round((Convert.ToDecimal(sum * r.percent) / 100), 2));
                }
                if (r.plusminus == "+")
                {
                    sum = sum + r.amount;
                }
                else
                {
                    sum = sum - r.amount;
                }
            }
            return sum;
        }
        /// <summary>
        /// Applies matching entries in list order, each to the running sum, so percentages
        /// compound: 1000 with 10% "+" gives amount 100 and sum 1100, then 5% "-" gives 55 and sum
        /// 1045. A percent of 0 keeps the entry's stored amount as a fixed value, and any plusminus
        /// other than "+" subtracts.
        /// </summary>
        private decimal? Perticular_list_sum(decimal? sum, string on)
        {
            foreach (var r in perticular_tran_list.Where(r => r.perticular_on == on))
            {
                if (r.percent != 0)
                {
                    r.amount = Convert.ToDecimal(Math.Round((Convert.ToDecimal(sum * r.percent) / 100), 2));
                }
                if (r.plusminus == "+")
                {
                    sum = sum + r.amount;
                }
                else
                {
                    sum = sum - r.amount;
                }
            }
            return sum;
        }

        /// <summary>
        /// Messages from all failed checks are joined and shown together before anything is saved.
        /// </summary>
        private void btn_save_Click(object sender, RoutedEventArgs e)
        {
            SQC_tran_main_tbl SQC_main = null;
            bool valid = true;
            string valid_msg = string.Empty;

            if (string.IsNullOrEmpty(txt_tr_no.Text))
            {
                valid_msg = "Please Enter Valid Transaction No\n";
                valid = false;
            }
            if (cmb_account.SelectedIndex == -1)
            {
                valid_msg += "Please Enter Valid Account \n";
                valid = false;
            }
            // Entry fails only when both the line view and the line list of this screen are empty.
            if (vw_SQC.Count == 0 && SQC.Count == 0)
            {
                valid_msg += "Please Enter Valid Transactions \n";
                valid = false;
            }
            if (!valid)
            {
                MessageBox.Show(valid_msg);
                return;
            }
            // Runs before the amount boxes are read below, so the stored totals match the current
            // lines and entries.
            calculate();

            godown_master_tbl gtbl = null;
            // A godown name typed but not picked from the list is added as a new godown; its id is
            // only known after the first SaveChanges.
            if (cmb_godown.SelectedIndex == -1 && !string.IsNullOrWhiteSpace(cmb_godown.Text))
            {
                gtbl = new godown_master_tbl();
                gtbl.name = cmb_godown.Text;
                vm.godown_master_tbl.Add(gtbl);
            }
            // A non-empty txtid means an existing order is edited; if no row has that id, a new
            // header is created instead.
            if (txtid.Text != "")
            {
                long SQC_old_id = Convert.ToInt64(txtid.Text);
                SQC_main = vm.SQC_tran_main_tbl.FirstOrDefault(r => r.id == SQC_old_id);
            }
            if (SQC_main == null)
            {
                SQC_main = new SQC_tran_main_tbl();
            }
            SQC_main.tr_no = txt_tr_no.Text;
            if (string.IsNullOrWhiteSpace(txt_ref_no.Text))
            {
                // With no reference typed, the transaction number doubles as the reference.
                SQC_main.ref_no = txt_tr_no.Text;
            }
            else
            {
                SQC_main.ref_no = txt_ref_no.Text;
            }
            if (!string.IsNullOrWhiteSpace(txt_tran_date.Text))
            {
                SQC_main.tr_date = Convert.ToDateTime(txt_tran_date.Text);
            }
            SQC_main.order_no = txt_order_no.Text;
            if (!string.IsNullOrWhiteSpace(txt_order_date.Text))
            {
                SQC_main.order_date = Convert.ToDateTime(txt_order_date.Text);
            }
            SQC_main.dc_no = txt_dc_no.Text;
            if (!string.IsNullOrWhiteSpace(txt_dc_date.Text))
            {
                SQC_main.dc_date = Convert.ToDateTime(txt_dc_date.Text);
            }
            //New Quotation Code 
            SQC_main.quatation_no = txt_quatation_no.Text;
            if (!string.IsNullOrWhiteSpace(txt_quatation_date.Text))
            {
                SQC_main.quatation_date = Convert.ToDateTime(txt_quatation_date.Text);
            }
            SQC_main.account_id = Convert.ToInt64(cmb_account.SelectedValue);
            // Convert.ToInt64 turns a null SelectedValue into 0, which a newly typed godown
            // replaces after the first save.
            SQC_main.godown_id = Convert.ToInt64(cmb_godown.SelectedValue);
            if (string.IsNullOrEmpty(txt_total_amount.Text.Trim()))
            {
                txt_total_amount.Text = "0";
            }
            SQC_main.total_amount = Convert.ToDecimal(txt_total_amount.Text);
            if (string.IsNullOrEmpty(txt_net_amount.Text.Trim()))
            {
                txt_net_amount.Text = "0";
            }
            SQC_main.net_amount = Convert.ToDecimal(txt_net_amount.Text);
            SQC_main.is_manual = chk_manual.IsChecked;
            if (string.IsNullOrEmpty(txt_round_off.Text.Trim()))
            {
                txt_round_off.Text = "0";
            }
            // Non-numeric text is stored as 0, as calculate leaves it out of the gross amount.
            decimal round_off;
            decimal.TryParse(txt_round_off.Text, out round_off);
            SQC_main.round_off = round_off;
            if (string.IsNullOrEmpty(txt_gross_amount.Text.Trim()))
            {
                txt_gross_amount.Text = "0";
            }
            SQC_main.gross_amount = Convert.ToDecimal(txt_gross_amount.Text);
            if (string.IsNullOrEmpty(txt_cash_paid.Text.Trim()))
            {
                txt_cash_paid.Text = "0";
            }
            SQC_main.cash_paid = Convert.ToDecimal(txt_cash_paid.Text);
            if (!string.IsNullOrWhiteSpace(txt_due_date.Text))
            {
                SQC_main.due_date = Convert.ToDateTime(txt_due_date.Text);
            }
            if(cmbSalesman.SelectedIndex != -1)
            {
                SQC_main.salesman = Convert.ToInt64(cmbSalesman.SelectedValue);
            }

            SQC_main.incGST = chkIncGST.IsChecked == true ? 1 : 0;
            
            SQC_main.status = 1;
            // A header id of 0 marks a new order, so the order counter of the active numbering row
            // is advanced.
            if (SQC_main.id == 0)
            {
                vm.SQC_tran_main_tbl.Add(SQC_main);
                var item = vm.transaction_number_tbl.FirstOrDefault(r => r.status == 1);
                item.SQC_tran_no = item.SQC_tran_no + 1;
                if (!string.IsNullOrEmpty(SQC_main.ref_no))
                {
                    // Only the digits of the reference are kept for the stored maximum. A
                    // reference with no digits gives an empty string, and no maximum is stored
                    // for it.
                    string ref_digits = new string((SQC_main.ref_no).Where(c => char.IsDigit(c)).ToArray());
                    if (ref_digits != "")
                    {
                        PropGetSet.CheckInsertMax("sqc", Convert.ToInt64(ref_digits), 0);
                    }
                }
            }
            vm.UndoUpdates(vm);
            // The header is saved before the child rows so that SQC_main.id is available for their
            // SQC_master_id.
            vm.SaveChanges();
            if (gtbl != null)
            {
                // This id is written to the database by the next SaveChanges.
                SQC_main.godown_id = Convert.ToInt64(gtbl.id);
            }
            // Old line rows of this header are deleted and saved before the current lines are
            // inserted fresh.
            var sqc_olditem = vm.SQC_tran_tbl.Where(r => r.SQC_master_id == SQC_main.id);
            if (sqc_olditem != null)
            {
                vm.SQC_tran_tbl.RemoveRange(sqc_olditem);
            }
            vm.SaveChanges();

            // Each copied line gets id 0 so it is inserted as a new row, takes its Uid from the
            // view row with the same id, and starts with its whole quantity remaining.
            foreach (var item in SQC)
            {
                SQC_tran_tbl dr = new SQC_tran_tbl();
                PropGetSet.CopyPropertyValues(item, dr);
                dr.Uid = vw_SQC.FirstOrDefault(r => r.id == item.id).Uid;
                dr.id = 0;
                dr.status = 1;
                dr.SQC_master_id = SQC_main.id;
                dr.remaining_qty = item.Qty;
                vm.SQC_tran_tbl.Add(dr);
            }
            var sqc_tax_olditem = vm.SQC_taxes_tran_tbl.Where(r => r.SQC_master_id == SQC_main.id);
            if (sqc_tax_olditem != null)
            {
                vm.SQC_taxes_tran_tbl.RemoveRange(sqc_tax_olditem);
            }
            // Entries from the first list are stored with status 1 and from the second list with
            // status 2, which is the only field telling them apart in the table.
            foreach (var sqc in perticular_tran_list)
            {
                SQC_taxes_tran_tbl dr = new SQC_taxes_tran_tbl();
                dr.SQC_master_id = SQC_main.id;
                dr.percent = sqc.percent;
                dr.perticular = sqc.perticular;
                dr.perticular_on = sqc.perticular_on;
                dr.amount = sqc.amount;
                dr.plusminus = sqc.plusminus;
                dr.status = 1;
                vm.SQC_taxes_tran_tbl.Add(dr);
            }
            foreach (var sqc in perticular_tran_list1)
            {
                SQC_taxes_tran_tbl dr = new SQC_taxes_tran_tbl();
                dr.SQC_master_id = SQC_main.id;
                dr.percent = sqc.percent;
                dr.perticular = sqc.perticular;
                dr.perticular_on = sqc.perticular_on;
                dr.amount = sqc.amount;
                dr.plusminus = sqc.plusminus;
                dr.status = 2;
                vm.SQC_taxes_tran_tbl.Add(dr);
            }
            var sqc_info_olditem = vm.SQC_Additional_info_tbl.Where(r => r.SQC_master_id == SQC_main.id);
            if (sqc_info_olditem != null)
            {
                vm.SQC_Additional_info_tbl.RemoveRange(sqc_info_olditem);
            }
            // Additional info is replaced too; an empty party address skips saving it, but a null
            // address does not.
            if (SQC_additional_info == null)
            {
                SQC_additional_info = new SQC_Additional_info_tbl();
            }
            if (SQC_additional_info.party_address != "")
            {
                SQC_additional_info.SQC_master_id = SQC_main.id;
                vm.SQC_Additional_info_tbl.Add(SQC_additional_info);
            }
            vm.SaveChanges();
            // The gross amount in words is computed now for the printed report.
            string word = NumberToWord.WordConvert(Convert.ToDecimal(SQC_main.gross_amount));

            // The header and selected customer are packed into p for the background email.
            vw_ac_account_master cust = cmb_account.SelectedItem as vw_ac_account_master;
            Param p = new Param();
            p.sales = SQC_main;
            p.cust = cust;
            MessageBox.Show("Transaction Saved Successfully");
            // The account selection is read before the clearing calls below.
            vw_ac_account_master accmaster = cmb_account_no.SelectedValue as vw_ac_account_master;
            deleteUnsavedTran();
            ReloadAllCmbForStock();
            loadAccountandGodown();
            clearStockpage();
            clearMasterPage();
            txt_ref_no.Focus();
            chk_manual.IsChecked = false;
            txt_round_off.Text = "";
            txtid.Text = "";
            if (rateboxnumber != 0)
            {
                txtStock[rateboxnumber].Text = "";
            }
            SQC_additional_info = new SQC_Additional_info_tbl();
            if (accmaster != null)
            {
                long id = Convert.ToInt64(accmaster.id);
                // balnace is called before printing because the printed report takes the text of
                // lblBalance, which is blanked right after.
                balnace(id);
            }
            PrintInvoiceSetting.PrintReport(Convert.ToString(SQC_main.id), "SQCOrder", true, lblBalance.Content.ToString(), word);
            lblBalance.Content = "";
            // The email is sent on the worker thread so the screen is not held while it goes out.
            worker.RunWorkerAsync(p);
        }
        /// <summary>
        /// Reads the header through dynamic, so its gross_amount, tr_no and tr_date are resolved at
        /// run time, and sends the gross amount and a line with the transaction number and date to
        /// the customer's email.
        /// </summary>
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            Param p = e.Argument as Param;
            dynamic sales = p.sales;
            vw_ac_account_master cust = p.cust;
            vw_email_model.sendsales(sales.gross_amount, "", cust.Name, cust.Email, "Invoice No : " + sales.tr_no + " on dated : " + sales.tr_date, p.frommain);
            // ReportSave is blanked once the email call returns.
            PropGetSet.ReportSave = "";
        }

    }
}
