/*
 * Pulls accepted quotation orders chosen in a popup into the wholesale cash sale being edited.
 * After the modal dialog closes, the ids it left in the shared PropGetSet.SQC_ids are walked one
 * by one. Each quotation's item lines are copied into both the table rows and the view rows of
 * this bill, its charge rows go into the two charge grids, and its additional info is copied onto
 * the bill. Header fields come from the first quotation only. Totals are recalculated at the end,
 * and the shared id list is emptied so the next pull starts with no ids.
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
    /// <summary>
    /// Interaction logic for UCWCash_SalesTran.xaml
    /// </summary>
    public partial class UCWCash_SalesTran : UserControl
    {
        #region
        //Accepted QuatationOrders Items from SQC_order
        private void hypPullQC_Order_Click(object sender, RoutedEventArgs e)
        {
            //Popup UI opens
                 PullItemSQC_Popup PullSQCPopUpCalling = new PullItemSQC_Popup();
                 // ShowDialog blocks until the popup closes, so SQC_ids is read only after the
                 // user has made a choice.
                 PullSQCPopUpCalling.ShowDialog();

                 // Counts the quotations processed so far, so that header fields are filled from
                 // the first one only.
                 int i = 0;

                //PUll Item from SQC Order
                if (PropGetSet.SQC_ids == null)
                {
                    // Returning here skips calculate and leaves the shared list as it is.
                    return;
                }
                foreach (var oid in PropGetSet.SQC_ids)
                {
                    // i starts at 1 for the first quotation.
                    i++;
                    // A quotation whose lines are already in this bill has its charge rows there
                    // too, so they are not added again below.
                    bool alreadyPulled = wcash_sales.Exists(r => r.SQC_master_id == oid);
                    // Item lines of this quotation as stored in the table, copied below into
                    // wcash_sales.
                    var SQC_tran_tbl_item_det = (from r in vm.SQC_tran_tbl
                                                 where r.SQC_master_id == oid
                                                 select r).ToList();

                    foreach (var item in SQC_tran_tbl_item_det)
                    {
                        wcash_sales_tran_tbl salesTran = new wcash_sales_tran_tbl();
                        // The copy starts with all matching values from the quotation line,
                        // including its Qty and rate, before quantity and id are adjusted.
                        PropGetSet.CopyPropertyValues(item, salesTran);


                        // If the line has never been partly invoiced, remaining_qty is set on the
                        // source row to its full Qty, so the copied Qty stands and the check below
                        // passes. A positive remaining quantity replaces the copied Qty, e.g. Qty
                        // 10 with 4 remaining gives a sale row of 4.
                        if (item.remaining_qty == null)
                        {
                            item.remaining_qty = item.Qty;
                        }
                        else if (item.remaining_qty > 0)
                        {
                            salesTran.Qty = item.remaining_qty;
                        }
                        // Links the sale row back to its quotation line; the duplicate check below
                        // depends on this link.
                        salesTran.SQC_tran_id = item.id;


                        long max_id = 0;
                        try
                        {
                            max_id = vm.wcash_sales_tran_tbl.Max(r => r.id);
                        }
                        catch (System.Exception)
                        {
                            max_id = 0;
                        }

                        // Ids are made unique in memory as the stored maximum plus the largest id
                        // already in the list plus one, e.g. max 40 with list ids up to 2 gives
                        // 43. With no stored rows Max throws and the base falls back to 0.
                        salesTran.id = max_id + (wcash_sales.Max(r => (long?)r.id) ?? 0) + 1;

                       
                        // A line is added only if it still has quantity left and the same
                        // quotation line is not already in the bill, so pulling one quotation
                        // twice adds no duplicate rows. A row failing this check is dropped along
                        // with the id computed for it.
                        if (item.Qty > 0 && item.remaining_qty > 0 && !wcash_sales.Exists(r => r.SQC_tran_id == item.id))
                        {
                            // Works out the row's totals from the wholesale cash rate before it
                            // enters the list.
                            salesTran = PropGetSet.Populate_total_for_item(salesTran, salesTran.Wolesale_Cash_Sale_Rate);

                            wcash_sales.Add(salesTran);
                        }
                    }

                    // View rows follow the same quantity, id and duplicate rules as the table
                    // rows, but are kept in vw_wcash_sales and take their id base from the view's
                    // stored maximum.
                    var vw_SQC_tran_item_det = (from r in vm.vw_SQC_tran
                                                where r.SQC_master_id == oid
                                                select r).ToList();



                    foreach (var item in vw_SQC_tran_item_det)
                    {

                        vw_wcash_sales_tran salesTran = new vw_wcash_sales_tran();
                        PropGetSet.CopyPropertyValues(item, salesTran);


                        if (item.remaining_qty == null)
                        {
                            item.remaining_qty = item.Qty;
                        }
                        else if (item.remaining_qty > 0)
                        {
                            salesTran.Qty = item.remaining_qty;
                        }

                        salesTran.SQC_tran_id = item.id;


                        long max_id = 0;
                        try
                        {
                            max_id = vm.vw_wcash_sales_tran.Max(r => r.id);
                        }
                        catch (System.Exception)
                        {
                            max_id = 0;
                        }

                        salesTran.id = max_id + (vw_wcash_sales.Max(r => (long?)r.id) ?? 0) + 1;


                        if (item.Qty > 0 && item.remaining_qty > 0 && !vw_wcash_sales.Exists(r => r.SQC_tran_id == item.id))
                        {
                            salesTran = PropGetSet.Populate_total_for_item(salesTran, salesTran.Wolesale_Cash_Sale_Rate);

                            vw_wcash_sales.Add(salesTran);
                        }
                    }

                    // Refreshes the grid after each quotation's rows are added.
                    grdrStockReload();

                    #region header_details
                    // With several quotations, the account, godown, DC, quotation and payment
                    // fields all come from the first one; later quotations only add lines and
                    // charges.
                    if (i == 1)
                    {
                        var SQC_main_tbl_det = vm.SQC_tran_main_tbl.FirstOrDefault(r => r.id == oid);
                        if (SQC_main_tbl_det != null)
                        {
                            //Header - DC_no, DC_Date, "Order Date"
                            cmb_account.SelectedValue = SQC_main_tbl_det.account_id;
                            cmb_godown.SelectedValue = SQC_main_tbl_det.godown_id;
                            txt_dc_no.Text = SQC_main_tbl_det.dc_no;
                            txt_dc_date.Text = Convert.ToString(SQC_main_tbl_det.dc_date);
                            txt_quatation_no.Text = SQC_main_tbl_det.ref_no;
                            txt_quatation_date.Text = Convert.ToString(SQC_main_tbl_det.tr_date);
                            txt_cash_paid.Text = Convert.ToString(SQC_main_tbl_det.cash_paid);
                            txt_due_date.Text = Convert.ToString(SQC_main_tbl_det.due_date);
                            chk_manual.IsChecked = SQC_main_tbl_det.is_manual;
                            txt_round_off.Text = Convert.ToString(SQC_main_tbl_det.round_off);

                        }
                    }
                    #endregion


                    //For Perticular_Amount
                    var perticular_list = (from r in vm.SQC_taxes_tran_tbl
                                           where r.SQC_master_id == oid && r.status == 1 && !alreadyPulled
                                           select r).ToList();

                    // Charge rows with status 1 go to the first charge grid and status 2 rows to
                    // the second. The alreadyPulled term in the queries makes both lists empty for
                    // a quotation whose lines were already in the bill. Both lists grow across
                    // quotations, so the charges of every selected quotation are shown together.
                    foreach (var r in perticular_list)
                    {
                        vw_purchase_taxes_tran_tbl vr = new vw_purchase_taxes_tran_tbl();
                        vr.id = Convert.ToString(r.id);
                        vr.percent = r.percent;
                        vr.perticular = r.perticular;
                        vr.perticular_on = r.perticular_on;
                        vr.amount = r.amount;
                        vr.plusminus = r.plusminus;

                        perticular_tran_list.Add(vr);


                    }
                    // The grid is bound to the same list after each quotation, so it shows every
                    // charge added so far.
                    datagrid_perticular.ItemsSource = perticular_tran_list;
                    

                    var perticular_list1 = (from r in vm.SQC_taxes_tran_tbl
                                            where r.SQC_master_id == oid && r.status == 2 && !alreadyPulled
                                            select r).ToList();

                    foreach (var r in perticular_list1)
                    {
                        vw_purchase_taxes_tran_tbl vr = new vw_purchase_taxes_tran_tbl();
                        vr.id = Convert.ToString(r.id);
                        vr.percent = r.percent;
                        vr.perticular = r.perticular;
                        vr.perticular_on = r.perticular_on;
                        vr.amount = r.amount;
                        vr.plusminus = r.plusminus;

                        perticular_tran_list1.Add(vr);


                    }

                    datagrid_perticular_1.ItemsSource = perticular_tran_list1;

                    var SQC_additional_info_tbl_det = (from r in vm.SQC_Additional_info_tbl
                                                           where r.SQC_master_id == oid
                                                           select r).FirstOrDefault();

                    // The additional info object is created once and then overwritten by each
                    // quotation in turn, so with several quotations the last one's values remain.
                    if (wcash_sales_additional_info == null)
                    {
                        wcash_sales_additional_info = new wcash_sales_Additional_info_tbl();
                    }

                    PropGetSet.CopyPropertyValues(SQC_additional_info_tbl_det, wcash_sales_additional_info);

                    // This control's own SQC_ids records every quotation pulled into the bill.
                    SQC_ids.Add(oid);

                }

            //Calling Pucalculation fucntion
            calculate();
            // Emptying and replacing the shared list means a later click sees only the ids chosen
            // in its own popup.
            PropGetSet.SQC_ids.Clear();
            PropGetSet.SQC_ids = new List<long>();

        }
        #endregion



    }

}
