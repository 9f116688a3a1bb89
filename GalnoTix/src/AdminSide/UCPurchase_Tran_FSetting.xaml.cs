/*
 * Lets an administrator edit the purchase transaction field settings. The constructor loads every
 * row of purchase_tran_field_setting_tbl, ordered by sequence, into the grditemfield grid.
 * Up_click and Down_click reorder rows only in memory by rebuilding the bound list, and
 * btnsave_Click writes each row's name, visibility, null permission and on-screen position back to
 * the database. Nothing reaches the database until Save is clicked. GetRow, GetVisualChild and
 * GetCell form a chain that realizes a row container, finds its cells presenter in the visual tree
 * and returns the cell at a column index.
 */
using GalnoTix.model;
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
    /// Interaction logic for UCPurchase_Tran_FSetting.xaml
    /// </summary>
    public partial class UCPurchase_Tran_FSetting : UserControl
    {
        /// <summary>
        /// After the constructor runs this holds the loaded row count plus one, and it sizes
        /// reserveSeq.
        /// </summary>
        int totalrowsOfitem_master_field_setting_tbl = 0;

        /// <summary>
        /// Holds one slot per loaded row in sequence order, plus one extra slot that stays 0; e.g.
        /// sequences 1, 2, 3 give {1, 2, 3, 0}.
        /// </summary>
        long[] reserveSeq;//for reserve the copy of seq

        #region UserControl-related
        public UCPurchase_Tran_FSetting()
        {
            InitializeComponent();
            var q = (from a in new KDEDBContext(PropGetSet.Server).purchase_tran_field_setting_tbl
                     orderby a.sequence
                     select a);

            // Each ToList call enumerates the query separately, so the count, the copied sequences
            // and the grid rows come from three separate reads.
            totalrowsOfitem_master_field_setting_tbl = q.ToList().Count;
            // The pre-increment makes the array one longer than the row count.
            reserveSeq = new long[++totalrowsOfitem_master_field_setting_tbl];

            int index = 0;
            foreach (var col in q.ToList())
            {
                reserveSeq[index] = (long)col.sequence;
                index++;
            }

            // A List is bound here, which is what lets Up_click and Down_click cast ItemsSource
            // back to an IEnumerable of the row type.
            grditemfield.ItemsSource = q.ToList();
        }
        #endregion UserControl-related
        private void btnsave_Click(object sender, RoutedEventArgs e)
        {
            KDEDBContext _db = new KDEDBContext(PropGetSet.Server);

            // Items.Count - 1 leaves out the last grid item, the new-item row. Each row's position
            // i becomes its stored sequence, so the order on screen is saved as 1..n.
            for (int i = 0; i < grditemfield.Items.Count - 1; i++)
            {
                DataGridCell cell_Id = grditemfield.GetCell(i, 0);//0 is column of Id
                DataGridCell cell_name = grditemfield.GetCell(i, 2);//2 is column of name
                DataGridCell cell_isvisi = grditemfield.GetCell(i, 3);//3 is column of isvisible
                DataGridCell cell_null = grditemfield.GetCell(i, 4);//4 is column of allow_null

                // The casts expect display-mode cells holding a TextBlock and CheckBoxes; any
                // other content gives null here.
                TextBlock cellcontent_Id = cell_Id.Content as TextBlock;
                TextBlock cellcontent_name = cell_name.Content as TextBlock;
                CheckBox chkBox_isvisi = cell_isvisi.Content as CheckBox;
                CheckBox chkBox_null = cell_null.Content as CheckBox;

                long Fromtblid = Convert.ToInt64(cellcontent_Id.Text);

                String isvisi = "";
                String allow_null = "";

                // IsChecked is nullable, so an indeterminate box counts as unchecked and yields
                // "f", which is stored as 0.
                if (chkBox_isvisi.IsChecked == true)
                {
                    isvisi = "t";
                }
                else
                {
                    isvisi = "f";
                }

                if (chkBox_null.IsChecked == true)
                {
                    allow_null = "t";
                }
                else
                {
                    allow_null = "f";
                }

                // Rows are matched by the id shown in column 0, not by their position in the grid.
                var query = _db.purchase_tran_field_setting_tbl
                              .Where(u => u.id == Fromtblid)
                              .FirstOrDefault();

                // A grid id with no database row is skipped, and that row gets no sequence update.
                if (query == null) continue;

                query.name = cellcontent_name.Text;
                query.is_visible =Convert.ToInt64(isvisi =="t"?1: 0);
                query.allow_null = Convert.ToInt64(allow_null=="t"?1: 0);
                // This trimmed text is what gets stored, because it overwrites the untrimmed name
                // assigned above.
                query.name = cellcontent_name.Text.Trim();
                query.sequence = i+1;

                // Saving inside the loop commits each row on its own, so an exception part way
                // through leaves the earlier rows already written.
                _db.SaveChanges();
            }
            MessageBox.Show("Setting Saved Successfully");
        }

        /// <summary>
        /// Returns null when the row cannot be realized, or when any exception is thrown during the
        /// lookup, because the catch swallows it.
        /// </summary>
        public DataGridCell GetCell(int row, int column)
        {
            try
            {
                DataGridRow rowContainer = GetRow(row);

                if (rowContainer != null)
                {
                    // The cells presenter lives inside the row's template, so it is found by
                    // walking the row's visual tree.
                    DataGridCellsPresenter presenter = GetVisualChild<DataGridCellsPresenter>(rowContainer);

                    // try to get the cell but it may possibly be virtualized
                    DataGridCell cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(column);
                    if (cell == null)
                    {
                        // now try to bring into view and retreive it
                        grditemfield.ScrollIntoView(rowContainer, grditemfield.Columns[column]);
                        cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(column);
                    }

                    return cell;
                }
            }
            catch (Exception) { }

            return null;
        }

        /// <summary>
        /// Under virtualization, rows outside the viewport have no container. Forcing layout and
        /// scrolling the item into view creates one so the second lookup can succeed; if it still
        /// fails, null is returned.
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
        /// Searches depth-first below parent, without testing parent itself, and returns the first
        /// descendant assignable to T in child order, or null if there is none.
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
                    // Recurses into a child only when the child itself is not a T.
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
            // Items.Count includes the new-item row, so Count - 2 is the index of the last data
            // row. For example, 3 data rows give Count 4 and maxrow 2, so only indices 0 and 1 can
            // move down.
            var maxrow = grditemfield.Items.Count -2;
            var grid = grditemfield;

            if (grid.SelectedItem == null) return;

            var items = grditemfield.ItemsSource as IEnumerable<purchase_tran_field_setting_tbl>;
            var itemList = items.ToList();
            var index = grid.SelectedIndex;

            if (index < maxrow)
            {
                var selected = (grid.SelectedItem as purchase_tran_field_setting_tbl);
                // Removing and then inserting at index + 1 swaps the selected item with the one
                // below it.
                itemList.RemoveAt(index);
                itemList.Insert(index + 1, selected);

                // Reassigning ItemsSource rebinds the grid in the new order. The selection is then
                // set again so the moved row stays selected.
                grditemfield.ItemsSource = itemList;
                grid.SelectedIndex = index + 1;
            }
        }

        private void Up_click(object sender, RoutedEventArgs e)
        {
            var grid = grditemfield;

            if (grid.SelectedItem == null) return;

            var items = grditemfield.ItemsSource as IEnumerable<purchase_tran_field_setting_tbl>;
            var itemList = items.ToList();
            // For example, with 3 data rows, index 2 moves to 1, while index 0 and the new-item
            // row are left as they are.
            var index = grid.SelectedIndex;

            // Row 0 cannot move up, and the new-item row is not in the list.
            if (index > 0 && index < itemList.Count)
            {
                var selected = (grid.SelectedItem as purchase_tran_field_setting_tbl);
                // Mirrors Down_click: removing and then inserting at index - 1 swaps the item with
                // the one above it.
                itemList.RemoveAt(index);
                itemList.Insert(index - 1, selected);

                grditemfield.ItemsSource = itemList;
                grid.SelectedIndex = index - 1;
            }
        }


    }
}
