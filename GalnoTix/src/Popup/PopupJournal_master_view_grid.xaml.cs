/*
 * A WPF picker window that lists journal vouchers from vw_journal_main within a date range, with a
 * row count and amount total, and hands the chosen voucher's id back through
 * PropGetSet.journal_main_id before closing. One database context serves every query and every
 * delete. A double-click or Enter on a row picks it, Escape cancels, and Delete removes the
 * voucher together with its journal transactions and ledger postings. Changing the search text or
 * closing either date calendar reruns btnSearch_Click, and so does a delete, so the grid and
 * totals follow the current filters.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GalnoTix.Popup
{
    /// <summary>
    /// Interaction logic for PopupJournal_master_view_grid.xaml
    /// </summary>
    public partial class PopupJournal_master_view_grid : Window
    {
        /// <summary>
        /// One context built from PropGetSet.Server lives as long as the window and backs the grid
        /// queries, the totals and the deletes.
        /// </summary>
        KDEDBContext vm = new KDEDBContext(PropGetSet.Server);

        public PopupJournal_master_view_grid()
        {
            InitializeComponent();

            // The default range spans one financial year running 1 April to 31 March, written in
            // the current culture's short date format.
            txt_from.Text = new DateTime(PropGetSet.CurrentYear, 4, 1).ToShortDateString();

            // With CurrentYear N the range runs from 1 April N to 31 March N+1.
            txt_to.Text = new DateTime(PropGetSet.CurrentYear + 1, 3, 31).ToShortDateString();

            // The first load and its totals are filtered by these dates, as a search is.
            DateTime from = Convert.ToDateTime(txt_from.Text);
            DateTime to = Convert.ToDateTime(txt_to.Text);
            // The query runs three times: ToList fills the grid, and sum runs Count and Sum as two
            // more queries over the same filter, so the totals match the listed rows.
            var items = vm.vw_journal_main.Where(r=>r.TrDate >= from && r.TrDate <= to);
            grdItem.ItemsSource = items.ToList();

            grdItem.CanUserAddRows = false;
            grdItem.CanUserDeleteRows = false;
            // The grid takes no edits, so the Delete key handler is the only way to change data
            // from this window.
            grdItem.IsReadOnly = true;
            grdItem.PreviewKeyDown += GrdItem_PreviewKeyDown;
            sum(items);

            // Escape is caught at window level in the preview phase, so it works whichever control
            // has focus.
            this.PreviewKeyDown += new KeyEventHandler(HandleEsc);
        }
        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)           {
                
                if (MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                {
                    // Clearing the shared id means a cancelled picker leaves 0 rather than an id
                    // chosen earlier.
                    PropGetSet.journal_main_id = 0;
                    Close();
                }
            }
        }
        private void sum(IQueryable<vw_journal_main> items)
        {
            lblTotalRecords.Content = items.Count();
            lblTotalAmount.Content = items.Sum(r => r.TotalAmount);
        }

        private void GrdItem_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            DataGrid grid = sender as DataGrid;
            // A SelectedIndex of -1 means no row is selected, so no key does anything.
            if (grid != null && grid.SelectedIndex != -1)
            {
                // The container can be null when the row is virtualized; that case still lets the
                // delete go ahead.
                DataGridRow row = (DataGridRow)grid.ItemContainerGenerator.ContainerFromIndex(grid.SelectedIndex);

                if (e.Key == Key.Delete && (row == null || !row.IsEditing))
                {
                    if (MessageBox.Show("About to delete the current record.\n\nProceed?", "Delete", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                    {
                        var item = grid.SelectedItem as vw_journal_main;
                        // Every transaction row that belongs to the voucher is found through
                        // journal_master_id.
                        var journal_trans = vm.journal_tran_tbl.Where(r => r.journal_master_id == item.Id);
                        if (journal_trans !=null)
                        {
                            vm.journal_tran_tbl.RemoveRange(journal_trans);

                        }                        
                        var journal_main_data = vm.journal_main_tbl.FirstOrDefault(r => r.id == item.Id);
                        vm.journal_main_tbl.Remove(journal_main_data);

                        // Ledger postings for this voucher are those whose tran_main_id is the
                        // voucher id and whose entity_type_id is 17; they are saved in the same
                        // SaveChanges as the journal rows, and the grid then reloads.
                        var ledger = vm.ledger_tran_tbl.Where(r => r.tran_main_id == item.Id && r.entity_type_id == 17);
                        if (ledger != null)
                        {
                            vm.ledger_tran_tbl.RemoveRange(ledger);
                        }
                        // A single SaveChanges commits the transaction, voucher and ledger
                        // removals together.
                        vm.SaveChanges();
                        // Rerunning the search with the current filters drops the deleted row and
                        // refreshes both totals.
                        btnSearch_Click(null, null);
                    }
                }
            }
        }

        private void grdItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var dr = grdItem.SelectedItem;
            if (dr == null)
            {
                return;
            }

            var id = (dr as vw_journal_main).Id.ToString();
            // This runs from MouseDoubleClick, so the first click has already selected the row.
            if (e.ClickCount > 0)
            {
                if (id == "")
                {
                    return;
                }

                // The chosen id goes back to the caller through the shared PropGetSet value before
                // the window closes.
                PropGetSet.journal_main_id = Convert.ToInt64(id);
                this.Close();
            }
        }

        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            // DateTime.TryParse parses with the current culture, in which the dates above are
            // written; text that is no date leaves the grid as it is.
            DateTime from, to;
            // Both dates must parse; if either box holds text that is not a date, the grid keeps
            // its last result.
            if (!DateTime.TryParse(txt_from.Text, out from) || !DateTime.TryParse(txt_to.Text, out to))
            {
                return;
            }
            var items = vm.vw_journal_main.Where(r=>r.TrDate >= from && r.TrDate <= to);

            // When the search text is not a number, for example "JV12", the conversion throws,
            // account_id stays 0, and the id tests compare against 0.
            long account_id = 0;
            try
            {
                account_id = Convert.ToInt64(txtSearch.Text);
            }
            catch (Exception) { }
            // Empty search text keeps only the date filter.
            if (txtSearch.Text != "")
            {
                // Searching "105" matches a RefNo or credit account name containing "105", or a
                // credit or debit account id of 105; debit account names are not searched.
                items = items.Where(r => (r.RefNo.Contains(txtSearch.Text)
                || r.CreditAccountId == account_id || r.CreditAccountName.Contains(txtSearch.Text)
                || r.DebitAccountId == account_id ));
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

        private void grdItem_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            if (e.PropertyName == "status" || e.PropertyName == "insert_date" || e.PropertyName == "modified_date")
            {
                e.Cancel = true;
            }
            // The two date columns always show day/month/year, whatever the current culture.
            if (e.PropertyName == "TrDate" || e.PropertyName == "DueDate")
            {
                (e.Column as DataGridTextColumn).Binding.StringFormat = "dd/MM/yyyy";
            }
        }

        private void txtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Each keystroke reruns the full search and totals.
            btnSearch_Click(null, null);
        }

        private void txt_from_CalendarClosed(object sender, RoutedEventArgs e)
        {
            // Closing either calendar applies the newly chosen date right away.
            btnSearch_Click(null, null);
        }

        private void txt_to_CalendarClosed(object sender, RoutedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        private void grdItem_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter on a selected row picks it, the same way a double-click does.
            if (e.Key == Key.Return)
            {
                var dr = grdItem.SelectedItem;
                if (dr == null)
                {
                    return;
                }

                var id = (dr as vw_journal_main).Id.ToString();

                if (id == "")
                {
                    return;
                }

                PropGetSet.journal_main_id = Convert.ToInt64(id);
                this.Close();
            }
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Return is left unhandled at window level so it keeps routing down to the grid's
            // KeyUp handler.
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
    }
}
