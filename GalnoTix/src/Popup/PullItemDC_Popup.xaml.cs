/*
 * A popup that lists the view's records with status 1 or remaining_qty 1, lets the user narrow
 * them by date range and search text, and shows totals for what is listed. Search, refresh after
 * delete, and the totals all run through one database context held for the window's life. Pressing
 * Delete on a row removes its records from the underlying tables. Ticked rows collect their Ids in
 * DC_ids, and the pull button publishes that list through PropGetSet before closing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using GalnoTix.model;
using System.Data.Entity;

namespace GalnoTix.Popup
{
    /// <summary>
    /// Interaction logic for PullItemDC_Popup.xaml
    /// </summary>
    public partial class PullItemDC_Popup : Window
    {
        /// <summary>
        /// Ids of ticked rows; a new window starts empty, and the list is filled and emptied by
        /// CheckBox_Checked.
        /// </summary>
        public List<long> DC_ids = new List<long>();

        /// <summary>
        /// The one context used for the initial load, every search and every delete, so it lives as
        /// long as the window.
        /// </summary>
        KDEDBContext vm;
        public PullItemDC_Popup()
        {
            vm = new KDEDBContext(PropGetSet.Server);
            InitializeComponent();
           
                // The range runs from 1 April of the current year to 31 March of the next, e.g.
                // year 2023 gives 01/04/2023 to 31/03/2024; the text is written in the current
                // culture's short date format, the one parsing later reads.
                txt_from.Text = new DateTime(PropGetSet.CurrentYear, 4, 1).ToShortDateString();
                txt_to.Text = new DateTime(PropGetSet.CurrentYear + 1, 3, 31).ToShortDateString();

            // The query is only built here; ToList runs it for the grid and sum runs it again for
            // each total.
            var items = vm.vw_DC_tran_main.Where(r => r.status == 1 || r.remaining_qty == 1);
            grdItem.ItemsSource = null;
            grdItem.ItemsSource = items.ToList(); 
            grdItem.CanUserAddRows = false;
            grdItem.CanUserDeleteRows = false;
            grdItem.IsReadOnly = true;
            // PreviewKeyDown is attached in code so the grid's Delete key reaches the handler
            // before the grid reacts to it.
            grdItem.PreviewKeyDown += GrdItem_PreviewKeyDown;
            sum(items);
            this.PreviewKeyDown += HandleEsc;
        }
        void HandleEsc(object sender, KeyEventArgs e)
        {

            // Escape asks for confirmation, defaulting to No, so an accidental key press does not
            // close the window.
            if (e.Key == Key.Escape)
            {
                MessageBoxResult res = MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
                if (res == MessageBoxResult.Yes)
                { this.Close(); }
            }
        }
        /// <summary>
        /// Each label runs its own query over the same filter, so a count and three sums make four
        /// round trips to the database.
        /// </summary>
        private void sum(IQueryable<vw_DC_tran_main> items)
        {
            lblTotalRecords.Content = items.Count();
            lblTotalAmount.Content = items.Sum(r => r.TotalAmount);
            lblTotalNet.Content = items.Sum(r => r.NetAmount);
            lblTotalGross.Content = items.Sum(r => r.GrossAmount);
        }

        private void GrdItem_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var dg = sender as DataGrid;
            if (dg == null) return;
            // With no row selected there is nothing to delete, so the handler stops here.
            if (dg.SelectedIndex == -1) return;


            // The row container is fetched before the key is checked; under virtualization it can
            // be null for an off-screen row, so the Delete path checks IsEditing only on a realized
            // row.
            DataGridRow row = (DataGridRow)dg.ItemContainerGenerator.ContainerFromIndex(dg.SelectedIndex);
            if (e.Key == Key.Delete)
            {
                if (row == null || !row.IsEditing)
                {
                    MessageBoxResult res = MessageBox.Show("About to delete the current record.\n\nProceed?", "Delete", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
                    if (res == MessageBoxResult.Yes)
                    {
                        vw_DC_tran_main item = dg.SelectedItem as vw_DC_tran_main;

                        // Child rows are matched on DC_master_id equal to the selected row's Id;
                        // the queries are not run until RemoveRange enumerates them.
                        var trans = vm.DC_tran_tbl.Where(r => r.DC_master_id == item.Id);
                        if (trans != null)
                        {
                            vm.DC_tran_tbl.RemoveRange(trans);
                        }

                        // Taxes and additional info are removed before the challan and committed
                        // with it in a single SaveChanges.
                        var taxes = vm.DC_taxes_tran_tbl.Where(r => r.DC_master_id == item.Id);
                        if (taxes != null)
                        {
                            vm.DC_taxes_tran_tbl.RemoveRange(taxes);
                        }

                        var info = vm.DC_Additional_info_tbl.Where(r => r.DC_master_id == item.Id);
                        if (info != null)
                        {
                            vm.DC_Additional_info_tbl.RemoveRange(info);
                        }

                        // The parent row is looked up by the same Id in the table itself, because
                        // the grid shows view rows, not table rows.
                        var main = vm.DC_tran_main_tbl.FirstOrDefault(r => r.id == item.Id);
                        vm.DC_tran_main_tbl.Remove(main);
                        vm.SaveChanges();

                        // The grid is refreshed once the challan and all its child rows are gone.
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
            // Both dates are parsed with the current culture, matching how the constructor wrote
            // them; if either fails, the grid and totals are left as they were.
            if (!DateTime.TryParse(txt_from.Text, out from) || !DateTime.TryParse(txt_to.Text, out to))
                return;
            // This search keeps the status and remaining_qty filter applied in the constructor.
            var item = vm.vw_DC_tran_main.Where(r => (r.status == 1 || r.remaining_qty == 1) && r.TrDate >= from && r.TrDate <= to);
            long account_id = 0;
            // Non-numeric text such as "abc" fails conversion and leaves account_id at 0.
            try
            {
                account_id = Convert.ToInt64(txtSearch.Text);
            }
            catch (Exception ex)
            { }
            if (txtSearch.Text != "")
            {
                // Text "12" matches a RefNo containing "12", an Account_Id of 12, or a name
                // containing "12" ignoring case.
                item = item.Where(r => r.RefNo.Contains(txtSearch.Text) || r.Account_Id == account_id || r.Name.ToLower().Contains(txtSearch.Text.ToLower()));
            }
            if (item != null)
            {

                grdItem.ItemsSource = item.ToList();
                sum(item);
            }
            else
            { grdItem.ItemsSource = null; }
        }

        private void grdItem_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            // Date columns show day/month/year whatever the culture, unlike the range boxes, which
            // use the culture's short date.
            if (e.PropertyName == "TrDate" || e.PropertyName == "DueDate")
            {
                (e.Column as DataGridTextColumn).Binding.StringFormat = "dd/MM/yyyy";
            }
        }

        private void txtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Every keystroke reruns the search, so the list follows the text as it is typed.
            btnSearch_Click(null, null);
        }

        private void txt_from_CalendarClosed(object sender, RoutedEventArgs e)
        {
            // Closing either calendar reruns the search with the newly picked date.
            btnSearch_Click(null, null);
        }

        private void txt_to_CalendarClosed(object sender, RoutedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        private void grdItem_KeyUp(object sender, KeyEventArgs e)
        {
            // Space toggles the selected row's checkbox: a ticked box is cleared, and an unticked
            // or indeterminate (null) one is ticked.
            if(e.Key == Key.Space)
            {
                if (grdItem.SelectedItem == null) return;

                // Column 0 of the selected row holds its checkbox.
                var chk = grdItem.GetCell(grdItem.SelectedIndex, 0).Content as CheckBox;

                if(chk.IsChecked == true)
                {
                    chk.IsChecked = false;
                } else
                {
                    chk.IsChecked = true;
                }              
            }
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox chk = (CheckBox)sender;
            // The id comes from the row owning the checkbox.
            var ctx = chk.DataContext;


            if (ctx == null) return;

            string id;

            id = (ctx as vw_DC_tran_main).Id.ToString();

            // The same handler serves ticking and clearing; List.Remove drops only the first
            // matching Id and does nothing if the Id is absent.
            if(chk.IsChecked == true)
            {
                DC_ids.Add(Convert.ToInt64(id));
            } else
            {
                DC_ids.Remove(Convert.ToInt64(id));
            }
        }

        private void btnPull_Click(object sender, RoutedEventArgs e)
        {
            // The list is handed to PropGetSet before Close, so code reading it after the window
            // shuts sees the ticked Ids.
            PropGetSet.DC_ids = DC_ids;
            this.Close();
        }
    }
}
