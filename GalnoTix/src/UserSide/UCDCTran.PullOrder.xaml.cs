using GalnoTix;
using GalnoTix.model;
using GalnoTix.Popup;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace GalnoTix.UserSide
{
    public partial class UCDCTran : UserControl
    {
        private void hypPullOrder_Click(object sender, RoutedEventArgs e)
        {
            PullItemPopup popup = new PullItemPopup();
            // ShowDialog blocks until the popup closes, so the ids it leaves in PropGetSet.PO_ids
            // are read only after the user has chosen.
            popup.ShowDialog();
            // Counts the orders processed so far, so that only the first order fills the header
            // fields below.
            int counter = 0;
            if (PropGetSet.PO_ids == null)
            {
                return;
            }
            foreach (long PO_id in PropGetSet.PO_ids)
            {
                counter++;
                {
                    // An order that already has lines here was pulled before, so its charges are
                    // not added again below.
                    bool charges_pulled = DC.Exists(r => r.PO_master_id == PO_id);
                    // Each order line is copied by matching property names. Its quantity is then
                    // set. If remaining_qty is null, the source item's remaining_qty is set to Qty
                    // and the copy keeps Qty. If remaining_qty is positive, the copy takes it as
                    // its quantity. For example, Qty 10 with 4 remaining gives a DC line of 4.
                    foreach (PO_tran_tbl item in vm.PO_tran_tbl.Where(r => r.PO_master_id == PO_id).ToList())
                    {
                        GalnoTix.model.DC_tran_tbl dcltbl = new GalnoTix.model.DC_tran_tbl();
                        PropGetSet.CopyPropertyValues(item, dcltbl);
                        if (item.remaining_qty == null)
                        {
                            item.remaining_qty = item.Qty;
                        }
                        else if (item.remaining_qty > 0)
                        {
                            dcltbl.Qty = item.remaining_qty;
                        }
                        // Links the new row to its order line; the duplicate check below depends
                        // on this link.
                        dcltbl.PO_tran_id = item.id;
                        try
                        {
                            // Fresh ids start above the saved maximum and step past the largest id
                            // in DC; an empty table or list counts as 0. With a stored max of 40
                            // and DC ids up to 2, the next id is 43.
                            dcltbl.id = (vm.DC_tran_tbl.Max(r => (long?)r.id) ?? 0) + (DC.Max(r => (long?)r.id) ?? 0) + 1;
                        }
                        catch (Exception)
                        {
                            // Reached only if the query itself fails.
                            dcltbl.id = 1;
                        }
                        // A line is added only when both quantities are positive and no DC row
                        // already points to this order line. Pulling the same order twice
                        // therefore adds nothing new. A fully delivered line, with remaining_qty
                        // 0, is skipped.
                        if (item.Qty > 0)
                            if (item.remaining_qty > 0)
                                if (!DC.Exists(r => r.PO_tran_id == item.id))
                                    DC.Add(PropGetSet.Populate_total_for_item(dcltbl, dcltbl.Pur_Rate));
                    }

                    // Repeats the line steps for the view rows into vw_DC. Its ids come from
                    // vm.vw_DC_tran and vw_DC, counted apart from those of DC.
                    foreach (GalnoTix.model.vw_PO_tran item in vm.vw_PO_tran.Where(r => r.PO_master_id == PO_id).ToList())
                    {
                        vw_DC_tran vw_dcltbl = new vw_DC_tran();
                        PropGetSet.CopyPropertyValues(item, vw_dcltbl);
                        if (item.remaining_qty == null)
                        {
                            item.remaining_qty = item.Qty;
                        }
                        else if (item.remaining_qty > 0)
                        {
                            vw_dcltbl.Qty = item.remaining_qty;
                        }
                        vw_dcltbl.PO_tran_id = item.id;
                        try
                        {
                            vw_dcltbl.id = (vm.vw_DC_tran.Max(r => (long?)r.id) ?? 0) + (vw_DC.Max(r => (long?)r.id) ?? 0) + 1;
                        }
                        catch (Exception)
                        {
                            vw_dcltbl.id = 1;
                        }
                        if (item.Qty > 0)
                            if (item.remaining_qty > 0)
                                if (!vw_DC.Exists(r => r.PO_tran_id == item.id))
                                    vw_DC.Add(PropGetSet.Populate_total_for_item(vw_dcltbl, vw_dcltbl.Pur_Rate));
                    }
                    grdrStockReload();
                    // Later orders add lines and charges but leave the header values from the
                    // first order unchanged.
                    if (counter == 1)
                    {
                        var vw_po_master = vm.PO_tran_main_tbl.FirstOrDefault(r => r.id == PO_id);
                        if (vw_po_master != null)
                        {
                            txt_order_no.Text = vw_po_master.ref_no;
                            cmb_account.SelectedValue = vw_po_master.account_id;
                            cmb_godown.SelectedValue = vw_po_master.godown_id;
                            // Dates and amounts are shown as Convert.ToString renders them under
                            // the current culture.
                            txt_order_date.Text = Convert.ToString(vw_po_master.tr_date);
                            txt_dc_no.Text = vw_po_master.dc_no;
                            txt_dc_date.Text = Convert.ToString(vw_po_master.dc_date);
                            txt_quatation_no.Text = vw_po_master.quatation_no;
                            txt_quatation_date.Text = Convert.ToString(vw_po_master.quatation_date);
                            txt_cash_paid.Text = Convert.ToString(vw_po_master.cash_paid);
                            txt_due_date.Text = Convert.ToString(vw_po_master.due_date);
                            chk_manual.IsChecked = vw_po_master.is_manual;
                            txt_round_off.Text = Convert.ToString(vw_po_master.round_off);
                        }
                    }
                    // Charges with status 1 and status 2 go to separate grids. Each chosen order
                    // adds its own rows once, so charges from several orders pile up.
                    foreach (PO_taxes_tran_tbl s in vm.PO_taxes_tran_tbl.Where(r => r.PO_master_id == PO_id && r.status == 1 && !charges_pulled).ToList())
                    {
                        vw_purchase_taxes_tran_tbl p = new vw_purchase_taxes_tran_tbl();
                        // The charge id is kept as text in the grid row type.
                        p.id = Convert.ToString(s.id);
                        p.percent = s.percent;
                        p.perticular = s.perticular;
                        p.perticular_on = s.perticular_on;
                        p.amount = s.amount;
                        p.plusminus = s.plusminus;
                        perticular_tran_list.Add(p);
                    }
                    // The list is set as the grid source again after each order's rows are added.
                    datagrid_perticular.ItemsSource = perticular_tran_list;

                    foreach (PO_taxes_tran_tbl s in vm.PO_taxes_tran_tbl.Where(r => r.PO_master_id == PO_id && r.status == 2 && !charges_pulled).ToList())
                    {
                        vw_purchase_taxes_tran_tbl p = new vw_purchase_taxes_tran_tbl();
                        p.id = Convert.ToString(s.id);
                        p.percent = s.percent;
                        p.perticular = s.perticular;
                        p.perticular_on = s.perticular_on;
                        p.amount = s.amount;
                        p.plusminus = s.plusminus;
                        perticular_tran_list1.Add(p);
                    }
                    datagrid_perticular_1.ItemsSource = perticular_tran_list1;

                    // Additional info is taken only when none is held yet or the held record has
                    // id 0. So the first order that reaches this point supplies it, and later
                    // orders do not overwrite it.
                    var vw_po_additional_info = vm.PO_Additional_info_tbl.FirstOrDefault(r => r.PO_master_id == PO_id);
                    if (DC_additional_info == null || DC_additional_info.id == 0)
                    {
                        DC_additional_info = new DC_Additional_info_tbl();
                        PropGetSet.CopyPropertyValues(vw_po_additional_info, DC_additional_info);
                    }
                    // Records the pulled order id in this control's own PO_ids list, which is
                    // separate from the shared PropGetSet.PO_ids.
                    PO_ids.Add(PO_id);
                }
            }
            // Totals are calculated once, after every chosen order has been added.
            calculate();
            PropGetSet.PO_ids.Clear();
            // The shared list is emptied and replaced, so the next time the dialog opens it starts
            // with no ids.
            PropGetSet.PO_ids = new List<long>();

        }
        /// <summary>
        /// A generated column survives only if its property name appears in the first column of
        /// txtnameStock. Its header comes from labelnameStock at the same index, and a "date" entry
        /// in controllertypeStock formats it as dd/MM/yyyy. Sr_No is always kept under its property
        /// name. "id" is hidden, but it is still dropped unless it is listed.
        /// </summary>
        private void grdstockdetail_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            if (e.PropertyName.ToString() == "id")
            {
                e.Column.Visibility = System.Windows.Visibility.Hidden;
                e.Cancel = false;
            }
            if (e.PropertyName.ToString() == "Sr_No")
            {
                e.Cancel = false;
                return;
            }
            bool flag = false;
            // GetLength(0) gives the number of rows, so each configured field name is compared
            // once.
            for (int i = 0; i < txtnameStock.GetLength(0); i++)
            {
                if (txtnameStock[i, 0] == e.PropertyName)
                {
                    flag = true;
                    e.Column.Header = labelnameStock[i];
                    if (controllertypeStock[i, 0] == "date")
                    {
                        (e.Column as System.Windows.Controls.DataGridTextColumn).Binding.StringFormat = "dd/MM/yyyy";
                    }
                }
            }
            // A cancelled column is not added to the grid at all.
            if (!flag)
                e.Cancel = true;
        }
    }

}
