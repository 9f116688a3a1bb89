/*
 * Saves the sales invoice on this form in one pass: it checks the header fields, fills a new or
 * stored sales_tran_main_tbl row, and moves the numbering counters forward when a new number is
 * used. After the header is saved, the linked SDC, SQC and SO lines get their remaining quantities
 * recomputed, and the invoice's detail, tax and party rows are deleted and written again. Stock
 * and ledger entries are then rebuilt through PropGetSet. SaveChanges runs between stages so later
 * stages can read the new header and godown ids. Last, it sends the SMS summary, resets the form,
 * prints the invoice and starts the background worker.
 */
using GalnoTix.model;
using GalnoTix.model_cs;
using System;
using System.Collections.Generic;
using System.Linq;
using Syncfusion.Windows.ToolBar;
using System.Windows;
using Device = Syncfusion.Windows.Forms.Tools.Device;
using System.Windows.Controls;
using Syncfusion.Windows.Tools.Controls;
using Syncfusion.UI.Xaml.Grid;
using Syncfusion.TreeView.Engine;
using static GalnoTix.PropGetSet;
using Syncfusion.Windows.Forms;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCSalesTran.xaml
    /// </summary>
    public partial class UCSalesTran : UserControl
    {
        /// <summary>
        /// Carries the header row together with the main type chosen in cmbMainType; id holds that
        /// main type value, not the row's key.
        /// </summary>
        private class SalesMainHolder
        {
            public sales_tran_main_tbl sales_main;
            public long id;
        }

        /// <summary>
        /// Runs top to bottom with no early exit after validation. A failure anywhere jumps to the
        /// catch, which does not undo the SaveChanges calls already made.
        /// </summary>
        void btn_save_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // round divides the interest product further down. multi turns a negative round-off
            // into a positive amount for the opposite ledger side.
            int round=100;
            int multi = -1;
            // Writes a start-of-save entry to the shared log before any field is read.
            Logging ex = new Logging(this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, "Save", null, null, null, null, null);
            PropGetSet.log.Info(ex.ToString());
            try
            {
                var salesmain = new SalesMainHolder();
                salesmain.sales_main = null;
                #region salesmaster
                // All three checks run, so one message lists every problem. The method returns
                // before vm is touched if any check fails.
                bool valid = true;
                string errormsg = string.Empty;
                // Holds the stored row's main type on an edit. It stays 0 for a new invoice and
                // becomes null if txtid names a row that no longer exists, because of the ?.
                // below.
                long? typeid = 0;
                if(string.IsNullOrEmpty(txt_tr_no.Text))
                {
                    errormsg = "Please Enter Valid Transaction No\n";
                    valid = false;
                }
                if (cmb_account.SelectedIndex == -1)
                {
                    errormsg += "Please Enter Valid Account \n";
                    valid = false;
                }
                // Passes if either the grid source or the pending line list has rows; an edit's
                // stored lines are loaded into both, so it still gets through.
                if (vw_sales.Count == 0 && sales.Count == 0)
                {
                    errormsg += "Please Enter Valid Transactions \n";
                    valid = false;
                }
                if (!valid)
                {
                    System.Windows.MessageBox.Show(errormsg);
                    return;
                }

                // Called before any amount box is read, so whatever calculate writes into them is
                // what gets stored.
                calculate();
                // A typed godown name that matches no list entry is added as a new godown;
                // godown_id is read from the combo selection, or from the new godown once saved.
                godown_master_tbl newGodown = null;
                if (cmb_godown.SelectedIndex == -1)
                {
                    newGodown = new godown_master_tbl();
                    newGodown.name = cmb_godown.Text;
                    // The new godown has no key yet. Convert.ToInt64 of the null SelectedValue
                    // below stores 0 until the key is copied in after the first SaveChanges.
                    vm.godown_master_tbl.Add(newGodown);
                }
                if (txtid.Text!="")
                {
                    // Non-numeric text in txtid throws here and ends in the catch.
                    var old = new { sales_old_id = Convert.ToInt64(txtid.Text) };
                    // If no row has this id, the null result leads to a fresh row below. Because
                    // typeid is then null, the numbering block also runs and adds it as a new
                    // invoice.
                    salesmain.sales_main = vm.sales_tran_main_tbl.FirstOrDefault(r => r.id == old.sales_old_id);
                    typeid = salesmain.sales_main?.main_type;
                }
                if (salesmain.sales_main==null)
                {
                    salesmain.sales_main = new sales_tran_main_tbl();
                }

                // The fields below are overwritten on a stored row and set on a new one.
                salesmain.sales_main.tr_no = txt_tr_no.Text;
                // A blank reference falls back to the transaction number, so ref_no is never left
                // empty when tr_no passed validation.
                if(string.IsNullOrWhiteSpace(txt_ref_no.Text))
                {
                    salesmain.sales_main.ref_no = txt_tr_no.Text;
                }
                else
                {
                    salesmain.sales_main.ref_no = txt_ref_no.Text;
                }
                // Blank date boxes leave the date untouched, so an edit keeps its stored date.
                // Unparsable date text throws and ends in the catch.
                if (!string.IsNullOrWhiteSpace(txt_tran_date.Text))
                {
                    salesmain.sales_main.tr_date = Convert.ToDateTime(txt_tran_date.Text);
                }
                salesmain.sales_main.order_no = txt_order_no.Text;
                if (!string.IsNullOrWhiteSpace(txt_order_date.Text))
                {
                    salesmain.sales_main.order_date = Convert.ToDateTime(txt_order_date.Text);
                }
                salesmain.sales_main.dc_no = txt_dc_no.Text;
                if (!string.IsNullOrWhiteSpace(txt_dc_date.Text))
                {
                    salesmain.sales_main.dc_date = Convert.ToDateTime(txt_dc_date.Text);
                }
                salesmain.sales_main.quatation_no = txt_quatation_no.Text;
                if (!string.IsNullOrWhiteSpace(txt_quatation_date.Text))
                {
                    salesmain.sales_main.quatation_date = Convert.ToDateTime(txt_quatation_date.Text);
                }
                // Validation guarantees an account is selected here. Without a godown selection,
                // Convert.ToInt64(null) gives 0.
                salesmain.sales_main.account_id = Convert.ToInt64(cmb_account.SelectedValue);
                salesmain.sales_main.godown_id = Convert.ToInt64(cmb_godown.SelectedValue);
                // Blank amount boxes are set to "0" on screen as well as stored as 0. Non-numeric
                // text makes Convert.ToDecimal throw.
                if (string.IsNullOrEmpty(txt_total_amount.Text.Trim()))
                {
                    txt_total_amount.Text = "0";
                }
                salesmain.sales_main.total_amount = Convert.ToDecimal(txt_total_amount.Text);
                if (string.IsNullOrEmpty(txt_net_amount.Text.Trim()))
                {
                    txt_net_amount.Text = "0";
                }
                salesmain.sales_main.net_amount = Convert.ToDecimal(txt_net_amount.Text);
                salesmain.sales_main.is_manual = chk_manual.IsChecked;
                if (string.IsNullOrEmpty(txt_round_off.Text.Trim()))
                {
                    txt_round_off.Text = "0";
                }
                // Non-numeric text is stored as 0, as calculate leaves it out of the gross amount.
                decimal round_off;
                decimal.TryParse(txt_round_off.Text, out round_off);
                salesmain.sales_main.round_off = round_off;
                if (string.IsNullOrEmpty(txt_gross_amount.Text.Trim()))
                {
                    txt_gross_amount.Text = "0";
                }
                salesmain.sales_main.gross_amount = Convert.ToDecimal(txt_gross_amount.Text);
                if (string.IsNullOrEmpty(txt_cash_paid.Text.Trim()))
                {
                    txt_cash_paid.Text = "0";
                }
                salesmain.sales_main.cash_paid = Convert.ToDecimal(txt_cash_paid.Text);
                if (!string.IsNullOrWhiteSpace(txt_due_date.Text))
                {
                    salesmain.sales_main.due_date = Convert.ToDateTime(txt_due_date.Text);
                }
                // The salesman is set only when one is selected, so an edit with no selection
                // keeps the stored value.
                if (cmbSalesman.SelectedIndex != -1)
                {
                    salesmain.sales_main.salesman = Convert.ToInt64(cmbSalesman.SelectedValue);
                }
                salesmain.sales_main.main_type = Convert.ToInt64(cmbMainType.SelectedValue);
                // The tick box is stored as 1 or 0; an unknown (null) state counts as 0.
                salesmain.sales_main.incGST = (long)(chkIncGST.IsChecked == true ? 1 : 0);

                // Compared with typeid below. For example, an edit stored as type 3 and saved as
                // type 3 skips the counters; saved as type 5 it takes a new number.
                salesmain.id = 0;
                if (cmbMainType.SelectedIndex != -1)
                {
                    salesmain.id = Convert.ToInt64(cmbMainType.SelectedValue);
                }

                // New invoices, and edits that change the main type, use up a number. Both the
                // transaction counter and the per-type billing counter go up by one. Only a new
                // invoice adds a header row; an edited one keeps its row.
                if((txtid.Text == "") || (typeid != salesmain.id)  )
                {
                    // A stored row already has a nonzero id and is not added again.
                    if (salesmain.sales_main.id == 0) vm.sales_tran_main_tbl.Add(salesmain.sales_main);
                    // Only the transaction_number_tbl row with status 1 is advanced.
                    vm.transaction_number_tbl.FirstOrDefault(r => r.status == (long?)1).sales_tran_no += 1;
                    if (cmbMainType.SelectedIndex != -1)
                    {
                        // The billing configuration row whose id equals the chosen main type gets
                        // its current_billing raised by one.
                        var bill = vm.cs_billing_configration_tbl.FirstOrDefault(r => r.id == salesmain.id);
                        bill.current_billing = bill.current_billing + 1;

                    }
                    if (!string.IsNullOrEmpty(salesmain.sales_main.ref_no))
                    {
                        long type = Convert.ToInt64(cmbMainType.SelectedValue);

                        // Only the digits of the reference are kept, so "INV-0042" gives 42. A
                        // reference with no digits is not checked against the maximum.
                        string refDigits = new string(salesmain.sales_main.ref_no.Where(char.IsDigit).ToArray());
                        if (refDigits != "")
                        {
                            // A digit run too long for a long throws OverflowException in
                            // Convert.ToInt64 and ends in the catch.
                            PropGetSet.CheckInsertMax("sales", Convert.ToInt64(refDigits), type);
                        }
                    }
                }
                #endregion                
                // Later steps read sales_main.id and newGodown.id after this save, and the detail,
                // tax and party rows are keyed on that id.
                vm.UndoUpdates(vm);
                vm.SaveChanges();
                if (newGodown != null)
                {
                    // Only set in memory here; the SaveChanges after the old detail rows are
                    // removed writes it.
                    salesmain.sales_main.godown_id = newGodown.id;
                }

                #region updation of rate and stock in SDC for sales
                // inserted_id is the master id of the previous linked line. islast records whether
                // a line already seen in the current master group still had quantity left.
                long? inserted_id = 0;
                bool islast = false;
                // A master id is added each time it differs from the line before, so masters 7, 7,
                // 9, 7 give the list 7, 9, 7.
                SDC_ids = new List<long>();
                foreach (var item in sales)
                {
                    if (item.SDC_tran_id != null)
                    {
                        var SDCmaster = vm.SDC_tran_main_tbl.FirstOrDefault(r => r.id == (long?)item.SDC_master_id);
                        if (item.SDC_master_id != inserted_id)
                        {
                            SDC_ids.Add(Convert.ToInt64(item.SDC_master_id));
                            islast = false;
                            inserted_id = item.SDC_master_id;
                        }
                        // Qty is what other billing has taken from this SDC line, leaving out this
                        // line's own entity "2" report row. Qty1 is everything the pending lines
                        // take, including other pending lines on the same SDC line.
                        decimal? Qty = vm.vw_sales_report.Where(r => r.SDC_tran_id == item.SDC_tran_id && !(r.id == item.id && r.entity == "2")).Sum(r => r.Qty);
                        decimal? Qty1 = sales.Where(r => r.SDC_tran_id == item.SDC_tran_id).Sum(r => r.Qty);
                        var SDC = vm.SDC_tran_tbl.FirstOrDefault(r => r.id == (long?)item.SDC_tran_id);
                        if (SDC != null)
                        {
                            if (Qty == null)
                            {
                                Qty = 0;
                            }
                            if (Qty1 == null)
                            {
                                Qty1 = 0;
                            }
                            SDC.remaining_qty = SDC.Qty - (Qty + Qty1);
                            if (SDC.remaining_qty > 0)
                            {
                                if (SDCmaster != null)
                                {
                                    SDCmaster.status = 0;
                                    SDCmaster.remaining_qty = 1;
                                    islast = true;
                                }

                            }
                            else
                            {
                                // A closed line only marks the master closed if no earlier line of
                                // the same group left it open.
                                SDCmaster.status = 0;
                                if (islast == false)
                                {
                                    SDCmaster.remaining_qty = 0;
                                }

                            }
                        }
                    }
                }

                // The flags above only look at the lines on this invoice. After saving, each
                // collected master is checked against all its SDC lines, and that result overrides
                // them.
                vm.SaveChanges();
                foreach (var po in SDC_ids)
                {
                    var SDCmain = vm.SDC_tran_main_tbl.FirstOrDefault(r => r.id == (long?)po);
                    if (vm.SDC_tran_tbl.Count(r => r.remaining_qty > 0 && r.SDC_master_id == (long?)po) > 0)
                    {
                        if (SDCmain != null)
                        {
                            SDCmain.remaining_qty = 1;
                        }

                    }
                    else
                    {
                        if (SDCmain != null)
                        {
                            SDCmain.remaining_qty = 0;
                        }
                    }

                }
                #endregion

                #region Updation of rate and stock in SQC for sales
                // Same balance update for quotations; here the other-billing total comes straight
                // from saved sales lines, leaving out this invoice's own lines.
                inserted_id = 0;
                // At this point sales_tran_tbl still holds the stored lines of an edited invoice.
                // Excluding rows by sales_master_id keeps them from being counted next to the
                // pending lines.
                islast = false;
                SQC_ids = new List<long>();
                foreach (var item in sales)
                {
                    if (item.SQC_tran_id != null)
                    {
                        var SQCmain = vm.SQC_tran_main_tbl.FirstOrDefault(r => r.id == item.SQC_master_id);
                        if (item.SQC_master_id != inserted_id)
                        {
                            SQC_ids.Add(Convert.ToInt64(item.SQC_master_id));
                            islast = false;
                            inserted_id = item.SQC_master_id;
                        }
                        decimal? Qty = vm.sales_tran_tbl.Where(r => r.SQC_tran_id == item.SQC_tran_id && r.sales_master_id != salesmain.sales_main.id).Sum(r => r.Qty);
                        decimal? Qty1 = sales.Where(r => r.SQC_tran_id == item.SQC_tran_id).Sum(r => r.Qty);
                        var SQC = vm.SQC_tran_tbl.FirstOrDefault(r => r.id == item.SQC_tran_id);
                        if (SQC != null)
                        {
                            if (Qty == null)
                            {
                                Qty = 0;
                            }
                            if (Qty1 == null)
                            {
                                Qty1 = 0;
                            }
                            SQC.remaining_qty = SQC.Qty - (Qty + Qty1);
                            if (SQC.remaining_qty > 0)
                            {
                                if (SQCmain != null)
                                {
                                    SQCmain.status = 0;
                                    SQCmain.remaining_qty = 1;
                                    islast = true;
                                }

                            }
                            else
                            {
                                SQCmain.status = 0;
                                if (islast == false)
                                {
                                    SQCmain.remaining_qty = 0;
                                }

                            }
                        }
                    }
                }

                vm.SaveChanges();
                // Re-checks every collected quotation master against all its lines, as in the SDC
                // pass.
                foreach (var po in SQC_ids)
                {
                    var SQCmain = vm.SQC_tran_main_tbl.FirstOrDefault(r => r.id == po);
                    if (vm.SQC_tran_tbl.Count(r => r.remaining_qty > 0 && r.SQC_master_id == po) > 0)
                    {
                        if (SQCmain != null)
                        {
                            SQCmain.remaining_qty = 1;
                        }

                    }
                    else
                    {
                        if (SQCmain != null)
                        {
                            SQCmain.remaining_qty = 0;
                        }
                    }

                }
                #endregion

                #region Updation of rate and stock for sales and sales order
                // Same balance update for sales orders: other invoices are summed from saved sales
                // lines without this invoice's own rows, then each order master is re-checked
                // against all its lines.
                inserted_id = 0;
                islast = false;
                SO_ids = new List<long>();
                foreach (var item in sales)
                {
                    if (item.SO_tran_id != null)
                    {
                        var SOmain = vm.SO_tran_main_tbl.FirstOrDefault(r => r.id == item.SO_master_id);
                        if (item.SO_master_id != inserted_id)
                        {
                            SO_ids.Add(Convert.ToInt64(item.SO_master_id));
                            islast = false;
                            inserted_id = item.SO_master_id;
                        }
                        decimal? Qty = vm.sales_tran_tbl.Where(r => r.SO_tran_id == item.SO_tran_id && r.sales_master_id != salesmain.sales_main.id).Sum(r => r.Qty);
                        decimal? Qty1 = sales.Where(r => r.SO_tran_id == item.SO_tran_id).Sum(r => r.Qty);
                        var SO = vm.SO_tran_tbl.FirstOrDefault(r => r.id == item.SO_tran_id);
                        if (SO != null)
                        {
                            if (Qty == null)
                            {
                                Qty = 0;
                            }
                            if (Qty1 == null)
                            {
                                Qty1 = 0;
                            }
                            SO.remaining_qty = SO.Qty - (Qty + Qty1);
                            if (SO.remaining_qty > 0)
                            {
                                if (SOmain != null)
                                {
                                    SOmain.status = 0;
                                    SOmain.remaining_qty = 1;
                                    islast = true;
                                }

                            }
                            else
                            {
                                SOmain.status = 0;
                                if (islast == false)
                                {
                                    SOmain.remaining_qty = 0;
                                }

                            }
                        }
                    }
                }

                vm.SaveChanges();
                foreach (var po in SO_ids)
                {
                    var SOmain = vm.SO_tran_main_tbl.FirstOrDefault(r => r.id == po);
                    if (vm.SO_tran_tbl.Count(r => r.remaining_qty > 0 && r.SO_master_id == po) > 0)
                    {
                        if (SOmain != null)
                        {
                            SOmain.remaining_qty = 1;
                        }

                    }
                    else
                    {
                        if (SOmain != null)
                        {
                            SOmain.remaining_qty = 0;
                        }
                    }

                }
                #endregion updation of sales and sales order

                #region detail_tran_creation

                // Detail rows are always deleted and recreated, so an edit never merges old and
                // new lines. The save after the removal runs before the new rows are added.
                var deltran = vm.sales_tran_tbl.Where(r => r.sales_master_id == salesmain.sales_main.id).ToList();
                if (deltran != null)
                {
                    vm.sales_tran_tbl.RemoveRange(deltran);
                }
                vm.SaveChanges();
                foreach (var po in sales)
                {
                    var sales_tran = new { idname = po.Name };
                    sales_tran_tbl tran = new sales_tran_tbl();
                    // Property values are copied from the pending line. id is reset afterwards so
                    // each row is inserted as new rather than matched to an old key.
                    PropGetSet.CopyPropertyValues(po, tran);
                    // po.Name is matched against item_master_tbl.id to fetch the item's Uid.
                    tran.Uid = vm.item_master_tbl.FirstOrDefault(r => r.id == sales_tran.idname).Uid;
                    tran.id = 0;
                    tran.status = 1;
                    tran.sales_master_id = salesmain.sales_main.id;
                    vm.sales_tran_tbl.Add(tran);
                }

                #endregion

                #region taxtransaction
                // Both tax lists share one table. Rows from perticular_tran_list are stored with
                // status 1 and rows from perticular_tran_list1 with status 2.
                var deltransdeta = vm.sales_taxes_tran_tbl.Where(r => r.sales_master_id == salesmain.sales_main.id).ToList();
                if (deltransdeta != null)
                {
                    vm.sales_taxes_tran_tbl.RemoveRange(deltransdeta);
                }
                foreach (var po in perticular_tran_list)
                {
                    sales_taxes_tran_tbl trandetail = new sales_taxes_tran_tbl();
                    trandetail.sales_master_id = salesmain.sales_main.id;
                    trandetail.percent = po.percent;
                    trandetail.perticular = po.perticular;
                    trandetail.perticular_on = po.perticular_on;
                    trandetail.amount = po.amount;
                    trandetail.plusminus = po.plusminus;
                    trandetail.status = 1;
                    vm.sales_taxes_tran_tbl.Add(trandetail);
                }
                foreach (var po in perticular_tran_list1)
                {
                    sales_taxes_tran_tbl trandetail = new sales_taxes_tran_tbl();
                    trandetail.sales_master_id = salesmain.sales_main.id;
                    trandetail.percent = po.percent;
                    trandetail.perticular = po.perticular;
                    trandetail.perticular_on = po.perticular_on;
                    trandetail.amount = po.amount;
                    trandetail.plusminus = po.plusminus;
                    trandetail.status = 2;
                    vm.sales_taxes_tran_tbl.Add(trandetail);
                }
                #endregion
                #region Patrydetail
                // Party details are replaced the same way. An exactly empty address adds no row,
                // while a null address differs from "" and is still added.
                var delparty = vm.sales_Additional_info_tbl.Where(r => r.sales_master_id == salesmain.sales_main.id).ToList();
                if (delparty != null)
                {
                    vm.sales_Additional_info_tbl.RemoveRange(delparty);
                }
                if (sales_additional_info != null)
                {
                    if (sales_additional_info.party_address != "")
                    {

                        sales_additional_info.sales_master_id = salesmain.sales_main.id;
                        vm.sales_Additional_info_tbl.Add(sales_additional_info);
                    }
                }

                #endregion
                // Runs before the per-line UpdateStock calls below, with the same 2 and invoice
                // id. DeleteUnusedStock follows once the ledger is posted.
                PropGetSet.DeleteStock(2, salesmain.sales_main.id, vm);
                vm.SaveChanges();
                #region creation of ledger list
                // Entries are gathered here and posted together by LedgerEntry at the end of this
                // region.
                List<ledger_tran_tbl> led_list = new List<ledger_tran_tbl>();


                // Builds one "name - qty" line per item, for example "Pen - 2\nBook - 5". It is
                // used as the narration on the customer entry and in the SMS.
                var acsalesitem = "";
                foreach (var item in sales)
                {

                    var itemname = vm.item_master_tbl.FirstOrDefault(r => r.id == item.Name).Name;
                    var item_name = string.Format("{0} - {1}", itemname, Convert.ToString(item.Qty));
                    if (acsalesitem == "")
                    {
                        acsalesitem = item_name;
                    }
                    else
                    {
                        acsalesitem = acsalesitem + "\n" + item_name;
                    }
                    // The pending line gets the saved header id before it is handed to
                    // CreateLederList.
                    item.sales_master_id = salesmain.sales_main.id;
                    PropGetSet.CreateLederList((long)SaleEntities.Sale, item, led_list, salesmain.sales_main.tr_no, salesmain.sales_main.ref_no, salesmain.sales_main.tr_date, item_name);
                    // Only lines not linked to an SDC line (null or 0) update stock here.
                    if (item.SDC_tran_id == null || item.SDC_tran_id == 0)
                    {
                        PropGetSet.UpdateStock(2, "Credit Sale ", salesmain.sales_main.id, salesmain.sales_main, item, item.Name, item.stock_tran_id, 2, item.Credit_Sale_Rate, vm);
                    }
                }
                // A "+" row posts its amount to account 24 with false; any other sign posts to
                // account 23 with true.
                foreach (var item in perticular_tran_list)
                {
                    if (item.plusminus == "+")
                    {
                        led_list.Add(PropGetSet.InsertLedgerList((long)SaleEntities.Sale, 24, item.amount, salesmain.sales_main.tr_no, salesmain.sales_main.ref_no, salesmain.sales_main.tr_date, null, salesmain.sales_main.id, false));
                    }
                    else
                    {
                        led_list.Add(PropGetSet.InsertLedgerList((long)SaleEntities.Sale, 23, item.amount, salesmain.sales_main.tr_no, salesmain.sales_main.ref_no, salesmain.sales_main.tr_date, null, salesmain.sales_main.id, true));

                    }
                }
                // The second tax list reaches the ledger only when GST is not included. Each row's
                // account is the one whose trimmed Name equals the row's trimmed perticular.
                if (chkIncGST.IsChecked == false)
                {
                    foreach (var tran in perticular_tran_list1)
                    {
                        var account = vm.ac_master_tbl.FirstOrDefault(r => r.Name.Trim() == tran.perticular.Trim());
                        if (tran.plusminus == "+")
                        {
                            led_list.Add(PropGetSet.InsertLedgerList((long)SaleEntities.Sale, account.id, tran.amount, salesmain.sales_main.tr_no, salesmain.sales_main.ref_no, salesmain.sales_main.tr_date, null, salesmain.sales_main.id, false));
                        }
                        else
                        {
                            led_list.Add(PropGetSet.InsertLedgerList((long)SaleEntities.Sale, account.id, tran.amount, salesmain.sales_main.tr_no, salesmain.sales_main.ref_no, salesmain.sales_main.tr_date, null, salesmain.sales_main.id, true));

                        }
                    }
                }
                // Interest is worked out only for an unpaid invoice. A null due_date makes the
                // comparison false, so it adds none.
                decimal? intrst = 0;
                if(salesmain.sales_main.isPaid==null || salesmain.sales_main.isPaid == false)
                {
                    var dttm = salesmain.sales_main.due_date;
                    if(dttm<DateTime.Now)
                    {
                        var rate = vm.interest_rate_tbl.FirstOrDefault(r => r.name == "sale");
                        if (rate != null)
                        {
                            var timevalue = DateTime.Now - dttm;
                            // Convert.ToInt64 rounds TotalDays to the nearest whole day, and one
                            // day is dropped below. For example, gross 1000, cash 200, rate 2 and
                            // 11 days give 800 * 2 / 100 * 10 = 160.
                            long days = Convert.ToInt64(timevalue.Value.TotalDays);
                            intrst = (((salesmain.sales_main.gross_amount - salesmain.sales_main.cash_paid) * rate.rate) / round )*  Convert.ToDecimal(Math.Max(days-1, 0));
                        }
                        // An overdue invoice is marked unpaid even when no "sale" rate row exists.
                        // If it is not yet due, isPaid keeps its value, which may be null.
                        salesmain.sales_main.isPaid = false;
                    }
                }
                // The customer account takes the gross amount with true, the item narration and
                // the interest figure.
                led_list.Add(PropGetSet.InsertLedgerList((long)SaleEntities.Sale, salesmain.sales_main.account_id, salesmain.sales_main.gross_amount, salesmain.sales_main.tr_no, salesmain.sales_main.ref_no, salesmain.sales_main.tr_date, null, salesmain.sales_main.id, true, acsalesitem,1,"",intrst));
                // A nonzero cash payment adds a matching pair: account 3 with true and the
                // customer account with false, both for cash_paid.
                if (salesmain.sales_main.cash_paid != 0)
                {
                    led_list.Add(PropGetSet.InsertLedgerList((long)SaleEntities.Sale, 3, salesmain.sales_main.cash_paid, salesmain.sales_main.tr_no, salesmain.sales_main.ref_no, salesmain.sales_main.tr_date, null, salesmain.sales_main.id, true));
                    led_list.Add(PropGetSet.InsertLedgerList((long)SaleEntities.Sale,salesmain.sales_main.account_id, salesmain.sales_main.cash_paid, salesmain.sales_main.tr_no, salesmain.sales_main.ref_no, salesmain.sales_main.tr_date, null, salesmain.sales_main.id, false));

                }
                // Positive round-off goes to account 22 on one side; negative round-off is made
                // positive and goes to the other side.
                // Posted only when "Manual" is ticked and GST is not included, as calculate() adds it then.
                if (txt_round_off.Text != "" && chk_manual.IsChecked == true && chkIncGST.IsChecked == false)
                {
                    if (salesmain.sales_main.round_off > 0)
                    {
                        led_list.Add(PropGetSet.InsertLedgerList((long)SaleEntities.Sale, 22, salesmain.sales_main.round_off, salesmain.sales_main.tr_no, salesmain.sales_main.ref_no, salesmain.sales_main.tr_date, null, salesmain.sales_main.id, false));
                    }
                    else
                    {
                        led_list.Add(PropGetSet.InsertLedgerList((long)SaleEntities.Sale, 22, salesmain.sales_main.round_off * multi, salesmain.sales_main.tr_no, salesmain.sales_main.ref_no, salesmain.sales_main.tr_date, null, salesmain.sales_main.id, true));
                    }
                }
                // Posts every gathered entry under the Sale entity for this invoice id.
                PropGetSet.LedgerEntry((long)SaleEntities.Sale, led_list, salesmain.sales_main.id);

                #endregion
                PropGetSet.DeleteUnusedStock(2, salesmain.sales_main.id, vm);
                vm.SaveChanges();
                // The selected account item supplies the name and mobile number for the SMS sent
                // next.
                var customer = cmb_account.SelectedItem as vw_ac_account_master;
                vw_SMS_model.sendsales(salesmain.sales_main.gross_amount, acsalesitem, customer.Name, customer.Mobile);
                System.Windows.MessageBox.Show("Transaction Saved Successfully");
                // Both values are taken before the form is cleared below, which would otherwise
                // lose the selection and totals.
                var account_no = cmb_account_no.SelectedValue as vw_ac_account_master;
                var num = NumberToWord.WordConvert(Convert.ToDecimal(salesmain.sales_main.gross_amount));
                deleteUnsavedTran();
                ReloadAllCmbForStock();
                loadAccountandGodown();
                clearStockpage();
                clearMasterPage();
                txt_ref_no.Focus();
                chk_manual.IsChecked = false;
                txt_round_off.Text = "";
                txtid.Text = "";
                // A rateboxnumber of 0 means no rate box is tracked, so nothing is cleared.
                if (rateboxnumber != 0)
                {
                    txtStock[rateboxnumber].Text = "";
                }
                // A fresh object keeps the next invoice from reusing the entity just saved.
                sales_additional_info = new sales_Additional_info_tbl();
                if (account_no!=null)
                {
                    long accno =Convert.ToInt64( account_no.id);
                    balnace(accno);
                }
                // The print receives lblBalance's text as it stands after balnace, plus the gross
                // amount in words. The label is cleared afterwards.
                PrintInvoiceSetting.PrintReport(Convert.ToString(salesmain.sales_main.id), "Invoice", true, lblBalance.Content.ToString(),num);
                lblBalance.Content = "";
                // The background worker is started last, with the saved header and the customer
                // item.
                Param p = new Param();
                p.sales = salesmain.sales_main;
                p.cust = customer;
                worker.RunWorkerAsync(p);
            }

            catch (Exception ex1)
            {
                // Logs the message and stack trace and shows a generic error; anything saved
                // before the failure stays saved.
                Logging ex11 = new Logging(this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, "Save error", ex1.Message, ex1.StackTrace, null, null, null);
                PropGetSet.log.Error(ex11.ToString());
                System.Windows.MessageBox.Show("Error While Saving........");
            }

        }
    }
}
