/*
 * Shows a searchable window of rows from vw_SDC_tran_main, filtered by a date range and search
 * text, with count and amount totals. Opening a row by click or Enter stores its Id in
 * PropGetSet.SDC_tran_main_id and closes the window; Escape closes after confirmation with that Id
 * reset to 0. The Delete key removes a row's header, detail, tax, additional-info and stock
 * records, gives the delivered quantities back to the linked sales order lines, then reruns the
 * search. All reads and deletes go through the single context field vm, so tracked changes persist
 * across the two saves.
 */
using GalnoTix.model_cs;
using Syncfusion.UI.Xaml.Grid;
using Syncfusion.UI.Xaml.Grid.Converter;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;

namespace GalnoTix.Popup
{
    /// <summary>
    /// Interaction logic for PopupSDC_master_view_grid.xaml
    /// </summary>
    public partial class PopupSDC_master_view_grid : Window
    {
        /// <summary>
        /// One context for the window's lifetime, so the entities changed while deleting are
        /// tracked and saved by the same instance.
        /// </summary>
        KDEDBContext vm = new KDEDBContext(PropGetSet.Server);

        public PopupSDC_master_view_grid()
        {
            InitializeComponent();

            // The default range is one financial year, from 1 April of CurrentYear to 31 March of
            // the next year, written in the current culture's short date format.
            string startdate = new DateTime(PropGetSet.CurrentYear, 4, 1).ToShortDateString();
            txt_from.Text = startdate;

            string enddate = new DateTime(PropGetSet.CurrentYear + 1, 3, 31).ToShortDateString();
            txt_to.Text = enddate;

            // The text boxes are parsed back in the current culture, giving the same dates just
            // written.
            DateTime from = Convert.ToDateTime(txt_from.Text);
            DateTime to = Convert.ToDateTime(txt_to.Text);
            var items = vm.vw_SDC_tran_main.Where(r => r.TrDate >= from && r.TrDate <= to);
            // The list first opens with the challans in the date range, and so do the totals below.
            grdItem.ItemsSource = items.ToList();

            grdItem.SelectionController = new GridSelectionControllerExt(grdItem);
            // This handler covers the Delete key, with its guards on the selected row.
            grdItem.PreviewKeyDown += new KeyEventHandler(GrdItem_PreviewKeyDown);

            // sum gets the query rather than the loaded list, so each total runs its own database
            // query.
            sum(items);

            // Hooked on the window's preview event so Escape is seen before any child control
            // handles it.
            this.PreviewKeyDown += new KeyEventHandler(HandleEsc);
        }

        /// <summary>
        /// On Yes, the shared Id is set to 0 before closing, while the row-open paths set it to the
        /// chosen Id.
        /// </summary>
        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                if (System.Windows.MessageBox.Show("Are you sure you want to Closed?", "Close", System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question, System.Windows.MessageBoxResult.No)
                      == System.Windows.MessageBoxResult.Yes)
                {
                    PropGetSet.SDC_tran_main_id = 0;
                    Close();
                }
            }
        }

        /// <summary>
        /// Each of the four labels triggers a separate query over the same filter, so the totals
        /// always match the rows currently in the grid.
        /// </summary>
        private void sum(IQueryable<vw_SDC_tran_main> items)
        {
            lblTotalRecords.Content = items.Count();
            lblTotalAmount.Content = items.Sum(r => r.TotalAmount);
            lblTotalNet.Content = items.Sum(r => r.NetAmount);
            lblTotalGross.Content = items.Sum(r => r.GrossAmount);
        }

        void GrdItem_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            SfDataGrid datagrid = sender as SfDataGrid;
            // SelectedIndex is -1 when no row is selected.
            if (datagrid != null && datagrid.SelectedIndex != -1)
            {
                var selected = grdItem.SelectedItem;
                if (selected == null) return;
                if (e.Key == Key.Delete)
                {
                    if (System.Windows.MessageBox.Show("About to delete the current record.\n\nProceed?", "Delete", System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question, System.Windows.MessageBoxResult.No)
                      == System.Windows.MessageBoxResult.Yes)
                    {
                        var item = selected as vw_SDC_tran_main;
                        var status = item.status;
                        // The OK box always returns OK, so this reduces to status == 0: such rows
                        // show the message, clear the shared Id and are not deleted.
                        if ((status == 0) && (System.Windows.MessageBox.Show("Can not delete this record because this record is in Inprocess/Completed ", "Message", System.Windows.MessageBoxButton.OK) == System.Windows.MessageBoxResult.OK))
                        {
                            txtSearch.Focus();
                            PropGetSet.SDC_tran_main_id = 0;
                            return;
                        }

                        // Keeps the removed detail rows so the status pass after the first save
                        // can recheck each of their sales orders.
                        List<SDC_tran_tbl> master_remove=new List<SDC_tran_tbl>();
                        var sdc_lines = vm.SDC_tran_tbl.Where(r=>r.SDC_master_id==item.Id);
                        if (sdc_lines != null)
                        {
                            // For a line with Qty 6 whose order line has remaining_qty 4, the
                            // order line ends at 10; its status becomes 1 only when no other
                            // detail row outside this one points at the same order header.
                            foreach (var line in sdc_lines)
                            {
                                master_remove.Add(line);
                                var so = vm.SO_tran_main_tbl.FirstOrDefault(r => r.id == line.SO_master_id);
                                if (so != null)
                                {
                                    so.remaining_qty = 1;
                                }

                                var so_tran = vm.SO_tran_tbl.FirstOrDefault(r => r.id == line.SO_tran_id);
                                if (so_tran != null)
                                {
                                    so_tran.remaining_qty += line.Qty;

                                    var ItemCnt = vm.SDC_tran_tbl.Where(r => r.SO_master_id == line.SO_master_id && r.SDC_master_id != item.Id).Count();
                                    if (ItemCnt==0)
                                    { so_tran.status = 1; }
                                }
                            }
                            vm.SDC_tran_tbl.RemoveRange(sdc_lines);
                        }

                        // The grid row comes from a view and is not tracked, so the header is
                        // loaded from its table by Id before removal.
                        var sdc_main = vm.SDC_tran_main_tbl.FirstOrDefault(r => r.id == item.Id);
                        vm.SDC_tran_main_tbl.Remove(sdc_main);

                        var taxes = vm.SDC_taxes_tran_tbl.Where(r => r.SDC_master_id == item.Id);
                        if (taxes != null)
                        {
                            vm.SDC_taxes_tran_tbl.RemoveRange(taxes);
                        }

                        var ainfo = vm.SDC_Additional_info_tbl.Where(r => r.SDC_master_id == item.Id);
                        if (ainfo != null)
                        {
                            vm.SDC_Additional_info_tbl.RemoveRange(ainfo);
                        }

                        // Stock rows are matched by the entity type code for this header table
                        // plus the header Id, so stock rows of other entities with the same Id
                        // stay.
                        var tran = vm.stock_tran_tbl.Where(r => r.entity == (long)EntityEnum.SDC_tran_main_tbl && r.entity_master_id == item.Id);
                        if (tran != null)
                        {
                            vm.stock_tran_tbl.RemoveRange(tran);
                        }

                        // This first save commits the detail, header, tax, additional-info and
                        // stock deletes and the order-line changes together. The loop below sums
                        // remaining_qty in the database, so it needs these values saved before it
                        // runs.
                        vm.SaveChanges();

                        #region Status
                        //Status Complete
                        if(master_remove != null)
                        {
                            // For lines with Qty 5 and 3 and remaining_qty 5 and 3, 8 equals 8, so
                            // nothing of that order is still delivered and its header status
                            // becomes 1; an exception for one order skips only that order.
                            foreach(var Remove in master_remove)
                            {
                                try
                                {
                                    var so_trans = vm.SO_tran_tbl.Where(r => r.SO_master_id == Remove.SO_master_id);
                                    var so_remaining = so_trans.Sum(r => r.remaining_qty);
                                    var so_qty = vm.SO_tran_tbl.Where(r => r.SO_master_id == Remove.SO_master_id).Sum(r => r.Qty);

                                    if (so_qty == so_remaining)
                                    {
                                        var so = vm.SO_tran_main_tbl.FirstOrDefault(r => r.id == Remove.SO_master_id);
                                        if (so != null)
                                        {
                                            so.status = 1;
                                        }
                                    }
                                }
                                catch (Exception) { }
                            }
                        }
                        // Commits the order-header status changes made in the loop above.
                        vm.SaveChanges();
                        #endregion

                        // Reloads the grid and totals with the current dates and search text, so
                        // the deleted row disappears.
                        btnSearch_Click(null, null);
                    }
                }
            }
        }

        /// <summary>
        /// Opening a row stores its Id for use after the window closes; rows with status 0 are
        /// refused and focus returns to the search box.
        /// </summary>
        private void grdItem_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var selected = grdItem.SelectedItem;
            if (selected == null) return;

            var item = selected as vw_SDC_tran_main;
            string myString;
            var status = item.status;
            if ((status == 0) && (System.Windows.MessageBox.Show("Can not open this record because this record is in Inprocess/Completed ", "Message", System.Windows.MessageBoxButton.OK) == System.Windows.MessageBoxResult.OK))
            {
                txtSearch.Focus();
                return;
            }

            myString = item.Id.ToString();
            // ClickCount is at least 1 for any press, so a single click opens the row.
            if (e.ClickCount > 0)
            {
                if (myString == "") return;
                PropGetSet.SDC_tran_main_id = Convert.ToInt64(myString);
                Close();
            }
        }

        /// <summary>
        /// If either date fails to parse, the grid and totals keep their previous contents.
        /// </summary>
        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            // The text is parsed using the current culture, in which the defaults are also written.
            DateTime from, to;
            if (!DateTime.TryParse(txt_from.Text, out from) || !DateTime.TryParse(txt_to.Text, out to))
                return;

            var items = vm.vw_SDC_tran_main.Where(r => r.TrDate >= from && r.TrDate <= to);

            // Non-numeric search text leaves account_id at 0.
            long account_id = 0;
            try
            {
                account_id = Convert.ToInt64(txtSearch.Text);
            }
            catch (Exception)
            { }

            if (txtSearch.Text != "")
            {
                // For text "12", a row matches when RefNo contains "12", Account_Id equals 12, or
                // Name contains "12" ignoring case.
                items = items.Where(r => (r.RefNo.Contains(txtSearch.Text)) || (r.Account_Id == account_id) || (r.Name.ToLower().Contains(txtSearch.Text.ToLower())));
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
        /// Handler for the standard WPF DataGrid column event: hides Id, status and remaining_qty,
        /// and shows TrDate and DueDate as day/month/year.
        /// </summary>
        private void grdItem_AutoGeneratingColumn(object sender, System.Windows.Controls.DataGridAutoGeneratingColumnEventArgs e)
        {
            if (e.PropertyName == "Id")
            {
                e.Cancel = true;
            }

            if(e.PropertyName == "status" || e.PropertyName == "remaining_qty")
            {
                e.Cancel = true;
            }

            if (e.PropertyName == "TrDate" || e.PropertyName == "DueDate")
            {
                var output = e.Column as DataGridTextColumn;
                output.Binding.StringFormat = "dd/MM/yyyy";
            }
        }

        /// <summary>
        /// Every keystroke reruns the full query and totals.
        /// </summary>
        private void txtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            btnSearch_Click(null, null);

        }

        /// <summary>
        /// Closing either date picker's calendar reruns the search with the new range.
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
        /// Enter opens the selected row the same way as a click, with the same status 0 refusal.
        /// </summary>
        private void grdItem_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                var selected = grdItem.SelectedItem;
                if (selected == null) return;

                var item = selected as vw_SDC_tran_main;
                string myString;
                var status = item.status;
                if (status == 0)
                {
                    System.Windows.MessageBox.Show("Can not open this record because this record is in Inprocess/Completed ");
                    return;
                }

                myString = item.Id.ToString();
                if (myString == "") return;

                PropGetSet.SDC_tran_main_id = Convert.ToInt64(myString);
                Close();
            }
        }

        /// <summary>
        /// Return is left marked unhandled at window level in both preview events, so the grid's
        /// own key handling still sees it.
        /// </summary>
        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                e.Handled = false;
            }
        }

        private void Window_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                e.Handled = false;
            }
        }

        /// <summary>
        /// Handler for the Syncfusion grid column event; besides Id, status and remaining_qty it
        /// also hides Account_Id.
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
            // Passes the grid, a report title and the raw date texts to the shared print routine.
            PropGetSet.PrintSetting(grdItem, "Sales DC Report", txt_from.Text, txt_to.Text);
        }

        private void ExcelExport_Click(object sender, RoutedEventArgs e)
        {
            var gridExcelExport = new Syncfusion.UI.Xaml.Grid.Converter.ExcelExportingOptions();
            // Exports grdItem.View, so the grid's current sorting and filtering carry into the
            // Excel output.
            clsExportToExcel.ExportExcel(grdItem.ExportToExcel(grdItem.View, gridExcelExport));
        }
    }
}
