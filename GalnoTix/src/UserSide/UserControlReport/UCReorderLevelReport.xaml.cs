/*
 * Lists the items whose total stock quantity in a date range falls below their reorder level, in a
 * WPF user control. The constructor sets a default financial-year range, key handlers and a custom
 * grid selection controller, and the Loaded handler then fills six filter combo boxes from master
 * tables, each with an extra "All" entry of id 0. btnSearch_Click builds a query over
 * vw_stock_current from the dates and combos, groups it per item and fills the grid and the two
 * total labels. The calendar, text and checkbox handlers rerun that search. Enter or a click on a
 * row stores the item id in PropGetSet and swaps the parent's content for a stock detail screen.
 */
using GalnoTix.model;
using GalnoTix.model_cs;
using Syncfusion.UI.Xaml.Grid;
using Syncfusion.UI.Xaml.Grid.Converter;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace GalnoTix.UserSide.UserControlReport
{
    /// <summary>
    /// Interaction logic for UCReorderLevelReport.xaml
    /// </summary>
    public partial class UCReorderLevelReport : UserControl
    {
        /// <summary>
        /// One context, built from PropGetSet.Server, is shared by the constructor, the Loaded
        /// handler and every search for the life of the control.
        /// </summary>
        KDEDBContext vm = new KDEDBContext(PropGetSet.Server);
        private List<vw_stock_report> l_list = new List<vw_stock_report>();
        private List<stock_current_field_setting_tbl> fieldSetting = new List<stock_current_field_setting_tbl>();
        private int mid;
        private bool findmid;

        public UCReorderLevelReport()
        {
            // Must run first, because txt_from, txt_to, grdItem and the combos are only set once
            // the XAML is loaded.
            InitializeComponent();

            // Default range is the financial year 1 April to 31 March of the next year; with
            // CurrentYear 2023 it spans 1 April 2023 to 31 March 2024. The strings are in the
            // current culture's short date format, which btnSearch_Click parses back.
            string firstDt = new DateTime(PropGetSet.CurrentYear, 4, 1).ToShortDateString();
            txt_from.Text = firstDt;

            string lastDt = new DateTime(PropGetSet.CurrentYear + 1, 3, 31).ToShortDateString();
            txt_to.Text = lastDt;               

            grdItem.SelectionController = new GridSelectionControllerExt(grdItem);

            grdItem.PreviewKeyDown += GrdItem_PreviewKeyDown;

            // All rows of stock_current_field_setting_tbl are read once, synchronously, when the
            // control is built.
            fieldSetting = vm.stock_current_field_setting_tbl.ToList();

            this.PreviewKeyDown += new KeyEventHandler(HandleEsc);
            // Filling the combos waits until Loaded, so the constructor only does one database
            // read.
            this.Loaded += new RoutedEventHandler(cmb_Loaded);
        }

        private void cmb_Loaded(object sender, RoutedEventArgs e)
        {
            btnshow.Focus();

            // Item code and item name each get their own GetTable result, so the "All" row is
            // added to each list separately. If GetTable returns null, the combo gets no source,
            // its SelectedIndex stays -1, and the search skips that filter.
            var itemCodes = vm.GetTable("item_master_tbl");
            if (itemCodes != null)
            {
                // This "All" row sets only uid, since this combo displays uid. Its id of 0 is the
                // value btnSearch_Click treats as "no filter".
                itemCodes.Add(new model.cmbDummy { id = 0, uid = "All" });
                cmb_itemcode.ItemsSource = itemCodes;
                cmb_itemcode.SelectedValuePath = "id";
                cmb_itemcode.DisplayMemberPath = "uid";
            }

            var itemNames = vm.GetTable("item_master_tbl");
            if (itemNames != null)
            {
                itemNames.Add(new model.cmbDummy { id = 0, name = "All" });

                cmb_itemname.ItemsSource = itemNames;
                cmb_itemname.SelectedValuePath = "id";
                cmb_itemname.DisplayMemberPath = "name";
            }

            var itemTypes = vm.GetTable("item_type_master_tbl");
            if (itemTypes != null)
            {
                itemTypes.Add(new model.cmbDummy { id = 0, name = "All" });
                cmb_itemtype.ItemsSource = itemTypes;
                cmb_itemtype.SelectedValuePath = "id";
                cmb_itemtype.DisplayMemberPath = "name";
            }

            var companies = vm.GetTable("item_of_company_tbl");
            if (companies != null)
            {
                companies.Add(new model.cmbDummy { id = 0, name = "All" });
                cmb_companyname.ItemsSource = companies;
                cmb_companyname.SelectedValuePath = "id";
                cmb_companyname.DisplayMemberPath = "name";
            }

            var godowns = vm.GetTable("godown_master_tbl");
            if (godowns != null)
            {
                godowns.Add(new model.cmbDummy { id = 0, name = "All" });
                cmb_godown.ItemsSource = godowns;
                cmb_godown.SelectedValuePath = "id";
                cmb_godown.DisplayMemberPath = "name";
            }

            var places = vm.GetTable("place_master_tbl");
            if (places != null)
            {
                places.Add(new model.cmbDummy { id = 0, name = "All" });
                cmb_location.ItemsSource = places;
                cmb_location.SelectedValuePath = "id";
                cmb_location.DisplayMemberPath = "name";
            }
        }

        /// <summary>
        /// The default button is No. On Yes, the parent ContentControl gets a new UCHomePage, and
        /// this control is dropped with its query state.
        /// </summary>
        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                if (MessageBox.Show("Are you sure you want to Closed?", "Close",
                     MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                {
                    (this.Parent as ContentControl).Content = new UCHomePage();
                }
            }
        }

        /// <summary>
        /// Writes the row count and the summed quantity to the labels. For example, rows with qty 4
        /// and 6 show 2 and 10. Enumerable.Sum over decimal? skips nulls and gives 0 for an empty
        /// list.
        /// </summary>
        private void sum(int total, decimal? qty)
        {
            lblTotalRecords.Content = total;
            lblTotalDebitAmount.Content = qty;
        }

        private void GrdItem_PreviewKeyDown(object sender, KeyEventArgs e)
        {
        }        

        /// <summary>
        /// Uses the grid's current selection. Nothing happens when no row is selected.
        /// </summary>
        private void grdItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var selectedItem = grdItem.SelectedItem;

            if (selectedItem == null)
                return;

            // Rows built by btnSearch_Click carry item_master_id, which the check below needs
            // before the detail screen opens.
            var row = selectedItem as vw_stock_current;
            var vid = row.item_master_id;
            // Convert.ToString of a null id gives an empty string, so both a null id and 0 are
            // rejected here.
            if (!string.IsNullOrEmpty( Convert.ToString(vid)) && vid != 0)
            {
                // The same id goes into stock_tran_id here and into stock_current_tran_id inside
                // OpenEntry.
                PropGetSet.stock_tran_id = Convert.ToInt64(vid);
                OpenEntry(row, vid);
            }
        }

        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            DateTime from, to;
            // Both dates must parse before any query is built.
            if (!DateTime.TryParse(txt_from.Text, out from) || !DateTime.TryParse(txt_to.Text, out to))
                return;

            // The query is built lazily and runs against the database only when "grouped" is
            // enumerated. Both ends of the range are inclusive, and DateTime.TryParse reads the
            // picker text with the current culture, so an empty or unparsable date leaves the grid
            // as it is.
            var ds = vm.vw_stock_current.Where(r => r.tran_date >= from && r.tran_date <= to);

            // Each filter is skipped when its combo has no selection (-1) or has "All" (value
            // "0"). Item code and item name both filter on item_master_id, so choosing two
            // different items in them returns no rows.
            if (cmb_itemcode.SelectedIndex != -1 && Convert.ToString(cmb_itemcode.SelectedValue) != "0")
            {
                var id = Convert.ToInt64(cmb_itemcode.SelectedValue);
                if (ds != null)
                {
                    ds = ds.Where(r => r.item_master_id == id);
                }
            }

            if (cmb_itemtype.SelectedIndex != -1 && Convert.ToString(cmb_itemtype.SelectedValue) != "0")
            {
                var id = Convert.ToInt64(cmb_itemtype.SelectedValue);
                if (ds != null)
                {
                    ds = ds.Where(r => r.Item_Type == id);
                }
            }

            if (cmb_itemname.SelectedIndex != -1 && Convert.ToString(cmb_itemname.SelectedValue) != "0")
            {
                var id = Convert.ToInt64(cmb_itemname.SelectedValue);
                if (ds != null)
                {
                    ds = ds.Where(r => r.item_master_id == id);
                }
            }

            if (cmb_companyname.SelectedIndex != -1 && Convert.ToString(cmb_companyname.SelectedValue) != "0")
            {
                var id = Convert.ToInt64(cmb_companyname.SelectedValue);
                if (ds != null)
                {
                    ds = ds.Where(r => r.Company_Name == id);
                }
            }

            if (cmb_godown.SelectedIndex != -1 && Convert.ToString(cmb_godown.SelectedValue) != "0")
            {
                var id = Convert.ToInt64(cmb_godown.SelectedValue);
                if (ds != null)
                {
                    ds = ds.Where(r => r.godown == id);
                }
            }

            if (cmb_location.SelectedIndex != -1 && Convert.ToString(cmb_location.SelectedValue) != "0")
            {
                var id = Convert.ToInt64(cmb_location.SelectedValue);
                if (ds != null)
                {
                    ds = ds.Where(r => r.place == id);
                }
            }

            if (ds != null)
            {
                // Rows are summed per item, and only items whose total is strictly below
                // Reorder_Level_Stock are kept. For example, with a reorder level of 10, rows of 3
                // and 4 give Qty 7 and are listed, while a total of exactly 10 is left out. An
                // item with no rows in the range never appears.
                var grouped = ds.GroupBy(r => new { r.item_master_id, r.Uid, r.Name, r.Reorder_Level_Stock }).
                    Select(r => new { r.Key.item_master_id, r.Key.Uid, Qty = r.Sum(i => i.qty), r.Key.Name, r.Key.Reorder_Level_Stock })
                    .Where(r => r.Qty < r.Reorder_Level_Stock);

                // This local list hides the l_list field. Only item_master_id, Uid, qty, Name and
                // Reorder_Level_Stock are copied into each row.
                List<vw_stock_current> l_list = new List<vw_stock_current>();
                foreach (var item in grouped)
                {
                    vw_stock_current v = new vw_stock_current();
                    v.item_master_id = item.item_master_id;
                    v.Uid = item.Uid;
                    v.qty = item.Qty;
                    v.Name = item.Name;
                    v.Reorder_Level_Stock = item.Reorder_Level_Stock;
                    l_list.Add(v);
                }

                // The grid is bound to a fresh copy of the list, so it gets a new source on every
                // search.
                grdItem.ItemsSource = l_list.ToList();
                sum(l_list.Count(), l_list.Sum(r => r.qty));                
            }
            else
            {
                // This branch clears the grid whenever ds is null.
                grdItem.ItemsSource = null;
            }            
        }

        /// <summary>
        /// Syncfusion grid column generation: renames three columns, lets Name wrap, and cancels
        /// every column except Uid, Name, qty and Reorder_Level_Stock, so no other column is
        /// created.
        /// </summary>
        private void grdItem_AutoGeneratingColumn(object sender, AutoGeneratingColumnArgs e)
        {
            if (e.Column.MappingName == "Uid")
            {
                e.Column.HeaderText = "Item Id";
            }
            else if (e.Column.MappingName == "Name")
            {
                (e.Column as Syncfusion.UI.Xaml.Grid.GridTextColumn)
                    .TextWrapping = TextWrapping.Wrap;
                e.Column.HeaderText = "Item Name";
            }
            else if (e.Column.MappingName == "qty")
            {
                e.Column.HeaderText = "Available Qty";
            }
            else if (e.Column.MappingName == "Reorder_Level_Stock")
            {
            }

            if (e.Column.MappingName == "Uid" || e.Column.MappingName == "Name" || e.Column.MappingName == "qty" || e.Column.MappingName == "Reorder_Level_Stock")
            {

            }
            else
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// The same four columns for a standard WPF DataGrid. Here the other columns are still
        /// generated but set to Hidden instead of cancelled.
        /// </summary>
        private void grdItem_AutoGeneratingColumn(object sender, System.Windows.Controls.DataGridAutoGeneratingColumnEventArgs e)
        {
            if (e.PropertyName == "Uid")
            {
                e.Column.Header = "Item Id";
                e.Column.Visibility = System.Windows.Visibility.Visible;
                e.Cancel = false;
            }
            else if (e.PropertyName == "Name")
            {
                e.Column.Header = "Item Name";
                e.Column.Visibility = System.Windows.Visibility.Visible;
                e.Cancel = false;
            }
            else if (e.PropertyName == "qty")
            {
                e.Column.Header = "Available Qty";
                e.Column.Visibility = System.Windows.Visibility.Visible;
                e.Cancel = false;
            }
            else if (e.PropertyName == "Reorder_Level_Stock")
            {
                e.Column.Visibility = System.Windows.Visibility.Visible;
                e.Cancel = false;
            }

            if (e.PropertyName == "Uid" || e.PropertyName == "Name" || e.PropertyName == "qty" || e.PropertyName == "Reorder_Level_Stock")
            {

            }
            else
            {
                e.Column.Visibility = System.Windows.Visibility.Hidden;
                e.Cancel = false;
            }
        }

        /// <summary>
        /// btnSearch_Click reads neither argument, so this call and the handlers below pass null.
        /// </summary>
        private void txtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        /// <summary>
        /// Closing either date picker's calendar reruns the search with the new date.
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
        /// Enter on a selected row follows the same path as a mouse click: it checks the id, stores
        /// it and opens the detail screen.
        /// </summary>
        private void grdItem_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                var selectedItem = grdItem.SelectedItem;

                if (selectedItem == null)
                    return;

                var row = selectedItem as vw_stock_current;
                var id = row.item_master_id;

                if (!string.IsNullOrEmpty(Convert.ToString(id)) && id != 0)
                {
                    PropGetSet.stock_tran_id = Convert.ToInt64(id);
                    OpenEntry(row, id);
                }
            }
        }

        /// <summary>
        /// The id is stored before the detail control is created. A null ID becomes 0 through
        /// Convert.ToInt64. The detail control replaces this one in the parent ContentControl.
        /// </summary>
        private void OpenEntry(vw_stock_current stock_main, long? ID)
        {           
            PropGetSet.stock_current_tran_id = Convert.ToInt64(ID);
                
            (this.Parent as ContentControl).Content = new UCStockDetailReport();
        }

        /// <summary>
        /// Return is left marked unhandled, so later handlers such as grdItem_KeyUp still receive
        /// it.
        /// </summary>
        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                e.Handled = false;
            }
        }

        /// <summary>
        /// Same as the key-down handler, but for key up.
        /// </summary>
        private void Window_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                e.Handled = false;
            }
        }

        /// <summary>
        /// Reruns the search. The query itself does not read this checkbox.
        /// </summary>
        private void chk_showInfo_Click(object sender, RoutedEventArgs e)
        {
            btnSearch_Click(null, null);
        }               

        /// <summary>
        /// Resets all filters by swapping in a new instance. Its constructor and Loaded handler
        /// read the database again and restore the default date range.
        /// </summary>
        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            (this.Parent as ContentControl).Content = new UCReorderLevelReport();
        }


        /// <summary>
        /// Same confirm-and-go-home behaviour as HandleEsc, but on key up, for whatever element
        /// this handler is wired to.
        /// </summary>
        private void Grid_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                if (MessageBox.Show("Are you sure you want to Closed?", "Close",
                    MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                {
                    (this.Parent as ContentControl).Content = new UCHomePage();
                }
            }
        }

        /// <summary>
        /// Reruns the search. The query does not read this checkbox's state.
        /// </summary>
        private void chk_details_Click(object sender, RoutedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        /// <summary>
        /// Reruns the search, in the same way as the other checkbox handlers.
        /// </summary>
        private void chk_zero_entry_Click(object sender, RoutedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        /// <summary>
        /// The date texts are passed exactly as shown in the pickers, not parsed, together with the
        /// grid and the report title.
        /// </summary>
        private void print_Click(object sender, RoutedEventArgs e)
        {
            PropGetSet.PrintSetting(grdItem, "Reorder Level Report",
                txt_from.Text, txt_to.Text, true, true, 80, 0);
        }

        private void ExcelExport_Click(object sender, RoutedEventArgs e)
        {
            // Exports the grid's current view with default options. The engine that comes back is
            // handed to clsExportToExcel to save.
            ExcelExportingOptions excelOptions = new ExcelExportingOptions();
            var excelEngine = grdItem.ExportToExcel(grdItem.View, excelOptions);

            clsExportToExcel.ExportExcel(excelEngine);
        }
    }
}
