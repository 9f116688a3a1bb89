/*
 * Shows a window of SQC transactions from a view filtered to status 1 or remaining quantity 1. The
 * user can narrow the list by date range and search text, tick rows, delete a transaction with the
 * Delete key, and pass the ticked ids back through PropGetSet.SQC_ids. One KDEDBContext, created
 * in the constructor, serves every query, the delete and the totals. Search-text changes, closed
 * calendars and deletes all rerun btnSearch_Click, which rebuilds the grid and calls sum with the
 * same query. The checkbox handlers keep SQC_ids in step with the ticks, and btnPull_Click
 * publishes that list and closes the window.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections.Generic;
using System;
using System.Linq;

namespace GalnoTix.Popup
{
    /// <summary>
    /// Interaction logic for PullItemSQC_Popup.xaml
    /// </summary>
    public partial class PullItemSQC_Popup : Window
    {
        /// <summary>
        /// Holds the ids of ticked rows, added on check and removed on uncheck. btnPull_Click hands
        /// this same list object to PropGetSet.SQC_ids.
        /// </summary>
        public List<long> SQC_ids;
        /// <summary>
        /// Kept for the window's lifetime, so the delete's SaveChanges and every later requery go
        /// through the same context.
        /// </summary>
        KDEDBContext vm;
        public PullItemSQC_Popup()
        {
            SQC_ids = new List<long>();
            vm = new KDEDBContext(PropGetSet.Server);
            InitializeComponent();
            // The financial year runs 1 April to 31 March, so CurrentYear 2023 gives a range of
            // 01/04/2023 to 31/03/2024, written in the current culture's short date format.
            var firstDayOfYear = new DateTime(PropGetSet.CurrentYear, 4, 1).ToShortDateString();
            txt_from.Text = firstDayOfYear;

            var lastDayOfYear = new DateTime(PropGetSet.CurrentYear + 1, 3, 31).ToShortDateString();
            txt_to.Text = lastDayOfYear;
            // The first list is filtered on status and remaining quantity, not on the date range.
            // Any later search replaces it with the date-range query under the same status filter.
            var items = vm.vw_SQC_tran_main.Where(r => r.status == 1 || r.remaining_qty == 1);
            grdItem.ItemsSource = null;
            grdItem.ItemsSource = items.ToList();
            grdItem.CanUserAddRows = false;
            grdItem.CanUserDeleteRows = false;
            grdItem.IsReadOnly = true;
            grdItem.PreviewKeyDown += GrdItem_PreviewKeyDown;
            sum(items);
            this.PreviewKeyDown += HandleEsc;

        }
        /// <summary>
        /// Escape anywhere in the window asks for confirmation, and No is the default result, so
        /// the window closes only on an explicit Yes.
        /// </summary>
        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                if (MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                {
                    this.Close();
                }
            }
        }
        /// <summary>
        /// Each label is filled by its own query over the given IQueryable. Passing the same
        /// filtered query the grid was built from makes the count and the three totals match the
        /// rows shown.
        /// </summary>
        void sum(IQueryable<vw_SQC_tran_main> items)
        {
            lblTotalRecords.Content = items.Count();
            lblTotalAmount.Content = items.Sum(r => r.TotalAmount);
            lblTotalNet.Content = items.Sum(r => r.NetAmount);
            lblTotalGross.Content = items.Sum(r => r.GrossAmount);
        }
        private void GrdItem_PreviewKeyDown(object sender, KeyEventArgs e)
        {

            //To catch any key down event 

            var grid = sender as DataGrid;
            // A SelectedIndex of -1 means no row is selected, so the key is ignored.
            if (grid != null && grid.SelectedIndex != -1)
            {
                var rowContainer = grid.ItemContainerGenerator.ContainerFromIndex(grid.SelectedIndex) as DataGridRow;

                // A null row container is treated the same as a row that is not being edited, so
                // the delete prompt still appears.
                if (e.Key == Key.Delete && (rowContainer == null || !rowContainer.IsEditing))
                {
                    if (MessageBox.Show("About to delete the current record.\n\n" + "Proceed?", "Delete", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                    {
                        // Deletion runs in one save that removes the lines, taxes, additional info
                        // and the header, then the grid is refreshed.
                        var item = grid.SelectedItem as vw_SQC_tran_main;
                        var item_remove = vm.SQC_tran_tbl.Where(r => r.SQC_master_id == item.Id);
                        if (item_remove != null)
                        {
                            vm.SQC_tran_tbl.RemoveRange(item_remove);
                        }

                        var item_remove_tax = vm.SQC_taxes_tran_tbl.Where(r => r.SQC_master_id == item.Id);
                        if (item_remove_tax != null)
                        {
                            vm.SQC_taxes_tran_tbl.RemoveRange(item_remove_tax);

                        }
                        var item_remove_info = vm.SQC_Additional_info_tbl.Where(r => r.SQC_master_id == item.Id);
                        if (item_remove_info != null)
                        {
                            vm.SQC_Additional_info_tbl.RemoveRange(item_remove_info);

                        }

                        // The header is looked up by the view row's Id, the same key the three
                        // child tables are matched on through SQC_master_id.
                        var item_remove_1 = vm.SQC_tran_main_tbl.FirstOrDefault(r => r.id == item.Id);
                        vm.SQC_tran_main_tbl.Remove(item_remove_1);

                        vm.SaveChanges();
                        // Rerunning the search reloads the grid and totals with the current dates
                        // and search text, not the constructor's undated list.
                        btnSearch_Click(null, null);
                    }
                }
            }

        }

        private void grdItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

        }
        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            // The picker text is parsed with the current culture, the one the constructor writes
            // the range in.
            DateTime from, to;
            // If either date text fails to parse, the method returns early and the grid and totals
            // stay as they were.
            if (!DateTime.TryParse(txt_from.Text, out from) || !DateTime.TryParse(txt_to.Text, out to))
                return;
            // Both ends of the range are inclusive, and the parsed dates carry no time part.
            var items = vm.vw_SQC_tran_main.Where(r => (r.status == 1 || r.remaining_qty == 1) && r.TrDate >= from && r.TrDate <= to);

            // Text that is not a whole number leaves account_id at 0, while the RefNo and Name
            // tests still use the raw text.
            long account_id = 0;
            try
            {
                account_id = Convert.ToInt64(txtSearch.Text);
            }
            catch (Exception)
            {
            }

            // Empty search text skips the extra filter, so every row in the date range is shown.
            if (txtSearch.Text != "")
            {
                // The three tests are joined by or, and the name test lower-cases both sides; for
                // example "12" finds a RefNo containing 12, account 12, or a name containing 12.
                items = items.Where(r => r.RefNo.Contains(txtSearch.Text) || r.Account_Id == account_id || r.Name.ToLower().Contains(txtSearch.Text.ToLower()));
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

        private void grdItem_AutoGeneratingColumn(object sender, System.Windows.Controls.DataGridAutoGeneratingColumnEventArgs e)
        {
            // Only the two date columns get a fixed day/month/year format, and the other generated
            // columns keep their defaults.
            if (e.PropertyName == "TrDate" || e.PropertyName == "DueDate")
            {
                ((e.Column as DataGridTextColumn).Binding as System.Windows.Data.Binding).StringFormat = "dd/MM/yyyy";
            }
        }

        /// <summary>
        /// Every keystroke reruns the full search, including the date parsing and the totals.
        /// </summary>
        private void txtSearch_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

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
            // Space flips the tick in the selected row's first cell, and changing IsChecked raises
            // the Checked or Unchecked handler, which updates SQC_ids.
            if (e.Key == Key.Space)
            {
                if (grdItem.SelectedItem == null)
                    return;

                CheckBox chk = grdItem.GetCell(grdItem.SelectedIndex, 0).Content as CheckBox;

                if (chk.IsChecked == true)
                {
                    chk.IsChecked = false;
                }
                else
                {
                    chk.IsChecked = true;
                }
            }
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // This one handler serves both Checked and Unchecked and reads the box's new state.
            // The id comes from the row that holds the box.
            CheckBox chk = (CheckBox)sender;
            string strID;
            object item = chk.DataContext;
            if (item == null)
                return;

            strID = (item as vw_SQC_tran_main).Id.ToString();

            if (chk.IsChecked == true)
            {
                SQC_ids.Add(Convert.ToInt64(strID));
            }
            else
            {
                // Remove takes out only the first matching id and does nothing when the id is
                // absent.
                SQC_ids.Remove(Convert.ToInt64(strID));
            }
        }

        private void btnPull_Click(object sender, RoutedEventArgs e)
        {
            // Closing with Escape instead of this button leaves PropGetSet.SQC_ids as it was.
            PropGetSet.SQC_ids = SQC_ids;
            this.Close();

        }
    }
}
