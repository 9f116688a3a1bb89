/*
 * Lets a user rename, flag and reorder the rows of stock_detail_report_field_setting_tbl in a grid
 * and store the changes. The constructor fills grditemfield with all rows sorted by sequence.
 * Up_click and Down_click move the selected row one place by building a new list and assigning it
 * as ItemsSource. btnsave_Click reads each displayed row's id, name and two checkboxes from the
 * grid cells, and saves them with the row's grid position as its new sequence. GetCell, GetRow and
 * GetVisualChild dig realized containers out of the grid's visual tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace GalnoTix.AdminSide
{
    /// <summary>
    /// Interaction logic for UCStockDetailFieldSetting.xaml
    /// </summary>
    public partial class UCStockDetailFieldSetting : UserControl
    {
        /// <summary>
        /// Ends up one larger than the number of loaded rows, because the prefix increment below
        /// changes it before it is used as the array length.
        /// </summary>
        int totalrowsOfitem_master_field_setting_tbl;
        /// <summary>
        /// Holds the sequence of each loaded row in sorted order, with one extra trailing slot left
        /// at 0.
        /// </summary>
        long[] reserveSeq;
        public UCStockDetailFieldSetting()
        {
            InitializeComponent();
            var cn = new KDEDBContext(PropGetSet.Server);
            var QueryResult = from p in cn.stock_detail_report_field_setting_tbl
                              orderby p.sequence
                              select p;
            // Each ToList here and below runs the query again, so the grid source is a third,
            // separate read of the table.
            totalrowsOfitem_master_field_setting_tbl = QueryResult.ToList().Count;
            reserveSeq = new long[++totalrowsOfitem_master_field_setting_tbl];
            int t = 0;
            foreach (var orderdata in QueryResult.ToList())
            {
                reserveSeq[t] = (long)orderdata.sequence;
                t++;
            }
            // The save handler does not use these entities; it reloads each one by id in a fresh
            // context.
            grditemfield.ItemsSource = QueryResult.ToList();
        }

        private void btnsave_Click(object sender, RoutedEventArgs e)
        {
            var cn = new KDEDBContext(PropGetSet.Server);
            // The last item in Items is excluded from saving. Position i becomes sequence i + 1,
            // so the row shown first is stored as 1, the second as 2, and so on.
            for (int i = 0; i < grditemfield.Items.Count - 1; i++)
            {


                // These calls go to grditemfield.GetCell rather than the GetCell declared in this
                // class. Column indexes are fixed: 0 id, 2 name, 3 visible, 4 allow null.
                DataGridCell cellid_r1 = grditemfield.GetCell(i, 0);
                DataGridCell cellfield_name = grditemfield.GetCell(i, 2);

                DataGridCell cellis_visible = grditemfield.GetCell(i, 3);
                DataGridCell cellallow_null = grditemfield.GetCell(i, 4);

                TextBlock txtCellId = cellid_r1.Content as TextBlock;
                TextBlock txtCellFieldName = cellfield_name.Content as TextBlock;

                CheckBox chkgrd_1 = cellis_visible.Content as CheckBox;
                CheckBox chkgrd_2 = cellallow_null.Content as CheckBox;

                // A non-numeric id cell throws here and ends the save partway, while earlier rows
                // are already committed.
                var primary_id_account2 = Convert.ToInt64(txtCellId.Text);
                // IsChecked is a nullable bool, so both unchecked and indeterminate map to "f" and
                // are then stored as 0.
                var is_visible_check = chkgrd_1.IsChecked == true ? "t" : "f";
                var allow_null_check = chkgrd_2.IsChecked == true ? "t" : "f";
                var itemMDetails = (cn.stock_detail_report_field_setting_tbl.Where(Qur => Qur.id == primary_id_account2).Select(x => x)).FirstOrDefault();
                // Ids not found in the table are passed over silently.
                if (itemMDetails == null) continue;
                
                itemMDetails.name = txtCellFieldName.Text;
                itemMDetails.is_visible = Convert.ToInt64(is_visible_check == "t" ? 1 : 0);
                itemMDetails.allow_null = Convert.ToInt64(allow_null_check == "t" ? 1 : 0);
                itemMDetails.sequence = i + 1;
                // Committing inside the loop sends one round trip per row.
                cn.SaveChanges();
            }
            MessageBox.Show("Setting Saved Successfully");

        }


        /// <summary>
        /// Gives the DataGridCell for a row and column index, or null. It locates the row with
        /// GetRow and the row's cells presenter with GetVisualChild, then asks for the column's
        /// container. If that is null, it scrolls the cell into view and tries once more. All
        /// exceptions are caught and turned into a null result.
        /// </summary>
        public DataGridCell GetCell(int row, int column)
        {
            try
            {


                var rowContainer = GetRow(row);

                if (rowContainer != null)
                {
                    DataGridCellsPresenter presenter = GetVisualChild<DataGridCellsPresenter>(rowContainer);

                    // try to get the cell but it may possibly be virtualized
                    DataGridCell cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(column);
                    if (cell == null)
                    {
                        // now try to bring into view and retreive the cell
                        grditemfield.ScrollIntoView(rowContainer, grditemfield.Columns[column]);
                        cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(column);
                    }
                    return cell;
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Gives the DataGridRow at index, or null if none exists even after a layout update and a
        /// scroll to that item. An index past the item count throws from Items.
        /// </summary>
        public DataGridRow GetRow(int index)
        {
            DataGridRow row = (DataGridRow)grditemfield.ItemContainerGenerator.ContainerFromIndex(index);
            if (row == null)
            {
                // may be virtualized, bring into view and try again
                grditemfield.UpdateLayout();
                grditemfield.ScrollIntoView(grditemfield.Items[index]);
                row = (DataGridRow)grditemfield.ItemContainerGenerator.ContainerFromIndex(index);
            }
            return row;
        }

        /// <summary>
        /// Pre-order, depth-first search for the first descendant of type T, returning null when
        /// none is found; the loop breaks as soon as a match comes back from a child or its
        /// subtree.
        /// </summary>
        public static T GetVisualChild<T>(Visual parent) where T : Visual
        {
            T child = default(T);

            int numVisuals = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < numVisuals; i++)
            {
                Visual v = (Visual)VisualTreeHelper.GetChild(parent, i);
                child = v as T;
                if (child == null)
                {
                    child = GetVisualChild<T>(v);
                }
                if (child != null)
                {
                    break;
                }
            }

            return child;
        }

        private void Down_click(object sender, RoutedEventArgs e)
        {
            // Moves are allowed only while index < Count - 2, so nothing moves into the last
            // item's slot. Example: with 4 items the limit is 2, so index 1 can move to 2 and
            // index 2 cannot.
            var item_master_field_setting = grditemfield.Items.Count - 2;
            DataGrid DataGrid1 = (DataGrid)grditemfield;
            if (DataGrid1.SelectedItem == null)
                return;

            var _ViewModel = grditemfield.ItemsSource as IEnumerable<stock_detail_report_field_setting_tbl>;

          
            // Copying the list and then assigning the copy as ItemsSource makes the grid rebuild
            // its rows in the new order.
            var _DataList = _ViewModel.ToList();

            int index = DataGrid1.SelectedIndex;
            if (index < item_master_field_setting)
            {
                var row = DataGrid1.SelectedItem as stock_detail_report_field_setting_tbl;

                _DataList.RemoveAt(index);
                _DataList.Insert(index + 1, row);
                grditemfield.ItemsSource = _DataList;
                // Keeping the moved row selected lets repeated clicks carry it further.
                DataGrid1.SelectedIndex = index + 1;
            }
        }

        private void Up_click(object sender, RoutedEventArgs e)
        {
            DataGrid DataGrid1 = (DataGrid)grditemfield;
            if (DataGrid1.SelectedItem == null)
                return;

            var _ViewModel = grditemfield.ItemsSource as IEnumerable<stock_detail_report_field_setting_tbl>;

            var _DataList = _ViewModel.ToList();

            int index = DataGrid1.SelectedIndex;
            // The first row has no place above it; the upper check keeps RemoveAt in range.
            if (index > 0 && index < _DataList.Count)
            {
                var row = DataGrid1.SelectedItem as stock_detail_report_field_setting_tbl;
                _DataList.RemoveAt(index);
                _DataList.Insert(index - 1, row);
                grditemfield.ItemsSource = _DataList;
                DataGrid1.SelectedIndex = index - 1;
            }
        }
    }
}
