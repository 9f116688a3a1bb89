/*
 * Shows rows of the vw_DC_tran_main view for a date range in an SfDataGrid, with a record count
 * and three amount totals, and lets the user filter, print or export them. Clicking a row or
 * pressing Enter on it puts its Id in the static PropGetSet.DC_tran_main_id and closes the window,
 * so the caller reads the choice from there. Pressing Delete removes the record and everything
 * tied to it through the window's single context, gives the line quantities back to the linked PO
 * lines and then reloads through btnSearch_Click. Each change to the search text or to either date
 * reruns btnSearch_Click, which rebuilds the query and the totals.
 */
using GalnoTix.model;
using GalnoTix.model_cs;
using Syncfusion.UI.Xaml.Grid;
using Syncfusion.UI.Xaml.Grid.Converter;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GalnoTix.Popup
{
    public partial class PopupDC_master_view_grid : Window
    {
        /// <summary>
        /// A single context, built from PropGetSet.Server, serves every query and save in this
        /// window, so the delete path and the reload that follows it share the same tracked
        /// entities.
        /// </summary>
        private KDEDBContext vm = new KDEDBContext(PropGetSet.Server);

        public PopupDC_master_view_grid()
        {
            InitializeComponent();

            // The financial year runs from 1 April of CurrentYear to 31 March of the next year. A
            // CurrentYear of N gives 1 April N to 31 March N+1, written in the current culture's
            // short date format.
            string stdate = new DateTime(PropGetSet.CurrentYear, 4, 1).ToShortDateString();
            txt_from.Text = stdate;

            string ldate = new DateTime(PropGetSet.CurrentYear + 1, 3, 31).ToShortDateString();
            txt_to.Text = ldate;

            // Reading the dates back from the text boxes makes the first load use the same bounds
            // that later searches parse from those boxes.
            DateTime from = Convert.ToDateTime(txt_from.Text);
            DateTime to = Convert.ToDateTime(txt_to.Text);
            // The query is not run yet: ToList fills the grid and sum runs its own queries on the
            // same IQueryable.
            var items = vm.vw_DC_tran_main.Where(r => r.TrDate >= from && r.TrDate <= to);
            grdItem.ItemsSource = items.ToList();

            grdItem.SelectionController = new GridSelectionControllerExt(grdItem);

            // Delete handling is attached to the grid, so the key only acts while the grid has
            // focus.
            this.grdItem.PreviewKeyDown += new KeyEventHandler(GrdItem_PreviewKeyDown);

            sum(items);

            // Esc is caught at window level, so it asks to close wherever the focus is.
            PreviewKeyDown += new KeyEventHandler(HandleEsc);
        }

        #region Methods

        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
                if (MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                {
                    Close();
                }
        }

        /// <summary>
        /// Each line sends its own query to the database over the same filter: one count and three
        /// sums, shown as raw values in the labels.
        /// </summary>
        private void sum(IQueryable<vw_DC_tran_main> items)
        {
            lblTotalRecords.Content = items.Count();
            lblTotalAmount.Content = items.Sum(r => r.TotalAmount);
            lblTotalNet.Content = items.Sum(r => r.NetAmount);
            lblTotalGross.Content = items.Sum(r => r.GrossAmount);
        }

        private void GrdItem_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var grid = sender as SfDataGrid;
            // A grid sender and a selected row are both required; keys other than Delete pass
            // through with nothing done.
            if (grid != null && grid.SelectedIndex != -1)
            {
                var selected = grdItem.SelectedItem;
                if (selected == null)
                    return;

                if (e.Key == System.Windows.Input.Key.Delete)
                {
                    if (MessageBox.Show("About to delete the current record.\n\nProceed?", "Delete", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                    {
                        var item = selected as vw_DC_tran_main;

                        // A message box with only an OK button returns OK, so any record with
                        // status 0 shows the message and stops the delete here.
                        if (item.status == 0 && MessageBox.Show("Can not delete this record because this record is in Inprocess/Completed ", "Message", MessageBoxButton.OK) == MessageBoxResult.OK)
                        {
                            txtSearch.Focus();
                            return;
                        }

                        // Every DC_tran_tbl line whose DC_master_id equals the selected header's
                        // Id.
                        var remove_items = (from r in vm.DC_tran_tbl where r.DC_master_id == item.Id == true select r).ToList();
                        var po_data = new List<model.DC_tran_tbl>();

                        // This check covers every line before anything is changed. If
                        // PropGetSet.checkDelete fails for a single line's stock_tran_id, the
                        // whole delete stops and nothing in the context is altered.
                        foreach (var po_check in remove_items)
                        {
                            if (PropGetSet.checkDelete(po_check.stock_tran_id) == false)
                            {
                                MessageBox.Show("Can't delete this record item has been sold for this");
                                return;
                            }
                        }
                        // Second pass: each line's quantity goes back to its PO line. For example,
                        // a PO line with remaining_qty 2 and a deleted line of Qty 3 ends at 5.
                        foreach (var po_remove in remove_items)
                        {
                            po_data.Add(po_remove);

                            var po = vm.PO_tran_main_tbl.FirstOrDefault(r => r.id == po_remove.PO_master_id);

                            if (po != null)
                            {
                                po.remaining_qty = 1;
                            }

                            var po_tran = vm.PO_tran_tbl.FirstOrDefault(r => r.id == po_remove.PO_tran_id);
                            if (po_tran != null)
                            {
                                po_tran.remaining_qty += po_remove.Qty;

                                // The PO line's status goes back to 1 only when purchase_tran_tbl
                                // has no row for the same PO master under another
                                // purchase_master_id than this Id.
                                if (vm.purchase_tran_tbl.Count(r => r.PO_master_id == po_remove.PO_master_id && r.purchase_master_id != item.Id) == 0)
                                {
                                    po_tran.status = 1;
                                }
                            }
                        }
                        // These removals are only marked in the context; nothing reaches the
                        // database until SaveChanges.
                        vm.DC_tran_tbl.RemoveRange(remove_items);

                        var main_rmv = vm.DC_tran_main_tbl.FirstOrDefault(r => r.id == item.Id);
                        vm.DC_tran_main_tbl.Remove(main_rmv);

                        //ADDITIONAL TAXT LINE MASTER DELETE

                        var delobj_2 = vm.DC_taxes_tran_tbl.Where(r => r.DC_master_id == item.Id);

                        if (delobj_2 != null)
                        {
                            vm.DC_taxes_tran_tbl.RemoveRange(delobj_2);
                        }

                        //ADDITIONAL INFO MASTER DELETE

                        var delobj_3 = vm.DC_Additional_info_tbl.Where(r => r.DC_master_id == item.Id);

                        if (delobj_3 != null)
                        {
                            vm.DC_Additional_info_tbl.RemoveRange(delobj_3);
                        }

                        //Stock Remove

                        var stk_obj = vm.stock_tran_tbl.Where(r => r.entity == (long)EntityEnum.DC_tran_main_tbl && r.entity_master_id == item.Id);
                        // Stock rows are matched on both the DC_tran_main_tbl entity code and this
                        // Id, so rows of other entities that share the same master id stay.
                        if (stk_obj != null)
                        {
                            vm.stock_tran_tbl.RemoveRange(stk_obj);
                        }

                        // The taxes, extra details and stock rows go in this save together with the
                        // lines and the header. This save must come before the loop below. Those
                        // Sum queries read PO_tran_tbl from the database, so the restored
                        // remaining_qty values have to be stored first, or the totals would not
                        // match.
                        vm.SaveChanges();

                        // po_data keeps the deleted lines after they leave the context. A PO with
                        // several deleted lines is checked once per line, with the same result
                        // each time.
                        foreach (var po_remove in po_data)
                        {
                            // An exception for one PO skips only that PO, and the loop goes on
                            // with the rest.
                            try
                            {
                                // Example: PO lines with Qty 5 and 3, both fully restored to
                                // remaining 5 and 3, give 8 against 8, so the PO header gets
                                // status 1. If one line still had remaining 1, the sums would be 6
                                // against 8 and the header would stay as it is.
                                var total_rmng = vm.PO_tran_tbl.Where(r => r.PO_master_id == po_remove.PO_master_id).Sum(r => r.remaining_qty);
                                var total_qty = vm.PO_tran_tbl.Where(r => r.PO_master_id == po_remove.PO_master_id).Sum(r => r.Qty);
                                if (total_qty == total_rmng)
                                {
                                    var po_main = vm.PO_tran_main_tbl.FirstOrDefault(r => r.id == po_remove.PO_master_id);
                                    if (po_main != null)
                                    {
                                        po_main.status = 1;
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                            }
                        }

                        // The second save stores only the PO header status changes made in the
                        // loop above.
                        vm.SaveChanges();
                        // Reloads the grid and the totals with the current date range and search
                        // text.
                        btnSearch_Click(null, null);
                    }
                }
            }
        }

        #endregion Methods

        private void grdItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var selected = grdItem.SelectedItem;
            if (selected == null)
                return;
            var item = selected as vw_DC_tran_main;

            string value;
            // Status 0 blocks opening, as it blocks deletion. The OK-only box makes the message
            // itself the whole test.
            if (item.status == 0 && MessageBox.Show("Can not open this record because this record is in Inprocess/Completed ", "Message", MessageBoxButton.OK) == MessageBoxResult.OK)
            {
                txtSearch.Focus();
                return;
            }
            else
            {
                value = item.Id.ToString();
            }


            // ClickCount is at least 1 for any press, so a single click is enough to pick the row.
            if (e.ClickCount > 0)
            {
                if (value == "")
                {
                    return;
                }
                // The caller reads the chosen Id from this shared static once the window has
                // closed.
                PropGetSet.DC_tran_main_id = Convert.ToInt64(value);

                this.Close();
            }
        }

        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            var item = vm.vw_DC_tran_main;

            // The dates are parsed in the current culture, in which the constructor writes them.
            // Text that is not a valid date leaves the grid as it is.
            DateTime from, to;
            if (!DateTime.TryParse(txt_from.Text, out from) || !DateTime.TryParse(txt_to.Text, out to))
            {
                return;
            }

            var filtered = item.Where(r => r.TrDate >= from && r.TrDate <= to);

            // account_id stays 0 when the text is not a whole number, so the Account_Id test then
            // matches only rows with Account_Id 0.
            long account_id = 0;
            try
            {
                account_id = Convert.ToInt64(txtSearch.Text);
            }
            catch (Exception ex)
            {
            }

            // With empty text the date filter alone applies.
            if (txtSearch.Text != "")
            {
                // A row matches if RefNo contains the text, if Account_Id equals the parsed
                // number, or if Name contains the text ignoring case, since both sides are
                // lowered. For example, "12" matches RefNo "DC-120" and Account_Id 12.
                filtered = filtered.Where(r =>
                                                   r.RefNo.Contains(txtSearch.Text) ||
                                                   r.Account_Id == account_id ||
                                                   r.Name.ToLower().Contains(txtSearch.Text.ToLower())
                                                   );
            }

            if (filtered != null)
            {
                grdItem.ItemsSource = filtered.ToList();
                sum(filtered);
            }
            else
            {
                grdItem.ItemsSource = null;
            }
        }

        /// <summary>
        /// Handler for the WPF DataGrid column event. It hides the key and status fields and shows
        /// both date columns as dd/MM/yyyy whatever the culture.
        /// </summary>
        private void grdItem_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            if (e.PropertyName == "Id")
            {
                e.Cancel = true;
            }

            if (e.PropertyName == "status" || e.PropertyName == "remaining_qty")
            {
                e.Cancel = true;
            }

            if (e.PropertyName == "TrDate" || e.PropertyName == "DueDate")
            {
                (e.Column as DataGridTextColumn).Binding.StringFormat = "dd/MM/yyyy";
            }
        }

        /// <summary>
        /// Every keystroke reruns the full query and the four total queries.
        /// </summary>
        private void txtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        /// <summary>
        /// Closing either calendar reloads with the newly picked bound.
        /// </summary>
        private void txt_from_CalendarClosed(object sender, RoutedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        private void txt_to_CalendarClosed(object sender, RoutedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        /// <summary>
        /// Enter follows the same path as a click: status 0 is refused, and any other row's Id is
        /// handed back through PropGetSet before the window closes.
        /// </summary>
        private void grdItem_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                var selected = grdItem.SelectedItem;
                if (selected == null)
                    return;
                var item = selected as vw_DC_tran_main;
                string value;
                if (item.status == 0)
                {
                    MessageBox.Show("Can not open this record because this record is in Inprocess/Completed ");
                    return;
                }
                else
                {
                    value = item.Id.ToString();
                }


                if (value == "")
                {
                    return;
                }
                PropGetSet.DC_tran_main_id = Convert.ToInt64(value);

                this.Close();
            }
        }

        /// <summary>
        /// Handler for the SfDataGrid column event. It also hides Account_Id, which is still used
        /// by the search filter.
        /// </summary>
        private void grdItem_AutoGeneratingColumn(object sender, AutoGeneratingColumnArgs e)
        {
            if (e.Column.MappingName == "Id" || e.Column.MappingName == "Account_Id")
            {
                e.Cancel = true;
            }

            if (e.Column.MappingName == "status" || e.Column.MappingName == "remaining_qty")
            {
                e.Cancel = true;
            }
        }

        private void print_Click(object sender, RoutedEventArgs e)
        {
            // The two date strings are passed as they appear in the text boxes, so the report
            // shows the range that was loaded.
            PropGetSet.PrintSetting(grdItem, "Purchase DC Report", txt_from.Text, txt_to.Text);
        }

        private void ExcelExport_Click(object sender, RoutedEventArgs e)
        {
            ExcelExportingOptions excelOptions = new ExcelExportingOptions();
            // Exporting grdItem.View writes the rows as the grid currently shows them, then hands
            // the workbook to clsExportToExcel.ExportExcel.
            clsExportToExcel.ExportExcel(grdItem.ExportToExcel(grdItem.View, excelOptions));
        }
    }
}
