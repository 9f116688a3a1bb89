/*
 * Edits stock_field_setting_tbl rows in grditemfield with the same load, reorder and save flow as
 * the item-master screen. The constructor fills the grid with the rows sorted by sequence. The up
 * and down buttons swap the selected row in a copy of the bound list and rebind it. Saving reads
 * each row's id, name and two check boxes from the grid cells, stores them on the database row
 * with that id, and renumbers sequence from 1 in grid order.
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
    /// Interaction logic for UCSFSetting.xaml
    /// </summary>
    public partial class UCSFSetting : UserControl
    {
        int totalrowsOfitem_master_field_setting_tbl;
        /// <summary>
        /// Holds the loaded sequences in grid order, with one extra trailing slot left at zero.
        /// </summary>
        long[] reserveSeq;
        public UCSFSetting()
        {
            InitializeComponent();

            // Each ToList below runs this ordered query again against the database.
            var tmpexist = new KDEDBContext(PropGetSet.Server).stock_field_setting_tbl.OrderBy(a => a.sequence);
            totalrowsOfitem_master_field_setting_tbl = tmpexist.ToList().Count;
            // Row count plus one: 3 rows give an array of length 4.
            reserveSeq = new long[++totalrowsOfitem_master_field_setting_tbl];     // reserving total zeroes in sequence as per total rows.
            int i = 0;
            foreach (var c in tmpexist.ToList())
            {
                reserveSeq[i] = (long)c.sequence;
                i++;
            }
            grditemfield.ItemsSource = tmpexist.ToList();

        }

        private void btnsave_Click(object sender, RoutedEventArgs e)
        {

            KDEDBContext kDEDBContext = new KDEDBContext(PropGetSet.Server);

            // The final grid item is left out: with 4 items, indexes 0 to 2 are written.
            for (int i = 0; i < grditemfield.Items.Count - 1; i++)
            {
                // Column 0 holds the id used for lookup; column 1 is never read.
                DataGridCell tmpcolumid = grditemfield.GetCell(i, 0);
                DataGridCell tmpcolumtablename = grditemfield.GetCell(i, 2);
                DataGridCell tmpcolumisvisible = grditemfield.GetCell(i, 3);
                DataGridCell tmpcolumALW = grditemfield.GetCell(i, 4);


                var txttmpcolumid = tmpcolumid.Content as TextBlock;
                var txttmpcolumtablename = tmpcolumtablename.Content as TextBlock;
                var chktmpcolumisvisible = tmpcolumisvisible.Content as CheckBox;
                var chktmpcolumALW = tmpcolumALW.Content as CheckBox;
                long Fromtblid = Convert.ToInt64(txttmpcolumid.Text);
                // A null IsChecked counts the same as unchecked.
                var fromisvisible = ((chktmpcolumisvisible.IsChecked == true) ? "t" : "f");
                var fromalw = ((chktmpcolumALW.IsChecked == true) ? "t" : "f");
                stock_field_setting_tbl M_Field = kDEDBContext.stock_field_setting_tbl.FirstOrDefault(u => u.id == Fromtblid);
                // A missing id skips the row but still uses up its sequence number.
                if (M_Field == null) continue;
                // The name is stored exactly as shown in the cell, without trimming.
                M_Field.name = txttmpcolumtablename.Text;
                M_Field.is_visible = Convert.ToInt64(fromisvisible == "t" ? 1 : 0);
                M_Field.allow_null = Convert.ToInt64(fromalw == "t" ? 1 : 0);
                // The grid position sets the stored order: index 1 becomes sequence 2.
                M_Field.sequence = i + 1;
                // Each row is saved before the next one is read, so an exception part way through
                // leaves the earlier rows already written.
                kDEDBContext.SaveChanges();
            }

            MessageBox.Show("Setting Saved Successfully");
        }

        

        private void Down_click(object sender, RoutedEventArgs e)
        {

            // The row at Items.Count - 2 and every row after it cannot move down: with 4 items
            // only rows 0 and 1 can.
            int RowMaxIndex = grditemfield.Items.Count - 2;
            var dataGrid = grditemfield;
            if (dataGrid.SelectedItem == null) return;
            // ToList copies the bound rows, so the move is applied to the copy and shown by
            // rebinding it.
            List<stock_field_setting_tbl> itsc = (grditemfield.ItemsSource as IEnumerable<stock_field_setting_tbl>).ToList();
            int rowIndex = dataGrid.SelectedIndex;
            if (rowIndex < RowMaxIndex)
            {
                stock_field_setting_tbl M_Field = dataGrid.SelectedItem as stock_field_setting_tbl;
                itsc.RemoveAt(rowIndex);
                itsc.Insert(rowIndex + 1, M_Field);
                grditemfield.ItemsSource = itsc;
                // The selection is restored on the moved row after the rows are rebuilt.
                dataGrid.SelectedIndex = rowIndex + 1;
            }
        }

        private void Up_click(object sender, RoutedEventArgs e)
        {
            var dataGrid = grditemfield;
            if (dataGrid.SelectedItem == null) return;
            List<stock_field_setting_tbl> itsc = (grditemfield.ItemsSource as IEnumerable<stock_field_setting_tbl>).ToList();
            int rowIndex = dataGrid.SelectedIndex;
            // The first row is never moved up.
            if (rowIndex > 0 && rowIndex < itsc.Count)
            {
                stock_field_setting_tbl M_Field = dataGrid.SelectedItem as stock_field_setting_tbl;
                itsc.RemoveAt(rowIndex);
                itsc.Insert(rowIndex - 1, M_Field);
                grditemfield.ItemsSource = itsc;
                dataGrid.SelectedIndex = rowIndex - 1;
            }

        }
    }
}
