/*
 * Fills three labels with the company name, machine code and serial key of the record whose
 * company_id matches PropGetSet.SetCompanyId.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace GalnoTix.AdminSide
{
    /// <summary>
    /// Interaction logic for UCLicense.xaml
    /// </summary>
    public partial class UCLicense : UserControl
    {
        public UCLicense()
        {
            InitializeComponent();
            this.Loaded += UCLicense_Loaded;
        }

        private void UCLicense_Loaded(object sender, RoutedEventArgs e)
        {
            var r = (from a1 in new KDECSDBContext().company_cs_tbl where a1.company_id == PropGetSet.SetCompanyId select a1).FirstOrDefault();
            // If no company record matches, the labels keep whatever content they already had.
            if (r != null)
            {
                lblcompany.Content = r.company_name;
                lblMachine.Content = r.machine_code;
                lblLicense.Content = r.serial_key;
            }
        }
    }
}
