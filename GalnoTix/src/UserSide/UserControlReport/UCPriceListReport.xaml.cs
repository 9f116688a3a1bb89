/*
 * Shows a price list of items in a grid, narrowed by four combo boxes for item code, item name,
 * item type and company, and lets the user print it, export it to Excel or open a stock detail
 * screen for one item. On load each combo is filled from its table plus an extra "All" entry with
 * id 0. The search handler turns every non-"All" selection into a filter on vw_item_master, and
 * many other UI events simply rerun it. Double-click or Enter on a row stores its id in the static
 * PropGetSet and swaps the hosting ContentControl's content to the detail report. Escape, after a
 * Yes/No prompt, swaps it to the home page.
 */
using GalnoTix.model;
using GalnoTix.model_cs;
using Syncfusion.UI.Xaml.Grid;
using Syncfusion.UI.Xaml.Grid.Converter;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;

namespace GalnoTix.UserSide.UserControlReport
{
    /// <summary>
    /// Interaction logic for UCPriceListReport.xaml
    /// </summary>
    public partial class UCPriceListReport : UserControl
    {
        #region Variable and Initilization
        /// <summary>
        /// One context serves the whole control: the constructor, combo loading and every search go
        /// through it.
        /// </summary>
        KDEDBContext vm = new KDEDBContext(PropGetSet.Server);
        List<vw_stock_report> l_list = new List<vw_stock_report>();
        List<stock_current_field_setting_tbl> fieldSetting = new List<stock_current_field_setting_tbl>();

        int mid = 0;
        bool findmid = false;
        public UCPriceListReport()
        {
            InitializeComponent();
            grdItem.PreviewKeyDown += GrdItem_PreviewKeyDown;
            // Field settings are read once, at construction; a fresh control from btnClear_Click
            // reads them again.
            fieldSetting = vm.stock_current_field_setting_tbl.ToList();
            this.PreviewKeyDown += new KeyEventHandler(HandleEsc);
            Loaded += cmb_Loaded;
        }
        #endregion
        #region cmb_Loaded
        /// <summary>
        /// Runs on Loaded, so the combos are filled only once the control is in the visual tree.
        /// Each list gets an "All" entry with id 0 appended at its end, and btnSearch_Click treats
        /// a selected value of "0" as no filter.
        /// </summary>
        private void cmb_Loaded(object sender, RoutedEventArgs e)
        {
            btnshow.Focus();
            //--------------item code-----------------------
            ObservableCollection<cmbDummy> vItemCode = vm.GetTable("item_master_tbl");
            if (vItemCode != null)
            {
                // Item code and item name both come from item_master_tbl through separate GetTable
                // calls; this combo shows uid and the next one shows name.
                vItemCode.Add(new cmbDummy { id = 0, uid = "All" });
                cmb_itemcode.ItemsSource = vItemCode;
                cmb_itemcode.SelectedValuePath = "id";
                cmb_itemcode.DisplayMemberPath = "uid";
            }
            //-----------------item name----------------------
            ObservableCollection<cmbDummy> vItemName = vm.GetTable("item_master_tbl");
            if (vItemName != null)
            {
                vItemName.Add(new cmbDummy { id = 0, name = "All" });
                cmb_itemname.ItemsSource = vItemName;
                cmb_itemname.SelectedValuePath = "id";
                cmb_itemname.DisplayMemberPath = "name";
            }
            //------------------item type-------------------
            ObservableCollection<cmbDummy> vItemType = vm.GetTable("item_type_master_tbl");
            if (vItemType != null)
            {
                vItemType.Add(new cmbDummy { id = 0, name = "All" });
                cmb_itemtype.ItemsSource = vItemType;
                cmb_itemtype.SelectedValuePath = "id";
                cmb_itemtype.DisplayMemberPath = "name";
            }
            //------------------company name------------------
            ObservableCollection<cmbDummy> vCompanyType = vm.GetTable("item_of_company_tbl");
            if (vCompanyType != null)
            {
                vCompanyType.Add(new cmbDummy { id = 0, name = "All" });
                cmb_companyname.ItemsSource = vCompanyType;
                cmb_companyname.SelectedValuePath = "id";
                cmb_companyname.DisplayMemberPath = "name";
            }
        }
        #endregion cmb_Loaded

        /// <summary>
        /// Navigation needs the control to sit directly inside a ContentControl, because the home
        /// page replaces that parent's content. The prompt defaults to No.
        /// </summary>
        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                if (MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                {
                    (Parent as ContentControl).Content = new UCHomePage();
                }
            }
        }

        private void GrdItem_PreviewKeyDown(object sender, KeyEventArgs e)
        {

        }
        /// <summary>
        /// ClickCount of 2 or more marks a double-click, so single clicks only select a row.
        /// </summary>
        private void grdItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount >= 2)
            {
                var values = grdItem.SelectedItem;
                if (values == null)
                    return;
                // Only a selected row that is a vw_item_master opens the details screen. Any
                // other row type ends the handler here.
                var stock_main = values as vw_item_master;
                if (stock_main == null)
                    return;
                var vid = stock_main.id;
                // A row whose id is 0 or converts to an empty string opens nothing.
                if (Convert.ToString(vid) == "" || vid == 0)
                    return;
                // Sets stock_tran_id here, then OpenEntry sets stock_current_tran_id, so both
                // statics hold the same id before the detail screen is built.
                PropGetSet.stock_tran_id = Convert.ToInt64(vid);
                OpenEntry(null, vid);

            }
        }



        /// <summary>
        /// Ignores both of its arguments, which lets the other handlers call it with nulls. Filters
        /// are chained with Where, and the query runs only at ToList, so every chosen filter
        /// applies together. For example, type 3 with company "All" gives rows with id not 0 and
        /// Item_Type equal to 3.
        /// </summary>
        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            var vw = vm.vw_item_master.Where(r => r.id != 0);
            // SelectedIndex -1 means nothing is chosen, and value "0" is the "All" entry. Both
            // skip this filter.
            if (cmb_itemcode.SelectedIndex != -1 && Convert.ToString(cmb_itemcode.SelectedValue) != "0")
            {
                var id = Convert.ToInt64(cmb_itemcode.SelectedValue);
                if (vw != null)
                    vw = vw.Where(r => r.id == id);
            }
            if (cmb_itemtype.SelectedIndex != -1 && Convert.ToString(cmb_itemtype.SelectedValue) != "0")
            {
                var id = Convert.ToInt64(cmb_itemtype.SelectedValue);
                if (vw != null)
                    vw = vw.Where(r => r.Item_Type == id);
            }
            // Like the item code combo, this filters on id, so both pick a single item by its key.
            if (cmb_itemname.SelectedIndex != -1 && Convert.ToString(cmb_itemname.SelectedValue) != "0")
            {
                var id = Convert.ToInt64(cmb_itemname.SelectedValue);
                if (vw != null)
                    vw = vw.Where(r => r.id == id);
            }
            if (cmb_companyname.SelectedIndex != -1 && Convert.ToString(cmb_companyname.SelectedValue) != "0")
            {
                var id = Convert.ToInt64(cmb_companyname.SelectedValue);
                if (vw != null)
                    vw = vw.Where(r => r.Company_Name == id);
            }
            if (vw != null)
                grdItem.ItemsSource = vw.ToList();
            else
                grdItem.ItemsSource = null;
        }

        #region GridEvent

        private void grdItem_AutoGeneratingColumn(object sender, AutoGeneratingColumnArgs e)
        {
            if (e.Column.MappingName == "Uid"
                || e.Column.MappingName == "Name"
                || e.Column.MappingName == "Pur_Rate"
                || e.Column.MappingName == "MRP"
                || e.Column.MappingName == "Credit_Sale_Rate"
                || e.Column.MappingName == "Cash_Sale_Rate"
                || e.Column.MappingName == "Wolesale_Credit_Sale_Rate"
                || e.Column.MappingName == "Wolesale_Cash_Sale_Rate"
                )
                e.Cancel = false;
            else
                e.Cancel = true;
        }
        /// <summary>
        /// For the standard WPF DataGrid event, the eight price columns are ordered 0 to 7 from Uid
        /// to Wolesale_Cash_Sale_Rate. Other columns are still created but hidden. Only Uid, Name
        /// and Pur_Rate get new headers; the rest keep their property names.
        /// </summary>
        private void grdItem_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            if (e.PropertyName == "Uid")
            {
                e.Column.DisplayIndex = 0;
                e.Column.Header = "Item Id";
                e.Column.Visibility = Visibility.Visible;
                e.Cancel = false;
            }
            else if (e.PropertyName == "Name")
            {
                e.Column.Header = "Item Name";
                e.Column.DisplayIndex = 1;
                e.Column.Visibility = Visibility.Visible;
                e.Cancel = false;
            }
            else if (e.PropertyName == "Pur_Rate")
            {
                e.Column.DisplayIndex = 2;
                e.Column.Header = "Rate";
                e.Column.Visibility = Visibility.Visible;
                e.Cancel = false;
            }
            else if (e.PropertyName == "MRP")
            {
                e.Column.DisplayIndex = 3;
                e.Column.Visibility = Visibility.Visible;
                e.Cancel = false;
            }
            else if (e.PropertyName == "Credit_Sale_Rate")
            {
                e.Column.DisplayIndex = 4;
                e.Column.Visibility = Visibility.Visible;
                e.Cancel = false;
            }
            else if (e.PropertyName == "Cash_Sale_Rate")
            {
                e.Column.DisplayIndex = 5;
                e.Column.Visibility = Visibility.Visible;
                e.Cancel = false;
            }
            else if (e.PropertyName == "Wolesale_Credit_Sale_Rate")
            {
                e.Column.DisplayIndex = 6;
                e.Column.Visibility = Visibility.Visible;
                e.Cancel = false;
            }
            else if (e.PropertyName == "Wolesale_Cash_Sale_Rate")
            {
                e.Column.DisplayIndex = 7;
                e.Column.Visibility = Visibility.Visible;
                e.Cancel = false;
            }
            else
            {
                e.Column.Visibility = Visibility.Hidden;
                e.Cancel = false;
            }
        }
        #endregion GridEvent

        /// <summary>
        /// This handler and the calendar handlers only rerun the search; the search reads no text
        /// box or date value.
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
                var values = grdItem.SelectedItem;
                if (values == null)
                    return;
                var stock_main = values as vw_item_master;
                if (stock_main == null)
                    return;
                var vid = stock_main.id;
                if (Convert.ToString(vid) == "" || vid == 0)
                    return;
                PropGetSet.stock_tran_id = Convert.ToInt64(vid);
                OpenEntry(null, vid);

            }
        }

        /// <summary>
        /// The stock_main argument is not read. The id is stored first, then the parent's content
        /// is replaced with a new detail report.
        /// </summary>
        void OpenEntry(vw_stock_current stock_main, long? ID)
        {
            PropGetSet.stock_current_tran_id = Convert.ToInt64(ID);
            (Parent as ContentControl).Content = new UCStockDetailReport();
        }

        /// <summary>
        /// Clearing Handled for Return lets later handlers on the route, such as grdItem_KeyUp,
        /// still receive the key.
        /// </summary>
        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
                e.Handled = false;
        }

        private void Window_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
                e.Handled = false;
        }

        /// <summary>
        /// The search reads only the four combos, so this checkbox and the two below just refresh
        /// the grid.
        /// </summary>
        private void chk_showInfo_Click(object sender, RoutedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        /// <summary>
        /// Replacing itself with a new instance resets every combo and empties the grid, and the
        /// combos reload on the new instance's Loaded.
        /// </summary>
        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            (Parent as ContentControl).Content = new UCPriceListReport();
        }

        /// <summary>
        /// Same confirmation and navigation as HandleEsc, raised on key release.
        /// </summary>
        private void Grid_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                if (MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                {
                    (Parent as ContentControl).Content = new UCHomePage();
                }
            }
        }

        private void chk_details_Click(object sender, RoutedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        private void chk_zero_entry_Click(object sender, RoutedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        private void print_Click(object sender, RoutedEventArgs e)
        {
            // Today's short date is passed as both date arguments, since the report has no date
            // range.
            PropGetSet.PrintSetting(grdItem, "Price List Report", DateTime.Now.ToShortDateString(), DateTime.Now.ToShortDateString(), true);
        }

        private void ExcelExport_Click(object sender, RoutedEventArgs e)
        {
            Syncfusion.UI.Xaml.Grid.Converter.ExcelExportingOptions excelExportingOptions = new Syncfusion.UI.Xaml.Grid.Converter.ExcelExportingOptions();
            // Exports the grid's current view with default options, and clsExportToExcel handles
            // the resulting workbook.
            clsExportToExcel.ExportExcel(grdItem.ExportToExcel(grdItem.View, excelExportingOptions));
        }
    }
}
