/*
 * Edits the field settings of the cash sales transaction screen: name, visibility, allow-null and
 * display order. The constructor loads all rows ordered by sequence into grditemfield and copies
 * their sequences into reserveSeq. Up and Down move the selected item within a copied list and
 * rebind the grid to it. Save reads values from the rendered cells rather than the bound objects,
 * finds each record by id and stores the row position as the new sequence. GetCell, GetRow and
 * GetVisualChild reach cells by bringing virtualized rows into view.
 */
using GalnoTix.model_cs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Linq.Expressions;
using System.Data.Entity.Core.Objects;
using System.Windows.Media;



namespace GalnoTix.AdminSide
{
    /// <summary>
    /// Interaction logic for UCWCash_Sales_Tran_FSetting.xaml
    /// </summary>
    public partial class UCWCash_Sales_Tran_FSetting : UserControl
    {

        /// <summary>
        /// Row count of the settings table plus one; it sizes reserveSeq.
        /// </summary>
        private int totalrowsOfitem_master_field_setting_tbl;
        /// <summary>
        /// Loaded sequences in their sorted order; the extra last slot stays 0.
        /// </summary>
        private long[] reserveSeq;

        public UCWCash_Sales_Tran_FSetting()
        {
            InitializeComponent();
            // Deferred query; each ToList below runs it again against the database.
            var results = new KDEDBContext(PropGetSet.Server).wcash_sales_tran_field_setting_tbl.OrderBy(a => a.sequence);
            totalrowsOfitem_master_field_setting_tbl = results.ToList().Count;
            totalrowsOfitem_master_field_setting_tbl = this.totalrowsOfitem_master_field_setting_tbl + 1;
            reserveSeq = new long[this.totalrowsOfitem_master_field_setting_tbl];
            int cnt = 0;
            foreach (wcash_sales_tran_field_setting_tbl results_ in results.ToList())
            {
                // Value throws for a row whose sequence is null.
                reserveSeq[cnt] = results_.sequence.Value;
                cnt++;
            }
            grditemfield.ItemsSource = results.ToList();
        }
        private void btnsave_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            KDEDBContext db = new KDEDBContext(PropGetSet.Server);
            // The last grid item is not processed: with 6 items, rows 0 to 4 are saved.
            for (int cnt = 0; cnt < grditemfield.Items.Count - 1; cnt++)
            {
                // Column 1 is skipped. Columns 0 and 2 must render a TextBlock and columns 3 and 4
                // a CheckBox, or the as-casts below give null.
                DataGridCell cell_1 = DataGridExtensions.GetCell(grditemfield, cnt, 0);
                DataGridCell cell_2 = DataGridExtensions.GetCell(grditemfield, cnt, 2);
                DataGridCell cell_5 = DataGridExtensions.GetCell(grditemfield, cnt, 3);
                DataGridCell cell_6 = DataGridExtensions.GetCell(grditemfield, cnt, 4);

                TextBlock txtId = cell_1.Content as TextBlock;
                TextBlock fname = cell_2.Content as TextBlock;
                CheckBox visible = cell_5.Content as CheckBox;
                CheckBox allow_null = cell_6.Content as CheckBox;
                // Convert.ToInt64 throws on id text that is not a number.
                long id_ = Convert.ToInt64(txtId.Text);
                // Only a checked box gives "t"; unchecked and indeterminate both become "f" and
                // are then stored as 0.
                string visible_ = visible.IsChecked == true ? "t" : "f";
                string allow_null_ = allow_null.IsChecked == true ? "t" : "f";

                wcash_sales_tran_field_setting_tbl fieldSetting = db.wcash_sales_tran_field_setting_tbl.FirstOrDefault(u => u.id == id_);
                if (fieldSetting == null) continue;
                fieldSetting.name = fname.Text;
                fieldSetting.is_visible = Convert.ToInt64(visible_ == "t" ? 1 : 0);
                fieldSetting.allow_null = Convert.ToInt64(allow_null_ == "t" ? 1 : 0);
                // The stored order comes from grid position, so moves made with Up and Down are
                // kept: the row at index 2 gets sequence 3.
                fieldSetting.sequence = cnt + 1;
                // Saves per row, so rows handled before a failing row stay saved.
                db.SaveChanges();

            }
            System.Windows.MessageBox.Show("Setting Saved Successfully");
        }

        /// <summary>
        /// Gets the row container, then its cells presenter, then the cell by index, scrolling once
        /// and retrying if the cell was not generated; any exception yields null.
        /// </summary>
        public DataGridCell GetCell(int row, int column)
        {
            try
            {
                DataGridRow rowContainer = this.GetRow(row);

                if (rowContainer != null)
                {
                    DataGridCellsPresenter presenter = GetVisualChild<DataGridCellsPresenter>(rowContainer);

                    // try to get the cell but it may possibly be virtualized
                    DataGridCell cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(column);
                    if (cell == null)
                    {
                        // now try to bring into view and retreive the cell
                        grditemfield.ScrollIntoView(rowContainer, this.grditemfield.Columns[column]);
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

        public DataGridRow GetRow(int index)
        {
            // ContainerFromIndex returns null for a row that has not been generated, as happens
            // under virtualization.
            DataGridRow row = (DataGridRow)this.grditemfield.ItemContainerGenerator.ContainerFromIndex(index);
            if (row == null)
            {
                // may be virtualized, bring into view and try again
                this.grditemfield.UpdateLayout();
                // Items[index] throws when index is out of range.
                this.grditemfield.ScrollIntoView(this.grditemfield.Items[index]);
                row = (DataGridRow)this.grditemfield.ItemContainerGenerator.ContainerFromIndex(index);
            }
            return row;
        }

        /// <summary>
        /// Depth-first search returning the first descendant of type T in child order, or null when
        /// there is none.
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


        private void Down_click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Down moves an item only while its index is below Count - 2: with 6 items, indices 0
            // to 3 move, so nothing is pushed into the last slot, which the save loop skips.
            var maxcount = grditemfield.Items.Count - 2;
            var dataGrid = this.grditemfield;
            if (dataGrid.SelectedItem == null)
            {
                return;
            }
            // A copy of the current source; rebinding to it gives a new list of the same entity
            // objects.
            var List = (this.grditemfield.ItemsSource as IEnumerable<wcash_sales_tran_field_setting_tbl>).ToList();
            var rowIndex = dataGrid.SelectedIndex;
            if (rowIndex < maxcount)
            {
                var selectedItem = dataGrid.SelectedItem as wcash_sales_tran_field_setting_tbl;

                List.RemoveAt(rowIndex);
                List.Insert(rowIndex + 1, selectedItem);

                grditemfield.ItemsSource = List;


                // Reselecting the moved item lets repeated clicks keep moving it.
                dataGrid.SelectedIndex = rowIndex + 1;


            }
        }
        private void Up_click(object sender, System.Windows.RoutedEventArgs e)
        {
            var dataGrid = this.grditemfield;
            if (dataGrid.SelectedItem == null)
            {
                return;
            }
            var List = (this.grditemfield.ItemsSource as IEnumerable<wcash_sales_tran_field_setting_tbl>).ToList();
            var rowIndex = dataGrid.SelectedIndex;
            // The first row cannot move up.
            if (rowIndex > 0 && rowIndex < List.Count)
            {
                var selectedItem = dataGrid.SelectedItem as wcash_sales_tran_field_setting_tbl;

                List.RemoveAt(rowIndex);
                List.Insert(rowIndex - 1, selectedItem);

                grditemfield.ItemsSource = List;

                dataGrid.SelectedIndex = rowIndex - 1;
            }
        }
    }
}
