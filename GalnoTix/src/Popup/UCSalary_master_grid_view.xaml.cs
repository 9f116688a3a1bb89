/*
 * Shows the salary slips of a date range in a read-only grid, with a record count and a net salary
 * total, and hands the chosen slip's id back through PropGetSet.salary_main_id before closing. The
 * constructor fills the range with the current financial year and loads it. Later the search text,
 * the closing of either calendar and every delete all rerun btnSearch_Click against the same
 * database context. Delete removes the slip with its rows and ledger lines. Escape closes the
 * window with the id reset to 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using GalnoTix.model;
using System.Windows.Automation.Peers;

namespace GalnoTix.Popup
{
    /// <summary>
    /// Interaction logic for UCSalary_master_grid_view.xaml
    /// </summary>
    public partial class UCSalary_master_grid_view : Window
    {
        /// <summary>
        /// One context serves the first load, every search and every delete, so the removals and
        /// the refreshed query go through the same connection to PropGetSet.Server.
        /// </summary>
        KDEDBContext vm = new KDEDBContext(PropGetSet.Server);

        public UCSalary_master_grid_view()
        {
            InitializeComponent();

            // The financial year runs from 1 April to 31 March, so a CurrentYear of N gives
            // 01/04/N to 31/03/N+1, written in the current culture's short date format.
            string fdate = new DateTime(PropGetSet.CurrentYear, 4, 1).ToShortDateString();
            txt_from.Text = fdate;
            string tdate = new DateTime(PropGetSet.CurrentYear + 1, 3, 31).ToShortDateString();
            txt_to.Text = tdate;
           

            // The first load takes the slips of the months in the date range, as the search does.
            DateTime fromDate = Convert.ToDateTime(txt_from.Text);
            DateTime toDate = Convert.ToDateTime(txt_to.Text);
            // A month key orders months as numbers and ignores the day, so whole months are
            // included: 01/04/2024 gives 202404, 31/03/2025 gives 202503, and slips from April
            // 2024 to March 2025 match.
            int fromKey = fromDate.Year * 100 + fromDate.Month;
            int toKey = toDate.Year * 100 + toDate.Month;
            var items = vm.vw_salaryslips_main.
                        Where(r => r.year * 100 + r.month >= fromKey && r.year * 100 + r.month <= toKey);
            grdItem.ItemsSource = items.ToList();
            // Rows can't be added, edited or deleted through the grid itself; deletion happens
            // only in the Delete-key handler below.
            grdItem.CanUserAddRows = false;
            grdItem.CanUserDeleteRows = false;
            grdItem.IsReadOnly = true;
            grdItem.PreviewKeyDown += new KeyEventHandler(GrdItem_PreviewKeyDown);
            // The totals are computed from the query, not from the loaded list, so they match the
            // same filter.
            sum(items);

            // Hooked on the window's preview event so Escape is seen even when a child control has
            // focus.
            this.PreviewKeyDown += new KeyEventHandler(HandleEsc);
        }
        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape && MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
            {
                // A 0 tells the caller that no slip was chosen.
                PropGetSet.salary_main_id = 0;
                this.Close();
            }
        }

        private void sum(IQueryable<vw_salaryslips_main> items)
        {
            // Count and Sum each run as their own query on the database.
            lblTotalRecords.Content = items.Count();
            lblTotalAmount.Content = items.Sum(r => r.NetSalary);

        }
        private void GrdItem_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            DataGrid grd = sender as DataGrid;
            if (grd != null && grd.SelectedIndex != -1)
            {
                // The container can be null when the row isn't generated; that case is treated as
                // not editing, so Delete still works.
                DataGridRow row = (DataGridRow)grd.ItemContainerGenerator.ContainerFromIndex(grd.SelectedIndex);

                if (e.Key == Key.Delete && (row == null || !row.IsEditing))
                {
                    if (MessageBox.Show("About to delete the current record.\n\nProceed?", "Delete", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                    {
                        var item = grd.SelectedItem as vw_salaryslips_main;

                        // The master row, its transaction rows and its salary-slip ledger lines
                        // are only marked for removal here; one SaveChanges below commits them
                        // together.
                        IQueryable<salaryslip_master_tbl> itemItms =
                           vm.salaryslip_master_tbl.Where(r => r.id == item.id);
                        if (itemItms != null && itemItms.Count() > 0) { vm.salaryslip_master_tbl.RemoveRange(itemItms); }

                        IQueryable<salaryslip_tran_tbl> itemTrans =
                           vm.salaryslip_tran_tbl.Where(r => r.salaryslip_master_id == item.id);
                        if (itemTrans != null && itemTrans.Count() > 0) { vm.salaryslip_tran_tbl.RemoveRange(itemTrans); }


                        IQueryable<ledger_tran_tbl> ledgerRef = vm.ledger_tran_tbl.Where(r => r.tran_main_id == item.id && r.entity_type_id == (int)enums.ledger_entity_type_list.TRAN_ENTITY_SALARY_SLIP);
                        if (ledgerRef != null && ledgerRef.Count() > 0)
                        {
                            // Only this slip's lines go: the ledger master is shared by every salary slip.
                            vm.ledger_tran_tbl.RemoveRange(ledgerRef);
                        }
                        // If saving fails, the grid isn't refreshed.
                        vm.SaveChanges();

                        //Refreshing the grid
                        btnSearch_Click(null, null);
                    }
                }
            }
        }

        private void grdItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            object item = grdItem.SelectedItem;
            if (item == null) { return; }
            var id = (item as vw_salaryslips_main).id.ToString();

            // Any click count passes, so a single click already picks the slip and closes.
            if (e.ClickCount > 0)
            {
                if (id == "") { return; }
                PropGetSet.salary_main_id = Convert.ToInt64(id);
                this.Close();
            }
        }

        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            // The text is parsed with the current culture, the one the defaults are written in.
            DateTime fromDate, toDate;
            // Unparsable date text leaves the grid and the totals as they are.
            if (!DateTime.TryParse(txt_from.Text, out fromDate) || !DateTime.TryParse(txt_to.Text, out toDate))
            {
                return;
            }

            int fromKey = fromDate.Year * 100 + fromDate.Month;
            int toKey = toDate.Year * 100 + toDate.Month;
            var items = vm.vw_salaryslips_main.
                        Where(r => r.year * 100 + r.month >= fromKey && r.year * 100 + r.month <= toKey);

            // The name must match exactly; partial text finds nothing.
            if (txtSearch.Text != "") { items = items.Where(r => r.EmployeeName == txtSearch.Text); }

            // Both the grid and the totals are rebuilt from the same filtered query.
            if (items != null)
            {
                grdItem.ItemsSource = items.ToList();
                sum(items);
            }
            else { grdItem.ItemsSource = null; }
        }


        private void grdItem_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            // Status and timestamp columns are kept out of the generated grid.
            if (e.PropertyName == "status" || e.PropertyName == "insert_date" || e.PropertyName == "modified_date")
            { e.Cancel = true; }
            if (e.PropertyName == "TrDate" || e.PropertyName == "DueDate")
            {
                var tm = (e.Column as DataGridTextColumn);
                // These dates show as day/month/year whatever the current culture.
                tm.Binding.StringFormat = "dd/MM/yyyy";
            }

        }

        private void txtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Each keystroke queries the database again.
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
            // Enter picks the selected slip just as a click does.
            if (e.Key == Key.Return)
            {
                object item = grdItem.SelectedItem;
                if (item == null) { return; }
                var id = (item as vw_salaryslips_main).id.ToString();
                if (id == "") { return; }
                PropGetSet.salary_main_id = Convert.ToInt64(id);
                this.Close();
            }
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Enter is left unhandled so it keeps routing down to the grid's KeyUp handler.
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
