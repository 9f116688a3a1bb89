/*
 * Shows sales order headers from the vw_SO_tran_main view for a date range and lets the user
 * filter, open, delete, print or export them. Opening a row writes its Id into the shared
 * PropGetSet.SO_tran_main_id and closes the window, so the caller reads that value once the window
 * is gone; Escape writes 0 there instead. Every filter change goes through btnSearch_Click, which
 * rebuilds the query, rebinds the grid and refreshes the totals through sum. One KDEDBContext
 * lives as long as the window and serves both the searches and the deletes.
 */
using GalnoTix.model;
using Syncfusion.UI.Xaml.Grid.Converter;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GalnoTix.Popup
{
   
    public partial class PopupSO_master_view_grid : Window
    {

        /// <summary>
        /// Created with the window, so the removals queued in GrdItem_PreviewKeyDown are tracked
        /// and saved on the same instance that the searches query.
        /// </summary>
        private KDEDBContext vm = new KDEDBContext(PropGetSet.Server);

        /// <summary>
        /// Sets the default range, loads the first list and totals, and wires the key handlers that
        /// are attached in code rather than in markup.
        /// </summary>
        public PopupSO_master_view_grid()
        {
            InitializeComponent();

            // The default range is one financial year, 1 April of CurrentYear to 31 March of the
            // next year, written in the current culture's short date format that btnSearch_Click
            // later parses back with DateTime.TryParse.
            txt_from.Text = new DateTime(PropGetSet.CurrentYear, 4, 1).ToShortDateString();

            txt_to.Text = new DateTime(PropGetSet.CurrentYear + 1, 3, 31).ToShortDateString();

            // Convert.ToDateTime reads back the texts just written, in the same culture, so for
            // CurrentYear N the query covers 1 April N to 31 March N+1.
            var from = Convert.ToDateTime(txt_from.Text);
            var to = Convert.ToDateTime(txt_to.Text);
            var items = vm.vw_SO_tran_main.Where(r => r.TrDate >= from && r.TrDate <= to);

            // The first load lists the rows in the date range, as btnSearch_Click does.
            grdItem.ItemsSource = items.ToList();

            // Replaces the grid's default selection controller with the model_cs one built for
            // this grid.
            grdItem.SelectionController = new model_cs.GridSelectionControllerExt(grdItem);

            grdItem.PreviewKeyDown += new KeyEventHandler(GrdItem_PreviewKeyDown);

            // sum gets the query rather than the list, so the count and each of the three totals
            // run as their own database query.
            sum(items);

            this.PreviewKeyDown += new KeyEventHandler(HandleEsc);

        }


        /// <summary>
        /// Asks before closing, with No as the default button; on Yes the shared id is set to 0
        /// before Close so the caller sees no order chosen.
        /// </summary>
        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                var conformation = MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
                if (conformation == MessageBoxResult.Yes)
                {
                    PropGetSet.SO_tran_main_id = 0;
                    Close();
                }
            }
        }
        /// <summary>
        /// Shows the row count and the sums of TotalAmount, NetAmount and GrossAmount for whatever
        /// query it is given.
        /// </summary>
        private void sum(IQueryable<vw_SO_tran_main> items)
        {
            lblTotalRecords.Content = items.Count();
            lblTotalAmount.Content = items.Sum(r => r.TotalAmount);
            lblTotalNet.Content = items.Sum(r => r.NetAmount);
            lblTotalGross.Content = items.Sum(r => r.GrossAmount);

        }
        /// <summary>
        /// Runs before the grid handles a key; only the Delete key with a selected row goes on to
        /// the confirmation.
        /// </summary>
        private void GrdItem_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var view = sender as Syncfusion.UI.Xaml.Grid.SfDataGrid;
            if (view != null && view.SelectedIndex >= 0)
            {
                var toRemove = grdItem.SelectedItem;
                if (toRemove == null)
                {
                    return;
                }
                if (e.Key == Key.Delete)
                {
                    var conformation = MessageBox.Show("About to delete the current record.\n\nProceed?", "Delete", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
                    if (conformation == MessageBoxResult.Yes)
                    {
                        var editItem = toRemove as vw_SO_tran_main;

                        // Rows with status 0 are not deleted: the shared id is reset to 0 and
                        // focus returns to the search box.
                        if (editItem.status == 0)
                        {
                            var mb = MessageBox.Show("Can not delete this record because this record is in Inprocess/Completed ", "Message", MessageBoxButton.OK);
                            if (mb == MessageBoxResult.OK)
                            {

                                txtSearch.Focus();

                                PropGetSet.SO_tran_main_id = 0;
                                return;
                            }

                        }

                        // Order lines, taxes and additional info are queued for removal together
                        // with the header row, and all go in the same SaveChanges.
                        var trans = vm.SO_tran_tbl.Where(r => r.SO_master_id == editItem.Id);
                        if (trans != null)
                        {
                            vm.SO_tran_tbl.RemoveRange(trans);
                        }
                        // The header row is looked up by the same Id as the child rows, so all
                        // four tables are cleared for one order.
                        var main = vm.SO_tran_main_tbl.FirstOrDefault(r => r.id == editItem.Id);
                        vm.SO_tran_main_tbl.Remove(main);

                        var taxes = vm.SO_taxes_tran_tbl.Where(r => r.SO_master_id == editItem.Id);
                        if (taxes != null)
                        {
                            vm.SO_taxes_tran_tbl.RemoveRange(taxes);
                        }
                        var info = vm.SO_Additional_info_tbl.Where(r => r.SO_master_id == editItem.Id);
                        if (info != null)
                        {
                            vm.SO_Additional_info_tbl.RemoveRange(info);
                        }
                        // Nothing is removed from the database until this point, when the lines,
                        // taxes, additional info and header are committed in one SaveChanges.
                        vm.SaveChanges();
                        // The list refreshes after the save.
                        btnSearch_Click(null, null);
                    }
                }
            }

        }
        /// <summary>
        /// Opens the selected row on a click unless its status is 0, in which case a message is
        /// shown and focus goes to the search box.
        /// </summary>
        private void grdItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var selectData = grdItem.SelectedItem;
            if (selectData == null)
            {
                return;
            }

            var editItem = selectData as vw_SO_tran_main;

            if (editItem.status == 0)
            {
                var mb = MessageBox.Show("Can not open this record because this record is in Inprocess/Completed ", "Message", MessageBoxButton.OK);
                if (mb == MessageBoxResult.OK)
                {
                    txtSearch.Focus();
                    return;
                }

            }
            // The Id goes through a string and back to Int64 before it is stored in the shared
            // property.
            var val = editItem.Id.ToString();
            if (e.ClickCount > 0)
            {
                if (val == "")
                {
                    return;
                }
                PropGetSet.SO_tran_main_id = Convert.ToInt64(val);
                Close();
            }
        }

        /// <summary>
        /// Called with null arguments by the text, calendar and delete handlers as well as the
        /// button. If either date text fails to parse, the grid and totals keep what they showed
        /// before.
        /// </summary>
        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            DateTime from, to;
            if (!DateTime.TryParse(txt_from.Text, out from) || !DateTime.TryParse(txt_to.Text, out to))
            {
                return;
            }

            var items = vm.vw_SO_tran_main.Where(r => r.TrDate >= from && r.TrDate <= to);
            // account_id stays 0 when the search text is not a whole number, so for text such as
            // "abc" the account term compares against 0.
            long account_id = 0;
            try
            {
                account_id = Convert.ToInt64(txtSearch.Text);
            }
            catch (Exception)
            {

            }
            if (txtSearch.Text != "")
            {
                // A row matches if RefNo contains the text, Account_Id equals the parsed number,
                // or Name contains it ignoring case; "12" matches a RefNo containing 12, account
                // 12 or a name containing 12.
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
        /// For the WPF DataGrid column event: hides Id, status and remaining_qty and shows TrDate
        /// and DueDate as dd/MM/yyyy.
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
                (e.Column as DataGridTextColumn).Binding.StringFormat = "dd/MM/yyyy";
            }
        }

        /// <summary>
        /// Every change to the search text reruns the whole query and the totals.
        /// </summary>
        private void txtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        /// <summary>
        /// Picking a from date reloads the list with the new range.
        /// </summary>
        private void txt_from_CalendarClosed(object sender, RoutedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        /// <summary>
        /// Picking a to date reloads the list with the new range.
        /// </summary>
        private void txt_to_CalendarClosed(object sender, RoutedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        /// <summary>
        /// Enter opens the selected row the same way a click does, with the same status 0 check;
        /// Ctrl+P prints the selected order through PrintInvoiceSetting as a "SalesOrder" report.
        /// </summary>
        private void grdItem_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                var selectData = grdItem.SelectedItem;
                if (selectData == null)
                {
                    return;
                }
                var editItem = selectData as vw_SO_tran_main;
                if (editItem.status == 0)
                {
                    MessageBox.Show("Can not open this record because this record is in Inprocess/Completed ");
                    return;
                }
                var val = editItem.Id.ToString();
                if (val == "")
                {
                    return;
                }
                PropGetSet.SO_tran_main_id = Convert.ToInt64(val);
                Close();
            }
            if (Keyboard.Modifiers == ModifierKeys.Control && Key.P == e.Key)
            {
                var selectData = grdItem.SelectedItem;
                if (selectData == null)
                {
                    return;
                }
                var id = Convert.ToInt64((selectData as vw_SO_tran_main).Id);
                var val = id.ToString();

                if (val == "")
                {
                    return;
                }
               
                PrintInvoiceSetting.PrintReport(val, "SalesOrder", true, "", "");

            }
        }

        /// <summary>
        /// Leaves Enter unhandled in the preview stage so it keeps routing down to the grid's own
        /// key handlers.
        /// </summary>
        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                e.Handled = false;

            }
        }

        /// <summary>
        /// Same as the key-down case, for the key-up event that grdItem_KeyUp listens to.
        /// </summary>
        private void Window_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                e.Handled = false;

            }
        }

        /// <summary>
        /// For the Syncfusion grid's column event: hides Id, Account_Id, status and remaining_qty.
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
            if (e.Column.MappingName == "status" || e.Column.MappingName == "remaining_qty")
            {
                e.Cancel = true;
            }
             
        }

        /// <summary>
        /// Prints the grid's rows with the from and to texts passed as the report's date range.
        /// </summary>
        private void print_Click(object sender, RoutedEventArgs e)
        {
            PropGetSet.PrintSetting(grdItem,"Sales Return Report", fromDate:txt_from.Text,toDate:txt_to.Text);
        }

        /// <summary>
        /// Exports the grid's current view, so any active filter or sort is included, and passes
        /// the resulting engine to clsExportToExcel.ExportExcel.
        /// </summary>
        private void ExcelExport_Click(object sender, RoutedEventArgs e)
        {
            ExcelExportingOptions excelOptions1 = new ExcelExportingOptions();

            var excelEngine = grdItem.ExportToExcel(grdItem.View, excelOptions1);

            model_cs.clsExportToExcel.ExportExcel(excelEngine);
        }
    }
}
