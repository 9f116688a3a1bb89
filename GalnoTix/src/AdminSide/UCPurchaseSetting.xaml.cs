using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using GalnoTix.model;

namespace GalnoTix.AdminSide
{
    /// <summary>
    /// Purchase report column setting: display name, visibility and order of the
    /// purchase_report_field_setting_tbl rows, as UCSalesReport_FSetting does for the sales report.
    /// </summary>
    public partial class UCPurchaseSetting : UserControl
    {
        public UCPurchaseSetting()
        {
            InitializeComponent();
            grditemfield.ItemsSource = new KDEDBContext(PropGetSet.Server).purchase_report_field_setting_tbl.OrderBy(a => a.sequence).ToList();
        }

        private void btnsave_Click(object sender, RoutedEventArgs e)
        {
            KDEDBContext vmcontext = new KDEDBContext(PropGetSet.Server);
            // Items.Count includes the trailing new-item placeholder row, so the loop stops one
            // short and reads only real settings rows.
            for (int i = 0; i < grditemfield.Items.Count - 1; i++)
            {
                Int64 Fromtblid = Convert.ToInt64((grditemfield.GetCell(i, 0).Content as TextBlock).Text);
                purchase_report_field_setting_tbl arti = vmcontext.purchase_report_field_setting_tbl.Where(u => u.id == Fromtblid).FirstOrDefault();
                if (arti == null) continue;
                arti.name = (grditemfield.GetCell(i, 2).Content as TextBlock).Text.Trim();
                arti.is_visible = (grditemfield.GetCell(i, 3).Content as CheckBox).IsChecked == true ? 1 : 0;
                // A report column is never mandatory, so allow_null stays 1 as on the sales report setting.
                arti.allow_null = 1;
                // Sequence is rebuilt from screen order, 1-based.
                arti.sequence = (i + 1);
            }
            vmcontext.SaveChanges();
            MessageBox.Show("Setting Saved Successfully");
        }

        private void Down_click(object sender, RoutedEventArgs e)
        {
            Move(1);
        }

        private void Up_click(object sender, RoutedEventArgs e)
        {
            Move(-1);
        }

        /// <summary>
        /// Moves the selected row one place and keeps it selected, so the same field can be pushed
        /// further.
        /// </summary>
        private void Move(int step)
        {
            List<purchase_report_field_setting_tbl> it = (grditemfield.ItemsSource as IEnumerable<purchase_report_field_setting_tbl>).ToList();
            var Idx = grditemfield.SelectedIndex;
            if (Idx < 0 || Idx >= it.Count || Idx + step < 0 || Idx + step >= it.Count)
                return;
            var d = it[Idx];
            it.RemoveAt(Idx);
            it.Insert(Idx + step, d);
            grditemfield.ItemsSource = it;
            grditemfield.SelectedIndex = Idx + step;
        }
    }
}
