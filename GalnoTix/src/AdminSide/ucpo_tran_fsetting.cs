/*
 * Edits PO_tran_field_setting_tbl rows, covering their names, their visible and allow-null flags,
 * and their order. The constructor loads the rows sorted by sequence, copies the existing
 * sequences into reserveSeq and binds the grid. Up_click and Down_click reorder the bound list.
 * btnsave_Click walks the grid in display order, reads values from the rendered cells via GetCell,
 * GetRow and GetVisualChild, and writes each row's position back as its sequence.
 */
using GalnoTix.model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace GalnoTix.AdminSide
{
    /// <summary>
    /// Interaction logic for UCPO_Tran_FSetting.xaml
    /// </summary>
    public partial class UCPO_Tran_FSetting : UserControl
    {
        int totalrowsOfitem_master_field_setting_tbl;
        long[] reserveSeq;
        public UCPO_Tran_FSetting()
        {
            InitializeComponent();
            // The query is not run here; each ToList below runs it against the database
            // separately.
            var fieldRecords = from a in new KDEDBContext(PropGetSet.Server).PO_tran_field_setting_tbl orderby a.sequence select a;
            totalrowsOfitem_master_field_setting_tbl = (fieldRecords).ToList().Count;
            // The pre-increment makes the array one slot longer than the row count: 4 rows give
            // length 5, and the last slot stays 0 after the loop.
            reserveSeq = new long[++totalrowsOfitem_master_field_setting_tbl];
            int i = 0;
            foreach (var item_set in (fieldRecords).ToList())
            {
                // .Value throws if any loaded sequence is null.
                reserveSeq[i] = item_set.sequence.Value;
                i++;
            }
            grditemfield.ItemsSource = (fieldRecords).ToList();
        }
        private void btnsave_Click(object sender, RoutedEventArgs e)
        {
            var db = new KDEDBContext(PropGetSet.Server);

            // The last grid item is not read. Column 1 is not used: the id comes from column 0,
            // the name from column 2, and the two check boxes from columns 3 and 4.
            for (int j = 0; j < grditemfield.Items.Count - 1; j++)
            {
                var selectedcell = grditemfield.GetCell(j, 0);
                var selectedcellname = grditemfield.GetCell(j, 2);
                var cellVisible = grditemfield.GetCell(j, 3);
                var allow_null = grditemfield.GetCell(j, 4);

                var txtfrom_tbl_id = selectedcell.Content as TextBlock;
                var txtname = selectedcellname.Content as TextBlock;
                var chkIsVisible = cellVisible.Content as CheckBox;
                var chkAllow_null = allow_null.Content as CheckBox;

                long Fromtblid = Convert.ToInt64(txtfrom_tbl_id.Text);
                var isvisible = chkIsVisible.IsChecked == true ? "t" : "f";
                var allowNull = chkAllow_null.IsChecked == true ? "t" : "f";
                
                var r = (from a in db.PO_tran_field_setting_tbl where a.id == Fromtblid select a).FirstOrDefault();
                if (r == null) continue;
                r.name = txtname.Text;
                // Checked boxes are stored as 1 and unchecked ones as 0.
                r.is_visible = Convert.ToInt64(isvisible == "t" ? 1 : 0);
                r.allow_null = Convert.ToInt64(allowNull == "t" ? 1 : 0);
                // This trimmed assignment overrides the untrimmed one above, so the stored name
                // has no surrounding spaces.
                r.name = txtname.Text.Trim();
                // The sequence follows display position, so a row moved to the top and saved gets
                // sequence 1 and the rows below it follow from 2.
                r.sequence = j + 1 ;
                // Each row is committed separately, so a failure later in the loop leaves earlier
                // rows saved.
                db.SaveChanges();
            }
            MessageBox.Show("Setting Saved Successfully");
        }
        /// <summary>
        /// Finds the row, then the cells presenter inside it, then the cell at column, scrolling
        /// the column into view when the cell isn't generated yet. Every exception is swallowed and
        /// turned into a null result.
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
        /// A null container means the row isn't generated; UpdateLayout plus ScrollIntoView create
        /// it before the second lookup, and an index beyond Items throws.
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
        /// Depth-first search that returns the first T found, checking each child before its own
        /// descendants, or null if none exists.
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
            // maxrow is two below Items.Count: with 6 items it is 4, so only indexes 0 to 3 can
            // move down.
            int maxrow = grditemfield.Items.Count - 2;
            DataGrid grid = grditemfield;
            if (grid.SelectedItem != null)
            {
                List<PO_tran_field_setting_tbl> tlist = (grditemfield.ItemsSource as IEnumerable<PO_tran_field_setting_tbl>).ToList();
                int i = grid.SelectedIndex;
                if (i < maxrow)
                {
                    PO_tran_field_setting_tbl temp = grid.SelectedItem as PO_tran_field_setting_tbl;
                    tlist.RemoveAt(i);
                    tlist.Insert((i + 1), temp);
                    // Rebinding to the new list refreshes the grid, and the selection then follows
                    // the moved item.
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
                List<PO_tran_field_setting_tbl> tlist = (grditemfield.ItemsSource as IEnumerable<PO_tran_field_setting_tbl>).ToList();
                int i = grid.SelectedIndex;
                if (i > 0 && i < tlist.Count)
                {
                    PO_tran_field_setting_tbl temp = grid.SelectedItem as PO_tran_field_setting_tbl;
                    tlist.RemoveAt(i);
                    tlist.Insert((i - 1), temp);
                    grditemfield.ItemsSource = tlist;
                    grid.SelectedIndex = i - 1;
                }
            }
        }
    }
}
