/*
 * Handles double-clicks and column generation on the two particulars grids, the clear and close
 * buttons, and the pull of QC orders into the current purchase bill. Double-clicking a grid row
 * copies that row from its backing list into one shared set of edit fields, and txt_tax records
 * which grid it came from. The pull reads the ids chosen in PullItemQC_Popup through the static
 * PropGetSet.QC_ids. For each order it appends lines to both the purchase and vw_purchase lists,
 * copies status 1 and status 2 tax rows into the two particulars lists, and fills the header from
 * the first order only. calculate() runs once after all orders, and the shared id list is then
 * emptied for the next pull.
 */
using GalnoTix.model;
using GalnoTix.Popup;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GalnoTix.UserSide
{
    public partial class UCPurchaseTran : UserControl
    {
        /// <summary>
        /// Acts on double-clicks only; a single click returns at once. The row's id is looked up in
        /// perticular_tran_list rather than read from the grid item itself. If no list entry
        /// matches, the edit fields keep whatever the add handler left in them.
        /// </summary>
        private void datagrid_perticular_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount != 2)
            {
                return;
            }

            object selected = datagrid_perticular.SelectedItem;

            if (selected == null)
            {
                
                return;
            }

            String ID = (selected as vw_purchase_taxes_tran_tbl).id.ToString();

            if (ID == "")
            {
                return;
            }

            // The add-particular handler runs first, so anything it does to the edit fields
            // happens before this row's values are written in.
            btn_add_perticular_Click(null, null);

            // txt_hid_perticular keeps the id of the row being edited.
            txt_hid_perticular.Text = ID;

            vw_purchase_taxes_tran_tbl d = perticular_tran_list.FirstOrDefault(r => r.id == ID);

            if (d != null)
            {
                cmb_perticular.Text = d.perticular;
                cmb_on.Text = d.perticular_on;
                cmb_plusminus.Text = d.plusminus;
                txt_per.Text = Convert.ToString(d.percent);
                txt_amount.Text = Convert.ToString(d.amount);
                // Both grids share these edit fields, and txt_tax tells them apart: "1" here for
                // the first grid, "2" for the second.
                txt_tax.Text = "1";
            }
            
        }

        /// <summary>
        /// Hides the id column instead of cancelling it, so the column still exists on the grid but
        /// users do not see it.
        /// </summary>
        private void datagrid_perticular_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            if (e.PropertyName.ToString() == "id")
            {
                e.Column.Visibility = Visibility.Hidden;
                e.Cancel = false;
            }
        }

        /// <summary>
        /// Same steps as the first grid's handler, but it runs the second add handler, searches
        /// perticular_tran_list1 and marks txt_tax with "2".
        /// </summary>
        private void datagrid_perticular_1_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount != 2)
            {
                return;
            }

            object selected = datagrid_perticular_1.SelectedItem;

            if (selected == null)
            {

                return;
            }

            String ID = (selected as vw_purchase_taxes_tran_tbl).id.ToString();

            if (ID == "")
            {
                return;
            }

            btn_pertcular_1_Click(null, null);

            txt_hid_perticular.Text = ID;

            vw_purchase_taxes_tran_tbl d = perticular_tran_list1.FirstOrDefault(r => r.id == ID);

            if (d != null)
            {
                cmb_perticular.Text = d.perticular;
                cmb_on.Text = d.perticular_on;
                cmb_plusminus.Text = d.plusminus;
                txt_per.Text = Convert.ToString(d.percent);
                txt_amount.Text = Convert.ToString(d.amount);
                txt_tax.Text = "2";
            }
            
        }

        /// <summary>
        /// Hides the id column the same way as the first grid does.
        /// </summary>
        private void datagrid_perticular_1_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            if (e.PropertyName.ToString() == "id")
            {
                e.Column.Visibility = Visibility.Hidden;
                e.Cancel = false;
            }
        }

        /// <summary>
        /// Resets the screen by putting a fresh UCPurchaseTran into the parent ContentControl,
        /// which drops every list and field of this instance. The parent must be a ContentControl.
        /// </summary>
        void btnClear_Click(object sender, RoutedEventArgs e)
        {
            (this.Parent as ContentControl).Content = new UCPurchaseTran();
        }

        void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // No is the default result, so pressing Enter on the prompt keeps the screen open.
            if (MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
            {
                (this.Parent as ContentControl).Content = new UCHomePage();
            }
        }

        private void hypPullQC_Order_Click(object sender, RoutedEventArgs e)
        {
            
            // The popup is modal, and its chosen order ids are read from the static
            // PropGetSet.QC_ids once it closes. A null list returns before calculate() runs.
            new PullItemQC_Popup().ShowDialog();

            int QC_Count = 0;

            if (PropGetSet.QC_ids == null)
            {
                return;
            }

            foreach (long QC_id in PropGetSet.QC_ids)
            {
                
                // QC_Count numbers the orders so that only the first one fills the header fields
                // further down.
                QC_Count = QC_Count + 1;
                // A QC order that already has lines on this bill was pulled before, so its tax
                // rows are not added again below.
                bool already_pulled = purchase.Exists(r => r.QC_master_id == QC_id);
                // already_pulled is taken before this loop adds lines. Read afterwards, it would
                // be true for every order with addable lines, and no tax rows would be copied.
                IEnumerable<QC_tran_tbl> QC_tran_List = vm.QC_tran_tbl.Where(r => r.QC_master_id == QC_id).ToList();

                foreach (QC_tran_tbl QC_tran in QC_tran_List)
                {
                    var purchasetran = new purchase_tran_tbl();

                    PropGetSet.CopyPropertyValues(QC_tran, purchasetran);

                    // With remaining_qty null, the QC entity's remaining_qty is set to its Qty and
                    // the purchase line keeps the copied Qty. With a positive remaining_qty, the
                    // line takes that instead. For example, Qty 10 with remaining 4 gives a line
                    // of 4, and remaining 0 leaves the line out at the check below.
                    if (QC_tran.remaining_qty == null)
                    {
                        QC_tran.remaining_qty = QC_tran.Qty;
                    }
                    else
                    {
                        if (QC_tran.remaining_qty > 0)
                        {
                            purchasetran.Qty = QC_tran.remaining_qty;
                        }
                    }

                    purchasetran.QC_tran_id = QC_tran.id;



                    // The new id is the table's current maximum plus the largest id already in the
                    // pending list plus one, so lines added in this pull do not collide; for
                    // example a max of 40 with pending ids up to 2 gives 43. Max throws on an empty
                    // table, which the catch turns into a start from 0.
                    long max_id = 0;
                    try
                    {
                        max_id = vm.purchase_tran_tbl.Max(r => r.id);
                    }
                    catch (Exception)
                    {
                        max_id = 0;
                    }

                    purchasetran.id = max_id + (purchase.Max(r => (long?)r.id) ?? 0) + 1;
                    // A line is added only when both quantities are positive and no pending line
                    // already points at this QC line, so pulling the same order twice adds no
                    // duplicate lines.
                    if (QC_tran.Qty > 0 && QC_tran.remaining_qty > 0)
                    {
                        if (purchase.Exists(r => r.QC_tran_id == QC_tran.id) == false)
                        {
                            purchasetran = PropGetSet.Populate_total_for_item(purchasetran, purchasetran.Pur_Rate);
                            purchase.Add(purchasetran);
                        }
                    }

                }

                // The same copy, quantity and id steps are repeated for the view rows, which fill
                // vw_purchase, the list kept alongside purchase.
                IEnumerable<vw_QC_tran> vw_QC_tran_List = vm.vw_QC_tran.Where(r => r.QC_master_id == QC_id).ToList();

                foreach (vw_QC_tran QC_tran in vw_QC_tran_List)
                {
                    var purchasetran = new vw_purchase_tran();

                    PropGetSet.CopyPropertyValues(QC_tran, purchasetran);

                    if (QC_tran.remaining_qty == null)
                    {
                        QC_tran.remaining_qty = QC_tran.Qty;
                    }
                    else
                    {
                        if (QC_tran.remaining_qty > 0)
                        {
                            purchasetran.Qty = QC_tran.remaining_qty;
                        }
                    }

                    purchasetran.QC_tran_id = QC_tran.id;



                    long max_id = 0;
                    try
                    {
                        max_id = vm.vw_purchase_tran.Max(r => r.id);
                    }
                    catch (Exception)
                    {
                        max_id = 0;
                    }

                    purchasetran.id = max_id + (vw_purchase.Max(r => (long?)r.id) ?? 0) + 1;
                    if (QC_tran.Qty > 0 && QC_tran.remaining_qty > 0)
                    {
                        if (vw_purchase.Exists(r => r.QC_tran_id == QC_tran.id) == false)
                        {
                            purchasetran = PropGetSet.Populate_total_for_item(purchasetran, purchasetran.Pur_Rate);
                            vw_purchase.Add(purchasetran);
                        }
                    }

                }

                // The stock grid is reloaded after each order, not once at the end.
                grdrStockReload();

                // When several orders are pulled, the account, godown, dc and date fields come
                // from the first order only.
                if (QC_Count == 1)
                {

                    QC_tran_main_tbl QC_master_detail = vm.QC_tran_main_tbl.FirstOrDefault(r => r.id == QC_id);

                    if (QC_master_detail != null)
                    {
                        cmb_account.SelectedValue = QC_master_detail.account_id;
                        cmb_godown.SelectedValue = QC_master_detail.godown_id;
                        txt_dc_no.Text = QC_master_detail.dc_no;
                        txt_dc_date.Text = Convert.ToString(QC_master_detail.dc_date);
                        txt_quatation_no.Text = QC_master_detail.ref_no;
                        txt_quatation_date.Text = Convert.ToString(QC_master_detail.tr_date);
                        txt_cash_paid.Text = Convert.ToString(QC_master_detail.cash_paid);
                        txt_due_date.Text = Convert.ToString(QC_master_detail.due_date);
                        chk_manual.IsChecked = QC_master_detail.is_manual;
                        txt_round_off.Text = Convert.ToString(QC_master_detail.round_off);
                    }
                }
              

                // Tax rows with status 1 go to the first particulars grid and status 2 rows to the
                // second. Their ids are the QC tax ids as strings, which is what the double-click
                // handlers match on.
                IEnumerable<QC_taxes_tran_tbl> qc_tax_list = vm.QC_taxes_tran_tbl.Where(r => r.QC_master_id == QC_id && r.status == 1 && !already_pulled).ToList();

                foreach (QC_taxes_tran_tbl tax in qc_tax_list)
                {
                    var tx = new vw_purchase_taxes_tran_tbl();
                    tx.id = Convert.ToString(tax.id);
                    tx.percent = tax.percent;
                    tx.perticular = tax.perticular;
                    tx.perticular_on = tax.perticular_on;
                    tx.amount = tax.amount;
                    tx.plusminus = tax.plusminus;
                    perticular_tran_list.Add(tx);
                }
                datagrid_perticular.ItemsSource = perticular_tran_list;

                IEnumerable<QC_taxes_tran_tbl> qc_tax_list1 = vm.QC_taxes_tran_tbl.Where(r => r.QC_master_id == QC_id && r.status == 2 && !already_pulled).ToList();


                foreach (QC_taxes_tran_tbl tax in qc_tax_list1)
                {
                    var tx = new vw_purchase_taxes_tran_tbl();
                    tx.id = Convert.ToString(tax.id);
                    tx.percent = tax.percent;
                    tx.perticular = tax.perticular;
                    tx.perticular_on = tax.perticular_on;
                    tx.amount = tax.amount;
                    tx.plusminus = tax.plusminus;
                    perticular_tran_list1.Add(tx);
                }
                datagrid_perticular_1.ItemsSource = perticular_tran_list1;


             

                // One purchase_additional_info object is reused for every order in the pull rather
                // than one per order, and it is created only when none exists yet.
                QC_Additional_info_tbl QC_Additional_info_tbl = vm.QC_Additional_info_tbl.FirstOrDefault(r => r.QC_master_id == QC_id);

                if (purchase_additional_info == null)
                {
                    purchase_additional_info = new purchase_Additional_info_tbl();
                }

                PropGetSet.CopyPropertyValues(QC_Additional_info_tbl, purchase_additional_info);

                // This QC_ids is the control's own list of orders on the bill, separate from the
                // static PropGetSet.QC_ids.
                QC_ids.Add(QC_id);
            }

            // Totals are recomputed once, after every order's lines and taxes are in place.
            calculate();

            // The static list is emptied and replaced so the next popup starts with no ids
            // selected.
            PropGetSet.QC_ids.Clear();
            PropGetSet.QC_ids = new List<long>();

         
        }
    }
}
