/*
 * Shows expense entries from vw_expense_entry between two dates in a read-only grid, with a record
 * count and an amount total, and lets the user narrow, delete or pick an entry. Each filter change
 * (search text, either calendar closing, the search button) goes through btnSearch_Click, which
 * rebuilds the query and passes it to sum so the grid and the totals match. A confirmed Delete
 * removes the entry and its ledger rows through the shared context, then reruns the search.
 * Double-click or Enter writes the selected Id to PropGetSet.voucher_id and closes the window.
 */
using GalnoTix.model;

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

    /// Interaction logic for PopupExpense_master_view_grid.xaml

    /// </summary>

    public partial class PopupExpense_master_view_grid : Window

    {

        /// <summary>
        /// One context serves every query and the delete, so rows removed in GrdItem_PreviewKeyDown
        /// are saved through the same context that btnSearch_Click then queries.
        /// </summary>
        KDEDBContext vm = new KDEDBContext(PropGetSet.Server);

        public PopupExpense_master_view_grid()

        {

            InitializeComponent();
            // The default range runs from 1 April of CurrentYear to 31 March of the next year,
            // written in the current culture's short date format.
            string strFrom = new DateTime(PropGetSet.CurrentYear, 4, 1).ToShortDateString();
            txt_from.Text = strFrom;
            string strTo = new DateTime(PropGetSet.CurrentYear + 1, 3, 31).ToShortDateString();
            txt_to.Text = strTo;

            // The first load shows only the expense entries in the date range the pickers show.
            DateTime from = Convert.ToDateTime(txt_from.Text);
            DateTime to = Convert.ToDateTime(txt_to.Text);
            var item = from r in vm.vw_expense_entry
                       where r.TrDate >= @from && r.TrDate <= to
                       select r;

            // ToList runs the query once for the grid; sum then sends its own Count and Sum over
            // the same IQueryable, so the totals follow the same date filter.
            grdItem.ItemsSource = item.ToList();
            grdItem.CanUserAddRows = false;
            // With built-in row deletion off, the Delete key acts only through
            // GrdItem_PreviewKeyDown and its confirmation.
            grdItem.CanUserDeleteRows = false;
            grdItem.IsReadOnly = true;
            grdItem.PreviewKeyDown += new KeyEventHandler(GrdItem_PreviewKeyDown);
            sum(item);
            // Esc anywhere in the window asks first, and No is the default answer.
            this.PreviewKeyDown += new KeyEventHandler(HandleEsc);
        }
        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
                if (MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                {
                    this.Close();
                }
        }
        /// <summary>
        /// Takes the query rather than a list so both figures are computed over exactly the filters
        /// the caller applied.
        /// </summary>
        private void sum(IQueryable<vw_expense_entry> items)

        {

            lblTotalRecords.Content = items.Count();

            lblTotalAmount.Content = items.Sum(r => r.Amount);

        }



        /// <summary>
        /// Handles Delete only while a row is selected; any other key passes through untouched.
        /// </summary>
        private void GrdItem_PreviewKeyDown(object sender, KeyEventArgs e)

        {

            var grid = sender as DataGrid;

            if (grid != null && grid.SelectedIndex != -1)
            {
                // Returns null when the selected row has no container, and such a row is not
                // being edited.
                var rowItemsControl = (DataGridRow)grid.ItemContainerGenerator.ContainerFromIndex(grid.SelectedIndex);

                // Delete counts only when the selected row is not in edit mode.
                if (e.Key == Key.Delete && (rowItemsControl == null || !rowItemsControl.IsEditing))

                {

                    if (MessageBox.Show("About to delete the current record.\n\nProceed?", "Delete", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)

                    {

                        var item = grid.SelectedItem as vw_expense_entry;

                        // The entry row and its ledger postings are removed together in one save.
                        var expense_entry_tbl = vm.expense_entry_tbl.FirstOrDefault(r => r.id == item.Id);
                        vm.expense_entry_tbl.Remove(expense_entry_tbl);

                        // Ledger rows belong to the entry through tran_main_id matching its Id,
                        // limited to entity_type_id 22.
                        var items = from r in vm.ledger_tran_tbl
                                    where r.tran_main_id == item.Id && r.entity_type_id == 22
                                    select r;

                        if (items != null)
                        {
                            vm.ledger_tran_tbl.RemoveRange(items);
                        }
                        // Both removals are committed in this one call, after the user has
                        // confirmed.
                        vm.SaveChanges();
                        // Refreshes the grid and totals from the saved state.
                        btnSearch_Click(null, null);

                    }

                }

            }

        }



        /// <summary>
        /// Takes the selected row's Id as the chosen entry and closes the window; with nothing
        /// selected it does nothing.
        /// </summary>
        private void grdItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)

        {

            object item = grdItem.SelectedItem;

            if (item == null)

                return;

            string vid = ((item as vw_expense_entry).Id).ToString();
            // This runs from MouseDoubleClick, so the first click has already selected the row.
            if (e.ClickCount > 0)
            {
                if (vid == "")
                {
                    return;
                }

                // The Id is left in PropGetSet.voucher_id, where code outside this window can read
                // it after Close.
                PropGetSet.voucher_id = Convert.ToInt64(vid);

                this.Close();
            }

        }



        /// <summary>

        /// searchButton

        /// </summary>

        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            // The date text is parsed with the current culture, in which the defaults are also
            // written.
            DateTime from, to;
            // If either date text fails to parse, the search stops here and the grid and totals
            // keep their last state.
            if (!DateTime.TryParse(txt_from.Text, out from) || !DateTime.TryParse(txt_to.Text, out to))
                return;

            var item = from r in vm.vw_expense_entry
                       where r.TrDate >= @from && r.TrDate <= to
                       select r;

            // For search text such as "12", account_id becomes 12 and the general filter below
            // also matches Account_Id 12; for text that is not a number the conversion fails and
            // it stays 0.
            long account_id = 0;
            try
            {
                account_id = Convert.ToInt64(txtSearch.Text);
            }
            catch (Exception ec) { }

            // Keywords are matched case-insensitively as substrings, in this order, and the first
            // hit wins: "cash clear" keeps Status 0 rows and never reaches the PaymentMode filter.
            if (txtSearch.Text != "")
            {
                if (txtSearch.Text.ToLower().Contains("clear"))
                {
                    item = from r in item
                           where r.Status == 0
                           select r;
                }
                else if (txtSearch.Text.ToLower().Contains("pending"))
                {
                    item = from r in item
                           where r.Status == 1
                           select r;
                }
                else if (txtSearch.Text.ToLower().Contains("cash"))
                {
                    item = from r in item
                           where r.PaymentMode == 0
                           select r;
                }
                else if (txtSearch.Text.ToLower().Contains("bank"))
                {
                    item = from r in item
                           where r.PaymentMode == 1
                           select r;
                }
                else
                {
                    // Any other text keeps rows whose RefNo contains the text, whose Account_Id
                    // equals the parsed number, or whose lower-cased Name contains the lower-cased
                    // text.
                    item = from r in item
                           where r.RefNo.Contains(txtSearch.Text) || r.Account_Id == account_id || r.Name.ToLower().Contains(txtSearch.Text.ToLower())
                           select r;
                }
            }



            if (item != null)
            {
                grdItem.ItemsSource = null;

                grdItem.ItemsSource = item.ToList();
                // Totals are recomputed from the same filtered query that fed the grid.
                sum(item);
            }
            else
            {
                grdItem.ItemsSource = null;

            }

        }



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
                (e.Column as DataGridTextColumn).Binding.StringFormat = "dd/MM/yyyy";

            }

        }



        /// <summary>
        /// Every keystroke reruns the full search against the database.
        /// </summary>
        private void txtSearch_TextChanged(object sender, TextChangedEventArgs e)

        {

            btnSearch_Click(null, null);

        }

        /// <summary>
        /// Closing either calendar applies the new date at once, without pressing the search
        /// button.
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
        /// Enter picks the selected row exactly as a double-click does.
        /// </summary>
        private void grdItem_KeyUp(object sender, KeyEventArgs e)

        {
            if (e.Key == Key.Enter)
            {
                object item = grdItem.SelectedItem;

                if (item == null)
                    return;

                string vid = ((item as vw_expense_entry).Id).ToString();

                if (vid == "")
                {
                    return;
                }

                PropGetSet.voucher_id = Convert.ToInt64(vid);

                this.Close();
            }

        }
    }

}
