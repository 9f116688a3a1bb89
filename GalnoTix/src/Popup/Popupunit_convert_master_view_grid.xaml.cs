/*
 * Lists unit-conversion transactions from the view vw_unit_convert_tran_main within a date range,
 * narrowed by an optional text filter, and lets the user pick one, delete one or cancel. Picking a
 * row by double-click or Enter stores its Id in PropGetSet.unit_convert_tran_main_id and closes
 * the window. Escape stores 0 instead. Every filter control and a successful delete route through
 * btnSearch_Click, which re-queries and refreshes both the grid and the record count. All reads
 * and deletes share the one context held in vm.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace GalnoTix.Popup
{
    public partial class Popupunit_convert_master_view_grid : Window
    {
        /// <summary>
        /// One context serves the window's whole lifetime, so the delete handler's SaveChanges
        /// commits the removals it marks on this same instance.
        /// </summary>
        KDEDBContext vm = new KDEDBContext(PropGetSet.Server);
        public Popupunit_convert_master_view_grid()
        {
            InitializeComponent();
           // Dates are built for the financial year, 1 April to 31 March, in the current culture's
           // short date format.
           string strFromdate = new DateTime(PropGetSet.CurrentYear, 4, 1).ToShortDateString();
            txt_from.Text = strFromdate;
            string strTodate = new DateTime(PropGetSet.CurrentYear + 1, 3, 31).ToShortDateString();
            txt_to.Text = strTodate;

            // The first load applies the date boxes, as a search does.
            DateTime from = Convert.ToDateTime(txt_from.Text);
            // The text is read back with the same culture it was written in. Because to is
            // midnight, a TrDate with a time of day on 31 March falls outside the range.
            DateTime to = Convert.ToDateTime(txt_to.Text);
            var item = vm.vw_unit_convert_tran_main.Where(r => r.TrDate >= from && r.TrDate <= to);
            // ToList fills the grid now, and sum then sends a separate count query built from the
            // same IQueryable.
            grdItem.ItemsSource = item.ToList();
           grdItem.CanUserAddRows = false;
            grdItem.CanUserDeleteRows = false;
            grdItem.IsReadOnly = true;

        
            grdItem.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(GrdItem_PreviewKeyDown);
            sum(item);

            // Hooked on the window's preview event, so Escape is seen before any child control
            // handles it.
            this.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(HandleEsc);
       
        }
        private void HandleEsc(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Escape)
            {
                // The default button is No, so pressing Enter on this prompt keeps the window
                // open.
                MessageBoxResult result = MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);

                if (result == MessageBoxResult.Yes)
                {
                    // Setting 0 tells whoever reads this property that nothing was chosen.
                    PropGetSet.unit_convert_tran_main_id = 0;
                    Close();
                }
            }
        }
        /// <summary>
        /// Count is evaluated as a query against the database, not over the rows already shown in
        /// the grid.
        /// </summary>
        private void sum(IQueryable<vw_unit_convert_tran_main> items)
        {
            lblTotalRecords.Content = items.Count();
        }

        private void GrdItem_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            var senderItem = sender as DataGrid;
            if (senderItem != null)
            {
                if (senderItem.SelectedIndex != -1)
                {
                    // The container can be null if the selected row has been virtualised out of
                    // view; such a row is treated as not being edited.
                    var row = (DataGridRow)senderItem.ItemContainerGenerator.ContainerFromIndex(senderItem.SelectedIndex);


                    if (e.Key == System.Windows.Input.Key.Delete)
                    {
                        // Delete while a cell is being edited is left to the cell's own editing.
                        if (row == null || row.IsEditing == false)
                        {

                           

                            MessageBoxResult result = MessageBox.Show("About to delete the current record.\n\nProceed?", "Delete", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);

                            if (result == MessageBoxResult.Yes)
                            {
                                var item =senderItem.SelectedItem as vw_unit_convert_tran_main;
                                // The stock rows belonging to this record are those whose
                                // entity_master_id is its Id: entity 13 with status 1, and entity
                                // 12 with status 2.
                                var stock_in = vm.stock_tran_tbl.Where(r => r.entity == 13 && r.entity_master_id == item.Id && r.status == 1);

                                var stock_out = vm.stock_tran_tbl.Where(r => r.entity == 12 && r.entity_master_id == item.Id && r.status == 2);
                                if (stock_in != null)
                                {
                                    // Make sure nothing selling from this Entry
                                    foreach (var tran in stock_in)
                                    {
                                        // A status-2 row whose self_id points at one of the
                                        // stock_in rows blocks the whole delete. Nothing has been
                                        // removed yet, so returning here leaves the database
                                        // unchanged.
                                        var remaining = vm.stock_tran_tbl.Where(r=>r.self_id == tran.id && r.status== 2).FirstOrDefault();
                                        if(remaining != null)
                                        {
                                            MessageBox.Show("Can not delete this record as might be items sales from this stock");
                                            return;

                                        }
                                    
                                    }
                                    // The stock rows, the detail rows and the header are all
                                    // removed from the context first, then written together by the
                                    // single SaveChanges below.
                                    vm.stock_tran_tbl.RemoveRange(stock_in);
                                    if(stock_out != null)
                                    {
                                        vm.stock_tran_tbl.RemoveRange(stock_out);
                                    }
                                }
                                // Detail rows are matched by unit_convert_master_id against the
                                // header's Id.
                                var iitem = vm.unit_convert_tran_tbl.Where(r => r.unit_convert_master_id == item.Id);
                                if (iitem != null)
                                {
                                    vm.unit_convert_tran_tbl.RemoveRange(iitem);
                                }
                                var titem = vm.unit_convert_tran_main_tbl.Where(r => r.id == item.Id).FirstOrDefault();
                                vm.unit_convert_tran_main_tbl.Remove(titem);
                                vm.SaveChanges();

                                // Re-running the search with the current dates and filter text
                                // reloads the grid and the count without the deleted row.
                                btnSearch_Click(null, null);
                            }

                        }
                    }

                }
            }
        }

        private void grdItem_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var SelItem = grdItem.SelectedItem;
            if(SelItem == null)
            {
                return;
            }
            var id = (SelItem as vw_unit_convert_tran_main).Id.ToString();
            // This runs from MouseDoubleClick, so the first click has already selected the row.
            if (e.ClickCount > 0)
            {
                
                if (id == "")
                {
                    return;
                }
                // The Id is formatted to a string above and parsed back here to the long the
                // property holds.
                PropGetSet.unit_convert_tran_main_id = Convert.ToInt64(id);
                this.Close();
            }

        }

        
        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            // DateTime.TryParse reads these strings with the current culture, in which they are
            // written; text that is no date leaves the grid as it is.
            DateTime from, to;
            // Both boxes must parse. If either fails, the grid and count keep their previous
            // contents.
            if (!DateTime.TryParse(txt_from.Text, out from) || !DateTime.TryParse(txt_to.Text, out to))
            {
                return;
            }

            var item = vm.vw_unit_convert_tran_main.Where(r => r.TrDate >= from && r.TrDate <= to);

            if (txtSearch.Text != "")
            {
                // Item names are lowered on both sides, so the match ignores case. Item ids are
                // matched exactly as typed. For example, "ab" matches the name "ABC" but not the
                // id "AB1".
                item = item.Where(r => r.FromItemName.ToLower().Contains(txtSearch.Text.ToLower()) || r.FromItemId.Contains(txtSearch.Text)
                || r.ToItemName.ToLower().Contains(txtSearch.Text.ToLower()) || r.ToItemId.Contains(txtSearch.Text));
            }
            

            if (item != null)
            {
                grdItem.ItemsSource = item.ToList();
                // The count uses the filtered query, so it matches the rows now shown.
                sum(item);
            }
            else
            {
                grdItem.ItemsSource = null;
            }

        }

        private void grdItem_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            // These two properties get no column at all.
            if(e.PropertyName == "status" || e.PropertyName == "remaining_qty")
            {
                e.Cancel = true;
            }
            // Dates in the grid always show as day/month/year, whatever culture the date boxes
            // use.
            if (e.PropertyName == "TrDate" || e.PropertyName == "DueDate")
            {
                (e.Column as DataGridTextColumn).Binding.StringFormat = "dd/MM/yyyy";
            }
        }

        /// <summary>
        /// Each keystroke re-queries the database through the search handler.
        /// </summary>
        private void txtSearch_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        /// <summary>
        /// Choosing a date in either picker refreshes the results at once, without pressing Search.
        /// </summary>
        private void txt_from_CalendarClosed(object sender, RoutedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        private void txt_to_CalendarClosed(object sender, RoutedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        private void grdItem_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Enter is acted on at key-up and makes the same choice as a double-click: it stores
            // the Id and closes.
            if (e.Key == System.Windows.Input.Key.Return)
            {
                var SelItem = grdItem.SelectedItem;
                if (SelItem == null)
                {
                    return;
                }
                var id = (SelItem as vw_unit_convert_tran_main).Id.ToString();
                if (id == "")
                {
                    return;
                }
                PropGetSet.unit_convert_tran_main_id = Convert.ToInt64(id);
                this.Close();
            }
        }

        private void Window_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                // Clearing Handled lets Return keep routing down to the grid, so grdItem_KeyUp
                // still receives it.
                e.Handled = false;
            }
        }

        private void Window_PreviewKeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                // The key-up counterpart does the same for the release of Return, which is the
                // event grdItem_KeyUp acts on.
                e.Handled = false;
            }
        }
    }
}
