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
        /// The column rules depend on cmbBookfor.SelectedIndex at the moment the grid generates its
        /// columns, so changing the book affects columns only when they are generated again.
        /// </summary>
        private void grdItem_AutoGeneratingColumn(object sender, AutoGeneratingColumnArgs e)
        {
            if (cmbBookfor.SelectedIndex == 0)
            {
                // Book 0 hides both amount columns.
                if (e.Column.MappingName== "TotalAmount" || e.Column.MappingName == "NetAmount")
                {
                    e.Cancel = true;
                }
                              
            }
            if (cmbBookfor.SelectedIndex == 1)
            {
                if (e.Column.MappingName == "Perticular") 
                   e.Column.HeaderText ="Party Name";

            }

            // Key and type columns are hidden for every book, after the per-book rules have run.
            if (e.Column.MappingName == "master_id" || e.Column.MappingName == "id" || e.Column.MappingName == "entity_type" || e.Column.MappingName == "cust_supp_type")
            {
                e.Cancel = true;
            }
        }
       
        /// <summary>
        /// Every keystroke in the search box reloads the list.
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
            if (e.Key == Key.Return)
            {
                // SelectedItem is null when no row is selected, so Enter does nothing.
                object vw_dayBook_list = grdItem.SelectedItem;
                if (vw_dayBook_list == null) return;
                // Only books 0 and 1 open an entry on Enter. Any other index ignores the key.
                if (cmbBookfor.SelectedIndex == 0 || cmbBookfor.SelectedIndex == 1)
                {
                    vw_daybook_alltransaction vw_daybook = vw_dayBook_list as vw_daybook_alltransaction;
                    if (vw_daybook == null) return;
                    string sr = vw_daybook.id.ToString();
                    if (sr == "") return;
                    OpenEntry(vw_daybook, sr);
                }                
            }
        }
        /// <summary>
        /// Return is left unhandled so the grid's KeyUp handler still sees it and can open the
        /// entry.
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
        private void btn_search_Click(object sender, RoutedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        private void cmb_perticular_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        private void btn_clear_Click(object sender, RoutedEventArgs e)
        {
            (this.Parent as ContentControl).Content = new UCDayBook_Report();
        }

        private void Grid_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                // The default button is No, so a stray Enter on the dialog keeps the screen open.
                if (MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                    (this.Parent as ContentControl).Content = new UCHomePage();
            }
        }

        private void print_Click(object sender, RoutedEventArgs e) 
        {

            string userControlName = "Daily Report ";
            // d1 is passed to PrintSetting. It is 10 by default and for book 1, and 50 for books 0
            // and 2.
            double d1 = 10;
            if (cmbBookfor.SelectedIndex == 0)
            {
                d1 = 50;
            }
            else if (cmbBookfor.SelectedIndex == 1)
            {
                d1 = 10;
            }
            else if (cmbBookfor.SelectedIndex == 2)
            {
                d1 = 50;
            }
            PropGetSet.PrintSetting(grdItem, userControlName, txt_from.Text,txt_from.Text, true, true, d1);          
        }

        private void ExcelExport_Click(object sender, RoutedEventArgs e)
        {
            ExcelExportingOptions excelOptions = new ExcelExportingOptions();
            // The export reads grdItem.View, so it writes the rows as the view presents them.
            clsExportToExcel.ExportExcel(grdItem.ExportToExcel(grdItem.View, excelOptions));
        }
    }
}
