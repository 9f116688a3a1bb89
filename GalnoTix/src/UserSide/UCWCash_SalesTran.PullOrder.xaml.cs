using GalnoTix.model;
using GalnoTix.Popup;
using Microsoft.CSharp.RuntimeBinder;
using Syncfusion.ReportWriter;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCWCash_SalesTran.xaml
    /// </summary>
    public partial class UCWCash_SalesTran : UserControl
    {
        private void hypPullOrder_Click(object sender, RoutedEventArgs e)
        {
            // ShowDialog blocks until the popup closes, so the ids it leaves in PropGetSet.SO_ids
            // are read only after that.
            PullItemSO_Popup prts = new PullItemSO_Popup();
            prts.ShowDialog();
            // i counts the orders handled, so the header fields below are filled from the first
            // one alone.
            int i = 0;
            if (PropGetSet.SO_ids == null)
            {
                return;
            }
            foreach (var SO_id in PropGetSet.SO_ids)
            {
                i++;
                // An order whose lines are already in this bill has its tax and charge rows there
                // too, so they are not added again below.
                bool alreadyPulled = wcash_sales.Exists(r => r.SO_master_id == SO_id);
        
                // Each order line becomes a new bill line with the same property values; its own
                // id is kept in SO_tran_id so a line already pulled is not added twice.
                foreach (var item in vm.SO_tran_tbl.Where(r => r.SO_master_id == SO_id).ToList())   
                {
                    var line = new wcash_sales_tran_tbl();
                    PropGetSet.CopyPropertyValues(item, line);
                    // A null remaining_qty is treated as the full Qty and written back to the
                    // order line so the check below sees it; a positive one replaces the copied
                    // Qty, so an order of 10 with 4 remaining gives a bill line of 4.
                    if(item.remaining_qty == null)
                    {
                        item.remaining_qty = item.Qty;
                    }
                    else if( item.remaining_qty > 0)
                    {
                        line.Qty = item.remaining_qty;
                    }
                    
                    line.SO_tran_id = item.id;
                    long id = 0;
                    try
                    {
                        // Max on an empty sequence throws, so the catch makes 0 the base id when
                        // nothing is stored yet.
                        id = vm.wcash_sales_tran_tbl.Max(r => r.id);
                    }
                    catch (Exception)
                    {
                        id = 0;
                    }
                    // New ids run on past the stored maximum and the largest id already in the
                    // list. For example, with a stored max of 20 and list ids up to 3, the new id
                    // is 24.
                    line.id = (id + (wcash_sales.Max(r => (long?)r.id) ?? 0)) + 1;
                    // Lines with zero quantity or nothing remaining are skipped;
                    // Populate_total_for_item works out the line totals from the wholesale cash
                    // rate before the line is added.
                    if (item.Qty > 0 && item.remaining_qty > 0)
                    {
                        if (!wcash_sales.Exists(r => r.SO_tran_id == item.id))
                        {
                            line = PropGetSet.Populate_total_for_item(line, line.Wolesale_Cash_Sale_Rate);
                            wcash_sales.Add(line);
                        }

                    }

                }
                // Repeats the same steps for the view rows used for display, with ids and
                // duplicates checked against vw_wcash_sales instead.
                foreach (var item in vm.vw_SO_tran.Where(r => r.SO_master_id == SO_id).ToList())
                {
                    var lineView = new vw_wcash_sales_tran();
                    PropGetSet.CopyPropertyValues(item, lineView);
                    if (item.remaining_qty == null)
                    {
                        item.remaining_qty = item.Qty;
                    }
                    else if (item.remaining_qty > 0)
                    {
                        lineView.Qty = item.remaining_qty;
                    }

                    lineView.SO_tran_id = item.id;
                    long id = 0;
                    try
                    {
                        id = vm.vw_wcash_sales_tran.Max(r => r.id);
                    }
                    catch (Exception)
                    {
                        id = 0;
                    }
                    lineView.id = (id + (vw_wcash_sales.Max(r => (long?)r.id) ?? 0)) + 1;
                    if (item.Qty > 0 && item.remaining_qty > 0)
                    {
                        if (!vw_wcash_sales.Exists(r => r.SO_tran_id == item.id))
                        {
                            lineView = PropGetSet.Populate_total_for_item(lineView, lineView.Wolesale_Cash_Sale_Rate);
                            vw_wcash_sales.Add(lineView);
                        }
                    }

                }

                // Reloads the stock grid after each order's lines are added.
                grdrStockReload();
                if (i == 1)
                {
                    // Only the first order's header is shown; with two orders picked, the order
                    // number, account, godown and dates come from the first, and the later one
                    // leaves them as they are.
                    var item1 = vm.SO_tran_main_tbl.FirstOrDefault(r => r.id == SO_id);

                    if (item1 != null)
                    {
                        txt_order_no.Text = item1.ref_no;
                        cmb_account.SelectedValue = item1.account_id;
                        cmb_godown.SelectedValue = item1.godown_id;
                        txt_order_date.Text = Convert.ToString(item1.tr_date);
                        txt_dc_no.Text = item1.dc_no;
                        txt_dc_date.Text = Convert.ToString(item1.dc_date);
                        txt_quatation_no.Text = item1.quatation_no;
                        txt_quatation_date.Text = Convert.ToString(item1.quatation_date);
                        txt_cash_paid.Text = Convert.ToString(item1.cash_paid);
                        txt_due_date.Text = Convert.ToString(item1.due_date);
                        chk_manual.IsChecked = item1.is_manual;
                        txt_round_off.Text = Convert.ToString(item1.round_off);
                    }

                }


                // Status 1 rows go to the first particulars grid and status 2 rows to the second;
                // ids are stored as strings in the shared view type.
                foreach (var item in vm.SO_taxes_tran_tbl.Where(r => r.SO_master_id == SO_id && r.status == 1 && !alreadyPulled).ToList())
                {
                    var obj = new vw_purchase_taxes_tran_tbl();
                    obj.id = Convert.ToString(item.id);
                    obj.percent = item.percent;
                    obj.perticular = item.perticular;
                    obj.perticular_on = item.perticular_on;
                    obj.amount = item.amount;
                    obj.plusminus = item.plusminus;
                    perticular_tran_list.Add(obj);
                }
                foreach (var item in vm.SO_taxes_tran_tbl.Where(r => r.SO_master_id == SO_id && r.status == 2 && !alreadyPulled).ToList())
                {
                    var obj = new vw_purchase_taxes_tran_tbl();
                    obj.id = Convert.ToString(item.id);
                    obj.percent = item.percent;
                    obj.perticular = item.perticular;
                    obj.perticular_on = item.perticular_on;
                    obj.amount = item.amount;
                    obj.plusminus = item.plusminus;
                    perticular_tran_list1.Add(obj);
                }
                // Rebinding after each order makes both grids show the rows just added.
                datagrid_perticular.ItemsSource = perticular_tran_list;
                datagrid_perticular_1.ItemsSource = perticular_tran_list1;
                // Each order overwrites the additional info, so with several orders the last one's
                // values remain.
                var wcash_sales_prt = vm.SO_Additional_info_tbl.FirstOrDefault(r => r.SO_master_id == SO_id);
                // The target is created once if absent, so later copies reuse the same object.
                if (wcash_sales_additional_info == null)
                {
                    wcash_sales_additional_info = new wcash_sales_Additional_info_tbl();
                }
                PropGetSet.CopyPropertyValues(wcash_sales_prt, wcash_sales_additional_info);

                // Records the order id in this control's own list, separate from the shared one
                // that is cleared below.
                SO_ids.Add(SO_id);
            }

            // Totals are recomputed once after all orders are pulled; the shared id list is then
            // emptied and replaced so the next popup starts with no picks.
            calculate();
            PropGetSet.SO_ids.Clear();
            PropGetSet.SO_ids = new System.Collections.Generic.List<long>();
        }


        private void grdstockdetail_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            // The id column stays in the grid but hidden; it is kept only if id also appears in
            // txtnameStock, since the check at the end cancels any property not found there.
            if (e.PropertyName.ToString() == "id")
            {
                e.Column.Visibility = Visibility.Hidden;
                e.Cancel = false;
            }
            if (e.PropertyName.ToString() == "Sr_No")
            {
                e.Cancel = false;
                return;
            }

            bool flg = false;
            // The first column of txtnameStock holds property names; a match takes its header from
            // labelnameStock at the same index, and a date type shows values as day/month/year.
            for (int i = 0; i < txtnameStock.GetLength(0); i++)
            {
                if (txtnameStock[i, 0] == e.PropertyName)
                {
                    flg = true;
                    e.Column.Header = labelnameStock[i];

                    if (controllertypeStock[i, 0] == "date")
                    {
                        (e.Column as DataGridTextColumn).Binding.StringFormat = "dd/MM/yyyy";
                    }
                }
            }
            // Properties with no entry in txtnameStock get no column.
            if (flg == false)
            {
                e.Cancel = true;
            }
        }
    }
}
