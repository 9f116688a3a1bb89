/*
 * Saves the wholesale transaction entered on this control. It checks the form, fills a new or
 * existing header row from the form fields, and advances the numbering counters for a new bill or
 * a changed billing type. It then recomputes the remaining quantities on the SDC, SQC and SO
 * source lines that the current lines draw from. After each of those passes, every touched source
 * header is flagged by whether any of its lines still has quantity left. The sale's line, tax and
 * additional-info rows are deleted and rewritten from the in-memory lists, stock is reposted, and
 * one ledger list is built and posted. Last, it sends an SMS, resets the form, prints the invoice
 * and hands the sale and customer to worker.
 */
using GalnoTix.model;
using GalnoTix.model_cs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

using Microsoft.Win32;
using System.Windows.Threading;
using Syncfusion.Windows.Reports.Viewer;
using System.Data.Entity;
using System.Linq.Expressions;
using Syncfusion.UI.Xaml.Grid;
using Syncfusion.XlsIO;
using Sendsms;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCWholeSalesTran.xaml
    /// </summary>
    public partial class UCWholeSalesTran : UserControl
    {
        private void btn_save_Click(object sender, RoutedEventArgs e)
        {
            // ss is only the divisor in the overdue-charge calculation below, so the stored
            // interest rate is applied as a percentage.
            int ss = 100;
            // reciprocal turns a negative round-off positive before it is posted, for example
            // -0.40 becomes 0.40.
            int reciprocal = -1;
            wholesales_tran_main_tbl wholesales_main = null;

            // Each failed check clears flag and appends its message, so every problem shows in one
            // message box before anything is changed.
            bool flag = true;
            // mainType keeps the billing type stored on the invoice being edited. It stays 0 for a
            // new entry and becomes null if txtid names no existing row. Comparing it with the
            // selected type later decides whether numbering advances.
            long? mainType = 0;
            #region val stat
            string isValidstr = string.Empty;

            if (string.IsNullOrEmpty(txt_tr_no.Text))
            {
                isValidstr = "Please Enter Valid Transaction No\n";
                flag = false;
            }

            if (cmb_account.SelectedIndex == -1)
            {
                isValidstr += "Please Enter Valid Account \n";
                flag = false;
            }

            // The entry is rejected only when both the grid and its line list are empty.
            if (vw_wholesales.Count == 0 && wholesales.Count == 0)
            {
                isValidstr += "Please Enter Valid Transactions \n";
                flag = false;
            }

            if (!flag)
            {
                MessageBox.Show(isValidstr);
                return;
            }
            #endregion

            // calculate runs before any amount box is read, so the totals stored below are the
            // freshly computed ones.
            calculate();

            // A godown name typed but not picked from the list is added as a new godown. It is
            // stored by the SaveChanges call below, and the sale then takes its id.
            model.godown_master_tbl g = null;
            if (cmb_godown.SelectedIndex == -1 && !string.IsNullOrWhiteSpace(cmb_godown.Text))
            {
                g = new model.godown_master_tbl();
                g.name = cmb_godown.Text;
                vm.godown_master_tbl.Add(g);
            }

            // txtid holds the id of the invoice being edited and is empty for a new one. An id
            // with no matching row falls through to a new header below.
            if (txtid.Text != "")
            {
                long wholesales_old_id = Convert.ToInt64(txtid.Text);
                wholesales_main = vm.wholesales_tran_main_tbl.FirstOrDefault(r => r.id == wholesales_old_id);
                mainType = wholesales_main?.main_type;
            }

            if (wholesales_main == null)
            {
                wholesales_main = new wholesales_tran_main_tbl();
            }

            // tr_no has passed validation, so ref_no always gets a value: either the typed
            // reference or, when that is blank, the transaction number.
            wholesales_main.tr_no = txt_tr_no.Text;
            if (string.IsNullOrWhiteSpace(txt_ref_no.Text))
            {
                wholesales_main.ref_no = txt_tr_no.Text;
            }
            else
            {
                wholesales_main.ref_no = txt_ref_no.Text;
            }

            // A blank date box leaves that field unchanged, which keeps the stored value when an
            // invoice is edited. Convert.ToDateTime throws on text that is not a date, which stops
            // the save before any SaveChanges call.
            if (!string.IsNullOrWhiteSpace(txt_tran_date.Text))
            {
                wholesales_main.tr_date = Convert.ToDateTime(txt_tran_date.Text);
            }
            wholesales_main.order_no = txt_order_no.Text;
            if (!string.IsNullOrWhiteSpace(txt_order_date.Text))
            {
                wholesales_main.order_date = Convert.ToDateTime(txt_order_date.Text);
            }

            wholesales_main.dc_no = txt_dc_no.Text;
            if (!string.IsNullOrWhiteSpace(txt_dc_date.Text))
            {
                wholesales_main.dc_date = Convert.ToDateTime(txt_dc_date.Text);
            }

            wholesales_main.quatation_no = txt_quatation_no.Text;
            if (!string.IsNullOrWhiteSpace(txt_quatation_date.Text))
            {
                wholesales_main.quatation_date = Convert.ToDateTime(txt_quatation_date.Text);
            }


            // The account was validated as selected. A typed-in new godown has no SelectedValue,
            // so Convert.ToInt64 gives 0 here, and the id is filled in after the save below.
            wholesales_main.account_id = Convert.ToInt64(cmb_account.SelectedValue);
            wholesales_main.godown_id = Convert.ToInt64(cmb_godown.SelectedValue);

            // Blank amount boxes are written back as "0" so the conversion succeeds. Non-numeric
            // text still makes Convert.ToDecimal throw.
            if (string.IsNullOrEmpty(txt_total_amount.Text.Trim()))
            {
                txt_total_amount.Text = "0";
            }

            wholesales_main.total_amount = Convert.ToDecimal(txt_total_amount.Text);

            if (string.IsNullOrEmpty(txt_net_amount.Text.Trim()))
            {
                txt_net_amount.Text = "0";
            }


            wholesales_main.net_amount = Convert.ToDecimal(txt_net_amount.Text);

            wholesales_main.is_manual = chk_manual.IsChecked;



            if (string.IsNullOrEmpty(txt_round_off.Text.Trim()))
            {
                txt_round_off.Text = "0";
            }

            // Non-numeric text is stored as 0, as calculate leaves it out of the gross amount.
            decimal round_off;
            decimal.TryParse(txt_round_off.Text, out round_off);
            wholesales_main.round_off = round_off;


            if (string.IsNullOrEmpty(txt_gross_amount.Text.Trim()))
            {
                txt_gross_amount.Text = "0";
            }

            wholesales_main.gross_amount = Convert.ToDecimal(txt_gross_amount.Text);

            if (string.IsNullOrEmpty(txt_cash_paid.Text.Trim()))
            {
                txt_cash_paid.Text = "0";
            }

            wholesales_main.cash_paid = Convert.ToDecimal(txt_cash_paid.Text);

            if (!string.IsNullOrWhiteSpace(txt_due_date.Text))
            {
                wholesales_main.due_date = Convert.ToDateTime(txt_due_date.Text);
            }

            // The salesman is set only when one is picked; otherwise an edited invoice keeps its
            // stored salesman.
            if (cmbSalesman.SelectedIndex != -1)
            {
                wholesales_main.salesman = Convert.ToInt64(cmbSalesman.SelectedValue);
            }

            // With no type selected, SelectedValue is null and main_type is stored as 0.
            wholesales_main.main_type = Convert.ToInt64(cmbMainType.SelectedValue);

            // incGST is stored as 1 or 0, with an unset check box counting as 0.
            wholesales_main.incGST = chkIncGST.IsChecked == true ? 1 : 0;

            long id = 0;
            // id mirrors the selected billing type and stays 0 when none is picked. For example,
            // an invoice stored with type 3 that is edited to type 5 gives mainType 3 and id 5, so
            // the numbering branch runs.
            if (cmbMainType.SelectedIndex != -1)
            {
                id = Convert.ToInt64(cmbMainType.SelectedValue);
            }
            // Changing the billing type of an existing invoice is handled like a new bill: both
            // number counters advance, so the invoice takes a number from the new series. Only a
            // new bill adds a header row; an edited one keeps its row.
            if (txtid.Text == "" || mainType != id)
            {

                if (wholesales_main.id == 0) vm.wholesales_tran_main_tbl.Add(wholesales_main);
                // The counter row is the one with status 1 in transaction_number_tbl, and
                // current_billing belongs to the selected billing configuration.
                var companyInfo = vm.transaction_number_tbl.FirstOrDefault(r => r.status == 1);
                companyInfo.wholesales_tran_no = companyInfo.wholesales_tran_no + 1;


                if (cmbMainType.SelectedIndex != -1)
                {
                    var entityinfo = vm.cs_billing_configration_tbl.FirstOrDefault(r => r.id == id);
                    entityinfo.current_billing = entityinfo.current_billing + 1;
                }

                //update check max
                if (!string.IsNullOrEmpty(wholesales_main.ref_no) && wholesales_main.ref_no.Any(char.IsDigit))
                {
                    var entity = Convert.ToInt64(cmbMainType.SelectedValue);
                    // Only the digits of the reference feed the running maximum. For example, a
                    // reference "WS-0042" gives 42. A reference with no digits is not checked.
                    PropGetSet.CheckInsertMax("wsales", Convert.ToInt64(new string(wholesales_main.ref_no.Where(char.IsDigit).ToArray())), entity);
                }
            }

            vm.UndoUpdates(vm);
            vm.SaveChanges();
            // The save above has given the new godown its id, and the next save stores it on the
            // header.
            if (g != null)
            {
                wholesales_main.godown_id = g.id;
            }


            // curBarcode holds the master id of the previous SDC line, so each run of adjacent
            // lines from one master adds its id once. checkcur records whether any line in the
            // current run still has quantity left. Lines from the same master that are not
            // adjacent add the id again, and the recount loop then repeats it with the same
            // result.
            long? curBarcode = 0;
            var checkcur = false;
            SDC_ids = new List<long>();
            foreach (var item in wholesales)
            {
                if (item.SDC_tran_id != null)
                {
                    var mastCustomer = vm.SDC_tran_main_tbl.FirstOrDefault(r => r.id == item.SDC_master_id);
                    if (item.SDC_master_id != curBarcode)
                    {
                        SDC_ids.Add(Convert.ToInt64(item.SDC_master_id));
                        checkcur = false;
                        curBarcode = item.SDC_master_id;
                    }
                    // isRemoved sums quantities in the sales report for this SDC line, leaving out
                    // this very row when it is stored under entity "7". balQty sums the other
                    // lines on this form for the same SDC line. For example, SDC Qty 10 with 4
                    // elsewhere and 3 on other lines here gives a remaining quantity of 3.
                    var isRemoved = vm.vw_sales_report.Where(r => r.SDC_tran_id == item.SDC_tran_id && !(r.id == item.id && r.entity == "7")).Sum(r => r.Qty);

                    var balQty = wholesales.Where(r => r.SDC_tran_id == item.SDC_tran_id && r.id != item.id).Sum(r => r.Qty);

                    var barCode = vm.SDC_tran_tbl.FirstOrDefault(r => r.id == item.SDC_tran_id);
                    if (barCode != null)
                    {

                        // Sum over no rows gives null, so both totals are treated as 0 before the
                        // subtraction.
                        if (isRemoved == null)
                            isRemoved = 0;
                        if (balQty == null)
                            balQty = 0;
                        barCode.remaining_qty = barCode.Qty - (isRemoved + balQty);
                        // A line with quantity left marks its header open with remaining_qty 1 and
                        // sets checkcur. A later fully used line in the same run then leaves that
                        // 1 in place instead of resetting it to 0.
                        if (barCode.remaining_qty > 0)
                        {
                            if (mastCustomer != null)
                            {
                                mastCustomer.status = 0;
                                mastCustomer.remaining_qty = 1;
                                checkcur = true;
                            }
                        }
                        else
                        {
                            mastCustomer.status = 0;
                            if (!checkcur)
                            {
                                mastCustomer.remaining_qty = 0;
                            }


                        }
                    }

                }
            }
            // The line quantities are saved first, so the recount query below filters on the
            // values just computed.
            vm.SaveChanges();
            // The recount overrides the per-line flags above. A header gets remaining_qty 1 when
            // any of its lines, including lines not on this sale, still has a positive remaining
            // quantity, and 0 otherwise.
            foreach (var po in SDC_ids)
            {
                var rec = vm.SDC_tran_main_tbl.FirstOrDefault(r => r.id == po);
                var rec2 = vm.SDC_tran_tbl.Where(r => r.remaining_qty > 0 && r.SDC_master_id == po).Count();
                if (rec2 > 0)
                {
                    if (rec != null)
                    {
                        rec.remaining_qty = 1;
                    }
                }
                else
                {
                    if (rec != null)
                    {
                        rec.remaining_qty = 0;
                    }
                }
            }

            curBarcode = 0;
            checkcur = false;
            SQC_ids = new List<long>();
            foreach (var item in wholesales)
            {
                if (item.SQC_tran_id != null)
                {
                    // This pass uses the same run tracking and flagging as the SDC pass, keyed on
                    // SQC master ids.
                    var mastCustomer = vm.SQC_tran_main_tbl.FirstOrDefault(r => r.id == item.SQC_master_id);
                    if (item.SQC_master_id != curBarcode)
                    {
                        SQC_ids.Add(Convert.ToInt64(item.SQC_master_id));
                        checkcur = false;
                        curBarcode = item.SQC_master_id;
                    }
                    // Quotations and orders count consumption only from saved wholesale rows of
                    // other sales. Delivery challans above use the combined sales report instead.
                    var isRemoved = vm.wholesales_tran_tbl.Where(r => r.SQC_tran_id == item.SQC_tran_id && r.wholesales_master_id != wholesales_main.id).Sum(r => r.Qty);

                    // Other lines on this form for the same SQC line are counted here, because
                    // rows of this sale are left out of the stored total above.
                    var balQty = wholesales.Where(r => r.SQC_tran_id == item.SQC_tran_id && r.id != item.id).Sum(r => r.Qty);

                    var barCode = vm.SQC_tran_tbl.FirstOrDefault(r => r.id == item.SQC_tran_id);
                    if (barCode != null)
                    {

                        if (isRemoved == null)
                            isRemoved = 0;
                        if (balQty == null)
                            balQty = 0;
                        // For example, an SQC Qty of 20, with 12 used by other sales and 5 on
                        // other lines here, leaves 3, and the header stays open.
                        barCode.remaining_qty = barCode.Qty - (isRemoved + balQty);
                        if (barCode.remaining_qty > 0)
                        {
                            if (mastCustomer != null)
                            {
                                mastCustomer.status = 0;
                                mastCustomer.remaining_qty = 1;
                                checkcur = true;
                            }
                        }
                        else
                        {
                            mastCustomer.status = 0;
                            if (!checkcur)
                            {
                                mastCustomer.remaining_qty = 0;
                            }
                        }

                    }

                }
            }
            // The SQC quantities are saved before the header recount for the same reason as the
            // SDC pass.
            vm.SaveChanges();
            foreach (var po in SQC_ids)
            {
                var rec = vm.SQC_tran_main_tbl.FirstOrDefault(r => r.id == po);
                var rec2 = vm.SQC_tran_tbl.Where(r => r.remaining_qty > 0 && r.SQC_master_id == po).Count();
                if (rec2 > 0)
                {
                    if (rec != null)
                    {
                        rec.remaining_qty = 1;
                    }
                }
                else
                {
                    if (rec != null)
                    {
                        rec.remaining_qty = 0;
                    }
                }
            }
            curBarcode = 0;
            checkcur = false;
            // This pass repeats the SQC logic for SO lines, using wholesales_tran_tbl totals from
            // other sales plus the other lines on this form.
            SO_ids = new List<long>();
            foreach (var item in wholesales)
            {
                if (item.SO_tran_id != null)
                {
                    var mastCustomer = vm.SO_tran_main_tbl.FirstOrDefault(r => r.id == item.SO_master_id);
                    if (item.SO_master_id != curBarcode)
                    {
                        SO_ids.Add(Convert.ToInt64(item.SO_master_id));
                        checkcur = false;
                        curBarcode = item.SO_master_id;
                    }
                    var isRemoved = vm.wholesales_tran_tbl.Where(r => r.SO_tran_id == item.SO_tran_id && r.wholesales_master_id != wholesales_main.id).Sum(r => r.Qty);

                    var balQty = wholesales.Where(r => r.SO_tran_id == item.SO_tran_id && r.id != item.id).Sum(r => r.Qty);

                    var barCode = vm.SO_tran_tbl.FirstOrDefault(r => r.id == item.SO_tran_id);
                    if (barCode != null)
                    {

                        if (isRemoved == null)
                            isRemoved = 0;
                        if (balQty == null)
                            balQty = 0;
                        barCode.remaining_qty = barCode.Qty - (isRemoved + balQty);
                        if (barCode.remaining_qty > 0)
                        {
                            if (mastCustomer != null)
                            {
                                mastCustomer.status = 0;
                                mastCustomer.remaining_qty = 1;
                                checkcur = true;
                            }
                        }

                        else
                        {

                            mastCustomer.status = 0;
                            if (!checkcur)
                            {
                                mastCustomer.remaining_qty = 0;
                            }

                        }

                    }

                }
            }
            // The SO quantities are saved so the recount below sees them.
            vm.SaveChanges();
            foreach (var po in SO_ids)
            {
                var rec = vm.SO_tran_main_tbl.FirstOrDefault(r => r.id == po);
                var rec2 = vm.SO_tran_tbl.Where(r => r.remaining_qty > 0 && r.SO_master_id == po).Count();
                if (rec2 > 0)
                {
                    if (rec != null)
                    {
                        rec.remaining_qty = 1;
                    }
                }
                else
                {
                    if (rec != null)
                    {
                        rec.remaining_qty = 0;
                    }
                }
            }

            // All stored lines of this sale are removed and re-added from wholesales, so edited
            // and deleted lines take effect by full replacement. The removal is saved before the
            // new rows are added.
            var list_wholesales_tran_tbl = vm.wholesales_tran_tbl.Where(r => r.wholesales_master_id == wholesales_main.id).ToList();
            if (list_wholesales_tran_tbl != null)
                vm.wholesales_tran_tbl.RemoveRange(list_wholesales_tran_tbl);
            vm.SaveChanges();

            foreach (var item in wholesales)
            {
                var vdata = new wholesales_tran_tbl();
                // After the properties are copied, item.Name holds the item id matched against
                // item_master_tbl. The copy gets that item's Uid, and its id is reset to 0 so it
                // is added as a new row.
                PropGetSet.CopyPropertyValues(item, vdata);
                var idname = item.Name;
                vdata.Uid = vm.item_master_tbl.FirstOrDefault(r => r.id == idname).Uid;
                vdata.id = 0;
                vdata.status = 1; ///0 saved rec, 1 - new rec
                vdata.wholesales_master_id = wholesales_main.id;
                vm.wholesales_tran_tbl.Add(vdata);
            }

            // Tax rows are likewise replaced. Rows from perticular_tran_list are stored with
            // status 1 and rows from perticular_tran_list1 with status 2, which tells the two
            // lists apart in the table.
            var list_wholesales_taxes_tran_tbl = vm.wholesales_taxes_tran_tbl.Where(r => r.wholesales_master_id == wholesales_main.id).ToList();
            if (list_wholesales_taxes_tran_tbl != null)
                vm.wholesales_taxes_tran_tbl.RemoveRange(list_wholesales_taxes_tran_tbl);

            foreach (var item in perticular_tran_list)
            {
                var vdata = new wholesales_taxes_tran_tbl();
                vdata.wholesales_master_id = wholesales_main.id;
                vdata.percent = item.percent;
                vdata.perticular = item.perticular;
                vdata.perticular_on = item.perticular_on;
                vdata.amount = item.amount;
                vdata.plusminus = item.plusminus;
                vdata.status = 1;
                vm.wholesales_taxes_tran_tbl.Add(vdata);
            }

            foreach (var item in perticular_tran_list1)
            {
                var vdata = new wholesales_taxes_tran_tbl();
                vdata.wholesales_master_id = wholesales_main.id;
                vdata.percent = item.percent;
                vdata.perticular = item.perticular;
                vdata.perticular_on = item.perticular_on;
                vdata.amount = item.amount;
                vdata.plusminus = item.plusminus;
                vdata.status = 2;
                vm.wholesales_taxes_tran_tbl.Add(vdata);
            }

            //wholesales_Additional_info_tbl
            var list_wholesales_Additional_info_tbl = vm.wholesales_Additional_info_tbl.Where(r => r.wholesales_master_id == wholesales_main.id).ToList();
            // The stored additional-info row is removed, and the form's object is added back under
            // this sale's id unless party_address is an empty string.
            if (list_wholesales_Additional_info_tbl != null)
                vm.wholesales_Additional_info_tbl.RemoveRange(list_wholesales_Additional_info_tbl);


            if (wholesales_additional_info == null)
            {
                wholesales_additional_info = new wholesales_Additional_info_tbl();
            }
            //this to chk empty
            if (wholesales_additional_info.party_address != "")
            {
                wholesales_additional_info.wholesales_master_id = wholesales_main.id;
                vm.wholesales_Additional_info_tbl.Add(wholesales_additional_info);
            }


            // Stock entries for this sale under code 7 are deleted before the lines repost them.
            // Code 7 is the same entity code used in the sales-report filter above.
            PropGetSet.DeleteStock(7, wholesales_main.id, vm);
            vm.SaveChanges();


            // createvalidlist gathers every ledger row so LedgerEntry posts them together.
            // itemslist joins "name - qty" per line with newlines, for example "Rice - 5\nOil -
            // 2", and is used as the customer posting's narration and in the SMS.
            var createvalidlist = new List<ledger_tran_tbl>();
            var itemslist = string.Empty;


            foreach (var item in wholesales)
            {
                var itemname = vm.item_master_tbl.FirstOrDefault(r => r.id == item.Name).Name;
                var itemqty = Convert.ToString(item.Qty);
                var itemspec = string.Format("{0} - {1}", itemname, itemqty);
                if (itemslist == "")
                {
                    itemslist = itemspec;
                }
                else
                {
                    itemslist = itemslist + '\n' + itemspec;
                }

                // Each line gets the sale id before its ledger rows are built. Lines linked to an
                // SDC line still get ledger rows but skip UpdateStock.
                item.wholesales_master_id = wholesales_main.id;
                PropGetSet.CreateLederList((long)SaleEntities.WholeSale, item, createvalidlist, wholesales_main.tr_no, wholesales_main.ref_no, wholesales_main.tr_date, itemspec);
                if (item.SDC_tran_id != null && item.SDC_tran_id != 0)
                    continue;

                PropGetSet.UpdateStock(7, "Whole Sale Credit ", wholesales_main.id, wholesales_main, item, item.Name, item.stock_tran_id, 2, item.Wolesale_Credit_Sale_Rate, vm);
            }

            foreach (var item in perticular_tran_list)
            {
                // A "+" charge row is posted to account 24 with false, and any other row is posted
                // to account 23 with true.
                if (item.plusminus == "+")
                {
                    createvalidlist.Add(PropGetSet.InsertLedgerList((long)SaleEntities.WholeSale, 24, item.amount, wholesales_main.tr_no, wholesales_main.ref_no, wholesales_main.tr_date, null, wholesales_main.id, false, "", 1));
                }
                else
                {
                    createvalidlist.Add(PropGetSet.InsertLedgerList((long)SaleEntities.WholeSale, 23, item.amount, wholesales_main.tr_no, wholesales_main.ref_no, wholesales_main.tr_date, null, wholesales_main.id, true, "", 1));
                }
            }

            // perticular_tran_list1 rows are posted only when GST is not included. Each one goes
            // to the ac_master_tbl account whose trimmed Name equals the row's trimmed perticular.
            if (chkIncGST.IsChecked == false)
            {
                foreach (var item in perticular_tran_list1)
                {
                    var upd = vm.ac_master_tbl.FirstOrDefault(r => r.Name.Trim() == item.perticular.Trim());
                    if (item.plusminus == "+")
                    {
                        createvalidlist.Add(PropGetSet.InsertLedgerList((long)SaleEntities.WholeSale, upd.id, item.amount, wholesales_main.tr_no, wholesales_main.ref_no, wholesales_main.tr_date, null, wholesales_main.id, false, "", 1));
                    }
                    else
                    {
                        createvalidlist.Add(PropGetSet.InsertLedgerList((long)SaleEntities.WholeSale, upd.id, item.amount, wholesales_main.tr_no, wholesales_main.ref_no, wholesales_main.tr_date, null, wholesales_main.id, true, "", 1));
                    }
                }

            }

            decimal? Penalitycharge = 0;

            // A charge applies only to an unpaid invoice whose due date has passed; a null
            // due_date makes the comparison false, so no charge. For example, a gross of 10000,
            // cash 2000 and rate 2 give 8000 * 2 / 100 = 160 per day. Being 10.6 days late rounds
            // to 11, and the first day is not charged, so the charge is 160 * 10 = 1600.
            if (!wholesales_main.isPaid.HasValue || wholesales_main.isPaid == false)
            {

                if (wholesales_main.due_date < DateTime.Now)
                {
                    var checkRate = vm.interest_rate_tbl.FirstOrDefault(r => r.name == "wholesale");
                    if (checkRate != null)
                    {
                        var rateeach = DateTime.Now - wholesales_main.due_date;
                        var names = rateeach.Value;
                        var diffInDays = Convert.ToInt64(names.TotalDays);

                        var balnceamt = wholesales_main.gross_amount - wholesales_main.cash_paid;

                        var calamt = balnceamt * checkRate.rate;

                        var baseper = Convert.ToDecimal(ss);
                        var perday = calamt / baseper;

                        var dayNo = Convert.ToDecimal(Math.Max(diffInDays - 1, 0));

                        Penalitycharge = perday * dayNo;
                    }
                    // An overdue invoice is marked unpaid even when no "wholesale" rate row
                    // exists, in which case the charge stays 0.
                    wholesales_main.isPaid = false;
                }

            }
            // The customer posting carries the gross amount, the item list and any overdue charge.
            createvalidlist.Add(PropGetSet.InsertLedgerList((long)SaleEntities.WholeSale, wholesales_main.account_id, wholesales_main.gross_amount, wholesales_main.tr_no, wholesales_main.ref_no, wholesales_main.tr_date, null, wholesales_main.id, true, itemslist, 1, "", Penalitycharge));

            // Cash paid is posted twice: to account 3 with true, and back against the customer
            // with false.
            if (wholesales_main.cash_paid != 0)
            {
                createvalidlist.Add(PropGetSet.InsertLedgerList((long)SaleEntities.WholeSale, 3, wholesales_main.cash_paid, wholesales_main.tr_no, wholesales_main.ref_no, wholesales_main.tr_date, null, wholesales_main.id, true));
                createvalidlist.Add(PropGetSet.InsertLedgerList((long)SaleEntities.WholeSale, wholesales_main.account_id, wholesales_main.cash_paid, wholesales_main.tr_no, wholesales_main.ref_no, wholesales_main.tr_date, null, wholesales_main.id, false));
            }

            // Posted only when "Manual" is ticked and GST is not included, as calculate() adds it then.
            if (txt_round_off.Text != "" && chk_manual.IsChecked == true && chkIncGST.IsChecked == false)
            {
                // A positive round-off is posted to account 22 with false. A negative one is
                // turned positive and posted with true, and zero takes the else branch and posts
                // 0.
                if (wholesales_main.round_off > 0)
                {
                    createvalidlist.Add(PropGetSet.InsertLedgerList((long)SaleEntities.WholeSale, 22, wholesales_main.round_off, wholesales_main.tr_no, wholesales_main.ref_no, wholesales_main.tr_date, null, wholesales_main.id, false));
                }
                else
                {
                    createvalidlist.Add(PropGetSet.InsertLedgerList((long)SaleEntities.WholeSale, 22, wholesales_main.round_off * reciprocal, wholesales_main.tr_no, wholesales_main.ref_no, wholesales_main.tr_date, null, wholesales_main.id, true));
                }
            }


            // The collected list is posted for this sale's id, and then stock entries under code 7
            // that are no longer used are cleared before the final save.
            PropGetSet.LedgerEntry((long)SaleEntities.WholeSale, createvalidlist, wholesales_main.id);

            PropGetSet.DeleteUnusedStock(7, wholesales_main.id, vm);

            vm.SaveChanges();


            string st;

            // The gross amount in words is kept in st for the printed invoice.
            st = NumberToWord.WordConvert(Convert.ToDecimal(wholesales_main.gross_amount));

            // The selected account item supplies the customer name and mobile number for the SMS
            // and the background work.
            var cust = cmb_account.SelectedItem as vw_ac_account_master;
            vw_SMS_model.sendsales(wholesales_main.gross_amount, itemslist, cust.Name, cust.Mobile);

            Param db = new Param();
            db.sales = wholesales_main;
            db.cust = cust;

            MessageBox.Show("Transaction Saved Successfully");

            // The account number selection is taken before the reset calls below.
            var AccNum = cmb_account_no.SelectedValue as vw_ac_account_master;

            deleteUnsavedTran();
            ReloadAllCmbForStock();
            loadAccountandGodown();
            clearStockpage();
            clearMasterPage();
            txt_ref_no.Focus();

            chk_manual.IsChecked = false;

            txt_round_off.Text = "";
            txtid.Text = "";
            // txtStock is cleared only when rateboxnumber is not 0.
            if (rateboxnumber != 0)
            {
                txtStock[rateboxnumber].Text = "";
            }
            wholesales_additional_info = new wholesales_Additional_info_tbl();

            if (AccNum != null)
            {
                var accNum = Convert.ToInt64(AccNum.id);
                balnace(accNum);
            }
            // The printed report gets the current lblBalance text and the amount in words, and the
            // label is cleared after printing.
            PrintInvoiceSetting.PrintReport(Convert.ToString(wholesales_main.id), "wsaleOrder", true, lblBalance.Content.ToString(), st);
            lblBalance.Content = "";

            // db, holding the saved sale and customer, goes to worker as the last step, after the
            // form is reset and the invoice printed.
            worker.RunWorkerAsync(db);
        }
    }
}
