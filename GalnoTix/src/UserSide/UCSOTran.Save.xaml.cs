/*
 * Computes a sales order's totals from its line grid and two lists of percentage or fixed
 * adjustments, then saves the order header, its lines, its adjustments and its additional info,
 * and resets the form. calculate writes the total, net and gross amounts into text boxes, and the
 * save handler reads them back from there, so those boxes are the state the two methods share.
 * btn_save_Click checks the required fields, calls calculate and saves the header first to get its
 * id. It then deletes and re-adds every child row under that id. Finally it clears the form,
 * prints the order and hands the saved header and customer to a background worker that sends the
 * invoice email.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Remoting;
using System.Windows;
using System.Windows.Controls;
using GalnoTix.model;
using GalnoTix.model_cs;
using GalnoTix.UserSide;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCSOTran.xaml
    /// </summary>
    public partial class UCSOTran : UserControl
    {
        /// <summary>
        /// Runs the totals as a chain: total is the sum of the grid rows' Total, then
        /// perticular_tran_list entries on "Total Amount" and then on "Net Amount" give the net
        /// amount. Next, perticular_tran_list1 entries on "Net Amount" and then on "Gross Amount",
        /// plus any manual round off, give the gross amount. Example: lines of 1000, a "-" 10%
        /// entry on Total Amount gives 900, and a "+" 5% entry on Net Amount gives a net of 945.
        /// </summary>
        void calculate()
        {
            txt_total_amount.Text = "0";
            txt_net_amount.Text = "0";
            txt_gross_amount.Text = "0";

            decimal? sum = 0; string on;
            decimal number1;
            number1 = 0;
            sum = Convert.ToDecimal(number1);
            if (txtid.Text != "")
            {
                Convert.ToInt64(txtid.Text);
            }
            foreach (var r in vw_SO.ToList())
            {
                sum = sum + r.Total;
            }
            // A null Total on any row makes the nullable sum null, and the box then shows empty
            // text; the save handler turns that into 0.
            txt_total_amount.Text = sum.ToString();
            on = "Total Amount";
            sum = Perticular_list_sum(sum, on);
            on = "Net Amount";
            sum = Perticular_list_sum(sum, on);
            txt_net_amount.Text = sum.ToString();
            sum = Perticular_list1_sum(sum, on);
            on = "Gross Amount";
            sum = Perticular_list1_sum(sum, on);
            Load_Perticular();
            Load_Perticular1();
            if (chk_manual.IsChecked == true && txt_round_off.Text != "")
            {
                // If the text does not parse, TryParse sets number1 to 0, so the round off adds
                // nothing.
                decimal.TryParse(txt_round_off.Text, out number1);
                sum = sum + number1;
            }
            txt_gross_amount.Text = sum.ToString();
            // With GST included, the gross shown is the net amount, which ignores the second list
            // and the round off.
            if (chkIncGST.IsChecked == true)
            {
                txt_gross_amount.Text = txt_net_amount.Text;
            }
            Load_Perticular();
            Load_Perticular1();
          
        }
        /// <summary>
        /// Each matching entry with a nonzero percent gets its amount rewritten as that percent of
        /// the running sum, rounded to 2 places. This changes the list entry itself, and those
        /// amounts are later saved. A zero percent keeps the entry's fixed amount. Percentages
        /// compound: with a sum of 200, a "+" 10% entry gives 20 and a sum of 220, then a "-" 5%
        /// entry gives 11 and a sum of 209. Any plusminus value other than "+" subtracts.
        /// </summary>
        decimal? Perticular_list1_sum(decimal? sum, String on)
        {
            foreach (var r in perticular_tran_list1.Where(r => r.perticular_on == on))
            {
                if (r.percent != 0)
                {
                    r.amount = Convert.ToDecimal(Math.Round(Convert.ToDecimal(sum * r.percent) / 100, 2));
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
        /// Same running computation as Perticular_list1_sum, over perticular_tran_list; its entries
        /// are saved with status 1 and the other list's with status 2.
        /// </summary>
        decimal? Perticular_list_sum(decimal? sum, String on)
        {
            foreach (var r in perticular_tran_list.Where(r => r.perticular_on == on))
            {
                if (r.percent != 0)
                {
                    r.amount = Convert.ToDecimal(Math.Round(Convert.ToDecimal(sum * r.percent) / 100, 2));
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
        private void
            btn_save_Click(object sender, RoutedEventArgs e)
        {

            SO_tran_main_tbl SO_main = null;
            bool is_new = false;
            // errors stays true while every check passes; each failed check sets it to false and
            // adds its message, so the user sees all problems at once.
            bool errors = true;
            string errormsg = string.Empty;
            if (string.IsNullOrEmpty(txt_tr_no.Text))
            {
                errormsg = "Please Enter Valid Transaction No\n";
                errors = false;
            }
            if (cmb_account.SelectedIndex == -1)
            {
                errormsg += "Please Enter Valid Account \n";
                errors = false;
            }
            // Lines count as present if either the grid list or the line list has any.
            if (vw_SO.Count == 0 && SO.Count == 0)
            {
                errormsg += "Please Enter Valid Transactions \n";
                errors = false;
            }
            if (!errors)
            {
                System.Windows.MessageBox.Show(errormsg);
                return;
            }
            // Recomputes the amounts so the stored totals match the current lines and adjustments.
            calculate();
            IQueryable<SO_tran_tbl> transs;
            IQueryable<SO_taxes_tran_tbl> transs1;
            IQueryable<SO_Additional_info_tbl> transs2;

            godown_master_tbl godown = null;
            // A typed godown name that is not in the list creates a new godown record; it gets its
            // id from the first SaveChanges below.
            if (cmb_godown.SelectedIndex == -1 && !string.IsNullOrWhiteSpace(cmb_godown.Text))
            {
                godown = new godown_master_tbl();
                godown.name = cmb_godown.Text;
                vm.godown_master_tbl.Add(godown);
            }
            // An id in txtid means an existing order is being edited; if no row has that id, a new
            // header is made instead.
            if (txtid.Text != "")
            {
                long SO_old_id = Convert.ToInt64(txtid.Text);
                SO_main = vm.SO_tran_main_tbl.Where(r => r.id == SO_old_id).FirstOrDefault();
            }
            if (SO_main == null)
            {
                SO_main = new SO_tran_main_tbl();
                is_new = true;
            }
            SO_main.tr_no = txt_tr_no.Text;
            // An empty reference number falls back to the transaction number.
            if (string.IsNullOrWhiteSpace(txt_ref_no.Text))
            {
                SO_main.ref_no = txt_tr_no.Text;
            }
            else
            {
                SO_main.ref_no = txt_ref_no.Text;
            }
            if (!string.IsNullOrWhiteSpace(txt_tran_date.Text))
            {
                // An empty date box leaves the stored date as it was, and text that is not a date
                // makes Convert.ToDateTime throw.
                SO_main.tr_date = Convert.ToDateTime(txt_tran_date.Text);
            }
            SO_main.order_no = txt_order_no.Text;
            if (!string.IsNullOrWhiteSpace(txt_order_date.Text))
            {
                SO_main.order_date = Convert.ToDateTime(txt_order_date.Text);
            }
            SO_main.dc_no = txt_dc_no.Text;
            if (!string.IsNullOrWhiteSpace(txt_dc_date.Text))
            {
                SO_main.dc_date = Convert.ToDateTime(txt_dc_date.Text);
            }
            SO_main.quatation_no = txt_quatation_no.Text;
            if (!string.IsNullOrWhiteSpace(txt_quatation_date.Text))
            {
                SO_main.quatation_date = Convert.ToDateTime(txt_quatation_date.Text);
            }
            SO_main.account_id = Convert.ToInt64(cmb_account.SelectedValue);
            // For a newly typed godown, SelectedValue is null and this stores 0 until the
            // generated id is set after the first save.
            SO_main.godown_id = Convert.ToInt64(cmb_godown.SelectedValue);
            if (string.IsNullOrEmpty(txt_total_amount.Text.Trim()))
            {
                txt_total_amount.Text = "0";
            }
            SO_main.total_amount = Convert.ToDecimal(txt_total_amount.Text);
            if (string.IsNullOrEmpty(txt_net_amount.Text.Trim()))
            {
                txt_net_amount.Text = "0";
            }
            SO_main.net_amount = Convert.ToDecimal(txt_net_amount.Text);
            SO_main.is_manual = chk_manual.IsChecked;
            if (string.IsNullOrEmpty(txt_round_off.Text.Trim()))
            {
                txt_round_off.Text = "0";
            }
            // Non-numeric text is stored as 0, as calculate leaves it out of the gross amount.
            decimal round_off;
            decimal.TryParse(txt_round_off.Text, out round_off);
            SO_main.round_off = round_off;
            if (string.IsNullOrEmpty(txt_gross_amount.Text.Trim()))
            {
                txt_gross_amount.Text = "0";
            }
            SO_main.gross_amount = Convert.ToDecimal(txt_gross_amount.Text);
            if (string.IsNullOrEmpty(txt_cash_paid.Text.Trim()))
            {
                txt_cash_paid.Text = "0";
            }
            SO_main.cash_paid = Convert.ToDecimal(txt_cash_paid.Text);
            if (!string.IsNullOrWhiteSpace(txt_due_date.Text))
            {
                SO_main.due_date = Convert.ToDateTime(txt_due_date.Text);
            }
            if (cmbSalesman.SelectedIndex != -1)
            {
                SO_main.salesman = Convert.ToInt64(cmbSalesman.SelectedValue);
            }
            SO_main.incGST = chkIncGST.IsChecked == true ? 1 : 0;
            SO_main.status = 1;
            // Only a new order advances the transaction counter row with status 1. Its reference
            // digits are joined into one number, so "SO-12/3" gives 123, and that number is passed
            // to CheckInsertMax under "so".
            if (is_new)
            {
                vm.SO_tran_main_tbl.Add(SO_main);
                vm.transaction_number_tbl.FirstOrDefault(r => r.status == 1).SO_tran_no += 1;
                if (!string.IsNullOrEmpty(SO_main.ref_no) && SO_main.ref_no.Any(char.IsDigit))
                {
                    PropGetSet.CheckInsertMax("so", Convert.ToInt64(new string(SO_main.ref_no.Where(char.IsDigit).ToArray())), 0);
                }
            }
            vm.UndoUpdates(vm);
            // This save gives a new header its id, which every child row below needs as
            // SO_master_id.
            vm.SaveChanges();
            if (godown != null)
            {
                // The new godown only has an id after the save above; the final SaveChanges stores
                // it on the header.
                SO_main.godown_id = godown.id;
            }
            // The existing lines are deleted and saved first, so an edit replaces the order's
            // lines instead of adding to them.
            transs = vm.SO_tran_tbl.Where(r => r.SO_master_id == SO_main.id);
            if (transs != null)
            {
                vm.SO_tran_tbl.RemoveRange(transs);
            }
            vm.SaveChanges();

            foreach (SO_tran_tbl item in SO)
            {
                SO_tran_tbl sales = new SO_tran_tbl();
                PropGetSet.CopyPropertyValues(item, sales);
                // Each copy takes the Uid of the grid row with the same id and gets id 0 so it is
                // inserted as a new row; if no grid row matches, FirstOrDefault returns null and
                // this throws.
                sales.Uid = vw_SO.FirstOrDefault(r => r.id == item.id).Uid;
                sales.id = 0;
                sales.status = 1;
                sales.SO_master_id = SO_main.id;
                // The full quantity is set as remaining on every save.
                sales.remaining_qty = item.Qty;
                vm.SO_tran_tbl.Add(sales);
            }

            // Old adjustments are replaced; status 1 marks entries from perticular_tran_list and
            // status 2 marks entries from perticular_tran_list1.
            transs1 = vm.SO_taxes_tran_tbl.Where(r => r.SO_master_id == SO_main.id);
            if (transs1 != null)
            {
                vm.SO_taxes_tran_tbl.RemoveRange(transs1);
            }
            foreach (var item in perticular_tran_list)
            {
                SO_taxes_tran_tbl sales = new SO_taxes_tran_tbl();
                sales.SO_master_id = SO_main.id;
                sales.percent = item.percent;
                sales.perticular = item.perticular;
                sales.perticular_on = item.perticular_on;
                sales.amount = item.amount;
                sales.plusminus = item.plusminus;
                sales.status = 1;
                vm.SO_taxes_tran_tbl.Add(sales);
            }
            foreach (var item in perticular_tran_list1)
            {
                SO_taxes_tran_tbl sales = new SO_taxes_tran_tbl();
                sales.SO_master_id = SO_main.id;
                sales.percent = item.percent;
                sales.perticular = item.perticular;
                sales.perticular_on = item.perticular_on;
                sales.amount = item.amount;
                sales.plusminus = item.plusminus;
                sales.status = 2;
                vm.SO_taxes_tran_tbl.Add(sales);
            }
            transs2 = vm.SO_Additional_info_tbl.Where(r => r.SO_master_id == SO_main.id);
            if (transs2 != null)
            {
                vm.SO_Additional_info_tbl.RemoveRange(transs2);
            }
            if (SO_additional_info == null)
            {
                SO_additional_info = new SO_Additional_info_tbl();
            }
            // The info is stored unless party_address is exactly the empty string; a null address
            // still counts as present.
            if (SO_additional_info.party_address != "" )
            {
                SO_additional_info.SO_master_id = SO_main.id;
                vm.SO_Additional_info_tbl.Add(SO_additional_info);
            }
            // One save writes the lines, adjustments, additional info and the new godown id.
            vm.SaveChanges();
            // The amount in words and the account are read before the reset calls below clear the
            // form.
            var word = NumberToWord.WordConvert(Convert.ToDecimal(SO_main.gross_amount));
            var acc = cmb_account.SelectedItem as vw_ac_account_master;
            Param to = new Param();
            to.sales = SO_main;
            to.cust = acc;
            MessageBox.Show("Transaction Saved Successfully");
            var bal = cmb_account_no.SelectedValue as vw_ac_account_master;
            deleteUnsavedTran();
            ReloadAllCmbForStock();
            loadAccountandGodown();
            clearStockpage();
            clearMasterPage();
            txt_ref_no.Focus();
            chk_manual.IsChecked = false;
            txt_round_off.Text = "";
            txtid.Text = "";
            // Index 0 is skipped, so only a nonzero rateboxnumber clears a stock rate box.
            if (rateboxnumber != 0)
            {
                txtStock[rateboxnumber].Text = "";
            }
            SO_additional_info = new SO_Additional_info_tbl();
            // Refreshes the balance for the selected account, so lblBalance holds it when the
            // report is printed below.
            if (bal != null)
            {

                long accid = Convert.ToInt64(bal.id);

                balnace(accid);
            }

            PrintInvoiceSetting.PrintReport(Convert.ToString(SO_main.id),"SalesOrder",true,lblBalance.Content.ToString(),word);

            lblBalance.Content = "";
            // RunWorkerAsync throws if the worker is still busy with an earlier email.
            worker.RunWorkerAsync(to);
        }

        /// <summary>
        /// Runs on a background thread, so it uses only the Param it was given and no controls. It
        /// sends the gross amount, customer name and email, plus a line with the transaction number
        /// and date. frommain is passed through as it is, since the save handler does not set it.
        /// Afterwards it clears PropGetSet.ReportSave.
        /// </summary>
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            Param p = e.Argument as Param;
            dynamic transs = p.sales;
            var cust = p.cust;
            vw_email_model.sendsales(transs.gross_amount, "", cust.Name, cust.Email, "Invoice No : " + transs.tr_no + " on dated : " + transs.tr_date, p.frommain);
            PropGetSet.ReportSave = "";
        }

    }
}
