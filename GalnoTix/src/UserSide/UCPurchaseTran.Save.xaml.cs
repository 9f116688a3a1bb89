/*
 * Saves the purchase invoice shown in this form and posts its stock and ledger effects. The method
 * checks the form first. It writes the invoice header and saves it, so the header has an id before
 * any child row refers to it. It then recalculates the quantities still open on the delivery-note,
 * QC and PO lines this invoice draws from, and sets a 1/0 open flag on each of their headers. Next
 * it replaces the invoice's stored lines, tax rows and additional info, and builds stock rows and
 * one ledger list that is posted in a single call. Finally it resets the form, refreshes the
 * account balance and prints. The data context `vm`, the `purchase` line list, both particular
 * lists and `purchase_additional_info` are shared with the rest of the control.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using GalnoTix.model;
using System.Drawing.Printing;
using System.Windows.Threading;
using Microsoft.Win32;
using Sendsms;
using Syncfusion.Windows.PdfViewer;
using GalnoTix.model_cs;
using System.Security;


namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCPurchaseTran.xaml
    /// </summary>
    public partial class UCPurchaseTran : UserControl
    {

        /// <summary>
        /// Changes are committed by several separate SaveChanges calls. If a later step throws, the
        /// rows saved by earlier calls stay saved.
        /// </summary>
        void btn_save_Click(object sender, RoutedEventArgs e)
        {
            #region Master
            purchase_tran_main_tbl purchase_main = null;
            bool valid = true;
            string suggestion = string.Empty;
            // Every failed check adds its own message before anything is shown. For example, a
            // blank transaction number with no account selected shows both lines in one box.
            if (string.IsNullOrEmpty(txt_tr_no.Text))
            {
                suggestion = "Please Enter Valid Transaction No\n";
                valid = false;
            }
            if (cmb_account.SelectedIndex == -1)
            {
                suggestion += "Please Enter Valid Account \n";
                valid = false;
            }
            // Either list of this invoice's lines must hold a line; an invoice with no lines is
            // refused.
            if (vw_purchase.Count == 0 && purchase.Count == 0)
            {
                suggestion += "Please Enter Valid Transactions \n";
                valid = false;
            }
            if (!valid)
            {
                MessageBox.Show(suggestion);
                return;
            }
            // calculate() refills the amount text boxes that are read below, so it must run before
            // those boxes are read.
            calculate();

            // A godown name typed but not picked from the list is added as a new master record;
            // the invoice takes the new godown's id once it has been saved.
            godown_master_tbl godow = null;
            if (cmb_godown.SelectedIndex == -1)
            {
                godow = new godown_master_tbl();
                godow.name = cmb_godown.Text;
                vm.godown_master_tbl.Add(godow);
            }
            // A non-empty id box means an existing invoice is being edited. Convert.ToInt64 throws
            // on text that is not a number.
            if (txtid.Text != "")
            {
                long? id = Convert.ToInt64(txtid.Text);
                purchase_main = vm.purchase_tran_main_tbl.FirstOrDefault(r => r.id == id);
            }
            // This also covers an id that matches no stored invoice: a new header is created, and
            // it is added below because its id is 0.
            if (purchase_main == null)
            {
                purchase_main = new purchase_tran_main_tbl();
            }

            purchase_main.tr_no = txt_tr_no.Text;
            purchase_main.ref_no = txt_ref_no.Text;
            // A blank date box leaves the field unchanged. On an edit, that keeps the date already
            // stored.
            if (!string.IsNullOrWhiteSpace(txt_tran_date.Text))
                purchase_main.tr_date = Convert.ToDateTime(txt_tran_date.Text);
            purchase_main.order_no = txt_order_no.Text;
            if (!string.IsNullOrWhiteSpace(txt_order_date.Text))
                purchase_main.order_date = Convert.ToDateTime(txt_order_date.Text);
            purchase_main.dc_no = txt_dc_no.Text;
            if (!string.IsNullOrWhiteSpace(txt_dc_date.Text))
                purchase_main.dc_date = Convert.ToDateTime(txt_dc_date.Text);
            purchase_main.quatation_no = txt_quatation_no.Text;
            if (!string.IsNullOrWhiteSpace(txt_quatation_date.Text))
                purchase_main.quatation_date = Convert.ToDateTime(txt_quatation_date.Text);
            // Convert.ToInt64 turns a null SelectedValue into 0. A godown that was typed in
            // therefore gives godown_id 0 until the new godown's id is copied in after the first
            // save.
            purchase_main.account_id = Convert.ToInt64(cmb_account.SelectedValue);
            purchase_main.godown_id = Convert.ToInt64(cmb_godown.SelectedValue);
            // A blank amount box is written back as "0", so the form and the stored value agree.
            // Text that is not a number still makes Convert.ToDecimal throw.
            if (string.IsNullOrEmpty(txt_total_amount.Text.Trim()))
            {
                txt_total_amount.Text = "0";
            }
            purchase_main.total_amount = Convert.ToDecimal(txt_total_amount.Text);
            if (string.IsNullOrEmpty(txt_net_amount.Text.Trim()))
            {
                txt_net_amount.Text = "0";
            }
            purchase_main.net_amount = Convert.ToDecimal(txt_net_amount.Text);
            purchase_main.is_manual = chk_manual.IsChecked;
            if (string.IsNullOrEmpty(txt_round_off.Text.Trim()))
            {
                txt_round_off.Text = "0";
            }
            // Non-numeric text is stored as 0, as calculate leaves it out of the gross amount.
            decimal round_off;
            decimal.TryParse(txt_round_off.Text, out round_off);
            purchase_main.round_off = round_off;
            if (string.IsNullOrEmpty(txt_gross_amount.Text.Trim()))
            {
                txt_gross_amount.Text = "0";
            }
            purchase_main.gross_amount = Convert.ToDecimal(txt_gross_amount.Text);
            if (string.IsNullOrEmpty(txt_cash_paid.Text.Trim()))
            {
                txt_cash_paid.Text = "0";
            }
            purchase_main.cash_paid = Convert.ToDecimal(txt_cash_paid.Text);
            if (!string.IsNullOrWhiteSpace(txt_due_date.Text))
                purchase_main.due_date = Convert.ToDateTime(txt_due_date.Text);
            // Stored as an int flag. An indeterminate (null) checkbox counts as not ticked and
            // stores 0.
            purchase_main.incGST = chkIncGST.IsChecked == true ? 1 : 0;
            // Id 0 means the header has not been saved. Only then is it added, and the purchase
            // counter on the transaction-number row with status 1 goes up by one. Editing an
            // invoice leaves the counter alone.
            if (purchase_main.id == 0)
            {
                vm.purchase_tran_main_tbl.Add(purchase_main);
                transaction_number_tbl tr_no = vm.transaction_number_tbl.FirstOrDefault(r => r.status == 1);
                tr_no.purchase_tran_no = tr_no.purchase_tran_no + 1;
            }

            #endregion
            vm.UndoUpdates(vm);
            // This first save assigns purchase_main.id, and godow.id when a new godown was added.
            // Every child row written below needs purchase_main.id.
            vm.SaveChanges();
            if (godow != null)
            {
                // This change to the tracked header is written by the next SaveChanges.
                purchase_main.godown_id = Convert.ToInt64(godow.id);
            }

            #region Transaction

            // last_id holds the header id of the previous matching line, so a run of adjacent
            // lines from one header adds that id once. Lines of one header that are not adjacent
            // add the id again, and the recount loop then just repeats that header.
            long? last_id = 0;
            // When any line of the current header still has quantity open, this stays true. A
            // later fully used line of the same header then cannot reset the header's flag to 0.
            // The flag is cleared whenever the header id changes.
            bool need_QC_DC_status = false;
            // These id lists are rebuilt on every save and name the headers the recount loops
            // revisit.
            DC_ids = new List<long>();
            QC_ids = new List<long>();
            PO_ids = new List<long>();

            foreach (var item in purchase)
            {
                if (item.DC_tran_id != null)
                {
                    DC_tran_main_tbl DC_main = vm.DC_tran_main_tbl.FirstOrDefault(r => r.id == item.DC_master_id);

                    if (item.DC_master_id != last_id)
                    {
                        DC_ids.Add(Convert.ToInt64(item.DC_master_id));
                        need_QC_DC_status = false;
                        last_id = item.DC_master_id;
                    }

                    // Quantity already drawn from this delivery-note line by other saved purchase
                    // invoices, excluding this invoice's own stored lines; a sum over no rows gives
                    // null, which is reset to zero below.
                    decimal? other_qty = vm.purchase_tran_tbl.Where(r => ((r.DC_tran_id == item.DC_tran_id) && (r.purchase_master_id != purchase_main.id))).Sum(r => r.Qty);
                    // The sum covers every line of this invoice that points at the same source
                    // line. Example: a source Qty of 100, 30 on other invoices, and lines of 20
                    // and 10 here give a remaining of 100 − (30 + 30) = 40.
                    decimal? this_qty = purchase.Where(r => ((r.DC_tran_id == item.DC_tran_id))).Sum(r => r.Qty);

                    DC_tran_tbl source_line = vm.DC_tran_tbl.FirstOrDefault(r => r.id == item.DC_tran_id);

                    if (source_line != null)
                    {
                        if (other_qty == null)
                            other_qty = 0;
                        if (this_qty == null)
                            this_qty = 0;
                        // The result can be negative when more is drawn than the line holds.
                        // Example: 50 − (30 + 30) = −10, which takes the else branch as fully
                        // used.
                        source_line.remaining_qty = source_line.Qty - (other_qty + this_qty);
                        if (source_line.remaining_qty > 0)
                        {
                            if (DC_main != null)
                            {
                                // On the header, remaining_qty is used only as a flag: 1 means
                                // some line is still open, 0 means none is. Both branches set
                                // status to 0.
                                DC_main.status = 0;
                                DC_main.remaining_qty = 1;
                                need_QC_DC_status = true;
                            }
                        }
                        else
                        {
                            DC_main.status = 0;
                            if (!(need_QC_DC_status))
                                DC_main.remaining_qty = 0;
                        }

                    }
                }
            }

            ////DC Over
            vm.SaveChanges();
            // The SaveChanges just before this loop is needed because Count queries the database
            // and does not see pending edits. The recount covers every line of each header,
            // including lines this invoice does not use, and overrides the flag set above.
            // Example: this invoice fully uses line A, but line B of the same note still has 5
            // open, so the flag becomes 1.
            foreach (long DC_id in DC_ids)
            {
                DC_tran_main_tbl DC_main = vm.DC_tran_main_tbl.FirstOrDefault(r => r.id == DC_id);
                if (vm.DC_tran_tbl.Count(r => ((r.remaining_qty > 0 && (r.DC_master_id == DC_id)))) > 0)
                {

                    if (DC_main != null)
                    {
                        DC_main.remaining_qty = 1;
                    }
                }
                else
                {

                    if (DC_main != null)
                    {
                        DC_main.remaining_qty = 0;
                    }
                }
            }

            //QC
            last_id = 0;
            // The QC pass repeats the delivery-note logic against quality-check lines and headers,
            // with the same flag rules.
            need_QC_DC_status = false;
            foreach (var item in purchase)
            {

                if (item.QC_tran_id != null)
                {
                    QC_tran_main_tbl QCmain = vm.QC_tran_main_tbl.FirstOrDefault(r => r.id == item.QC_master_id);

                    if (item.QC_master_id != last_id)
                    {
                        QC_ids.Add(Convert.ToInt64(item.QC_master_id));
                        need_QC_DC_status = false;
                        last_id = item.QC_master_id;
                    }
                    decimal? other_qty = vm.purchase_tran_tbl.Where(r => ((r.QC_tran_id == item.QC_tran_id) && (r.purchase_master_id != purchase_main.id))).Sum(r => r.Qty);
                    decimal? this_qty = purchase.Where(r => ((r.QC_tran_id == item.QC_tran_id))).Sum(r => r.Qty);

                    QC_tran_tbl source_line = vm.QC_tran_tbl.FirstOrDefault(r => r.id == item.QC_tran_id);

                    if (source_line != null)
                    {
                        if (other_qty == null)
                            other_qty = 0;
                        if (this_qty == null)
                            this_qty = 0;
                        source_line.remaining_qty = source_line.Qty - (other_qty + this_qty);
                        if (source_line.remaining_qty > 0)
                        {
                            if (QCmain != null)
                            {
                                QCmain.status = 0;
                                QCmain.remaining_qty = 1;
                                need_QC_DC_status = true;
                            }
                        }
                        else
                        {
                            QCmain.status = 0;
                            if (!need_QC_DC_status)
                                QCmain.remaining_qty = 0;
                        }
                    }
                }
            }
            // Saved before the recount, because the Count query below reads the database.
            vm.SaveChanges();
            foreach (long QC_id in QC_ids)
            {
                QC_tran_main_tbl QC_MAIN = vm.QC_tran_main_tbl.FirstOrDefault(r => r.id == QC_id);
                if (vm.QC_tran_tbl.Count(r => ((r.remaining_qty > 0 && (r.QC_master_id == QC_id)))) > 0)
                {

                    if (QC_MAIN != null)
                    {
                        QC_MAIN.remaining_qty = 1;
                    }
                }
                else
                {

                    if (QC_MAIN != null)
                    {
                        QC_MAIN.remaining_qty = 0;
                    }
                }
            }

            //PO

            last_id = 0;
            // The PO pass repeats the same logic against purchase-order lines and headers.
            need_QC_DC_status = false;
            foreach (var item in purchase)
            {

                if (item.PO_tran_id != null)
                {
                    PO_tran_main_tbl PO_main = vm.PO_tran_main_tbl.FirstOrDefault(r => r.id == item.PO_master_id);

                    if (item.PO_master_id != last_id)
                    {
                        PO_ids.Add(Convert.ToInt64(item.PO_master_id));
                        need_QC_DC_status = false;
                        last_id = item.PO_master_id;
                    }
                    decimal? other_qty = vm.purchase_tran_tbl.Where(r => ((r.PO_tran_id == item.PO_tran_id) && (r.purchase_master_id != purchase_main.id))).Sum(r => r.Qty);
                    decimal? this_qty = purchase.Where(r => ((r.PO_tran_id == item.PO_tran_id))).Sum(r => r.Qty);

                    PO_tran_tbl source_line = vm.PO_tran_tbl.FirstOrDefault(r => r.id == item.PO_tran_id);

                    if (source_line != null)
                    {
                        if (other_qty == null)
                            other_qty = 0;
                        if (this_qty == null)
                            this_qty = 0;
                        source_line.remaining_qty = source_line.Qty - (other_qty + this_qty);
                        if (source_line.remaining_qty > 0)
                        {
                            if (PO_main != null)
                            {
                                PO_main.status = 0;
                                PO_main.remaining_qty = 1;
                                need_QC_DC_status = true;
                            }
                        }
                        else
                        {
                            PO_main.status = 0;
                            if (!need_QC_DC_status)
                                PO_main.remaining_qty = 0;
                        }
                    }
                }
            }
            // Saved so the following PO recount reads the new remaining quantities.
            vm.SaveChanges();
            foreach (long PO_id in PO_ids)
            {
                PO_tran_main_tbl PO_MAIN = vm.PO_tran_main_tbl.FirstOrDefault(r => r.id == PO_id);
                if (vm.PO_tran_tbl.Count(r => ((r.remaining_qty > 0 && (r.PO_master_id == PO_id)))) > 0)
                {

                    if (PO_MAIN != null)
                    {
                        PO_MAIN.remaining_qty = 1;
                    }
                }
                else
                {

                    if (PO_MAIN != null)
                    {
                        PO_MAIN.remaining_qty = 0;
                    }
                }
            }

            //End of PO
            var purchase_list = vm.purchase_tran_tbl.Where(r => r.purchase_master_id == purchase_main.id);
            // The stored lines of this invoice are deleted and then added again from the
            // `purchase` list. Where never returns null, so RemoveRange always runs; it removes
            // nothing for a new invoice. The quantity sums above leave these stored lines out, so
            // deleting them now keeps those figures consistent.
            if (purchase_list != null)
                vm.purchase_tran_tbl.RemoveRange(purchase_list);
            // The deletes are committed before the replacement lines are added.
            vm.SaveChanges();
            foreach (var item in purchase)
            {
                // Name holds the item master id, and the line copies that item's Uid. Resetting
                // the id to 0 makes each line insert as a new row with status 1. FirstOrDefault
                // returning null here throws.
                item.Uid = vm.item_master_tbl.FirstOrDefault(r => r.id == item.Name).Uid;
                item.id = 0;
                item.status = 1;
                item.purchase_master_id = purchase_main.id;
                vm.purchase_tran_tbl.Add(item);
            }

            // Tax rows are replaced in the same way. Rows from perticular_tran_list are stored
            // with status 1 and rows from perticular_tran_list1 with status 2, which tells the two
            // lists apart.
            var additional_taxes = vm.purchase_taxes_tran_tbl.Where(r => r.purchase_master_id == purchase_main.id);
            if (additional_taxes != null)
                vm.purchase_taxes_tran_tbl.RemoveRange(additional_taxes);
            foreach (var item in perticular_tran_list)
            {
                purchase_taxes_tran_tbl addi_taxs = new purchase_taxes_tran_tbl();
                addi_taxs.purchase_master_id = purchase_main.id;
                addi_taxs.percent = item.percent;
                addi_taxs.perticular = item.perticular;
                addi_taxs.perticular_on = item.perticular_on;
                addi_taxs.amount = item.amount;
                addi_taxs.plusminus = item.plusminus;
                addi_taxs.status = 1;
                vm.purchase_taxes_tran_tbl.Add(addi_taxs);
            }

            foreach (var item in perticular_tran_list1)
            {
                purchase_taxes_tran_tbl addi_taxs = new purchase_taxes_tran_tbl();
                addi_taxs.purchase_master_id = purchase_main.id;
                addi_taxs.percent = item.percent;
                addi_taxs.perticular = item.perticular;
                addi_taxs.perticular_on = item.perticular_on;
                addi_taxs.amount = item.amount;
                addi_taxs.plusminus = item.plusminus;
                addi_taxs.status = 2;
                vm.purchase_taxes_tran_tbl.Add(addi_taxs);
            }

            // Old additional info is always removed. The current info is added only when its party
            // address is not the empty string; a null address still passes that check.
            var additional_info = vm.purchase_Additional_info_tbl.Where(r => r.purchase_master_id == purchase_main.id);
            if (additional_info != null)
                vm.purchase_Additional_info_tbl.RemoveRange(additional_info);

            if (purchase_additional_info.party_address != "")
            {
                purchase_additional_info.purchase_master_id = purchase_main.id;
                vm.purchase_Additional_info_tbl.Add(purchase_additional_info);
            }
            PropGetSet.DeleteStock((long)TransactionType.Purchase, purchase_main.id, vm);   //////////////////////////////////Delete stock//////////

            vm.SaveChanges();
            #endregion


            #region Common Code

            // Every ledger row from the line loop, the particulars, gross, cash and round-off
            // steps is gathered here and posted together by LedgerEntry.
            List<ledger_tran_tbl> ledger_list = new List<ledger_tran_tbl>();

            #region Insert in audit trail
            // Builds one "Item-Qty" entry per line, joined with newlines. Example:
            // "Bolt-10\nNut-20". The text becomes the narration of the supplier's gross-amount
            // row.
            string purchase_desc = string.Empty;
            foreach (purchase_tran_tbl item in purchase)
            {
                // A copy of the line is worked on, so capping its quantity for stock does not
                // change the tracked line that is saved with its full quantity.
                purchase_tran_tbl purchase_obj = new purchase_tran_tbl();
                PropGetSet.CopyPropertyValues(item, purchase_obj);
                string Item = vm.item_master_tbl.FirstOrDefault(r => r.id == purchase_obj.Name).Name;
                string stringdefination = Item + "-" + Convert.ToString(purchase_obj.Qty);
                if (purchase_desc == "")
                    purchase_desc = stringdefination;
                else
                    purchase_desc = purchase_desc + "\n" + stringdefination;
                purchase_obj.purchase_master_id = purchase_main.id;
                // The per-line ledger rows are built from the copy before any cap, so they use the
                // line's full quantity.
                PropGetSet.CreateLederList((long)TransactionType.Purchase, purchase_obj, ledger_list, purchase_main.tr_no, purchase_main.ref_no, purchase_main.tr_date, stringdefination);

                // A line taken from a delivery note moves stock already recorded against that
                // note, so its quantity is capped by what the note line's stock row still holds.
                // Example: stock 40, line 50, so 40 is posted; if no stock row is found, zero is
                // posted.
                if (item.DC_tran_id != null && item.DC_tran_id != 0)
                {
                    decimal? qty = 0;
                    long? dc_stock_id = vm.DC_tran_tbl.FirstOrDefault(r => r.id == item.DC_tran_id)?.stock_tran_id;
                    vw_stock_current stock = vm.vw_stock_current.FirstOrDefault(r => r.id == dc_stock_id);
                    if (stock != null)
                    {
                        if (stock.qty > purchase_obj.Qty)
                        {
                            qty = purchase_obj.Qty;
                        }
                        else
                        {
                            qty = stock.qty;
                        }
                    }
                    purchase_obj.Qty = qty;
                    // Lines from a delivery note pass 3 and the line's Pur_Rate. All other lines
                    // pass 1 and the copy's Pur_Rate.
                    PropGetSet.CreateStock((long)TransactionType.Purchase, "Purchase ", purchase_obj.stock_tran_id, purchase_main, purchase_obj, 3, item.Pur_Rate);

                    // The stock id the copy holds after CreateStock is copied onto the tracked
                    // line, so it is stored by the final save.
                    item.stock_tran_id = purchase_obj.stock_tran_id;
                }
                else
                {
                    // No cap applies here: the copy keeps the line's full quantity.
                    PropGetSet.CreateStock((long)TransactionType.Purchase, "Purchase ", purchase_obj.stock_tran_id, purchase_main, purchase_obj, 1, purchase_obj.Pur_Rate);
                    item.stock_tran_id = purchase_obj.stock_tran_id;

                }
            }
            #endregion


            #region Ledger And Stock Code

            #region Perticular

            // Particulars from the first list are posted whatever the GST setting. "+" goes to
            // account 23 with the flag true; any other sign goes to account 24 with the flag
            // false.
            foreach (vw_purchase_taxes_tran_tbl item in perticular_tran_list)
            {
                if (item.plusminus == "+")
                {
                    ledger_list.Add(PropGetSet.InsertLedgerList((long)TransactionType.Purchase, 23, item.amount, purchase_main.tr_no, purchase_main.ref_no, purchase_main.tr_date, null, purchase_main.id, true, "", 1));
                }
                else
                {
                    ledger_list.Add(PropGetSet.InsertLedgerList((long)TransactionType.Purchase, 24, item.amount, purchase_main.tr_no, purchase_main.ref_no, purchase_main.tr_date, null, purchase_main.id, false, "", 1));
                }
            }
            #endregion

            // GST rows are posted to the account whose name equals the particular, trimmed; that
            // account must exist. Posted only when GST is not included, as calculate() adds them.
            if (chkIncGST.IsChecked == false)
            {
                foreach (var tran in perticular_tran_list1)
                {
                    ac_master_tbl ac_per = vm.ac_master_tbl.FirstOrDefault(r => r.Name == tran.perticular.Trim());
                    if (tran.plusminus == "+")
                    {
                        ledger_list.Add(PropGetSet.InsertLedgerList((long)TransactionType.Purchase, ac_per.id, tran.amount, purchase_main.tr_no, purchase_main.ref_no, purchase_main.tr_date, null, purchase_main.id, true, "", 1));
                    }
                    else
                    {
                        ledger_list.Add(PropGetSet.InsertLedgerList((long)TransactionType.Purchase, ac_per.id, tran.amount, purchase_main.tr_no, purchase_main.ref_no, purchase_main.tr_date, null, purchase_main.id, false, "", 1));
                    }
                }
            }

            #region Net amount

            // The gross amount goes to the invoice's account with the flag false, using the item
            // summary as its narration.
            ledger_list.Add(PropGetSet.InsertLedgerList((long)TransactionType.Purchase, purchase_main.account_id, purchase_main.gross_amount, purchase_main.tr_no, purchase_main.ref_no, purchase_main.tr_date, null, purchase_main.id,false, purchase_desc,1));

            #endregion

            #region Cash paid

            // A null or zero cash payment posts nothing. Otherwise two equal rows are posted:
            // account 3 with the flag false and the invoice's account with the flag true. Example:
            // cash 500 posts 500 to each.
            if (purchase_main.cash_paid == 0 || purchase_main.cash_paid == null)
            {
            }
            else
            {
                ledger_list.Add(PropGetSet.InsertLedgerList((long)TransactionType.Purchase, 3, purchase_main.cash_paid, purchase_main.tr_no, purchase_main.ref_no, purchase_main.tr_date, null, purchase_main.id,false,"",1));

                ledger_list.Add(PropGetSet.InsertLedgerList((long)TransactionType.Purchase, purchase_main.account_id, purchase_main.cash_paid, purchase_main.tr_no, purchase_main.ref_no, purchase_main.tr_date, null, purchase_main.id,true,"",1));

            }
            #endregion

            #region Round off
            // Round off posts to account 22 with its absolute value, the flag showing its sign.
            // Example: -0.40 posts 0.40 with the flag false. Zero falls to the second branch and
            // posts a zero amount.
            // Posted only when "Manual" is ticked and GST is not included, as calculate() adds it then.
            if (txt_round_off.Text != "" && chk_manual.IsChecked == true && chkIncGST.IsChecked == false)
            {
                // A positive round off posts as it stands with the flag true.
                if (purchase_main.round_off > 0)
                {
                    ledger_list.Add(PropGetSet.InsertLedgerList((long)TransactionType.Purchase, 22, purchase_main.round_off, purchase_main.tr_no, purchase_main.ref_no, purchase_main.tr_date, null, purchase_main.id, true,"",1));
                }
                else
                {
                    ledger_list.Add(PropGetSet.InsertLedgerList((long)TransactionType.Purchase, 22, purchase_main.round_off * -1, purchase_main.tr_no, purchase_main.ref_no, purchase_main.tr_date, null, purchase_main.id, false,"",1));
                }
            }
            #endregion

            //Ledger Code
            PropGetSet.LedgerEntry((long)TransactionType.Purchase, ledger_list, purchase_main.id);
            PropGetSet.DeleteUnusedStock((long)TransactionType.Purchase, purchase_main.id, vm);              //////////////////////////////////Delete unused stock in stock as well as allocation for this particular invoice id only//////////
            // Commits the ledger rows, the stock rows and the stock ids copied onto the saved
            // lines.
            vm.SaveChanges();

            #endregion

            // A null gross amount converts to 0 here.
            string word = NumberToWord.WordConvert(Convert.ToDecimal(purchase_main.gross_amount));

            //End of Stock Code

            #endregion Common Code

            MessageBox.Show("Transaction Saved Successfully");

            // The selected account is read before the form is cleared, so its balance can be
            // refreshed afterwards.
            vw_ac_account_master item_selectedValue = cmb_account_no.SelectedValue as vw_ac_account_master;
            deleteUnsavedTran();
            ReloadAllCmbForStock();
            loadAccountandGodown();
            clearStockpage();
            clearMasterPage();
            txt_ref_no.Focus();
            chk_manual.IsChecked = false;
            txt_round_off.Text = "";
            txtid.Text = "";
            // Index 0 is skipped, so that rate box is left as it is.
            if (rateboxnumber != 0)
                txtStock[rateboxnumber].Text = "";
            // A fresh object is used for the next invoice. The previous one may now be tracked by
            // the context.
            purchase_additional_info = new purchase_Additional_info_tbl();
            if (item_selectedValue != null)
            {
                long ac_no = Convert.ToInt64(item_selectedValue.id);
                balnace(ac_no);
            }
            // purchase_main still holds the saved id after the form is cleared. The balance label
            // is read here before it is blanked on the next line.
            PrintInvoiceSetting.PrintReport(Convert.ToString(purchase_main.id), "purchase", true, lblBalance.Content.ToString(), word);
            lblBalance.Content = "";
        }
    }
}
