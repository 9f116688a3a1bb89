/*
 * Popup window whose string constructor sets PropGetSet.FromMain to 1 and shows a new UCSupplier
 * control in ContentHolder1.
 */
using System.Windows;
using System.Windows.Controls;

namespace GalnoTix.Popup
{
    /// <summary>
    /// Interaction logic for PopupSupplierAccount.xaml
    /// </summary>
    public partial class PopupSupplierAccount : Window
    {
        public PopupSupplierAccount()
        {
            InitializeComponent();
        }

        public PopupSupplierAccount(string param)
        {
            PropGetSet.FromMain = 1;
            InitializeComponent();
            var UcSupplierAccount = new UserSide.UCSupplier();
            // ContentHolder1 is assigned by InitializeComponent, so this must come after it.
            ContentHolder1.Content = UcSupplierAccount;
        }
    }
}
