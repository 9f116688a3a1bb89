/*
 * Popup window that can host a new expense master user control in its content area.
 */
using GalnoTix.UserSide;
using System.Windows;


namespace GalnoTix.Popup
{
    /// <summary>
    /// Interaction logic for PopupExpneseMaster.xaml
    /// </summary>
    public partial class PopupExpneseMaster : Window
    {
        public PopupExpneseMaster()
        {
            InitializeComponent();
        }

        public PopupExpneseMaster(string param)
        {
            // Assigned before the control below is created, so it already finds this shared flag
            // at 1.
            PropGetSet.FromMain = 1;
            InitializeComponent();
            UCExpenseMaster expenseMaster = new UCExpenseMaster();
            // Without the string argument, the content holder keeps whatever the XAML gives it.
            ContentHolder1.Content = expenseMaster;
        }
    }
}
