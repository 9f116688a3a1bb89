/*
 * Shows the unit-conversion field-setting rows in a data grid ordered by sequence. The user can
 * move records up or down and save their names, visibility, allow-null flags and order. The
 * constructor binds the grid to a list of the stored rows, and the move handlers rebind it to
 * reordered copies without touching the store. btnsave_Click reads every grid row except the last
 * and writes the row's position as its sequence. GetRow, GetCell and GetVisualChild locate
 * generated row and cell containers, scrolling when a container does not yet exist.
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
    /// Interaction logic for UCUnitConvert_FSetting.xaml
    /// </summary>
    public partial class UCUnitConvert_FSetting : UserControl
    {
        /// <summary>
        /// Starts as the loaded row count and is then raised by one to size the array below.
        /// </summary>
        int totalrowsOfitem_master_field_setting_tbl;
        /// <summary>
        /// Holds the sequence of each loaded row in load order; its final extra slot stays 0.
        /// </summary>
        long[] reserveSeq;
        public UCUnitConvert_FSetting()
        {
            InitializeComponent();
            // Sorting by sequence makes the grid open in the stored display order.
            var fieldRecords = new KDEDBContext(PropGetSet.Server).unit_convert_tran_field_setting_tbl.OrderBy(a => a.sequence);
            totalrowsOfitem_master_field_setting_tbl = fieldRecords.ToList().Count;
            reserveSeq = new long[++totalrowsOfitem_master_field_setting_tbl];
            int i = 0;
            foreach (var v in fieldRecords.ToList())
            {
                // .Value throws for a row whose sequence is null, so each stored row must have
                // one.
                reserveSeq[i] = v.sequence.Value;
                i++;
            }
            // A List is bound so the move handlers can copy, reorder and rebind it.
            grditemfield.ItemsSource = fieldRecords.ToList();
        }
        private void btnsave_Click(object sender, RoutedEventArgs e)
        {
            KDEDBContext kDE = new KDEDBContext(PropGetSet.Server);
            // The last grid item is left out: with 5 items, indices 0 to 3 are processed.
            for (int i = 0; i < grditemfield.Items.Count - 1; i++)
            {
                // Reads the id, name, visibility and allow-null from columns 0, 2, 3 and 4; column
                // 1 is ignored. A cell whose content is not the cast type yields null and fails
                // below.
                DataGridCell cell_0_0 = grditemfield.GetCell(i, 0);
                DataGridCell cell_1_0 = grditemfield.GetCell(i, 2);
                DataGridCell cell_2_0 = grditemfield.GetCell(i, 3);
                DataGridCell cell_3_0 = grditemfield.GetCell(i, 4);
                TextBlock tb0 = cell_0_0.Content as TextBlock;
                TextBlock tb1 = cell_1_0.Content as TextBlock;
                CheckBox cb = cell_2_0.Content as CheckBox;
                CheckBox cb1 = cell_3_0.Content as CheckBox;
                // Column 0 must hold a numeric id. A row whose id matches no unit-conversion field
                // row, such as one added in the new-item row, is skipped.
                long Fromtblid = Convert.ToInt64(tb0.Text);
                // An IsChecked of null is treated as unchecked and stored as 0.
                String istrue = (cb.IsChecked == true) ? "t" : "f";
                String istrue_1 = (cb1.IsChecked == true) ? "t" : "f";
                var EachRow = kDE.unit_convert_tran_field_setting_tbl.Where(u => u.id == Fromtblid).FirstOrDefault();
                if (EachRow == null) continue;
                EachRow.name = tb1.Text;
                EachRow.is_visible = Convert.ToInt64(((istrue == "t") ? 1 : 0));
                EachRow.allow_null = Convert.ToInt64(((istrue_1 == "t") ? 1 : 0));
                // The grid position becomes the 1-based sequence: the row at index 0 gets 1.
                EachRow.sequence = i + 1;
                // Each row is saved on its own, so rows before a later failure keep their changes.
                kDE.SaveChanges();
            }
            // Shown after the loop even when no row matched a stored id.
            MessageBox.Show("Setting Saved Successfully");
        }


        /// <summary>
        /// Returns the cell at the given row and column. Any exception, such as no presenter being
        /// found or an out-of-range column, is swallowed and gives null, and a missing row
        /// container also gives null.
        /// </summary>
        public DataGridCell GetCell(int row, int column)
        {

            try
            {

                DataGridRow rowContainer = GetRow(row);
                if (rowContainer != null)
                {
                    // Finds the row's cell presenter by a depth-first search of its visual tree.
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
        /// Returns the row container at the index, scrolling to its item when none has been
        /// generated. The result may still be null, and an index outside Items throws.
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
        /// Returns the first descendant of type T in depth-first order, checking each child before
        /// its subtree, or null if none exists.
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
            // Highest index that may move down: with 5 grid items maxRow is 3, so index 2 moves to
            // 3 but index 3 does not.
            int maxRow = grditemfield.Items.Count - 2;
            DataGrid dg = grditemfield;
            if (dg.SelectedItem == null) return;
            // Working on a new list means nothing is stored until btnsave_Click runs.
            var currentzOrder = (grditemfield.ItemsSource as IEnumerable<unit_convert_tran_field_setting_tbl>).ToList();
            
            int index = dg.SelectedIndex;
            if (index < maxRow)
            {
                unit_convert_tran_field_setting_tbl item = dg.SelectedItem as unit_convert_tran_field_setting_tbl;

                currentzOrder.RemoveAt(index);
                currentzOrder.Insert(index + 1, item);
                grditemfield.ItemsSource = currentzOrder;

                // Selection is reapplied after rebinding so it follows the moved record for the
                // next click.
                dg.SelectedIndex= index + 1;
            }
        }

        private void Up_click(object sender, RoutedEventArgs e)
        {
            DataGrid dg = grditemfield;
            if (dg.SelectedItem == null) return;
            var currentzOrder = (grditemfield.ItemsSource as IEnumerable<unit_convert_tran_field_setting_tbl>).ToList();

            int index = dg.SelectedIndex;
            // The first record cannot move up, and an index at or past the list's end, such as the
            // new-item row, is ignored.
            if (index > 0 && index < currentzOrder.Count)
            {
                unit_convert_tran_field_setting_tbl item = dg.SelectedItem as unit_convert_tran_field_setting_tbl;

                currentzOrder.RemoveAt(index);
                currentzOrder.Insert(index - 1, item);
                grditemfield.ItemsSource = currentzOrder;

                dg.SelectedIndex = index - 1;
            }
        }
    }
}
