/*
 * A window lists petty cash entries from a view, filtered by a date range and by text in the
 * particulars, with a record count and amount total kept beside the grid. Each reload runs through
 * btnSearch_Click, which rebuilds one query and feeds both the grid and sum. Picking a row with a
 * double-click or Enter stores its id in PropGetSet.petty_cash_main_id and closes the window,
 * while Escape resets that id to 0 first. Delete removes the entry's transaction rows, its main
 * row and its debit ledger rows in one save.
 */
using GalnoTix.model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GalnoTix.Popup
{
    /// <summary>
    /// Interaction logic for PopupPetty_cash_master_view_grid.xaml
    /// </summary>
    public partial class PopupPetty_cash_master_view_grid : Window
    {
        /// <summary>
        /// One context serves the whole window, so the rows queried for deletion are tracked by the
        /// same context whose SaveChanges commits them.
        /// </summary>
        KDEDBContext vm = new KDEDBContext(PropGetSet.Server);
        public PopupPetty_cash_master_view_grid()
        {
            InitializeComponent();

            // The default range is the financial year from 1 April of CurrentYear to 31 March of
            // the next, written in the current culture's short date format.
            string fromdate = new DateTime(PropGetSet.CurrentYear, 4, 1).ToShortDateString();
            txt_from.Text = fromdate;

            string todate = new DateTime(PropGetSet.CurrentYear + 1, 3, 31).ToShortDateString();
            txt_to.Text = todate;

            // The grid is filled with the rows in the date range shown in the pickers.
            DateTime from = Convert.ToDateTime(txt_from.Text);
            DateTime to = Convert.ToDateTime(txt_to.Text);
            var items = vm.vw_petty_cash_tran_main.Where(r => r.TrDate >= from && r.TrDate <= to);
            // The list is built now for the grid, while the same unexecuted query is passed on so
            // the totals use the identical filter.
            grdItem.ItemsSource = items.ToList();
            grdItem.CanUserAddRows = false;
            grdItem.CanUserDeleteRows = false;
            grdItem.IsReadOnly = true;
            grdItem.PreviewKeyDown += GrdItem_PreviewKeyDown;
            sum(items);
            this.PreviewKeyDown += new KeyEventHandler(HandleEsc);
        }
        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                if (MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                {
                    // Resetting to 0 ensures a cancelled window leaves no chosen entry id behind
                    // in the shared property.
                    PropGetSet.petty_cash_main_id = 0;
                    Close();
                }
            }
        }
        void sum(IQueryable<vw_petty_cash_tran_main> items)
        {
            // Count and Sum each run against the filtered query, so the label totals match the
            // rows listed in the grid.
            lblTotalRecords.Content = (items.Count());
            lblTotalAmount.Content = (items.Sum(r => r.TotalAmount));
        }
        private void GrdItem_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            DataGrid dataGrid = sender as DataGrid;
            if (dataGrid != null && dataGrid.SelectedIndex != -1)
            {
                // The container can be null when the row has not been generated, and that case is
                // treated as not editing, so Delete still proceeds.
                DataGridRow dataGridRow = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(dataGrid.SelectedIndex);
                // Delete is acted on only while the row is not in edit mode, so the key can still
                // be used while a cell is being edited.
                if (e.Key == Key.Delete && (dataGridRow == null || !dataGridRow.IsEditing))
                {
                    if (MessageBox.Show("About to delete the current record.\n\nProceed?", "Delete", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                    {
                        var item = dataGrid.SelectedItem as vw_petty_cash_tran_main;
                        var items = vm.petty_cash_tran_tbl.Where(r => r.petty_cash_main_id == item.Id);
                        if (items != null)
                        {
                            vm.petty_cash_tran_tbl.RemoveRange(items);
                        }
                        var main = vm.petty_cash_main_tbl.FirstOrDefault(r => r.id == item.Id);
                        vm.petty_cash_main_tbl.Remove(main);

                        // Only ledger rows of the petty cash debit entity type with this entry's
                        // id are removed; rows of other entity types with the same id stay.
                        var ledg = vm.ledger_tran_tbl.Where(r => r.tran_main_id == item.Id && r.entity_type_id == (int)EnumPetty_cash_CR_DR.petty_cash_DR);
                        if (ledg != null)
                        {
                            vm.ledger_tran_tbl.RemoveRange(ledg);
                        }
                        // One save removes the entry and its ledger rows together; the grid then
                        // reloads.
                        vm.SaveChanges();
                        btnSearch_Click(null, null);
                    }
                }
            }
        }

        private void grdItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var selected = grdItem.SelectedItem;
            if (selected == null)
            {
                return;
            }
            string id = (selected as vw_petty_cash_tran_main).Id.ToString();
            // This runs from MouseDoubleClick, so the first click has already selected the row.
            if (e.ClickCount > 0)
            {
                if (id == "") return;
                PropGetSet.petty_cash_main_id = Convert.ToInt64(id);
                this.Close();
            }
        }

        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            // DateTime.TryParse parses with the current culture, in which the defaults are also
            // written; an empty picker, or other text that is no date, leaves the grid as it is.
            DateTime from, to;
            if (!DateTime.TryParse(txt_from.Text, out from) || !DateTime.TryParse(txt_to.Text, out to))
                return;

            // The date bounds are inclusive on both ends.
            var item = vm.vw_petty_cash_tran_main.Where(r => r.TrDate >= from && r.TrDate <= to);
            try
            {
                Convert.ToInt64(txtSearch.Text);                
            }
            catch (Exception)
            {

                
            }
            if (txtSearch.Text != "")
            {
                // Both sides are lowered, so a search for "tea" matches a particular such as
                // "Evening TEA".
                item = item.Where(r => r.Perticular.ToLower().Contains(txtSearch.Text.ToLower()));
            }

            if (item != null)
            {
                grdItem.ItemsSource = item.ToList();
                sum(item);
            }
            else { grdItem.ItemsSource = null; }
        }

        private void grdItem_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            if (e.PropertyName == "status") { e.Cancel = true; }
            if (e.PropertyName == "insert_date") { e.Cancel = true; }
            if (e.PropertyName == "modified_date") { e.Cancel = true; }
            if (e.PropertyName == "modified_by") { e.Cancel = true; }

            // Transaction and due dates are shown as day/month/year whatever the current culture
            // is.
            if (e.PropertyName == "TrDate" || e.PropertyName == "DueDate")
            { ((DataGridTextColumn)e.Column).Binding.StringFormat = "dd/MM/yyyy"; }

        }

        private void txtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Each keystroke reruns the whole query and the totals.
            btnSearch_Click(null, null);
        }

        private void txt_from_CalendarClosed(object sender, RoutedEventArgs e)
        {
            // Closing either calendar reloads the grid with the newly picked bound.
            btnSearch_Click(null, null);
        }
        private void txt_to_CalendarClosed(object sender, RoutedEventArgs e)
        {
            btnSearch_Click(null, null);
        }
        private void grdItem_KeyUp(object sender, KeyEventArgs e)
        {
            // Pressing Enter on the grid picks the selected row the same way a double-click does.
            if (e.Key == Key.Return)
            {
                var selected = grdItem.SelectedItem;
                if (selected == null)
                {
                    return;
                }
                string id = (selected as vw_petty_cash_tran_main).Id.ToString();
                if (id == "") return;
                PropGetSet.petty_cash_main_id = Convert.ToInt64(id);
                this.Close();
            }
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Enter is explicitly left unhandled at window level so that it can still reach the
            // grid's KeyUp handler.
            if (e.Key == Key.Return)
            {e.Handled = false;}
        }

        private void Window_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            { e.Handled = false; }
        }
    }
}
