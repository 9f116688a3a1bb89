/*
 * Event handlers for a day book report control. The columns the grid generates depend on the book
 * selected in cmbBookfor. Several inputs all call btnSearch_Click with null arguments: search text
 * changes, either date picker closing, the particulars combo losing focus, and the search button.
 * Pressing Enter on a selected grid row opens that entry. Escape or clear replaces this control
 * inside its parent ContentControl, and print and Excel export pass the grid to helper classes.
 */
using GalnoTix.model_cs;
using Syncfusion.UI.Xaml.Grid;
using Syncfusion.UI.Xaml.Grid.Converter;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GalnoTix.UserSide.UserControlReport
{
    public partial class UCDayBook_Report : UserControl
    {
        /// <summary>
        /// Setting e.Cancel drops a column. The checks add up, so book 0 hides both amount columns,
        /// book 1 relabels Perticular, and every book hides the four key and type columns.
        /// </summary>
        private void grdItem_AutoGeneratingColumn(object sender, AutoGeneratingColumnArgs e)
        {
            if (cmbBookfor.SelectedIndex == 0)
            {
                if (e.Column.MappingName== "TotalAmount" || e.Column.MappingName == "NetAmount")
                {
                    e.Cancel = true;
                }
                              
            }
            if (cmbBookfor.SelectedIndex == 1)
            {
                // Only the header text changes here; the column stays visible.
                if (e.Column.MappingName == "Perticular") 
                   e.Column.HeaderText ="Party Name";

            }

            if (e.Column.MappingName == "master_id" || e.Column.MappingName == "id" || e.Column.MappingName == "entity_type" || e.Column.MappingName == "cust_supp_type")
            {
                e.Cancel = true;
            }
        }
       
        private void txtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Both arguments are null, so the search runs with no sender or event data. The other
            // triggers below follow the same pattern.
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
            if (e.Key == Key.Return)
            {
                object record = grdItem.SelectedItem;
                if (record == null) return;
                // Only books 0 and 1 open an entry. For any other selection, or a row that is not
                // a vw_daybook_alltransaction, Enter does nothing.
                if (cmbBookfor.SelectedIndex == 0 || cmbBookfor.SelectedIndex == 1)
                {
                    vw_daybook_alltransaction vw_daybook = record as vw_daybook_alltransaction;
                    if (vw_daybook == null) return;
                    string ID = vw_daybook.id.ToString();
                    if (ID == "") return;
                    OpenEntry(vw_daybook, ID);
                }                
            }
        }
        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Setting Handled to false leaves Enter unhandled, so it can keep routing to
                // handlers such as grdItem_KeyUp.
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
        private void btn_search_Click(object sender, RoutedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        private void cmb_perticular_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        /// <summary>
        /// Swapping in a new UCDayBook_Report resets every filter and result. This relies on Parent
        /// being a ContentControl, as the Escape handler does too.
        /// </summary>
        private void btn_clear_Click(object sender, RoutedEventArgs e)
        {
            (this.Parent as ContentControl).Content = new UCDayBook_Report();
        }

        private void Grid_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                // No is the default button, so pressing Enter at this prompt keeps the report
                // open.
                if (MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                    (this.Parent as ContentControl).Content = new UCHomePage();
            }
        }

        private void print_Click(object sender, RoutedEventArgs e) 
        {

            string userControlName = "Daily Report ";
            // margin is passed to PrintSetting. It is 10 by default and for book 1, and 50 for
            // books 0 and 2.
            double margin = 10;
            if (cmbBookfor.SelectedIndex == 0)
            {
                margin = 50;
            }
            else if (cmbBookfor.SelectedIndex == 1)
            {
                margin = 10;
            }
            else if (cmbBookfor.SelectedIndex == 2)
            {
                margin = 50;
            }
            PropGetSet.PrintSetting(grdItem, userControlName, txt_from.Text,txt_from.Text, true, true, margin);          
        }

        private void ExcelExport_Click(object sender, RoutedEventArgs e)
        {
            ExcelExportingOptions excelOptions = new ExcelExportingOptions();
            // The export reads from grdItem.View, the grid's current view, using default exporting
            // options.
            clsExportToExcel.ExportExcel(grdItem.ExportToExcel(grdItem.View, excelOptions));
        }
    }
}
