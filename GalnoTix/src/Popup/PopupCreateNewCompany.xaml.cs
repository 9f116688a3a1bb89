/*
 * Window that shows a new AdminSide.UCCompany control in ContentHolder1, created in the Loaded
 * handler rather than in the constructor.
 */
using System.Windows;
using System.Windows.Controls;

namespace GalnoTix.Popup
{
    /// <summary>
    /// Interaction logic for PopupCreateNewCompany.xaml
    /// </summary>
    public partial class PopupCreateNewCompany : Window
    {
        public PopupCreateNewCompany()
        {
            InitializeComponent();
            Loaded += PopupCreateNewCompany_Loaded;
        }

        private void PopupCreateNewCompany_Loaded(object sender, RoutedEventArgs e)
        {
            this.InitializeComponent();

            GalnoTix.AdminSide.UCCompany productPage = new AdminSide.UCCompany();
            // Each Loaded event puts a fresh UCCompany instance in the holder.
            ContentHolder1.Content = productPage;
        }
    }
}
