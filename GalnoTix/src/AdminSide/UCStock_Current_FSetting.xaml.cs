/*
 * Shows the stock-current field-setting rows in a data grid. The user can reorder them with up and
 * down buttons, and the names, visibility flags, allow-null flags and order are written back. The
 * constructor loads the rows sorted by sequence and binds the grid to them. Up_click and
 * Down_click move the selected record inside a fresh copy of that list and rebind, changing only
 * the grid. btnsave_Click later walks the grid from top to bottom and stores each row's grid
 * position as its new sequence, while GetRow, GetCell and GetVisualChild locate row and cell
 * containers, scrolling to them when they have not been generated.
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
    /// Interaction logic for UCStock_Current_FSetting.xaml
    /// </summary>
    public partial class UCStock_Current_FSetting : UserControl
    {
        /// <summary>
        /// Starts as the number of loaded rows and is raised by one when the array below is sized.
        /// </summary>
        int totalrowsOfitem_master_field_setting_tbl;
        /// <summary>
        /// Holds the sequence of each loaded row in load order, with one slot more than the row
        /// count; the last slot stays 0.
        /// </summary>
        long[] reserveSeq;
        public UCStock_Current_FSetting()
        {
            InitializeComponent();
            // Rows are read ordered by sequence, so the grid opens in the stored display order.
            var fieldRecords = new KDEDBContext(PropGetSet.Server).stock_current_field_setting_tbl.OrderBy(a => a.sequence);
            totalrowsOfitem_master_field_setting_tbl = fieldRecords.ToList().Count;
            reserveSeq = new long[++totalrowsOfitem_master_field_setting_tbl];
            int i = 0;
            foreach (var v in fieldRecords.ToList())
            {
                // sequence is nullable, and .Value throws if a stored row has none, so every row
                // needs a sequence.
                reserveSeq[i] = v.sequence.Value;
                i++;
            }
            // The grid is bound to a List, which the move handlers copy, reorder and rebind.
            grditemfield.ItemsSource = fieldRecords.ToList();
        }
        private void btnsave_Click(object sender, RoutedEventArgs e)
        {
            KDEDBContext kDE = new KDEDBContext(PropGetSet.Server);
            // Stops before the last grid item, so with 5 items the indices 0 to 3 are visited.
            for (int i = 0; i < grditemfield.Items.Count - 1; i++)
            {
                // Columns 0, 2, 3 and 4 hold the id, name, visibility and allow-null; column 1 is
                // not read. Each cell's content must match its cast, or the null from as fails
                // below.
                DataGridCell cell_0_0 = grditemfield.GetCell(i, 0);
                DataGridCell cell_1_0 = grditemfield.GetCell(i, 2);
                DataGridCell cell_2_0 = grditemfield.GetCell(i, 3);
                DataGridCell cell_3_0 = grditemfield.GetCell(i, 4);
                TextBlock tb0 = cell_0_0.Content as TextBlock;
                TextBlock tb1 = cell_1_0.Content as TextBlock;
                CheckBox cb = cell_2_0.Content as CheckBox;
                CheckBox cbAllowNull = cell_3_0.Content as CheckBox;
                // Column 0 holds the record id, and it must parse as a number. A row whose id
                // matches no stored row, such as one added in the new-item row, is skipped.
                long Fromtblid = Convert.ToInt64(tb0.Text);
                // A checkbox whose IsChecked is null counts as unchecked and stores 0.
                String istrue = (cb.IsChecked == true) ? "t" : "f";
                var EachRow = kDE.stock_current_field_setting_tbl.Where(u => u.id == Fromtblid).FirstOrDefault();
                if (EachRow == null) continue;
                EachRow.name = tb1.Text;
                EachRow.is_visible = Convert.ToInt64(((istrue == "t") ? 1 : 0));
                EachRow.allow_null = cbAllowNull.IsChecked == true ? 1 : 0;
                // The grid position becomes the 1-based stored order: the row at index 0 gets
                // sequence 1, and index 3 gets 4.
                EachRow.sequence = i + 1;
                // Saving per row means rows before a failing one stay written if a later row
                // throws.
                kDE.SaveChanges();
            }
            // Shown once after the loop, even when no row matched a stored id.
            MessageBox.Show("Setting Saved Successfully");
        }

      
        /// <summary>
        /// Returns the cell at a row and column index. It returns null when the row has no
        /// container or when any step throws, such as a missing presenter or an out-of-range
        /// column.
        /// </summary>
        public DataGridCell GetCell(int row, int column)
        {

            try
            {

                DataGridRow rowContainer = GetRow(row);
                if (rowContainer != null)
                {
                    // The presenter holds the row's cell containers, and GetVisualChild finds it
                    // by searching the row's visual tree.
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
        /// Returns the row container at the index, scrolling to the item when no container has been
        /// generated. It can still return null, and an index outside Items throws.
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
        /// Searches depth-first and returns the first descendant of type T, testing each child
        /// before its own subtree; returns null when there is none.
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
                    child = GetVisualChild<T>(v);
                if (child != null)
                    break;
            }
            return child;
        }

        private void Down_click(object sender, RoutedEventArgs e)
        {
            // Highest index that can still move down: with 5 grid items maxRow is 3, so index 2
            // moves to 3 while index 3 stays.
            int maxRow = grditemfield.Items.Count - 2;
            DataGrid dg = grditemfield;
            if (dg.SelectedItem == null) return;
            // Reordering works on a new list, so the stored order changes only when btnsave_Click
            // runs.
            var currentzOrder = (grditemfield.ItemsSource as IEnumerable<stock_current_field_setting_tbl>).ToList();
            
            int index = dg.SelectedIndex;
            if (index < maxRow)
            {
                stock_current_field_setting_tbl item = dg.SelectedItem as stock_current_field_setting_tbl;

                currentzOrder.RemoveAt(index);
                currentzOrder.Insert(index + 1, item);
                grditemfield.ItemsSource = currentzOrder;

                // Set after rebinding so the selection follows the moved record and another click
                // moves it again.
                dg.SelectedIndex= index + 1;
            }
        }

        private void Up_click(object sender, RoutedEventArgs e)
        {
            DataGrid dg = grditemfield;
            if (dg.SelectedItem == null) return;
            var currentzOrder = (grditemfield.ItemsSource as IEnumerable<stock_current_field_setting_tbl>).ToList();

            int index = dg.SelectedIndex;
            // Index 0 cannot move up, and an index at or past the list's end, such as the new-item
            // row, is left alone.
            if (index > 0 && index < currentzOrder.Count)
            {
                stock_current_field_setting_tbl item = dg.SelectedItem as stock_current_field_setting_tbl;

                currentzOrder.RemoveAt(index);
                currentzOrder.Insert(index - 1, item);
                grditemfield.ItemsSource = currentzOrder;

                dg.SelectedIndex = index - 1;
            }
        }
    }
}
