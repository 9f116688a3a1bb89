/*
 * Lists the modules_selection rows in a grid where they can be reordered and where their names and
 * visibility flags can be saved. The constructor binds the rows, and Up_click and Down_click move
 * the selected item by rebuilding a list from ItemsSource and rebinding it. btnsave_Click walks
 * the grid rows in display order. It reads the id, name and visibility from the rendered cells
 * through GetCell, GetRow and GetVisualChild, then updates the matching database record.
 */
using GalnoTix.model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace GalnoTix.AdminSide
{
    /// <summary>
    /// Interaction logic for UCModuleSelection.xaml
    /// </summary>
    public partial class UCModuleSelection : UserControl
    {
        int totalrowsOfitem_master_field_setting_tbl;
        long[] reserveSeq;
        public UCModuleSelection()
        {
            InitializeComponent();
            // Each ToList runs this query again, so the count and the bound list come from
            // separate reads.
            var modules = from a in new KDEDBContext(PropGetSet.Server).modules_selection select a;
            totalrowsOfitem_master_field_setting_tbl = (modules).ToList().Count;
            grditemfield.ItemsSource = (modules).ToList();
        }
        private void Grid_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                switch ((e).Key)
                {
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// Stops one short of Items.Count, so the last grid item is never read; a row whose id has
        /// no matching record is skipped rather than created.
        /// </summary>
        private void btnsave_Click(object sender, RoutedEventArgs e)
        {
            var db = new KDEDBContext(PropGetSet.Server);

            for (int j = 0; j < grditemfield.Items.Count - 1; j++)
            {
                var selectedcell = grditemfield.GetCell(j, 0);
                var selectedcellname = grditemfield.GetCell(j, 1);
                var modselection_isvisible = grditemfield.GetCell(j, 2);

                var txtfrom_tbl_id = selectedcell.Content as TextBlock;
                var txtname = selectedcellname.Content as TextBlock;
                var chkIsVisible = modselection_isvisible.Content as CheckBox;

                long selid = Convert.ToInt64(txtfrom_tbl_id.Text);
                // A checked box gives "t" and is stored as 1; an unchecked one is stored as 0.
                var isvisible = chkIsVisible.IsChecked == true ? "t" : "f";
                
                var r = (from a in db.modules_selection where a.id == selid select a).FirstOrDefault();
                if (r == null) continue;
                r.name = txtname.Text;
                r.isvisible= Convert.ToInt64(isvisible == "t" ? 1 : 0);
                // Each update is committed on its own, so an exception on a later row leaves
                // earlier rows written.
                db.SaveChanges();
            }
            MessageBox.Show("Setting Saved Successfully");
        }
        /// <summary>
        /// Looks up the row container, finds its cells presenter and asks it for the cell at
        /// column. If that cell isn't generated yet, it scrolls the column into view and asks once
        /// more. Any exception, such as from an out-of-range column index, ends in null.
        /// </summary>
        public DataGridCell GetCell(int row, int column)
        {
            try
            {
                DataGridRow rowContainer = GetRow(row);
                if (rowContainer != null)
                {
                    System.Windows.Controls.Primitives.DataGridCellsPresenter presenter = GetVisualChild<System.Windows.Controls.Primitives.DataGridCellsPresenter>(rowContainer);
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
            catch (Exception){}
            return null;
        }
        /// <summary>
        /// ContainerFromIndex gives null for a row with no generated container; UpdateLayout and
        /// ScrollIntoView force one to be made before the second lookup. An index outside Items
        /// throws from Items[index], and GetCell catches that.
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
        /// Searches depth-first, testing a child before its descendants, and stops at the first
        /// match; returns null if the subtree holds no T.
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
            // maxrow is the index of the second-to-last grid item: with Items.Count 5 it is 3, so
            // indexes 0 to 2 can move down and index 3 stays put.
            int maxrow = grditemfield.Items.Count - 2;
            DataGrid grid = grditemfield;
            if (grid.SelectedItem != null)
            {
                List<modules_selection> tlist = (grditemfield.ItemsSource as IEnumerable<modules_selection>).ToList();
                int i = grid.SelectedIndex;
                if (i < maxrow)
                {
                    modules_selection temp = grid.SelectedItem as modules_selection;
                    tlist.RemoveAt(i);
                    tlist.Insert((i + 1), temp);
                    // Assigning a new list makes the grid rebuild its rows; setting SelectedIndex
                    // afterwards keeps the moved item selected.
                    grditemfield.ItemsSource = tlist;
                    grid.SelectedIndex = i + 1;
                }
            }
        }

        private void Up_click(object sender, RoutedEventArgs e)
        {
            DataGrid grid = grditemfield;
            if (grid.SelectedItem != null)
            {
                List<modules_selection> tlist = (grditemfield.ItemsSource as IEnumerable<modules_selection>).ToList();
                int i = grid.SelectedIndex;
                // Row 0 is already at the top, so nothing moves; the new-row placeholder is not in
                // the list.
                if (i > 0 && i < tlist.Count)
                {
                    modules_selection temp = grid.SelectedItem as modules_selection;
                    tlist.RemoveAt(i);
                    tlist.Insert((i - 1), temp);
                    grditemfield.ItemsSource = tlist;
                    grid.SelectedIndex = i - 1;
                }
            }
        }
    }
}
