/*
 * Popup window that can host a new bank master user control in its content area.
 */
using GalnoTix.UserSide;
using System.Windows;


namespace GalnoTix.Popup
{
    /// <summary>
    /// Interaction logic for PopupBank.xaml
    /// </summary>
    public partial class PopupBank : Window
    {
        public PopupBank()
        {
            InitializeComponent();
        }

        public PopupBank(string param)
        {
            // Set before the control is created, so anything reading this shared flag already sees
            // 1.
            PropGetSet.FromMain = 1;
            InitializeComponent();
            UCBankMaster bankMaster = new UCBankMaster();
            ContentHolder1.Content = bankMaster;
        }
    }
}
