using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace GalnoTix.AdminSide
{
    /// <summary>
    /// Edits the single print_setting_tbl row that the print-template menu and PrintReportView
    /// read: the page layout (setting), what saving a voucher does (_default) and the copies
    /// printed (status, where PrintReportView prints status + 1 copies).
    /// </summary>
    public partial class UCPrintSetting : UserControl
    {
        KDEDBContext vm = new KDEDBContext(PropGetSet.Server);
        print_setting_tbl pst;

        public UCPrintSetting()
        {
            InitializeComponent();
            pst = vm.print_setting_tbl.FirstOrDefault();
            cmbSetting.SelectedIndex = Convert.ToInt32(pst.setting);
            cmbDefault.SelectedIndex = Convert.ToInt32(pst._default);
            txtCopies.Text = Convert.ToString(pst.status + 1);
        }

        private void btnsave_Click(object sender, RoutedEventArgs e)
        {
            long copies;
            if (!long.TryParse(txtCopies.Text, out copies) || copies < 1)
            {
                MessageBox.Show("Please Enter Valid Copies");
                return;
            }
            pst.setting = cmbSetting.SelectedIndex;
            pst._default = cmbDefault.SelectedIndex;
            pst.status = copies - 1;
            vm.SaveChanges();
            MessageBox.Show("Setting Saved Successfully");
        }
    }
}
