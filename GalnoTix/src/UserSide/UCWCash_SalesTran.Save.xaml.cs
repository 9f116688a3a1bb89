/*
 * Saves a wholesale cash sale from the form in one click handler. It validates the form and writes
 * or updates the header row, advancing the running numbers for new or retyped sales. It then
 * recomputes the remaining quantities on linked SDC, SQC and SO lines and their masters, and
 * replaces this sale's detail, tax and additional-info rows. Next it rebuilds stock and ledger
 * postings, sends an SMS, resets the form, prints and starts the background worker. Everything
 * goes through the shared vm context, and the header is saved first because every later step keys
 * rows by its generated id.
 */
using GalnoTix.model;
using GalnoTix.model_cs;
using Syncfusion.UI.Xaml.Grid;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace GalnoTix.UserSide
{
    public partial class UCWCash_SalesTran : UserControl
    {

        #region save

        /// <summary>
        /// Runs every step in a fixed order, and each block of changes is committed with
        /// vm.SaveChanges before the next block queries the database.
        /// </summary>
        private void btn_save_Click(object sender, RoutedEventArgs e)
        {
            // This fresh instance is replaced by the stored row when txtid holds the id of a sale
            // loaded for editing.
            wcash_sales_tran_main_tbl wcash_sales_main = new wcash_sales_tran_main_tbl();
            #region Validation
            // Every failed check appends its own line to str, so a single message box lists all
            // problems at once.
            bool validate = true;
            long? selectedTran_main_Type = 0;
            string str = string.Empty;
            if (string.IsNullOrEmpty(txt_tr_no.Text))
            {
                str = "Please Enter Valid Transaction No" + "\n";
                validate = false;
            }
            if (cmb_account.SelectedIndex == -1)
            {
                str += "Please Enter Valid Account " + "\n";
                validate = false;
            }
            // Saving is allowed when either the grid or the line list has lines.
            if (vw_wcash_sales.Count == 0 && wcash_sales.Count == 0)
            {
                str += "Please Enter Valid Transactions " + "\n";
                validate = false;
            }
            // Returns before anything is added to vm, so a rejected form writes nothing.
            if (!validate)
            {
                MessageBox.Show(str);
                return;
            }
            #endregion
            // The amount text boxes are read only after calculate() has run.
            calculate();

            #region Store Date To Master Table


            // A godown name typed but not in the list is added as a new master row. godown_id
            // is set to its id once it has been saved.
            godown_master_tbl gm = null;
            if (cmb_godown.SelectedIndex == -1)
            {
                gm = new godown_master_tbl();
                gm.name = cmb_godown.Text;
                vm.godown_master_tbl.Add(gm);
            }
            // An empty txtid means a new sale. The old main_type is captured here, before the form
            // values overwrite it, for the renumbering test below. Non-numeric text in txtid makes
            // Convert.ToInt64 throw.
            if (txtid.Text != "")
            {

                var tempid = new { wcash_sales_old_id = Convert.ToInt64(txtid.Text) };
                wcash_sales_main = vm.wcash_sales_tran_main_tbl.FirstOrDefault(r => r.id == tempid.wcash_sales_old_id);
                selectedTran_main_Type = wcash_sales_main?.main_type;

            }
            // An id with no matching row falls back to a new header, which is then treated like a
            // new sale.
            if (wcash_sales_main == null)
            {
                wcash_sales_main = new wcash_sales_tran_main_tbl();
            }

            wcash_sales_main.tr_no = txt_tr_no.Text;
            // A blank reference number falls back to the transaction number, so tr_no "15" also
            // gives ref_no "15" for the digits check below.
            if (string.IsNullOrWhiteSpace(txt_ref_no.Text))
            {
                wcash_sales_main.ref_no = txt_tr_no.Text;
            }
            else
            {
                wcash_sales_main.ref_no = txt_ref_no.Text;
            }
            // Each date is written only when its box has text, so a blank box leaves an edited
            // row's stored date as it was. Unparseable text makes Convert.ToDateTime throw.
            if (!string.IsNullOrWhiteSpace(txt_tran_date.Text))
            {
                wcash_sales_main.tr_date = Convert.ToDateTime(txt_tran_date.Text);
            }
            wcash_sales_main.order_no = txt_order_no.Text;
            if (!string.IsNullOrWhiteSpace(txt_order_date.Text))
            {
                wcash_sales_main.order_date = Convert.ToDateTime(txt_order_date.Text);
            }
            wcash_sales_main.dc_no = txt_dc_no.Text;
            if (!string.IsNullOrWhiteSpace(txt_dc_date.Text))
            {
                wcash_sales_main.dc_date = Convert.ToDateTime(txt_dc_date.Text);
            }
            wcash_sales_main.quatation_no = txt_quatation_no.Text;
            if (!string.IsNullOrWhiteSpace(txt_quatation_date.Text))
            {
                wcash_sales_main.quatation_date = Convert.ToDateTime(txt_quatation_date.Text);
            }
            wcash_sales_main.account_id = Convert.ToInt64(cmb_account.SelectedValue);

            // With a typed godown there is no selection, and a null SelectedValue converts to 0.
            // The id is set correctly after the first SaveChanges.
            wcash_sales_main.godown_id = Convert.ToInt64(cmb_godown.SelectedValue);
            // Empty amount boxes are set to "0" in the form itself, so the conversion never sees
            // an empty string. Other non-numeric text still throws.
            if (string.IsNullOrEmpty(txt_total_amount.Text.Trim()))
            {
                txt_total_amount.Text = "0";
            }
            wcash_sales_main.total_amount = Convert.ToDecimal(txt_total_amount.Text);
            if (string.IsNullOrEmpty(txt_net_amount.Text.Trim()))
            {
                txt_net_amount.Text = "0";
            }
            wcash_sales_main.net_amount = Convert.ToDecimal(txt_net_amount.Text);
            wcash_sales_main.is_manual = chk_manual.IsChecked;
            if (string.IsNullOrEmpty(txt_round_off.Text.Trim()))
            {
                txt_round_off.Text = "0";
            }
            // Non-numeric text is stored as 0, as calculate leaves it out of the gross amount.
            decimal round_off;
            decimal.TryParse(txt_round_off.Text, out round_off);
            wcash_sales_main.round_off = round_off;
            if (string.IsNullOrEmpty(txt_gross_amount.Text.Trim()))
            {
                txt_gross_amount.Text = "0";
            }
            wcash_sales_main.gross_amount = Convert.ToDecimal(txt_gross_amount.Text);
            if (string.IsNullOrEmpty(txt_cash_paid.Text.Trim()))
            {
                txt_cash_paid.Text = "0";
            }
            wcash_sales_main.cash_paid = Convert.ToDecimal(txt_cash_paid.Text);
            if (!string.IsNullOrWhiteSpace(txt_due_date.Text))
            {
                wcash_sales_main.due_date = Convert.ToDateTime(txt_due_date.Text);
            }
            // The salesman is written only when one is picked, so an edited sale keeps its stored
            // salesman otherwise.
            if (cmbSalesman.SelectedIndex != -1)
            {
                wcash_sales_main.salesman = Convert.ToInt64(cmbSalesman.SelectedValue);
            }
            wcash_sales_main.main_type = Convert.ToInt64(cmbMainType.SelectedValue);
            wcash_sales_main.incGST = (chkIncGST.IsChecked == true) ? 1 : 0;


            // This stays 0 without a selection, and it is the value compared with the previous
            // type in the test below.
            long main_type_id = 0;
            if (cmbMainType.SelectedIndex != -1)
            {
                main_type_id = Convert.ToInt64(cmbMainType.SelectedValue);
            }



            // The running numbers advance both for a new sale (no id) and when an existing sale's
            // main type was changed, so a changed type takes the new type's numbering. Only a new
            // sale adds a header row; an edited one keeps its row and its lines' master id.
            if (txtid.Text == "" || selectedTran_main_Type != main_type_id)
            {

                if (wcash_sales_main.id == 0) vm.wcash_sales_tran_main_tbl.Add(wcash_sales_main);
                // Expects a transaction_number_tbl row with status 1 to exist. Without one,
                // FirstOrDefault returns null and the increment throws.
                vm.transaction_number_tbl.FirstOrDefault(r => r.status == 1).wcash_sales_tran_no += 1;

                if (cmbMainType.SelectedIndex != -1)
                {
                    // Advances the billing counter of the configuration row whose id equals the
                    // selected main type.
                    vm.cs_billing_configration_tbl.FirstOrDefault(r => r.id == main_type_id).current_billing += 1;
                }

                if (!string.IsNullOrEmpty(wcash_sales_main.ref_no) && wcash_sales_main.ref_no.Any(c => char.IsDigit(c)))
                {
                    long type_id = Convert.ToInt64(cmbMainType.SelectedValue);
                    // Only the digits of ref_no are kept, so "WC-0042" gives 42. A ref_no with no
                    // digits is skipped, as an empty string cannot be parsed.
                    PropGetSet.CheckInsertMax("wcash", Convert.ToInt64(new string(wcash_sales_main.ref_no.Where(c => char.IsDigit(c)).ToArray())), type_id);
                }

            }

            #endregion

            vm.UndoUpdates(vm);
            // Commits the header and any new godown. For a new sale this gives
            // wcash_sales_main.id, which every later block depends on.
            vm.SaveChanges();
            // gm is set only when a godown name was typed, and its id exists only after the save
            // above, hence the second save.
            if (gm != null)
            {
                wcash_sales_main.godown_id = gm.id;
                vm.SaveChanges();
            }


            #region Update SDC Qty


            // tmp_id holds the last master id seen, so SDC_ids gains an entry each time
            // consecutive lines switch master. is_true records whether a line of the current
            // master still had quantity left, so a later used-up line does not reset that master
            // to 0.
            long? tmp_id = 0;
            bool is_true = false;
            SDC_ids = new List<long>();
            foreach (var item in wcash_sales)
            {
                if (item.SDC_tran_id != null)
                {
                    var po_id = vm.SDC_tran_main_tbl.FirstOrDefault(r => r.id == item.SDC_master_id);
                    if (item.SDC_master_id != tmp_id)
                    {
                        SDC_ids.Add(Convert.ToInt64(item.SDC_master_id));
                        is_true = false;
                        tmp_id = item.SDC_master_id;
                    }

                    // Counts quantity already taken from this challan line by other sales report
                    // rows, leaving out this row's own id and rows whose entity is "6". The
                    // current sale's quantity is added separately from the in-memory list.
                    var inwards = vm.vw_sales_report.Where(r => r.SDC_tran_id == item.SDC_tran_id && r.id != item.id && r.entity != "6").Sum(r => r.Qty);
                    var sales = wcash_sales.Where(r => r.SDC_tran_id == item.SDC_tran_id).Sum(r => r.Qty);
                    var po_order_no = vm.SDC_tran_tbl.FirstOrDefault(r => r.id == item.SDC_tran_id);
                    if (po_order_no != null)
                    {
                        // A database Sum over no matching rows can come back null, so both totals
                        // fall back to 0 before the subtraction.
                        if (inwards == null)
                        {
                            inwards = 0;
                        }
                        if (sales == null)
                        {
                            sales = 0;
                        }
                        // For example, with Qty 10, inwards 3 and sales 4 the line keeps 3.
                        // Because that is above 0, its master gets remaining_qty 1.
                        po_order_no.remaining_qty = po_order_no.Qty - (inwards + sales);
                        if (po_order_no.remaining_qty > 0)
                        {
                            if (po_id != null)
                            {
                                po_id.status = 0;
                                po_id.remaining_qty = 1;
                                is_true = true;
                            }
                        }
                        else
                        {
                            po_id.status = 0;
                            if (is_true == false)
                            {
                                po_id.remaining_qty = 0;
                            }
                        }
                    }
                }
            }
            // The line quantities must be saved before the loop below counts them in the database.
            vm.SaveChanges();

            // Recomputes each touched master from all its lines in the database, including lines
            // this sale did not use. The flag is 1 if any line still has quantity left and 0
            // otherwise, overriding what the first loop set.
            foreach (var item in SDC_ids)
            {
                var q = vm.SDC_tran_main_tbl.FirstOrDefault(r => r.id == item);
                if (vm.SDC_tran_tbl.Count(r => r.remaining_qty > 0 && r.SDC_master_id == item) > 0)
                {
                    if (q != null)
                    {
                        q.remaining_qty = 1;
                    }
                }
                else
                {
                    if (q != null)
                    {
                        q.remaining_qty = 0;
                    }
                }
            }
            #endregion


            #region Update SQC Qty


            // The SQC pass reuses the same tracking variables, so they are reset before it starts.
            tmp_id = 0;
            is_true = false;
            SQC_ids = new List<long>();
            foreach (var item in wcash_sales)
            {
                if (item.SQC_tran_id != null)
                {
                    var po_id = vm.SQC_tran_main_tbl.FirstOrDefault(r => r.id == item.SQC_master_id);
                    if (item.SQC_master_id != tmp_id)
                    {
                        SQC_ids.Add(Convert.ToInt64(item.SQC_master_id));
                        is_true = false;
                        tmp_id = item.SQC_master_id;
                    }

                    // Unlike the challan pass, prior use here comes from saved wholesale cash sale
                    // rows only, leaving out this sale's own rows.
                    var inwards = vm.wcash_sales_tran_tbl.Where(r => r.SQC_tran_id == item.SQC_tran_id && r.wcash_sales_master_id != wcash_sales_main.id).Sum(r => r.Qty);
                    // Adds the quantity on this sale's in-memory lines for the same SQC line,
                    // which replaces the saved rows excluded above.
                    var sales = wcash_sales.Where(r => r.SQC_tran_id == item.SQC_tran_id).Sum(r => r.Qty);
                    var po_order_no = vm.SQC_tran_tbl.FirstOrDefault(r => r.id == item.SQC_tran_id);
                    if (po_order_no != null)
                    {
                        if (inwards == null)
                        {
                            inwards = 0;
                        }
                        if (sales == null)
                        {
                            sales = 0;
                        }
                        po_order_no.remaining_qty = po_order_no.Qty - (inwards + sales);
                        if (po_order_no.remaining_qty > 0)
                        {
                            if (po_id != null)
                            {
                                po_id.status = 0;
                                po_id.remaining_qty = 1;
                                is_true = true;
                            }
                        }
                        else
                        {
                            po_id.status = 0;
                            if (is_true == false)
                            {
                                po_id.remaining_qty = 0;
                            }

                        }
                    }
                }
            }
            vm.SaveChanges();

            foreach (var item in SQC_ids)
            {
                var q = vm.SQC_tran_main_tbl.FirstOrDefault(r => r.id == item);
                if (vm.SQC_tran_tbl.Count(r => r.remaining_qty > 0 && r.SQC_master_id == item) > 0)
                {
                    if (q != null)
                    {
                        q.remaining_qty = 1;
                    }
                }
                else
                {
                    if (q != null)
                    {
                        q.remaining_qty = 0;
                    }
                }
            }
            #endregion
            #region OrderUpdate
            // The SO pass follows the SQC pattern: prior use comes only from other saved wholesale
            // cash sales, plus this sale's in-memory lines.
            tmp_id = 0;
            is_true = false;
            SO_ids = new List<long>();

            foreach (var item in wcash_sales)
            {
                if (item.SO_tran_id != null)
                {

                    var po_id = vm.SO_tran_main_tbl.FirstOrDefault(r => r.id == item.SO_master_id);
                    if (item.SO_master_id != tmp_id)
                    {
                        SO_ids.Add(Convert.ToInt64(item.SO_master_id));
                        is_true = false;
                        tmp_id = item.SO_master_id;
                    }

                    var inwards = vm.wcash_sales_tran_tbl.Where(r => r.SO_tran_id == item.SO_tran_id && r.wcash_sales_master_id != wcash_sales_main.id).Sum(r => r.Qty);
                    var sales = wcash_sales.Where(r => r.SO_tran_id == item.SO_tran_id).Sum(r => r.Qty);
                    var po_order_no = vm.SO_tran_tbl.FirstOrDefault(r => r.id == item.SO_tran_id);
                    if (po_order_no != null)
                    {
                        if (inwards == null)
                        {
                            inwards = 0;
                        }
                        if (sales == null)
                        {
                            sales = 0;
                        }
                        po_order_no.remaining_qty = po_order_no.Qty - (inwards + sales);
                        if (po_order_no.remaining_qty > 0)
                        {
                            if (po_id != null)
                            {
                                po_id.status = 0;
                                po_id.remaining_qty = 1;
                                is_true = true;
                            }
                        }
                        else
                        {
                            po_id.status = 0;
                            if (is_true == false)
                            {
                                po_id.remaining_qty = 0;
                            }

                        }
                    }
                }
            }
            vm.SaveChanges();

            foreach (var item in SO_ids)
            {
                var q = vm.SO_tran_main_tbl.FirstOrDefault(r => r.id == item);
                if (vm.SO_tran_tbl.Count(r => r.remaining_qty > 0 && r.SO_master_id == item) > 0)
                {
                    if (q != null)
                    {
                        q.remaining_qty = 1;
                    }
                }
                else
                {
                    if (q != null)
                    {
                        q.remaining_qty = 0;
                    }
                }
            }
            #endregion

            #region Store Data To Details Table

            // Detail rows are replaced rather than updated. All saved rows for this header are
            // removed and committed, then every line in wcash_sales is inserted again.
            var wsd = vm.wcash_sales_tran_tbl.Where(r => r.wcash_sales_master_id == wcash_sales_main.id);
            if (wsd != null)
            {
                vm.wcash_sales_tran_tbl.RemoveRange(wsd);
            }
            vm.SaveChanges();

            foreach (var item in wcash_sales)
            {
                var id_n_name = new { idname = item.Name };
                var temp_wsd = new wcash_sales_tran_tbl();
                PropGetSet.CopyPropertyValues(item, temp_wsd);
                // item.Name holds an item id, and the Uid is copied from that item master row. A
                // Name with no matching item makes this line throw.
                temp_wsd.Uid = vm.item_master_tbl.FirstOrDefault(r => r.id == id_n_name.idname).Uid;
                // The id copied from the line is cleared so each row is inserted as new. The
                // master id is set to the header saved above.
                temp_wsd.id = 0;
                temp_wsd.status = 1;
                temp_wsd.wcash_sales_master_id = wcash_sales_main.id;
                vm.wcash_sales_tran_tbl.Add(temp_wsd);
            }

            #endregion

            #region PertTrans

            // Tax rows are replaced the same way. Rows from perticular_tran_list are stored with
            // status 1 and rows from perticular_tran_list1 with status 2, which is how the two
            // lists are told apart in one table.
            var wpt = vm.wcash_sales_taxes_tran_tbl.Where(r => r.wcash_sales_master_id == wcash_sales_main.id);
            if (wpt != null)
            {
                vm.wcash_sales_taxes_tran_tbl.RemoveRange(wpt);
            }
            foreach (var item in perticular_tran_list)
            {
                wcash_sales_taxes_tran_tbl wpt1 = new wcash_sales_taxes_tran_tbl();
                wpt1.wcash_sales_master_id = wcash_sales_main.id;
                wpt1.percent = item.percent;
                wpt1.perticular = item.perticular;
                wpt1.perticular_on = item.perticular_on;
                wpt1.amount = item.amount;
                wpt1.plusminus = item.plusminus;
                wpt1.status = 1;
                vm.wcash_sales_taxes_tran_tbl.Add(wpt1);

            }


            foreach (var item in perticular_tran_list1)
            {
                wcash_sales_taxes_tran_tbl wpt1 = new wcash_sales_taxes_tran_tbl();
                wpt1.wcash_sales_master_id = wcash_sales_main.id;
                wpt1.percent = item.percent;
                wpt1.perticular = item.perticular;
                wpt1.perticular_on = item.perticular_on;
                wpt1.amount = item.amount;
                wpt1.plusminus = item.plusminus;
                wpt1.status = 2;
                vm.wcash_sales_taxes_tran_tbl.Add(wpt1);

            }
            #endregion

            #region Additional Info


            // An address of "" means no additional info, and no row is written. The same object is
            // added as the row itself and is replaced by a new instance after the save.
            var wadd = vm.wcash_sales_Additional_info_tbl.Where(r => r.wcash_sales_master_id == wcash_sales_main.id);
            if (wadd != null)
            {
                vm.wcash_sales_Additional_info_tbl.RemoveRange(wadd);
            }
            if (wcash_sales_additional_info.party_address != "")
            {
                wcash_sales_additional_info.wcash_sales_master_id = wcash_sales_main.id;
                vm.wcash_sales_Additional_info_tbl.Add(wcash_sales_additional_info);
            }
            #endregion

            // Entity code 6 is the same code later passed to UpdateStock and DeleteUnusedStock for
            // this header id.
            PropGetSet.DeleteStock(6, wcash_sales_main.id, vm);
            vm.SaveChanges();


            #region Stock Ledger
            // All postings for this sale are collected here and written in one LedgerEntry call
            // after the round-off block.
            var ledger_list = new List<ledger_tran_tbl>();
            string Perticular = string.Empty;
            foreach (var item in wcash_sales)
            {
                // Builds the narration one line per item as "name - qty", for example "ItemA -
                // 5\nItemB - 2". It goes on the party posting and into the SMS. A missing item row
                // makes this throw.
                string StrPerticular = vm.item_master_tbl.FirstOrDefault(r => r.id == item.Name).Name + " - " + Convert.ToString(item.Qty); ;
                if (Perticular == "")
                {
                    Perticular = StrPerticular;
                }
                else
                {
                    Perticular = Perticular + "\n" + StrPerticular;
                }
                // The saved header id is set on the in-memory line before it is passed to the
                // ledger and stock helpers.
                item.wcash_sales_master_id = wcash_sales_main.id;
                PropGetSet.CreateLederList((long)SaleEntities.WCashSale, item, ledger_list, wcash_sales_main.tr_no, wcash_sales_main.ref_no, wcash_sales_main.tr_date, StrPerticular);


                PropGetSet.UpdateStock(6, "Whole Sale Cash ", wcash_sales_main.id, wcash_sales_main, item, item.Name, item.stock_tran_id, 2, item.Wolesale_Cash_Sale_Rate, vm);


            }
            #endregion

            #region Pert Ledger
            // Each entry of perticular_tran_list posts its amount to fixed account 24 with flag
            // false when plusminus is "+", and to account 23 with flag true for any other sign.
            foreach (var item in perticular_tran_list)
            {
                if (item.plusminus == "+")
                {
                    ledger_list.Add(PropGetSet.InsertLedgerList((long)SaleEntities.WCashSale, 24, item.amount, wcash_sales_main.tr_no, wcash_sales_main.ref_no, wcash_sales_main.tr_date, null, wcash_sales_main.id, false));
                }
                else
                {
                    ledger_list.Add(PropGetSet.InsertLedgerList((long)SaleEntities.WCashSale, 23, item.amount, wcash_sales_main.tr_no, wcash_sales_main.ref_no, wcash_sales_main.tr_date, null, wcash_sales_main.id, true));
                }

            }
            #endregion

            #region Pert Ledger1
            // The second tax list is posted only when GST is not included. Each entry's account is
            // found by its trimmed name, and a name with no account makes Qry.id throw.
            if (chkIncGST.IsChecked == false)
            {
                foreach (var item in perticular_tran_list1)
                {
                    var Qry = vm.ac_master_tbl.FirstOrDefault(r => r.Name.Trim() == item.perticular.Trim());
                    if (item.plusminus == "+")
                    {
                        ledger_list.Add(PropGetSet.InsertLedgerList((long)SaleEntities.WCashSale, Qry.id, item.amount, wcash_sales_main.tr_no, wcash_sales_main.ref_no, wcash_sales_main.tr_date, null, wcash_sales_main.id, false));
                    }
                    else
                    {
                        ledger_list.Add(PropGetSet.InsertLedgerList((long)SaleEntities.WCashSale, Qry.id, item.amount, wcash_sales_main.tr_no, wcash_sales_main.ref_no, wcash_sales_main.tr_date, null, wcash_sales_main.id, true));
                    }
                }
            }
            #endregion

            #region Party Ledger

            // The party account receives the gross amount with the true flag, along with the item
            // narration built above.
            ledger_list.Add(PropGetSet.InsertLedgerList((long)SaleEntities.WCashSale, wcash_sales_main.account_id, wcash_sales_main.gross_amount, wcash_sales_main.tr_no, wcash_sales_main.ref_no, wcash_sales_main.tr_date, null, wcash_sales_main.id, true, Perticular));

            // A non-zero cash payment adds a matching pair of postings for the same amount:
            // account 3 with flag true and the party account with flag false. A zero payment adds
            // neither.
            if (wcash_sales_main.cash_paid != 0)
            {
                ledger_list.Add(PropGetSet.InsertLedgerList((long)SaleEntities.WCashSale, 3, wcash_sales_main.cash_paid, wcash_sales_main.tr_no, wcash_sales_main.ref_no, wcash_sales_main.tr_date, null, wcash_sales_main.id, true));
                ledger_list.Add(PropGetSet.InsertLedgerList((long)SaleEntities.WCashSale, wcash_sales_main.account_id, wcash_sales_main.cash_paid, wcash_sales_main.tr_no, wcash_sales_main.ref_no, wcash_sales_main.tr_date, null, wcash_sales_main.id, false));
            }

            #endregion

            #region Round Ledger 

            // Round off always goes to account 22 as a positive amount, and the sign picks the
            // flag. For example, -0.40 is posted as 0.40 with the true flag, and +0.40 is posted
            // without it.
            // Posted only when "Manual" is ticked and GST is not included, as calculate() adds it then.
            if (txt_round_off.Text != "" && chk_manual.IsChecked == true && chkIncGST.IsChecked == false)
            {
                // A round off of exactly 0 takes the else branch, which posts 0 with the true
                // flag.
                if (wcash_sales_main.round_off > 0)
                {
                    ledger_list.Add(PropGetSet.InsertLedgerList((long)SaleEntities.WCashSale, 22, wcash_sales_main.round_off, wcash_sales_main.tr_no, wcash_sales_main.ref_no, wcash_sales_main.tr_date, null, wcash_sales_main.id, false));

                }
                else
                {
                    ledger_list.Add(PropGetSet.InsertLedgerList((long)SaleEntities.WCashSale, 22, wcash_sales_main.round_off * -1, wcash_sales_main.tr_no, wcash_sales_main.ref_no, wcash_sales_main.tr_date, null, wcash_sales_main.id, true));

                }
            }
            #endregion

            // Runs only after every posting has been added to ledger_list.
            PropGetSet.LedgerEntry((long)SaleEntities.WCashSale, ledger_list, wcash_sales_main.id);

            // Called after UpdateStock has run for every line, with the same entity code and
            // header id as DeleteStock above.
            PropGetSet.DeleteUnusedStock(6, wcash_sales_main.id, vm);
            vm.SaveChanges();

            #region SMS
            // Both casts are dereferenced directly, so cmb_account's selected item must be a
            // vw_ac_account_master. Validation has already ensured there is a selection.
            vw_SMS_model.sendsales(wcash_sales_main.gross_amount, Perticular, (cmb_account.SelectedItem as vw_ac_account_master).Name, (cmb_account.SelectedItem as vw_ac_account_master).Mobile);

            #endregion

            // validate is true at this point because every failed check returned earlier, so this
            // block always runs after a save.
            if (validate)
            {
                // The amount in words and the print parameters come from the header object, which
                // stays intact when the form is cleared below.
                string amountStr = NumberToWord.WordConvert(Convert.ToDecimal(wcash_sales_main.gross_amount));
                vw_ac_account_master sp = cmb_account.SelectedItem as vw_ac_account_master;
                var para = new Param();
                para.sales = wcash_sales_main;
                para.cust = sp;
                MessageBox.Show("Transaction Saved Successfully");

                // The selected value is read before the combos are reloaded and cleared, so the
                // balance can still be refreshed for that account afterward.
                vw_ac_account_master sp1 = cmb_account_no.SelectedValue as vw_ac_account_master;
                deleteUnsavedTran();
                ReloadAllCmbForStock();
                loadAccountandGodown();
                clearStockpage();
                clearMasterPage();
                txt_ref_no.Focus();
                chk_manual.IsChecked = false;
                txt_round_off.Text = "";
                txtid.Text = "";
                // A rateboxnumber of 0 skips clearing, and any other value indexes into txtStock.
                if (rateboxnumber != 0)
                { txtStock[rateboxnumber].Text = ""; }
                // A new instance is created so the row just added to vm is not edited or re-added
                // by the next sale.
                wcash_sales_additional_info = new wcash_sales_Additional_info_tbl();
                if (sp1 != null)
                {
                    long id = Convert.ToInt64(sp1.id);
                    balnace(id);
                }

                // lblBalance is read after balnace may have run, then cleared. This reads whatever
                // the label holds, so it must contain content.
                PrintInvoiceSetting.PrintReport(Convert.ToString(wcash_sales_main.id), "wcashOrder", true, lblBalance.Content.ToString(), amountStr);
                lblBalance.Content = "";
                // para carries the saved header and customer to the worker. RunWorkerAsync throws
                // InvalidOperationException if the worker is still busy from an earlier save.
                worker.RunWorkerAsync(para);
            }
        }
        #endregion
    }
}
