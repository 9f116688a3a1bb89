/*
 * Shows the cash sales transaction field settings in a grid ordered by their stored sequence, lets
 * the user reorder them, and saves each row's name, visibility, allow-null flag and position. The
 * constructor loads and binds the records. Up_click and Down_click move the selected row by
 * rebuilding a copy of the bound list and rebinding it. btnsave_Click reads cell contents row by
 * row and stores the row position as the sequence. GetCell, GetRow and GetVisualChild work
 * together to reach a cell's container: GetRow gets the row, GetVisualChild searches it for the
 * cells presenter, and GetCell asks that presenter for the column, scrolling into view when no
 * container exists yet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using GalnoTix.model;
using System.Windows.Media;
using ComboBox = System.Windows.Controls.ComboBox;
using MessageBox = System.Windows.MessageBox;

namespace GalnoTix.AdminSide
{
    /// <summary>
    /// Interaction logic for UCCash_Sales_Tran_FSetting.xaml
    /// </summary>
    public partial class UCCash_Sales_Tran_FSetting : UserControl
    {
        int totalrowsOfitem_master_field_setting_tbl;
        long[] reserveSeq;
        public UCCash_Sales_Tran_FSetting()
        {
            InitializeComponent();
            var query = ((from s in new KDEDBContext(global::GalnoTix.PropGetSet.Server).cash_sales_tran_field_setting_tbl
                          orderby s.sequence
                          select s));

            this.totalrowsOfitem_master_field_setting_tbl = query.ToList().Count;
            // The array length is the record count plus one, and the += leaves the field at that
            // value too. With 4 records both are 5, and index 4 stays 0.
            this.reserveSeq = new long[this.totalrowsOfitem_master_field_setting_tbl += 1];
            var count = 0;
            foreach (var a in query.ToList())
            {
                this.reserveSeq[count] = a.sequence.Value;
                count = count + 1;
            }
            grditemfield.ItemsSource = query.ToList();
        }

        private void btnsave_Click(object sender, RoutedEventArgs e)
        {

            var vm = new KDEDBContext(PropGetSet.Server);
            // Each iteration commits with its own SaveChanges, so rows handled before a failure
            // stay saved.
            for (int i = 0; i < grditemfield.Items.Count - 1; i++)
            {
                var celId = grditemfield.GetCell(i, 0);
                var celFieldName = grditemfield.GetCell(i, 2);
                var celViible = grditemfield.GetCell(i, 3);
                var celAllow = grditemfield.GetCell(i, 4);

                var txtId = celId.Content as TextBlock;
                var txtFldName = celFieldName.Content as TextBlock;
                var chkVisible = celViible.Content as CheckBox;
                var chkAllow = celAllow.Content as CheckBox;

                var id = Convert.ToInt64(txtId.Text);
                // A checked box becomes "t" and then 1 below; an unchecked or indeterminate box
                // becomes "f" and then 0.
                var visb = (chkVisible.IsChecked == true ? "t" : "f");
                var allow = (chkAllow.IsChecked == true ? "t" : "f"); ;
                var flsetting = vm.cash_sales_tran_field_setting_tbl.FirstOrDefault(u => u.id == id);
                if (flsetting == null) continue;
                flsetting.name = txtFldName.Text;
                flsetting.is_visible = Convert.ToInt64(visb == "t" ? 1 : 0);
                flsetting.allow_null = Convert.ToInt64(allow == "t" ? 1 : 0);
                // The trimmed text replaces the untrimmed value set from the same cell before.
                flsetting.name = txtFldName.Text.Trim();
                // Row index 0 is stored as sequence 1, so the order left by Up and Down becomes
                // the saved order.
                flsetting.sequence = (i + 1);

                vm.SaveChanges();
            }

            MessageBox.Show("Setting Saved Successfully");
        }


        public DataGridCell GetCell(int row, int column)
        {
            // Any exception on the way, such as a missing presenter or a bad index reaching
            // GetRow, is swallowed and null is returned.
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
                        // This second lookup may still yield null, which is returned as is.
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
            var row = (DataGridRow)grditemfield.ItemContainerGenerator.ContainerFromIndex(index);
            // UpdateLayout runs before scrolling so that pending layout is applied. The second
            // lookup can still give null, which callers must handle.
            if (row == null)
            {
                // may be virtualized, bring into view and try again
                grditemfield.UpdateLayout();
                grditemfield.ScrollIntoView(grditemfield.Items[index]);
                row = (DataGridRow)grditemfield.ItemContainerGenerator.ContainerFromIndex(index);
            }
            return row;
        }


        public static T GetVisualChild<T>(Visual parent) where T : Visual
        {
            T child = default(T);

            int numVisuals = VisualTreeHelper.GetChildrenCount(parent);

            // Depth-first: each child's whole subtree is searched before its next sibling, so the
            // first match in that order wins. When nothing matches, default(T) is returned, which
            // is null for these reference types.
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
            // With 7 items only indices 0 to 4 can move down, and index 4 goes to 5.
            var indexMax = grditemfield.Items.Count - 2;
            var grd = this.grditemfield;
            if (grd.SelectedItem == null)
            {
                return;
            }
            var list = (grditemfield.ItemsSource as IEnumerable<cash_sales_tran_field_setting_tbl>).ToList();
            int index = grd.SelectedIndex;
            if (index < indexMax)
            {
                var o = grd.SelectedItem as cash_sales_tran_field_setting_tbl;
                list.RemoveAt(index);
                list.Insert(index + 1, o);
                grditemfield.ItemsSource = list;
                grd.SelectedIndex = index + 1;

            }
        }

        private void Up_click(object sender, RoutedEventArgs e)
        {
            var grd = this.grditemfield;
            if (grd.SelectedItem == null)
            {
                return;
            }

            var list = (grditemfield.ItemsSource as IEnumerable<cash_sales_tran_field_setting_tbl>).ToList();
            int index = grd.SelectedIndex;
            // Index 0 cannot move up. With the selection at 2, the item is removed, reinserted at
            // 1, and then reselected.
            if (index > 0 && index < list.Count)
            {
                var o = grd.SelectedItem as cash_sales_tran_field_setting_tbl;
                list.RemoveAt(index);
                list.Insert(index - 1, o);
                grditemfield.ItemsSource = list;
                grd.SelectedIndex = index - 1;

            }
        }
    }
}
