/*
 * A WPF window that lists cash sales entries from the vw_cash_sales_tran_main view for a date
 * range, and lets the user pick one, search, print, export to Excel or delete an entry. The
 * constructor and btnSearch_Click both build a date-filtered query; it fills the grid and is
 * passed to sum for the totals labels. Picking a row by click or Return stores its Id in
 * PropGetSet.cash_sales_tran_main_id and closes the window. Deleting with the Delete key removes
 * the entry and its related rows, adds the line quantities back to the SO, SQC and SDC rows,
 * recomputes their statuses and then re-runs the search. Every query and change goes through the
 * single context vm.
 */
using GalnoTix.Popup;
using GalnoTix.model_cs;

using Microsoft.Win32;

using Syncfusion.UI.Xaml.Grid;
using Syncfusion.UI.Xaml.Grid.Converter;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GalnoTix.Popup
{
    /// <summary>
    /// Interaction logic for PopupCash_Sales_master_view_grid.xaml
    /// </summary>
    public partial class PopupCash_Sales_master_view_grid : Window
    {
        /// <summary>
        /// One context lives as long as the window, so grid loads, searches and every change a
        /// delete makes share one change tracker, and each SaveChanges commits all that is tracked
        /// so far.
        /// </summary>
        KDEDBContext vm = new KDEDBContext(PropGetSet.Server);

        /// <summary>
        /// The default range is built first, and the text is then parsed back with
        /// Convert.ToDateTime, so the first load uses the same culture-formatted dates the user
        /// sees. If CurrentYear is N, rows from 1 April N to 31 March N+1 are shown.
        /// </summary>
        public PopupCash_Sales_master_view_grid()
        {
            InitializeComponent();
            // The default range is the financial year from 1 April of CurrentYear to 31 March of
            // the next, written in the current culture's short date format.
            string from = new DateTime(PropGetSet.CurrentYear, 4, 1).ToShortDateString();
            txt_from.Text = from;
            string to = new DateTime(PropGetSet.CurrentYear + 1, 3, 31).ToShortDateString();
            txt_to.Text = to;
            DateTime fromDate = Convert.ToDateTime(txt_from.Text);
            DateTime toDate = Convert.ToDateTime(txt_to.Text);
            // items is still an unexecuted query: ToList loads the grid rows, and sum runs it
            // again for each total, so the totals come from the database rather than from the
            // loaded list.
            var items = vm.vw_cash_sales_tran_main.Where(r => r.TrDate >= fromDate && r.TrDate <= toDate);
            // The initial load is filtered to the financial year the date pickers show.
            grdItem.ItemsSource = items.ToList();
            grdItem.SelectionController = new GridSelectionControllerExt(grdItem);
            // Attached as PreviewKeyDown, the Delete handling runs before the grid's own key
            // processing.
            grdItem.PreviewKeyDown += GrdItem_PreviewKeyDown;
            sum(items);
            // Hooked on the window rather than the grid, so Escape is caught whichever control has
            // focus; the dialog defaults to No.
            this.PreviewKeyDown += HandleEsc;
        }
        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                MessageBoxResult result = MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
                if (result == MessageBoxResult.Yes)
                {
                    Close();
                }
            }
        }
        /// <summary>
        /// Each label runs its own database query over the same filter: one Count and three Sums,
        /// over TotalAmount, NetAmount and GrossAmount.
        /// </summary>
        private void sum(IQueryable<vw_cash_sales_tran_main> items)
        {
            lblTotalRecords.Content = items.Count();
            lblTotalAmount.Content = items.Sum(r => r.TotalAmount);
            lblTotalNet.Content = items.Sum(r => r.NetAmount);
            lblTotalGross.Content = items.Sum(r => r.GrossAmount);
        }
        private void GrdItem_PreviewKeyDown(object sender, KeyEventArgs e)
        {

            SfDataGrid dataGrid = sender as SfDataGrid;
            // Nothing happens unless a row is selected and the selected item is not null, whatever
            // key was pressed.
            if (dataGrid != null && dataGrid.SelectedIndex != -1)
            {
                var selecteditem = grdItem.SelectedItem as dynamic;
                if (selecteditem == null) { return; }
                if (e.Key == Key.Delete)
                {
                    MessageBoxResult result = MessageBox.Show("About to delete the current record.\n\nProceed?", "Delete", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
                    if (result == MessageBoxResult.Yes)
                    {

                        //////////////////* sales in qty *////////////////////
                        var cash_sale = selecteditem as vw_cash_sales_tran_main;
                        // This query is deferred: the foreach below runs it once, and RemoveRange
                        // runs it again to mark the same rows for removal.
                        var cash_sales_lines = vm.cash_sales_tran_tbl.Where(r => r.cash_sales_master_id == cash_sale.Id);
                        List<cash_sales_tran_tbl> list_cash_sales_tran_tbl = new List<cash_sales_tran_tbl>();
                        if (cash_sales_lines != null)
                        {
                            foreach (var line in cash_sales_lines)
                            {
                                list_cash_sales_tran_tbl.Add(line);
                                // The SO header's remaining_qty is set to the fixed value 1, while
                                // the SO row found next by SO_tran_id gets line.Qty added back.
                                var SO_tran_main_update_remove_qty = vm.SO_tran_main_tbl.FirstOrDefault(r => r.id == line.SO_master_id);
                                if (SO_tran_main_update_remove_qty != null)
                                {
                                    SO_tran_main_update_remove_qty.remaining_qty = 1;
                                }
                                var SO_tran_update_remove_qty = vm.SO_tran_tbl.FirstOrDefault(r => r.id == line.SO_tran_id);
                                if (SO_tran_update_remove_qty != null)
                                {
                                    // Adds the deleted quantity back. For example, a remaining_qty
                                    // of 2 and a line.Qty of 3 give 5.
                                    SO_tran_update_remove_qty.remaining_qty = SO_tran_update_remove_qty.remaining_qty + line.Qty;
                                    // The count runs in the database, where this sale's lines
                                    // still exist because nothing has been saved yet, so they are
                                    // excluded by cash_sales_master_id. The row's status goes back
                                    // to 1 only if no other cash sale line points at the same SO
                                    // master.
                                    int total_value = vm.cash_sales_tran_tbl.Where(r => r.SO_master_id == line.SO_master_id && r.cash_sales_master_id != cash_sale.Id).Count();
                                    if (total_value == 0)
                                    {
                                        SO_tran_update_remove_qty.status = 1;
                                    }
                                }
                                // The SQC header and row get the same treatment as the SO ones:
                                // the header's remaining_qty is set to 1, and the row gets
                                // line.Qty back and status 1 when no other cash sale uses that SQC
                                // master.
                                var SQC_tran_main_update_remove_qty = vm.SQC_tran_main_tbl.FirstOrDefault(r => r.id == line.SQC_master_id);
                                if (SQC_tran_main_update_remove_qty != null)
                                {
                                    SQC_tran_main_update_remove_qty.remaining_qty = 1;
                                }
                                var SQC_tran_update_remove_qty = vm.SQC_tran_tbl.FirstOrDefault(r => r.id == line.SQC_tran_id);
                                if (SQC_tran_update_remove_qty != null)
                                {
                                    SQC_tran_update_remove_qty.remaining_qty = SQC_tran_update_remove_qty.remaining_qty + line.Qty;
                                    int total_value = vm.cash_sales_tran_tbl.Where(r => r.SQC_master_id == line.SQC_master_id && r.cash_sales_master_id != cash_sale.Id).Count();
                                    if (total_value == 0)
                                    {
                                        SQC_tran_update_remove_qty.status = 1;
                                    }
                                }
                                var SDC_tran_main_update_remove_qty = vm.SDC_tran_main_tbl.FirstOrDefault(r => r.id == line.SDC_master_id);
                                if (SDC_tran_main_update_remove_qty != null)
                                {
                                    SDC_tran_main_update_remove_qty.remaining_qty = 1;
                                }
                                var SDC_tran_update_remove_qty = vm.SDC_tran_tbl.FirstOrDefault(r => r.id == line.SDC_tran_id);
                                if (SDC_tran_update_remove_qty != null)
                                {
                                    SDC_tran_update_remove_qty.remaining_qty = SDC_tran_update_remove_qty.remaining_qty + line.Qty;
                                    // Same rule for delivery notes: status returns to 1 only when
                                    // no other cash sale entry still references this delivery note.
                                    int total_value = vm.cash_sales_tran_tbl.Where(r => r.SDC_master_id == line.SDC_master_id && r.cash_sales_master_id != cash_sale.Id).Count();
                                    if (total_value == 0)
                                    {
                                        SDC_tran_update_remove_qty.status = 1;
                                    }
                                }
                            }
                        }
                        // Removal only marks the rows in the change tracker. The database rows go
                        // at the SaveChanges below, together with the quantity and status edits
                        // above.
                        vm.cash_sales_tran_tbl.RemoveRange(cash_sales_lines);
                        var cash_sales_main = vm.cash_sales_tran_main_tbl.FirstOrDefault(r => r.id == cash_sale.Id);
                        vm.cash_sales_tran_main_tbl.Remove(cash_sales_main);

                        var sales_tran_taxes_tran_tbl = vm.cash_sales_taxes_tran_tbl.Where(r => r.cash_sales_master_id == cash_sale.Id);
                        if (sales_tran_taxes_tran_tbl != null)
                        {
                            vm.cash_sales_taxes_tran_tbl.RemoveRange(sales_tran_taxes_tran_tbl);
                        }
                        var cash_sales_Additional_info_tbl = vm.cash_sales_Additional_info_tbl.Where(r => r.cash_sales_master_id == cash_sale.Id);
                        if (cash_sales_Additional_info_tbl != null)
                        {
                            vm.cash_sales_Additional_info_tbl.RemoveRange(cash_sales_Additional_info_tbl);
                        }
                        // Both conditions are needed: ledger rows of other entity types can share
                        // the same tran_main_id and must stay.
                        var ledger_tran_tbl = vm.ledger_tran_tbl.Where(r => r.tran_main_id == cash_sale.Id && r.entity_type_id == (long)EntityTypeEnum.Cash_Sales);
                        if (ledger_tran_tbl != null)
                        {
                            vm.ledger_tran_tbl.RemoveRange(ledger_tran_tbl);
                        }
                        // Stock rows are matched by the entity code of the cash sales main table
                        // plus the entry's id, for the same reason.
                        var stock_tran_tbl = vm.stock_tran_tbl.Where(r => r.entity == (long)EntityEnum.cash_sales_tran_main_tbl && r.entity_master_id == cash_sale.Id);
                        if (stock_tran_tbl != null)
                        {
                            vm.stock_tran_tbl.RemoveRange(stock_tran_tbl);
                        }

                        // The first save commits the removals above together with the restored
                        // quantities. It must come before the sums below are read, since those Sum
                        // queries run against the database, not the change tracker.
                        vm.SaveChanges();

                        // This second pass works from the copies collected in the loop, because
                        // the queried lines were deleted by the first save.
                        if (list_cash_sales_tran_tbl != null)
                        {
                            foreach (var po_remove in list_cash_sales_tran_tbl)
                            {
                                // An exception in one line's checks is swallowed, and the loop
                                // moves on to the next line. Status changes already made for
                                // earlier lines stay tracked and are saved below.
                                try
                                {

                                    var SO_tran_remove_Sum_m = vm.SO_tran_tbl.Where(r => r.SO_master_id == po_remove.SO_master_id).Sum(r => r.remaining_qty);
                                    var SO_tran_remove_Sum_t = vm.SO_tran_tbl.Where(r => r.SO_master_id == po_remove.SO_master_id).Sum(r => r.Qty);
                                    // When the remaining quantities over all rows of the SO master
                                    // add up to the ordered quantities, the SO header's status is
                                    // set to 1. For example, a Qty total of 10 with a
                                    // remaining_qty total of 10 qualifies, while a remaining total
                                    // of 7 leaves the status as it is.
                                    if (SO_tran_remove_Sum_t == SO_tran_remove_Sum_m)
                                    {
                                        var SO_tran_main = vm.SO_tran_main_tbl.FirstOrDefault(r => r.id == po_remove.SO_master_id);
                                        if (SO_tran_main != null)
                                        {
                                            SO_tran_main.status = 1;
                                        }
                                    }
                                    // The SQC header gets the same whole-master check as the SO
                                    // one, using the freshly saved remaining quantities.
                                    var SQC_tran_remove_Sum_m = vm.SQC_tran_tbl.Where(r => r.SQC_master_id == po_remove.SQC_master_id).Sum(r => r.remaining_qty);
                                    var SQC_tran_remove_Sum_t = vm.SQC_tran_tbl.Where(r => r.SQC_master_id == po_remove.SQC_master_id).Sum(r => r.Qty);
                                    if (SQC_tran_remove_Sum_t == SQC_tran_remove_Sum_m)
                                    {
                                        var SQC_tran_main = vm.SQC_tran_main_tbl.FirstOrDefault(r => r.id == po_remove.SQC_master_id);
                                        if (SQC_tran_main != null)
                                        {
                                            SQC_tran_main.status = 1;
                                        }
                                    }
                                    // The SDC header gets the same check. The totals come from the
                                    // database after the first save, so they include the
                                    // quantities restored above.
                                    var SDC_tran_remove_Sum_m = vm.SDC_tran_tbl.Where(r => r.SDC_master_id == po_remove.SDC_master_id).Sum(r => r.remaining_qty);
                                    var SDC_tran_remove_Sum_t = vm.SDC_tran_tbl.Where(r => r.SDC_master_id == po_remove.SDC_master_id).Sum(r => r.Qty);
                                    if (SDC_tran_remove_Sum_t == SDC_tran_remove_Sum_m)
                                    {
                                        var SDC_tran_main = vm.SDC_tran_main_tbl.FirstOrDefault(r => r.id == po_remove.SDC_master_id);
                                        if (SDC_tran_main != null)
                                        {
                                            SDC_tran_main.status = 1;
                                        }
                                    }
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }
                        // Commits the header status changes made in the second pass.
                        vm.SaveChanges();
                        // Refreshes the grid and totals after the entry and all its rows are gone.
                        btnSearch_Click(null, null);
                        //////////////////* sales in qty *////////////////////

                    }
                }
            }
        }
        /// <summary>
        /// A left click picks the selected row: its Id is handed back through
        /// PropGetSet.cash_sales_tran_main_id and the window closes.
        /// </summary>
        private void grdItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var selecteditem = grdItem.SelectedItem as dynamic;
            if (selecteditem == null) { return; }
            var Items = selecteditem as vw_cash_sales_tran_main;
            string DisplayMemberValue = Items.Id.ToString();

            if (DisplayMemberValue == "") { return; }
            PropGetSet.cash_sales_tran_main_id = Convert.ToInt64(DisplayMemberValue);
            Close();

        }
        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            // Dates are parsed with the current culture, in which the defaults set in the
            // constructor are also written.
            DateTime from, to;
            // If either date fails to parse, the method returns early, and the grid and totals
            // keep what they showed before.
            if (!DateTime.TryParse(txt_from.Text, out from) || !DateTime.TryParse(txt_to.Text, out to))
            {
                return;
            }
            var Items = vm.vw_cash_sales_tran_main.Where(r => r.TrDate >= from && r.TrDate <= to);


            long account_id = 0;
            try
            {
                // Non-numeric search text makes the conversion throw, which is ignored, so
                // account_id stays 0. Text such as "12" sets it to 12.
                account_id = Convert.ToInt64(txtSearch.Text);
            }
            catch (Exception)
            {
            }

            if (txtSearch.Text != "")
            {
                // A row matches if any one clause holds. Type and Name are compared
                // case-insensitively, RefNo with a plain Contains, and Account_Id must equal the
                // parsed number. For example, "12" matches a RefNo containing "12" or an
                // Account_Id of 12.
                Items = Items.Where(r => r.Type.ToLower().Contains(txtSearch.Text.ToLower())
                || (r.RefNo.Contains(txtSearch.Text)) || r.Account_Id == account_id
                || r.Name.ToLower().Contains(txtSearch.Text.ToLower()));
            }
            if (Items != null)
            {
                // Assign the view source to the DataGrid, so the contents update as you type
                grdItem.ItemsSource = Items.ToList();
                // The totals use the same filtered query as the grid, so they always describe the
                // rows on show.
                sum(Items);
            }
            else
            {
                grdItem.ItemsSource = null;
            }
        }

        /// <summary>
        /// The handler for a standard WPF DataGrid's event: it hides Id and shows TrDate and
        /// DueDate as day/month/year.
        /// </summary>
        private void grdItem_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            if (e.PropertyName == "Id")
            {
                e.Cancel = true;
            }

            if (e.PropertyName == "TrDate" || e.PropertyName == "DueDate")
            {
                (e.Column as System.Windows.Controls.DataGridTextColumn).Binding.StringFormat = "dd/MM/yyyy";
            }
        }

        /// <summary>
        /// Each keystroke re-runs the full search. The null arguments are fine because
        /// btnSearch_Click never reads them.
        /// </summary>
        private void txtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        /// <summary>
        /// The search re-runs when either date picker's calendar closes, so the grid follows the
        /// chosen range without pressing Search.
        /// </summary>
        private void txt_from_CalendarClosed(object sender, RoutedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        private void txt_to_CalendarClosed(object sender, RoutedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        private void grdItem_KeyUp(object sender, KeyEventArgs e)
        {
            // Return picks the selected row the same way a left click does. It is handled on
            // KeyUp, so the key press has already been processed by the grid.
            if (e.Key == Key.Return)
            {
                var selecteditem = grdItem.SelectedItem as dynamic;
                if (selecteditem == null) { return; }
                var Items = selecteditem as vw_cash_sales_tran_main;
                string DisplayMemberValue = Items.Id.ToString();

                if (DisplayMemberValue == "") { return; }
                PropGetSet.cash_sales_tran_main_id = Convert.ToInt64(DisplayMemberValue);
                Close();
            }
        }


        /// <summary>
        /// The SfDataGrid overload hides the id columns and the status and remaining_qty columns
        /// from the generated grid.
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
            // Passes the grid, a report title and the raw From and To texts to the shared print
            // routine in PropGetSet.
            PropGetSet.PrintSetting(grdItem, "Purchase DC Report", txt_from.Text, txt_to.Text);
        }

        private void ExcelExport_Click(object sender, RoutedEventArgs e)
        {

            ExcelExportingOptions excelOptions = new ExcelExportingOptions();

            // Exports grdItem.View, so the sheet follows the grid's current rows and order. The
            // resulting engine is then passed to clsExportToExcel.ExportExcel.
            var excelEngine = grdItem.ExportToExcel(grdItem.View, excelOptions);
            clsExportToExcel.ExportExcel(excelEngine);
        }
    }
}
