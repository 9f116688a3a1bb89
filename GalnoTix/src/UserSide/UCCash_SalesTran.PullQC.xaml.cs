/*
 * Pulls the sales quotations picked in a popup into the current cash sales bill. The selection
 * comes back through the shared PropGetSet.SQC_ids list. For each picked quotation, its item lines
 * are copied into two lists: the table rows in cash_sales and the view rows in vw_cash_sales.
 * Header fields are then filled from the first quotation only, and its tax and charge rows are
 * appended. Once every quotation is merged, calculate runs and the shared selection is emptied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using GalnoTix.model;
using GalnoTix.Popup;

namespace GalnoTix.UserSide
{
    public partial class UCCash_SalesTran : UserControl
    {
        private void hypPullQC_Order_Click(object sender, RoutedEventArgs e)
        {
            // ShowDialog blocks until the popup closes, so PropGetSet.SQC_ids is read only after
            // the user has finished picking.
            PullItemSQC_Popup popup = new PullItemSQC_Popup();
            popup.ShowDialog();

            // count numbers the quotations as they are processed; only the first one fills the
            // header fields further down.
            int count = 0;

            if (PropGetSet.SQC_ids == null)
                return;

            foreach (long SQC_id in PropGetSet.SQC_ids)
            {
                // alreadyPulled on the next line is read before this quotation's lines are added
                // below, so it reflects only lines from earlier pulls.
                count++;
                // A quotation whose lines are already in this bill has its tax and charge rows
                // there too, so they are not added again below.
                bool alreadyPulled = cash_sales.Exists(r => r.SQC_master_id == SQC_id);

                List<SQC_tran_tbl> SQC_tran_list = vm.SQC_tran_tbl.Where(r => r.SQC_master_id == SQC_id).ToList();
                foreach (SQC_tran_tbl items in SQC_tran_list)
                {
                    cash_sales_tran_tbl cash_sales1 = new cash_sales_tran_tbl();

                    // Qty is copied here along with the other properties, and the branch below may
                    // replace it with the quantity still open.
                    PropGetSet.CopyPropertyValues(items, cash_sales1);

                    // A null remaining_qty means nothing has been drawn from the line yet, so the
                    // full Qty counts as remaining. For example, with Qty 10 and remaining_qty 4,
                    // the new line gets Qty 4. With remaining_qty 0, the line keeps Qty 10 but is
                    // not added further down.
                    if (items.remaining_qty == null)
                    {
                        items.remaining_qty = items.Qty;
                    }
                    else
                    {
                        if (items.remaining_qty > 0)
                        {
                            cash_sales1.Qty = items.remaining_qty;
                        }
                    }
                    cash_sales1.SQC_tran_id = items.id;

                    long maxid = 0;
                    // If Max throws, as it does on an empty table, maxid stays 0 and the id
                    // depends on the grid alone.
                    try
                    {
                        maxid = vm.cash_sales_tran_tbl.Max(r => r.id);
                    }
                    catch (Exception)
                    {
                        maxid = 0;
                    }

                    // The id is the table's highest id plus the grid's highest id plus one. With a
                    // highest id of 40 and grid ids up to 2, the new line gets 43.
                    cash_sales1.id = maxid + (cash_sales.Max(r => (long?)r.id) ?? 0) + 1;

                    // A line is added only if both its ordered and remaining quantities are
                    // positive and no row already points to the same source line.
                    if (items.Qty > 0)
                    {
                        if (items.remaining_qty > 0)
                        {
                            bool b = cash_sales.Exists(r => r.SQC_tran_id == items.id); //to prevent adding the same item from different chalan order.
                            if (b == false)
                            {
                                // Totals are filled after Qty is settled, so they use the
                                // remaining quantity at Cash_Sale_Rate.
                                cash_sales1 = PropGetSet.Populate_total_for_item(cash_sales1, cash_sales1.Cash_Sale_Rate);
                                cash_sales.Add(cash_sales1);
                            }
                        }
                    }
                }

                // The view rows go through the same steps as the table rows above, and keep a
                // separate id sequence taken from vw_cash_sales_tran and vw_cash_sales.
                List<vw_SQC_tran> vw_SQC_tran_list = vm.vw_SQC_tran.Where(r => r.SQC_master_id == SQC_id).ToList();
                foreach (vw_SQC_tran item1 in vw_SQC_tran_list)
                {
                    vw_cash_sales_tran vw_cash_sales1 = new vw_cash_sales_tran();
                    PropGetSet.CopyPropertyValues(item1, vw_cash_sales1);

                    if (item1.remaining_qty == null)
                    {
                        item1.remaining_qty = item1.Qty;
                    }
                    else
                    {
                        if (item1.remaining_qty > 0)
                        {
                            vw_cash_sales1.Qty = item1.remaining_qty;
                        }
                    }
                    vw_cash_sales1.SQC_tran_id = item1.id;

                    long maxid = 0;
                    try
                    {
                        maxid = vm.vw_cash_sales_tran.Max(r => r.id);
                    }
                    catch (Exception)
                    {
                        maxid = 0;
                    }

                    // Same id rule as the table rows: table highest plus grid highest plus one.
                    vw_cash_sales1.id = maxid + (vw_cash_sales.Max(r => (long?)r.id) ?? 0) + 1;

                    if (item1.Qty > 0)
                    {
                        if (item1.remaining_qty > 0)
                        {
                            bool b = vw_cash_sales.Exists(r => r.SQC_tran_id == item1.id); //to prevent adding the same item from different chalan order.
                            if (b == false)
                            {
                                vw_cash_sales1 = PropGetSet.Populate_total_for_item(vw_cash_sales1, vw_cash_sales1.Cash_Sale_Rate);
                                vw_cash_sales.Add(vw_cash_sales1);
                            }
                        }
                    }
                }

                // The stock grid is reloaded once per quotation, after both lists for it have been
                // filled.
                grdrStockReload();

                // When several quotations are picked, the account, godown, dates, cash paid and
                // round-off come from the first one only. Later quotations add lines but leave the
                // header alone.
                if (count == 1)
                {
                    // populate account
                    SQC_tran_main_tbl first = vm.SQC_tran_main_tbl.FirstOrDefault(r => r.id == SQC_id);
                    if (first != null)
                    {
                        cmb_account.SelectedValue = first.account_id;
                        cmb_godown.SelectedValue = first.godown_id;
                        txt_dc_no.Text = first.dc_no;
                        txt_dc_date.Text = Convert.ToString(first.dc_date);

                        txt_quatation_no.Text = first.ref_no;
                        txt_quatation_date.Text = Convert.ToString(first.tr_date);
                        txt_cash_paid.Text = Convert.ToString(first.cash_paid);
                        txt_due_date.Text = Convert.ToString(first.due_date);

                        chk_manual.IsChecked = first.is_manual;
                        txt_round_off.Text = Convert.ToString(first.round_off);
                    }
                }

                // fetching taxes
                List<SQC_taxes_tran_tbl> taxes = vm.SQC_taxes_tran_tbl.Where(r => r.SQC_master_id == SQC_id && r.status == 1 && !alreadyPulled).ToList();
                // Status 1 rows are taxes and status 2 rows are other charges. They are added onto
                // the existing lists, so each picked order adds its own rows once.
                foreach (SQC_taxes_tran_tbl items2 in taxes)
                {
                    vw_purchase_taxes_tran_tbl vw_perticular_tran1 = new vw_purchase_taxes_tran_tbl();
                    vw_perticular_tran1.id = Convert.ToString(items2.id);
                    vw_perticular_tran1.percent = items2.percent;
                    vw_perticular_tran1.perticular = items2.perticular;
                    vw_perticular_tran1.perticular_on = items2.perticular_on;
                    vw_perticular_tran1.amount = items2.amount;
                    vw_perticular_tran1.plusminus = items2.plusminus;
                    perticular_tran_list.Add(vw_perticular_tran1);
                }
                // The same list object is bound again after each quotation, so the grid shows all
                // rows gathered so far.
                datagrid_perticular.ItemsSource = perticular_tran_list;

                // fetching other cgarges
                List<SQC_taxes_tran_tbl> charges = vm.SQC_taxes_tran_tbl.Where(r => r.SQC_master_id == SQC_id && r.status == 2 && !alreadyPulled).ToList();
                // Status 2 rows go to the second list and grid. The filter also checks
                // alreadyPulled, so a quotation seen before adds no charges.
                foreach (SQC_taxes_tran_tbl items3 in charges)
                {
                    vw_purchase_taxes_tran_tbl vw_perticular_tran1 = new vw_purchase_taxes_tran_tbl();
                    vw_perticular_tran1.id = Convert.ToString(items3.id);
                    vw_perticular_tran1.percent = items3.percent;
                    vw_perticular_tran1.perticular = items3.perticular;
                    vw_perticular_tran1.perticular_on = items3.perticular_on;
                    vw_perticular_tran1.amount = items3.amount;
                    vw_perticular_tran1.plusminus = items3.plusminus;
                    perticular_tran_list1.Add(vw_perticular_tran1);
                }
                datagrid_perticular_1.ItemsSource = perticular_tran_list1;

                // pulling additional information
                SQC_Additional_info_tbl additional_info = vm.SQC_Additional_info_tbl.FirstOrDefault(r => r.SQC_master_id == SQC_id);

                // The additional-info object is created once and reused, so each picked
                // quotation's values are copied onto the same object in turn.
                if (cash_sales_additional_info == null)
                    cash_sales_additional_info = new cash_sales_Additional_info_tbl();

                PropGetSet.CopyPropertyValues(additional_info, cash_sales_additional_info);

                // The control's own SQC_ids records which quotations this bill has drawn from. It
                // is separate from the shared PropGetSet list.
                SQC_ids.Add(SQC_id);
            }

            // calculate runs once, after every picked quotation has been merged.
            calculate();

            // The shared selection is cleared and replaced, so the next click starts with an empty
            // list.
            PropGetSet.SQC_ids.Clear();
            PropGetSet.SQC_ids = new List<long>();
        }

    }
}
