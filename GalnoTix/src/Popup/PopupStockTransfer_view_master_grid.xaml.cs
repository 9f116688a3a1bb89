/*
 * Shows stock transfer records from a view in a read-only grid, filtered by a date range and
 * optional text, and lets the user pick or delete one. Every filter change reruns btnSearch_Click,
 * which rebuilds the grid and the record count: typing text, closing either calendar or pressing
 * the search button. Picking a row by double click or Enter stores its Id in
 * PropGetSet.stock_transfer_tran_main_id and closes the window, while Escape sets that property to
 * 0 and closes. Deleting removes the transfer's stock rows, detail rows and main row through the
 * single context vm, then reruns the search.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Data.Entity;

namespace GalnoTix.Popup
{
    /// <summary>
    /// Interaction logic for PopupStockTransfer_view_master_grid.xaml
    /// </summary>
    public partial class PopupStockTransfer_view_master_grid : Window
    {
        /// <summary>
        /// One context serves the window's whole life, so the searches, the counts and the delete
        /// all share it and its change tracker.
        /// </summary>
        KDEDBContext vm = new KDEDBContext(PropGetSet.Server);
        public PopupStockTransfer_view_master_grid()
        {
            InitializeComponent();
            // Default range is 1 April of CurrentYear to 31 March of the next year, written in the
            // current culture's short date format; DateTime.TryParse in the search reads these
            // with the current culture.
            string txtfromdt = new DateTime(Convert.ToInt32(PropGetSet.CurrentYear), 4, 1).ToShortDateString();
            txt_from.Text = txtfromdt;
            string txttodt = new DateTime(Convert.ToInt32(PropGetSet.CurrentYear) + 1, 3, 31).ToShortDateString();
            txt_to.Text = txttodt;
            DateTime from = Convert.ToDateTime(txt_from.Text);
            DateTime to = Convert.ToDateTime(txt_to.Text);
            var item = vm.vw_stock_transfer_tran_main.Where(r => r.TrDate >= from && r.TrDate <= to);

            // The first load applies the date filter, as a search does.
            grdItem.ItemsSource = item.ToList();
            grdItem.CanUserAddRows = false;
            grdItem.CanUserDeleteRows = false;
            grdItem.IsReadOnly = true;
            // Delete is caught in the preview phase; with CanUserDeleteRows off the grid does not
            // remove rows itself.
            grdItem.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(GrdItem_PreviewKeyDown);
            sum(item);
            this.PreviewKeyDown += new KeyEventHandler(HandleEsc);
        }
        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {

                if (MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                {
                    // Zero leaves no transfer picked in the shared property when the window closes
                    // this way.
                    PropGetSet.stock_transfer_tran_main_id = 0;
                    Close();
                }
                
                

            }

        }
        private void sum(IQueryable<vw_stock_transfer_tran_main> items)
        {
            // Count() runs as its own database query on the same filter, separate from the ToList
            // that filled the grid.
            lblTotalRecords.Content = items.Count();
        }
        private void GrdItem_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            var senders = sender as DataGrid;
            if (senders != null)
            {
                if (senders.SelectedIndex != -1)
                {
                    // The container is null when the row is not realized, such as when it is
                    // scrolled out of view; that case counts as not editing.
                    var row = (DataGridRow)senders.ItemContainerGenerator.ContainerFromIndex(senders.SelectedIndex);
                    if (e.Key == System.Windows.Input.Key.Delete && (row == null || row.IsEditing == false))
                    {
                        if (MessageBox.Show("About to delete the current record.\n\nProceed?", "Delete", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                        {
                            var item = senders.SelectedItem as vw_stock_transfer_tran_main;
                            // The stock rows tied to this transfer through entity_master_id are
                            // entity 11 with status 1 and entity 10 with status 2.
                            var stock_in = vm.stock_tran_tbl.Where(r => r.entity == 11 && r.entity_master_id == item.Id && r.status == 1);
                            var stock_out = vm.stock_tran_tbl.Where(r => r.entity == 10 && r.entity_master_id == item.Id && r.status == 2);
                            if (stock_in != null)
                            {
                                // If any row in stock_in is referenced by a status-2 row through
                                // self_id, the delete stops here, and nothing has been removed or
                                // saved yet.
                                foreach (var tran in stock_in)
                                {
                                    var sold = vm.stock_tran_tbl.FirstOrDefault(r => r.self_id == tran.id && r.status == 2);
                                    if (sold != null)
                                    {
                                        MessageBox.Show("Can not delete this record as might be items sales from this stock");
                                        return;
                                    }
                                }
                                // Removals are only marked in the context; nothing reaches the
                                // database until the SaveChanges below, which writes them all
                                // together.
                                vm.stock_tran_tbl.RemoveRange(stock_in);
                                if (stock_out != null)
                                {
                                    vm.stock_tran_tbl.RemoveRange(stock_out);
                                }

                            }
                            var trans = vm.stock_transfer_tran_tbl.Where(r => r.stock_transfer_master_id == item.Id);
                            if (trans != null)
                            {
                                vm.stock_transfer_tran_tbl.RemoveRange(trans);
                            }
                            // Looked up by the view's Id; if the main row is already gone, main is
                            // null and Remove throws.
                            var main = vm.stock_transfer_tran_main_tbl.FirstOrDefault(r => r.id == item.Id);
                            vm.stock_transfer_tran_main_tbl.Remove(main);

                            vm.SaveChanges();
                            // Reruns the current search so that the grid and the count drop the
                            // deleted record.
                            btnSearch_Click(null, null);
                        }
                    }

                }
            }
        }
        private void grdItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            object item = grdItem.SelectedItem;
            if (item == null)
                return;

            string Id = (item as GalnoTix.vw_stock_transfer_tran_main).Id.ToString();
            // This runs from MouseDoubleClick, so the first click has already selected the row.
            if (e.ClickCount > 0)
            {
                if (Id == "")
                    return;
                // Stores the picked row's Id in the shared property before closing, as
                // grdItem_KeyUp does for Enter.
                PropGetSet.stock_transfer_tran_main_id = Convert.ToInt64(Id);
                this.Close();
            }
        }
       
        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            DateTime from, to;
            // If either date box does not parse in the current culture, the search does nothing
            // and the grid keeps its last contents.
            if (!DateTime.TryParse(txt_from.Text, out from) || !DateTime.TryParse(txt_to.Text, out to))
                return;
            // Both bounds are inclusive.
            System.Linq.IQueryable<vw_stock_transfer_tran_main> q = vm.vw_stock_transfer_tran_main.Where(r => r.TrDate >= from && r.TrDate <= to);     
            if (txtSearch.Text != "")
            {
                // A row stays if any of FromGodown, ItemId, ItemName or ToGodown contains the
                // text; Entity Framework turns Contains into a SQL LIKE.
                q = q.Where(r => r.FromGodown.Contains(txtSearch.Text) ||r.ItemId.Contains(txtSearch.Text) ||r.ItemName.Contains(txtSearch.Text) ||r.ToGodown.Contains(txtSearch.Text)
                
                
                
                
                );
            }
            

            if (q != null)
            {
                grdItem.ItemsSource = q.ToList();
                // sum gets the filtered query, so the count matches the rows shown.
                sum(q);
            }
            else
            {
                grdItem.ItemsSource = null;
            }
        }
      

      

       

        private void grdItem_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            if (e.PropertyName == "status" || e.PropertyName == "remaining_qty")
            {
                e.Cancel = true;
            }
            // Dates show as a fixed dd/MM/yyyy in the grid, not in the culture format used by the
            // date boxes.
            if (e.PropertyName == "TrDate" || e.PropertyName == "DueDate")
            {
                (e.Column as DataGridTextColumn).Binding.StringFormat = "dd/MM/yyyy";
            }
        }

        private void txtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Each keystroke runs a full query, so typing "abc" queries the database three times.
            btnSearch_Click(null, null);
        }

        private void txt_from_CalendarClosed(object sender, RoutedEventArgs e)
        {
            // Closing either calendar reruns the search with the new range.
            btnSearch_Click(null, null);
        }

        private void txt_to_CalendarClosed(object sender, RoutedEventArgs e)
        {
            btnSearch_Click(null, null);

        }

        private void grdItem_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter picks the selected row the same way a double click does.
            if (e.Key == Key.Return)
            {
                object item = grdItem.SelectedItem;
                if (item == null)
                    return;

                string Id = (item as GalnoTix.vw_stock_transfer_tran_main).Id.ToString();

                if (Id == "")
                    return;
                PropGetSet.stock_transfer_tran_main_id = Convert.ToInt64(Id);
                this.Close();
                
            }
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Handled stays false so that Return is not stopped at the window and still
                // reaches the grid.
                e.Handled = false;
            }
        }

        private void Window_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Same for the key release, which grdItem_KeyUp acts on.
                e.Handled = false;
            }
        }
    }
}
