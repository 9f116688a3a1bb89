/*
 * Popup window whose string-taking constructor sets a shared static value, then hosts a new item
 * master control in its content area.
 */
using GalnoTix.UserSide;
using System.Windows;
using System.Windows.Controls;

namespace GalnoTix.Popup
{
    /// <summary>
    /// Interaction logic for PopupItemMaster.xaml
    /// </summary>
    public partial class PopupItemMaster : Window
    {
        public PopupItemMaster()
        {
            InitializeComponent();
        }

        public PopupItemMaster(string param)
        {
            // Assigned before the item master control is constructed, so the value is already 1
            // during that construction.
            PropGetSet.FromMain = 1L;
            InitializeComponent();
            UCItemMaster itemMaster = new UCItemMaster();
            this.ContentHolder1.Content = itemMaster;
        }
    }
}
