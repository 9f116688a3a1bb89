/*
 * A WPF report screen that shows rows of the stock report view for the current entity in a grid,
 * with a record count and a quantity total. The constructor loads the column settings once, fills
 * the grid and wires key handlers. The search button, the search box and both date pickers all
 * call btnSearch_Click, which queries again by entity, date range and name and then refreshes the
 * totals through sum. Both column-generation handlers use the shared field settings to choose
 * which columns show and what their headers say. The status column becomes a button column; its
 * click deletes the matching stock_tran_tbl row and runs the search again.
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
using GalnoTix.model_cs;
using Syncfusion.UI.Xaml.Grid;
using Syncfusion.UI.Xaml.Grid.Converter;
using Syncfusion.UI.Xaml.Grid.Helpers;

namespace GalnoTix.UserSide.UserControlReport
{
    /// <summary>
    /// Interaction logic for ucdisposedreport.xaml
    /// </summary>
    public partial class UCDisposedReport : UserControl
    {
        /// <summary>
        /// One context is used for the whole life of the control, so every query, the delete in
        /// btn_Disposed_Click and its SaveChanges all go through it.
        /// </summary>
        KDEDBContext vm;
        /// <summary>
        /// The column-generation handlers match each column name against field_name here; a column
        /// shows only when a matching row has is_visible equal to 1.
        /// </summary>
        List<expiry_report_field_setting_tbl> fieldSetting;
        public UCDisposedReport()
        {
            vm = new KDEDBContext(PropGetSet.Server);
            fieldSetting = new List<expiry_report_field_setting_tbl>();
            InitializeComponent();
            // The financial year runs from 1 April of CurrentYear to 31 March of the next year.
            // For example, CurrentYear 2023 gives 1 April 2023 to 31 March 2024. The text is
            // written in the current culture's short date format.
            txt_from.Text = new DateTime(PropGetSet.CurrentYear, 4, 1).ToShortDateString();
            txt_to.Text = new DateTime(PropGetSet.CurrentYear + 1, 3, 31).ToShortDateString();

            // Column generation reads this list, so it is filled before the grid's ItemsSource is
            // set.
            fieldSetting = vm.expiry_report_field_setting_tbl.ToList();

            // The first load is filtered by entity only; the date boxes start to limit rows at the
            // first search.
            var query = ((from c in vm.vw_stock_report
                  where c.entity == PropGetSet.p_main_database_id
                  select c));
            grdItem.ItemsSource = query.ToList();
            grdItem.SelectionController = new GridSelectionControllerExt(grdItem);
            grdItem.PreviewKeyDown+= GrdItem_PreviewKeyDown;
            // The IQueryable is passed rather than the list, so the count and the total are worked
            // out by separate queries.
            sum(query);

            this.PreviewKeyDown += new KeyEventHandler(HandleEsc);
        }

        /// <summary>
        /// Yes only resets petty_cash_main_id to 0 and leaves this control in place;
        /// Grid_PreviewKeyUp asks its own question on Escape and that is what goes back to the home
        /// page.
        /// </summary>
        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                MessageBoxResult result = MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question,MessageBoxResult.No);
                if (result == MessageBoxResult.Yes)
                {
                    PropGetSet.petty_cash_main_id = 0;
                }
            }
        }

      
        /// <summary>
        /// Shows the row count and the sum of qty for whatever query the caller passes, so the
        /// totals always match the latest filter.
        /// </summary>
        private void sum(IQueryable<vw_stock_report> items)
        {
            lblTotalRecords.Content = items.Count();
            lblTotalAmount.Content = items.Sum(r => r.qty);
        }

        
        private void GrdItem_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            
        }

        /// <summary>
        /// Stores the Id of the selected row in petty_cash_main_id only if that row is a
        /// vw_petty_cash_tran_main with a non-null Id; otherwise the stored value stays as it was.
        /// </summary>
        private void grdItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var obj = grdItem.SelectedItem;
            if (obj == null)
            { return; }
            var pettyCash = obj as vw_petty_cash_tran_main;
            if (pettyCash == null)
            { return; }
            var id = pettyCash.Id;

            if (e.ClickCount > 0)
            {
                if (id == null)
                { return; }
                PropGetSet.petty_cash_main_id = Convert.ToInt64(id);
            }

        }
        /// <summary>
        /// The other handlers pass null for both arguments, and the method never reads them. Each
        /// call builds the query from scratch, so earlier filters never pile up.
        /// </summary>
        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            // The picker text is read in the current culture; text that is no date leaves the grid
            // as it is.
            DateTime from, to;
            if (!DateTime.TryParse(txt_from.Text, out from) || !DateTime.TryParse(txt_to.Text, out to))
                return;
            // Both ends are inclusive. The parsed text is midnight, so an EntryDate carrying a
            // time later on the "to" day is left out.
            var query = (from r in vm.vw_stock_report
                              where
                              r.entity == PropGetSet.p_main_database_id 
                              && r.EntryDate >= @from && r.EntryDate <= to
                             select r
                    );

            try {
                Convert.ToInt64(txtSearch.Text);
            }
            catch (Exception)
            {
               
            }
           
            // Matching ignores case and looks for the text anywhere in Name. For example, "pen"
            // matches "Open Pen". An empty box skips this filter and lists every row in the date
            // range.
            if(txtSearch.Text!="")
            {
                query = query.Where(r => r.Name.ToLower()
                .Contains(txtSearch.Text.ToLower()));
            }
            if (query != null)
            {
                grdItem.ItemsSource = query.ToList();
                sum(query);
               
            }
            else
            {
                grdItem.ItemsSource = null;
            }
        }

        /// <summary>
        /// The four audit columns are cancelled first. Status then gets a button template column,
        /// and its Cancel is set back to false, so it shows whatever the settings say. Any other
        /// column stays only if the settings mark it visible. If two setting rows share a
        /// field_name, the last visible one sets the header.
        /// </summary>
        private void grdItem_AutoGeneratingColumn(object sender, AutoGeneratingColumnArgs e)
        {
            if (e.Column.MappingName == "status" || e.Column.MappingName == "insert_date" || e.Column.MappingName == "modified_date" || e.Column.MappingName == "modified_by")
            {
                e.Cancel = true;
            }
            bool isfieldvisible = false;
            foreach (expiry_report_field_setting_tbl obj in fieldSetting)
            {
                if (e.Column.MappingName == obj.field_name)
                {
                    if (obj.is_visible == 1)
                    {
                        isfieldvisible = true;
                        e.Column.HeaderText = obj.name;
                    }
                   
                }
            }

            if (e.Column.MappingName == "status")
            {
                GridTemplateColumn gridTemplateColumn = new GridTemplateColumn();
                gridTemplateColumn.HeaderText = "Retained";
                gridTemplateColumn.CellTemplate = this.Resources["btnDisposed"] as DataTemplate;
                e.Column = gridTemplateColumn;
                e.Cancel = false;
            }
            else
            {
                if (!isfieldvisible)
                {
                    e.Cancel = true;
                }
            }

        }

        /// <summary>
        /// This standard DataGrid version uses the same rules as the handler above. It also shows
        /// TrDate, DueDate and any field whose controller_type is "date" as dd/MM/yyyy, whatever
        /// the culture.
        /// </summary>
        private void grdItem_AutoGeneratingColumn(object sender, System.Windows.Controls.DataGridAutoGeneratingColumnEventArgs e)
        {

            if (e.PropertyName == "status" || e.PropertyName == "insert_date" || e.PropertyName == "modified_date" || e.PropertyName == "modified_by")
            {
                e.Cancel = true;
            }
            if (e.PropertyName == "TrDate" || e.PropertyName == "DueDate" )
            {
                ((e.Column as DataGridTextColumn).Binding as Binding).StringFormat= "dd/MM/yyyy";
            }
            bool isfieldvisible = false;
            foreach (expiry_report_field_setting_tbl obj in fieldSetting)
            {
                if (e.PropertyName == obj.field_name)
                {
                    if (obj.is_visible == 1)
                    {
                        isfieldvisible = true;
                        e.Column.Header = obj.name;
                        if (obj.controller_type == "date")
                        {
                            ((e.Column as DataGridTextColumn).Binding as Binding).StringFormat = "dd/MM/yyyy";
                        }
                    }
                }
            }

            if (e.PropertyName == "status")
            {
                DataGridTemplateColumn gridTemplateColumn = new DataGridTemplateColumn();
                gridTemplateColumn.Header = "Retained";
                gridTemplateColumn.CellTemplate = this.Resources["btnDisposed"] as DataTemplate;
                e.Column = gridTemplateColumn;
                e.Cancel = false;
            }
            else
            {
                if (!isfieldvisible)
                {
                    e.Cancel = true;
                }
            }

        }

        /// <summary>
        /// Every keystroke runs a full search against the database.
        /// </summary>
        private void txtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            btnSearch_Click(null,null);
        }

        /// <summary>
        /// Closing the calendar runs the search again with the new date text.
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
        /// Pressing Enter does the same as the mouse handler: it stores the Id only for a
        /// vw_petty_cash_tran_main row with a non-null Id.
        /// </summary>
        private void grdItem_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                var obj = grdItem.SelectedItem;
                if (obj == null)
                { return; }
                var pettyCash = obj as vw_petty_cash_tran_main;
                if (pettyCash == null)
                { return; }
                var id = pettyCash.Id;
                if (id == null)
                { return; }
                PropGetSet.petty_cash_main_id = Convert.ToInt64(id);
            }

        }

        /// <summary>
        /// Setting Handled to false on Return lets the key keep routing to the controls inside.
        /// </summary>
        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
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

        /// <summary>
        /// Puts a new instance in the parent ContentControl, which resets the dates, the search
        /// text and the grid. The parent must be a ContentControl, or the cast throws.
        /// </summary>
        private void btn_clear_Click(object sender, RoutedEventArgs e)
        {
            ((ContentControl)this.Parent).Content = new UCDisposedReport();
        }

        private void btn_search_Click(object sender, RoutedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        /// <summary>
        /// Acts on the grid's SelectedItem and deletes the stock_tran_tbl row whose id equals the
        /// view row's id. If there is no such row, nothing is saved and the grid is not refreshed.
        /// </summary>
        private void btn_Disposed_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxResult result = MessageBox.Show("Are you sure you want to Retained?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
            if (result == MessageBoxResult.Yes)
            {
                var obj = grdItem.SelectedItem;
                if (obj == null)
                { return; }
                var stock_main = obj as vw_stock_report;
                if (stock_main == null)
                {
                    return;
                }

                stock_tran_tbl stock_main_tbl = vm.stock_tran_tbl.
                                    FirstOrDefault(r => r.id == stock_main.id);
                if (stock_main_tbl != null)
                {
                    vm.stock_tran_tbl.Remove(stock_main_tbl);
                    vm.SaveChanges();
                    btnSearch_Click(null, null);
                }
            }

        }

        /// <summary>
        /// Confirming here replaces this control with the home page inside the same parent
        /// ContentControl.
        /// </summary>
        private void Grid_PreviewKeyUp(object sender, KeyEventArgs e)
        {

            if (e.Key == Key.Escape)
            {
                MessageBoxResult result = MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
                if (result == MessageBoxResult.Yes)
                {
                    ((ContentControl)this.Parent).Content = new UCHomePage();
                }
            }
        }

        /// <summary>
        /// Passes the grid, the report title and the raw date box texts to the shared print
        /// routine.
        /// </summary>
        private void print_Click(object sender, RoutedEventArgs e)
        {
            PropGetSet.PrintSetting(grdItem, "Disposed Report",txt_from.Text, txt_to.Text, true, false, 10, 0);
        }

        /// <summary>
        /// Exports grdItem.View, so the file holds the records in the grid's current view rather
        /// than reading the database again.
        /// </summary>
        private void ExcelExport_Click(object sender, RoutedEventArgs e)
        {
            var optionsExcel = new ExcelExportingOptions();
            var excelEngine = grdItem.ExportToExcel(grdItem.View, optionsExcel);
            clsExportToExcel.ExportExcel(excelEngine);
        }
    }
}
