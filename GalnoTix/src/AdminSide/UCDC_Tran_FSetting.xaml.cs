/*
 * Edits the DC_tran field setting records in grditemfield the same way: load them by sequence,
 * reorder the bound list with Up and Down, and on save write the name, flags and row-based
 * sequence back to each record matched by id. GetCell, GetRow and GetVisualChild find a cell's
 * visual container. GetRow fetches the row, scrolling it into view when virtualization has not
 * built it. GetVisualChild then searches the row's visual tree for its cells presenter, and the
 * presenter yields the cell for a column index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

using GalnoTix.model;

namespace GalnoTix.AdminSide
{
    /// <summary>
    /// Interaction logic for UCDC_Tran_FSetting.xaml
    /// </summary>
    public partial class UCDC_Tran_FSetting : UserControl
    {
        private int totalrowsOfitem_master_field_setting_tbl;
        private Int64[] reserveSeq;

        // Constructor
        public UCDC_Tran_FSetting()
        {
            InitializeComponent();
            var itemfield = from a in new KDEDBContext(PropGetSet.Server).DC_tran_field_setting_tbl
                            orderby a.sequence
                            select a;
            totalrowsOfitem_master_field_setting_tbl = itemfield.ToList().Count;
            // One slot more than there are records; the loop fills the first slots with each
            // record's sequence and the last slot stays 0. A record with no sequence makes Value
            // throw.
            reserveSeq = new Int64[++totalrowsOfitem_master_field_setting_tbl];
            int i = 0;
            foreach (var a in itemfield.ToList())
            {
                reserveSeq[i] = a.sequence.Value;
                i++;
            }
            grditemfield.ItemsSource = itemfield.ToList();
        }

        //Save_Click
        private void btnsave_Click(object sender, RoutedEventArgs e)
        {
            KDEDBContext vmcontext = new KDEDBContext(PropGetSet.Server);
            // Cells are read by position: column 0 holds the id, 2 the name, 3 the visible box and
            // 4 the allow-null box. The last grid item is skipped, matching Down_click's limit.
            for (int i = 0; i < grditemfield.Items.Count - 1; i++)
            {
                DataGridCell cellId = grditemfield.GetCell(i, 0);
                DataGridCell colName = grditemfield.GetCell(i, 2);
                DataGridCell allownull = grditemfield.GetCell(i, 4);
                DataGridCell isvisible = grditemfield.GetCell(i, 3);

                TextBlock blkId = cellId.Content as TextBlock;
                TextBlock colname = colName.Content as TextBlock;
                CheckBox allowNull = allownull.Content as CheckBox;
                CheckBox isvis = isvisible.Content as CheckBox;
                Int64 Fromtblid = Convert.ToInt64(blkId.Text.ToString());
                // Only a checked box counts as true, so an unchecked or indeterminate box stores
                // 0.
                string allow_null = ((allowNull.IsChecked == true) ? "t" : "f");
                string is_visible = ((isvis.IsChecked == true) ? "t" : "f");
                DC_tran_field_setting_tbl arti = vmcontext.DC_tran_field_setting_tbl.Where(u => u.id == Fromtblid).FirstOrDefault();
                if (arti == null) continue;
                arti.name = colname.Text;
                arti.is_visible = Convert.ToInt64((is_visible == "t" ? 1 : 0));
                arti.allow_null = Convert.ToInt64(allow_null == "t" ? 1 : 0);
                arti.name = colname.Text.Trim();
                // The sequence becomes the 1-based row position; the trimmed name set just above
                // is the one stored.
                arti.sequence = (i + 1);
                vmcontext.SaveChanges();
            }
            MessageBox.Show("Setting Saved Successfully");
        }


        /// <summary>
        /// Returns null when the row cannot be fetched, when the cell is still missing after
        /// scrolling, or when any step throws, since every exception is swallowed.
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
                    // Scrolling to the row and column makes the grid build the cell, then the same
                    // generator is asked again.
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
        /// The result can still be null if the scroll does not produce a container. An index past
        /// the end makes Items[index] throw.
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
        /// Depth-first search: each child's whole subtree is searched before its next sibling, and
        /// the first match of type T is returned. If nothing matches it returns null, since T is a
        /// Visual and default(T) is null.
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
            // With 4 items the limit is 2, so index 1 moves to 2 but index 2 stays, keeping the
            // last item in place.
            int maxrowindex = grditemfield.Items.Count - 2;
            if (grditemfield.SelectedItem == null)
                return;
            var dsItemFieldSetting = grditemfield.ItemsSource as IEnumerable<DC_tran_field_setting_tbl>;
            List<DC_tran_field_setting_tbl> it = dsItemFieldSetting.ToList();
            var Idx = grditemfield.SelectedIndex;
            if (Idx < maxrowindex)
            {
                var d = grditemfield.SelectedItem as DC_tran_field_setting_tbl;
                it.RemoveAt(Idx);
                it.Insert(Idx + 1, d);
                grditemfield.ItemsSource = it;
                grditemfield.SelectedIndex = Idx + 1;
            }

        }

        private void Up_click(object sender, RoutedEventArgs e)
        {
            if (grditemfield.SelectedItem == null)
                return;

            var dsItemFieldSetting = grditemfield.ItemsSource as IEnumerable<DC_tran_field_setting_tbl>;
            List<DC_tran_field_setting_tbl> it = dsItemFieldSetting.ToList();
            var Idx = grditemfield.SelectedIndex;
            // Index 0 cannot move up. Otherwise the row swaps with the one above and stays
            // selected.
            if (Idx > 0 && Idx < it.Count)
            {
                var i = grditemfield.SelectedItem as DC_tran_field_setting_tbl;
                it.RemoveAt(Idx);
                it.Insert(Idx - 1, i);
                grditemfield.ItemsSource = it;
                grditemfield.SelectedIndex = Idx - 1;
            }
        }



    }
}
