/*
 * A popup window lists credit note entries from vw_creditnote_entry whose TrDate falls in a date
 * range, with their count and total amount. The user can narrow the list, delete an entry, or pick
 * one. Typing in the search box, closing either date calendar and finishing a delete all re-run
 * btnSearch_Click, which rebuilds the query and refreshes the grid and the totals. Picking a row
 * by click or Enter stores its Id in PropGetSet.voucher_id and closes the window. One context, vm,
 * serves every query and the delete.
 */
using System;
using System.Linq;
using System.Windows;
using System.Collections.Generic;


using System.Windows.Input;
using System.Windows.Controls;
using System.Data.SqlClient;
using System.IO;
using Path = System.IO.Path;

namespace GalnoTix.Popup
{
    /// <summary>
    /// Interaction logic for PopupCreditnote_master_view_grid.xaml
    /// </summary>
    public partial class PopupCreditnote_master_view_grid : Window
    {
        /// <summary>
        /// Built once for the server in PropGetSet.Server and kept for the window's life, so rows
        /// removed in the delete handler are tracked by this same context until SaveChanges.
        /// </summary>
        private KDEDBContext vm = new KDEDBContext(PropGetSet.Server);
        public PopupCreditnote_master_view_grid()
        {
            InitializeComponent();
            // The default range spans the financial year from 1 April of the current year to 31
            // March of the next, written in the current culture's short date format.
            txt_from.Text = new DateTime(PropGetSet.CurrentYear, 4, 1).ToShortDateString();
            txt_to.Text = new DateTime(PropGetSet.CurrentYear + 1, 3, 31).ToShortDateString();
            // The first load applies the From and To dates as later searches do.
            DateTime from = Convert.ToDateTime(txt_from.Text);
            DateTime to = Convert.ToDateTime(txt_to.Text);
            // The query is kept as an IQueryable: ToList runs it for the grid, and sum runs it
            // again for the count and the total.
            var itemmaster = vm.vw_creditnote_entry.Where(r => r.TrDate >= from && r.TrDate <= to);
            grdItem.ItemsSource = itemmaster.ToList();

            // The grid only displays rows, and records are removed only through the Delete key
            // handler.
            grdItem.CanUserAddRows = false;
            grdItem.CanUserDeleteRows = false;
            grdItem.IsReadOnly = true;
            // PreviewKeyDown sees the Delete key before the DataGrid's own key handling does.
            grdItem.PreviewKeyDown += GrdItem_PreviewKeyDown;
            sum(itemmaster);
            // Hooked on the window, so Escape is caught whichever control has focus.
            this.PreviewKeyDown += new KeyEventHandler(HandleEsc);
        }

        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                // The default result is No, so pressing Enter at the prompt keeps the window open.
                MessageBoxResult rsltMessageBox = MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
                switch (rsltMessageBox)
                {
                    case MessageBoxResult.Yes:
                        Close();
                        break;
                    case MessageBoxResult.No:
                        break;
                }
            }
        }
        /// <summary>
        /// Callers pass the same filtered query they bound to the grid, so the record count and the
        /// Amount total match the rows shown.
        /// </summary>
        private void sum(IQueryable<vw_creditnote_entry> items)
        {
            lblTotalRecords.Content = items.Count();
            lblTotalAmount.Content = items.Sum(r => r.Amount);
        }
        private void GrdItem_PreviewKeyDown(object sender, KeyEventArgs e)
        {

            DataGrid grid = sender as DataGrid;
            if (grid != null && grid.SelectedIndex != -1)
            {
                // The container can be null when the selected row is virtualized out of view; that
                // case counts as not editing, so Delete still goes ahead.
                DataGridRow row = (DataGridRow)grid.ItemContainerGenerator.ContainerFromIndex(grid.SelectedIndex);
                // A row in edit mode keeps the Delete key for its cell text instead of deleting
                // the record.
                if (e.Key == Key.Delete && (row == null || !row.IsEditing))
                {
                    MessageBoxResult rsltMessageBox = MessageBox.Show("About to delete the current record.\n\nProceed?", "Delete",
                               MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);

                    switch (rsltMessageBox)
                    {
                        case MessageBoxResult.Yes:
                            var item = grid.SelectedItem as vw_creditnote_entry;
                            // The view row's Id is the key of creditnote_entry_tbl, so the tracked
                            // table row is fetched in order to remove it.
                            var entry = vm.creditnote_entry_tbl.Where(r => r.id == item.Id).FirstOrDefault();
                            vm.creditnote_entry_tbl.Remove(entry);
                            // Ledger postings for this credit note are matched by the entry id and
                            // entity type 13. They are marked for removal before SaveChanges, so
                            // the entry and its postings are saved together.
                            var ledger = vm.ledger_tran_tbl.Where(r => r.tran_main_id == item.Id && r.entity_type_id == 13).ToList();
                            if (ledger != null)
                            {
                                vm.ledger_tran_tbl.RemoveRange(ledger);
                            }
                            vm.SaveChanges();

                            // Re-running the search with the current filters reloads the grid and
                            // the totals without the deleted entry.
                            btnSearch_Click(null, null);
                            break;

                        case MessageBoxResult.No:
                            break;
                    }
                }
            }
        }

        private void grdItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var item = grdItem.SelectedItem;
            if (item == null)
                return;
            string voucher_id = (item as vw_creditnote_entry).Id.ToString();
            if (e.ClickCount > 0)
            {
                if (voucher_id == "")
                    return;
                // The selected Id is left in PropGetSet.voucher_id before the window closes.
                PropGetSet.voucher_id = Convert.ToInt64(voucher_id);
                this.Close();
            }
        }

        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            // Both pickers must hold text that parses as a date, or the grid is left as it is.
            DateTime from, to;
            if (!DateTime.TryParse(txt_from.Text, out from) || !DateTime.TryParse(txt_to.Text, out to))
                return;
            IQueryable<vw_creditnote_entry> items = vm.vw_creditnote_entry.Where(r => r.TrDate >= from && r.TrDate <= to);
            // Reading the search text as a number lets one box also match an account id. Text that
            // isn't a whole number makes the conversion throw, and account_id stays 0.
            long account_id = 0;
            try
            {
                account_id = Convert.ToInt64(txtSearch.Text);
            }
            catch (Exception)
            {
            }
            
            if (txtSearch.Text != "")
            {
                // The keywords are checked without regard to case and deposit comes first. For
                // example, "Deposits" keeps PaymentMode 0, "withdrawal" keeps 1, and text
                // containing both maps to 0.
                if (txtSearch.Text.ToLower().Contains("deposit"))
                {

                    items = items.Where(r => r.PaymentMode == 0);
                }
                else if (txtSearch.Text.ToLower().Contains("withdraw"))
                {

                    items = items.Where(r => r.PaymentMode == 1);
                }
                else
                {
                    // A row matches if its RefNo contains the text as typed, its Account_Id equals
                    // the parsed number, or its Name contains the text ignoring case. For example,
                    // "105" matches account 105 and any reference containing 105.
                    items = items.Where(r => r.RefNo.Contains(txtSearch.Text) || r.Account_Id==account_id || r.Name.ToLower().Contains(txtSearch.Text.ToLower()));
                }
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
        /// Id, Status and PaymentMode get no column. The cast assumes the two date columns are
        /// generated as text columns, and it fixes their display to day/month/year whatever the
        /// culture used by the date boxes.
        /// </summary>
        private void grdItem_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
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
                ((DataGridTextColumn)e.Column).Binding.StringFormat = "dd/MM/yyyy";
            }
        }

        private void txtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The filter is re-applied on every keystroke.
            btnSearch_Click(null, null);
        }

        private void txt_from_CalendarClosed(object sender, RoutedEventArgs e)
        {
            // Closing a calendar re-applies the range. A date typed without opening the calendar
            // takes effect at the next search.
            btnSearch_Click(null, null);
        }

        private void txt_to_CalendarClosed(object sender, RoutedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        private void grdItem_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter picks the selected row and closes the window, just as a mouse click does.
            if (e.Key == Key.Return)
            {
                var item = grdItem.SelectedItem;
                if (item == null)
                    return;
                string voucher_id = (item as vw_creditnote_entry).Id.ToString();
                if (voucher_id == "")
                    return;
                PropGetSet.voucher_id = Convert.ToInt64(voucher_id);
                this.Close();
            }
        }
    }
}
