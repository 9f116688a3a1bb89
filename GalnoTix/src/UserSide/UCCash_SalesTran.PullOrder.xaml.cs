using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Linq;
using System.Windows.Data;
using Syncfusion.UI.Xaml.Grid;
using System.Windows.Threading;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using System.Data;
using Syncfusion.ReportWriter;
using System.Data.Entity;
using Syncfusion.Pdf.Parsing;
using log4net;
using GalnoTix.model;
using MessageBox = System.Windows.MessageBox;
using Syncfusion.XlsIO;
using GalnoTix.Popup;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCCash_SalesTran.xaml
    /// </summary>
    public partial class UCCash_SalesTran : UserControl
    {
        /// <summary>
        /// Walks controllertypeStock and, for each "cmb" row, loads the table named in column 1
        /// into the next combo in cboxStock. x counts only cmb rows, so combos follow the order of
        /// cmb rows rather than i. For example, with rows 0 and 2 as "cmb" and row 1 as another
        /// type, those rows fill cboxStock[0] and cboxStock[1].
        /// </summary>
        private void ReloadAllCmbForStock()
        {
            KDEDBContext vm = new GalnoTix.KDEDBContext(PropGetSet.Server);
            int x = 0;
            for (int i = 0; i < (controllertypeStock.GetLength(0)); i++)
            {
                if (controllertypeStock[i, 0] == "cmb")
                {
                    string tablename = controllertypeStock[i, 1];
                    System.Collections.ObjectModel.ObservableCollection<cmbDummy> vdata = vm.GetTable(tablename);
                    // A missing table still advances x, so later combos stay matched to their
                    // rows; this combo keeps its previous items.
                    if (vdata == null)
                    {
                        x = x + 1;
                        continue;
                    }
                    cboxStock[x].ItemsSource = vdata.ToList();
                    // The godown and location combos start on their first item.
                    if (cboxStock[x].Name == "godown")
                    {
                        cboxStock[x].SelectedIndex = 0;
                    }
                    if (cboxStock[x].Name == "location")
                    {
                        cboxStock[x].SelectedIndex = 0;
                    }
                    x = x + 1;
                }
            }
        }

        /// <summary>
        /// Shows the popup modally and then reads PropGetSet.SO_ids; null means nothing was chosen,
        /// and the method returns before changing the bill. i counts the orders processed so far,
        /// so only the first order fills the header fields.
        /// </summary>
        private void hypPullOrder_Click(object sender, RoutedEventArgs e)
        {
            PullItemSO_Popup pullItemSO_Popup = new PullItemSO_Popup();
            pullItemSO_Popup.ShowDialog();
            int i = 0;
            if(PropGetSet.SO_ids == null)
            {
                return;
            }

            foreach (long id in PropGetSet.SO_ids)
            {
                i++;
                // An order whose lines are already in this bill has its tax and charge rows there
                // too, so they are not added again below.
                bool alreadyPulled = cash_sales.Exists(r => r.SO_master_id == id);

                var SO_tran_list = vm.SO_tran_tbl.Where(r => r.SO_master_id == id).ToList();

                foreach (var SO_tran in SO_tran_list)
                {
                    cash_sales_tran_tbl crt = new cash_sales_tran_tbl();
                    PropGetSet.CopyPropertyValues(SO_tran, crt);

                    // A null remaining quantity is treated as the full ordered quantity and is
                    // written back to the loaded order line. A positive remaining quantity
                    // replaces the copied Qty; for example, Qty 10 with 4 remaining gives a bill
                    // line of 4. Zero or negative leaves Qty as copied, but the check below then
                    // skips the line.
                    if (SO_tran.remaining_qty == null)
                    {
                        SO_tran.remaining_qty = SO_tran.Qty;
                    }
                    else if (SO_tran.remaining_qty > 0)
                    {
                        crt.Qty = SO_tran.remaining_qty;
                    }

                    // SO_tran_id links the bill line to its order line, so pulling the same order
                    // again does not add it twice.
                    crt.SO_tran_id = SO_tran.id;

                    long maxid = 0;
                    try { maxid = vm.cash_sales_tran_tbl.Select(r => r.id).Max(); }
                    catch (Exception) { maxid = 0; }
                    // The new id is the stored maximum plus the largest pending id plus one. For
                    // example, with a maximum of 40 and pending ids up to 2, the id is 43. Max
                    // throws on an empty table, so the catch falls back to 0.
                    crt.id = maxid + (cash_sales.Max(r => (long?)r.id) ?? 0) + 1;
                    // Both quantities must be positive. A line whose remaining quantity was null
                    // now passes whenever Qty is positive, because remaining was set to Qty above.
                    if (SO_tran.Qty > 0 && SO_tran.remaining_qty > 0)
                    {

                        if (!cash_sales.Exists(r => r.SO_tran_id == SO_tran.id))
                        {
                            // The total is worked out from the rate copied from the order line,
                            // and the returned object replaces crt before it is added.
                            crt = PropGetSet.Populate_total_for_item(crt, crt.Cash_Sale_Rate);
                            cash_sales.Add(crt);
                        }
                    }
                }

                // The view rows mirror the table rows into vw_cash_sales under the same quantity,
                // id and duplicate rules.
                var vw_SO_tran_list = vm.vw_SO_tran.Where(r => r.SO_master_id == id).ToList();

                foreach (var vw_SO_tran in vw_SO_tran_list)
                {
                    vw_cash_sales_tran vw_cash = new vw_cash_sales_tran();
                    PropGetSet.CopyPropertyValues(vw_SO_tran, vw_cash);

                    if (vw_SO_tran.remaining_qty == null)
                    {
                        vw_SO_tran.remaining_qty = vw_SO_tran.Qty;
                    }
                    else if (vw_SO_tran.remaining_qty > 0)
                    {
                        vw_cash.Qty = vw_SO_tran.remaining_qty;
                    }

                    vw_cash.SO_tran_id = vw_SO_tran.id;

                    long maxid = 0;
                    try { maxid = vm.vw_cash_sales_tran.Select(r => r.id).Max(); }
                    catch (Exception) { maxid = 0; }
                    // The view ids follow the same scheme as the table ids, run on from the ids in
                    // vw_cash_sales.
                    vw_cash.id = maxid + (vw_cash_sales.Max(r => (long?)r.id) ?? 0) + 1;
                    if (vw_SO_tran.Qty > 0 && vw_SO_tran.remaining_qty > 0)
                    {
                        if (!vw_cash_sales.Exists(r => r.SO_tran_id == vw_SO_tran.id))
                        {
                            vw_cash = PropGetSet.Populate_total_for_item(vw_cash, vw_cash.Cash_Sale_Rate);
                            vw_cash_sales.Add(vw_cash);
                        }
                    }
                }
                // The stock grid is refreshed after each order so it shows the lines added so far.
                grdrStockReload();

                // Header fields come from the first order only; later orders add lines and charges
                // without changing the header.
                if (i == 1)
                {
                    var row = vm.SO_tran_main_tbl.Where(r => r.id == id).FirstOrDefault();
                    if (row != null)
                    {
                        txt_order_no.Text = row.ref_no;
                        cmb_account.SelectedValue = row.account_id;
                        cmb_godown.SelectedValue = row.godown_id;

                        // Convert.ToString turns a null date or amount into an empty string, which
                        // clears the box.
                        txt_order_date.Text = Convert.ToString(row.tr_date);
                        txt_dc_no.Text = row.dc_no;
                        txt_dc_date.Text = Convert.ToString(row.dc_date);
                        txt_quatation_no.Text = row.quatation_no;
                        txt_quatation_date.Text = Convert.ToString(row.quatation_date);
                        txt_cash_paid.Text = Convert.ToString(row.cash_paid);
                        txt_due_date.Text = Convert.ToString(row.due_date);
                        chk_manual.IsChecked = row.is_manual;
                        txt_round_off.Text = Convert.ToString(row.round_off);
                    }
                }
                // Rows with status 1 go to the first charges grid and rows with status 2 go to the
                // second. Placing !alreadyPulled inside the query makes it return no rows when the
                // order was already in the bill. Each row is copied into a
                // vw_purchase_taxes_tran_tbl, with its id stored as a string.
                var taxes = vm.SO_taxes_tran_tbl.Where(r => r.SO_master_id == id && r.status == 1 && !alreadyPulled).ToList();

                foreach (SO_taxes_tran_tbl ptran in taxes)
                {
                    var temp_ptran = new vw_purchase_taxes_tran_tbl();
                    temp_ptran.id = Convert.ToString(ptran.id);
                    temp_ptran.percent = ptran.percent;
                    temp_ptran.perticular = ptran.perticular;
                    temp_ptran.perticular_on = ptran.perticular_on;
                    temp_ptran.amount = ptran.amount;
                    temp_ptran.plusminus = ptran.plusminus;
                    perticular_tran_list.Add(temp_ptran);
                }
                // The same list is assigned again after each order, so the grid shows the rows
                // from every pulled order.
                datagrid_perticular.ItemsSource = perticular_tran_list;

                var taxes_ = vm.SO_taxes_tran_tbl.Where(r => r.SO_master_id == id && r.status == 2 && !alreadyPulled).ToList();

                foreach (SO_taxes_tran_tbl ptran in taxes_)
                {
                    var temp_ptran = new vw_purchase_taxes_tran_tbl();
                    temp_ptran.id = Convert.ToString(ptran.id);
                    temp_ptran.percent = ptran.percent;
                    temp_ptran.perticular = ptran.perticular;
                    temp_ptran.perticular_on = ptran.perticular_on;
                    temp_ptran.amount = ptran.amount;
                    temp_ptran.plusminus = ptran.plusminus;
                    perticular_tran_list1.Add(temp_ptran);
                }
                datagrid_perticular_1.ItemsSource = perticular_tran_list1;

                // The additional info object is created once and then reused. Each order's info is
                // copied onto it in turn.
                var sales_additional_info = vm.SO_Additional_info_tbl.Where(r => r.SO_master_id == id).FirstOrDefault();
                if(cash_sales_additional_info == null)
                {
                    cash_sales_additional_info = new cash_sales_Additional_info_tbl();
                }
                PropGetSet.CopyPropertyValues(sales_additional_info,cash_sales_additional_info);

                // Records the pulled order on this control, separately from the shared PropGetSet
                // list.
                SO_ids.Add(id);
            }
            // Totals are recalculated once, after every order has been added.
            calculate();
            // The shared list is emptied and replaced so that the next popup starts with no
            // selection.
            PropGetSet.SO_ids.Clear();
            PropGetSet.SO_ids = new List<long>();
        }
        
        /// <summary>
        /// Sr_No is always kept. Any other property is kept only when it matches column 0 of a
        /// txtnameStock row; its header then comes from labelnameStock at the same index. A "date"
        /// type in controllertypeStock at that index formats the column as dd/MM/yyyy.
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
            bool flag = false;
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
            // Properties with no matching row are not shown as columns.
            if (flag == false)
            {
                e.Cancel = true;
            }
        }
    }
}
