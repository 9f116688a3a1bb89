/*
 * Edits wholesales_tran_field_setting_tbl rows in grditemfield: the constructor loads them sorted
 * by sequence, the up and down buttons reorder a copy of the bound list, and saving writes each
 * grid row's name, visibility, allow-null flag and one-based position back by id. The screen also
 * carries helpers for reaching grid containers. GetRow returns a row's container, scrolling it
 * into view if virtualization has not created it. GetCell uses GetRow and GetVisualChild to reach
 * a cell through the row's DataGridCellsPresenter.
 */
using GalnoTix.model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media;

namespace GalnoTix.AdminSide
{
    public partial class UCWholeSales_Tran_FSetting : UserControl
    {
        int totalrowsOfitem_master_field_setting_tbl;
        /// <summary>
        /// Gets the loaded sequences in order plus one extra zero slot at the end.
        /// </summary>
        long[] reserveSeq;
        public UCWholeSales_Tran_FSetting()
        {
            InitializeComponent();

            var tmpexist = new KDEDBContext(PropGetSet.Server).wholesales_tran_field_setting_tbl.OrderBy(a => a.sequence);
            totalrowsOfitem_master_field_setting_tbl = tmpexist.ToList().Count;
            // With 6 rows this allocates 7 slots.
            reserveSeq = new long[++totalrowsOfitem_master_field_setting_tbl];     // reserving total zeroes in sequence as per total rows.
            int i = 0;
            foreach (var c in tmpexist.ToList())
            {
                // Value throws InvalidOperationException when a row's sequence is null.
                reserveSeq[i] = c.sequence.Value;
                i++;
            }
            grditemfield.ItemsSource = tmpexist.ToList();

        }

        private void btnsave_Click(object sender, RoutedEventArgs e)
        {

            KDEDBContext kDEDBContext = new KDEDBContext(PropGetSet.Server);

            // Only indexes below Items.Count - 1 are saved, so the last grid item is never
            // written.
            for (int i = 0; i < grditemfield.Items.Count - 1; i++)
            {
                DataGridCell tmpcolumid = grditemfield.GetCell(i, 0);
                DataGridCell tmpcolumtablename = grditemfield.GetCell(i, 2);
                DataGridCell tmpcolumisvisible = grditemfield.GetCell(i, 3);
                DataGridCell tmpcolumALW = grditemfield.GetCell(i, 4);


                var txttmpcolumid = tmpcolumid.Content as TextBlock;
                var txttmpcolumtablename = tmpcolumtablename.Content as TextBlock;
                var chktmpcolumisvisible = tmpcolumisvisible.Content as CheckBox;
                var chktmpcolumALW = tmpcolumALW.Content as CheckBox;
                // The id in column 0 picks the database row to update.
                long Fromtblid = Convert.ToInt64(txttmpcolumid.Text);
                var fromisvisible = ((chktmpcolumisvisible.IsChecked == true) ? "t" : "f");
                var fromalw = ((chktmpcolumALW.IsChecked == true) ? "t" : "f");
                wholesales_tran_field_setting_tbl M_Field = kDEDBContext.wholesales_tran_field_setting_tbl.FirstOrDefault(u => u.id == Fromtblid);
                // When the id is not found the row is skipped, and its position number is still
                // used up.
                if (M_Field == null) continue;
                M_Field.name = txttmpcolumtablename.Text;
                M_Field.is_visible = Convert.ToInt64(fromisvisible == "t" ? 1 : 0);
                M_Field.allow_null = Convert.ToInt64(fromalw == "t" ? 1 : 0);
                // Writes the one-based position, so the grid's top row gets sequence 1.
                M_Field.sequence = i + 1;
                // Saving happens inside the loop, so a later failure does not undo the rows
                // already saved.
                kDEDBContext.SaveChanges();
            }

            MessageBox.Show("Setting Saved Successfully");
        }



        /// <summary>
        /// Returns null when the row container cannot be found, or when any step throws, because
        /// the catch swallows the exception.
        /// </summary>
        public DataGridCell GetCell(int row, int column)
        {
            try
            {
                var rowContainer = GetRow(row);
                if (rowContainer != null)
                {
                    // The cells of a row sit inside its DataGridCellsPresenter, so that element is
                    // searched for first in the row's visual tree.
                    var presenter = GetVisualChild<DataGridCellsPresenter>(rowContainer);

                    // try to get the cell but it may possibly be virtualized
                    var cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(column);
                    // A cell that has not been generated yet comes back null, so the row and
                    // column are scrolled into view and the lookup is tried once more.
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
        /// Can still return null if the container does not exist even after the layout update and
        /// the scroll.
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
        /// Depth-first search that returns the first descendant of type T, checking each child
        /// before its own children, or null if none is found.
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
                    // Recurses into a child that is not a T, and stops at the first match found
                    // anywhere below it.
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

            // A row moves down only while its index is below Items.Count - 2: with 6 items, rows 0
            // to 3 can move.
            int RowMaxIndex = grditemfield.Items.Count - 2;
            var dataGrid = grditemfield;
            if (dataGrid.SelectedItem == null) return;
            // Changes are made on a copied list and take effect when it is assigned back.
            List<wholesales_tran_field_setting_tbl> itsc = (grditemfield.ItemsSource as IEnumerable<wholesales_tran_field_setting_tbl>).ToList();
            int rowIndex = dataGrid.SelectedIndex;
            if (rowIndex < RowMaxIndex)
            {
                wholesales_tran_field_setting_tbl M_Field = dataGrid.SelectedItem as wholesales_tran_field_setting_tbl;
                itsc.RemoveAt(rowIndex);
                itsc.Insert(rowIndex + 1, M_Field);
                grditemfield.ItemsSource = itsc;
                // Rebinding clears the current selection, so it is moved along with the row.
                dataGrid.SelectedIndex = rowIndex + 1;
            }
        }

        private void Up_click(object sender, RoutedEventArgs e)
        {
            var dataGrid = grditemfield;
            if (dataGrid.SelectedItem == null) return;
            List<wholesales_tran_field_setting_tbl> itsc = (grditemfield.ItemsSource as IEnumerable<wholesales_tran_field_setting_tbl>).ToList();
            int rowIndex = dataGrid.SelectedIndex;
            // Row 0 stays in place, and the index must lie inside the list.
            if (rowIndex > 0 && rowIndex < itsc.Count)
            {
                wholesales_tran_field_setting_tbl M_Field = dataGrid.SelectedItem as wholesales_tran_field_setting_tbl;
                itsc.RemoveAt(rowIndex);
                itsc.Insert(rowIndex - 1, M_Field);
                grditemfield.ItemsSource = itsc;
                dataGrid.SelectedIndex = rowIndex - 1;
            }

        }
    }
}
