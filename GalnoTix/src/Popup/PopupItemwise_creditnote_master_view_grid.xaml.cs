/*
 * Shows itemwise credit notes from a view, filtered by a date range and an optional search text,
 * and passes the chosen note's id back through PropGetSet.itemwise_creditnote_tran_main_id before
 * closing. The constructor fills the date boxes with the financial year, loads the grid and
 * totals, and attaches the key handlers. Searching, typing, closing a calendar and deleting all
 * reload through btnSearch_Click. One context, held in vm, serves every query and the delete for
 * the window's lifetime.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace GalnoTix.Popup
{
    /// <summary>
    /// Interaction logic for PopupItemwise_creditnote_master_view_grid.xaml
    /// </summary>
    public partial class PopupItemwise_creditnote_master_view_grid : Window
    {
        /// <summary>
        /// Created once per window and reused by every query and by the delete.
        /// </summary>
        KDEDBContext vm = new KDEDBContext(PropGetSet.Server);

        public PopupItemwise_creditnote_master_view_grid()
        {
            InitializeComponent();
            
            // Sets the financial year from 1 April of CurrentYear to 31 March of the next year;
            // the dates are written in the current culture's short date format.
            string fdate = new DateTime(Convert.ToInt32(PropGetSet.CurrentYear), 4, 1).ToShortDateString();
            txt_from.Text = fdate;

            // todate is midnight at the start of 31 March, so TrDate <= todate takes that day's
            // entries only where TrDate has no later time part.
            string toDate = new DateTime(Convert.ToInt32(PropGetSet.CurrentYear) + 1, 3, 31).ToShortDateString();
            txt_to.Text = toDate;


            // The first load applies the same from/to range as the search.
            DateTime fromdate = Convert.ToDateTime(txt_from.Text);
            DateTime todate = Convert.ToDateTime(txt_to.Text);
            // The query is deferred: ToList runs it for the grid, and sum runs it twice more on
            // the database, once for the count and once for the total.
            var items = vm.vw_itemwise_creditnote_tran_main.Where(r => r.TrDate >= fromdate && r.TrDate <= todate);
            grdItem.ItemsSource = items.ToList();
            // Built-in row adding and deleting are off; deletion goes only through
            // GrdItem_PreviewKeyDown.
            grdItem.CanUserAddRows = false;
            grdItem.CanUserDeleteRows = false;
            grdItem.IsReadOnly = true;

            grdItem.PreviewKeyDown += new KeyEventHandler(GrdItem_PreviewKeyDown);
            sum(items);
            // PreviewKeyDown tunnels from the window down, so Escape reaches HandleEsc before the
            // focused control sees it.
            this.PreviewKeyDown += new KeyEventHandler(HandleEsc);
        }

        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                // No is the default button, so Enter on this prompt leaves the window open.
                MessageBoxResult result = MessageBox.Show("Are you sure you want to Closed?", "Close", System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question, System.Windows.MessageBoxResult.No);
                if (result == MessageBoxResult.Yes)
                {
                    // The shared id is reset to 0 before closing.
                    PropGetSet.itemwise_creditnote_tran_main_id = 0;
                    this.Close();
                }
            }
        }

        private void sum(IQueryable<vw_itemwise_creditnote_tran_main> items)
        {
            // Count and Sum run against the filtered query, not against the list already bound to
            // the grid.
            lblTotalRecords.Content = items.Count();
            lblTotalAmount.Content = items.Sum(r => r.TotalAmount);
        }

        /// <summary>
        /// Delete removes the note's lines, its header and its ledger entries in one save, and then
        /// refreshes the grid.
        /// </summary>
        void GrdItem_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            DataGrid grid = sender as DataGrid;
            if (grid != null && grid.SelectedIndex != -1)
            {
                // ContainerFromIndex returns null for a row with no generated container, such as
                // one virtualized out of view; that case still lets the delete go ahead.
                DataGridRow dr = (DataGridRow)grid.ItemContainerGenerator.ContainerFromIndex(grid.SelectedIndex);
                if (e.Key == Key.Delete && (dr == null || !dr.IsEditing))
                {
                    MessageBoxResult result = MessageBox.Show("About to delete the current record.\n\nProceed?", "Delete", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
                    if (result == MessageBoxResult.Yes)
                    {
                        vw_itemwise_creditnote_tran_main item = grid.SelectedItem as vw_itemwise_creditnote_tran_main;
                        // Matches the note's lines by master id; the query runs only when
                        // RemoveRange enumerates it.
                        var do_tran_tbl = vm.itemwise_creditnote_tran_tbl.Where(r => r.itemwise_creditnote_master_id == item.Id);
                        if (do_tran_tbl != null)
                        {
                            vm.itemwise_creditnote_tran_tbl.RemoveRange(do_tran_tbl);
                        }

                        var do_main_tbl = vm.itemwise_creditnote_tran_main_tbl.FirstOrDefault(r => r.id == item.Id);

                        vm.itemwise_creditnote_tran_main_tbl.Remove(do_main_tbl);

                        // Only ledger rows with entity_type_id 16 whose tran_main_id is this
                        // note's id are removed; the debit note window uses 15.
                        var ledger_tran_tbl = vm.ledger_tran_tbl.Where(r => r.tran_main_id == item.Id && r.entity_type_id == 16);
                        if (ledger_tran_tbl != null)
                        {
                            vm.ledger_tran_tbl.RemoveRange(ledger_tran_tbl);
                        }
                        // The three removals stay staged in the context until this call, which
                        // writes them together.
                        vm.SaveChanges();

                        // The grid and the totals are refreshed after the ledger entries are
                        // removed.
                        btnSearch_Click(null, null);

                    }
                }
            }
        }



        private void grdItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            object item = grdItem.SelectedItem;
            if (item == null)
            { return; }
            string id = (item as vw_itemwise_creditnote_tran_main).Id.ToString();

            // This runs from MouseDoubleClick, so the first click has already selected the row.
            if (e.ClickCount > 0)
            {
                if (id == "") { return; }
                // Storing the id in PropGetSet is how the pick reaches the code that opened this
                // window once it closes.
                PropGetSet.itemwise_creditnote_tran_main_id = Convert.ToInt64(id);
                this.Close();
            }
        }
        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            // The date text is parsed with the current culture, in which the default text is also
            // written.
            DateTime fromdate, todate;
            // If either box fails to parse, the grid and totals keep their last results.
            if (!DateTime.TryParse(txt_from.Text, out fromdate) || !DateTime.TryParse(txt_to.Text, out todate))
            {
                return;
            }

            var items = vm.vw_itemwise_creditnote_tran_main.Where(r => r.TrDate >= fromdate && r.TrDate <= todate);
            // account_id stays 0 when the search text is not a whole number, for example "ABC".
            long account_id = 0;
            try
            { account_id = Convert.ToInt64(txtSearch.Text); }
            catch (Exception)
            { }
            // A row passes if RefNo contains the text, Account_Id equals the parsed number, or
            // Name contains the text ignoring case; "12" matches RefNo "CN-120" or account 12.
            // Empty text leaves only the date filter.
            if (txtSearch.Text != "") { items = items.Where(r => r.RefNo.Contains(txtSearch.Text) || r.Account_Id == account_id || r.Name.ToLower().Contains(txtSearch.Text.ToLower())); }

            if (items != null)
            {
                grdItem.ItemsSource = items.ToList();
                sum(items);
            }
            else { grdItem.ItemsSource = null; }
        }
        private void grdItem_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            // Hides the status and remaining_qty columns.
            if (e.PropertyName == "status" || e.PropertyName == "remaining_qty")
            { e.Cancel = true; }
            // Grid dates use a fixed dd/MM/yyyy pattern, while the date boxes use the culture's
            // short date format.
            if (e.PropertyName == "TrDate" || e.PropertyName == "DueDate")
            { (e.Column as DataGridTextColumn).Binding.StringFormat = "dd/MM/yyyy"; }
        }

        /// <summary>
        /// Every keystroke reruns the whole query and totals.
        /// </summary>
        private void txtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        /// <summary>
        /// Closing either calendar applies the new range at once.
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
        /// Enter on a selected row picks it the same way as the mouse handler.
        /// </summary>
        private void grdItem_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {

                object item = grdItem.SelectedItem;
                if (item == null)
                { return; }
                string id = (item as vw_itemwise_creditnote_tran_main).Id.ToString();
                if (id == "") { return; }
                PropGetSet.itemwise_creditnote_tran_main_id = Convert.ToInt64(id);
                this.Close();
            }
        }
        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Enter is left unhandled at the window, so it carries on to the focused control and
            // the grid's KeyUp handler.
            if (e.Key == Key.Enter)
            {
                e.Handled = false;
            }
        }

        private void Window_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                e.Handled = false;
            }
        }


    }
}
