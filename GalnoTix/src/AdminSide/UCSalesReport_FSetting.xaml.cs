/*
 * Lets an administrator rename, toggle and reorder the rows of sales_report_field_setting_tbl
 * shown in the grditemfield grid. The constructor loads every row by sequence and binds it to the
 * grid. The Up and Down handlers move the selected row by rebinding a reordered copy of the list,
 * without touching the database. The save handler reads each displayed row's cells and writes back
 * the name, visibility, allow-null flag and a sequence equal to the row's one-based position.
 * GetRow, GetCell and GetVisualChild find row and cell containers in the grid, scrolling
 * virtualized ones into view when needed.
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
    /// Interaction logic for UCSalesReport_FSetting.xaml
    /// </summary>
    public partial class UCSalesReport_FSetting : UserControl
    {
        /// <summary>
        /// Row count at load; the constructor increments it while sizing reserveSeq, leaving count
        /// + 1 here.
        /// </summary>
        private int totalrowsOfitem_master_field_setting_tbl = 0;

        /// <summary>
        /// Loaded sequence values in order plus one extra slot that stays 0: sequences 1, 4 give
        /// {1, 4, 0}.
        /// </summary>
        long[] reserveSeq;
        public UCSalesReport_FSetting()
        {
            InitializeComponent();

            KDEDBContext kd1 = new KDEDBContext(PropGetSet.Server);
            // A deferred query; each ToList below runs it against the database again.
            var fieldRecords = kd1.sales_report_field_setting_tbl.OrderBy(a => a.sequence);
            totalrowsOfitem_master_field_setting_tbl = fieldRecords.ToList().Count();

            reserveSeq = new long[(totalrowsOfitem_master_field_setting_tbl += 1)];
            int i = 0;
            foreach (var item in fieldRecords.ToList())
            {
                // A null sequence makes Value throw InvalidOperationException, so the grid is
                // never bound.
                reserveSeq[i] = (item.sequence).Value;
                i = i + 1;
            }
            // Up_click and Down_click read this source back as IEnumerable of
            // sales_report_field_setting_tbl.
            grditemfield.ItemsSource = fieldRecords.ToList();
        }

      

        
        /// <summary>
        /// Saves each displayed row to the record with its id, numbering sequence by position, then
        /// shows one confirmation once every row is written.
        /// </summary>
        private void btnsave_Click(object sender, RoutedEventArgs e)
        {
          


            KDEDBContext kd1 = new KDEDBContext(PropGetSet.Server);
            // Count - 1 leaves out the grid's last item; the columns are fixed by position: id 0,
            // name 2, visible 3, allow-null 4.
            for (int i = 0; i < grditemfield.Items.Count - 1; i++)
            {
                DataGridCell cellID = grditemfield.GetCell(i, 0);
                DataGridCell cellfieldName = grditemfield.GetCell(i, 2);
                DataGridCell cellisvisible = grditemfield.GetCell(i, 3);
                DataGridCell cellallownull = grditemfield.GetCell(i, 4);
                TextBlock ID = cellID.Content as TextBlock;
                TextBlock FieldName = cellfieldName.Content as TextBlock;
                CheckBox IsVisible = cellisvisible.Content as CheckBox;
                CheckBox AllowNull = cellallownull.Content as CheckBox;
                // A non-numeric id throws FormatException, and a null cell throws
                // NullReferenceException; neither is caught, so records saved earlier in the loop
                // remain saved.
                var Fromtblid = Convert.ToInt64(ID.Text);
                // An indeterminate check box (IsChecked null) counts as unchecked.
                string visible = IsVisible.IsChecked == true ? "t" : "f";



                var trans = kd1.sales_report_field_setting_tbl.Where(u => u.id == Fromtblid).FirstOrDefault();
                // A row whose id has no record is skipped, yet i still counts it, leaving a gap in
                // the sequence numbers of later rows.
                if (trans == null) continue;
                // Stored as shown in the cell, without trimming.
                trans.name = FieldName.Text;
                trans.is_visible = Convert.ToInt64(visible == "t" ? 1 : 0);
                // Gives 1 only for IsChecked true, and 0 for both false and null.
                trans.allow_null = AllowNull.IsChecked == true ? 1 : 0;
                // One-based display position: the third displayed row gets sequence 3, whatever it
                // held before.
                trans.sequence = Convert.ToInt64((i + 1));
                // Commits this row alone, before the next row is read.
                kd1.SaveChanges();


            }

            MessageBox.Show("Setting Saved Successfully");
        }
        /// <summary>
        /// Finds the cell at row and column, or returns null when the row container is unavailable
        /// or any exception occurs, for example when no DataGridCellsPresenter is found.
        /// </summary>
        public DataGridCell GetCell(int row, int column)
        {
            try
            {
                DataGridRow rowContainer = GetRow(row);

                if (rowContainer != null)
                {
                    DataGridCellsPresenter presenter = GetVisualChild<DataGridCellsPresenter>(rowContainer);

                    // try to get the cell but it may possibly be virtualized
                    DataGridCell cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(column);
                    // The cell may be virtualized; scrolling its row and column into view lets the
                    // retry find it, but the result can still be null.
                    if (cell == null)
                    {
                        // now try to bring into view and retreive the cell
                        grditemfield.ScrollIntoView(rowContainer, grditemfield.Columns[column]);
                        cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(column);
                    }
                    return cell;
                }
            }
            catch (Exception e)
            {
              
            }
            return null;
        }
        /// <summary>
        /// Fetches the row container for an index, retrying once after a layout pass and a scroll;
        /// out-of-range indexes throw from Items[index].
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
        /// Recursive depth-first search that checks each child before its subtree and returns the
        /// first T found, or null if there is none.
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
            // With 4 data rows plus the trailing item, Count is 5 and this is 3, so rows 0 to 2
            // can move down.
            var lastItemIndex = grditemfield.Items.Count - 2;
            var grid = grditemfield;
            var selectedItem = grid.SelectedItem;
            if (selectedItem == null) return; // No selection
                // Get the list of items
                var collection = grditemfield.ItemsSource as IEnumerable<sales_report_field_setting_tbl>;
                var lst = collection.ToList();
                // Get the current index and make sure it's valid
                var index = grid.SelectedIndex;
                if (index < lastItemIndex)
                {
                    // Remove and re-insert
                    var t = grid.SelectedItem as sales_report_field_setting_tbl;
                    // Removing and then inserting one slot further moves the row below its
                    // neighbour: [A,B,C] with A selected becomes [B,A,C].
                    lst.RemoveAt(index);
                    lst.Insert(index + 1, t);
                    // Update the list and selection
                    grditemfield.ItemsSource = lst;
                    // Rebinding recreates the rows, so the selection is restored to the moved
                    // item; nothing is saved yet.
                    grid.SelectedIndex = index + 1;

                }
        }

        /// <summary>
        /// Moves the selected row up one place in a fresh copy of the list and rebinds it; the
        /// database changes only on save.
        /// </summary>
        private void Up_click(object sender, RoutedEventArgs e)
        {
            var grid = grditemfield;
            var selectedItem = grid.SelectedItem;
            if (selectedItem == null) return; // No selection
                // Get the list of items
                var collection = grditemfield.ItemsSource as IEnumerable<sales_report_field_setting_tbl>;
                var lst = collection.ToList();
                // Get the current index and make sure it's valid
                var index = grid.SelectedIndex;
                // The first row can't move up, and the blank new-item row isn't in the list.
                if (index > 0 && index < lst.Count)
                {
                    // Remove and re-insert
                    var t = grid.SelectedItem as sales_report_field_setting_tbl;
                    lst.RemoveAt(index);
                    // With B at index 1 in [A,B,C], the list becomes [B,A,C] and the selection
                    // moves to index 0.
                    lst.Insert(index - 1, t);
                    // Update the list and selection
                    grditemfield.ItemsSource = lst;
                    grid.SelectedIndex = index - 1;

                }
        }
    }
}
