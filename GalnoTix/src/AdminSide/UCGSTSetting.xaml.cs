/*
 * Edits one GST setting value: cmbDefault chooses which setting and cmbvalues chooses its value,
 * stored as that combo box's selected index. Loading and selection changes read rows from
 * GST_Setting_tbl, and saving updates the row whose name matches the chosen text or adds it.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using GalnoTix.model;

namespace GalnoTix.AdminSide
{
    /// <summary>
    /// Interaction logic for UCGSTSetting.xaml
    /// </summary>
    public partial class UCGSTSetting : UserControl
    {
        /// <summary>
        /// One context lives as long as the control, so a row loaded here stays tracked for later
        /// saves.
        /// </summary>
        KDEDBContext vm = new KDEDBContext(PropGetSet.Server);

        public UCGSTSetting()
        {
            InitializeComponent();
            this.Loaded += UCGSTSetting_Loaded;
        }

        private void UCGSTSetting_Loaded(object sender, RoutedEventArgs e)
        {
            var bp = vm.GST_Setting_tbl.FirstOrDefault();
            // Both boxes start on their first entry; if any row exists, cmbvalues is then taken
            // from the first row returned, whatever its name.
            cmbDefault.SelectedIndex = 0;
            cmbvalues.SelectedIndex = 0;
            if (bp != null)
            {
                cmbDefault.SelectedIndex = 0;
                cmbvalues.SelectedIndex = Convert.ToInt32(bp.value);
            }

        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // The row is matched by the displayed name, while cmbDefault_SelectionChanged matches
            // rows by id.
            var bp = vm.GST_Setting_tbl.FirstOrDefault(r => r.name == cmbDefault.Text);
            bool issave = false;
            if (bp == null)
            {
                issave = true;
                bp = new GST_Setting_tbl();
                bp.name = cmbDefault.Text;
            }
            // The stored value is a position in cmbvalues, e.g. the third entry saves 2 and
            // reloads as index 2.
            bp.value = cmbvalues.SelectedIndex;
            if (issave)
            {
                vm.GST_Setting_tbl.Add(bp);
            }
            vm.SaveChanges();
            MessageBox.Show("Setting Saved Successfully");
        }

        private void cmbDefault_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cmbDefault.SelectedIndex != -1)
            {
                // Selection index maps to id as index plus one, so the first entry reads the row
                // with id 1.
                var bp = vm.GST_Setting_tbl.FirstOrDefault(r => r.id == cmbDefault.SelectedIndex + 1);
                if (bp != null)
                {
                    cmbvalues.SelectedIndex = Convert.ToInt32(bp.value);
                }
            }
        }
    }
}
