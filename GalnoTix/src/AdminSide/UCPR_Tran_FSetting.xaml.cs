using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace GalnoTix.AdminSide
{
    /// <summary>
    /// Purchase return field setting: display name, visibility, allow-null and order of the
    /// PR_tran_field_setting_tbl rows, as UCDC_Tran_FSetting does for the delivery challan.
    /// </summary>
    public partial class UCPR_Tran_FSetting : UserControl
    {
        public UCPR_Tran_FSetting()
        {
            InitializeComponent();
            grditemfield.ItemsSource = new KDEDBContext(PropGetSet.Server).PR_tran_field_setting_tbl.OrderBy(a => a.sequence).ToList();
        }

        private void btnsave_Click(object sender, RoutedEventArgs e)
        {
            KDEDBContext vmcontext = new KDEDBContext(PropGetSet.Server);
            // Items.Count includes the trailing new-item placeholder row, so the loop stops one
            // short and reads only real settings rows.
            for (int i = 0; i < grditemfield.Items.Count - 1; i++)
            {
                Int64 Fromtblid = Convert.ToInt64((grditemfield.GetCell(i, 0).Content as TextBlock).Text);
                PR_tran_field_setting_tbl arti = vmcontext.PR_tran_field_setting_tbl.Where(u => u.id == Fromtblid).FirstOrDefault();
                if (arti == null) continue;
                arti.name = (grditemfield.GetCell(i, 2).Content as TextBlock).Text.Trim();
                arti.is_visible = (grditemfield.GetCell(i, 3).Content as CheckBox).IsChecked == true ? 1 : 0;
                arti.allow_null = (grditemfield.GetCell(i, 4).Content as CheckBox).IsChecked == true ? 1 : 0;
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
            List<PR_tran_field_setting_tbl> it = (grditemfield.ItemsSource as IEnumerable<PR_tran_field_setting_tbl>).ToList();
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
