/*
 * Pulls selected sales orders into the current sale and controls which stock grid columns appear.
 * The pull handler opens the order picker modally and then walks the ids left in
 * PropGetSet.SO_ids. For each order it copies the line rows into sales and vw_sales, the status 1
 * and status 2 tax rows into the two particulars grids, and the additional info into
 * sales_additional_info. Header fields come from the first order only. calculate() runs once after
 * every order is processed, and the shared id list is then emptied. The column handler keeps Sr_No
 * and only those other properties listed in txtnameStock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Sql;
using System.Windows;
using System.Windows.Controls;
using System.Data;
using System.Data.SqlClient;
using GalnoTix.model;
using GalnoTix.Popup;
using System.Data.OleDb;

namespace GalnoTix.UserSide
{
    public partial class UCSalesTran : UserControl
    {
        #region Hyperlink Events

        private void hypPullOrder_Click(object sender, RoutedEventArgs e)
        {
            // ShowDialog blocks until the picker closes, so PropGetSet.SO_ids is read only after
            // the selection is finished.
            PullItemSO_Popup win_pur = new PullItemSO_Popup();
            win_pur.ShowDialog();

            // i counts the orders processed so that header fields are taken from the first order
            // alone.
            Int32 i = 0;
            // With a null list the method returns at once, so the header, grids and totals stay as
            // they were and calculate is not called.
            if (PropGetSet.SO_ids == null)
            {
                return;
            }
            foreach (long id in PropGetSet.SO_ids)
            {
                var PO_id = id;
                i++;
                // An order whose lines are already in this sale has its tax and charge rows there
                // too, so they are not added again below.
                bool alreadyPulled = sales.Exists(r => r.SO_master_id == PO_id);
                // ToList takes a snapshot of the matching lines before the loop, because the loop
                // writes remaining_qty back onto the source items.
                foreach (SO_tran_tbl item in vm.SO_tran_tbl.Where(r => r.SO_master_id == PO_id).ToList())
                {
                    sales_tran_tbl db = new sales_tran_tbl();
                    PropGetSet.CopyPropertyValues(item, db);

                    // Example: a remaining of 4 on a Qty of 10 gives a row of Qty 4. A null
                    // remaining is first set to Qty on the source item, so the row keeps the
                    // copied Qty of 10. A remaining of 0 leaves Qty as copied, but the row is
                    // skipped further down.
                    if (item.remaining_qty == null)
                    {
                        item.remaining_qty = item.Qty;
                    }
                    else
                    {
                        if (item.remaining_qty > 0)
                        {
                            db.Qty = item.remaining_qty;
                        }
                    }
                    db.SO_tran_id = item.id;

                    Int64 last_id = 0;
                    try
                    {
                        last_id = vm.sales_tran_tbl.Max(r => r.id);
                    }
                    catch (Exception ex)
                    {
                        last_id = 0;
                    }
                    // The new id goes past the highest saved id plus the largest pending id. For
                    // example, a saved max of 40 with pending ids up to 2 gives 43. Max throws on
                    // an empty table, so the catch starts from 0.
                    db.id = last_id + (sales.Max(r => (long?)r.id) ?? 0) + 1;
                  
                    // A line is added only when it still has quantity left and no row in sales
                    // already points at the same order line, so pulling an order again adds no
                    // duplicate lines.
                    if (item.Qty > 0 && item.remaining_qty>0)
                    {
                        if (sales.Exists(r => r.SO_tran_id == item.id) == false)
                        {
                            db = PropGetSet.Populate_total_for_item(db, db.Credit_Sale_Rate);
                            sales.Add(db);
                        }
                    }
                }

                // The display rows repeat the same quantity, id and duplicate rules, with ids
                // taken from vm.vw_sales_tran and vw_sales.
                foreach (vw_SO_tran item in vm.vw_SO_tran.Where(r => r.SO_master_id == PO_id).ToList())
                {
                    vw_sales_tran db = new vw_sales_tran();
                    PropGetSet.CopyPropertyValues(item, db);

                    if (item.remaining_qty == null)
                    {
                        item.remaining_qty = item.Qty;
                    }
                    else
                    {
                        if (item.remaining_qty > 0)
                        {
                            db.Qty = item.remaining_qty;
                        }
                    }
                    db.SO_tran_id = item.id;

                    Int64 last_id = 0;
                    try
                    {
                        last_id = vm.vw_sales_tran.Max(r => r.id);
                    }
                    catch (Exception ex)
                    {
                        last_id = 0;
                    }
                    db.id = last_id + (vw_sales.Max(r => (long?)r.id) ?? 0) + 1;

                    if (item.Qty > 0 && item.remaining_qty > 0)
                    {
                        if (vw_sales.Exists(r => r.SO_tran_id == item.id) == false)
                        {
                            db = PropGetSet.Populate_total_for_item(db, db.Credit_Sale_Rate);
                            vw_sales.Add(db);
                        }
                    }
                }
                grdrStockReload();

                // Only the first selected order sets the header fields; later orders add lines but
                // leave these values in place.
                if (i == 1)
                {
                    SO_tran_main_tbl s = vm.SO_tran_main_tbl.FirstOrDefault(r => r.id == id);

                    if (s != null)
                    {
                        txt_order_no.Text = s.ref_no;
                        cmb_account.SelectedValue = s.account_id;
                        cmb_godown.SelectedValue = s.godown_id;
                        txt_order_date.Text = Convert.ToString(s.tr_date);
                        txt_dc_no.Text = s.dc_no;
                        txt_dc_date.Text = Convert.ToString(s.dc_date);
                        txt_quatation_no.Text = s.quatation_no;
                        txt_quatation_date.Text = Convert.ToString(s.quatation_date);
                        txt_cash_paid.Text = Convert.ToString(s.cash_paid);
                        txt_due_date.Text = Convert.ToString(s.due_date);
                        chk_manual.IsChecked = s.is_manual;
                        txt_round_off.Text = Convert.ToString(s.round_off);
                    }
                      
                }
                // Status 1 tax rows go to the first particulars grid and status 2 rows, below, go
                // to the second. alreadyPulled excludes both sets, so a repeated pull adds no
                // duplicate charges.
                foreach (SO_taxes_tran_tbl item in vm.SO_taxes_tran_tbl.Where( r => r.SO_master_id == id && r.status == 1 && !alreadyPulled).ToList())
                {
                    vw_purchase_taxes_tran_tbl db = new vw_purchase_taxes_tran_tbl();
                    // The target row keeps its id as text, so the numeric id is converted.
                    db.id = Convert.ToString(item.id);
                    db.percent = item.percent;
                    db.perticular = item.perticular;
                    db.perticular_on = item.perticular_on;
                    db.amount = item.amount;
                    db.plusminus = item.plusminus;

                    perticular_tran_list.Add(db);
                }
                datagrid_perticular.ItemsSource = perticular_tran_list;

                foreach (SO_taxes_tran_tbl item in vm.SO_taxes_tran_tbl.Where(r => r.SO_master_id == id && r.status == 2 && !alreadyPulled).ToList())
                {
                    vw_purchase_taxes_tran_tbl db = new vw_purchase_taxes_tran_tbl();
                    db.id = Convert.ToString(item.id);
                    db.percent = item.percent;
                    db.perticular = item.perticular;
                    db.perticular_on = item.perticular_on;
                    db.amount = item.amount;
                    db.plusminus = item.plusminus;

                    perticular_tran_list1.Add(db);
                }
                datagrid_perticular_1.ItemsSource = perticular_tran_list1;

                // The order's additional info is copied into the single sales_additional_info
                // object, which is created only if none exists yet.
                SO_Additional_info_tbl s1 = vm.SO_Additional_info_tbl.FirstOrDefault(r => r.SO_master_id == id);
                if (sales_additional_info == null)
                {
                    sales_additional_info = new sales_Additional_info_tbl();
                }
                PropGetSet.CopyPropertyValues(s1, sales_additional_info);

                // SO_ids keeps every pulled order id on this control, separately from the shared
                // list cleared below.
                SO_ids.Add(id);
            }
            calculate();
            // Clearing the shared list and then replacing it stops the next pull from reprocessing
            // these orders.
            PropGetSet.SO_ids.Clear();
            PropGetSet.SO_ids = new List<Int64>();
        }

        #endregion

        #region DataGrid Events
        /// <summary>
        /// Only properties found in the first column of txtnameStock keep a column; that entry's
        /// index also picks the header from labelnameStock and marks date columns for dd/MM/yyyy
        /// display. Sr_No is always kept. id is hidden, but like any other property it is still
        /// cancelled unless txtnameStock lists it.
        /// </summary>
        private void grdstockdetail_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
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
            Boolean flag = false;
            for (int i = 0; i < txtnameStock.GetLength(0); i++)
            {
                if (txtnameStock[i, 0] == e.PropertyName)
                {
                    flag = true;
                    e.Column.Header = labelnameStock[i];
                    if (controllertypeStock[i, 0] == "date")
                    {
                        (e.Column as DataGridTextColumn).Binding.StringFormat = "dd/MM/yyyy";
                    }
                }
            }
            if (flag == false)
            {
                e.Cancel = true;
            }
        }
        
        #endregion

    }
}
