/*
 * Pulls the lines of sales orders picked in a popup into this challan, and controls which columns
 * the stock grid shows. The click handler reads the order ids the popup leaves in
 * PropGetSet.SO_ids. For each order it copies the open lines into the SDC and vw_SDC lists, the
 * charge rows into the two charge grids, and the additional info into this challan. The header is
 * filled from the first order only. It then recalculates totals and empties the shared id list;
 * the column handler keeps only columns named in txtnameStock and titles and formats them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using GalnoTix.model;
using System.Windows.Automation.Peers;
using Syncfusion.XlsIO;
using GalnoTix.Popup;

namespace GalnoTix.UserSide
{
    public partial class UCSDCTran : UserControl
    {
        /// <summary>
        /// Runs after the modal popup closes, so PropGetSet.SO_ids holds whatever the popup stored;
        /// a null list leaves the challan unchanged.
        /// </summary>
        private void hypPullOrder_Click(object sender, RoutedEventArgs e)
        {
           new PullItemSO_Popup().ShowDialog();
           int flag = 0;
           if (PropGetSet.SO_ids == null)
           {
               return;
           }
           foreach (long so_id in PropGetSet.SO_ids)
           {
               // flag counts the orders handled so far, so it equals 1 only for the first picked
               // order.
               flag++;
               // An order whose lines are already in this challan has its charge rows there too,
               // so they are not added again below.
               bool alreadyPulled = SDC.Exists(r => r.SO_master_id == so_id);
               var sotran = vm.SO_tran_tbl.Where(r => r.SO_master_id == so_id).ToList();

               foreach (SO_tran_tbl data in sotran)
               {
                   SDC_tran_tbl _o = new SDC_tran_tbl();
                   PropGetSet.CopyPropertyValues(data, _o);
                   // A null remaining_qty gets the line's full Qty written back to the source row,
                   // which then passes the remaining check below. Example: Qty 10 with remaining 4
                   // pulls 4, with remaining null pulls 10, and with remaining 0 pulls nothing.
                   if (data.remaining_qty == null)
                   {
                       data.remaining_qty = data.Qty;
                   }
                   else if (data.remaining_qty > 0)
                   {
                       _o.Qty = data.remaining_qty;
                   }

                   _o.SO_tran_id = data.id;
                   long max_id = 0;
                   try
                   {
                       // Max on an empty table throws, and the catch turns that into 0.
                       max_id = vm.SDC_tran_tbl.Max(r => r.id);
                   }
                   catch (Exception ex)
                   {
                       max_id = 0;
                   }
                   // New ids start after the stored maximum and the largest id already added.
                   // Example: max 40 with pending ids up to 2 gives 43.
                   _o.id = max_id + (SDC.Max(r => (long?)r.id) ?? 0) + 1;
                   if (data.Qty > 0)
                   {
                       // The SO_tran_id check keeps a line from being added twice when the same
                       // order is pulled again.
                       if (data.remaining_qty > 0 && !SDC.Exists(r => r.SO_tran_id == data.id))
                       {
                           // Totals are recomputed from the line's credit sale rate after the
                           // quantity is set, and the returned object replaces _o.
                           _o = PropGetSet.Populate_total_for_item(_o, _o.Credit_Sale_Rate);
                           SDC.Add(_o);
                       }
                   }
               }
               // The same steps run for the view rows, which feed vw_SDC and take their ids from
               // vm.vw_SDC_tran.
               var sotran1 = vm.vw_SO_tran.Where(r => r.SO_master_id == so_id).ToList();

               foreach (vw_SO_tran data in sotran1)
               {
                   vw_SDC_tran _o = new vw_SDC_tran();
                   PropGetSet.CopyPropertyValues(data, _o);
                   if (data.remaining_qty == null)
                   {
                       data.remaining_qty = data.Qty;
                   }
                   else if (data.remaining_qty > 0)
                   {
                       _o.Qty = data.remaining_qty;
                   }

                   _o.SO_tran_id = data.id;
                   long max_id = 0;
                   try
                   {
                       max_id = vm.vw_SDC_tran.Max(r => r.id);
                   }
                   catch (Exception ex)
                   {
                       max_id = 0;
                   }
                   _o.id = max_id + (vw_SDC.Max(r => (long?)r.id) ?? 0) + 1;
                   if (data.Qty > 0)
                   {
                       if (data.remaining_qty > 0 && !vw_SDC.Exists(r => r.SO_tran_id == data.id))
                       {
                           _o = PropGetSet.Populate_total_for_item(_o, _o.Credit_Sale_Rate);
                           vw_SDC.Add(_o);
                       }
                   }
               }

               // The stock grid is reloaded after each order, so its rows include the lines just
               // added.
               grdrStockReload();

               // Header fields come from the first picked order only; later orders add lines and
               // charges but leave the header as it is.
               if (flag == 1)
               {
                   var data1 = vm.SO_tran_main_tbl.FirstOrDefault(r => r.id == so_id);


                   if (data1 != null)
                   {
                       txt_order_no.Text = data1.ref_no;
                       cmb_account.SelectedValue = data1.account_id;
                       cmb_godown.SelectedValue = data1.godown_id;

                       txt_order_date.Text = Convert.ToString(data1.tr_date);
                       txt_dc_no.Text = data1.dc_no;
                       txt_dc_date.Text =Convert.ToString(data1.dc_date);
                       txt_quatation_no.Text = data1.quatation_no;
                       txt_quatation_date.Text = Convert.ToString(data1.quatation_date);
                       txt_cash_paid.Text = Convert.ToString(data1.cash_paid);
                       txt_due_date.Text = Convert.ToString(data1.due_date);
                       chk_manual.IsChecked = data1.is_manual;
                       txt_round_off.Text = Convert.ToString(data1.round_off);
                   }
               }
               // Status 1 rows fill the first charges grid and status 2 rows fill the second. Rows
               // are appended, so each picked order adds its own lines once.
               foreach (var tax in vm.SO_taxes_tran_tbl.Where(r => r.SO_master_id == so_id && r.status == 1 && !alreadyPulled).ToList())
               {
                   vw_purchase_taxes_tran_tbl _taxes = new vw_purchase_taxes_tran_tbl();
                   _taxes.id = Convert.ToString(tax.id);
                   _taxes.percent = tax.percent;
                   _taxes.perticular = tax.perticular;
                   _taxes.perticular_on = tax.perticular_on;
                   _taxes.amount = tax.amount;
                   _taxes.plusminus = tax.plusminus;
                   perticular_tran_list.Add(_taxes);
               }
               // The grid is rebound after each order so it shows the rows appended to the list.
               datagrid_perticular.ItemsSource = perticular_tran_list;
               foreach (var tax in vm.SO_taxes_tran_tbl.Where(r => r.SO_master_id == so_id && r.status == 2 && !alreadyPulled).ToList())
               {
                   vw_purchase_taxes_tran_tbl _taxes = new vw_purchase_taxes_tran_tbl();
                   _taxes.id = Convert.ToString(tax.id);
                   _taxes.percent = tax.percent;
                   _taxes.perticular = tax.perticular;
                   _taxes.perticular_on = tax.perticular_on;
                   _taxes.amount = tax.amount;
                   _taxes.plusminus = tax.plusminus;
                   perticular_tran_list1.Add(_taxes);
               }
               datagrid_perticular_1.ItemsSource = perticular_tran_list1;
               // Every order copies its additional info onto the same object, so a later order
               // overwrites the values of earlier ones.
               var ad = vm.SO_Additional_info_tbl.FirstOrDefault(r => r.SO_master_id == so_id);
               if (SDC_additional_info == null)
               {
                   SDC_additional_info = new SDC_Additional_info_tbl();
               }
               PropGetSet.CopyPropertyValues(ad, SDC_additional_info);
               // The order id goes on this control's own list, which is separate from the shared
               // PropGetSet list cleared below.
               SO_ids.Add(so_id);
           }
            // Totals are calculated once, after the lines and charges of every order are in place.
            calculate();
           // The shared list is emptied and replaced so that ids from this pull don't carry into
           // the next popup.
           PropGetSet.SO_ids.Clear();
           PropGetSet.SO_ids = new List<long>();
        }
        private void grdstockdetail_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            // The id column is hidden, then goes through the same lookup as the other columns, and
            // that lookup decides whether it stays.
            if (e.PropertyName.ToString() == "id")
            {
                e.Column.Visibility = Visibility.Hidden;
                e.Cancel = false;
            }
            // Sr_No skips the lookup, so it keeps its generated header.
            if (e.PropertyName.ToString() == "Sr_No")
            {
                e.Cancel = false;
                return;
            }
            Boolean flag = false;
            // Only the first column of txtnameStock holds property names; a match takes its header
            // from labelnameStock at the same index.
            for (int i = 0; i < txtnameStock.GetLength(0); i++)
            {
                if (txtnameStock[i, 0] == e.PropertyName)
                {
                    flag = true;
                    e.Column.Header = labelnameStock[i];

                    // Date columns show as two-digit day, two-digit month and four-digit year.
                    if (controllertypeStock[i, 0] == "date")
                    {
                        (e.Column as DataGridTextColumn).Binding.StringFormat = "dd/MM/yyyy";
                    }
                }
            }
            // Any property not named in txtnameStock gets no column.
            if (!flag)
            {
                e.Cancel = true;
            }
        }

        
        
    }
}
