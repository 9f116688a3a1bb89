/*
 * Pulls lines from one or more saved quotations (the SQC tables) into the wholesale sale being
 * edited. The click handler shows PullItemSQC_Popup modally and then reads the chosen master ids
 * from the shared PropGetSet.SQC_ids list. For each id it appends item rows to both the wholesales
 * and vw_wholesales grids, fills the header controls from the first id, adds tax and charge rows
 * and copies the additional info. After the loop it recalculates totals once and resets the shared
 * id list.
 */
using GalnoTix.model;
using GalnoTix.Popup;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCWholeSalesTran.xaml
    /// </summary>
    public partial class UCWholeSalesTran : UserControl
    {
        #region Events
        private void hypPullQC_Order_Click(object sender, RoutedEventArgs e)
        {
            PullItemSQC_Popup service_wind = new PullItemSQC_Popup();
            service_wind.ShowDialog();
            // i counts the ids handled so far; only the first one (i == 1) sets the header fields
            // below.
            int i = 0;
            // A null list leaves the sale untouched: no rows are added and calculate() is not run.
            if (PropGetSet.SQC_ids == null)
            {
                return;
            }
            foreach (var item_id in PropGetSet.SQC_ids)
            {
                i++;
                // A quotation whose lines are already in this sale has its tax and charge rows
                // there too, so they are not added again below.
                bool alreadyPulled = wholesales.Exists(r => r.SQC_master_id == item_id);
                // Each stored line of the quotation becomes a new sale line. alreadyPulled was
                // read before these lines are added, so it reflects earlier pulls only.
                foreach (SQC_tran_tbl item in vm.SQC_tran_tbl.Where(r => r.SQC_master_id == item_id).ToList())
                {
                    wholesales_tran_tbl Wholesale_Item = new wholesales_tran_tbl();
                    PropGetSet.CopyPropertyValues(item, Wholesale_Item);
                    // A null remaining_qty is set to Qty on the source row, and the new line keeps
                    // the copied quantity. A positive value becomes the line's Qty, e.g. Qty 10
                    // with 4 remaining gives a line of 4.
                    if (item.remaining_qty == null)
                    {
                        item.remaining_qty = item.Qty;
                    }
                    else if (item.remaining_qty > 0)
                    {
                        Wholesale_Item.Qty = item.remaining_qty;
                    }
                    // SQC_tran_id links the sale line back to its quotation line, and the
                    // duplicate check before the add uses it.
                    Wholesale_Item.SQC_tran_id = item.id;
                    long MaxId = 0;
                    try
                    {
                        // Max throws on an empty table, so the catch makes the first id 0 + the
                        // largest pending id + 1.
                        MaxId = vm.wholesales_tran_tbl.Max(r => r.id);
                    }
                    catch (Exception)
                    {
                        MaxId = 0;
                    }
                    // Ids for unsaved rows run on from the stored maximum by the largest id already
                    // in the grid, e.g. max 40 with pending ids up to 3 gives 44.
                    Wholesale_Item.id = MaxId + (wholesales.Max(r => (long?)r.id) ?? 0) + 1;
                    // A line is added only if it has quantity left and its quotation line is not
                    // already in the grid, so picking the same quotation twice adds no duplicates.
                    // A line with remaining_qty 0 is skipped.
                    if (item.Qty > 0 && item.remaining_qty > 0 && (!(wholesales.Exists(r => r.SQC_tran_id == item.id))))
                    {
                        Wholesale_Item.Wolesale_Credit_Sale_Rate = item.Credit_Sale_Rate;
                        // The rate is set first because it is passed to Populate_total_for_item,
                        // and the object that call returns is the one added to the grid.
                        Wholesale_Item = PropGetSet.Populate_total_for_item(Wholesale_Item, Wholesale_Item.Wolesale_Credit_Sale_Rate);
                        wholesales.Add(Wholesale_Item);
                    }
                }
                // The same copy, quantity, id and duplicate steps run for the view rows, which
                // fill vw_wholesales with ids based on vw_wholesales_tran.
                foreach (vw_SQC_tran item in vm.vw_SQC_tran.Where(r => r.SQC_master_id == item_id).ToList())
                {
                    vw_wholesales_tran Wholesale_Item = new vw_wholesales_tran();
                    PropGetSet.CopyPropertyValues(item, Wholesale_Item);
                    if (item.remaining_qty == null)
                    {
                        item.remaining_qty = item.Qty;
                    }
                    else if (item.remaining_qty > 0)
                    {
                        Wholesale_Item.Qty = item.remaining_qty;
                    }
                    Wholesale_Item.SQC_tran_id = item.id;
                    long MaxId = 0;
                    try
                    {
                        MaxId = vm.vw_wholesales_tran.Max(r => r.id);
                    }
                    catch (Exception)
                    {
                        MaxId = 0;
                    }
                    Wholesale_Item.id = MaxId + (vw_wholesales.Max(r => (long?)r.id) ?? 0) + 1;
                    if (item.Qty > 0 && item.remaining_qty > 0 && (!(vw_wholesales.Exists(r => r.SQC_tran_id == item.id))))
                    {
                        Wholesale_Item.Wolesale_Credit_Sale_Rate = item.Credit_Sale_Rate;
                        Wholesale_Item = PropGetSet.Populate_total_for_item(Wholesale_Item, Wholesale_Item.Wolesale_Credit_Sale_Rate);
                        vw_wholesales.Add(Wholesale_Item);
                    }
                }
                // The stock grid is reloaded after each quotation's lines are in.
                grdrStockReload();
                // Header fields come only from the first selected quotation; later ones add lines,
                // taxes and charges but do not overwrite them.
                if (i == 1)
                {
                    SQC_tran_main_tbl tran_master_item = vm.SQC_tran_main_tbl.FirstOrDefault(r => r.id == item_id);
                    if (tran_master_item != null)
                    {
                        cmb_account.SelectedValue = tran_master_item.account_id;
                        cmb_godown.SelectedValue = tran_master_item.godown_id;
                        txt_dc_no.Text = tran_master_item.dc_no;
                        txt_dc_date.Text = Convert.ToString(tran_master_item.dc_date);
                        txt_quatation_no.Text = tran_master_item.ref_no;
                        txt_quatation_date.Text = Convert.ToString(tran_master_item.tr_date);
                        txt_cash_paid.Text = Convert.ToString(tran_master_item.cash_paid);
                        txt_due_date.Text = Convert.ToString(tran_master_item.due_date);
                        chk_manual.IsChecked = tran_master_item.is_manual;
                        txt_round_off.Text = Convert.ToString(tran_master_item.round_off);
                    }
                }
                // Rows with status 1 go to the first charge grid and status 2 rows to the second.
                // Both are skipped for a quotation already pulled, and their ids are stored as
                // strings.
                foreach (SQC_taxes_tran_tbl item in vm.SQC_taxes_tran_tbl.Where(r => r.SQC_master_id == item_id && r.status == 1 && !alreadyPulled).ToList())
                {
                    GalnoTix.model.vw_purchase_taxes_tran_tbl o = new GalnoTix.model.vw_purchase_taxes_tran_tbl();
                    o.id = Convert.ToString(item.id);
                    o.percent = item.percent;
                    o.perticular = item.perticular;
                    o.perticular_on = item.perticular_on;
                    o.amount = item.amount;
                    o.plusminus = item.plusminus;
                    perticular_tran_list.Add(o);
                }
                // ItemsSource is set to the same list each time, so the grid shows every row added
                // across all ids.
                datagrid_perticular.ItemsSource = perticular_tran_list;
                foreach (SQC_taxes_tran_tbl item in vm.SQC_taxes_tran_tbl.Where(r => r.SQC_master_id == item_id && r.status == 2 && !alreadyPulled).ToList())
                {
                    GalnoTix.model.vw_purchase_taxes_tran_tbl o = new GalnoTix.model.vw_purchase_taxes_tran_tbl();
                    o.id = Convert.ToString(item.id);
                    o.percent = item.percent;
                    o.perticular = item.perticular;
                    o.perticular_on = item.perticular_on;
                    o.amount = item.amount;
                    o.plusminus = item.plusminus;
                    perticular_tran_list1.Add(o);
                }
                datagrid_perticular_1.ItemsSource = perticular_tran_list1;
                SQC_Additional_info_tbl po_info = vm.SQC_Additional_info_tbl.FirstOrDefault(r => r.SQC_master_id == item_id);
                // The additional info record is created only once, and each quotation's info is
                // then copied onto that same record in turn.
                if (wholesales_additional_info == null)
                {
                    wholesales_additional_info = new wholesales_Additional_info_tbl();
                }
                PropGetSet.CopyPropertyValues(po_info, wholesales_additional_info);
                // The id is kept in this control's own SQC_ids list, which is separate from the
                // shared PropGetSet list cleared below.
                SQC_ids.Add(item_id);
            }
            // Totals are recalculated once, after every selected quotation has been pulled.
            calculate();
            // Clearing empties the shared list for any other holder of it, and the fresh list lets
            // the next pull start empty.
            PropGetSet.SQC_ids.Clear();
            PropGetSet.SQC_ids = new List<long>();
        }
        #endregion
    }
}
