/*
 * Lets an administrator review the employee field settings in a grid, reorder them and save each
 * field's name, visibility, allow-null flag and order back to employee_field_setting_tbl. The
 * constructor loads the rows ordered by sequence and binds them as a List. Up_click and Down_click
 * swap the selected row with its neighbour in a fresh copy of that list and do not touch the
 * database. btnsave_Click then walks the grid rows from top to bottom, reads each row's cells by
 * column index and stores the row position as the new sequence. GetRow, GetCell and GetVisualChild
 * recover row and cell containers that virtualization may not have created yet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media;
using GalnoTix.model;
namespace GalnoTix.AdminSide
{
    /// <summary>
    /// Interaction logic for UCEmployeeFSetting.xaml
    /// </summary>
    public partial class UCEmployeeFSetting : UserControl
    {
        /// <summary>
        /// Holds the record count plus one once the constructor has run; it sizes reserveSeq.
        /// </summary>
        int totalrowsOfitem_master_field_setting_tbl;
        /// <summary>
        /// For each loaded row, column 0 holds the stored sequence and column 1 is set to 1. The
        /// array has one spare row that stays zero, so 4 rows give a 5-by-2 array.
        /// </summary>
        Int64[,] reserveSeq;
        public UCEmployeeFSetting()
        {
            InitializeComponent();
            // Ordering by sequence makes the grid start in the saved order; each ToList below runs
            // the query again.
            var list2 = new KDEDBContext(PropGetSet.Server).employee_field_setting_tbl.OrderBy(a => a.sequence);
            int incr;
            totalrowsOfitem_master_field_setting_tbl = list2.ToList().Count;
            // The pre-increment makes the array one row longer than the record count, and the
            // field keeps the incremented value.
            reserveSeq = new Int64[++totalrowsOfitem_master_field_setting_tbl, 2];
            incr = 0;
            foreach (var item in list2.ToList())
            {
                // Value requires every row to have a sequence; a null sequence throws here.
                reserveSeq[incr, 0] = item.sequence.Value;
                reserveSeq[incr, 1] = 1;
                incr = incr + 1;
            }
            // A List is bound rather than the query because Up_click and Down_click cast
            // ItemsSource back to an IEnumerable of the entity and rebuild it.
            grditemfield.ItemsSource = list2.ToList();
        }
        private void btnsave_Click(object sender, RoutedEventArgs e)
        {
            // One context serves the whole loop, so each row it finds is tracked and SaveChanges
            // writes that row's edits.
            KDEDBContext vb = new KDEDBContext(PropGetSet.Server);
            // The bound stops one short of Items.Count, so the grid's last row is never read;
            // Down_click likewise treats Count - 2 as the last movable index.
            for (int i = 0; i < grditemfield.Items.Count - 1; i++)
            {
                // Columns are read by position: 0 holds the id, 2 the name, 3 the visible check
                // box and 4 the allow-null check box. Reordering the grid's columns changes what
                // gets saved.
                DataGridCell cellItemsid = grditemfield.GetCell(i, 0);
                DataGridCell cellName = grditemfield.GetCell(i, 2);
                DataGridCell cellVisible = grditemfield.GetCell(i, 3);
                DataGridCell cellAllowNull = grditemfield.GetCell(i, 4);
                TextBlock txtItems_Id = cellItemsid.Content as TextBlock;
                TextBlock txt_Name = cellName.Content as TextBlock;
                CheckBox chkVisible = cellVisible.Content as CheckBox;
                CheckBox chkAllowNull = cellAllowNull.Content as CheckBox;
                // The id text must parse as a number; Convert.ToInt64 throws on any other text.
                Int64 tblid = Convert.ToInt64(txtItems_Id.Text);


                // An indeterminate (null) check state counts as unchecked, and the t/f strings
                // become 1 or 0 below.
                string isvisible = (chkVisible.IsChecked == true) ? "t" : "f";
                string AllowNull = (chkAllowNull.IsChecked == true) ? "t" : "f";
                var item_master_field = vb.employee_field_setting_tbl.FirstOrDefault(u => u.id == tblid);
                // A row whose id is no longer in the table is skipped but still uses up its
                // position, so the saved sequences can have gaps.
                if (item_master_field == null) continue;
                item_master_field.name = txt_Name.Text;
                item_master_field.is_visible = Convert.ToInt64((isvisible == "t") ? 1 : 0);
                item_master_field.allow_null = Convert.ToInt64((AllowNull == "t") ? 1 : 0);

                // This trimmed name is the one stored, because it replaces the value assigned
                // above.
                item_master_field.name = txt_Name.Text.Trim();
                // The sequence comes from the grid position, not the loaded value: the third row
                // saves as 3, which is how moves made with Up and Down take effect.
                item_master_field.sequence = i + 1;


                // Saving inside the loop writes each row as soon as it is read, so an exception on
                // a later row leaves the earlier rows already saved.
                vb.SaveChanges();

            }
            MessageBox.Show("Setting Saved Successfully");
        }
        /// <summary>
        /// Returns the cell at the given row and column index, or null when no row container can be
        /// produced.
        /// </summary>
        public DataGridCell GetCell(int row, int column)
        {
            DataGridRow rowContainer = GetRow(row);

            if (rowContainer != null)
            {
                // The cells presenter is found by searching the row's visual tree, because
                // DataGridRow exposes no direct list of its cells.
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
            return null;
        }

        /// <summary>
        /// Gets the row container for an item index. A virtualized row has no container, so layout
        /// is forced and the item is scrolled into view before asking again; the result can still
        /// be null.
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
        /// Searches the visual tree depth-first and returns the first descendant of type T. Each
        /// child is checked before its own descendants, and the result is null when no match
        /// exists.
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
            int maxvalue;
            // Counting the grid's trailing row, Count - 2 is the index of the last data row, which
            // cannot move further down. For example, Count 6 gives data indices 0 to 4, and only 0
            // to 3 may move.
            maxvalue = grditemfield.Items.Count - 2;
            DataGrid page = grditemfield;
            if (page.SelectedItem == null)
            {
                return;
            }
            // Copying into a new list and reassigning ItemsSource makes the grid rebind; only the
            // display order changes until Save is clicked.
            List<employee_field_setting_tbl> rightList = (grditemfield.ItemsSource as IEnumerable<employee_field_setting_tbl>).ToList();
            int currentPos = page.SelectedIndex;
            if (currentPos < maxvalue)
            {
                employee_field_setting_tbl selectedItem = page.SelectedItem as employee_field_setting_tbl;
                rightList.RemoveAt(currentPos);
                rightList.Insert(currentPos + 1, selectedItem);
                grditemfield.ItemsSource = rightList;
                // The selection follows the moved item, so repeated clicks keep moving the same
                // row.
                page.SelectedIndex = currentPos + 1;
            }
        }

        private void Up_click(object sender, RoutedEventArgs e)
        {
            DataGrid page = grditemfield;
            if (page.SelectedItem == null)
            {
                return;
            }
            List<employee_field_setting_tbl> leftList = (grditemfield.ItemsSource as IEnumerable<employee_field_setting_tbl>).ToList();
            int currentPos = page.SelectedIndex;
            // The first row cannot move up, and an index at or past the end of the bound list is
            // ignored.
            if (currentPos > 0 && currentPos < leftList.Count)
            {
                employee_field_setting_tbl selectedItem = page.SelectedItem as employee_field_setting_tbl;
                leftList.RemoveAt(currentPos);
                leftList.Insert(currentPos - 1, selectedItem);
                grditemfield.ItemsSource = leftList;
                page.SelectedIndex = currentPos - 1;
            }
        }





    }
}
