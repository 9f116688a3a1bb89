/*
 * Saves the cash-sales invoice on screen in stages through the shared context vm. It validates the
 * header, stores it, then recomputes open quantities on the linked SDC, SQC and SO records. Next
 * it replaces the invoice's line, tax and additional-info rows and rebuilds stock and ledger
 * postings. Finally it sends an SMS, prints, resets the form and starts the background worker.
 * Several SaveChanges calls run in a fixed order, so the header id exists before any dependent row
 * is written. Any exception is logged and reported, and this method rolls back nothing that an
 * earlier SaveChanges already committed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Linq;
using GalnoTix.model;
using Syncfusion.Windows.Shared;
using GalnoTix.model_cs;

using System.Windows.Threading;
using System.Linq.Expressions;
using System.Windows.Interop;

namespace GalnoTix.UserSide
{
    public partial class UCCash_SalesTran : UserControl
    {

        /// <summary>
        /// Runs every step synchronously and reads its input straight from the form's controls and
        /// from the in-memory lists cash_sales, perticular_tran_list and perticular_tran_list1.
        /// </summary>
        void btn_save_Click(object sender, RoutedEventArgs e)
        {
            // Used only when posting a negative round-off to the ledger near the end.
            int sign = -1;
             // The same log variable is rebuilt at each stage ("Save", "Before Update Stock",
             // "Save error", "Save End") and written through PropGetSet.log.
             Logging log = new Logging(this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "Save", null, null, null, null, null);


            try
            {

                #region
                cash_sales_tran_main_tbl cash_sales_main;
                PropGetSet.log.Info(log.ToString());
                // Stays null until it is either loaded by id for an edit or created new below.
                cash_sales_main = null;
                bool validate = true;
                string valid = string.Empty;
                // The first message is assigned and the later ones are appended, so every failed
                // check shows in one box. For example, an empty transaction number plus no account
                // gives two lines.
                if (string.IsNullOrEmpty(txt_tr_no.Text))
                {
                    valid = "Please Enter Valid Transaction No\n";
                    validate = false;
                }
                if (cmb_account.SelectedIndex == -1)
                {
                    valid += "Please Enter Valid Account \n";
                    validate = false;
                }
                // Saving is blocked only when both the local list and its line list are empty.
                if (vw_cash_sales.Count==0 && cash_sales.Count == 0)
                {
                    valid += "Please Enter Valid Transactions \n";
                    validate = false;
                }
                if (!validate)
                {
                    MessageBox.Show(valid);
                    // Returning here also skips the "Save End" log at the bottom of the method.
                    return;
                }
                // Runs before any total text box is read below, so whatever it writes into those
                // boxes is what gets stored.
                calculate();

                // A godown typed in but not found in the list is added as a new master. The godown
                // id is taken from SelectedValue, or from the new master once it is saved.
                godown_master_tbl newGodown = null;
                if (cmb_godown.SelectedIndex == -1)
                {
                    godown_master_tbl g = new godown_master_tbl();
                    g.name = cmb_godown.Text;
                    vm.godown_master_tbl.Add(g);
                    newGodown = g;
                }
                if (txtid.Text != "")
                {
                    // Non-numeric text in the id box makes Convert.ToInt64 throw, which lands in
                    // the catch block below.
                    long cash_sales_old_id = Convert.ToInt64(txtid.Text);
                    // On edit, the existing invoice is loaded. If the id is not found, a new
                    // invoice is created below and added as a new entry.
                    cash_sales_main = (from r in vm.cash_sales_tran_main_tbl where r.id == cash_sales_old_id select r).FirstOrDefault();
                    if (cash_sales_main?.main_type != null)
                    {

                    }
                }

                if (cash_sales_main == null)
                {
                    cash_sales_main = new cash_sales_tran_main_tbl();
                }
                // The assignments that follow apply to both a new and an edited header,
                // overwriting any stored values.
                cash_sales_main.tr_no = txt_tr_no.Text;

                // A blank reference number falls back to the transaction number, so the digit
                // check later in the method then works on that number.
                if (string.IsNullOrWhiteSpace(txt_ref_no.Text))
                {
                    cash_sales_main.ref_no = txt_tr_no.Text;
                }
                else
                {
                    cash_sales_main.ref_no = txt_ref_no.Text;


                }

                // Each date is set only when its box has text, so on an edit a cleared box keeps
                // the stored date. Text that cannot be parsed as a date throws and is caught
                // below.
                if (!string.IsNullOrWhiteSpace(txt_tran_date.Text))
                {
                    cash_sales_main.tr_date = Convert.ToDateTime(txt_tran_date.Text);
                }
                cash_sales_main.order_no = txt_order_no.Text;
                if (!string.IsNullOrWhiteSpace(txt_order_date.Text))
                {
                    cash_sales_main.order_date = Convert.ToDateTime(txt_order_date.Text);
                }
                cash_sales_main.dc_no = txt_dc_no.Text;
                if (!string.IsNullOrWhiteSpace(txt_dc_date.Text))
                {
                    cash_sales_main.dc_date = Convert.ToDateTime(txt_dc_date.Text);
                }
                cash_sales_main.quatation_no = txt_quatation_no.Text;

                if (!string.IsNullOrWhiteSpace(txt_quatation_date.Text))
                {
                    cash_sales_main.quatation_date = Convert.ToDateTime(txt_quatation_date.Text);
                }
                // The account was checked as selected during validation, so SelectedValue is
                // expected to be set here.
                cash_sales_main.account_id = Convert.ToInt64(cmb_account.SelectedValue);

                // For a godown typed in as new, SelectedValue is null and Convert.ToInt64(null)
                // gives 0. That placeholder is replaced after the first save.
                cash_sales_main.godown_id = Convert.ToInt64(cmb_godown.SelectedValue);

                // Blank total boxes are written back as "0", so the screen shows the stored zero.
                // Other non-numeric text still makes Convert.ToDecimal throw, unlike the TryParse
                // used for the round-off.
                if (string.IsNullOrEmpty(txt_total_amount.Text.Trim()))
                {
                    txt_total_amount.Text = "0";
                }
                cash_sales_main.total_amount = Convert.ToDecimal(txt_total_amount.Text);
                if (string.IsNullOrEmpty(txt_net_amount.Text.Trim()))
                {
                    txt_net_amount.Text = "0";
                }
                cash_sales_main.net_amount = Convert.ToDecimal(txt_net_amount.Text);
                // Stores the checkbox's nullable IsChecked value as it is.
                cash_sales_main.is_manual = chk_manual.IsChecked;
                if (string.IsNullOrEmpty(txt_round_off.Text.Trim()))
                {
                    txt_round_off.Text = "0";
                }
                // Non-numeric text is stored as 0, as calculate leaves it out of the gross amount.
                decimal round_off;
                decimal.TryParse(txt_round_off.Text, out round_off);
                cash_sales_main.round_off = round_off;
                if (string.IsNullOrEmpty(txt_gross_amount.Text.Trim()))
                {
                    txt_gross_amount.Text = "0";
                }
                cash_sales_main.gross_amount = Convert.ToDecimal(txt_gross_amount.Text);
                if (string.IsNullOrEmpty(txt_cash_paid.Text.Trim()))
                {
                    txt_cash_paid.Text = "0";
                }
                cash_sales_main.cash_paid = Convert.ToDecimal(txt_cash_paid.Text);


                if (!string.IsNullOrWhiteSpace(txt_due_date.Text))
                {
                    cash_sales_main.due_date = Convert.ToDateTime(txt_due_date.Text);
                }
                // The salesman is only set when one is chosen, so an edit with no selection keeps
                // the stored salesman.
                if (cmbSalesman.SelectedIndex != -1)
                {
                    cash_sales_main.salesman = Convert.ToInt64(cmbSalesman.SelectedValue);
                }
                // With no main type selected this stores 0, because Convert.ToInt64 of a null
                // SelectedValue is 0.
                cash_sales_main.main_type = Convert.ToInt64(cmbMainType.SelectedValue);
                // A null IsChecked counts as not ticked and is stored as 0.
                cash_sales_main.incGST = (chkIncGST.IsChecked == true) ? 1 : 0; 

                
                long id = 0;
                // This id selects the billing configuration row whose counter is advanced for a
                // new invoice.
                if (cmbMainType.SelectedIndex != -1)
                {
                    id = Convert.ToInt64(cmbMainType.SelectedValue);
                }






                // A header with no stored id is a new entry. Only in this case are the transaction
                // counter, the billing series counter and the stored maximum reference number
                // advanced.
                if (cash_sales_main.id == 0)//save
                {
                    // Adding only queues the insert; the header receives its id at the next
                    // SaveChanges.
                    vm.cash_sales_tran_main_tbl.Add(cash_sales_main);

                    // The active counter row is the one with status 1, and it advances by one per
                    // new invoice. For example, 41 becomes 42.
                    var t = (from r in vm.transaction_number_tbl where r.status == 1 select r).FirstOrDefault();
                    t.cash_sales_tran_no = t.cash_sales_tran_no + 1;

                    if (cmbMainType.SelectedIndex != -1)
                    {
                        // The counter of the billing configuration matching the selected main type
                        // also advances by one.
                        var tr = (from r in vm.cs_billing_configration_tbl where r.id == id select r).FirstOrDefault();
                        tr.current_billing = tr.current_billing + 1;

                    }
                    if (!string.IsNullOrEmpty(cash_sales_main.ref_no) && cash_sales_main.ref_no.Any(char.IsDigit))
                    {
                        long mt = Convert.ToInt64(cmbMainType.SelectedValue);
                        // Only the digits of the reference number are kept. For example, "CS-0042"
                        // becomes 42. A reference with no digits is not checked against the
                        // maximum.
                        PropGetSet.CheckInsertMax("cashsales", Convert.ToInt64(new string(cash_sales_main.ref_no.Where(char.IsDigit).ToArray())), mt);
                    }
                }



                vm.UndoUpdates(vm);

                // This first save commits the header, the counters and any new godown, which gives
                // cash_sales_main.id and newGodown.id their values for the steps below.
                vm.SaveChanges();
                if (newGodown != null)
                {
                    // The real godown id is set after the save, so the next SaveChanges writes it
                    // into the header.
                    cash_sales_main.godown_id = newGodown.id;
                }
                #endregion



                #region STCfy Batches
                // last_id and updated follow runs of consecutive lines that share one SDC master.
                // SDC_ids collects each master when a run starts. For example, lines with masters
                // 5, 5, 7 give [5, 7], while 5, 7, 5 adds 5 twice.
                long? last_id = 0;
                bool updated = false;
                SDC_ids = new List<long>();
                
                foreach (var item in cash_sales)
                {
                    // Only invoice lines linked to an SDC line take part in this block.
                    if (item.SDC_tran_id != null)
                    {
                        
                        var b = (from r in vm.SDC_tran_main_tbl
                                 where r.id == item.SDC_master_id
                                 select r).FirstOrDefault();

                        // A new master starts a new run, so updated is reset so that an earlier
                        // master's open state does not carry over.
                        if (item.SDC_master_id != last_id)
                        {
                            SDC_ids.Add(Convert.ToInt64(item.SDC_master_id));
                            updated = false;
                            last_id = item.SDC_master_id;
                        }
                        // q sums the quantities already reported against this SDC line, excluding
                        // the report row whose id equals this line's and whose entity is "5".
                        var q = (from r in vm.vw_sales_report where r.SDC_tran_id == item.SDC_tran_id && !(r.id == item.id && r.entity == "5") select r.Qty).Sum();
                        // totalSales sums the on-screen quantities of every line on this invoice
                        // that points to the same SDC line.
                        var totalSales = cash_sales.Where(r => r.SDC_tran_id == item.SDC_tran_id).Sum(r => r.Qty);

                        var main = (from r in vm.SDC_tran_tbl where r.id == item.SDC_tran_id select r).FirstOrDefault();
                        if (main != null)
                        {
                            if (q == null) q = 0;
                            if (totalSales == null) totalSales = 0;
                            // Remaining equals ordered minus other sales minus this invoice. For
                            // example, with Qty 10, q 4 and totalSales 3, the remaining quantity
                            // is 3. If totalSales is 6, the remaining quantity is 0.
                            main.remaining_qty = main.Qty - (q + totalSales);

                         
                            // An open line marks its master with status 0 and remaining_qty 1, and
                            // sets updated so that a later closed line in the same run does not
                            // reset the master to 0.
                            if (main.remaining_qty > 0 && main.remaining_qty!=null) 
                            {
                                
                                if (b != null)
                                {
                                    
                                    b.status = 0;
                                    b.remaining_qty = 1;
                                    updated = true;
                                   
                                }
                            }
                            else
                            {
                                // A closed line sets the master's remaining_qty to 0 only if no
                                // earlier line in the run has left it open.
                                b.status = 0;
                                if (!updated)
                                {
                                    b.remaining_qty = 0;
                                }
                            }
                        }
                    }
                }
                // Commits the per-line remaining quantities before the recount below queries
                // SDC_tran_tbl for each master.
                vm.SaveChanges();

                // The recount overrides the per-line result: a master gets remaining_qty 1 if any
                // of its lines still has a positive remaining quantity, else 0. These changes are
                // committed by the next SaveChanges.
                foreach (var SDC_id in SDC_ids)
                {
                    var t = (from r in vm.SDC_tran_main_tbl where r.id == SDC_id select r).FirstOrDefault();
                    if (vm.SDC_tran_tbl.Count(r => r.remaining_qty > 0 && r.SDC_master_id == SDC_id) > 0)
                    {
                        if (t != null)
                        {
                            t.remaining_qty = 1;
                        }

                    }
                    else 
                    {
                        if (t != null)
                        {
                            t.remaining_qty = 0;
                        }
                    }



                }
                #endregion



                #region SQuatation 

                // The SQC block repeats the same run tracking with fresh state and its own id
                // list.
                last_id = 0;
                updated = false;
                SQC_ids = new List<long>();
                foreach (var item in cash_sales)
                {
                    if (item.SQC_tran_id != null)
                    {
                        var b = (from r in vm.SQC_tran_main_tbl
                                 where r.id == item.SQC_master_id
                                 select r).FirstOrDefault();
                      
                        if (item.SQC_master_id != last_id)
                        {
                            SQC_ids.Add(Convert.ToInt64(item.SQC_master_id));

                            updated = false;
                            last_id = item.SQC_master_id;
                        }
                        // Unlike the challan block, this counts other saved cash-sales lines
                        // directly, excluding this invoice's own saved lines.
                        var q = (from r in vm.cash_sales_tran_tbl where r.SQC_tran_id == item.SQC_tran_id && r.cash_sales_master_id != cash_sales_main.id select r.Qty).Sum();
                        // The on-screen quantities of this invoice are added back through
                        // totalSales, because its saved lines are excluded from q and get replaced
                        // further down.
                        var totalSales = cash_sales.Where(r => r.SQC_tran_id == item.SQC_tran_id).Sum(r => r.Qty);

                        var main = (from r in vm.SQC_tran_tbl where r.id == item.SQC_tran_id select r).FirstOrDefault();
                        if (main != null)
                        {
                            if (q == null) q = 0;
                            if (totalSales == null) totalSales = 0;
                            // Uses the same formula as the SDC block. For example, Qty 8, q 5 and
                            // totalSales 3 give 0, which closes the line.
                            main.remaining_qty = main.Qty - (q + totalSales);


                            if (main.remaining_qty > 0)
                            {
                                if (b != null)
                                {
                                    b.status = 0;
                                    b.remaining_qty = 1;
                                    updated = true;
                                }
                            }
                            else
                            {
                                b.status = 0;
                                if (!updated)
                                {
                                    b.remaining_qty = 0;
                                }
                            }
                        }
                    }
                }
                // Commits the SQC line quantities so that the recount below reads the new values.
                vm.SaveChanges();

                // Sets each collected SQC master to 1 while any of its lines stays open, else to
                // 0. These changes are committed at the next SaveChanges.
                foreach (var SQC_id in SQC_ids)
                {
                    var t = (from r in vm.SQC_tran_main_tbl where r.id == SQC_id select r).FirstOrDefault();
                    if (vm.SQC_tran_tbl.Count(r => r.remaining_qty > 0 && r.SQC_master_id == SQC_id) > 0)
                    {
                        if (t != null)
                        {
                            t.remaining_qty = 1;
                        }

                    }
                    else 
                    {
                        if (t != null)
                        {
                            t.remaining_qty = 0;
                        }
                    }
                }           
                #endregion


                #region Sales Order

                // The SO block follows the same pattern again, with its own reset state and
                // SO_ids.
                last_id = 0;
                updated = false;
                SO_ids = new List<long>();
                foreach (var item in cash_sales)
                {
                    if (item.SO_tran_id != null)
                    {
                        var b = (from r in vm.SO_tran_main_tbl
                                 where r.id == item.SO_master_id
                                 select r).FirstOrDefault();
                       
                        if (item.SO_master_id != last_id)
                        {
                            SO_ids.Add(Convert.ToInt64(item.SO_master_id));
                            updated = false;
                            last_id = item.SO_master_id;
                        }
                        // Saved lines of this invoice are left out of q because they are about to
                        // be deleted and re-added from cash_sales.
                        var q = (from r in vm.cash_sales_tran_tbl where r.SO_tran_id == item.SO_tran_id && r.cash_sales_master_id != cash_sales_main.id select r.Qty).Sum();
                        var totalSales = cash_sales.Where(r => r.SO_tran_id == item.SO_tran_id).Sum(r => r.Qty);
                       

                        var main = (from r in vm.SO_tran_tbl where r.id == item.SO_tran_id select r).FirstOrDefault();
                        if (main != null)
                        {
                            if (q == null) q = 0;
                            if (totalSales == null) totalSales = 0;
                            main.remaining_qty = main.Qty - (q + totalSales);


                            // As in the SQC block, a positive remaining quantity marks the master
                            // open and protects it from being reset by later lines of the same
                            // run.
                            if (main.remaining_qty > 0)
                            {
                                if (b != null)
                                {
                                    b.status = 0;
                                    b.remaining_qty = 1;
                                    updated = true;
                                }
                            }
                            else
                            {
                                b.status = 0;
                                if (!updated)
                                {
                                    b.remaining_qty = 0;
                                }
                            }
                        }
                    }
                }
                // Commits the SO line quantities before the recount below.
                vm.SaveChanges();

                // Each SO master ends with remaining_qty 1 if any line is still open, else 0.
                // These changes are committed at the next SaveChanges.
                foreach (var SO_id in SO_ids)
                {
                    var t = (from r in vm.SO_tran_main_tbl where r.id == SO_id select r).FirstOrDefault();
                    if (vm.SO_tran_tbl.Count(r => r.remaining_qty > 0 && r.SO_master_id == SO_id) > 0)
                    {
                        if (t != null)
                        {
                            t.remaining_qty = 1;
                        }

                    }
                    else 
                    {
                        if (t != null)
                        {
                            t.remaining_qty = 0;
                        }
                    }
                }
                #endregion
  
                // All saved lines of this invoice are removed and then rebuilt from cash_sales.
                // For a new invoice this query matches nothing.
                var d1 = from r in vm.cash_sales_tran_tbl where r.cash_sales_master_id == cash_sales_main.id select r;
                if (d1 != null)
                {
                    vm.cash_sales_tran_tbl.RemoveRange(d1);
                }
                // The deletions are committed before the rebuilt lines are added.
                vm.SaveChanges();
                foreach (var item in cash_sales)
                {
                    // Each screen line is copied into a new row with id 0, so it is inserted
                    // rather than updated. Its Uid comes from the item master row whose id equals
                    // item.Name.
                    GalnoTix.cash_sales_tran_tbl send = new GalnoTix.cash_sales_tran_tbl();
                    PropGetSet.CopyPropertyValues(item, send);
                    send.Uid = (from r in vm.item_master_tbl where r.id == item.Name select r).FirstOrDefault().Uid;
                    send.id = 0;
                    send.status = 1;
                    send.cash_sales_master_id = cash_sales_main.id;
                    vm.cash_sales_tran_tbl.Add(send);
                }
                // Tax rows are also fully replaced. Rows from perticular_tran_list are stored with
                // status 1 and rows from perticular_tran_list1 with status 2, which keeps the two
                // lists apart in the table.
                var d2 = from r in vm.cash_sales_taxes_tran_tbl where r.cash_sales_master_id == cash_sales_main.id select r;
                if (d2 != null)
                {
                    vm.cash_sales_taxes_tran_tbl.RemoveRange(d2);
                }
                foreach (var item in perticular_tran_list)
                {
                    GalnoTix.cash_sales_taxes_tran_tbl tran = new GalnoTix.cash_sales_taxes_tran_tbl();
                    tran.cash_sales_master_id = cash_sales_main.id;
                    tran.percent = item.percent;
                    tran.perticular = item.perticular;
                    tran.perticular_on = item.perticular_on;
                    tran.amount = item.amount;
                    tran.plusminus = item.plusminus;
                    tran.status = 1;

                    vm.cash_sales_taxes_tran_tbl.Add(tran);
                }
                foreach (var item in perticular_tran_list1)
                {
                    GalnoTix.cash_sales_taxes_tran_tbl tran = new GalnoTix.cash_sales_taxes_tran_tbl();
                    tran.cash_sales_master_id = cash_sales_main.id;
                    tran.percent = item.percent;
                    tran.perticular = item.perticular;
                    tran.perticular_on = item.perticular_on;
                    tran.amount = item.amount;
                    tran.plusminus = item.plusminus;
                    tran.status = 2;

                    vm.cash_sales_taxes_tran_tbl.Add(tran);
                }
                // The additional-info row is removed and re-added only when party_address differs
                // from the empty string. The same object is replaced with a fresh one after the
                // save succeeds.
                var d3 = from r in vm.cash_sales_Additional_info_tbl where r.cash_sales_master_id == cash_sales_main.id select r;
                if (d3 != null)
                {
                    vm.cash_sales_Additional_info_tbl.RemoveRange(d3);
                }

                if (cash_sales_additional_info.party_address != "")
                {
                    cash_sales_additional_info.cash_sales_master_id = cash_sales_main.id;
                    vm.cash_sales_Additional_info_tbl.Add(cash_sales_additional_info);
                }
                // Runs for this invoice before UpdateStock is called for each line below.
                PropGetSet.DeleteStock((long)EntityEnum.cash_sales_tran_main_tbl, cash_sales_main.id, vm);

                vm.SaveChanges();

                // Ledger rows are gathered in memory and passed to LedgerEntry in a single call.
                List<ledger_tran_tbl> ledger_tran_list = new List<ledger_tran_tbl>();
                String stockItems = string.Empty;
                // stockItems joins "name - qty" entries with newlines. For example, two lines give
                // "Soap - 3\nOil - 2". It serves as the customer ledger narration and as the SMS
                // text.
                foreach (var item in cash_sales)
                {
                    var st = (from r in vm.item_master_tbl where r.id == item.Name select r).FirstOrDefault().Name;
                    string itemString = string.Format("{0} - {1}", st, Convert.ToString(item.Qty));

                    if (stockItems == "")
                    {
                        stockItems = itemString;
                    }
                    else
                    {
                        stockItems = stockItems + "\n" + itemString;
                    }
                    // The line gets the header id before the ledger and stock calls, which receive
                    // the line itself.
                    item.cash_sales_master_id = cash_sales_main.id;
                    PropGetSet.CreateLederList((long)EntityTypeEnum.Cash_Sales, item, ledger_tran_list, cash_sales_main.tr_no, cash_sales_main.ref_no, cash_sales_main.tr_date, itemString);
                    log = new Logging(this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "Before Update Stock", item.Name, item.Qty, item.base_rate, item.cash_sales_master_id, null);
                    PropGetSet.log.Info(log.ToString());
                    PropGetSet.UpdateStock((long)EntityEnum.cash_sales_tran_main_tbl, "Cash Sale ", cash_sales_main.id, cash_sales_main, item, item.Name, item.stock_tran_id, 2, item.Cash_Sale_Rate, vm);
                }

                // Each entry of the first tax list is posted to account 24 with the flag false
                // when its sign is "+", and to account 23 with the flag true otherwise.
                foreach (var item in perticular_tran_list)
                {
                    if (item.plusminus == "+")
                    {

                        ledger_tran_list.Add(PropGetSet.InsertLedgerList((long)EntityTypeEnum.Cash_Sales, 24, item.amount, cash_sales_main.tr_no, cash_sales_main.ref_no, cash_sales_main.tr_date, null, cash_sales_main.id, false, "", 1, "", 0));

                    }
                    else
                    {
                        ledger_tran_list.Add(PropGetSet.InsertLedgerList((long)EntityTypeEnum.Cash_Sales, 23, item.amount, cash_sales_main.tr_no, cash_sales_main.ref_no, cash_sales_main.tr_date, null, cash_sales_main.id, true, "", 1, "", 0));
                    }
                }
                // The second tax list is posted only when GST is not included. Its account is
                // found by matching the trimmed account name to the trimmed perticular text.
                if (chkIncGST.IsChecked == false)
                {
                    foreach (var item in perticular_tran_list1)
                    {
                        var gst = (from r in vm.ac_master_tbl where r.Name.Trim() == item.perticular.Trim() select r).FirstOrDefault();
                        if (item.plusminus == "+")
                        {
                            ledger_tran_list.Add(PropGetSet.InsertLedgerList((long)EntityTypeEnum.Cash_Sales, gst.id, item.amount, cash_sales_main.tr_no, cash_sales_main.ref_no, cash_sales_main.tr_date, null, cash_sales_main.id, false, "", 1, "", 0));

                        }
                        else
                        {
                            ledger_tran_list.Add(PropGetSet.InsertLedgerList((long)EntityTypeEnum.Cash_Sales, gst.id, item.amount, cash_sales_main.tr_no, cash_sales_main.ref_no, cash_sales_main.tr_date, null, cash_sales_main.id, true, "", 1, "", 0));
                        }
                    }
                }
                // The customer account receives the gross amount with the flag true and the item
                // list as narration.
                ledger_tran_list.Add(PropGetSet.InsertLedgerList((long)EntityTypeEnum.Cash_Sales, cash_sales_main.account_id, cash_sales_main.gross_amount, cash_sales_main.tr_no, cash_sales_main.ref_no, cash_sales_main.tr_date, null, cash_sales_main.id, true, stockItems, 1, "", 0));

                // A non-zero cash payment adds two rows of the same amount: account 3 with the
                // flag true and the customer account with the flag false.
                if (cash_sales_main.cash_paid != 0)
                {
                    ledger_tran_list.Add(PropGetSet.InsertLedgerList((long)EntityTypeEnum.Cash_Sales, 3, cash_sales_main.cash_paid, cash_sales_main.tr_no, cash_sales_main.ref_no, cash_sales_main.tr_date, null, cash_sales_main.id, true, "", 1, "", 0));

                    ledger_tran_list.Add(PropGetSet.InsertLedgerList((long)EntityTypeEnum.Cash_Sales, cash_sales_main.account_id, cash_sales_main.cash_paid, cash_sales_main.tr_no, cash_sales_main.ref_no, cash_sales_main.tr_date, null, cash_sales_main.id, false, "", 1, "", 0));


                }
                // A negative round-off is multiplied by sign (-1) so the posted amount is always
                // positive and the direction is carried by the flag instead. For example, -0.40 is
                // posted as 0.40 with the flag set to true.
                // Posted only when "Manual" is ticked and GST is not included, as calculate() adds it then.
                if (txt_round_off.Text != "" && chk_manual.IsChecked == true && chkIncGST.IsChecked == false)
                {
                    if (cash_sales_main.round_off > 0)
                    {
                        ledger_tran_list.Add(PropGetSet.InsertLedgerList((long)EntityTypeEnum.Cash_Sales, 22, cash_sales_main.round_off, cash_sales_main.tr_no, cash_sales_main.ref_no, cash_sales_main.tr_date, null, cash_sales_main.id, false, "", 1, "", 0));

                    }
                    else
                    {
                        ledger_tran_list.Add(PropGetSet.InsertLedgerList((long)EntityTypeEnum.Cash_Sales, 22, cash_sales_main.round_off * sign, cash_sales_main.tr_no, cash_sales_main.ref_no, cash_sales_main.tr_date, null, cash_sales_main.id, true, "", 1, "", 0));

                    }
                }
                // All rows collected above are handed over together with the invoice id.
                PropGetSet.LedgerEntry((long)EntityTypeEnum.Cash_Sales, ledger_tran_list, cash_sales_main.id);
                PropGetSet.DeleteUnusedStock((long)EntityEnum.cash_sales_tran_main_tbl, cash_sales_main.id, vm);



                // The final save commits the lines, taxes, additional info, stock and ledger
                // changes queued since the last save.
                vm.SaveChanges();

                // The SMS uses the gross amount, the item list and the name and mobile of the
                // account selected in the combo.
                vw_SMS_model.sendsales(cash_sales_main.gross_amount, stockItems, (cmb_account.SelectedItem as vw_ac_account_master).Name, (cmb_account.SelectedItem as vw_ac_account_master).Mobile);


                // The gross amount in words is passed to the invoice print further down.
                String word = NumberToWord.WordConvert(Convert.ToDecimal(cash_sales_main.gross_amount));
                var ac = cmb_account.SelectedItem as vw_ac_account_master;
                // p carries the saved header and the customer to the background worker started at
                // the end.
                Param p = new Param();
                p.sales = cash_sales_main;
                p.cust = ac;
                // Compares the stored header total with the sum of the saved line totals. For
                // example, a header total of 500 against lines summing to 480 shows the error box.
                // The data stays saved in either case.
                var so = (from r in vm.cash_sales_tran_main_tbl where r.id == cash_sales_main.id select r).FirstOrDefault().total_amount;
                
                
                
                if (so == (from r in vm.cash_sales_tran_tbl where r.cash_sales_master_id == cash_sales_main.id select r.Total).Sum())
                {
                    MessageBox.Show("Transaction Saved Successfully");
                }
                else
                {
                    MessageBox.Show("Something goes wrong Please Save this entry again from register....", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                }

                // Read before the form is cleared, so the balance can still be refreshed for this
                // account afterwards.
                var acc = cmb_account_no.SelectedValue as vw_ac_account_master;

           
                // Resets the screen for the next entry: unsaved lines, combos, both pages, the
                // round-off and the id box, so the next save is treated as new.
                deleteUnsavedTran();
                ReloadAllCmbForStock();
                loadAccountandGodown();
                clearStockpage();
                clearMasterPage();
                txt_ref_no.Focus();
                chk_manual.IsChecked = false;
                txt_round_off.Text = "";
                txtid.Text = "";
                // Clears the rate box held by rateboxnumber, unless that index is 0.
                if (rateboxnumber != 0)
                {
                    txtStock[rateboxnumber].Text = "";
                }

              
                cash_sales_additional_info = new cash_sales_Additional_info_tbl();

                // The balance is refreshed before printing because the print call reads
                // lblBalance, and the label is cleared right after.
                if (acc != null)
                {
                    long accountId = Convert.ToInt64(acc.id);

                    balnace(accountId);
                }
                  PrintInvoiceSetting.PrintReport(Convert.ToString(cash_sales_main.id), "cashsalesOrder", true, lblBalance.Content.ToString(), word);

                lblBalance.Content = "";
                // The worker starts only after the print call returns and receives p as its
                // argument.
                worker.RunWorkerAsync(p);
            }
            catch (Exception ex)
            {
                // Logs the message and stack trace and shows the same error box as the total
                // mismatch case.
                log = new Logging(this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "Save error", ex.Message, ex.StackTrace, null, null, null);
                PropGetSet.log.Error(log.ToString());
                MessageBox.Show("Something goes wrong Please Save this entry again from register....", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            // Runs after both success and a caught error.
            log = new Logging(this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "Save End", null, null, null, null, null);
            PropGetSet.log.Info(log.ToString());
        }
    }


}
