/*
 * Edits the rows of SQC_tran_field_setting_tbl in the grid grditemfield: each row's name,
 * visibility, nullability and position. Rows are loaded ordered by sequence and bound once at
 * construction. The Up and Down handlers reorder only a copied list that they rebind to the grid.
 * The save handler later turns each grid position into a 1-based sequence and writes the name and
 * flags read from the row's cells. GetRow and GetCell force virtualized containers into existence
 * so those cells can be read, and GetVisualChild finds the cells presenter inside a row.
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
    /// Interaction logic for UCSQC_Tran_FSetting.xaml
    /// </summary>
    public partial class UCSQC_Tran_FSetting : UserControl
    {
        /// <summary>
        /// Holds the loaded row count plus one, since it is pre-incremented while reserveSeq is
        /// created.
        /// </summary>
        private int totalrowsOfitem_master_field_setting_tbl;
        /// <summary>
        /// Receives the sequence of each loaded row in the same order. With 3 rows the array has
        /// length 4, and its final slot is never written.
        /// </summary>
        long[] reserveSeq;

        public UCSQC_Tran_FSetting()
        {
            InitializeComponent();

            var fieldRecords = new KDEDBContext(PropGetSet.Server).SQC_tran_field_setting_tbl.OrderBy(a => a.sequence);
            this.totalrowsOfitem_master_field_setting_tbl = fieldRecords.ToList().Count;
            this.reserveSeq = new long[++this.totalrowsOfitem_master_field_setting_tbl];
            int rowcount = 0;
            // A row whose sequence is null makes .Value throw, so every record needs a sequence.
            foreach (SQC_tran_field_setting_tbl p in fieldRecords.ToList())
            {
                this.reserveSeq[rowcount] = p.sequence.Value; rowcount++;
            }

            grditemfield.ItemsSource = fieldRecords.ToList();

        }

        private void btnsave_Click(object sender, RoutedEventArgs e)
        {
            var vm = new KDEDBContext(PropGetSet.Server);
            int rowcount = 0;
            TextBlock tableid, tablename; CheckBox chk_is_visible, chk_allow_null;
            long Fromtblid;
            string is_visibleYN, allow_nullYN;
            // Rows run from index 0 up to Items.Count minus 2, so the grid's last entry is left
            // out.
            for (int i = 0; i < grditemfield.Items.Count - 1; i++)
            {
                rowcount = i;
                tableid = grditemfield.GetCell(i, 0).Content as TextBlock;
                tablename = grditemfield.GetCell(i, 2).Content as TextBlock;


                chk_is_visible = grditemfield.GetCell(i, 3).Content as CheckBox;
                chk_allow_null = grditemfield.GetCell(i, 4).Content as CheckBox;




                // The id cell must hold a TextBlock with numeric text, or this throws.
                Fromtblid = Convert.ToInt64(tableid.Text);

                // A check box that is null or unchecked yields "f". Only true yields "t", which
                // becomes 1 when stored.
                is_visibleYN = (chk_is_visible.IsChecked == true ? true : false) == true ? "t" : "f";
                allow_nullYN = (chk_allow_null.IsChecked == true ? true : false) == true ? "t" : "f";

                // The row is looked up by the displayed id in a new context; a row with no stored
                // id, such as one added in the new-item row, is skipped.
                var Fromrows = vm.SQC_tran_field_setting_tbl.FirstOrDefault(u => u.id == Fromtblid);
                if (Fromrows == null) continue;

                Fromrows.name = tablename.Text;
                Fromrows.is_visible = Convert.ToInt64((is_visibleYN == "t" ? 1 : 0));
                Fromrows.allow_null = Convert.ToInt64((allow_nullYN == "t" ? 1 : 0));
                // The stored sequence follows the grid order: index 0 becomes 1 and index 4
                // becomes 5.
                Fromrows.sequence = rowcount + 1;
                // Each record is committed inside the loop, so rows before a failing one stay
                // saved.
                vm.SaveChanges();
            }
            MessageBox.Show("Setting Saved Successfully");
        }

        /// <summary>
        /// Any exception inside is caught and turned into a null return, as is a row whose
        /// container could not be obtained.
        /// </summary>
        public DataGridCell GetCell(int row, int column)
        {
            try
            {
                var rowContainer = GetRow(row);

                if (rowContainer != null)
                {
                    DataGridCellsPresenter presenter = GetVisualChild<DataGridCellsPresenter>(rowContainer);

                    // Try to get the cell but it may possibly be virtualized.
                    DataGridCell cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(column);
                    // A column cell that has not been generated comes back null. Scrolling that
                    // column into view generates it, then the lookup is retried.
                    if (cell == null)
                    {
                        // Now try to bring into view and retreive the cell.
                        grditemfield.ScrollIntoView(rowContainer, grditemfield.Columns[column]);
                        cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(column);
                    }
                    return cell;
                }
            }
            catch (Exception)
            {
                //Nothing to catch
            }
            return null;

        }

        public DataGridRow GetRow(int index)
        {
            // A row that is not realized has no container. The layout is refreshed and the item
            // scrolled into view before retrying, and the result can still be null.
            DataGridRow row = (DataGridRow)grditemfield.ItemContainerGenerator.ContainerFromIndex(index);
            if (row == null)
            {
                grditemfield.UpdateLayout();
                //Bring the row in visisble area.
                grditemfield.ScrollIntoView(grditemfield.Items[index]);
                row = (DataGridRow)grditemfield.ItemContainerGenerator.ContainerFromIndex(index);
            }
            return row;
        }

        /// <summary>
        /// Walks the visual tree depth-first, testing each child before descending into it. It
        /// returns the first match, or null when none exists.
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
            // Rows move down only while their index is below Items.Count minus 2. With 5 items a
            // row at index 2 moves to 3, and a row at index 3 stays put.
            int lastItemIndex = grditemfield.Items.Count - 2;
            var currentGrid = grditemfield;
            if (currentGrid.SelectedItem == null)
            { return; }

            // A new list is built from the bound items, and assigning it makes the grid redraw in
            // the new order. The database is untouched until save.
            var orgItemSource = grditemfield.ItemsSource as IEnumerable<SQC_tran_field_setting_tbl>;
            var ItemSource = orgItemSource.ToList();
            int toIndex = currentGrid.SelectedIndex;
            if (toIndex < lastItemIndex)
            {
                var temp = currentGrid.SelectedItem as SQC_tran_field_setting_tbl;
                ItemSource.RemoveAt(toIndex);
                ItemSource.Insert(toIndex + 1, temp);
                grditemfield.ItemsSource = ItemSource;
                // The selection follows the moved row so it can be moved again.
                currentGrid.SelectedIndex = toIndex + 1;
            }
        }

        private void Up_click(object sender, RoutedEventArgs e)
        {
            var currentGrid = grditemfield;
            if (currentGrid.SelectedItem == null)
            { return; }

            var orgItemSource = grditemfield.ItemsSource as IEnumerable<SQC_tran_field_setting_tbl>;
            var ItemSource = orgItemSource.ToList();
            int toIndex = currentGrid.SelectedIndex;
            // The first row cannot rise, and a selected index outside the bound list's range is
            // ignored.
            if (toIndex > 0 && toIndex < ItemSource.Count)
            {
                var temp = currentGrid.SelectedItem as SQC_tran_field_setting_tbl;
                ItemSource.RemoveAt(toIndex);
                ItemSource.Insert(toIndex - 1, temp);
                grditemfield.ItemsSource = ItemSource;
                currentGrid.SelectedIndex = toIndex - 1;
            }
        }
    }
}
