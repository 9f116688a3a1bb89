/*
 * Saves a purchase-return entry from this control's fields and grids. calculate adds up the item
 * rows, then applies the two particular lists in a fixed order and writes the total, net and gross
 * boxes. The save handler checks the input, runs calculate again and then reads the amounts back
 * from those boxes. It writes the main row, item rows, particular rows and additional info through
 * one vmPR_tran context, replacing child rows by deleting them and adding them again. It then
 * builds the ledger lines, updates stock, clears the shared lists and fields, and prints the saved
 * entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using GalnoTix.model;
using System.Windows.Threading;
using GalnoTix.UserSide;

namespace GalnoTix.UserSide
{
    public partial class UCPRTran : UserControl
    {
        /// <summary>
        /// The result is built in the text boxes, and the save handler reads it from them, so it
        /// must run before any amount box is read.
        /// </summary>
        void calculate()
        {

            txt_total_amount.Text = "0";
            txt_net_amount.Text = "0";
            txt_gross_amount.Text = "0";
            // This is nullable, so if any item row's Total is null the running sum becomes null
            // from then on.
            decimal? TotalAmt = 0;
            
            string on;
            if (txtid.Text != "")
            {
                long pid = Convert.ToInt64(txtid.Text);

            }
            foreach (var tran in vw_PR.ToList())
            {
                // The total amount is the plain sum of Total over every row in vw_PR, before any
                // particular is applied.
                TotalAmt = TotalAmt + tran.Total;
            }
            txt_total_amount.Text = TotalAmt.ToString();
            on = "Total Amount";
            // The first particular list runs its "Total Amount" rows and then its "Net Amount"
            // rows on the running sum. Example: a total of 1000 with a "+" row at 5% on Total
            // Amount gives 1050, which is shown as the net amount.
            TotalAmt = Perticular_list_sum(TotalAmt, on);
            on = "Net Amount";
            TotalAmt = Perticular_list_sum(TotalAmt, on);
            txt_net_amount.Text = TotalAmt.ToString();
            // The second list starts from the net amount: its "Net Amount" rows run first, then
            // its "Gross Amount" rows. Example: a net of 1050 with a "+" row at 18% gives 1239.
            TotalAmt = Perticular_list1_sum(TotalAmt, on);
            on = "Gross Amount";
            TotalAmt = Perticular_list1_sum(TotalAmt, on);
            // The grids are bound again because the percent rows above have just rewritten their
            // amounts.
            Load_Perticular();
            Load_Perticular1();
            // The round-off is added only when Manual is ticked and the text parses as a decimal.
            // Any other text leaves the gross amount unchanged.
            if (chk_manual.IsChecked == true && txt_round_off.Text != "")
            {

                decimal Roundoff;
                if (decimal.TryParse(txt_round_off.Text, out Roundoff))
                {
                    TotalAmt = TotalAmt + Roundoff;
                }
            }

            txt_gross_amount.Text = TotalAmt.ToString();

            // When GST is included, the shown gross amount is the net amount. This drops the
            // second list and the round-off from the box the save handler reads.
            if (chkIncGST.IsChecked == true)
            {
                txt_gross_amount.Text = txt_net_amount.Text;
            }
            Load_Perticular();
            Load_Perticular1();
        }

        /// <summary>
        /// Works the same way as Perticular_list_sum, but on the second list. Each row's percent is
        /// applied to the running sum, which already includes the rows before it, so percentages
        /// compound.
        /// </summary>
        private decimal? Perticular_list1_sum(decimal? sum, string on)
        {
            foreach (var tran in perticular_tran_list1.Where(r => r.perticular_on == on))
            {
                if (tran.percent != 0)
                {
                    // Only rows with a nonzero percent have their amount recomputed. A row at 0%
                    // keeps its stored amount as a fixed figure. Math.Round on a decimal rounds a
                    // midpoint to even, so 2.345 becomes 2.34.
                    tran.amount = Convert.ToDecimal(Math.Round(Convert.ToDecimal(sum * tran.percent) / 100, 2));
                }
                // Only "+" adds. Any other value, including null, subtracts the amount.
                if (tran.plusminus == "+")
                    sum = sum + tran.amount;
                else
                    sum = sum - tran.amount;
            }
            return sum;
        }
        /// <summary>
        /// Goes through the first list's rows whose perticular_on matches on, in list order. It
        /// overwrites amount on each percent row, and those amounts are later saved and posted to
        /// the ledger.
        /// </summary>
        private decimal? Perticular_list_sum(decimal? sum, string on)
        {
            foreach (var tran in perticular_tran_list.Where(r => r.perticular_on == on))
            {

                if (tran.percent != 0)
                {
                    tran.amount = Convert.ToDecimal(Math.Round(Convert.ToDecimal(sum * tran.percent) / 100, 2));
                }
                if (tran.plusminus == "+")
                    sum = sum + tran.amount;
                else
                    sum = sum - tran.amount;
            }
            return sum;
        }

        private void btn_save_Click(object sender, RoutedEventArgs e)
        {
            // This is used to turn a negative round-off into a positive amount for the ledger
            // line.
            int sign = -1;
            var vm = new vmPR_tran();
            PR_tran_main_tbl PR_main = null;

            bool valid = true;
            string msg = string.Empty;
            // Each failed check appends its own line, so the user sees every problem in one
            // message box.
            if (string.IsNullOrEmpty(txt_tr_no.Text))
            {
                msg = "Please Enter Valid Transaction No\n";
                valid = false;

            }
            if (cmb_account.SelectedIndex == -1)
            {

                msg = msg + "Please Enter Valid Account \n";
                valid = false;

            }
            // The save goes ahead if either item collection has rows.
            if (vw_PR.Count == 0 && PR.Count == 0)
            {

                msg = msg + "Please Enter Valid Transactions \n";
                valid = false;


            }

            if (!valid)
            {
                MessageBox.Show(msg);
                return;
            }
            // This brings the amount boxes up to date before they are copied into the main row.
            calculate();
            // A godown name typed without picking an entry is added as a new godown master row.
            // The return takes the new godown's id once it has been saved.
            godown_master_tbl godown = null;
            if (cmb_godown.SelectedIndex == -1)
            {
                godown = new godown_master_tbl();
                godown.name = cmb_godown.Text;
                vm.godown_master_tbl.Add(godown);

            }

            // An existing entry is edited only when txtid holds an id that is found. Otherwise a
            // new main row is created.
            if (txtid.Text != "")
            {
                long PR_old_id = Convert.ToInt64(txtid.Text);
                PR_main = vm.PR_tran_main_tbl.FirstOrDefault(r => r.id == PR_old_id);
            }
            if (PR_main == null)
            {
                PR_main = new PR_tran_main_tbl();

            }
            PR_main.tr_no = txt_tr_no.Text;
            PR_main.ref_no = txt_ref_no.Text;
            // A blank date box leaves the stored date as it was. On a new row, that field stays
            // unset.
            if (!string.IsNullOrWhiteSpace(txt_tran_date.Text))
            {
                PR_main.tr_date = Convert.ToDateTime(txt_tran_date.Text);
            }
            PR_main.order_no = txt_order_no.Text;
            if (!string.IsNullOrWhiteSpace(txt_order_date.Text))
            {
                PR_main.order_date = Convert.ToDateTime(txt_order_date.Text);
            }
            PR_main.dc_no = txt_dc_no.Text;
            if (!string.IsNullOrWhiteSpace(txt_dc_date.Text))
            {
                PR_main.dc_date = Convert.ToDateTime(txt_dc_date.Text);
            }
            PR_main.quatation_no = txt_quatation_no.Text;
            if (!string.IsNullOrWhiteSpace(txt_quatation_date.Text))
            {
                PR_main.quatation_date = Convert.ToDateTime(txt_quatation_date.Text);
            }
            PR_main.account_id = Convert.ToInt64(cmb_account.SelectedValue);
            // When a new godown was typed in, SelectedValue is null and Convert.ToInt64 gives 0.
            // The real id is set after the first save.
            PR_main.godown_id = Convert.ToInt64(cmb_godown.SelectedValue);
            // Empty amount boxes are set to "0" so Convert.ToDecimal gets a number. The same is
            // done for the boxes below.
            if (string.IsNullOrEmpty(txt_total_amount.Text.Trim()))
            {
                txt_total_amount.Text = "0";

            }
            PR_main.total_amount = Convert.ToDecimal(txt_total_amount.Text);
            if (string.IsNullOrEmpty(txt_net_amount.Text.Trim()))
            {
                txt_net_amount.Text = "0";

            }
            PR_main.net_amount = Convert.ToDecimal(txt_net_amount.Text);
            PR_main.is_manual = chk_manual.IsChecked;
            if (string.IsNullOrEmpty(txt_round_off.Text.Trim()))
            {
                txt_round_off.Text = "0";

            }
            // Non-numeric text is stored as 0, as calculate leaves it out of the gross amount.
            decimal round_off;
            decimal.TryParse(txt_round_off.Text, out round_off);
            PR_main.round_off = round_off;
            if (string.IsNullOrEmpty(txt_gross_amount.Text.Trim()))
            {
                txt_gross_amount.Text = "0";

            }
            PR_main.gross_amount = Convert.ToDecimal(txt_gross_amount.Text);
            if (string.IsNullOrEmpty(txt_cash_paid.Text.Trim()))
            {
                txt_cash_paid.Text = "0";

            }
            PR_main.cash_paid = Convert.ToDecimal(txt_cash_paid.Text);
            if (!string.IsNullOrWhiteSpace(txt_due_date.Text))
            {
                PR_main.due_date = Convert.ToDateTime(txt_due_date.Text);
            }
            // The GST checkbox is stored as 1 when ticked and 0 otherwise.
            PR_main.incGST = chkIncGST.IsChecked == true ? 1 : 0;
            PR_main.status = 1;
            // A new entry also raises the shared transaction-number counter. clearMasterPage later
            // reads that counter to show the next number.
            if (PR_main.id == 0)
            {
                vm.PR_tran_main_tbl.Add(PR_main);
                var trnumber = vm.transaction_number_tbl.FirstOrDefault(r => r.status == 1);
                trnumber.PR_tran_no += 1;


            }
            vm.UndoUpdates(vm);
            // This first save gives PR_main and any new godown their ids, which every child row
            // and ledger line below depends on.
            vm.SaveChanges();
            if (godown != null)
            {
                PR_main.godown_id = Convert.ToInt64(godown.id);
            }
            // Item rows for this entry are deleted and saved before the current rows are added
            // again, so an edit replaces them completely.
            var tran_list = vm.PR_tran_tbl.Where(r => r.PR_master_id == PR_main.id);
            if (tran_list != null)
                vm.PR_tran_tbl.RemoveRange(tran_list);
            vm.SaveChanges();
            foreach (var item in PR)
            {
                // Uid is copied from the matching row in vw_PR. This throws if no row in vw_PR has
                // the same id.
                item.Uid = vw_PR.FirstOrDefault(r => r.id == item.id).Uid;
                // The id is reset to 0 so each row is inserted as a new record under the entry's
                // id.
                item.id = 0;
                item.status = 1;
                item.PR_master_id = PR_main.id;
                vm.PR_tran_tbl.Add(item);
            }
            // Particular rows are also replaced. Both lists go into one table, told apart by
            // status 1 for the first list and 2 for the second.
            var tax_list = vm.PR_taxes_tran_tbl.Where(r => r.PR_master_id == PR_main.id);
            if (tax_list != null)
                vm.PR_taxes_tran_tbl.RemoveRange(tax_list);
            foreach (var tran in perticular_tran_list)
            {
                PR_taxes_tran_tbl p_tran = new PR_taxes_tran_tbl();
                p_tran.PR_master_id = PR_main.id;
                p_tran.percent = tran.percent;
                p_tran.perticular = tran.perticular;
                p_tran.perticular_on = tran.perticular_on;
                p_tran.amount = tran.amount;
                p_tran.plusminus = tran.plusminus;
                p_tran.status = 1;
                vm.PR_taxes_tran_tbl.Add(p_tran);
            }
            foreach (var tran in perticular_tran_list1)
            {
                PR_taxes_tran_tbl p_tran = new PR_taxes_tran_tbl();
                p_tran.PR_master_id = PR_main.id;
                p_tran.percent = tran.percent;
                p_tran.perticular = tran.perticular;
                p_tran.perticular_on = tran.perticular_on;
                p_tran.amount = tran.amount;
                p_tran.plusminus = tran.plusminus;
                p_tran.status = 2;
                vm.PR_taxes_tran_tbl.Add(p_tran);
            }

            var info_list = vm.PR_Additional_info_tbl.Where(r => r.PR_master_id == PR_main.id);
            if (info_list != null)
                vm.PR_Additional_info_tbl.RemoveRange(info_list);
            if (PR_additional_info == null)
            {
                PR_additional_info = new PR_Additional_info_tbl();
            }
            // Only a non-empty address string stops the info row from being saved. A null address
            // is not equal to "", so a new, blank info object is still added.
            if (PR_additional_info.party_address != "")
            {
                PR_additional_info.PR_master_id = PR_main.id;
                vm.PR_Additional_info_tbl.Add(PR_additional_info);
            }
            PropGetSet.DeleteStock((long)EntityEnum.PR_tran_main_tbl, PR_main.id, vm);


            // This saves the item, particular and info rows before the ledger and stock steps.
            vm.SaveChanges();
            var ledgerlist = new List<ledger_tran_tbl>();
            string ledger_naration = string.Empty;
            // Builds one "item name - qty" narration line per item and joins them with line breaks
            // for the party's ledger line. item.Name holds the item master id.
            foreach (var item in PR)
            {
                var item_master = vm.item_master_tbl.FirstOrDefault(r => r.id == item.Name).Name;
                string naration = string.Format("{0} - {1}", item_master, Convert.ToString(item.Qty));
                if (ledger_naration == "")
                    ledger_naration = naration;
                else
                    ledger_naration = ledger_naration + "\n" + naration;
                item.PR_master_id = PR_main.id;
                PropGetSet.CreateLederList((long)Entity_Types.Purchase_Return, item, ledgerlist, PR_main.tr_no, PR_main.ref_no, PR_main.tr_date, naration);

                PropGetSet.UpdateStock((long)EntityEnum.PR_tran_main_tbl, "Purchase Return ", PR_main.id, PR_main, item, item.Name, item.stock_tran_id, 2, item.Pur_Rate, vm);
            }





            // The first list posts to fixed account ids: 24 with flag false for "+" rows, and 23
            // with flag true otherwise. The amounts are the ones computed in calculate.
            foreach (var tran in perticular_tran_list)
            {
                if (tran.plusminus == "+")
                {
                    ledgerlist.Add(PropGetSet.InsertLedgerList((long)Entity_Types.Purchase_Return, 24, tran.amount, PR_main.tr_no, PR_main.ref_no, PR_main.tr_date, null, PR_main.id, false, ""));
                }
                else
                {

                    ledgerlist.Add(PropGetSet.InsertLedgerList((long)Entity_Types.Purchase_Return, 23, tran.amount, PR_main.tr_no, PR_main.ref_no, PR_main.tr_date, null, PR_main.id, true, ""));

                }
            }
            // Second-list rows reach the ledger only when GST is not included, matching calculate,
            // which leaves them out of the gross amount in that case. Each row posts to the
            // account whose trimmed name equals the particular's trimmed name.
            if (chkIncGST.IsChecked == false)
            {
                foreach (var tran in perticular_tran_list1)
                {
                    var acc_IT = vm.ac_master_tbl.FirstOrDefault(r => r.Name.Trim() == tran.perticular.Trim());
                    if (tran.plusminus == "+")
                    {
                        ledgerlist.Add(PropGetSet.InsertLedgerList((long)Entity_Types.Purchase_Return, acc_IT.id, tran.amount, PR_main.tr_no, PR_main.ref_no, PR_main.tr_date, null, PR_main.id, false, ""));
                    }
                    else
                    {

                        ledgerlist.Add(PropGetSet.InsertLedgerList((long)Entity_Types.Purchase_Return, acc_IT.id, tran.amount, PR_main.tr_no, PR_main.ref_no, PR_main.tr_date, null, PR_main.id, true, ""));

                    }
                }
            }
            // The party account gets the gross amount with flag true, along with the joined item
            // narration.
            ledgerlist.Add(PropGetSet.InsertLedgerList((long)Entity_Types.Purchase_Return, PR_main.account_id, PR_main.gross_amount, PR_main.tr_no, PR_main.ref_no, PR_main.tr_date, null, PR_main.id, true, ledger_naration));
            // A nonzero cash payment adds a pair of lines for the same amount with opposite flags:
            // one to account 3 and one to the party account.
            if (PR_main.cash_paid != 0 && PR_main.cash_paid != null)
            {
                ledgerlist.Add(PropGetSet.InsertLedgerList((long)Entity_Types.Purchase_Return, 3, PR_main.cash_paid, PR_main.tr_no, PR_main.ref_no, PR_main.tr_date, null, PR_main.id, true, ""));
                ledgerlist.Add(PropGetSet.InsertLedgerList((long)Entity_Types.Purchase_Return, PR_main.account_id, PR_main.cash_paid, PR_main.tr_no, PR_main.ref_no, PR_main.tr_date, null, PR_main.id, false, ""));
            }
            // Posted only when "Manual" is ticked and GST is not included, as calculate() adds it then.
            if (txt_round_off.Text != "" && chk_manual.IsChecked == true && chkIncGST.IsChecked == false)
            {
                // Round-off is posted to account 22 on the side given by its sign. A negative
                // value is multiplied by sign (-1) so the posted amount is positive. A zero
                // round-off goes to the second branch.
                if (PR_main.round_off > 0)
                {
                    ledgerlist.Add(PropGetSet.InsertLedgerList((long)Entity_Types.Purchase_Return, 22, PR_main.round_off, PR_main.tr_no, PR_main.ref_no, PR_main.tr_date, null, PR_main.id, false, ""));
                }
                else
                {
                    ledgerlist.Add(PropGetSet.InsertLedgerList((long)Entity_Types.Purchase_Return, 22, PR_main.round_off * sign, PR_main.tr_no, PR_main.ref_no, PR_main.tr_date, null, PR_main.id, true, ""));
                }
            }

            // The complete list is handed over in one call, after every line has been added.
            PropGetSet.LedgerEntry((long)Entity_Types.Purchase_Return, ledgerlist, PR_main.id);

            PropGetSet.DeleteUnusedStock((long)EntityEnum.PR_tran_main_tbl, PR_main.id, vm);

            vm.SaveChanges();
            // This is worked out before the form is cleared, because the printout needs the amount
            // in words.
            string amount_word = GalnoTix.model_cs.NumberToWord.WordConvert(Convert.ToDecimal(PR_main.gross_amount));
           
            // The selected account is captured here, because clearMasterPage resets this combo
            // before the balance is refreshed.
            var account = cmb_account_no.SelectedValue as vw_ac_account_master;
            MessageBox.Show("Transaction Saved Successfully");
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
            PR_additional_info = new PR_Additional_info_tbl();
            if (account != null)
            {
                long ac_id = Convert.ToInt64(account.id);
                balnace(ac_id);
            }
            // The report takes the new entry's id and the balance label's content. The label is
            // then emptied for the next entry.
            PrintInvoiceSetting.PrintReport(Convert.ToString(PR_main.id), "PROrder", true, lblBalance.Content.ToString(), amount_word);
            lblBalance.Content = "";

        }



        /// <summary>
        /// Resets the entry fields and empties the shared item and particular collections, so the
        /// next calculate starts from nothing. The transaction number box shows the counter's
        /// current value, which the save has already raised for a new entry.
        /// </summary>
        private void clearMasterPage()
        {
            txt_amount.Text = "";
            txt_cash_paid.Text = "";
            txt_due_date.Text = "";
            txt_dc_no.Text = "";
            txt_gross_amount.Text = "";
            txt_net_amount.Text = "";
            txt_order_no.Text = "";
            txt_per.Text = "";
            txt_quatation_no.Text = "";
            txt_ref_no.Text = "";
            txt_tax.Text = "";
            txt_total_amount.Text = "";
            txt_order_date.Text = "";
            txt_quatation_date.Text = "";
            txt_dc_date.Text = "";

            var vm = new vmPR_tran();
            var trnumber = vm.transaction_number_tbl.FirstOrDefault(r => r.status == 1);
            txt_tr_no.Text = Convert.ToString(trnumber.PR_tran_no);
            cmb_account_no.SelectedIndex = -1;
            // The godown combo goes back to its first entry, unlike the account combo, which is
            // left with no selection.
            cmb_godown.SelectedIndex = 0;
            PR_additional_info.PR_master_id = 0; ;
            perticular_tran_list.Clear();
            datagrid_perticular.ItemsSource = null;
            perticular_tran_list1.Clear();
            datagrid_perticular_1.ItemsSource = null;
            PR.Clear();

            vw_PR.Clear();

        }
        private void txt_amount_KeyDown(object sender, KeyEventArgs e)
        {

        }



        void Load_Perticular1()
        {
            // The grid is bound to a copy of the list. It shows only a snapshot, so it has to be
            // bound again after each change, and it allows no editing, adding or deleting.
            datagrid_perticular_1.ItemsSource = perticular_tran_list1.ToList();
            datagrid_perticular_1.CanUserAddRows = false;
            datagrid_perticular_1.CanUserDeleteRows = false;
            datagrid_perticular_1.IsReadOnly = true;
        }

    }
}
