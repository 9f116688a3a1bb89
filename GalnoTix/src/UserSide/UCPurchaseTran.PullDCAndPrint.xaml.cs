/*
 * Fills a purchase bill from chosen challans and handles the print, email and GST-inclusive toggle
 * actions. Pulling reads the challan ids that a modal picker leaves in PropGetSet.DC_ids. For each
 * challan it copies the item lines into both the stored line list purchase and the display list
 * vw_purchase, takes header fields from the first challan only, appends its two groups of taxes
 * and charges, and records the id in DC_ids; totals are then recalculated once. Print and email
 * both spell out the gross amount in words and pass the bill id to PrintInvoiceSetting, with
 * PropGetSet.FromPrintButton telling which button called. Email then gives a header snapshot and
 * the chosen account to a background worker.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using GalnoTix.model;
using GalnoTix.model_cs;
using GalnoTix.Popup;

namespace GalnoTix.UserSide
{
    public partial class UCPurchaseTran : UserControl
    {
        /// <summary>
        /// ShowDialog blocks, so the ids are read only after the picker closes, and a null id list
        /// leaves the bill untouched.
        /// </summary>
        private void hypPullDC_Order_Click(object sender, RoutedEventArgs e)
        {
            PullItemDC_Popup pullitem = new PullItemDC_Popup();
            pullitem.ShowDialog();

            // count numbers the challans so that header fields are taken only from the first one.
            int count = 0;
            if (PropGetSet.DC_ids == null)
                return;
            foreach (long DC_id in PropGetSet.DC_ids)
            {
                count++;
                // A challan that already has lines on this bill was pulled before, so its taxes and
                // charges are not added again below.
                bool already_pulled = purchase.Exists(r => r.DC_master_id == DC_id);
                var results1 = vm.DC_tran_tbl.Where(r => r.DC_master_id == DC_id).ToList();
                foreach (var v in results1)
                {
                    purchase_tran_tbl purchasetran = new purchase_tran_tbl();

                    PropGetSet.CopyPropertyValues(v, purchasetran);
                    // A null remaining quantity is written back onto the challan row as its full
                    // Qty, so the filter below treats the whole line as available; otherwise a
                    // positive remainder replaces the copied Qty. Example: Qty 10 with remaining 4
                    // pulls a line of 4, while remaining 0 leaves the line out.
                    if (v.remaining_qty == null)
                        v.remaining_qty = v.Qty;
                    else
                    {
                        if (v.remaining_qty > 0)
                            purchasetran.Qty = v.remaining_qty;
                    }
                    purchasetran.DC_tran_id = v.id;
                    long id = 0;
                    // Max over an empty sequence of non-nullable ids throws, so an empty stored
                    // table falls back to 0 here.
                    try
                    {
                        id = vm.purchase_tran_tbl.Max(r => r.id);
                    }
                    catch (Exception)
                    {
                        id = 0;
                    }
                    // Temporary id sits past both the stored maximum and every id already in this
                    // bill, so lines pulled from several challans in one pass do not collide.
                    // Example: stored max 40 with bill ids up to 3 gives 44.
                    purchasetran.id = id + (purchase.Max(r => (long?)r.id) ?? 0) + 1;
                    // A line is added only when both its ordered and remaining quantities are
                    // positive, and only once per challan line as matched by DC_tran_id, so
                    // picking the same challan again adds no duplicate lines.
                    if (v.Qty > 0 && v.remaining_qty > 0)
                        if (!purchase.Exists(r => r.DC_tran_id == v.id))
                        {
                            // The line's totals are worked out from its purchase rate before it
                            // joins the bill.
                            purchasetran = PropGetSet.Populate_total_for_item(purchasetran, purchasetran.Pur_Rate);
                            purchase.Add(purchasetran);
                        }
                }

                // The display list gets the same lines from the view, under the same quantity
                // rules, with its own temporary ids counted from vw_purchase_tran and vw_purchase.
                var results2 = vm.vw_DC_tran.Where(r => r.DC_master_id == DC_id).ToList();
                foreach (var v in results2)
                {
                    vw_purchase_tran purchasetran = new vw_purchase_tran();
                    PropGetSet.CopyPropertyValues(v, purchasetran);
                    if (v.remaining_qty == null)
                        v.remaining_qty = v.Qty;
                    else
                    {
                        if (v.remaining_qty > 0)
                            purchasetran.Qty = v.remaining_qty;
                    }
                    purchasetran.DC_tran_id = v.id;
                    long id = 0;
                    try
                    {
                        id = vm.vw_purchase_tran.Max(r => r.id);
                    }
                    catch (Exception)
                    {
                        id = 0;
                    }
                    purchasetran.id = id + (vw_purchase.Max(r => (long?)r.id) ?? 0) + 1;
                    if (v.Qty > 0 && v.remaining_qty > 0)
                        if (!vw_purchase.Exists(r => r.DC_tran_id == v.id))
                        {
                            purchasetran = PropGetSet.Populate_total_for_item(purchasetran, purchasetran.Pur_Rate);
                            vw_purchase.Add(purchasetran);
                        }
                }
                // The item grid is reloaded after each challan so it shows the lines added so far.
                grdrStockReload();

                // Later challans leave the account, godown, reference, dates, cash paid, manual
                // flag and round-off as the first one set them.
                if (count == 1)
                {
                    var main = vm.DC_tran_main_tbl.FirstOrDefault(r => r.id == DC_id);

                    if (main != null)
                    {
                        cmb_account.SelectedValue = main.account_id;
                        cmb_godown.SelectedValue = main.godown_id;
                        txt_dc_no.Text = main.ref_no;
                        txt_dc_date.Text = Convert.ToString(main.tr_date);
                        txt_cash_paid.Text = Convert.ToString(main.cash_paid);
                        txt_due_date.Text = Convert.ToString(main.due_date);
                        chk_manual.IsChecked = main.is_manual;
                        txt_round_off.Text = Convert.ToString(main.round_off);
                    }
                }

                // Status 1 rows go to the first charges grid and status 2 rows to the second; both
                // lists are appended to rather than cleared, and ids are stored as strings.
                var results3 = vm.DC_taxes_tran_tbl.Where(r => r.DC_master_id == DC_id && r.status == 1 && !already_pulled).ToList();
                foreach (var v in results3)
                {
                    vw_purchase_taxes_tran_tbl dummy_item = new vw_purchase_taxes_tran_tbl();
                    dummy_item.id = Convert.ToString(v.id);
                    dummy_item.percent = v.percent;
                    dummy_item.perticular = v.perticular;
                    dummy_item.perticular_on = v.perticular_on;
                    dummy_item.amount = v.amount;
                    dummy_item.plusminus = v.plusminus;
                    perticular_tran_list.Add(dummy_item);
                }
                datagrid_perticular.ItemsSource = perticular_tran_list;

                var results4 = vm.DC_taxes_tran_tbl.Where(r => r.DC_master_id == DC_id && r.status == 2 && !already_pulled).ToList();
                foreach (var v in results4)
                {
                    vw_purchase_taxes_tran_tbl dummy_item = new vw_purchase_taxes_tran_tbl();
                    dummy_item.id = Convert.ToString(v.id);
                    dummy_item.percent = v.percent;
                    dummy_item.perticular = v.perticular;
                    dummy_item.perticular_on = v.perticular_on;
                    dummy_item.amount = v.amount;
                    dummy_item.plusminus = v.plusminus;
                    perticular_tran_list1.Add(dummy_item);
                }
                datagrid_perticular_1.ItemsSource = perticular_tran_list1;

                // Additional info is copied onto one shared object for every challan, so values
                // from a later challan are copied over those of an earlier one.
                var results5 = vm.DC_Additional_info_tbl.FirstOrDefault(r => r.DC_master_id == DC_id);

                if (purchase_additional_info == null)
                {
                    purchase_additional_info = new purchase_Additional_info_tbl();
                }
                PropGetSet.CopyPropertyValues(results5, purchase_additional_info);
                // Each processed challan id is also kept in this control's own DC_ids list.
                DC_ids.Add(DC_id);
            }
            // The shared id list is emptied and replaced after the totals are recalculated, so the
            // next pull starts with no leftover ids.
            calculate();
            PropGetSet.DC_ids.Clear();
            PropGetSet.DC_ids = new List<long>();
        }

        private void btn_print_Click(object sender, RoutedEventArgs e)
        {
            // Printing needs a bill id in txtid; the gross amount text is converted straight to
            // decimal to be spelled out in words.
            if (txtid.Text != "")
            {
                // FromPrintButton is set to 1 for print, while the email path sets 2.
                PropGetSet.FromPrintButton = 1;
                string word = NumberToWord.WordConvert(Convert.ToDecimal(txt_gross_amount.Text));
                PrintInvoiceSetting.PrintReport(txtid.Text, "purchase", true, lblBalance.Content.ToString(), word);
            }
        }

        //for change product rate on checking inc gst and exclusive gst
        private void chkIncGST_Click(object sender, RoutedEventArgs e)
        {
            // Both line lists are rebuilt, so the stored and display rows stay in step after the
            // toggle.
            foreach (var v in vw_purchase)
            {
                populate_item_total(v);
            }
            foreach (var v in purchase)
            {
                populate_item_total(v);
            }
            grdrStockReload();
            calculate();
            original_rate = "";
        }

        private void btn_email_Click(object sender, RoutedEventArgs e)
        {
            // RunWorkerAsync throws while the worker is busy, so a second click during a send just
            // returns.
            if (worker.IsBusy)
                return;
            if (txtid.Text != "")
            {
                PropGetSet.FromPrintButton = 2;
                // Here a blank gross amount is spelled out as zero.
                string word = NumberToWord.WordConvert(string.IsNullOrWhiteSpace(txt_gross_amount.Text) ? 0 : Convert.ToDecimal(txt_gross_amount.Text));
                PrintInvoiceSetting.PrintReport(txtid.Text, "purchase", true, lblBalance.Content.ToString(), word);
            }
            // This local purchase header hides the field list of the same name and carries only
            // number, reference, date and gross amount.
            purchase_tran_main_tbl purchase = new purchase_tran_main_tbl();
            purchase.tr_no = txt_tr_no.Text;
            purchase.ref_no = txt_ref_no.Text;
            if (!string.IsNullOrWhiteSpace(txt_tran_date.Text))
                purchase.tr_date = Convert.ToDateTime(txt_tran_date.Text);
            // A blank gross amount is written back as "0" in the textbox so the conversion below
            // succeeds.
            if (string.IsNullOrEmpty(txt_gross_amount.Text.Trim()))
            {
                txt_gross_amount.Text = "0";
            }
            purchase.gross_amount = Convert.ToDecimal(txt_gross_amount.Text);
            // The as cast gives null when the selected item is not an account view row.
            vw_ac_account_master cust = cmb_account.SelectedItem as vw_ac_account_master;
            Param param = new Param();
            param.sales = purchase;
            param.cust = cust;
            // The worker is started whether or not the print step above ran.
            worker.RunWorkerAsync(param);
        }
    }
}
