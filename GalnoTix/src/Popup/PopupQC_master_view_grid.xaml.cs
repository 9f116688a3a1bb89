/*
 * Shows the rows of the vw_QC_tran_main view that fall in a date range, with a record count and
 * three amount totals. The user can narrow the rows with a search box and pick a row to open it,
 * delete a row, print the grid or export it to Excel. Opening a row by mouse click or Enter stores
 * its Id in PropGetSet.QC_tran_main_id and closes the window, so the code that opened the window
 * reads the choice from there. A single context, vm, serves every query and delete.
 * btnSearch_Click is the one reload path, run again after a search edit, a calendar close or a
 * delete.
 */
using GalnoTix.model;
using GalnoTix.model_cs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Syncfusion.UI.Xaml.Grid;
using Syncfusion.UI.Xaml.Grid.Converter;

namespace GalnoTix.Popup
{
    /// <summary>
    /// Interaction logic for PopupQC_master_view_grid.xaml
    /// </summary>
    public partial class PopupQC_master_view_grid : Window
    {
        /// <summary>
        /// The context lives as long as the window, so rows removed in the delete handler are
        /// tracked and saved by the same instance that queried them.
        /// </summary>
        KDEDBContext vm = new KDEDBContext(PropGetSet.Server);
        public PopupQC_master_view_grid()
        {
            InitializeComponent();
            // The range runs over a financial year from 1 April of CurrentYear to 31 March of the
            // next year, written in the current culture's short date format.
            txt_from.Text = new DateTime(PropGetSet.CurrentYear, 4, 1).ToShortDateString();
            txt_to.Text = new DateTime(PropGetSet.CurrentYear + 1, 3, 31).ToShortDateString();
            // The first load takes only the rows in the date range, as btnSearch_Click does.
            DateTime From = Convert.ToDateTime(txt_from.Text);
            DateTime To = Convert.ToDateTime(txt_to.Text);
            var query = vm.vw_QC_tran_main.Where(r => r.TrDate >= From && r.TrDate <= To);
            grdItem.ItemsSource = query.ToList();


            grdItem.SelectionController = new GridSelectionControllerExt(grdItem);

            // PreviewKeyDown tunnels, so the Delete key reaches GrdItem_PreviewKeyDown before the
            // grid handles the key itself.
            grdItem.PreviewKeyDown += GrdItem_PreviewKeyDown;
            // The query, not the list, is passed, so the count and the sums run against the
            // database with the same date filter.
            sum(query);
            // Attached at window level, so Escape is caught whichever child control has focus.
            this.PreviewKeyDown += new KeyEventHandler(HandleEsc);
        }
        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                MessageBoxResult result = System.Windows.MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
                if (result == MessageBoxResult.Yes)
                {
                    this.Close();
                }
            }
        }
        /// <summary>
        /// Runs four separate queries over the same filter: one count and three sums. The labels
        /// show the raw values with their default formatting.
        /// </summary>
        private void sum(IQueryable<vw_QC_tran_main> items)
        {
            lblTotalRecords.Content = items.Count();
            lblTotalAmount.Content = items.Sum(r => r.TotalAmount);
            lblTotalNet.Content = items.Sum(r => r.NetAmount);
            lblTotalGross.Content = items.Sum(r => r.GrossAmount);

        }
        /// <summary>
        /// Acts only when the grid has a selected row. After the user confirms, a row with status 0
        /// is refused with a message and focus moves to the search box. Otherwise the detail, tax
        /// and additional-info rows linked by QC_master_id are removed, then the header row.
        /// </summary>
        private void GrdItem_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var grid = sender as Syncfusion.UI.Xaml.Grid.SfDataGrid;
            if (grid != null && grid.SelectedIndex != -1)
            {
                object item = grdItem.SelectedItem;
                if (item == null)
                {
                    return;
                }
                if (e.Key == Key.Delete)
                {
                    MessageBoxResult result = System.Windows.MessageBox.Show("About to delete the current record.\n\nProceed?", "Delete", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
                    if (result == MessageBoxResult.Yes)
                    {
                        vw_QC_tran_main qc = item as vw_QC_tran_main;
                        if (qc.status == 0)
                        {
                            MessageBoxResult result1 = MessageBox.Show("Can not delete this record because this record is in Inprocess/Completed ", "Message", MessageBoxButton.OK);
                            if (result1 == MessageBoxResult.OK)
                            {
                                txtSearch.Focus();
                                return;
                            }
                        }
                        // The Where query is not run here; RemoveRange enumerates it, loading the
                        // matching rows so the context marks each one deleted.
                        IQueryable<GalnoTix.model.QC_tran_tbl> qC_tran_tbl = vm.QC_tran_tbl.Where(r => r.QC_master_id == qc.Id);
                        if (qC_tran_tbl != null)
                        {
                            vm.QC_tran_tbl.RemoveRange(qC_tran_tbl);
                        }

                        IQueryable<GalnoTix.model.QC_taxes_tran_tbl> qC_taxes_tran_tbl = vm.QC_taxes_tran_tbl.Where(r => r.QC_master_id == qc.Id);
                        if (qC_taxes_tran_tbl != null)
                        {
                            vm.QC_taxes_tran_tbl.RemoveRange(qC_taxes_tran_tbl);
                        }
                        IQueryable<QC_Additional_info_tbl> qC_Additional_info_tbl = vm.QC_Additional_info_tbl.Where(r => r.QC_master_id == qc.Id);
                        if (qC_Additional_info_tbl != null)
                        {
                            vm.QC_Additional_info_tbl.RemoveRange(qC_Additional_info_tbl);
                        }
                        // The header is found in QC_tran_main_tbl by the same Id the view row
                        // carries.
                        QC_tran_main_tbl r1 = vm.QC_tran_main_tbl.FirstOrDefault(r => r.id == qc.Id);
                        vm.QC_tran_main_tbl.Remove(r1);
                        // One save commits the detail, tax and additional-info removals and the
                        // header together. The grid is then refreshed.
                        vm.SaveChanges();
                        btnSearch_Click(null, null);

                    }
                }
            }
        }
        /// <summary>
        /// Like the Enter handler, this blocks status 0 rows with a message and otherwise stores
        /// the Id for the caller and closes the window.
        /// </summary>
        private void grdItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            
            object item = grdItem.SelectedItem;
            ///------- Click an Empty Row in Grid 
            if (item == null)
            {
                return;
            }
            vw_QC_tran_main qc = item as vw_QC_tran_main;
            if (qc.status == 0)
            {
                MessageBoxResult result1 = MessageBox.Show("Can not open this record because this record is in Inprocess/Completed ", "Message", MessageBoxButton.OK);
                if (result1 == MessageBoxResult.OK)
                {
                    txtSearch.Focus();
                    return;
                }
            }

                string id = (qc.Id).ToString();
            // ClickCount is at least 1 for every mouse-down, so a single click is enough to open
            // the row.
            if (e.ClickCount > 0)
            {
                if (id == "")
                {
                    return;
                }
                PropGetSet.QC_tran_main_id = Convert.ToInt64(id);
                this.Close();
            }
        }
        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            // DateTime.TryParse parses with the current culture, in which the default text is
            // also written; text that is no date leaves the grid as it is.
            DateTime From, To;
            // Both dates must parse before anything is queried; if either fails, the grid and
            // totals keep their last values.
            if (!DateTime.TryParse(txt_from.Text, out From) || !DateTime.TryParse(txt_to.Text, out To))
            {
                return;
            }

            var master = vm.vw_QC_tran_main.Where(r => r.TrDate >= From && r.TrDate <= To);
            // account_id stays 0 when the search text is not a whole number. For "AB12" the
            // account test is Account_Id == 0. For "123" the search also matches Account_Id 123,
            // alongside any RefNo that contains "123".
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
                // The three tests are ORed. Name is lowercased on both sides, so that test ignores
                // case; RefNo is compared as typed.
                master = master.Where(r => r.RefNo.Contains(txtSearch.Text)
                || r.Account_Id == account_id
                || r.Name.ToLower().Contains(txtSearch.Text.ToLower()));
            }

            if (master != null)
            {
                // The same filtered query feeds both the grid and sum, so the totals always
                // describe the rows shown.
                grdItem.ItemsSource = master.ToList();
                sum(master);
            }
            else
            {
                grdItem.ItemsSource = null;
            }

        }

        /// <summary>
        /// Handler for the standard WPF DataGrid column event. It hides Id, status and
        /// remaining_qty, and shows TrDate and DueDate as dd/MM/yyyy. The cast expects those two
        /// columns to be text columns.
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
        /// Every keystroke reruns the full search, so typing "abc" queries the database three
        /// times.
        /// </summary>
        private void txtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        /// <summary>
        /// Reloads with the newly picked start date.
        /// </summary>
        private void txt_from_CalendarClosed(object sender, RoutedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        /// <summary>
        /// Reloads with the newly picked end date.
        /// </summary>
        private void txt_to_CalendarClosed(object sender, RoutedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        /// <summary>
        /// Enter mirrors the click handler. The status 0 message here has no caption, and focus is
        /// not moved to the search box.
        /// </summary>
        private void grdItem_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                object item = grdItem.SelectedItem;
                ///------- Click an Empty Row in Grid 
                if (item == null)
                {
                    return;
                }
                vw_QC_tran_main qc = item as vw_QC_tran_main;
                if (qc.status == 0)
                {
                    MessageBox.Show("Can not open this record because this record is in Inprocess/Completed ");
                    return;
                }

                string id = (qc.Id).ToString();
                if (id == "")
                {
                    return;
                }
                PropGetSet.QC_tran_main_id = Convert.ToInt64(id);
                this.Close();
            }
        }

        /// <summary>
        /// Handler for the Syncfusion grid's column event. It hides Account_Id as well as Id,
        /// status and remaining_qty. No date format is set here.
        /// </summary>
        private void grdItem_AutoGeneratingColumn(object sender, AutoGeneratingColumnArgs e)
        {
            if (e.Column.MappingName == "Id"
                || e.Column.MappingName == "Account_Id")
            {
                e.Cancel = true;
            }
            if (e.Column.MappingName == "status" ||
                e.Column.MappingName == "remaining_qty")
            {
                e.Cancel = true;
            }
        }

        private void print_Click(object sender, RoutedEventArgs e)
        {
            // The current texts of the two date boxes are passed with the report title, so a
            // printout carries the range as typed.
            PropGetSet.PrintSetting(grdItem, "Purchase QC Report", txt_from.Text, txt_to.Text, true, true, 50, 0, PrintOrientation.Portrait);
        }

        private void ExcelExport_Click(object sender, RoutedEventArgs e)
        {
            // Exports the grid's current View with default options and hands the result to
            // clsExportToExcel.ExportExcel.
            ExcelExportingOptions excelOptions = new ExcelExportingOptions();
            clsExportToExcel.ExportExcel(grdItem.ExportToExcel(grdItem.View, excelOptions));
        }
    }
}
