/*
 * Password prompt that returns its result through the shared PropGetSet.Password. A caller reading
 * it after the window closes gets the typed password, or an empty string if the window was
 * cancelled.
 */
using System.Windows;
using System.Windows.Controls;

namespace GalnoTix.Popup
{
	/// <summary>
	/// Interaction logic for Popupaskpassword.xaml
	/// </summary>
	public partial class Popupaskpassword : Window
	{
        public Popupaskpassword()
        {
            this.InitializeComponent();
            // Cleared here so an earlier value is not returned if this prompt is closed without
            // either button.
            PropGetSet.Password = "";
        }

        private void button_Click(object sender, RoutedEventArgs e)
        {
            PropGetSet.Password = passwordBox.Password;
            this.Close();
        }

        private void button_Copy_Click(object sender, RoutedEventArgs e)
        {
            // Empty marks a cancelled prompt.
            PropGetSet.Password = "";
            this.Close();
        }
    }
}
