/*
 * Shows wholesale cash sales from the vw_wcash_sales_tran_main view in a Syncfusion grid, filtered
 * by a date range and a search text, with a record count and amount totals, and lets the user pick
 * one sale or delete it. The constructor loads a twelve-month range starting in month 4 of
 * PropGetSet.CurrentYear. btnSearch_Click rebuilds the same query with the search text added, and
 * the text box, both calendars and the delete path all reuse it to refresh. Picking a row by click
 * or Enter writes its Id to PropGetSet.wcash_sales_tran_main_id and closes the window. Delete
 * gives the sale's quantities back to its SO, SQC and SDC lines, removes the sale and its
 * dependent rows, then recomputes master statuses, all through the single context vm.
 */
namespace GalnoTix.Popup
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Drawing;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Input;
    using System.Data.Entity;
    using GalnoTix.model_cs;
    using System.Data.SqlClient;
    using Syncfusion.UI.Xaml.Grid;
    using Syncfusion.UI.Xaml.Grid.Converter;

    /// <summary>
    /// Interaction logic for popupWCash_Sales_master_view_grid.xaml
    /// </summary>
    public partial class PopupWCash_Sales_master_view_grid : Window
    {
        /// <summary>
        /// One context lives as long as the window; every query, the delete's tracked changes and
        /// both SaveChanges calls share it, so whatever it tracks is written by the next
        /// SaveChanges.
        /// </summary>
        KDEDBContext vm = new KDEDBContext(PropGetSet.Server);
        public PopupWCash_Sales_master_view_grid()
        {
            InitializeComponent();
            // The default range runs from day 1 of month 4 in CurrentYear to day 31 of month 3 of
            // the following year; the dates pass through the text boxes and are parsed back, so
            // the first query uses the values the user sees.
            string CurYear = new DateTime(PropGetSet.CurrentYear, 4, 1).ToShortDateString();
            txt_from.Text = CurYear;
            string CurYear1 = new DateTime(PropGetSet.CurrentYear + 1, 3, 31).ToShortDateString();
            txt_to.Text = CurYear1;
            DateTime from = Convert.ToDateTime(txt_from.Text);
            DateTime to = Convert.ToDateTime(txt_to.Text);
            // items stays an IQueryable, so the filter runs in the database, and sum issues its
            // own queries on it rather than reading the loaded list.
            var items = vm.vw_wcash_sales_tran_main.Where(r => r.TrDate >= from && r.TrDate <= to);
            grdItem.ItemsSource = items.ToList();
            grdItem.SelectionController = new GridSelectionControllerExt(grdItem);
            grdItem.PreviewKeyDown += GrdItem_PreviewKeyDown;
            sum(items);
            // Handled at window level in the preview phase, so Escape is seen whichever control
            // has focus; the window closes only on a Yes answer, with No as the default button.
            this.PreviewKeyDown += new KeyEventHandler(HandleEsc);
        }
        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                if (MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                {

                    this.Close();
                }

            }
        }
        /// <summary>
        /// Count and each of the three Sum calls are separate database queries over the same
        /// filter, so the labels reflect the rows matching that filter at the moment of the call.
        /// </summary>
        void sum(IQueryable<vw_wcash_sales_tran_main> items)
        {
            lblTotalRecords.Content = items.Count();
            lblTotalAmount.Content = items.Sum(r => r.TotalAmount);
            lblTotalNet.Content = items.Sum(r => r.NetAmount);
            lblTotalGross.Content = items.Sum(r => r.GrossAmount);
        }
       private void GrdItem_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var selectedUI = sender as SfDataGrid;

            // Acts only when the grid has a selected row; keys other than Delete fall through with
            // nothing done.
            if (selectedUI != null && selectedUI.SelectedIndex != -1)
            {
                var selectedDetails = grdItem.SelectedItem;
                if (selectedDetails == null) { return; }
                if (e.Key == Key.Delete)
                {
                    if (MessageBox.Show("About to delete the current record.\n\nProceed?", "Delete", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                    {
                        var item = selectedDetails as vw_wcash_sales_tran_main;
                        // Detail rows of this sale are found by wcash_sales_master_id holding the
                        // master id; every one of them is walked to give its quantity back to the
                        // SO, SQC and SDC lines it drew from.
                        var itemDetails = vm.wcash_sales_tran_tbl.Where(r => r.wcash_sales_master_id == item.Id).ToList();
                        foreach (var po_remove in itemDetails)
                        {
                            // Each detail row may point at an SO, SQC and SDC master and line; a
                            // lookup that finds nothing is skipped, so a row drawn from only one
                            // kind of source touches only that kind.
                            SO_tran_main_tbl so_master = vm.SO_tran_main_tbl.FirstOrDefault(r => r.id == po_remove.SO_master_id);
                            if (so_master != null)
                            {
                                so_master.remaining_qty = 1;
                            }
                            SO_tran_tbl so_tran = vm.SO_tran_tbl.FirstOrDefault(r => r.id == po_remove.SO_tran_id);
                            if (so_tran != null)
                            {
                                // The row's Qty is added back, so a line with remaining_qty 2 that
                                // gave 3 to this sale returns to 5.
                                so_tran.remaining_qty = so_tran.remaining_qty + po_remove.Qty;
                                // The count runs against the database, where this sale's rows
                                // still exist until SaveChanges, so they are excluded by master
                                // id; a result of zero means no other cash sale draws from that SO
                                // master, and the line's status becomes 1.
                                if (vm.wcash_sales_tran_tbl.Count(r => r.SO_master_id == po_remove.SO_master_id && r.wcash_sales_master_id != item.Id) == 0)
                                {
                                    so_tran.status = 1;
                                }
                            }
                            SQC_tran_main_tbl sqc_master = vm.SQC_tran_main_tbl.FirstOrDefault(r => r.id == po_remove.SQC_master_id);
                            if (sqc_master != null)
                            {
                                sqc_master.remaining_qty = 1;
                            }
                            SQC_tran_tbl sqc_tran = vm.SQC_tran_tbl.FirstOrDefault(r => r.id == po_remove.SQC_tran_id);
                            if (sqc_tran != null)
                            {
                                sqc_tran.remaining_qty = sqc_tran.remaining_qty + po_remove.Qty;
                                if (vm.wcash_sales_tran_tbl.Count(r => r.SQC_master_id == po_remove.SQC_master_id && r.wcash_sales_master_id != item.Id) == 0)
                                {
                                    sqc_tran.status = 1;
                                }
                            }
                            SDC_tran_main_tbl sdc_master = vm.SDC_tran_main_tbl.FirstOrDefault(r => r.id == po_remove.SDC_master_id);
                            if (sdc_master != null)
                            {
                                sdc_master.remaining_qty = 1;
                            }
                            SDC_tran_tbl sdc_tran = vm.SDC_tran_tbl.FirstOrDefault(r => r.id == po_remove.SDC_tran_id);
                            if (sdc_tran != null)
                            {
                                sdc_tran.remaining_qty = sdc_tran.remaining_qty + po_remove.Qty;
                                // This check counts cash sale rows of other sales, like the SO and
                                // SQC checks above.
                                if (vm.wcash_sales_tran_tbl.Count(r => r.SDC_master_id == po_remove.SDC_master_id && r.wcash_sales_master_id != item.Id) == 0)
                                {
                                    sdc_tran.status = 1;
                                }
                            }
                        }
                        // Details, header, tax, extra-info, ledger and stock rows go in one
                        // SaveChanges together with the quantity changes, so the restored
                        // quantities and the removal are written as one unit.
                        vm.wcash_sales_tran_tbl.RemoveRange(itemDetails);
                        // The header row is found by the view row's Id, so the view's Id is taken
                        // to be the header table's id.
                        var wcash_main = vm.wcash_sales_tran_main_tbl.FirstOrDefault(r => r.id == item.Id);
                        vm.wcash_sales_tran_main_tbl.Remove(wcash_main);
                        var taxes = vm.wcash_sales_taxes_tran_tbl.Where(r => r.wcash_sales_master_id == item.Id);
                        if (taxes != null)
                        {
                            vm.wcash_sales_taxes_tran_tbl.RemoveRange(taxes);
                        }

                        var Additional_info = vm.wcash_sales_Additional_info_tbl.Where(r => r.wcash_sales_master_id == item.Id);
                        if (Additional_info != null)
                        {
                            vm.wcash_sales_Additional_info_tbl.RemoveRange(Additional_info);
                        }
                        // Ledger and stock rows are matched on both the sale id and an entity
                        // type, because those tables hold rows of other document kinds under the
                        // same id values.
                        var ladgers = vm.ledger_tran_tbl.Where(r => r.tran_main_id == item.Id && r.entity_type_id == (long)SaleEntities.WCashSale);
                        if (ladgers != null)
                        {
                            vm.ledger_tran_tbl.RemoveRange(ladgers);
                        }
                        var stocks = vm.stock_tran_tbl.Where(r => r.entity == (long)stock_entity.wholecashsales && r.entity_master_id == item.Id);
                        if (stocks != null)
                        {
                            vm.stock_tran_tbl.RemoveRange(stocks);
                        }
                        vm.SaveChanges();

                        // This second pass runs after the first SaveChanges so the sums see the
                        // restored quantities. Example: an SO with lines of Qty 10 and 5 and
                        // remaining 4 and 5, where this sale took 6 from the first line, now sums
                        // to remaining 15 against Qty 15, so the SO master status becomes 1.
                        if (itemDetails != null)
                        {
                            foreach (var po_remove in itemDetails)
                            {
                                // An exception in one detail row's lookups is swallowed and the
                                // loop moves on; statuses already set are still written by the
                                // following SaveChanges.
                                try
                                {
                                    var so_remaining = vm.SO_tran_tbl.Where(r => r.SO_master_id == po_remove.SO_master_id).Sum(r => r.remaining_qty);
                                    var so_qty = vm.SO_tran_tbl.Where(r => r.SO_master_id == po_remove.SO_master_id).Sum(r => r.Qty);
                                    if (so_remaining == so_qty)
                                    {
                                        var a1 = vm.SO_tran_main_tbl.FirstOrDefault(r => r.id == po_remove.SO_master_id);
                                        if (a1 != null)
                                        {
                                            a1.status = 1;
                                        }
                                    }
                                    var sqc_remaining = vm.SQC_tran_tbl.Where(r => r.SQC_master_id == po_remove.SQC_master_id).Sum(r => r.remaining_qty);
                                    var sqc_qty = vm.SQC_tran_tbl.Where(r => r.SQC_master_id == po_remove.SQC_master_id).Sum(r => r.Qty);
                                    if (sqc_remaining == sqc_qty)
                                    {
                                        var as1 = vm.SQC_tran_main_tbl.FirstOrDefault(r => r.id == po_remove.SQC_master_id);
                                        if (as1 != null)
                                        {
                                            as1.status = 1;
                                        }
                                    }
                                    var sdc_remaining = vm.SDC_tran_tbl.Where(r => r.SDC_master_id == po_remove.SDC_master_id).Sum(r => r.remaining_qty);
                                    var sdc_qty = vm.SDC_tran_tbl.Where(r => r.SDC_master_id == po_remove.SDC_master_id).Sum(r => r.Qty);
                                    if (sdc_remaining == sdc_qty)
                                    {
                                        var as1 = vm.SDC_tran_main_tbl.FirstOrDefault(r => r.id == po_remove.SDC_master_id);
                                        if (as1 != null)
                                        {
                                            as1.status = 1;
                                        }
                                    }
                                }
                                catch (Exception)
                                { }
                            }
                        }
                        vm.SaveChanges();
                        // Refreshing through btnSearch_Click keeps the current dates and search
                        // text, so the deleted sale drops out of both the grid and the totals.
                        btnSearch_Click(null, null);
                    }
                }
            }
        }
        /// <summary>
        /// ClickCount is at least 1 on any press, so a single left click with a selected row stores
        /// that row's Id in PropGetSet.wcash_sales_tran_main_id and closes the window.
        /// </summary>
        private void grdItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

            var selectedDetails = grdItem.SelectedItem;
            if (selectedDetails == null) { return; }
            string id = (selectedDetails as vw_wcash_sales_tran_main).Id.ToString();
            if (e.ClickCount > 0)
            {
                if (id == "")
                {
                    return;
                }

                PropGetSet.wcash_sales_tran_main_id = Convert.ToInt64(id);
                this.Close();
            }

        }
        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            // Both dates are parsed from the pickers' text; an empty or unparsable date leaves the
            // grid as it is.
            DateTime from, to;
            if (!DateTime.TryParse(txt_from.Text, out from) || !DateTime.TryParse(txt_to.Text, out to))
            {
                return;
            }
            var items = vm.vw_wcash_sales_tran_main.Where(r => r.TrDate >= from && r.TrDate <= to);
            // account_id stays 0 when the search text is not a whole number.
            long account_id = 0;
            try
            {
                account_id = Convert.ToInt64(txtSearch.Text);
            }
            catch (Exception)
            {
            }
            // With empty text only the date filter applies. Otherwise a row matches on Type or
            // Name ignoring case, on RefNo with case as typed, or on Account_Id; typing 12 also
            // matches Account_Id 12, while non-numeric text compares Account_Id with 0.
            if (txtSearch.Text != "")
            {
                items = items.Where(r => r.Type.ToLower().Contains(txtSearch.Text.ToLower()) || r.RefNo.Contains(txtSearch.Text) || r.Account_Id == account_id || r.Name.ToLower().Contains(txtSearch.Text.ToLower()));
            }

            if (items != null)
            {
                grdItem.ItemsSource = items.ToList();
                sum(items);
            }
            else
            {
                grdItem.ItemsSource = null;
            }
        }

        /// <summary>
        /// Handler for a standard WPF DataGrid: it hides Id and shows TrDate and DueDate as
        /// day/month/year through the column binding's StringFormat.
        /// </summary>
        private void grdItem_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            if (e.PropertyName == "Id")
            {
                e.Cancel = true;
            }
            if (e.PropertyName == "TrDate" || e.PropertyName == "DueDate")
            {
                (e.Column as DataGridTextColumn).Binding.StringFormat = "dd/MM/yyyy";
            }
        }

        /// <summary>
        /// Every keystroke reruns the full query and the totals.
        /// </summary>
        private void txtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        /// <summary>
        /// Closing either date picker's calendar refreshes the grid with the picked range.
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
        /// Enter does what a click does, acting on key release with the row selected at that point.
        /// </summary>
        private void grdItem_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                var selectedDetails = grdItem.SelectedItem;
                if (selectedDetails == null) { return; }
                string id = (selectedDetails as vw_wcash_sales_tran_main).Id.ToString();
                if (id == "")
                {
                    return;
                }

                PropGetSet.wcash_sales_tran_main_id = Convert.ToInt64(id);
                this.Close();
            }
        }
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
            // The report receives the grid together with the date texts exactly as shown,
            // unparsed, as its range.
            PropGetSet.PrintSetting(grdItem, "Wholesale Cash Report", txt_from.Text, txt_to.Text);
        }

        private void ExcelExport_Click(object sender, RoutedEventArgs e)
        {
            // ExportToExcel works from grdItem.View, so the workbook holds the rows as the grid
            // currently presents them, using default export options.
            clsExportToExcel.ExportExcel(grdItem.ExportToExcel(grdItem.View, new ExcelExportingOptions()));
        }
    }
}
