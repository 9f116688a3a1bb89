/*
 * Computes the totals of a sales-return entry and saves it with its lines, charges, stock and
 * ledger postings. calculate sums the line totals, then applies two lists of percentage or fixed
 * charges in stages, writing each charge's amount back into its row and the results into the
 * amount text boxes. btn_save_Click validates the form, reruns calculate, writes the header, and
 * replaces the stored lines, charges and additional info with the current ones. It then builds
 * ledger entries and stock movements from the saved rows, resets the form, prints the return and
 * starts the background worker with the saved header.
 */
using GalnoTix.model;
using GalnoTix.model_cs;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;




namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCSRTran.xaml
    /// </summary>
    public partial class UCSRTran : UserControl
    {
        #region Calculation Events

        /// <summary>
        /// Recomputes total, net and gross from the grid and the two charge lists, and fills the
        /// three amount boxes. Each charge row's amount is overwritten here, and btn_save_Click
        /// stores and posts those amounts, so it must run before saving.
        /// </summary>
        private void calculate()
        {
            // Boxes are reset first so a failure partway through leaves zeros rather than stale
            // figures.
            txt_total_amount.Text = "0";
            txt_net_amount.Text = "0";
            txt_gross_amount.Text = "0";

            decimal? grand_total = 0;
            string on;

            if (txtid.Text != "")
            {
                Convert.ToInt64(txtid.Text);
            }

            // The line totals are summed into the running figure that every later charge stage
            // builds on.
            foreach (vw_SR_tran tran in vw_SR.ToList())
            {
                grand_total = grand_total + tran.Total;
            }

            txt_total_amount.Text = grand_total.ToString();

            // Charges are applied cumulatively: "Total Amount" rows first, then "Net Amount" rows
            // on the result. For example, lines summing to 1000 with a 10% "-" row on Total Amount
            // give 900, and an 18% "+" row on Net Amount adds 162, for a net of 1062.
            on = "Total Amount";
            grand_total = Perticular_list_sum(grand_total, on);

            on = "Net Amount";
            grand_total = Perticular_list_sum(grand_total, on);

            txt_net_amount.Text = grand_total.ToString();

            // The net box is already filled, so rows of the second list, first those on "Net
            // Amount" and then those on "Gross Amount", change only the gross figure.
            grand_total = Perticular_list1_sum(grand_total, on);

            on = "Gross Amount";
            grand_total = Perticular_list1_sum(grand_total, on);

            Load_Perticular();
            Load_Perticular1();

            // A manual round-off is added only when "Manual" is ticked and the text parses as a
            // decimal. Other text is ignored.
            if                (chk_manual.IsChecked == true && txt_round_off.Text != "")
            {
                decimal x;
                if (decimal.TryParse(txt_round_off.Text, out x))
                {
                    grand_total = grand_total + x;
                }
            }

            txt_gross_amount.Text = grand_total.ToString();

            // With GST included, the gross box simply shows the net amount. The second list's
            // charges and the round-off do not reach the displayed or saved gross.
            if (chkIncGST.IsChecked == true)
            {
                txt_gross_amount.Text = txt_net_amount.Text;
            }

            Load_Perticular();
            Load_Perticular1();
        }

        /// <summary>
        /// Applies the rows of perticular_tran_list1 whose perticular_on matches on, in list order,
        /// to the running sum, and returns the new sum. It follows the same rule as
        /// Perticular_list_sum, described there.
        /// </summary>
        private decimal? Perticular_list1_sum(decimal? sum, string on)
        {
            foreach (vw_purchase_taxes_tran_tbl p in perticular_tran_list1.Where(r => r.perticular_on == on))
            {
                // A row with a non-zero percent has its amount recomputed from the running sum. A
                // row with percent 0 keeps the amount already in it, so it acts as a fixed charge.
                if (p.percent != 0 || p.percent == null)
                {
                    // Math.Round on a decimal rounds half to even by default, so 12.345 becomes
                    // 12.34, not 12.35.
                    p.amount = Convert.ToDecimal(Math.Round(Convert.ToDecimal(sum * p.percent) / 100, 2));
                }

                // Only "+" adds. Any other value, including null or an empty string, subtracts the
                // amount.
                if (p.plusminus == "+")
                {
                    sum = sum + p.amount;
                }
                else
                {
                    sum = sum - p.amount;
                }
            }

            return sum;
        }

        /// <summary>
        /// Applies the matching rows of perticular_tran_list to the running sum. For example, with
        /// sum 1000, a row of 18% and "+" gets amount 180.00 and the sum becomes 1180. A second
        /// matching row then takes its percent of 1180, not of 1000.
        /// </summary>
        private decimal? Perticular_list_sum(decimal? sum, string on)
        {
            foreach (vw_purchase_taxes_tran_tbl p in perticular_tran_list.Where(r => r.perticular_on == on))
            {
                if (p.percent != 0 || p.percent == null)
                {
                    p.amount = Convert.ToDecimal(Math.Round(Convert.ToDecimal(sum * p.percent) / 100, 2));
                }

                if (p.plusminus == "+")
                {
                    sum = sum + p.amount;
                }
                else
                {
                    sum = sum - p.amount;
                }
            }

            return sum;
        }

        #endregion

        /// <summary>
        /// Saves the current sales return, creating a header when txtid is empty or holds an
        /// unknown id, and otherwise replacing the stored record's children. The ledger and stock
        /// postings are rebuilt from the saved rows, then the form is reset and the return printed.
        /// </summary>
        private void btn_save_Click(object sender, RoutedEventArgs e)
        {
            // Used only to turn a negative round-off into a positive amount for its ledger entry.
            int negative = -1;
            {
                #region varify

                SR_tran_main_tbl SR_main = null;

                bool complete = true;

                string message = string.Empty;

                // Every check appends to one message, so the user sees all problems in one box
                // before nothing is saved.
                if (String.IsNullOrEmpty(txt_tr_no.Text))
                {
                    message = "Please Enter Valid Transaction No\n";
                    complete = false;
                }

                if (cmb_account.SelectedIndex == -1)
                {
                    message += "Please Enter Valid Account \n";
                    complete = false;
                }

                // At least one line must exist in either the view list or the editable list.
                if (vw_SR.Count == 0 && SR.Count == 0)
                {
                    message += "Please Enter Valid Transactions \n";
                    complete = false;
                }

                if (!complete)
                {
                    MessageBox.Show(message);
                    return;
                }

                #endregion varify

                // Recalculating here makes the text boxes and charge-row amounts read below agree
                // with the current lines.
                calculate();

                // A godown name typed without a matching selection is added as a new master row.
                // The return takes the new godown's id once it has been saved.
                godown_master_tbl g = null;
                if (cmb_godown.SelectedIndex == -1 && !string.IsNullOrWhiteSpace(cmb_godown.Text))
                {
                    g = new godown_master_tbl();
                    g.name = cmb_godown.Text;

                    vm.godown_master_tbl.Add(g);
                }

                // A non-empty txtid means an existing return is being edited. If no row has that
                // id, a new header is created below.
                if (txtid.Text != "")
                {
                    long SR_old_id = Convert.ToInt64(txtid.Text);

                    SR_main = vm.SR_tran_main_tbl.FirstOrDefault(r => r.id == SR_old_id);
                }

                if (SR_main == null)
                {
                    SR_main = new SR_tran_main_tbl();
                }

                SR_main.tr_no = txt_tr_no.Text;

                // A blank reference number takes the transaction number.
                if  (string.IsNullOrWhiteSpace(txt_ref_no.Text))
                {
                    SR_main.ref_no = txt_tr_no.Text;
                }else
                {
                    SR_main.ref_no = txt_ref_no.Text;
                }

                // Blank dates leave the header's previous value in place. Convert.ToDateTime
                // throws a FormatException on text it cannot parse.
                if (!string.IsNullOrWhiteSpace(txt_tran_date.Text))
                {
                    SR_main.tr_date = Convert.ToDateTime(txt_tran_date.Text);
                }

                SR_main.order_no = txt_order_no.Text;

                if (!string.IsNullOrWhiteSpace(txt_order_date.Text))
                {
                    SR_main.order_date = Convert.ToDateTime(txt_order_date.Text);
                }

                SR_main.dc_no = txt_dc_no.Text;

                if (!string.IsNullOrWhiteSpace(txt_dc_date.Text))
                {
                    SR_main.dc_date = Convert.ToDateTime(txt_dc_date.Text);
                }

                SR_main.quatation_no = txt_quatation_no.Text;

                if (!string.IsNullOrWhiteSpace(txt_quatation_date.Text))
                {
                    SR_main.quatation_date = Convert.ToDateTime(txt_quatation_date.Text);
                }
                // Convert.ToInt64 returns 0 for a null SelectedValue.
                SR_main.account_id = Convert.ToInt64(cmb_account.SelectedValue);

                // A newly typed godown has no SelectedValue, so this is 0 until the new godown's
                // id is assigned after the first save.
                SR_main.godown_id = Convert.ToInt64(cmb_godown.SelectedValue);

                // Blank amount boxes are set to "0" on screen as well as stored as 0.
                if (string.IsNullOrEmpty(txt_total_amount.Text.Trim()))
                {
                    txt_total_amount.Text = "0";
                }

                SR_main.total_amount = Convert.ToDecimal(txt_total_amount.Text);

                if (string.IsNullOrEmpty(txt_net_amount.Text.Trim()))
                {
                    txt_net_amount.Text = "0";
                }

                SR_main.net_amount = Convert.ToDecimal(txt_net_amount.Text);

                SR_main.is_manual = chk_manual.IsChecked;

                if (string.IsNullOrEmpty(txt_round_off.Text.Trim()))
                {
                    txt_round_off.Text = "0";
                }

                // Non-numeric text is stored as 0, as calculate leaves it out of the gross amount.
                decimal round_off;
                decimal.TryParse(txt_round_off.Text, out round_off);
                SR_main.round_off = round_off;

                if (string.IsNullOrEmpty(txt_gross_amount.Text.Trim()))
                {
                    txt_gross_amount.Text = "0";
                }

                SR_main.gross_amount = Convert.ToDecimal(txt_gross_amount.Text);

                if (string.IsNullOrEmpty(txt_cash_paid.Text.Trim()))
                {
                    txt_cash_paid.Text = "0";
                }

                // Unlike the round-off, non-numeric cash text is passed to Convert.ToDecimal,
                // which throws a FormatException.
                SR_main.cash_paid = Convert.ToDecimal(txt_cash_paid.Text);

                if (!string.IsNullOrWhiteSpace(txt_due_date.Text))
                {
                    SR_main.due_date = Convert.ToDateTime(txt_due_date.Text);
                }

                if (cmbSalesman.SelectedIndex != -1)
                {
                    SR_main.salesman = Convert.ToInt64(cmbSalesman.SelectedValue);
                }

                SR_main.incGST = chkIncGST.IsChecked == true ? 1 : 0;

                SR_main.status = 1;

                // An id of 0 marks a header not yet in the database, so only new returns are added
                // and bump the number counter.
                if (SR_main.id == 0)
                {
                    vm.SR_tran_main_tbl.Add(SR_main);

                    // The counter row is the one with status 1. Its SR_tran_no is raised by one
                    // for each new return.
                    transaction_number_tbl cmd = vm.transaction_number_tbl.FirstOrDefault(r => r.status == 1);

                    cmd.SR_tran_no = (cmd.SR_tran_no + 1);

                    if (!string.IsNullOrEmpty(SR_main.ref_no) && SR_main.ref_no.Any(char.IsDigit))
                    {
                        // Only the digits of the reference are used. For example, "SR-0012"
                        // becomes 12. A reference with no digits is not checked against the
                        // maximum.
                        PropGetSet.CheckInsertMax("sr", Convert.ToInt64(new string(SR_main.ref_no.Where(char.IsDigit).ToArray())), 0);
                    }
                }

                vm.UndoUpdates(vm);

                // This save gives the new header and any new godown their ids, which every child
                // row written below depends on.
                vm.SaveChanges();
                if (g != null)
                {
                    SR_main.godown_id = g.id;
                }

                // Saved lines are deleted and re-added from the grid, so an edit replaces the
                // whole set of lines instead of merging with it.
                var SR_tran = vm.SR_tran_tbl.Where(r => r.SR_master_id == SR_main.id);
                if (SR_tran != null)
                {
                    vm.SR_tran_tbl.RemoveRange(SR_tran);
                }

                vm.SaveChanges();

                List<SR_tran_tbl> newSRTranList = new List<SR_tran_tbl>();

                // Each grid row is copied into a fresh entity with id 0, so it is inserted as new
                // and tied to the header.
                foreach (SR_tran_tbl item in SR)
                {
                    SR_tran_tbl add = new SR_tran_tbl();
                    PropGetSet.CopyPropertyValues(item, add);
                    // The Uid comes from the view row with the same id.
                    add.Uid = vw_SR.FirstOrDefault(r => r.id == item.id).Uid;
                    add.id = 0;
                    add.status = 1;
                    add.SR_master_id = SR_main.id;

                    // A freshly saved line starts with its whole quantity remaining.
                    add.remaining_qty = item.Qty;
                    vm.SR_tran_tbl.Add(add);

                    newSRTranList.Add(add);
                }

                // Stored charges are replaced. Rows from the first list are saved with status 1
                // and rows from the second with status 2, which keeps the two lists apart.
                var pT = vm.SR_taxes_tran_tbl.Where(r => r.SR_master_id == SR_main.id);
                    
                if (pT != null)
                {
                    vm.SR_taxes_tran_tbl.RemoveRange(pT);
                }

                foreach (vw_purchase_taxes_tran_tbl p in perticular_tran_list)
                {
                    SR_taxes_tran_tbl PTT = new SR_taxes_tran_tbl();

                    PTT.SR_master_id = SR_main.id;

                    PTT.percent = p.percent;
                    PTT.perticular = p.perticular;
                    PTT.perticular_on = p.perticular_on;
                    PTT.amount = p.amount;
                    PTT.plusminus = p.plusminus;

                    PTT.status = 1;

                    vm.SR_taxes_tran_tbl.Add(PTT);
                }

                foreach (vw_purchase_taxes_tran_tbl p in perticular_tran_list1)
                {
                    SR_taxes_tran_tbl PTT = new SR_taxes_tran_tbl();

                    PTT.SR_master_id = SR_main.id;

                    PTT.percent = p.percent;
                    PTT.perticular = p.perticular;
                    PTT.perticular_on = p.perticular_on;
                    PTT.amount = p.amount;
                    PTT.plusminus = p.plusminus;

                    PTT.status = 2;

                    vm.SR_taxes_tran_tbl.Add(PTT);
                }

                // Additional info is replaced too, and a record is added only when its
                // party_address is not "".
                var PT = vm.SR_Additional_info_tbl.Where(r => r.SR_master_id == SR_main.id);
                if (PT != null)
                {
                    vm.SR_Additional_info_tbl.RemoveRange(PT);
                }

                if (SR_additional_info == null)
                {
                    SR_additional_info = new SR_Additional_info_tbl();
                }

                if (SR_additional_info.party_address != "")
                {
                    SR_additional_info.SR_master_id = SR_main.id;
                    vm.SR_Additional_info_tbl.Add(SR_additional_info);
                }

                vm.SaveChanges();

                List<ledger_tran_tbl> ledgerlist = new List<ledger_tran_tbl>();

                // Stock calls for this return pass 4 with the header id: existing rows are deleted
                // here, recreated per line below, and DeleteUnusedStock runs after the ledger is
                // posted.
                PropGetSet.DeleteStock(4, SR_main.id, vm);

                string perticular = string.Empty;

                // Builds the narration for the party entry, one "name - qty" per line. For
                // example, 5 of "Soap" and 2 of "Oil" give "Soap - 5\nOil - 2".
                foreach (SR_tran_tbl item in newSRTranList)
                {
                    // item.Name holds an item id, and the item's name is looked up from
                    // item_master_tbl.
                    string name = vm.item_master_tbl.FirstOrDefault(r => r.id == item.Name).Name;
                    string curr = name + " - " + Convert.ToString(item.Qty);
                    if (perticular == "")
                    {
                        perticular = curr;
                    }
                    else
                    {
                        perticular = perticular + "\n" + curr;
                    }

                    item.SR_master_id = SR_main.id;

                    PropGetSet.CreateLederList((long)SaleEntities.SaleReturn, item, ledgerlist, SR_main.tr_no, SR_main.ref_no, SR_main.tr_date, curr);

                    PropGetSet.CreateStock(4, "Sales Return ", item.stock_tran_id, SR_main, item, 1,item.Credit_Sale_Rate);
                }

                // Rows of the first charge list post to account 23 when "+" and to account 24
                // otherwise, with the boolean flag following the sign.
                foreach (vw_purchase_taxes_tran_tbl tran in perticular_tran_list)
                {
                    if (tran.plusminus == "+")
                    {
                        ledgerlist.Add(PropGetSet.InsertLedgerList((long)SaleEntities.SaleReturn, 23, tran.amount, SR_main.tr_no, SR_main.ref_no, SR_main.tr_date, null, SR_main.id, true));
                    }
                    else
                    {
                        ledgerlist.Add(PropGetSet.InsertLedgerList((long)SaleEntities.SaleReturn, 24, tran.amount, SR_main.tr_no, SR_main.ref_no, SR_main.tr_date, null, SR_main.id, false));
                    }
                }
                            
                // Rows of the second list are posted only when GST is not included, matching
                // calculate, where gross then ignores them. Each row's account is found by its
                // trimmed name.
                if (chkIncGST.IsChecked == false)
                {
                    foreach (vw_purchase_taxes_tran_tbl tran in perticular_tran_list1)
                    {
                        ac_master_tbl ac = vm.ac_master_tbl.FirstOrDefault(r => r.Name.Trim() == tran.perticular.Trim());

                        if (tran.plusminus == "+")
                        {
                            ledgerlist.Add(PropGetSet.InsertLedgerList((long)SaleEntities.SaleReturn, ac.id, tran.amount, SR_main.tr_no, SR_main.ref_no, SR_main.tr_date, null, SR_main.id, true));
                        }
                        else
                        {
                            ledgerlist.Add(PropGetSet.InsertLedgerList((long)SaleEntities.SaleReturn, ac.id, tran.amount, SR_main.tr_no, SR_main.ref_no, SR_main.tr_date, null, SR_main.id, false));
                        }
                    }
                }
                // The party account is posted for the gross amount, carrying the line narration
                // built above.
                ledgerlist.Add(PropGetSet.InsertLedgerList((long)SaleEntities.SaleReturn, SR_main.account_id, SR_main.gross_amount, SR_main.tr_no, SR_main.ref_no,
                    SR_main.tr_date, null, SR_main.id, false, perticular));
                
                // A cash payment adds two entries of the same amount, to account 3 with flag false
                // and to the party with flag true.
                if (SR_main.cash_paid != 0)
                {
                    //cashpaid cash account
                    ledgerlist.Add(PropGetSet.InsertLedgerList((long)SaleEntities.SaleReturn, 3, SR_main.cash_paid, SR_main.tr_no, SR_main.ref_no, SR_main.tr_date, null, SR_main.id, false));

                    //cashpaid party account
                    ledgerlist.Add(PropGetSet.InsertLedgerList((long)SaleEntities.SaleReturn, SR_main.account_id, SR_main.cash_paid, SR_main.tr_no, SR_main.ref_no, SR_main.tr_date, null, SR_main.id, true));
                }

                //ledger =SR round off

                // Posted only when "Manual" is ticked and GST is not included, as calculate() adds it then.
                if (txt_round_off.Text != "" && chk_manual.IsChecked == true && chkIncGST.IsChecked == false)
                {
                    // A round-off of exactly 0 falls to the else branch and posts 0 with flag
                    // false. A round-off of -0.40 is posted as 0.40 with flag false.
                    if (SR_main.round_off > 0)
                    {
                        ledgerlist.Add(PropGetSet.InsertLedgerList((long)SaleEntities.SaleReturn, 22, SR_main.round_off, SR_main.tr_no, SR_main.ref_no, SR_main.tr_date, null, SR_main.id, true));
                    }
                    else
                    {
                        ledgerlist.Add(PropGetSet.InsertLedgerList((long)SaleEntities.SaleReturn, 22, SR_main.round_off * negative, SR_main.tr_no, SR_main.ref_no, SR_main.tr_date, null, SR_main.id, false));
                    }
                }

                // The ledger is posted only after every entry for this return has been collected.
                PropGetSet.LedgerEntry((long)SaleEntities.SaleReturn, ledgerlist, SR_main.id);

                PropGetSet.DeleteUnusedStock(4, SR_main.id, vm);

                vm.SaveChanges();

                // The amount in words for the printout is taken from the saved gross amount.
                string total_in_words = NumberToWord.WordConvert(Convert.ToDecimal(SR_main.gross_amount));

                vw_ac_account_master ac1 = cmb_account.SelectedItem as vw_ac_account_master;
               
                Param param = new Param();

                param.sales = SR_main;
                param.cust = ac1;

                MessageBox.Show("Transaction Saved Successfully");

                // The account is read before the form is cleared, because clearing resets the
                // combo boxes.
                vw_ac_account_master ac2 = cmb_account_no.SelectedValue as vw_ac_account_master;

                deleteUnsavedTran();

                ReloadAllCmbForStock();

                loadAccountandGodown();

                clearStockpage();

                clearMasterPage();

                txt_ref_no.Focus();

                chk_manual.IsChecked = false;

                txt_round_off.Text = "";
                txtid.Text = "";

                // A rateboxnumber of 0 means no rate box is to be cleared.
                if (rateboxnumber != 0)
                {
                    txtStock[rateboxnumber].Text = "";
                }

                SR_additional_info = new SR_Additional_info_tbl();

                // The balance is refreshed for that account so lblBalance holds it when the report
                // is printed just below.
                if (ac2 != null)
                {
                    long k = Convert.ToInt64(ac2.id);

                    balnace(k);
                }

                // The print uses lblBalance, so the label is cleared only afterwards.
                PrintInvoiceSetting.PrintReport(Convert.ToString(SR_main.id), "SROrder", true, lblBalance.Content.ToString(), total_in_words);

                lblBalance.Content = "";

                // The worker receives the saved header and the customer chosen before the form was
                // cleared.
                worker.RunWorkerAsync(param);
            }
        }
    }
}
