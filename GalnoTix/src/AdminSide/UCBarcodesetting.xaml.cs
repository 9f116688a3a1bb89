/*
 * Loads and saves a single barcode sales option. The first stored barcode_sales_setting_tbl
 * record's option is shown as the selected index of cmbDefault, and saving writes the selected
 * index back, creating the record when none exists. One context held in a field serves both
 * loading and saving.
 */
using GalnoTix.model;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
namespace GalnoTix.AdminSide
{
    /// <summary>
    /// Interaction logic for UCBarcodesetting.xaml
    /// </summary>
    public partial class UCBarcodesetting : UserControl
    {
        KDEDBContext vm = new KDEDBContext(global::GalnoTix.PropGetSet.Server);
        public UCBarcodesetting()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(UCBarcodesetting_Loaded);
        }

        void UCBarcodesetting_Loaded(object sender, RoutedEventArgs e)
        {
            var k = vm.barcode_sales_setting_tbl.FirstOrDefault();
            // Index 0 is the fallback when no record is stored.
            cmbDefault.SelectedIndex = 0;
            if (k != null)
            {
                cmbDefault.SelectedIndex = Convert.ToInt32(k.option);
            }
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            var k = vm.barcode_sales_setting_tbl.FirstOrDefault();
            var newsett = false;

            if (k == null)
            {
                newsett = true;
                k = new barcode_sales_setting_tbl();
            }
            k.option = cmbDefault.SelectedIndex;
            if (newsett)
            {
                vm.barcode_sales_setting_tbl.Add(k);
            }
            // For a new record this inserts it; otherwise it updates the tracked one.
            vm.SaveChanges();
            MessageBox.Show("Setting Saved Successfully");
        }
    }
}
