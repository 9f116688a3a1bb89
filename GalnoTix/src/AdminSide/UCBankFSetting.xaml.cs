/*
 * Shows bank_field_setting_tbl rows in grditemfield, sorted by sequence, and lets the user move
 * them up or down before saving. Up_click and Down_click reorder a copied list and rebind the
 * grid, so nothing reaches the database until btnsave_Click runs. Save reads each displayed row's
 * id, name and two check boxes, updates the matching record, and sets its sequence to the row
 * position plus one. A message box confirms the save once the loop ends.
 */
using GalnoTix.AdminSide;
using GalnoTix.model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace GalnoTix.AdminSide
{
    /// <summary>
    /// Interaction logic for UCBankFSetting.xaml
    /// </summary>
    public partial class UCBankFSetting : UserControl
    {
        private int totalrowsOfitem_master_field_setting_tbl;
        private long[,] reserveSeq;

        public UCBankFSetting()
        {
            InitializeComponent();
            IOrderedQueryable<bank_field_setting_tbl> FSetting = (from a in new KDEDBContext(PropGetSet.Server).bank_field_setting_tbl orderby a.sequence select a);
            totalrowsOfitem_master_field_setting_tbl = FSetting.ToList().Count;
            // The += leaves the field at count + 1. Example: 3 rows give a 4-by-2 array whose last
            // row stays 0, 0, while each filled row pairs its sequence with 1.
            this.reserveSeq = new long[totalrowsOfitem_master_field_setting_tbl += 1, 2];
            int z = 0;
            foreach (var bank_field_setting_tbl in FSetting.ToList())
            {
                // A null sequence makes .Value throw InvalidOperationException.
                reserveSeq[z, 0] = bank_field_setting_tbl.sequence.Value;
                reserveSeq[z, 1] = 1;
                z = z + 1;
            }
            grditemfield.ItemsSource = FSetting.ToList();
        }

        private void btnsave_Click(object sender, RoutedEventArgs e)
        {
            KDEDBContext db = new KDEDBContext(PropGetSet.Server);
            // Indices 0 to Items.Count-2 are processed, the same bound Down_click uses.
            for (int i = 0; i < grditemfield.Items.Count - 1; i++)
            {
                DataGridCell rowColumn1 = grditemfield.GetCell(i, 0);
                DataGridCell rowColumn2 = grditemfield.GetCell(i, 2);
                DataGridCell rowColumn3 = grditemfield.GetCell(i, 3);
                DataGridCell rowColumn4 = grditemfield.GetCell(i, 4);

                // A cell holding another control type gives null here, so the property reads below
                // throw.
                TextBlock c1 = rowColumn1.Content as TextBlock;
                TextBlock c2 = rowColumn2.Content as TextBlock;
                CheckBox c3 = rowColumn3.Content as CheckBox;
                CheckBox c4 = rowColumn4.Content as CheckBox;

                long Fromtblid = Convert.ToInt64(c1.Text);
                // IsChecked is a nullable bool, so only true counts as checked. An indeterminate
                // box is saved as 0.
                string chfceck = c3.IsChecked == true ? "t" : "f";
                string chcecknull = c4.IsChecked == true ? "t" : "f";

                bank_field_setting_tbl item1 = (from t in db.bank_field_setting_tbl where t.id == Fromtblid select t).FirstOrDefault();
                if (item1 == null) continue;
                // This untrimmed name is replaced by the trimmed one assigned below.
                item1.name = c2.Text;
                item1.is_visible = Convert.ToInt64(chfceck == "t" ? 1 : 0);
                item1.allow_null = Convert.ToInt64(chcecknull == "t" ? 1 : 0);
                item1.name = c2.Text.Trim();
                // Example: the row displayed fourth is saved with sequence 4.
                item1.sequence = i + 1;
                // Each row is committed separately, so rows processed before an exception stay
                // saved.
                db.SaveChanges();
            }
            MessageBox.Show("Setting Save Successfully");

        }

        private void Up_click(object sender, RoutedEventArgs e)
        {
            var dataGrid = this.grditemfield;
            if (dataGrid.SelectedItem == null) return;

            var ie = dataGrid.ItemsSource as IEnumerable<bank_field_setting_tbl>;
            var list = ie.ToList();

            int index = dataGrid.SelectedIndex;
            // Example: index 1 moves to 0, and index 0 fails the check and stays.
            if (index > 0 && index < list.Count)
            {
                var item = dataGrid.SelectedItem as bank_field_setting_tbl;
                list.RemoveAt(index);
                list.Insert(index - 1, item);
                this.grditemfield.ItemsSource = list;
                dataGrid.SelectedIndex = index - 1;
            }
        }

        private void Down_click(object sender, RoutedEventArgs e)
        {
            // Example: with 7 Items, maxRow is 5, so selected index 4 moves to 5 and index 5
            // stays.
            int maxRow = this.grditemfield.Items.Count - 2;
            var dataGrid = this.grditemfield;
            if (dataGrid.SelectedItem == null) return;

            var ie = grditemfield.ItemsSource as IEnumerable<bank_field_setting_tbl>;
            var list = ie.ToList();

            int index = dataGrid.SelectedIndex;
            if (index < maxRow)
            {
                var item = dataGrid.SelectedItem as bank_field_setting_tbl;
                list.RemoveAt(index);
                list.Insert(index + 1, item);
                this.grditemfield.ItemsSource = list;
                dataGrid.SelectedIndex = index + 1;
            }
        }
     }
}
