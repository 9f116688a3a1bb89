/*
 * Saves a sale delivery challan from the form and then resets the screen. It checks the required
 * fields and runs calculate. It then builds or updates the main record and saves it, so that a new
 * challan and any new godown get their ids. Next it recomputes the open quantities of the linked
 * sales orders and replaces the challan's line, tax, additional-info and stock rows. Finally it
 * clears the form, prints the challan by its saved id and hands the record and customer to the
 * background worker.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Linq;
using GalnoTix.model;
using GalnoTix.model_cs;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCSDCTran.xaml
    /// </summary>
    public partial class UCSDCTran : UserControl
    {
        private void btn_save_Click(object sender, RoutedEventArgs e)
        {
            SDC_tran_main_tbl SDC_main = null;
            var validates = true;
            string err = string.Empty;
            // All checks run before returning, so every failed rule is listed together in one
            // message.
            if (string.IsNullOrEmpty(txt_tr_no.Text))
            {
                err = "Please Enter Valid Transaction No\n";
                validates = false;
            }
            if (cmb_account.SelectedIndex == -1)
            {
                err += "Please Enter Valid Account \n";
                validates = false;
            }
            // The check passes when either the grid view or the line collection has rows.
            if (vw_SDC.Count == 0 && SDC.Count == 0)
            {
                err += "Please Enter Valid Transactions \n";
                validates = false;
            }
            if (!validates)
            {
                MessageBox.Show(err);
                return;
            }
            // Runs before the totals are read, so the amount boxes hold current values when they
            // are copied below.
            calculate();
            // A godown typed but not in the list is added as a new master; the challan is linked to
            // it once the first save assigns its id.
            godown_master_tbl new_godown = null;
            if (cmb_godown.SelectedIndex == -1 && !string.IsNullOrWhiteSpace(cmb_godown.Text))
            {
                var godown_master_tbl = new godown_master_tbl();
                godown_master_tbl.name = cmb_godown.Text;
                vm.godown_master_tbl.Add(godown_master_tbl);
                new_godown = godown_master_tbl;
            }
            // An id in txtid means an existing challan is being edited. If no stored record has
            // that id, a new record is created instead.
            if (txtid.Text != "")
            {
                var SDC_old_id = Convert.ToInt64(txtid.Text);
                SDC_main = vm.SDC_tran_main_tbl.FirstOrDefault(r => r.id == SDC_old_id);
            }
            if (SDC_main == null)
            {
                SDC_main = new SDC_tran_main_tbl();
            }
            SDC_main.tr_no = txt_tr_no.Text;
            // An empty reference number falls back to the transaction number, so ref_no is never
            // blank for a saved challan.
            if (string.IsNullOrWhiteSpace(txt_ref_no.Text))
            {
                SDC_main.ref_no = txt_tr_no.Text;
            }
            else
            {
                SDC_main.ref_no = txt_ref_no.Text;
            }

            if (!string.IsNullOrWhiteSpace(txt_tran_date.Text))
            {
                SDC_main.tr_date = Convert.ToDateTime(txt_tran_date.Text);
            }
            SDC_main.order_no = txt_order_no.Text;
            if (!string.IsNullOrWhiteSpace(txt_order_date.Text))
            {
                SDC_main.order_date = Convert.ToDateTime(txt_order_date.Text);
            }
            SDC_main.dc_no = txt_dc_no.Text;
            if (!string.IsNullOrWhiteSpace(txt_dc_date.Text))
            {
                SDC_main.dc_date = Convert.ToDateTime(txt_dc_date.Text);
            }
            SDC_main.quatation_no = txt_quatation_no.Text;
            if (!string.IsNullOrWhiteSpace(txt_quatation_date.Text))
            {
                SDC_main.quatation_date = Convert.ToDateTime(txt_quatation_date.Text);
            }
            SDC_main.account_id = Convert.ToInt64(cmb_account.SelectedValue);
            // With no godown selected, SelectedValue is null and Convert.ToInt64(null) gives 0. A
            // newly typed godown gets its real id after the first save.
            SDC_main.godown_id = Convert.ToInt64(cmb_godown.SelectedValue);
            // An empty box is written back as "0" on screen as well as being stored. Non-numeric
            // text makes Convert.ToDecimal throw a FormatException.
            if (string.IsNullOrEmpty(txt_total_amount.Text.Trim()))
            {
                txt_total_amount.Text = "0";
            }
            SDC_main.total_amount = Convert.ToDecimal(txt_total_amount.Text);
            if (string.IsNullOrEmpty(txt_net_amount.Text.Trim()))
            {
                txt_net_amount.Text = "0";
            }
            SDC_main.net_amount = Convert.ToDecimal(txt_net_amount.Text);
            SDC_main.is_manual = chk_manual.IsChecked;
            if (string.IsNullOrEmpty(txt_round_off.Text.Trim()))
            {
                txt_round_off.Text = "0";
            }
            // Non-numeric text is stored as 0, as calculate leaves it out of the gross amount.
            decimal round_off;
            decimal.TryParse(txt_round_off.Text, out round_off);
            SDC_main.round_off = round_off;
            if (string.IsNullOrEmpty(txt_gross_amount.Text.Trim()))
            {
                txt_gross_amount.Text = "0";
            }
            SDC_main.gross_amount = Convert.ToDecimal(txt_gross_amount.Text);
            if (string.IsNullOrEmpty(txt_cash_paid.Text.Trim()))
            {
                txt_cash_paid.Text = "0";
            }
            SDC_main.cash_paid = Convert.ToDecimal(txt_cash_paid.Text);
            if (!string.IsNullOrWhiteSpace(txt_due_date.Text))
            {
                SDC_main.due_date = Convert.ToDateTime(txt_due_date.Text);
            }
            if (cmbSalesman.SelectedIndex != -1)
            {
                SDC_main.salesman = Convert.ToInt64(cmbSalesman.SelectedValue);
            }
            // The checkbox is three-state, so both null and unchecked store 0.
            SDC_main.incGST = chkIncGST.IsChecked == true ? 1 : 0;


            SDC_main.status = 1;
            // An id of 0 means the record has never been saved. Only then is the transaction
            // number counter advanced and the reference number passed to CheckInsertMax.
            if (SDC_main.id == 0)
            {
                vm.SDC_tran_main_tbl.Add(SDC_main);
                var master_tbl = vm.transaction_number_tbl.FirstOrDefault(r => r.status == 1);
                master_tbl.SDC_tran_no = master_tbl.SDC_tran_no + 1;
                // For example, a reference of "DC-0042" keeps only its digits, "0042", and passes
                // 42.
                if (!string.IsNullOrEmpty(SDC_main.ref_no) && SDC_main.ref_no.Any(char.IsDigit))
                {
                    // Taking only the digits means a reference with no digits gives an empty
                    // string, which Convert.ToInt64 rejects, so such a reference is skipped.
                    PropGetSet.CheckInsertMax("sdc", Convert.ToInt64(new string(SDC_main.ref_no.Where(char.IsDigit).ToArray())), 0);
                }
            }
            vm.UndoUpdates(vm);
            // This first save assigns the ids of a new challan and a new godown, which every later
            // step needs to link its rows.
            vm.SaveChanges();
            if (new_godown != null)
            {
                // This value is written by the next SaveChanges call.
                SDC_main.godown_id = Convert.ToInt64(new_godown.id);
            }

            //Update So
            Int64? SO_master_id = 0;
            // all_so_updated records whether any line of the current sales order still has
            // quantity left. Once it is set, a later fully delivered line of that order cannot
            // reset the header flag to 0.
            var all_so_updated = false;
            SO_ids = new List<long>();
            foreach (var item in SDC)
            {
                if (item.SO_tran_id != null)
                {
                    var vw_so = vm.SO_tran_main_tbl.FirstOrDefault(r => r.id == item.SO_master_id);
                    // A sales order id is added whenever it differs from the previous row's id, so
                    // rows grouped by order add each order once.
                    if (item.SO_master_id != SO_master_id)
                    {
                        SO_ids.Add(Convert.ToInt64(item.SO_master_id));
                        all_so_updated = false;
                        SO_master_id = item.SO_master_id;
                    }
                    // Excludes this challan's own stored rows so a re-saved challan does not
                    // count its earlier quantity twice.
                    var used_qty = vm.SDC_tran_tbl.Where(r => r.SO_tran_id == item.SO_tran_id && r.SDC_master_id != SDC_main.id).Sum(r => r.Qty);
                    // Sums every line of this challan that draws on the same order line, not just
                    // the current item.
                    var current = SDC.Where(r => r.SO_tran_id == item.SO_tran_id).Sum(r => r.Qty);
                    var ordert = vm.SO_tran_tbl.FirstOrDefault(r => r.id == item.SO_tran_id);
                    if (ordert != null)
                    {
                        if (used_qty == null) used_qty = 0;
                        if (current == null) current = 0;
                        // For example, an order line of 10, with 4 used by other challans and 3
                        // here, leaves 3. The order then stays open with remaining_qty 1.
                        ordert.remaining_qty = ordert.Qty - (used_qty + current);
                        if (ordert.remaining_qty > 0)
                        {
                            if (vw_so != null)
                            {
                                vw_so.status = 0;
                                vw_so.remaining_qty = 1;
                                all_so_updated = true;
                            }
                        }
                        else
                        {
                            vw_so.status = 0;
                            if (all_so_updated == false)
                            {
                                vw_so.remaining_qty = 0;
                            }
                        }
                    }
                }
            }
            vm.SaveChanges();
            // The first pass saw only this challan's lines. This pass recomputes each touched
            // order's flag from all of its saved lines: 1 if any line has quantity left, otherwise
            // 0. These changes are written by the save after the old line rows are removed.
            foreach (var SO_id in SO_ids)
            {
                var vw_so = vm.SO_tran_main_tbl.FirstOrDefault(r => r.id == SO_id);
                if (vm.SO_tran_tbl.Count(r => r.remaining_qty > 0 && r.SO_master_id == SO_id) > 0)
                {
                    if (vw_so != null) vw_so.remaining_qty = 1;
                }
                else
                {
                    if (vw_so != null) vw_so.remaining_qty = 0;
                }
            }

            // Lines are replaced rather than updated: all stored rows for this challan are removed
            // and saved before the current rows are inserted.
            vm.SDC_tran_tbl.RemoveRange(vm.SDC_tran_tbl.Where((r => r.SDC_master_id == SDC_main.id)));
            vm.SaveChanges();
            foreach (var item in SDC)
            {
                // The grid row with the same id supplies Uid. Resetting id to 0 makes each copy
                // insert as a new row, and remaining_qty starts at the full delivered quantity.
                var vw_item = vw_SDC.FirstOrDefault(r => r.id == item.id);
                var so = new SDC_tran_tbl();
                PropGetSet.CopyPropertyValues(item, so);
                so.Uid = vw_item.Uid;
                so.id = 0;
                so.status = 1;
                so.SDC_master_id = SDC_main.id;
                so.remaining_qty = item.Qty;
                vm.SDC_tran_tbl.Add(so);
            }
           
            // Tax rows are also replaced. Status 1 marks entries from perticular_tran_list and
            // status 2 marks entries from perticular_tran_list1, so the two lists can be told
            // apart when read back.
            vm.SDC_taxes_tran_tbl.RemoveRange(vm.SDC_taxes_tran_tbl.Where((r => r.SDC_master_id == SDC_main.id)));
            foreach (var item in perticular_tran_list)
            {
                var prticular_to_add = new SDC_taxes_tran_tbl();
                prticular_to_add.SDC_master_id = SDC_main.id;
                prticular_to_add.percent = item.percent;
                prticular_to_add.perticular = item.perticular;
                prticular_to_add.perticular_on = item.perticular_on;
                prticular_to_add.amount = item.amount;
                prticular_to_add.plusminus = item.plusminus;
                prticular_to_add.status = 1;
                vm.SDC_taxes_tran_tbl.Add(prticular_to_add);
            }
            foreach (var item in perticular_tran_list1)
            {
                var prticular_to_add = new SDC_taxes_tran_tbl();
                prticular_to_add.SDC_master_id = SDC_main.id;
                prticular_to_add.percent = item.percent;
                prticular_to_add.perticular = item.perticular;
                prticular_to_add.perticular_on = item.perticular_on;
                prticular_to_add.amount = item.amount;
                prticular_to_add.plusminus = item.plusminus;
                prticular_to_add.status = 2;
                vm.SDC_taxes_tran_tbl.Add(prticular_to_add);
            }
            vm.SDC_Additional_info_tbl.RemoveRange(
                vm.SDC_Additional_info_tbl.Where(r => r.SDC_master_id == SDC_main.id));
            // Additional info is rewritten only when its party address is not the empty string.
            // Otherwise the challan ends up with no additional-info row.
            if (SDC_additional_info == null)
            {
                SDC_additional_info = new SDC_Additional_info_tbl();
            }
            if (SDC_additional_info.party_address != "")
            {
                SDC_additional_info.SDC_master_id = SDC_main.id;

                vm.SDC_Additional_info_tbl.Add(SDC_additional_info);
            }


            // Stock entries of type 8 for this challan are deleted and saved. They are then
            // re-added, one per line at its credit sale rate, before DeleteUnusedStock runs and
            // the changes are saved.
            PropGetSet.DeleteStock(8, SDC_main.id, vm);
            vm.SaveChanges();
            foreach (var item in SDC)
            {
                PropGetSet.UpdateStock(8, "Sale Delivary Challan ", SDC_main.id, SDC_main, item,
                    item.Name, item.stock_tran_id, 2, item.Credit_Sale_Rate, vm);
            }

            PropGetSet.DeleteUnusedStock(8, SDC_main.id, vm);
            vm.SaveChanges();

            // The gross amount in words and the selected customer are captured here because the
            // form is cleared below.
            var NewGrandtotal = NumberToWord.WordConvert(Convert.ToDecimal(SDC_main.gross_amount));
            var cust = cmb_account.SelectedItem as vw_ac_account_master;
            var p = new Param();
            p.sales = SDC_main;
            p.cust = cust;
            MessageBox.Show("Transaction Saved Successfully");
            // The selected account is read before the form is reset. It is used afterwards to
            // refresh the balance label that is passed to the report.
            var gallery = cmb_account_no.SelectedValue as vw_ac_account_master;

            deleteUnsavedTran();

            ReloadAllCmbForStock();
            loadAccountandGodown();
            clearStockpage();
            clearMasterPage();
            txt_ref_no.Focus();
            chk_manual.IsChecked = false;
            txt_round_off.Text = "";
            txtid.Text = "";
            // Only a nonzero rateboxnumber clears an entry in txtStock.
            if (rateboxnumber != 0)
            {
                txtStock[rateboxnumber].Text = "";
            }
            SDC_additional_info = new SDC_Additional_info_tbl();

            if (gallery != null)
            {
                var cid = Convert.ToInt64(gallery.id);
                balnace(cid);
            }
            // The report is printed by the saved id and gets the refreshed balance text. The label
            // is then emptied.
            PrintInvoiceSetting.PrintReport(Convert.ToString(SDC_main.id), "SalesDC", true, lblBalance.Content.ToString(), NewGrandtotal);
            lblBalance.Content = "";

            // The worker receives the saved main record and the customer through Param.
            worker.RunWorkerAsync(p);
        }
    }
}
