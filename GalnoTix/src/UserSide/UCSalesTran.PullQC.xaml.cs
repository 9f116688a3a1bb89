/*
 * After a modal popup closes, pulls the sale quotations whose ids it left in PropGetSet.SQC_ids
 * into the current sale. Each quotation's lines are copied twice, as table rows into sales and as
 * view rows into vw_sales, each with a temporary id and totals at the credit sale rate. A line is
 * skipped if it has no quantity left or is already in the sale. Only the first quotation fills the
 * header fields. Its tax and charge rows go to two grids, its additional info is copied, and its
 * id is recorded; calculate then runs once and the shared id list is emptied.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity.Validation;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using GalnoTix.model;
using GalnoTix.Popup;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCSalesTran.xaml
    /// </summary>
    public partial class UCSalesTran
    {
        #region Sale Quotation
        /// <summary>
        /// Handles the pull-quotation link: shows the picker, then merges every chosen quotation
        /// into this sale before recalculating.
        /// </summary>
        private void hypPullQC_Order_Click(object sender, RoutedEventArgs e)
        {
           
            // ShowDialog blocks until the popup closes, so the ids are read only after the user
            // has chosen.
            new PullItemSQC_Popup().ShowDialog();
            int count = 0;

            // A null list means nothing was chosen; returning here skips calculate and leaves the
            // shared list as it is.
            if (PropGetSet.SQC_ids == null)
                return;

            foreach (long item_SQC_ids in PropGetSet.SQC_ids)
            {
                long sqc_id = item_SQC_ids;

                // The counter marks the first quotation, which alone sets the header fields below.
                count++;
                // A quotation whose lines are already in this sale has its tax and charge rows
                // there too, so they are not added again below.
                bool alreadyPulled = sales.Exists(r => r.SQC_master_id == sqc_id);

                foreach (var item in vm.SQC_tran_tbl.Where(r => r.SQC_master_id == sqc_id).ToList())
                {
                    sales_tran_tbl sales_tran_curr = new sales_tran_tbl();
                    // The copy starts from the quotation line; only Qty, SQC_tran_id and id are
                    // overridden afterwards.
                    PropGetSet.CopyPropertyValues(item, sales_tran_curr);

                    // A null remaining quantity is set to the full Qty on the quotation row
                    // itself. For example, Qty 10 with remaining null keeps 10; remaining 4 gives
                    // the new line Qty 4; remaining 0 keeps Qty 10, but the check further down
                    // drops the line.
                    if (item.remaining_qty == null)
                    {
                        item.remaining_qty = item.Qty;
                    }
                    else if (item.remaining_qty > 0)
                    {
                        sales_tran_curr.Qty = item.remaining_qty;
                    }

                    sales_tran_curr.SQC_tran_id = item.id;

                    long maxId = 0;
                    try
                    {
                        // Max over an empty set of non-nullable ids throws, so an empty table
                        // falls back to 0.
                        maxId = vm.sales_tran_tbl.Max(r => r.id);
                    }
                    catch (Exception)
                    {
                        maxId = 0;
                    }

                    // Temporary id: the highest stored id plus the highest id in the list plus
                    // one, e.g. max 40 with list ids up to 3 gives 44, so new lines don't collide
                    // with each other or with saved rows.
                    sales_tran_curr.id = maxId + (sales.Max(r => (long?)r.id) ?? 0) + 1;

                    if (item.Qty > 0 && item.remaining_qty > 0)
                    {
                        // A quotation line already linked through SQC_tran_id is not added again,
                        // so pulling the same quotation twice adds no duplicates.
                        if (!(sales.Exists(r => r.SQC_tran_id == item.id)))
                        {
                            sales_tran_curr = PropGetSet.Populate_total_for_item(sales_tran_curr, sales_tran_curr.Credit_Sale_Rate);
                            sales.Add(sales_tran_curr);
                        }
                    }
                }

                // Repeats the same steps for the view rows so that vw_sales stays in step with
                // sales.
                foreach (var item in vm.vw_SQC_tran.Where(r => r.SQC_master_id == sqc_id).ToList())
                {
                    vw_sales_tran vw_sales_curr = new vw_sales_tran();
                    PropGetSet.CopyPropertyValues(item, vw_sales_curr);

                    if (item.remaining_qty == null)
                    {
                        item.remaining_qty = item.Qty;
                    }
                    else if (item.remaining_qty > 0)
                    {
                        vw_sales_curr.Qty = item.remaining_qty;
                    }

                    vw_sales_curr.SQC_tran_id = item.id;

                    long maxId = 0;
                    try
                    {
                        maxId = vm.vw_sales_tran.Max(r => r.id);
                    }
                    catch (Exception)
                    {
                        maxId = 0;
                    }

                    vw_sales_curr.id = maxId + (vw_sales.Max(r => (long?)r.id) ?? 0) + 1;

                    if (item.Qty > 0 && item.remaining_qty > 0)
                    {
                        if (!(vw_sales.Exists(r => r.SQC_tran_id == item.id)))
                        {
                            vw_sales_curr = PropGetSet.Populate_total_for_item(vw_sales_curr, vw_sales_curr.Credit_Sale_Rate);                            
                            vw_sales.Add(vw_sales_curr);
                        }
                    }
                }

                // Refreshes the line grid after each quotation's lines are added.
                grdrStockReload();

                // Header values come only from the first quotation; later ones add lines but don't
                // overwrite these fields.
                if (count == 1)
                {
                    var purchase_main_table_details = vm.SQC_tran_main_tbl.FirstOrDefault(r => r.id == sqc_id);
                    if (purchase_main_table_details != null)
                    {
                        cmb_account.SelectedValue = purchase_main_table_details.account_id;
                        cmb_godown.SelectedValue = purchase_main_table_details.godown_id;
                        txt_dc_no.Text = purchase_main_table_details.dc_no;
                        txt_dc_date.Text = Convert.ToString(purchase_main_table_details.dc_date);
                        txt_quatation_no.Text = purchase_main_table_details.ref_no;
                        txt_quatation_date.Text = Convert.ToString(purchase_main_table_details.tr_date);
                        txt_cash_paid.Text = Convert.ToString(purchase_main_table_details.cash_paid);
                        txt_due_date.Text = Convert.ToString(purchase_main_table_details.due_date);
                        chk_manual.IsChecked = purchase_main_table_details.is_manual;
                        txt_round_off.Text = Convert.ToString(purchase_main_table_details.round_off);
                    }
                }

                // Rows with status 1 go to the first charges grid. A quotation that was already
                // pulled contributes none, since alreadyPulled makes the filter false.
                foreach (var SQC_taxes_tran_master in vm.SQC_taxes_tran_tbl.Where(r=>r.SQC_master_id==sqc_id  && r.status == 1 && !alreadyPulled).ToList())
                {
                    var db = new vw_purchase_taxes_tran_tbl();
                    db.id = Convert.ToString(SQC_taxes_tran_master.id);
                    db.percent = SQC_taxes_tran_master.percent;
                    db.perticular = SQC_taxes_tran_master.perticular;
                    db.perticular_on = SQC_taxes_tran_master.perticular_on;
                    db.amount = SQC_taxes_tran_master.amount;
                    db.plusminus = SQC_taxes_tran_master.plusminus;
                    perticular_tran_list.Add(db);
                }

                // Rebinds the grid so that it shows the rows just appended.
                datagrid_perticular.ItemsSource = perticular_tran_list;

                // Rows with status 2 go to the second list and grid, under the same rule.
                foreach (var purchase_taxes_tran_master in vm.SQC_taxes_tran_tbl.Where(r => r.SQC_master_id == sqc_id && r.status == 2 && !alreadyPulled).ToList())
                {
                    var db = new vw_purchase_taxes_tran_tbl();
                    db.id = Convert.ToString(purchase_taxes_tran_master.id);
                    db.percent = purchase_taxes_tran_master.percent;
                    db.perticular = purchase_taxes_tran_master.perticular;
                    db.perticular_on = purchase_taxes_tran_master.perticular_on;
                    db.amount = purchase_taxes_tran_master.amount;
                    db.plusminus = purchase_taxes_tran_master.plusminus;
                    perticular_tran_list1.Add(db);
                }

                datagrid_perticular_1.ItemsSource = perticular_tran_list1;

                //Get Additional info
                var sales_additional_info_details = vm.SQC_Additional_info_tbl.FirstOrDefault(r => r.SQC_master_id == sqc_id);


                // Creates the target only when none exists yet. With several quotations, each one
                // copies over the same object in turn.
                if (sales_additional_info == null)
                    sales_additional_info = new sales_Additional_info_tbl();

                PropGetSet.CopyPropertyValues(sales_additional_info_details, sales_additional_info);

                // Records which quotations this sale was built from.
                SQC_ids.Add(sqc_id);
            }

            // Totals are computed once, after all quotations have been merged.
            calculate();

            // Empties and replaces the shared list, so the next pull starts from no ids.
            PropGetSet.SQC_ids.Clear();
            PropGetSet.SQC_ids = new List<long>();
        }
        #endregion
    }
}
