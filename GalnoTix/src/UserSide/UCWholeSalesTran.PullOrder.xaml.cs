using GalnoTix.model;
using GalnoTix.Popup;
using System;
using System.Collections.Generic;
using System.Data;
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
        //----  Pull items from Sales order

        private void hypPullOrder_Click(object sender, RoutedEventArgs e)
        {
            // ShowDialog is modal, so PropGetSet.SO_ids is read only after the popup has closed.
            PullItemSO_Popup PullItemSO_Popup = new PullItemSO_Popup();
            PullItemSO_Popup.ShowDialog();
            // Counts orders handled so far; the header fields below are filled only while it
            // equals 1, that is, from the first id in the list.
            var SO_Master_id = 0;
            if (PropGetSet.SO_ids == null) return;
            foreach (var SO_id in PropGetSet.SO_ids)
            {
                SO_Master_id++;
                // An order whose lines are already in this sale has its tax and charge rows there
                // too, so they are not added again below.
                bool alreadyPulled = wholesales.Exists(r => r.SO_master_id == SO_id);
                foreach (var item in vm.SO_tran_tbl.Where(r => r.SO_master_id == SO_id).ToList())
                {
                    var iitem = new wholesales_tran_tbl();
                    PropGetSet.CopyPropertyValues(item, iitem);

                    // A null remaining quantity is set to the full Qty on the order line itself,
                    // and the new sale line keeps its copied Qty. A positive remainder replaces
                    // the copied Qty; for example, ordered 10 with 4 remaining gives a sale line
                    // of 4.
                    if (item.remaining_qty == null)
                    {
                        item.remaining_qty = item.Qty;
                    }
                    else if (item.remaining_qty > 0)
                    {
                        iitem.Qty = item.remaining_qty;
                    }

                    // Links the sale line back to its order line; the duplicate check below
                    // matches on this link.
                    iitem.SO_tran_id = item.id;

                    long id = 0;
                    try
                    {
                        // Max throws on an empty sequence, which the catch turns into 0. For
                        // example, a max of 40 with pending ids up to 3 gives an id of 44.
                        id = vm.wholesales_tran_tbl.Max(r => r.id);
                    }
                    catch (Exception)
                    {
                        id = 0;
                    }
                    // The cast to long? makes Max return null on an empty pending list, counted as
                    // 0, so the new id lies above both the stored ids and those already pending.
                    iitem.id = id + (wholesales.Max(r => (long?)r.id) ?? 0) + 1;

                    // Lines with no quantity, or with a remainder of 0 or less, are skipped.
                    // Because null was replaced above, a fresh line passes whenever its Qty is
                    // above 0.
                    if (item.Qty > 0 && item.remaining_qty > 0)
                    {
                        // An order line already in the sale is not added a second time, even when
                        // the same order is pulled again.
                        if (!wholesales.Exists(r => r.SO_tran_id == item.id))
                        {
                            iitem.Wolesale_Credit_Sale_Rate = item.Credit_Sale_Rate;
                            iitem = PropGetSet.Populate_total_for_item(iitem, iitem.Wolesale_Credit_Sale_Rate);
                            wholesales.Add(iitem);

                        }
                    }

                }

                // Repeats the steps above for the order's view rows, filling vw_wholesales
                // alongside wholesales.
                foreach (var item in vm.vw_SO_tran.Where(r => r.SO_master_id == SO_id).ToList())
                {
                    var iitem = new vw_wholesales_tran();
                    PropGetSet.CopyPropertyValues(item, iitem);

                    if (item.remaining_qty == null)
                    {
                        item.remaining_qty = item.Qty;
                    }
                    else if (item.remaining_qty > 0)
                    {
                        iitem.Qty = item.remaining_qty;
                    }

                    iitem.SO_tran_id = item.id;

                    long id = 0;
                    try
                    {
                        id = vm.vw_wholesales_tran.Max(r => r.id);
                    }
                    catch (Exception)
                    {
                        id = 0;
                    }
                    iitem.id = id + (vw_wholesales.Max(r => (long?)r.id) ?? 0) + 1;

                    if (item.Qty > 0 && item.remaining_qty > 0)
                    {
                        if (!vw_wholesales.Exists(r => r.SO_tran_id == item.id))
                        {
                            iitem.Wolesale_Credit_Sale_Rate = item.Credit_Sale_Rate;
                            iitem = PropGetSet.Populate_total_for_item(iitem, iitem.Wolesale_Credit_Sale_Rate);
                            vw_wholesales.Add(iitem);
                        }
                    }

                }
                // Reloaded after each order, so the grid shows every line added up to that point.
                grdrStockReload();

                // Header values of the second and later orders are never applied.
                if (SO_Master_id == 1)
                {
                    var po = vm.SO_tran_main_tbl.FirstOrDefault(r => r.id == SO_id);
                    if (po != null)
                    {
                        txt_order_no.Text = po.ref_no;
                        cmb_account.SelectedValue = po.account_id;
                        cmb_godown.SelectedValue = po.godown_id;
                        txt_order_date.Text = Convert.ToString(po.tr_date);
                        txt_dc_no.Text = po.dc_no;
                        txt_dc_date.Text = Convert.ToString(po.dc_date);
                        txt_quatation_no.Text = po.quatation_no;
                        txt_quatation_date.Text = Convert.ToString(po.quatation_date);
                        txt_cash_paid.Text = Convert.ToString(po.cash_paid);
                        txt_due_date.Text = Convert.ToString(po.due_date);
                        chk_manual.IsChecked = po.is_manual;
                        txt_round_off.Text = Convert.ToString(po.round_off);
                    }

                }


                // Rows with status 1 go to the first particulars grid, and rows with status 2 go
                // to the second one below.
                foreach (var item in vm.SO_taxes_tran_tbl.Where(r => r.SO_master_id == SO_id && r.status == 1 && !alreadyPulled).ToList())
                {
                    var obj = new vw_purchase_taxes_tran_tbl();

                    // The target row keeps its id as text.
                    obj.id = Convert.ToString(item.id);
                    obj.percent = item.percent;
                    obj.perticular = item.perticular;
                    obj.perticular_on = item.perticular_on;
                    obj.amount = item.amount;
                    obj.plusminus = item.plusminus;
                    perticular_tran_list.Add(obj);


                }


                datagrid_perticular.ItemsSource = perticular_tran_list;



                // Same copy as above, for the status 2 rows and the second grid.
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


                datagrid_perticular_1.ItemsSource = perticular_tran_list1;


                // Every order's additional info is copied onto the same object, so with several
                // orders the values from the last one copied are the ones that remain.
                var s = vm.SO_Additional_info_tbl.FirstOrDefault(r => r.SO_master_id == SO_id);
                if (wholesales_additional_info == null)
                {
                    {
                        wholesales_additional_info = new wholesales_Additional_info_tbl();
                    }

                }

                PropGetSet.CopyPropertyValues(s, wholesales_additional_info);
                // Records the pulled id on this control's own list, which stays filled after the
                // shared list is cleared below.
                SO_ids.Add(SO_id);
            }
            // Totals are recomputed once, after all orders are in.
            calculate();
            // The shared list is emptied and replaced, so the next pull starts with no ids.
            PropGetSet.SO_ids.Clear();
            PropGetSet.SO_ids = new List<long>();
           }


        private void grdstockdetail_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            // A hidden id column still goes through the lookup below and is kept only if
            // txtnameStock names it.
            if (e.PropertyName.ToString() == "id")
            {
                e.Column.Visibility = Visibility.Hidden;
                e.Cancel = false;
            }

            // Sr_No is always generated, with its default header.
            if (e.PropertyName.ToString() == "Sr_No")
            {
                e.Cancel = false;
            }
            else
            {
                bool blcheck = false;
                // Each row of txtnameStock's first column names a property. The matching row index
                // picks the header from labelnameStock and the type from controllertypeStock.
                for (int i = 0; i < txtnameStock.GetLength(0); i++)
                {

                    if (txtnameStock[i, 0] == e.PropertyName)
                    {
                        blcheck = true;
                        e.Column.Header = labelnameStock[i];

                        if (controllertypeStock[i, 0] == "date")
                        {

                            (e.Column as DataGridTextColumn).Binding.StringFormat = "dd/MM/yyyy";

                        }
                    }
                }
                // Properties not named in txtnameStock are not generated as columns.
                if (blcheck == false)
                {
                    e.Cancel = true;
                }
            }
        }
    }
}
