/*
 * Lists supplier field settings in a grid ordered by sequence and lets the user move the selected
 * record up or down. Name, visibility, allow-null and order are saved back to
 * supplier_field_setting_tbl. The move handlers only rebind the grid to a reordered copy of its
 * list, and btnsave_Click is what writes, reading each grid row's cells and storing the row
 * position as the new sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using GalnoTix.model;

namespace GalnoTix.AdminSide
{
    /// <summary>
    /// Interaction logic for UCSupplierFSetting.xaml
    /// </summary>
    public partial class UCSupplierFSetting : UserControl
    {
        int totalrowsOfitem_master_field_setting_tbl;
        /// <summary>
        /// Holds two columns per loaded row: column 0 is its sequence and column 1 is set to 1. One
        /// extra row stays zero.
        /// </summary>
        long[,] reserveSeq;
        public UCSupplierFSetting()
        {
            InitializeComponent();
            var fieldRecords = new KDEDBContext(PropGetSet.Server).supplier_field_setting_tbl.OrderBy(a => a.sequence);
            totalrowsOfitem_master_field_setting_tbl = fieldRecords.ToList().Count;
            reserveSeq = new long[++totalrowsOfitem_master_field_setting_tbl, 2];
            int i = 0;
            foreach (var v in fieldRecords.ToList())
            {
                // .Value needs every stored row to have a sequence, and a null one throws here.
                reserveSeq[i, 0] = v.sequence.Value;
                reserveSeq[i, 1] = 1;
                i++;
            }
            // Bound to a List so the move handlers can copy, reorder and rebind it.
            grditemfield.ItemsSource = fieldRecords.ToList();
        }
        private void btnsave_Click(object sender, RoutedEventArgs e)
        {
            KDEDBContext kDE = new KDEDBContext(PropGetSet.Server);
            // The last grid item is not visited, so with 5 items rows 0 to 3 are read.
            for (int i = 0; i < grditemfield.Items.Count - 1; i++)
            {
                
                // Column 0 is the id, 2 the name, 3 visible and 4 allow-null; column 1 is never
                // read.
                DataGridCell cell_0_0 = grditemfield.GetCell(i, 0);
                DataGridCell cell_1_0 = grditemfield.GetCell(i, 2);
                DataGridCell cell_2_0 = grditemfield.GetCell(i, 3);
                DataGridCell cell_3_0 = grditemfield.GetCell(i, 4);
                TextBlock tb0 = cell_0_0.Content as TextBlock;
                TextBlock tb1 = cell_1_0.Content as TextBlock;
                CheckBox cb = cell_2_0.Content as CheckBox;
                CheckBox cb1 = cell_3_0.Content as CheckBox;
                long Fromtblid = Convert.ToInt64(tb0.Text);
                // An IsChecked of null counts as unchecked, so it stores 0.
                String istrue = (cb.IsChecked == true) ? "t" : "f";
                String istrue_1 = (cb1.IsChecked == true) ? "t" : "f";
                // The row is found by the id in column 0; a row with no stored id, such as one
                // added in the new-item row, is skipped.
                var EachRow = kDE.supplier_field_setting_tbl.Where(u => u.id == Fromtblid).FirstOrDefault();
                if (EachRow == null) continue;
                EachRow.name = tb1.Text;
                EachRow.is_visible = Convert.ToInt64(((istrue == "t") ? 1 : 0));
                EachRow.allow_null = Convert.ToInt64(((istrue_1 == "t") ? 1 : 0));
                // Grid order becomes the 1-based sequence: index 0 gets 1, and index 2 gets 3.
                EachRow.sequence = i + 1;
                kDE.SaveChanges();
            }
            // Appears after the loop whether or not any row matched.
            MessageBox.Show("Setting Saved Successfully");
        }

        private void Down_click(object sender, RoutedEventArgs e)
        {
            // Largest index that may move down: with 5 items it is 3, so the record at index 3
            // stays put.
            int maxRow = grditemfield.Items.Count - 2;
            DataGrid dg = grditemfield;
            if (dg.SelectedItem == null) return;
            var currentzOrder = (grditemfield.ItemsSource as IEnumerable<supplier_field_setting_tbl>).ToList();
            
            int index = dg.SelectedIndex;
            if (index < maxRow)
            {
                supplier_field_setting_tbl item = dg.SelectedItem as supplier_field_setting_tbl;

                currentzOrder.RemoveAt(index);
                currentzOrder.Insert(index + 1, item);
                grditemfield.ItemsSource = currentzOrder;

                // Reselecting after rebinding keeps the moved record selected for the next click.
                dg.SelectedIndex= index + 1;
            }
        }

        private void Up_click(object sender, RoutedEventArgs e)
        {
            DataGrid dg = grditemfield;
            if (dg.SelectedItem == null) return;
            var currentzOrder = (grditemfield.ItemsSource as IEnumerable<supplier_field_setting_tbl>).ToList();

            int index = dg.SelectedIndex;
            // Index 0 has nowhere to go, and an index outside the record list is ignored.
            if (index > 0 && index < currentzOrder.Count)
            {
                supplier_field_setting_tbl item = dg.SelectedItem as supplier_field_setting_tbl;

                currentzOrder.RemoveAt(index);
                currentzOrder.Insert(index - 1, item);
                grditemfield.ItemsSource = currentzOrder;

                dg.SelectedIndex = index - 1;
            }
        }
    }
}
