/*
 * Popup window whose string-taking constructor hosts a newly created employee user control inside
 * its content area.
 */
using GalnoTix.UserSide;
using System.Windows;
using System.Windows.Controls;

namespace GalnoTix.Popup
{
    /// <summary>
    /// Interaction logic for PopupEmployeeAccount.xaml
    /// </summary>
    public partial class PopupEmployeeAccount : Window
    {
        public PopupEmployeeAccount()
        {
            InitializeComponent();
        }

        public PopupEmployeeAccount(string param)
        {
            InitializeComponent();
            UCEmployee employee = new UCEmployee();
            // Must follow InitializeComponent, which creates ContentHolder1 from the window's
            // markup.
            this.ContentHolder1.Content = employee;
        }
    }
}
