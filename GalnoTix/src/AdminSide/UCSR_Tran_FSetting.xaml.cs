/*
 * Lets a user rename, flag and reorder the rows of SR_tran_field_setting_tbl in a grid and write
 * the result back. The constructor loads every row, ordered by sequence, into grditemfield.
 * Up_click and Down_click swap the selected row with a neighbour by replacing ItemsSource with a
 * new list. btnsave_Click then walks the grid in its displayed order and stores each row's name,
 * flags and position. A new order exists only in the grid until save is clicked.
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
    /// Interaction logic for UCSR_Tran_FSetting.xaml
    /// </summary>
    public partial class UCSR_Tran_FSetting : UserControl
    {
        /// <summary>
        /// After the constructor runs, this holds the row count plus one, because the prefix
        /// increment below raises it before it sizes reserveSeq.
        /// </summary>
        int totalrowsOfitem_master_field_setting_tbl;
        /// <summary>
        /// Holds the loaded sequence values in query order; it has one slot more than there are
        /// rows, and that last slot stays 0.
        /// </summary>
        long[] reserveSeq;
        public UCSR_Tran_FSetting()
        {
            InitializeComponent();
            var cn = new KDEDBContext(PropGetSet.Server);
            var QueryResult = from p in cn.SR_tran_field_setting_tbl
                              orderby p.sequence
                              select p;
            // The query goes to the database on this ToList call and on each of the two below, so
            // the count, the sequence copy and the grid source come from three separate reads.
            totalrowsOfitem_master_field_setting_tbl = QueryResult.ToList().Count;
            reserveSeq = new long[++totalrowsOfitem_master_field_setting_tbl];
            int t = 0;
            foreach (var orderdata in QueryResult.ToList())
            {
                reserveSeq[t] = (long)orderdata.sequence;
                t++;
            }
            // btnsave_Click does not use these objects: it reloads each row by id in a new context
            // and copies values from the grid cells.
            grditemfield.ItemsSource = QueryResult.ToList();
        }

        private void btnsave_Click(object sender, RoutedEventArgs e)
        {
            var cn = new KDEDBContext(PropGetSet.Server);
            // The loop stops one short of Items.Count, so the last grid item is never written. i
            // is the displayed position and becomes the stored sequence, so after moves the saved
            // sequences run 1, 2, 3… in grid order.
            for (int i = 0; i < grditemfield.Items.Count - 1; i++)
            {
                // Cells come from grditemfield.GetCell, not from this control's GetCell. Columns
                // are read by position (0 id, 2 name, 3 visible, 4 allow null), so reordering the
                // grid's columns changes what gets saved.
                DataGridCell cellid_r1 = grditemfield.GetCell(i, 0);
                DataGridCell cellfield_name = grditemfield.GetCell(i, 2);

                DataGridCell cellis_visible = grditemfield.GetCell(i, 3);
                DataGridCell cellallow_null = grditemfield.GetCell(i, 4);

                TextBlock txtCellId = cellid_r1.Content as TextBlock;
                TextBlock txtCellFieldName = cellfield_name.Content as TextBlock;

                CheckBox chkgrd_1 = cellis_visible.Content as CheckBox;
                CheckBox chkgrd_2 = cellallow_null.Content as CheckBox;

                // Id text that is not a whole number makes Convert.ToInt64 throw; nothing catches
                // it, so the loop stops there, while rows already committed stay saved.
                var fieldId = Convert.ToInt64(txtCellId.Text);
                // Only a checked box gives "t"; unchecked and indeterminate (null) both give "f",
                // which is stored as 0 below.
                var is_visible_check = chkgrd_1.IsChecked == true ? "t" : "f";
                var allow_null_check = chkgrd_2.IsChecked == true ? "t" : "f";
                var itemMDetails = (cn.SR_tran_field_setting_tbl.Where(Qur => Qur.id == fieldId).Select(x => x)).FirstOrDefault();
                // A grid row whose id matches no database row is skipped without any message.
                if (itemMDetails == null) continue;

                itemMDetails.name = txtCellFieldName.Text;
                itemMDetails.is_visible = Convert.ToInt64(is_visible_check == "t" ? 1 : 0);
                itemMDetails.allow_null = Convert.ToInt64(allow_null_check == "t" ? 1 : 0);
                itemMDetails.sequence = i + 1;
                // Each row is committed on its own, so one update round trip is sent per row.
                cn.SaveChanges();
            }
            MessageBox.Show("Setting Saved Successfully");

        }


        /// <summary>
        /// Returns the cell container at row and column, or null. It gets the row through GetRow,
        /// finds that row's DataGridCellsPresenter with GetVisualChild, and asks the presenter's
        /// generator for the column. If that is null, it scrolls the cell into view and asks once
        /// more. Any exception, such as a null presenter or an out-of-range column, is swallowed
        /// and yields null.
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
        /// Returns the row container at index, or null if it still has not been generated after one
        /// layout pass and scroll. An index outside Items throws from the Items indexer.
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
        /// Searches depth-first below parent, not including parent itself. Each child is tested
        /// before its own subtree, and the first T found in child order is returned, or null when
        /// there is none.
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
            // The last grid item sits at Items.Count - 1, so allowing moves only while index <
            // Count - 2 keeps rows out of that final slot, matching the save loop. Example: with 5
            // items the limit is 3, so index 2 moves to 3 but index 3 stays put.
            var lastItemIndex = grditemfield.Items.Count - 2;
            DataGrid DataGrid1 = grditemfield;
            if (DataGrid1.SelectedItem == null)
                return;

            var _ViewModel = grditemfield.ItemsSource as IEnumerable<SR_tran_field_setting_tbl>;


            // The move is done on a copy, and the copy then replaces ItemsSource, so the grid
            // regenerates its rows from the new order.
            var _DataList = _ViewModel.ToList();

            int index = DataGrid1.SelectedIndex;
            if (index < lastItemIndex)
            {
                var row = DataGrid1.SelectedItem as SR_tran_field_setting_tbl;

                _DataList.RemoveAt(index);
                _DataList.Insert(index + 1, row);
                grditemfield.ItemsSource = _DataList;
                // Reselecting the moved row lets repeated clicks keep moving the same row.
                DataGrid1.SelectedIndex = index + 1;
            }
        }

        private void Up_click(object sender, RoutedEventArgs e)
        {
            DataGrid DataGrid1 = grditemfield;
            if (DataGrid1.SelectedItem == null)
                return;

            var _ViewModel = grditemfield.ItemsSource as IEnumerable<SR_tran_field_setting_tbl>;

            var _DataList = _ViewModel.ToList();

            int index = DataGrid1.SelectedIndex;
            // Index 0 cannot move up; the upper bound keeps RemoveAt inside the list.
            if (index > 0 && index < _DataList.Count)
            {
                var row = DataGrid1.SelectedItem as SR_tran_field_setting_tbl;
                _DataList.RemoveAt(index);
                _DataList.Insert(index - 1, row);
                grditemfield.ItemsSource = _DataList;
                DataGrid1.SelectedIndex = index - 1;
            }
        }
    }
}
