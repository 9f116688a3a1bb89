/*
 * Lets a user edit the unsecured-loan field settings in a grid: renaming each field, toggling its
 * visible and allow-null flags, and moving rows up or down. The constructor loads the records
 * ordered by sequence and binds them to the grid. The up and down buttons only reorder the
 * in-memory list and rebind it. The save button then reads each row's cells back and writes the
 * name, the flags and the row's position as the new sequence to the database.
 */
namespace GalnoTix.AdminSide
{
    using GalnoTix.model;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;

    public partial class UCUnsecuredLoanFSetting : UserControl
    {
        private int totalrowsOfitem_master_field_setting_tbl;
        /// <summary>
        /// Has one row per loaded record plus one extra row, from the pre-increment on the count;
        /// column 0 holds the record's sequence and column 1 is set to 1.
        /// </summary>
        private long[,] reserveSeq;

        public UCUnsecuredLoanFSetting()
        {
            this.InitializeComponent();

            // This is a query that is not yet run, so each ToList below runs it again against the
            // database.
            var tmpData = new KDEDBContext(PropGetSet.Server).unsecured_loan_field_setting_tbl.OrderBy(a => a.sequence);
            this.totalrowsOfitem_master_field_setting_tbl = tmpData.ToList().Count;
            this.reserveSeq = new long[++this.totalrowsOfitem_master_field_setting_tbl, 2];
            int i = 0;
            foreach (var e in tmpData.ToList())
            {
                // Every record needs a sequence here, since Value throws on a null.
                this.reserveSeq[i, 0] = e.sequence.Value;
                this.reserveSeq[i, 1] = 1;
                i += 1;
            }
            this.grditemfield.ItemsSource = tmpData.ToList();
        }

        private void btnsave_Click(object sender, RoutedEventArgs e)
        {
            var ctx = new KDEDBContext(PropGetSet.Server);
            // The loop stops one short of Items.Count, so the grid's last row is never read.
            for (int i = 0; i < this.grditemfield.Items.Count - 1; ++i)
            {
                // The cells are read by column position: 0 is the id, 2 is the name, 3 is the
                // visible flag and 4 is the allow-null flag. Reordering the columns would break
                // this mapping.
                DataGridCell fromCol = this.grditemfield.GetCell(i, 0);
                DataGridCell toCol = this.grditemfield.GetCell(i, 2);
                DataGridCell visibleCol= this.grditemfield.GetCell(i, 3);
                DataGridCell allowCol = this.grditemfield.GetCell(i, 4);
                TextBlock fromTb = fromCol.Content as TextBlock;
                TextBlock toTb = toCol.Content as TextBlock;
                CheckBox chkvisible = visibleCol.Content as CheckBox;
                CheckBox chkallow = allowCol.Content as CheckBox;

                var Fromtblid = Convert.ToInt64(fromTb.Text);
                string isvisiblecolumn = chkvisible.IsChecked == true ? "t" : "f";
                string isAllowNullcolumn = chkallow.IsChecked == true ? "t" : "f";

                var tmpData = ctx.unsecured_loan_field_setting_tbl.FirstOrDefault(u => u.id == Fromtblid);
                // Rows whose id has no matching record are skipped, and their position is not
                // written.
                if (tmpData == null) continue;
                tmpData.name = toTb.Text;
                tmpData.is_visible = Convert.ToInt64(isvisiblecolumn == "t" ? 1 : 0);
                tmpData.allow_null = Convert.ToInt64(isAllowNullcolumn == "t" ? 1 : 0);
                // The row's position becomes the sequence, so a record now shown third is saved
                // with sequence 3.
                tmpData.sequence = i + 1;
                ctx.SaveChanges();
            }
        }

        private void Up_click(object sender, RoutedEventArgs e)
        {
            var dg = grditemfield;
            if (dg.SelectedItem != null)
            {
                var tmpData = grditemfield.ItemsSource as IEnumerable<unsecured_loan_field_setting_tbl>;
                var items = tmpData.ToList();
                var index = dg.SelectedIndex;
                // The first row cannot move up. For example, index 2 is removed and reinserted at
                // 1.
                if (index > 0 && index < items.Count)
                {
                    var item = dg.SelectedItem as unsecured_loan_field_setting_tbl;
                    items.RemoveAt(index);
                    items.Insert(index - 1, item);
                    grditemfield.ItemsSource = items;
                    // Reselecting the moved row lets repeated clicks keep moving the same item.
                    dg.SelectedIndex = index - 1;
                }
            }
            
        }

        private void Down_click(object sender, RoutedEventArgs e)
        {
            // A row moves down only while its index is below Items.Count - 2; with 5 items, index
            // 2 moves to 3 but index 3 stays put.
            var count = this.grditemfield.Items.Count - 2;
            var dg = grditemfield;
            if (dg.SelectedItem != null)
            {
                var tmpData = grditemfield.ItemsSource as IEnumerable<unsecured_loan_field_setting_tbl>;
                var items = tmpData.ToList();
                var index = dg.SelectedIndex;
                if (index < count)
                {
                    var item = dg.SelectedItem as unsecured_loan_field_setting_tbl;
                    items.RemoveAt(index);
                    items.Insert(index + 1, item);
                    grditemfield.ItemsSource = items;
                    dg.SelectedIndex = index + 1;
                }
            }
           
        }
    }
}
