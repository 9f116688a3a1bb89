/*
 * Lets an admin pick the active working year. On Loaded, each working_year_tbl row is added to the
 * combo box, and the row with status 1 is preselected. Closing sets every row's status to 0 and
 * then 1 on the chosen year, and saves the change in one call. Both steps share the context vm, so
 * the entities it tracks carry the changes into SaveChanges.
 */
using GalnoTix.model;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace GalnoTix.AdminSide
{
    public partial class UCWorkingYear : UserControl
    {

        /// <summary>
        /// One context is kept for the life of the control, so rows read on load and rows changed
        /// on close come from the same context.
        /// </summary>
        KDEDBContext vm = new KDEDBContext(PropGetSet.Server);
        public UCWorkingYear()
        {
            InitializeComponent();
            this.Loaded += UCWorkingYear_Loaded;
        }

        private void UCWorkingYear_Loaded(object sender, RoutedEventArgs e)
        {
            foreach (var item in vm.working_year_tbl.ToList())
            {
                // A year Y is shown as the text "Y-(Y+1)", and the close handler parses it back.
                cmbYear.Items.Add(item.working_year + "-" + Convert.ToInt32(item.working_year + 1).ToString());
                if (item.status == 1)
                {
                    cmbYear.SelectedItem = item.working_year + "-" + Convert.ToInt32(item.working_year + 1).ToString();
                }
            }
        }
        private void btn_close_Click(object sender, RoutedEventArgs e)
        {
            // Stops when nothing is selected, before any status is changed.
            if (!(cmbYear.SelectedItem is string))
            {
                return;
            }
            foreach (var item in vm.working_year_tbl)
            {
                item.status = 0;
            }
            var yearSpan = cmbYear.SelectedItem as string;
            // The part before the dash is the stored working_year used for the lookup.
            int year = Convert.ToInt32(yearSpan.Split('-')[0]);
            working_year_tbl wy = vm.working_year_tbl.FirstOrDefault(r => r.working_year == year);
            // If no row matches, every status stays 0 and that is still saved.
            if (wy != null)
            {
                wy.status = 1;
            }      
            vm.SaveChanges();
            MessageBox.Show("Working year changed");
        }
    }
}
