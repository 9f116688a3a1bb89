/*
 * Window that, when built with a string, sets PropGetSet.FromMain to 1 and hosts a new UCCustomer
 * in ContentHolder1.
 */
using GalnoTix.UserSide;
using System.Windows;
using System.Windows.Controls;

namespace GalnoTix.Popup
{
    /// <summary>
    /// Interaction logic for PopupCustomer.xaml
    /// </summary>
    public partial class PopupCustomer : Window
    {
        public PopupCustomer()
        {
            InitializeComponent();
        }
        public PopupCustomer(string param)
        {
            // Set before UCCustomer is created, so any code run while building it already sees
            // FromMain as 1.
            PropGetSet.FromMain = 1;
            InitializeComponent();
            UCCustomer customer = new UCCustomer();
            ContentHolder1.Content=customer;

        }

    }
}
