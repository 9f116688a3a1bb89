/*
 * A popup window lists purchase order headers from the vw_PO_tran_main view between two dates and
 * lets the user narrow them by text. The chosen order's id is returned through
 * PropGetSet.PO_tran_main_id. Every load follows one query shape: a date filter, then an optional
 * text filter in btnSearch_Click, then the grid source and the four totals in sum, all from that
 * same query. Text changes and closed calendars rerun the search. A delete removes the order's
 * child rows and header in one SaveChanges, then reloads. Enter or a click on an openable row
 * closes the window with that row's Id, and Esc closes it with 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using GalnoTix.model;
using System.Data;
using System.Windows.Input;
using GalnoTix.model_cs;
using Syncfusion.UI.Xaml.Grid.Converter;
namespace GalnoTix.Popup
{
    public partial class PopupPO_master_view_grid : Window
    {
        /// <summary>
        /// One context serves the window's whole lifetime, so the first load, every search and the
        /// delete share its change tracking; it is built from PropGetSet.Server.
        /// </summary>
        KDEDBContext vm = new KDEDBContext(PropGetSet.Server);
        public PopupPO_master_view_grid()
        {
            InitializeComponent();
            // The default range is the year from 1 April of CurrentYear to 31 March of the next
            // year, written in the current culture's short date format.
            txt_from.Text = new DateTime(PropGetSet.CurrentYear, 4, 1).ToShortDateString();
            txt_to.Text = new DateTime(PropGetSet.CurrentYear + 1, 3, 31).ToShortDateString();
            // The first load applies the date range filter, as a search does.
            DateTime dtfrom = Convert.ToDateTime(txt_from.Text);
            DateTime dtto = Convert.ToDateTime(txt_to.Text);
            var items = vm.vw_PO_tran_main.Where(r => r.TrDate >= dtfrom && r.TrDate <= dtto);
            // ToList runs the query for the grid, but items is still a query, so sum below issues
            // its own count and sums against the database.
            grdItem.ItemsSource = items.ToList();

            grdItem.SelectionController = new GridSelectionControllerExt(grdItem);
            grdItem.PreviewKeyDown += GrdItem_PreviewKeyDown;
            sum(items);
            // Esc is caught in the window's preview phase, so it is seen whichever control has
            // focus.
            this.PreviewKeyDown += HandleEsc;
        }
        /// <summary>
        /// The confirmation defaults to No. On Yes the shared id is reset to 0 before closing, so
        /// no order counts as chosen.
        /// </summary>
        void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                if (MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                {
                    PropGetSet.PO_tran_main_id = 0;
                    this.Close();
                }
            }
        }
        /// <summary>
        /// Each label comes from its own query over the same filtered set, so the count and totals
        /// describe the rows the grid was given rather than the whole view.
        /// </summary>
        private void sum(IQueryable<vw_PO_tran_main> items)
        {
            lblTotalRecords.Content = items.Count();
            lblTotalAmount.Content = items.Sum(r => r.TotalAmount);
            lblTotalNet.Content = items.Sum(r => r.NetAmount);
            lblTotalGross.Content = items.Sum(r => r.GrossAmount);
        }
        private void GrdItem_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var grid = sender as Syncfusion.UI.Xaml.Grid.SfDataGrid;
            // Nothing happens without a selected row; a SelectedIndex of -1 means nothing is
            // selected.
            if (grid == null || grid.SelectedIndex == -1)
            {
                return;
            }
            object item = grdItem.SelectedItem;
            if (item == null)
            {
                return;
            }
            if (e.Key == Key.Delete)
            {

                if (MessageBox.Show(string.Format("About to delete the current record." + "\n\nProceed?"), "Delete", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                {

                    vw_PO_tran_main obj = item as vw_PO_tran_main;
                    // A status of 0 blocks deletion. The box offers only OK, so once it is
                    // dismissed focus moves to the search box and the method returns without
                    // removing anything.
                    if (obj.status == 0)
                    {
                        if (MessageBox.Show("Can not delete this record because this record is in Inprocess/Completed ", "Message", MessageBoxButton.OK) == MessageBoxResult.OK)
                        {
                            txtSearch.Focus();
                            return;
                        }
                    }

                    // The order lines, tax and additional-info rows are queued for removal before
                    // their header, and all go in the same SaveChanges.
                    var tran = vm.PO_tran_tbl.Where(r => r.PO_master_id == obj.Id);
                    if (tran != null)
                    {
                        vm.PO_tran_tbl.RemoveRange(tran);
                    }
                    var taxes = vm.PO_taxes_tran_tbl.Where(r => r.PO_master_id == obj.Id);
                    if (taxes != null)
                    {
                        vm.PO_taxes_tran_tbl.RemoveRange(taxes);
                    }
                    var info = vm.PO_Additional_info_tbl.Where(r => r.PO_master_id == obj.Id);
                    if (info != null)
                    {
                        vm.PO_Additional_info_tbl.RemoveRange(info);
                    }
                    // The header row is found by matching its id to the view row's Id.
                    var main = vm.PO_tran_main_tbl.FirstOrDefault(r => r.id == obj.Id);
                    vm.PO_tran_main_tbl.Remove(main);
                    vm.SaveChanges();
                    // The list and totals are refreshed from the database after the removal.
                    btnSearch_Click(null, null);

                }
            }



        }

        private void grdItem_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            object item = grdItem.SelectedItem;
            if (item == null)
            {
                return;
            }
            vw_PO_tran_main obj = item as vw_PO_tran_main;
            string id;
            // Opening follows the same rule as deleting: a row with status 0 cannot be chosen.
            if (obj.status == 0)
            {
                if (MessageBox.Show("Can not open this record because this record is in Inprocess/Completed ", "Message", MessageBoxButton.OK) == MessageBoxResult.OK)
                {
                    txtSearch.Focus();
                    return;
                }
            }
            id = obj.Id.ToString();
            // ClickCount is at least 1 on every press, so a single click on an openable row stores
            // its id and closes the window.
            if (e.ClickCount > 0)
            {
                if (id == "")
                {
                    return;
                }
                PropGetSet.PO_tran_main_id = Convert.ToInt64(id);
                this.Close();
            }
        }

        /// <summary>
        /// Also called with null arguments by the text, calendar and delete handlers, so the sender
        /// and event args are not used.
        /// </summary>
        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            // The text is parsed with the current culture, in which the defaults are also written.
            DateTime dtfrom, dtto;
            // If either box does not parse, the method returns and the grid and totals keep their
            // previous contents.
            if (!DateTime.TryParse(txt_from.Text, out dtfrom) || !DateTime.TryParse(txt_to.Text, out dtto))
            {
                return;
            }
            var items = vm.vw_PO_tran_main.Where(r => r.TrDate >= dtfrom && r.TrDate <= dtto);

            long account_id = 0;
            // Text that is not a whole number leaves account_id at 0, and the Account_Id
            // comparison below still runs with that value.
            try
            {
                account_id = Convert.ToInt64(txtSearch.Text);
            }
            catch (Exception)
            {
            }
            if (txtSearch.Text != "")
            {
                // For example, "12" keeps rows whose RefNo contains "12", whose Account_Id is 12,
                // or whose Name contains "12" in any letter case.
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

        /// <summary>
        /// This is the standard WPF DataGrid form of the handler. It hides Id, status and
        /// remaining_qty, and shows the two date columns as day/month/year.
        /// </summary>
        private void grdItem_AutoGeneratingColumn(object sender, System.Windows.Controls.DataGridAutoGeneratingColumnEventArgs e)
        {
            if (e.PropertyName == "Id")
            {
                e.Cancel = true;

            }
            if (e.PropertyName == "status" || e.PropertyName == "remaining_qty")
            {
                e.Cancel = true;
            }
            if (e.PropertyName == "TrDate" || e.PropertyName == "DueDate")
            {
                (e.Column as System.Windows.Controls.DataGridTextColumn).Binding.StringFormat = "dd/MM/yyyy";
            }
        }

        /// <summary>
        /// Every keystroke reruns the full date and text query and the four total queries.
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

            // Enter on the grid opens the selected row under the same status rule. Here the
            // refusal is a plain message and focus is not moved.
            if (e.Key == Key.Return)
            {
                object item = grdItem.SelectedItem;
                if (item == null)
                {
                    return;
                }
                vw_PO_tran_main obj = item as vw_PO_tran_main;
                string id;
                if (obj.status == 0)
                {
                    MessageBox.Show("Can not open this record because this record is in Inprocess/Completed ");
                    return;
                }
                id = obj.Id.ToString();

                if (id == "")
                {
                    return;
                }
                PropGetSet.PO_tran_main_id = Convert.ToInt64(id);
                this.Close();


            }
        }

        /// <summary>
        /// Return is explicitly left unhandled at window level, so it keeps routing to the focused
        /// control.
        /// </summary>
        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                e.Handled = false;
            }
        }

        /// <summary>
        /// As on key down, Return is left unhandled so the key-up event still reaches the focused
        /// control.
        /// </summary>
        private void Window_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                e.Handled = false;
            }
        }

        /// <summary>
        /// This is the Syncfusion grid form of the handler. It also hides Account_Id and sets no
        /// date format.
        /// </summary>
        private void grdItem_AutoGeneratingColumn(object sender, Syncfusion.UI.Xaml.Grid.AutoGeneratingColumnArgs e)
        {
            if (e.Column.MappingName == "Id" || e.Column.MappingName == "Account_Id")
            {
                e.Cancel = true;
            }
            if (e.Column.MappingName == "status" || e.Column.MappingName == "remaining_qty")
            {
                e.Cancel = true;
            }
        }

        private void print_Click(object sender, RoutedEventArgs e)
        {
            // The report carries the date boxes' text as shown and prints in landscape.
            PropGetSet.PrintSetting(grdItem, "Purchase Order Report", txt_from.Text, txt_to.Text, true, true,50,0,Syncfusion.UI.Xaml.Grid.PrintOrientation.Landscape);
        }

        private void ExcelExport_Click(object sender, RoutedEventArgs e)
        {
            Syncfusion.UI.Xaml.Grid.Converter.ExcelExportingOptions excelOptions = new Syncfusion.UI.Xaml.Grid.Converter.ExcelExportingOptions();
            // Exports grdItem.View, the rows currently loaded after filtering, with default export
            // options.
            var excelGrid = grdItem.ExportToExcel(grdItem.View, excelOptions);
            clsExportToExcel.ExportExcel(excelGrid);
        }
    }
}
