/*
 * Lists rows of the vw_SQC_tran_main view within a date range, filters them by a search text,
 * shows the row count and amount totals, and lets the user pick a row to open or delete it.
 * Picking writes the row's Id to PropGetSet.SQC_tran_main_id and closes the window, while Escape
 * closes it with that value set to 0. Any change to the search text, either date, or a completed
 * delete reruns btnSearch_Click, which rebuilds the query and refreshes both the grid and the
 * totals through sum. A single context field serves every read and the delete.
 */
namespace GalnoTix.Popup
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using GalnoTix;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Input;
    using System.Data.Entity;
    using GalnoTix.model_cs;
    using Syncfusion.UI.Xaml.Grid;
    using Syncfusion.UI.Xaml.Grid.Converter;
    using Syncfusion.ReportDesigner.XlsIO.Native;
    using System.Runtime.CompilerServices;
    using Syncfusion.XlsIO;
    using Syncfusion.XlsIO.Implementation;
    using System.Windows.Markup;

    /// <summary>
    /// Interaction logic for PopupSQC_master_view_grid.xaml
    /// </summary>
    public partial class PopupSQC_master_view_grid : Window
    {
        /// <summary>
        /// Created once with PropGetSet.Server and kept for the window's lifetime, so the entities
        /// removed in the delete handler are tracked by the same context that later calls
        /// SaveChanges.
        /// </summary>
        KDEDBContext vm = new KDEDBContext(PropGetSet.Server);

        public PopupSQC_master_view_grid()
        {
            InitializeComponent();
            // The range covers the financial year from 1 April to 31 March. The strings are written
            // in the current culture's short date format and are parsed back in btnSearch_Click.
            var yearSt = new DateTime(PropGetSet.CurrentYear, 4, 1).ToShortDateString();
            txt_from.Text = yearSt;
            var yearEnd = new DateTime(PropGetSet.CurrentYear + 1, 3, 31).ToShortDateString();
            txt_to.Text = yearEnd;
            // The text written just above is parsed back in the same culture, so these values
            // equal 1 April of the current year and 31 March of the next.
            var tran_from = Convert.ToDateTime(txt_from.Text);
            var tran_to = Convert.ToDateTime(txt_to.Text);
            // The query is deferred. ToList runs it once for the grid, and sum runs its own
            // aggregate queries on the same unexecuted query.
            var items = vm.vw_SQC_tran_main.Where(r => r.TrDate >= tran_from && r.TrDate <= tran_to);
            grdItem.ItemsSource = items.ToList();
            grdItem.SelectionController = new GridSelectionControllerExt(grdItem);
            grdItem.PreviewKeyDown += GrdItem_PreviewKeyDown;
            // Passing the IQueryable rather than the list means the count and each total are
            // computed by the database.
            sum(items);

            PreviewKeyDown += new KeyEventHandler(HandleEsc);
        }

        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                if (MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                {
                    PropGetSet.SQC_tran_main_id = 0;
                    this.Close();
                }
            }
        }

        /// <summary>
        /// Sets the four labels from one count and three sums over the given query. Each of them is
        /// a separate database round trip over the same filter, so the totals always match the
        /// filter the grid was loaded with.
        /// </summary>
        private void sum(IQueryable<vw_SQC_tran_main> items)
        {
            lblTotalRecords.Content = items.Count();
            lblTotalAmount.Content = items.Sum(r => r.TotalAmount);
            lblTotalNet.Content = items.Sum(r => r.NetAmount);
            lblTotalGross.Content = items.Sum(r => r.GrossAmount);
        }

        /// <summary>
        /// Deletes the selected record on the Delete key, but only after the user confirms and only
        /// if its status is not 0. A status-0 row is refused with a message, and focus returns to
        /// the search box.
        /// </summary>
        private void GrdItem_PreviewKeyDown(object sender, KeyEventArgs e)
        {

            if (sender is SfDataGrid dg)
            {
                if (dg.SelectedIndex != -1)
                {
                    var selected = grdItem.SelectedItem; ;
                    if (selected == null) return;

                    if (e.Key == Key.Delete)
                    {
                        if (MessageBox.Show("About to delete the current record.\n\nProceed?", "Delete", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                        {

                            var item = selected as vw_SQC_tran_main;
                            if (item.status == 0)
                            {
                                if (MessageBox.Show("Can not delete this record because this record is in Inprocess/Completed ", "Message", MessageBoxButton.OK) == MessageBoxResult.OK)
                                {
                                    txtSearch.Focus();

                                    return;
                                }
                            }



                            // Child rows are linked to the view row through SQC_master_id equal to
                            // its Id.
                            var tran_tab = vm.SQC_tran_tbl.Where(r => r.SQC_master_id == item.Id);
                            if (tran_tab != null) vm.SQC_tran_tbl.RemoveRange(tran_tab);
                            // The main table row is matched on id, the same key value used for the
                            // child tables.
                            var st1 = vm.SQC_tran_main_tbl.FirstOrDefault(r => r.id == item.Id);
                            vm.SQC_tran_main_tbl.Remove(st1);

                            var tran_tab_taxes = vm.SQC_taxes_tran_tbl.Where(r => r.SQC_master_id == item.Id);
                            if (tran_tab_taxes != null) vm.SQC_taxes_tran_tbl.RemoveRange(tran_tab_taxes);

                            var tran_tab_Addl = vm.SQC_Additional_info_tbl.Where(r => r.SQC_master_id == item.Id);
                            if (tran_tab_Addl != null) vm.SQC_Additional_info_tbl.RemoveRange(tran_tab_Addl);

                            // Child rows in SQC_tran_tbl, the tax and additional-info rows and the
                            // main row are removed together in this single SaveChanges.
                            vm.SaveChanges();
                            // The arguments are not read by btnSearch_Click, so nulls are enough
                            // here. This reloads the grid and totals with the current filters
                            // after the delete.
                            btnSearch_Click(null, null);

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Opens the clicked record by storing its Id and closing the window. A status-0 record is
        /// refused instead, and the stored Id is reset to 0.
        /// </summary>
        private void grdItem_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var selected = grdItem.SelectedItem; ;
            if (selected == null) return;
            var item = selected as vw_SQC_tran_main;

            if (item.status == 0)
            {
                if (MessageBox.Show("Can not open this record because this record is in Inprocess/Completed ", "Message", MessageBoxButton.OK) == MessageBoxResult.OK)
                {
                    txtSearch.Focus();
                    PropGetSet.SQC_tran_main_id = 0;

                    return;
                }
            }

            var val = item.Id.ToString();
            // ClickCount is at least 1 for any click, so a single click is enough to select the
            // row and close.
            if (e.ClickCount > 0)
            {
                if (val == "") return;
                PropGetSet.SQC_tran_main_id = Convert.ToInt64(val);
                this.Close();
            }

        }

        /// <summary>
        /// Rebuilds the list from the two date boxes and the search text, then refreshes the grid
        /// and the totals.
        /// </summary>
        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            // DateTime.TryParse uses the current culture, in which the default text is also
            // written; text that is no date leaves the grid as it is.
            DateTime tran_from, tran_to;
            if (!DateTime.TryParse(txt_from.Text, out tran_from) || !DateTime.TryParse(txt_to.Text, out tran_to))
                return;
            var items = vm.vw_SQC_tran_main.Where(r => r.TrDate >= tran_from && r.TrDate <= tran_to);

            // Text that is not a whole number makes Convert throw. The empty catch then leaves
            // account_id at 0.
            long account_id = 0;
            try
            {             
                account_id = Convert.ToInt64(txtSearch.Text.ToString());
            }
            catch (Exception)
            {

            }

           
            // With text "12", a row matches if RefNo contains "12", if Account_Id is 12, or if
            // Name contains "12" ignoring case. With non-numeric text, the middle test compares
            // against 0.
            if (txtSearch.Text != "")
            {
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
        /// Handler for the standard WPF grid event: it hides Id, status and remaining_qty, and
        /// shows TrDate and DueDate as day/month/year.
        /// </summary>
        private void grdItem_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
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
        /// Each keystroke reruns the full search.
        /// </summary>
        private void txtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        /// <summary>
        /// Closing the calendar applies the new start date.
        /// </summary>
        private void txt_from_CalendarClosed(object sender, RoutedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        /// <summary>
        /// Closing the calendar applies the new end date.
        /// </summary>
        private void txt_to_CalendarClosed(object sender, RoutedEventArgs e)
        {
            btnSearch_Click(null, null);
        }


        /// <summary>
        /// The Enter key picks the selected record like a mouse click does. Unlike the click
        /// handler, refusing a status-0 record here leaves SQC_tran_main_id unchanged.
        /// </summary>
        private void grdItem_KeyUp(object sender, KeyEventArgs e)
        {

            if (e.Key == Key.Return)
            {
                var selected = grdItem.SelectedItem; ;
                if (selected == null) return;
                var item = selected as vw_SQC_tran_main;

                if (item.status == 0)
                {
                    MessageBox.Show("Can not open this record because this record is in Inprocess/Completed ");
                    return;

                }


                var val = item.Id.ToString();
                if (val == "") return;
                PropGetSet.SQC_tran_main_id = Convert.ToInt64(val);
                this.Close();
            }

        }

        /// <summary>
        /// Return is marked as not handled at window level during preview.
        /// </summary>
        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                e.Handled = false;
            }


        }

        /// <summary>
        /// Return is marked as not handled on preview key up as well, before the grid's KeyUp runs.
        /// </summary>
        private void Window_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                e.Handled = false;
            }
        }

        /// <summary>
        /// Handler for the Syncfusion grid event: it hides Id, Account_Id, status and remaining_qty
        /// from the generated columns.
        /// </summary>
        private void grdItem_AutoGeneratingColumn(object sender, AutoGeneratingColumnArgs e)
        {
            if (e.Column.MappingName == "Id" || e.Column.MappingName == "Account_Id")
            {
                e.Cancel = true;
            }
            if (e.Column.MappingName == "status" || e.Column.MappingName == "remaining_qty")
            {
                e.Cancel = true;
            }
            if (e.Column.MappingName == "status" || e.Column.MappingName == "remaining_qty")
            {
                e.Cancel = true;
            }

        }

        /// <summary>
        /// Prints the grid with the title "Sales Return Report" and the date range as shown in the
        /// two date boxes.
        /// </summary>
        private void print_Click(object sender, RoutedEventArgs e)
        {
            PropGetSet.PrintSetting(grdItem, "Sales Return Report", txt_from.Text, txt_to.Text);


        }

        /// <summary>
        /// Exports the grid's View, which holds the currently loaded and filtered rows, and passes
        /// the resulting engine to clsExportToExcel.ExportExcel.
        /// </summary>
        private void ExcelExport_Click(object sender, RoutedEventArgs e)
        {
            ExcelExportingOptions excelExportingOptions = new ExcelExportingOptions();
            ExcelEngine excelEngine = grdItem.ExportToExcel(grdItem.View, excelExportingOptions);
            clsExportToExcel.ExportExcel(excelEngine);
        }
    }
}
