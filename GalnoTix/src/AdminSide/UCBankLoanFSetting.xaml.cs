/*
 * Shows the bank loan field settings in a grid ordered by their stored sequence, lets the user
 * move rows up and down, and writes each row's name, visibility, allow-null flag and grid position
 * back to the database. The constructor loads the records and binds them. Up_click and Down_click
 * reorder rows by rebuilding a copy of the bound list and rebinding it. btnsave_Click then reads
 * the grid cells row by row, so the grid order at save time becomes the stored sequence. Loading
 * and saving use separate database contexts, and saving looks up each record by the id shown in
 * the row's first cell.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using GalnoTix.model;
using ComboBox = System.Windows.Controls.ComboBox;
using MessageBox = System.Windows.MessageBox;

namespace GalnoTix.AdminSide
{
    /// <summary>
    /// Interaction logic for UCBankLoanFSetting.xaml
    /// </summary>
    public partial class UCBankLoanFSetting : UserControl
    {
        int totalrowsOfitem_master_field_setting_tbl;
        long[,] reserveSeq;

        public UCBankLoanFSetting()
        {
            InitializeComponent();
            var query = ((from s in new KDEDBContext(global::GalnoTix.PropGetSet.Server).bank_loan_field_setting_tbl
                          orderby s.sequence
                          select s));

            this.totalrowsOfitem_master_field_setting_tbl = query.ToList().Count;
            // The += also raises the field itself. With 5 records the field becomes 6 and the
            // array is 6 by 2; rows 0 to 4 are filled below and row 5 stays zero.
            this.reserveSeq = new long[this.totalrowsOfitem_master_field_setting_tbl += 1, 2];

            var count = 0;
            foreach (var a in query.ToList())
            {
                // sequence is nullable, and .Value throws InvalidOperationException for a stored
                // record that has none.
                this.reserveSeq[count, 0] = a.sequence.Value;
                this.reserveSeq[count, 1] = 1;
                count = count + 1;
            }

            grditemfield.ItemsSource = query.ToList();



        }

        private void btnsave_Click(object sender, RoutedEventArgs e)
        {
            var vm = new KDEDBContext(PropGetSet.Server);
            for (int i = 0; i < grditemfield.Items.Count - 1; i++ )
            {
                var celId = grditemfield.GetCell(i, 0);
                var celFieldName = grditemfield.GetCell(i, 2);
                var celViible = grditemfield.GetCell(i, 3);
                var celAllow = grditemfield.GetCell(i, 4);

                var txtId = celId.Content as TextBlock;
                var txtFldName = celFieldName.Content as TextBlock;
                var chkVisible = celViible.Content as CheckBox;
                var chkAllow = celAllow.Content as CheckBox;

                // Throws FormatException if the id cell is not a whole number; rows handled before
                // that point are already saved.
                var id = Convert.ToInt64(txtId.Text);
                var visb = (chkVisible.IsChecked == true ? "t" : "f");
                var allow = (chkAllow.IsChecked == true ? "t" : "f"); ;
                var flsetting = vm.bank_loan_field_setting_tbl.FirstOrDefault(u => u.id == id);
                if (flsetting == null) continue;
                flsetting.name = txtFldName.Text;
                flsetting.is_visible = Convert.ToInt64(visb == "t" ? 1 : 0);
                flsetting.allow_null = Convert.ToInt64(allow == "t" ? 1 : 0);
                flsetting.name = txtFldName.Text.Trim();
                // Grid position plus one, so the row shown first gets sequence 1.
                flsetting.sequence = (i + 1);

                vm.SaveChanges();
            }

            MessageBox.Show("Setting Save Successfully");
        }

        private void Up_click(object sender, RoutedEventArgs e)
        {
            var grd = this.grditemfield;
            if (grd.SelectedItem == null)
            {
                return;
            }
            var list = (grditemfield.ItemsSource as IEnumerable<bank_loan_field_setting_tbl>).ToList();
            int index = grd.SelectedIndex;
            if (index > 0 && index < list.Count)
            {
                var o = grd.SelectedItem as bank_loan_field_setting_tbl;
                list.RemoveAt(index);
                list.Insert(index - 1, o);
                grditemfield.ItemsSource = list;
                grd.SelectedIndex = index - 1;

            }
        }

        private void Down_click(object sender, RoutedEventArgs e)
        {
            // With 6 grid items indexMax is 4: a row at index 3 moves to 4, and a row at index 4
            // stays put.
            var indexMax = grditemfield.Items.Count - 2;
            var grd = this.grditemfield;
            if (grd.SelectedItem == null)
            {
                return;
            }
            var list = (grditemfield.ItemsSource as IEnumerable<bank_loan_field_setting_tbl>).ToList();
            int index = grd.SelectedIndex;
            if (index < indexMax)
            {
                var o = grd.SelectedItem as bank_loan_field_setting_tbl;
                list.RemoveAt(index);
                list.Insert(index + 1, o);
                grditemfield.ItemsSource = list;
                grd.SelectedIndex = index + 1;

            }
        }
    }
}
