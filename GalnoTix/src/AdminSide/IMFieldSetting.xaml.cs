/*
 * Lets an admin rename, toggle and reorder the rows of item_master_field_setting_tbl through the
 * grid grditemfield. The constructor loads every row ordered by sequence; Up_click and Down_click
 * rearrange a copy of the bound list and assign it back; btnsave_Click then reads each grid row's
 * cells and writes name, flags and a new one-based sequence to the database row with the matching
 * id. The grid's order at save time is the only thing that sets the stored sequence.
 */
using GalnoTix.model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace GalnoTix.AdminSide
{
    /// <summary>
    /// Interaction logic for IMFieldSetting.xaml
    /// </summary>
    public partial class IMFieldSetting : UserControl
    {
        int totalrowsOfitem_master_field_setting_tbl;
        /// <summary>
        /// Filled in the constructor with each loaded row's sequence, in load order, and sized one
        /// slot larger than the row count.
        /// </summary>
        long[] reserveSeq;
        public IMFieldSetting()
        {
            InitializeComponent();

            // OrderBy gives a query rather than a list, so each ToList call below runs it against
            // the database again.
            var tmpexist = new KDEDBContext(PropGetSet.Server).item_master_field_setting_tbl.OrderBy(a => a.sequence);
            totalrowsOfitem_master_field_setting_tbl = tmpexist.ToList().Count;
            // The pre-increment makes the array one longer than the row count: 4 rows give 5
            // slots, and the last slot keeps its default of zero.
            reserveSeq = new long[++totalrowsOfitem_master_field_setting_tbl];     // reserving total zeroes in sequence as per total rows.
            int i=0;
            foreach (var c in tmpexist.ToList())
            {
                reserveSeq[i] = (long) c.sequence;
                i++;
            }
            grditemfield.ItemsSource = tmpexist.ToList();
            
        }

        private void btnsave_Click(object sender, RoutedEventArgs e)
        {

            KDEDBContext kDEDBContext = new KDEDBContext(PropGetSet.Server);

            // Stops one short of Items.Count, so the last grid item is never read: with 5 items
            // only indexes 0 to 3 are saved.
            for(int i =0;i<grditemfield.Items.Count-1;i++)
            {
                // Values come from the rendered cells rather than the bound objects: the column 0
                // text picks the database row, and columns 2, 3 and 4 give the name, visibility
                // and allow-null.
                DataGridCell tmpcolumid = grditemfield.GetCell(i, 0);
                DataGridCell tmpcolumtablename = grditemfield.GetCell(i, 2);
                DataGridCell tmpcolumisvisible = grditemfield.GetCell(i, 3);
                DataGridCell tmpcolumALW = grditemfield.GetCell(i, 4);


                var txttmpcolumid = tmpcolumid.Content as TextBlock;
                var txttmpcolumtablename = tmpcolumtablename.Content as TextBlock;
                var chktmpcolumisvisible = tmpcolumisvisible.Content as CheckBox;
                var chktmpcolumALW = tmpcolumALW.Content as CheckBox;
                long Fromtblid = Convert.ToInt64(txttmpcolumid.Text);
                // IsChecked of false or null both give "f" and so store 0; only true stores 1.
                var fromisvisible = ((chktmpcolumisvisible.IsChecked == true) ? "t" : "f");
                var fromalw = ((chktmpcolumALW.IsChecked == true) ? "t" : "f");
                item_master_field_setting_tbl M_Field = kDEDBContext.item_master_field_setting_tbl.FirstOrDefault(u => u.id == Fromtblid);
                // An id that is not found is skipped, but its i + 1 value is still used up, so the
                // saved sequences can have a gap.
                if (M_Field == null) continue;
                M_Field.is_visible = Convert.ToInt64(fromisvisible == "t" ? 1 : 0);
                M_Field.allow_null = Convert.ToInt64(fromalw == "t" ? 1 : 0);
                // Only this settings screen trims the name before storing it.
                M_Field.name = txttmpcolumtablename.Text.Trim();
                // Sequence is the one-based grid position: the row at index 0 gets 1 and the row
                // at index 2 gets 3.
                M_Field.sequence = i + 1;
                // Each row is saved on its own, so rows handled before a failing one stay saved.
                kDEDBContext.SaveChanges();
            }
            MessageBox.Show("Record Save Successfully");
        }


        private void Down_click(object sender, RoutedEventArgs e)
        {           
            // A row moves down only if its index is below Items.Count - 2: with 5 items, rows 0 to
            // 2 can move and row 3 stays put.
            int RowMaxIndex = grditemfield.Items.Count-2;
            var dataGrid = grditemfield;
            if (dataGrid.SelectedItem == null) return;
            // Works on a copy of the bound list; the grid changes only when the copy is assigned
            // back as ItemsSource.
            List<item_master_field_setting_tbl> itsc = (grditemfield.ItemsSource as IEnumerable<item_master_field_setting_tbl>).ToList();
            int rowIndex = dataGrid.SelectedIndex;
            if (rowIndex < RowMaxIndex)
            {
                item_master_field_setting_tbl M_Field = dataGrid.SelectedItem as item_master_field_setting_tbl;
                itsc.RemoveAt(rowIndex);
                itsc.Insert(rowIndex + 1, M_Field);
                grditemfield.ItemsSource = itsc;
                // Reassigning ItemsSource rebuilds the rows, so the selection is set again to
                // follow the moved item.
                dataGrid.SelectedIndex = rowIndex + 1;
            }
        }

        private void Up_click(object sender, RoutedEventArgs e)
        {
            var dataGrid = grditemfield;
            if (dataGrid.SelectedItem == null) return;
            List<item_master_field_setting_tbl> itsc = (grditemfield.ItemsSource as IEnumerable<item_master_field_setting_tbl>).ToList();
            int rowIndex = dataGrid.SelectedIndex;
            // Index 0 cannot move up, and the index must still fall inside the copied list.
            if (rowIndex > 0 && rowIndex < itsc.Count)
            {
                item_master_field_setting_tbl M_Field = dataGrid.SelectedItem as item_master_field_setting_tbl;
                itsc.RemoveAt(rowIndex);
                itsc.Insert(rowIndex - 1, M_Field);
                grditemfield.ItemsSource = itsc;
                dataGrid.SelectedIndex = rowIndex - 1;
            }
           
        }
    }
}
