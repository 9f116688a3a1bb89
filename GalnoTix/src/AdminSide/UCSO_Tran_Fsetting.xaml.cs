/*
 * Lets an administrator rename, show or hide, mark as nullable and reorder the rows of
 * SO_tran_field_setting_tbl through the grid grditemfield. The constructor loads the rows ordered
 * by sequence and binds them to the grid. Up and Down move the selected row within a copied list
 * that replaces the grid's items source, so nothing is stored until save. Save walks the grid top
 * to bottom, reads each row's id, name and check boxes from its cells, and writes them to the
 * matching record, with the row's position becoming its 1-based sequence. GetCell, GetRow and
 * GetVisualChild fetch row and cell containers that may not have been generated yet.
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
    /// Interaction logic for UCSO_Tran_Fsetting.xaml
    /// </summary>
    public partial class UCSO_Tran_Fsetting : UserControl
    {
        /// <summary>
        /// Ends up one more than the number of loaded rows, because of the pre-increment used when
        /// reserveSeq is sized.
        /// </summary>
        private int totalrowsOfitem_master_field_setting_tbl;
        /// <summary>
        /// Holds each loaded row's sequence in load order. With 5 rows it has length 6, slots 0 to
        /// 4 are filled and the last slot stays zero.
        /// </summary>
        long[] reserveSeq;

        public UCSO_Tran_Fsetting()
        {
            InitializeComponent();

            var fieldRecords = new KDEDBContext(PropGetSet.Server).SO_tran_field_setting_tbl.OrderBy(a => a.sequence);
            this.totalrowsOfitem_master_field_setting_tbl = fieldRecords.ToList().Count;
            this.reserveSeq = new long[++this.totalrowsOfitem_master_field_setting_tbl];
            int rowcount = 0;
            // Every row's sequence must have a value, since reading .Value throws on a null one.
            foreach (SO_tran_field_setting_tbl p in fieldRecords.ToList())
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
            // The loop stops one short of Items.Count, so the grid's last entry is never read or
            // saved.
            for (int i = 0; i < grditemfield.Items.Count - 1; i++)
            {
                rowcount = i;
                tableid = grditemfield.GetCell(i, 0).Content as TextBlock;
                tablename = grditemfield.GetCell(i, 2).Content as TextBlock;
               

                chk_is_visible= grditemfield.GetCell(i, 3).Content as CheckBox;
                chk_allow_null = grditemfield.GetCell(i, 4).Content as CheckBox;
              
                
               
               
                // Throws if the id cell does not hold a TextBlock or if its text is not a number.
                Fromtblid = Convert.ToInt64(tableid.Text);
               
                // Only an explicitly checked box counts. Unchecked or indeterminate gives "f",
                // which is stored as 0 below.
                is_visibleYN =(chk_is_visible.IsChecked==true?true:false)==true?"t":"f";
                allow_nullYN = (chk_allow_null.IsChecked == true ? true : false) == true ? "t" : "f";
               
                // The record is fetched by the id shown in the grid, using this handler's own
                // context. An id with no record is skipped.
                var Fromrows = vm.SO_tran_field_setting_tbl.FirstOrDefault(u => u.id == Fromtblid);
                if (Fromrows == null) continue;
                
                Fromrows.name=tablename.Text;
                Fromrows.is_visible = Convert.ToInt64((is_visibleYN=="t"?1:0));
                Fromrows.allow_null = Convert.ToInt64((allow_nullYN == "t" ? 1 : 0));
                // Grid position sets the stored order: the row at index 2 gets sequence 3, which
                // is how moves made with Up and Down persist.
                Fromrows.sequence = rowcount+1;
                // Saving inside the loop commits each row on its own, so a failure part way leaves
                // the earlier rows already stored.
                vm.SaveChanges();
            }
            MessageBox.Show("Setting Saved Successfully");
        }

        /// <summary>
        /// Returns null when the row container cannot be produced, or when any step throws, because
        /// the catch swallows every exception.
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
                    // A null cell means its column has no container yet. Scrolling that column
                    // into view creates it before the second lookup.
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
            // A row without a generated container gets one after the layout is refreshed and its
            // item is scrolled into view. The second lookup can still return null.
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
        /// Searches the visual tree depth-first. Each child is tested before its descendants,
        /// children are taken in order, and the first T found is returned, or null if there is
        /// none.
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
            // With 6 grid items lastItemIndex is 4. A row at index 3 moves to 4, while rows at
            // index 4 or beyond stay where they are.
            int lastItemIndex = grditemfield.Items.Count-2;                
            var currentGrid = grditemfield;
            if (currentGrid.SelectedItem == null)
            { return; }

            // The bound list is copied and reassigned so the grid rebuilds in the new order. The
            // entities themselves stay unchanged until save.
            var orgItemSource = grditemfield.ItemsSource as IEnumerable<SO_tran_field_setting_tbl>;
            var ItemSource = orgItemSource.ToList();
            int toIndex = currentGrid.SelectedIndex;             
            if (toIndex < lastItemIndex)
            {
                var temp = currentGrid.SelectedItem as SO_tran_field_setting_tbl;
                ItemSource.RemoveAt(toIndex);
                ItemSource.Insert(toIndex+1, temp);
                grditemfield.ItemsSource = ItemSource;
                // The moved row stays selected, so repeated clicks keep moving it.
                currentGrid.SelectedIndex = toIndex+1;
            }
        }

        private void Up_click(object sender, RoutedEventArgs e)
        {            
            var currentGrid = grditemfield;
            if (currentGrid.SelectedItem == null)
            { return; }

            var orgItemSource = grditemfield.ItemsSource as IEnumerable<SO_tran_field_setting_tbl>;
            var ItemSource = orgItemSource.ToList();
            int toIndex = currentGrid.SelectedIndex;
            // Index 0 cannot move up, and an index at or past the list length, which is not in the
            // bound list, is ignored.
            if (toIndex > 0 && toIndex < ItemSource.Count)
            {
                var temp = currentGrid.SelectedItem as SO_tran_field_setting_tbl;
                ItemSource.RemoveAt(toIndex);
                ItemSource.Insert(toIndex-1, temp);
                grditemfield.ItemsSource = ItemSource;
                currentGrid.SelectedIndex = toIndex-1;
            }
        }
    }
}
