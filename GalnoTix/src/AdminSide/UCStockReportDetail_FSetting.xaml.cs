/*
 * Edits the same stock_detail_report_field_setting_tbl rows as UCStockDetailFieldSetting, in a
 * grid that can be reordered. The constructor loads all rows ordered by sequence. The Up and Down
 * handlers shift the selected row by assigning a rebuilt list to ItemsSource. The save handler
 * reads every displayed row but the last from its cells and writes the name, the visible and
 * allow-null flags (1 when checked, else 0), and the displayed position as the sequence. Nothing
 * reaches the database until save is clicked.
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
    /// Interaction logic for UCStockReportDetail_FSetting.xaml
    /// </summary>
    public partial class UCStockReportDetail_FSetting : UserControl
    {
        /// <summary>
        /// After the constructor it equals the row count plus one, since the prefix increment runs
        /// before the array is sized.
        /// </summary>
        int totalrowsOfitem_master_field_setting_tbl;
        /// <summary>
        /// Holds the loaded sequence values in order, plus one final slot that keeps the default 0.
        /// </summary>
        long[] reserveSeq;
        public UCStockReportDetail_FSetting()
        {
            InitializeComponent();
            var cn = new KDEDBContext(PropGetSet.Server);
            var QueryResult = from p in cn.stock_detail_report_field_setting_tbl
                              orderby p.sequence
                              select p;
            // The query is executed anew by each ToList, here and twice below.
            totalrowsOfitem_master_field_setting_tbl = QueryResult.ToList().Count;
            reserveSeq = new long[++totalrowsOfitem_master_field_setting_tbl];
            int t = 0;
            foreach (var orderdata in QueryResult.ToList())
            {
                reserveSeq[t] = (long)orderdata.sequence;
                t++;
            }
            // Saving does not read these objects back; it looks each row up by id in a new
            // context.
            grditemfield.ItemsSource = QueryResult.ToList();
        }

        private void btnsave_Click(object sender, RoutedEventArgs e)
        {
            var cn = new KDEDBContext(PropGetSet.Server);
            // Items.Count - 1 leaves the last grid item out. i + 1 becomes the stored sequence, so
            // a row moved to the top is saved as 1.
            for (int i = 0; i < grditemfield.Items.Count - 1; i++)
            {
                // Columns are read by position: 0 id, 2 name, 3 visible, 4 allow null.
                DataGridCell cellid_r1 = grditemfield.GetCell(i, 0);
                // The cells come from grditemfield.GetCell, not from this class's GetCell.
                DataGridCell cellfield_name = grditemfield.GetCell(i, 2);

                DataGridCell cellis_visible = grditemfield.GetCell(i, 3);
                DataGridCell cellallow_null = grditemfield.GetCell(i, 4);

                TextBlock txtCellId = cellid_r1.Content as TextBlock;
                TextBlock txtCellFieldName = cellfield_name.Content as TextBlock;

                CheckBox chkgrd_1 = cellis_visible.Content as CheckBox;
                CheckBox chkAllowNull = cellallow_null.Content as CheckBox;

                // If the id text is not numeric, Convert.ToInt64 throws and the loop stops; rows
                // before it have already been committed.
                var fieldId = Convert.ToInt64(txtCellId.Text);
                var is_visible_check = chkgrd_1.IsChecked == true ? "t" : "f";
                var itemMDetails = (cn.stock_detail_report_field_setting_tbl.Where(Qur => Qur.id == fieldId).Select(x => x)).FirstOrDefault();
                // Rows whose id is not found are skipped without notice.
                if (itemMDetails == null) continue;

                itemMDetails.name = txtCellFieldName.Text;
                itemMDetails.is_visible = Convert.ToInt64(is_visible_check == "t" ? 1 : 0);
                // Unlike the visible flag, allow null is mapped straight from IsChecked: true
                // gives 1, while false or null gives 0.
                itemMDetails.allow_null = Convert.ToInt64(chkAllowNull.IsChecked == true ? 1 : 0);
                itemMDetails.sequence = i + 1;
                // Each row is saved in its own SaveChanges call.
                cn.SaveChanges();
            }
            MessageBox.Show("Setting Saved Successfully");

        }


        /// <summary>
        /// Finds the cell container at row and column, or returns null. It gets the row from GetRow
        /// and the cells presenter from GetVisualChild, then asks the presenter's generator for the
        /// column, scrolling into view and retrying once if that comes back null. Any exception
        /// inside, such as a missing presenter, also gives null.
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
        /// Returns the row container at index, or null if it is still not generated after a layout
        /// pass and a scroll. An out-of-range index throws from Items.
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
        /// Returns the first descendant of type T found depth-first, testing each child before its
        /// subtree, or null if there is none; parent itself is never a candidate.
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
            // The bound Count - 2 stops rows from moving into the final item's slot. Example: with
            // 6 items the limit is 4, so index 3 moves to 4 but index 4 does not move.
            var lastItemIndex = grditemfield.Items.Count - 2;
            DataGrid DataGrid1 = grditemfield;
            if (DataGrid1.SelectedItem == null)
                return;

            var _ViewModel = grditemfield.ItemsSource as IEnumerable<stock_detail_report_field_setting_tbl>;


            // The swap is done on a copy, and assigning the copy as ItemsSource shows the new
            // order.
            var _DataList = _ViewModel.ToList();

            int index = DataGrid1.SelectedIndex;
            if (index < lastItemIndex)
            {
                var row = DataGrid1.SelectedItem as stock_detail_report_field_setting_tbl;

                _DataList.RemoveAt(index);
                _DataList.Insert(index + 1, row);
                grditemfield.ItemsSource = _DataList;
                // Selecting the moved row again lets the user keep clicking to move it.
                DataGrid1.SelectedIndex = index + 1;
            }
        }

        private void Up_click(object sender, RoutedEventArgs e)
        {
            DataGrid DataGrid1 = grditemfield;
            if (DataGrid1.SelectedItem == null)
                return;

            var _ViewModel = grditemfield.ItemsSource as IEnumerable<stock_detail_report_field_setting_tbl>;

            var _DataList = _ViewModel.ToList();

            int index = DataGrid1.SelectedIndex;
            // Row 0 cannot go higher; the upper bound keeps RemoveAt valid.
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
