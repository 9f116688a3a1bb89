/*
 * Lets an administrator rename, show or hide, and reorder the columns of the expiry report, stored
 * in expiry_report_field_setting_tbl. Rows are loaded in sequence order and bound to the grid as a
 * List. Up_click and Down_click move the selected row within a new copy of that list, and nothing
 * is written until btnsave_Click. On save, each grid row's position becomes its sequence, together
 * with the name and visible flag read from its cells. GetRow, GetCell and GetVisualChild locate
 * row and cell containers that virtualization may not have generated.
 */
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
    /// <summary>
    /// Interaction logic for UCExpiryReport_FSetting.xaml
    /// </summary>
    public partial class UCExpiryReport_FSetting : UserControl
    {
        /// <summary>
        /// Ends up as the record count plus one; it is used only to size reserveSeq.
        /// </summary>
        int totalrowsOfitem_master_field_setting_tbl;
        /// <summary>
        /// Holds the loaded sequence of each row in grid order, plus one trailing slot left at
        /// zero.
        /// </summary>
        Int64[] reserveSeq;
        public UCExpiryReport_FSetting()
        {
            InitializeComponent();
            // The rows are sorted by sequence so the grid opens in the saved order; every ToList
            // call below re-executes this query.
            var list2 = new KDEDBContext(PropGetSet.Server).expiry_report_field_setting_tbl.OrderBy(a => a.sequence);
            int incr;
            totalrowsOfitem_master_field_setting_tbl = list2.ToList().Count;
            // Incrementing first leaves room for one extra slot beyond the row count, e.g. 6 rows
            // give a length of 7.
            reserveSeq = new Int64[++totalrowsOfitem_master_field_setting_tbl];
            incr = 0;
            foreach (var item in list2.ToList())
            {
                // This throws if any row has a null sequence.
                reserveSeq[incr] = item.sequence.Value;

                incr = incr + 1;
            }
            // The grid is bound to a List so the move handlers can cast ItemsSource to IEnumerable
            // of the entity and copy it.
            grditemfield.ItemsSource = list2.ToList();
        }
        private void btnsave_Click(object sender, RoutedEventArgs e)
        {
            // The single context tracks every row found in the loop, and each SaveChanges call
            // writes the edits made so far.
            KDEDBContext vb = new KDEDBContext(PropGetSet.Server);
            // The last grid row is left out of the loop, matching the Count - 2 limit used by
            // Down_click.
            for (int i = 0; i < grditemfield.Items.Count - 1; i++)
            {
                // Cells are addressed by column position: 0 is the id, 2 the name and 3 the
                // visible check box.
                DataGridCell cellItemsid = grditemfield.GetCell(i, 0);
                DataGridCell cellName = grditemfield.GetCell(i, 2);
                DataGridCell cellVisible = grditemfield.GetCell(i, 3);
                grditemfield.GetCell(i, 4);
                TextBlock txtItems_Id = cellItemsid.Content as TextBlock;
                TextBlock txt_Name = cellName.Content as TextBlock;
                CheckBox chkVisible = cellVisible.Content as CheckBox;
                // Non-numeric id text makes Convert.ToInt64 throw, which ends the save partway
                // through.
                Int64 tblid = Convert.ToInt64(txtItems_Id.Text);


                // Only a checked box counts as visible; unchecked and indeterminate states both
                // store 0.
                string isvisible = (chkVisible.IsChecked == true) ? "t" : "f";
                var item_master_field = vb.expiry_report_field_setting_tbl.FirstOrDefault(u => u.id == tblid);
                // A row whose id is not found is skipped, but its index still counts toward the
                // sequence numbers of later rows.
                if (item_master_field == null) continue;

                // The name is stored exactly as typed, without trimming.
                item_master_field.name = txt_Name.Text;
                item_master_field.is_visible = Convert.ToInt64((isvisible == "t") ? 1 : 0);
                // allow_null is written as 1 for every saved row, whatever it held before.
                item_master_field.allow_null = 1;

                // The sequence equals the row's grid position plus one, so the order arranged with
                // Up and Down is persisted.
                item_master_field.sequence = i + 1;


                // Each row is committed on its own, so a failure on a later row keeps the rows
                // already written.
                vb.SaveChanges();

            }
            MessageBox.Show("Setting Saved Successfully");
        }
        /// <summary>
        /// Returns the requested cell, or null when the row container is missing or any exception
        /// occurs while locating it.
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
        /// Asks the generator for the row container, and if virtualization has not created it,
        /// updates layout and scrolls the item into view before trying once more.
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
        /// Recursive depth-first search that returns the first visual descendant of type T, or null
        /// if there is none.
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
            // Count - 2 is the last data row's index once the trailing grid row is counted; a row
            // at that index stays where it is.
            maxvalue = grditemfield.Items.Count - 2;
            DataGrid page = grditemfield;
            if (page.SelectedItem == null)
            {
                return;
            }
            // A copy of the bound list is reordered and then re-bound, so the grid refreshes and
            // the database is untouched.
            List<expiry_report_field_setting_tbl> rightList = (grditemfield.ItemsSource as IEnumerable<expiry_report_field_setting_tbl>).ToList();
            int currentPos = page.SelectedIndex;
            if (currentPos < maxvalue)
            {
                expiry_report_field_setting_tbl selectedItem = page.SelectedItem as expiry_report_field_setting_tbl;
                rightList.RemoveAt(currentPos);
                rightList.Insert(currentPos + 1, selectedItem);
                grditemfield.ItemsSource = rightList;
                // Keeping the moved row selected lets the user press Down again to move it
                // further.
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
            List<expiry_report_field_setting_tbl> leftList = (grditemfield.ItemsSource as IEnumerable<expiry_report_field_setting_tbl>).ToList();
            int currentPos = page.SelectedIndex;
            // Moving up needs a row above, and an index not inside the bound list is rejected.
            if (currentPos > 0 && currentPos < leftList.Count)
            {
                expiry_report_field_setting_tbl selectedItem = page.SelectedItem as expiry_report_field_setting_tbl;
                leftList.RemoveAt(currentPos);
                leftList.Insert(currentPos - 1, selectedItem);
                grditemfield.ItemsSource = leftList;
                page.SelectedIndex = currentPos - 1;

            }
        }






    }
}
