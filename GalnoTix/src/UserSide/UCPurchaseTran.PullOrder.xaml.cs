/*
 * Pulls purchase order lines into the purchase bill being edited, and controls which columns the
 * stock grid shows. The pull handler opens a modal popup and then reads the order ids left in
 * PropGetSet.PO_ids. For each order it copies the open lines into both the purchase list and the
 * vw_purchase list, reloads the stock grid, fills the bill header from the first order only, and
 * appends that order's two groups of taxes and charges. After all orders it runs calculate() and
 * empties the shared id list. The column handler keeps only the columns listed in txtnameStock and
 * relabels them.
 */
using GalnoTix.model;
using GalnoTix.Popup;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;


namespace GalnoTix.UserSide
{
    public partial class UCPurchaseTran : UserControl
    {
        /// <summary>
        /// Each selected order is handled in full before the next one: its lines, header, taxes and
        /// additional info. cnt counts the orders so that only the first one sets the header.
        /// </summary>
        private void hypPullOrder_Click(object sender, RoutedEventArgs e)
        { 


            // ShowDialog blocks until the popup closes, so PO_ids is read only after the selection
            // is made. If it is null, nothing is pulled.
            PullItemPopup pullitempopup = new PullItemPopup();
            pullitempopup.ShowDialog();
            int cnt = 0;
            if (PropGetSet.PO_ids == null)
            {
                return;
            }
            foreach (var PO_id in PropGetSet.PO_ids)
            {
                cnt++;
                // An order that already has lines on this bill was pulled before, so its taxes
                // and charges are not added again below.
                bool already_pulled = purchase.Exists(r => r.PO_master_id == PO_id);
                var PO_tran = vm.PO_tran_tbl.Where(r => r.PO_master_id == PO_id).ToList();




                foreach (var item in PO_tran)
                {
                    purchase_tran_tbl purchasetran = new purchase_tran_tbl();
                    PropGetSet.CopyPropertyValues(item, purchasetran);
                    // A line with no remaining quantity yet has its source row given its full Qty,
                    // so the check below treats it as fully open. A positive remaining quantity
                    // replaces the copied Qty: ordered 10 with 6 remaining gives a bill line of 6.
                    if (item.remaining_qty == null)
                        item.remaining_qty = item.Qty;
                    else
                    {
                        if (Convert.ToDecimal(item.remaining_qty) > 0)
                            purchasetran.Qty = item.remaining_qty;
                    }
                    purchasetran.PO_tran_id = item.id;
                    long max_id = 0;
                    // Max over an empty table throws, so an empty table counts as 0.
                    try
                    {
                        max_id = vm.purchase_tran_tbl.Max(r => r.id);
                    }
                    catch (Exception)
                    {
                        max_id = 0;
                    }
                    // The new id is the current table maximum plus the largest id already in the
                    // list plus one, so rows added in this session get distinct ids before saving;
                    // with max 40 and list ids up to 2, the next row gets 43.
                    purchasetran.id = max_id + (purchase.Max(r => (long?)r.id) ?? 0) + 1;
                    // A line is added only if it has a quantity, still has something open, and is
                    // not already on the bill by its order line id. Pulling the same order twice
                    // therefore adds no duplicate lines, and a remaining quantity of 0 skips the
                    // line.
                    if (Convert.ToDecimal(item.Qty) > 0 && Convert.ToDecimal(item.remaining_qty) > 0 && !purchase.Exists(r=> r.PO_tran_id == item.id))
                    {
                        // The row's totals are worked out from its purchase rate before it joins
                        // the list.
                        purchasetran = (purchase_tran_tbl)PropGetSet.
                        Populate_total_for_item(purchasetran, purchasetran.Pur_Rate);
                        purchase.Add(purchasetran);
                    }


                }



                // The same lines are copied again from the view into vw_purchase under the same
                // quantity and duplicate rules, so the two lists stay in step.
                var PO_tran_1 = vm.vw_PO_tran.Where(r => r.PO_master_id == PO_id).ToList();


                foreach (var item in PO_tran_1)
                {
                    vw_purchase_tran purchasetran = new vw_purchase_tran();
                    PropGetSet.CopyPropertyValues(item, purchasetran);
                    if (item.remaining_qty == null)
                        item.remaining_qty = item.Qty;
                    else
                    {
                        if (Convert.ToDecimal(item.remaining_qty) > 0)
                            purchasetran.Qty = item.remaining_qty;
                    }

                    purchasetran.PO_tran_id = item.id;
                    long max_id = 0;
                    try
                    {
                        max_id = vm.vw_purchase_tran.Max(r => r.id);
                    }
                    catch (Exception)
                    {
                        max_id = 0;
                    }
                    // The view list gets its id the same way as the table rows, from the view's
                    // maximum plus the largest id already in vw_purchase.
                    purchasetran.id = max_id + (vw_purchase.Max(r => (long?)r.id) ?? 0) + 1;



                    if (Convert.ToDecimal(item.Qty) > 0 && Convert.ToDecimal(item.remaining_qty) > 0 && !vw_purchase.Exists(r => r.PO_tran_id == item.id))
                    {
                        purchasetran = (vw_purchase_tran)PropGetSet.
                        Populate_total_for_item(purchasetran, purchasetran.Pur_Rate);
                        vw_purchase.Add(purchasetran);
                    }


                }

                // The stock grid is reloaded once per order, after both lists hold that order's
                // lines.
                grdrStockReload();

                // With three orders pulled, the header comes from the first; the later orders add
                // only lines and taxes.
                if (cnt == 1)
                {
                    PO_tran_main_tbl PO_tran_main = vm.PO_tran_main_tbl.FirstOrDefault(r => r.id == PO_id);
                    if (PO_tran_main != null)
                    {
                        txt_order_no.Text = PO_tran_main.ref_no;
                        cmb_account.SelectedValue = PO_tran_main.account_id;
                        cmb_godown.SelectedValue = PO_tran_main.godown_id;
                        txt_order_date.Text =Convert.ToString( PO_tran_main.tr_date);
                        txt_dc_no.Text = PO_tran_main.dc_no;
                        txt_dc_date.Text = Convert.ToString(PO_tran_main.dc_date);
                        txt_quatation_no.Text = PO_tran_main.quatation_no;
                        txt_quatation_date.Text =Convert.ToString( PO_tran_main.quatation_date);
                        txt_cash_paid.Text = Convert.ToString(PO_tran_main.cash_paid);
                        txt_due_date.Text = Convert.ToString(PO_tran_main.due_date);
                        chk_manual.IsChecked = PO_tran_main.is_manual;
                        txt_round_off.Text = Convert.ToString(PO_tran_main.round_off);
                    }     

                }

                // Status 1 entries go to the first grid and status 2 entries to the second. Both
                // are skipped when the order already had lines on the bill.
                var PO_taxes_tran = vm.PO_taxes_tran_tbl.Where(r => r.PO_master_id == PO_id && r.status == 1 && !already_pulled).ToList();
                foreach (var item in PO_taxes_tran)
                {

                    vw_purchase_taxes_tran_tbl p = new vw_purchase_taxes_tran_tbl();
                    p.id = Convert.ToString(item.id);
                    p.percent = item.percent;
                    p.perticular = item.perticular;
                    p.perticular_on = item.perticular_on;
                    p.amount = item.amount;
                    p.plusminus = item.plusminus;
                    perticular_tran_list.Add(p);

                }
                // Clearing ItemsSource before setting the same list again makes the grid rebind
                // and show the new rows, since a plain List sends no change notice.
                datagrid_perticular.ItemsSource = null;
                datagrid_perticular.ItemsSource = perticular_tran_list;

                var PO_taxes_tran1 = vm.PO_taxes_tran_tbl.Where(r => r.PO_master_id == PO_id && r.status == 2 && !already_pulled).ToList();
                foreach (var item in PO_taxes_tran1)
                {

                    vw_purchase_taxes_tran_tbl p = new vw_purchase_taxes_tran_tbl();
                    p.id = Convert.ToString(item.id);
                    p.percent = item.percent;
                    p.perticular = item.perticular;
                    p.perticular_on = item.perticular_on;
                    p.amount = item.amount;
                    p.plusminus = item.plusminus;
                    perticular_tran_list1.Add(p);

                }
                datagrid_perticular_1.ItemsSource = null;
                datagrid_perticular_1.ItemsSource = perticular_tran_list1;

                // This runs for each order, so the info for a later order is copied after that of
                // an earlier one.
                var PO_Additional_info = vm.PO_Additional_info_tbl.FirstOrDefault(r => r.PO_master_id == PO_id);
                if (purchase_additional_info == null)
                {
                    purchase_additional_info = new purchase_Additional_info_tbl();
                }
                PropGetSet.CopyPropertyValues(PO_Additional_info, purchase_additional_info);



                // Records the order id on this control's own list.
                PO_ids.Add(PO_id);


            }


            calculate();
            // Clearing and then replacing the shared list means the next click starts with no
            // selected ids.
            PropGetSet.PO_ids.Clear();
            PropGetSet.PO_ids = new List<long>();
        }


        private void grdstockdetail_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {

            // The id column is hidden here but still goes through the lookup below. That lookup
            // cancels it unless id is listed in txtnameStock.
            if (e.PropertyName.ToString() == "id")
            {
                e.Column.Visibility = Visibility.Hidden;
                e.Cancel = false;
            }
            // Sr_No keeps its default header and skips the lookup.
            if (e.PropertyName.ToString() == "Sr_No")
            {
                e.Cancel = false;
                return;
            }
            bool flag = false;
            // Searches column 0 of each row in txtnameStock for the property name. A match takes
            // its header from labelnameStock at the same index, and shows dates as day/month/year
            // when controllertypeStock marks it date.
            for (int i = 0; i < txtnameStock.GetLength(0); i++)
            {
                if (txtnameStock[i, 0] == e.PropertyName)
                {
                    flag = true;
                    // label replace
                    e.Column.Header = labelnameStock[i];

                    if (controllertypeStock[i, 0] == "date")
                    {
                        (e.Column as DataGridTextColumn).Binding.StringFormat = "dd/MM/yyyy";
                    }


                }

            }
            // A property with no match in the lookup gets no column.
            if (flag == false)
            {
                e.Cancel = true;
            }

        }

        /// <summary>
        /// Checking the box reloads both the account and godown lists.
        /// </summary>
        private void chkAllAccount_Checked(object sender, RoutedEventArgs e)
        {
            loadAccountandGodown();
        }
    } 
}
