/*
 * Shows a searchable, read-only grid of SDC transactions whose status is 1 or whose remaining_qty
 * is 1, with record count and amount totals, and lets the user pick rows to pull. One context, vm,
 * serves every query and every delete. btnSearch_Click is the single refresh path: typing in the
 * search box, closing either calendar, and deleting a record all call it, and it reloads the grid
 * and the totals. Ticking or unticking a row's checkbox updates SDC_ids. Space toggles the
 * checkbox of the selected row, which feeds the same handler. Pull copies that list to
 * PropGetSet.SDC_ids and closes the window.
 */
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
    /// Interaction logic for PullItemSDC_Popup.xaml
    /// </summary>
    public partial class PullItemSDC_Popup : Window
    {
        /// <summary>
        /// Holds the Id of each ticked row, in the order the rows were ticked.
        /// </summary>
        public List<long> SDC_ids;
        /// <summary>
        /// This one context lives as long as the window, so rows loaded for display and rows
        /// removed in the Delete handler share the same change tracker.
        /// </summary>
        private KDEDBContext vm;
        public PullItemSDC_Popup()
        {
            SDC_ids = new List<long>();
            vm = new KDEDBContext(PropGetSet.Server);
            InitializeComponent();
            // The defaults cover the year from April to March, so year N gives 01/04/N to
            // 31/03/N+1. They are written in the current culture's short date format and read
            // back in btnSearch_Click with DateTime.TryParse, which uses the current culture.
            string from_date = new DateTime(PropGetSet.CurrentYear, 4, 1).ToString("d");
            txt_from.Text = from_date;
            string to_date = new DateTime(PropGetSet.CurrentYear + 1, 3, 31).ToString("d");
            txt_to.Text = to_date;
            // The first load filters on status and remaining_qty only, not on the date range. The
            // first search or date change replaces it with the date-filtered list under the same
            // status filter.
            var data = vm.vw_SDC_tran_main.Where(r => r.status == 1 || r.remaining_qty == 1);
            grdItem.ItemsSource = null;
            grdItem.ItemsSource = data.ToList();

            grdItem.CanUserAddRows = false;
            grdItem.CanUserDeleteRows = false;
            grdItem.IsReadOnly = true;
            grdItem.PreviewKeyDown += GrdItem_PreviewKeyDown;
            // The totals are computed from the query, not from the loaded list, so Count and each
            // Sum go to the data source as separate queries under the same filter.
            sum(data);
            // PreviewKeyDown tunnels from the window down, so Escape is seen here before any child
            // control can handle it.
            this.PreviewKeyDown += HandleEsc;
        }
        private void HandleEsc(object sender, KeyEventArgs e)
        {

            if (e.Key == Key.Escape)
            {
                // MessageBoxResult.No is the default answer, so pressing Enter on the prompt keeps
                // the window open.
                if (MessageBox.Show("Are you sure you want to Closed?", "Close",
    MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                {

                    this.Close();
                }



            }
        }
        private void sum(IQueryable<vw_SDC_tran_main> items)
        {
            lblTotalRecords.Content = items.Count();
            lblTotalAmount.Content = items.Sum(r => r.TotalAmount);
            lblTotalNet.Content = items.Sum(r => r.NetAmount);
            lblTotalGross.Content = items.Sum(r => r.GrossAmount);
        }

        private void GrdItem_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            DataGrid grd = sender as DataGrid;
            // SelectedIndex is -1 when no row is selected, and then no key is acted on.
            if (grd != null && grd.SelectedIndex != -1)
            {
                // ContainerFromIndex returns null for a row that has no generated container, for
                // example one scrolled out of view under virtualization; the next check treats
                // that case as not editing.
                DataGridRow row = (DataGridRow)grd.ItemContainerGenerator.ContainerFromIndex(grd.SelectedIndex);

                if (e.Key == Key.Delete && (row == null || !row.IsEditing))
                {
                    if (MessageBox.Show("About to delete the current record.\n\nProceed?", "Delete",
    MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                    {

                        var data = (grd.SelectedItem as vw_SDC_tran_main);
                        // Detail lines, taxes and additional info are removed before the master row
                        // and saved together with it.
                        var trandtl = vm.SDC_tran_tbl.Where(r => r.SDC_master_id == data.Id);
                        if (trandtl != null)
                        {
                            vm.SDC_tran_tbl.RemoveRange(trandtl);
                        }
                        var tax = vm.SDC_taxes_tran_tbl.Where(r => r.SDC_master_id == data.Id);
                        if (tax != null)
                        {
                            vm.SDC_taxes_tran_tbl.RemoveRange(tax);
                        }

                        var addinfo = vm.SDC_Additional_info_tbl.Where(r => r.SDC_master_id == data.Id);
                        if (addinfo != null)
                        {
                            vm.SDC_Additional_info_tbl.RemoveRange(addinfo);
                        }
                        var trandmail = vm.SDC_tran_main_tbl.FirstOrDefault(r => r.id == data.Id);
                        vm.SDC_tran_main_tbl.Remove(trandmail);
                        // A single SaveChanges sends the child deletions and the master deletion
                        // together.
                        vm.SaveChanges();
                        // Null arguments are enough because btnSearch_Click reads only the text
                        // boxes. The list that comes back is filtered by date.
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
            DateTime from, to;
            // If either box does not parse as a date, the method returns and the grid and totals
            // keep their previous contents.
            if (!DateTime.TryParse(txt_from.Text, out from) || !DateTime.TryParse(txt_to.Text, out to))
            {
                return;
            }
            // Both date bounds are inclusive.
            var data = vm.vw_SDC_tran_main.Where(r => (r.status == 1 || r.remaining_qty == 1) && r.TrDate >= from && r.TrDate <= to);
            long account_id = 0;
            try
            {
                // "123" gives 123. Text such as "abc" throws, the exception is swallowed, and
                // account_id stays 0.
                account_id = Convert.ToInt64(txtSearch.Text);
            }
            catch (Exception ex)
            {

            }

            if (txtSearch.Text != "")
            {

                // A row matches when its RefNo contains the text, its Account_Id equals the parsed
                // number, or its Name contains the text ignoring case. For "45", that is a RefNo
                // containing "45" or an Account_Id of 45.
                data = data.Where(r => r.RefNo.Contains(txtSearch.Text) || r.Account_Id == account_id || r.Name.ToLower().Contains(txtSearch.Text.ToLower()));



            }
            if (data != null)
            {

                // ToList runs the query for the grid, and sum then runs its own aggregate queries.
                grdItem.ItemsSource = data.ToList();
                sum(data);


            }
            else
            {

                grdItem.ItemsSource = null;

            }
        }

        private void grdItem_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            // The grid always shows these dates as day/month/year, while the date boxes use the
            // current culture's short date format.
            if (e.PropertyName == "TrDate" || e.PropertyName == "DueDate")
            {
                (e.Column as DataGridTextColumn).Binding.StringFormat = "dd/MM/yyyy";
            }
        }

        /// <summary>
        /// Every keystroke runs a full query.
        /// </summary>
        private void txtSearch_TextChanged(object sender, TextChangedEventArgs e)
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
            if (e.Key == Key.Space)
            {
                if (grdItem.SelectedItem == null)
                {
                    return;
                }


                // The checkbox is taken from the cell in column 0 of the selected row. Changing
                // IsChecked here raises Checked or Unchecked, so CheckBox_Checked keeps SDC_ids in
                // step.
                var chkbox = DataGridExtensions.GetCell(grdItem, grdItem.SelectedIndex, 0).Content as CheckBox;

                if (chkbox.IsChecked == true)
                {
                    chkbox.IsChecked = false;
                }
                else
                {
                    chkbox.IsChecked = true;
                }
            }

        }

        /// <summary>
        /// Wired to both Checked and Unchecked. The id comes from the row that holds the checkbox.
        /// </summary>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {

            var chkbox = (CheckBox)sender;
            var item = chkbox.DataContext as vw_SDC_tran_main;
            if (item == null)
            {
                return;
            }
            string cheked_id = "";
            cheked_id = item.Id.ToString();
          
           
            if (chkbox.IsChecked == true)
            {

                // Ticking the same row again adds its id again.
                SDC_ids.Add(Convert.ToInt64(cheked_id));
            }
            else
            {
                // List.Remove takes out only the first occurrence of the id.
                SDC_ids.Remove(Convert.ToInt64(cheked_id));
            }

        }

        private void btnPull_Click(object sender, RoutedEventArgs e)
        {
            // This assigns a reference to the same list, not a copy.
            PropGetSet.SDC_ids = SDC_ids;
            Close();
        }
    }
}
