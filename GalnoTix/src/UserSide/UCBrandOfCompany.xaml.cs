/*
 * Builds a control that, when constructed, reads every row of the company-for-item-brand table and
 * shows them in the brand grid.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCBrandOfCompany.xaml
    /// </summary>
    public partial class UCBrandOfCompany : UserControl
    {
        public UCBrandOfCompany()
        {
            InitializeComponent();

            // Each control instance opens its own context for the server held in
            // PropGetSet.Server.
            KDEDBContext ctxDb = new KDEDBContext(PropGetSet.Server);
            var Query = from a in ctxDb.company_for_item_brand_tbl
                        select a;
            // ToList runs the query once here, so the grid shows a snapshot taken at construction.
            grdBrand.ItemsSource = Query.ToList();



        }

        private void btnsave_Click(object sender, RoutedEventArgs e)
        {

        }
    }
}
