/*
 * Lists receipt entries from a database view for a date range, totals them, and returns the picked
 * entry's id to the caller through the static PropGetSet.voucher_id before closing. The
 * constructor loads the default range and totals. Later edits to the dates or search text rerun
 * btnSearch_Click, which rebuilds the query and refreshes the grid and totals. The Delete key
 * removes the receipt row and its ledger rows, saves, and reruns the search. Printing and Excel
 * export work from the grid as it is shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using GalnoTix.model;
using GalnoTix.model_cs;
using System.Windows.Input;
using System.Windows.Data;
using Syncfusion.UI.Xaml.Grid;
using Syncfusion.UI.Xaml.Grid.Converter;
namespace GalnoTix.Popup
{
    /// <summary>
    /// Interaction logic for PopupReceipt_master_view_grid.xaml
    /// </summary>
    public partial class PopupReceipt_master_view_grid : Window
    {
        /// <summary>
        /// One context serves the window's whole life, so loading, searching and deleting all go
        /// through the same change tracker.
        /// </summary>
        KDEDBContext vm = new KDEDBContext(PropGetSet.Server);

        public PopupReceipt_master_view_grid()
        {
            InitializeComponent();
            // Builds a financial year from the current year: year Y gives 1 April of Y through 31
            // March of Y+1. The dates are written as culture short dates and parsed back so the
            // boxes and the query agree.
            String fromdate = new DateTime(PropGetSet.CurrentYear, 4, 1).ToShortDateString();
            txt_from.Text = fromdate;
            String todate = new DateTime(PropGetSet.CurrentYear + 1, 3, 31).ToShortDateString();
            txt_to.Text = todate;
            DateTime from = Convert.ToDateTime(txt_from.Text);
            DateTime to = Convert.ToDateTime(txt_to.Text);
            // The query stays IQueryable, so the grid and sum each run their own database query
            // over the same filter.
            var items = vm.vw_receipt_entry.Where(r => r.TrDate >= from && r.TrDate <= to);
            grdItem.ItemsSource = items.ToList();
            grdItem.PreviewKeyDown += GrdItem_PreviewKeyDown;
            sum(items);
            this.PreviewKeyDown += new KeyEventHandler(HandleEsc);
        }
        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                if (MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No)
                  == MessageBoxResult.Yes)
                {
                    Close();
                }
            }
        }
        /// <summary>
        /// Count and Sum run as separate queries over the caller's filtered query, so the labels
        /// always match what the grid was given.
        /// </summary>
        void sum(IQueryable<vw_receipt_entry> items)
        {
            lblTotalRecords.Content = items.Count();
            lblTotalAmount.Content = items.Sum(r => r.Amount);
        }
        private void GrdItem_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var gd = sender as SfDataGrid;
            // A selected row is needed before any key is acted on. Other keys fall through without
            // effect.
            if (gd != null && gd.SelectedIndex != -1)
            {
                object item = grdItem.SelectedItem;
                if (item == null)
                {
                    return;
                }
                var receipt = item as GalnoTix.model.vw_receipt_entry;
                if (e.Key == Key.Delete)
                {

                    if (MessageBox.Show("About to delete the current record.\n\nProceed?", "Delete", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No)
                    == MessageBoxResult.Yes)
                    {
                        // The view's Id is the receipt table's id and the ledger's tran_main_id.
                        // Ledger rows are narrowed to the receipt entity type. Both removals are
                        // staged and written together by the single SaveChanges.
                        var entry = vm.receipt_entry_tbl.FirstOrDefault(r => r.id == receipt.Id);
                        vm.receipt_entry_tbl.Remove(entry);

                        //delete for ledger entry
                        var ledger = vm.ledger_tran_tbl.Where(r => r.tran_main_id == receipt.Id && r.entity_type_id == (int)TranEntityEnum.receipt);
                        if (ledger != null)
                        {
                            vm.ledger_tran_tbl.RemoveRange(ledger);
                        }
                        vm.SaveChanges();
                        // Rerunning the search with the current dates and text refreshes both the
                        // grid and the totals after the delete.
                        btnSearch_Click(null, null);
                    }
                }
            }
        }

        private void grdItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            object item = grdItem.SelectedItem;
            if (item == null)
            {
                return;
            }
            string id = (item as vw_receipt_entry).Id.ToString();
            // ClickCount is at least 1 for any press, so a single click is enough to pick the row
            // and close.
            if (e.ClickCount > 0)
            {
                if (id == "")
                {
                    return;
                }
                PropGetSet.voucher_id = Convert.ToInt64((id));
                Close();
            }
        }
        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {

            DateTime fromdate, todate;
            // If either date box fails to parse, the search stops and the grid keeps its previous
            // rows.
            if (!DateTime.TryParse(txt_from.Text, out fromdate) || !DateTime.TryParse(txt_to.Text, out todate))
                return;
            var item = vm.vw_receipt_entry.Where(r => r.TrDate >= fromdate && r.TrDate <= todate);
            Int64 account_id = 0;
            try
            {
                // Non-numeric text throws here. The exception is swallowed and account_id stays 0.
                account_id = Convert.ToInt64(txtSearch.Text);
            }
            catch (Exception)
            {
            }
            if (txtSearch.Text != "")
            {
                // The keywords are checked in order, ignoring case, and the first match wins. For
                // example, "bank clear" hits "clear" and filters on Status 0, not on PaymentMode.
                if (txtSearch.Text.ToLower().Contains("clear"))
                {
                    item = item.Where(r => r.Status == 0);
                }
                else if (txtSearch.Text.ToLower().Contains("pending"))
                {
                    item = item.Where(r => r.Status == 1);
                }
                else if (txtSearch.Text.ToLower().Contains("cash"))
                {
                    item = item.Where(r => r.PaymentMode == 0);
                }
                else if (txtSearch.Text.ToLower().Contains("bank"))
                {
                    item = item.Where(r => r.PaymentMode == 1);
                }
                else
                {
                    // Text with no keyword matches a RefNo substring, an exact Account_Id, or a
                    // case-insensitive Name substring. For example, "105" matches RefNo containing
                    // 105, account 105, or a name containing 105.
                    item = item.Where(r => r.RefNo.Contains(txtSearch.Text) || r.Account_Id == account_id || r.Name.ToLower().Contains(txtSearch.Text.ToLower()));
                }
            }
            if (item != null)
            {
                grdItem.ItemsSource = item.ToList();
                sum(item);
            }
            else
            {
                grdItem.ItemsSource = null;
            }

        }

        /// <summary>
        /// Handler for a standard WPF DataGrid column event. It hides Id, Status and PaymentMode,
        /// and shows both date columns as day/month/year.
        /// </summary>
        private void grdItem_AutoGeneratingColumn(object sender, System.Windows.Controls.DataGridAutoGeneratingColumnEventArgs e)
        {
            if (e.PropertyName == "Id")
            {
                e.Cancel = true;
            }
            if (e.PropertyName == "Status")
            {
                e.Cancel = true;
            }
            if (e.PropertyName == "PaymentMode")
            {
                e.Cancel = true;
            }
            if (e.PropertyName == "TrDate" || e.PropertyName == "ClearingDate")
            {
                (e.Column as DataGridTextColumn).Binding.StringFormat = "dd/MM/yyyy";
            }
        }

        /// <summary>
        /// Every keystroke reruns the search, so the grid follows the text as it is typed.
        /// </summary>
        private void txtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        /// <summary>
        /// Closing either calendar reruns the search with the new range.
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
        /// Enter on key-up picks the row the same way a mouse click does, storing its id for the
        /// caller and closing.
        /// </summary>
        private void grdItem_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                object item = grdItem.SelectedItem;
                if (item == null)
                {
                    return;
                }
                string id = (item as vw_receipt_entry).Id.ToString();
                if (id == "")
                {
                    return;
                }
                PropGetSet.voucher_id = Convert.ToInt64((id));
                Close();
            }
        }

        /// <summary>
        /// Handler for the Syncfusion SfDataGrid. MappingName comparisons are case-sensitive, so
        /// "Status" and "status" are listed separately. Any match cancels the column.
        /// </summary>
        private void grdItem_AutoGeneratingColumn(object sender, AutoGeneratingColumnArgs e)
        {
            if (e.Column.MappingName == "Id" || e.Column.MappingName == "Account_Id")
            {
                e.Cancel = true;
            }
            if (e.Column.MappingName == "Status")
            {
                e.Cancel = true;
            }
            if (e.Column.MappingName == "PaymentMode")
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
            // The grid, a title and the raw date box texts go to the shared print helper.
            PropGetSet.PrintSetting(grdItem, "Receipt Report", txt_from.Text, txt_to.Text, true, true, 50, 0, Syncfusion.UI.Xaml.Grid.PrintOrientation.Portrait);
        }

        private void ExcelExport_Click(object sender, RoutedEventArgs e)
        {
            ExcelExportingOptions excelExportingOptions = new ExcelExportingOptions();
            // Exporting grdItem.View sends the rows as currently sorted and filtered in the grid.
            // The resulting engine is handed to clsExportToExcel for output.
            var excelEngine = grdItem.ExportToExcel(grdItem.View, excelExportingOptions);
            clsExportToExcel.ExportExcel(excelEngine);
        }
    }
}
