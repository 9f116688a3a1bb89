/*
 * Edits the customer field setting records shown in grditemfield. The constructor loads the
 * records ordered by sequence. Up_click and Down_click only reorder the bound list in memory.
 * btnsave_Click then reads each row's id, name and flag cells by column position and gives every
 * matched record a sequence from its row position, so the on-screen order becomes the stored
 * order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using GalnoTix.model;

namespace GalnoTix.AdminSide
{
    /// <summary>
    /// Interaction logic for UCCustomerFSetting.xaml
    /// </summary>
    public partial class UCCustomerFSetting : UserControl
    {
        
        public UCCustomerFSetting()
        {
            InitializeComponent();
            // The query is not run here; each ToList below runs it again, and the grid gets a List
            // of records, which the reorder handlers later cast back from ItemsSource.
            var itemfield = from a in new KDEDBContext(PropGetSet.Server).customer_field_setting_tbl
                            orderby a.sequence
                            select a;
            totalrowsOfitem_master_field_setting_tbl = itemfield.ToList().Count;
            // The array has one more row than there are records, and that extra row stays at zero;
            // Sequence.Value throws if any record has no sequence.
            reserveSeq = new long[++totalrowsOfitem_master_field_setting_tbl, 2];
            int i = 0;
            foreach (var a in itemfield.ToList())
            {
                reserveSeq[i, 0] = a.sequence.Value;
                reserveSeq[i, 1] = 1;
                i++;
            }
            grditemfield.ItemsSource = itemfield.ToList();

        }
        private int totalrowsOfitem_master_field_setting_tbl;
        private long[,] reserveSeq;


        private void btnsave_Click(object sender, RoutedEventArgs e)
        {
            KDEDBContext vmcontext = new KDEDBContext(PropGetSet.Server);
            // The loop stops one short of Items.Count, so the last grid item is never read.
            // Down_click keeps that same item at the bottom.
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
                string allow_null = ((allowNull.IsChecked == true) ? "t" : "f");
                string is_visible = ((isvis.IsChecked == true) ? "t" : "f");
                customer_field_setting_tbl arti = vmcontext.customer_field_setting_tbl.Where(u => u.id == Fromtblid).FirstOrDefault();
                if (arti == null) continue;
                arti.name = colname.Text;
                arti.is_visible = Convert.ToInt64((is_visible == "t" ? 1 : 0));
                arti.allow_null = Convert.ToInt64(allow_null == "t" ? 1 : 0);
                // This trimmed value replaces the untrimmed one set above, so trimmed text is what
                // gets stored.
                arti.name = colname.Text.Trim();
                // The sequence is the 1-based row position, so a record moved to the top row gets
                // 1 whatever it held before. Each record is saved as soon as it is updated.
                arti.sequence = (i+1);
                vmcontext.SaveChanges();
            }
            MessageBox.Show("Setting Saved Successfully");

           
        }

        private void Down_click(object sender, RoutedEventArgs e)
        {
            // With 5 items the limit is 3: index 2 moves to 3, but index 3 does not move, so no
            // row is moved into the last position.
            int maxrowindex = grditemfield.Items.Count - 2;
            if (grditemfield.SelectedItem == null)
                return;
            var dsItemFieldSetting = grditemfield.ItemsSource as IEnumerable<customer_field_setting_tbl>;
            List<customer_field_setting_tbl> it = dsItemFieldSetting.ToList();
            var Idx = grditemfield.SelectedIndex;
            if (Idx < maxrowindex)
            {
                var d = grditemfield.SelectedItem as customer_field_setting_tbl;
                it.RemoveAt(Idx);
                it.Insert(Idx + 1, d);
                // Rebinding to the new list redraws the grid, and reselecting the new index keeps
                // the moved row selected, so repeated clicks keep moving it.
                grditemfield.ItemsSource = it;
                grditemfield.SelectedIndex = Idx + 1;
            }

        }

        private void Up_click(object sender, RoutedEventArgs e)
        {
            if (grditemfield.SelectedItem == null)
                return;

            var dsItemFieldSetting = grditemfield.ItemsSource as IEnumerable<customer_field_setting_tbl>;
            List<customer_field_setting_tbl> it = dsItemFieldSetting.ToList();
            var Idx = grditemfield.SelectedIndex;
            if (Idx > 0 && Idx < it.Count)
            {
                var i = grditemfield.SelectedItem as customer_field_setting_tbl;
                it.RemoveAt(Idx);
                it.Insert(Idx - 1, i);
                grditemfield.ItemsSource = it;
                grditemfield.SelectedIndex = Idx - 1;
            }
        }



    }
}
