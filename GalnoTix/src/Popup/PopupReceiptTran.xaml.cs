/*
 * Builds a WPF window whose constructor flag puts a new UCReceipt (true) or UCPaymentTran (false)
 * into ContentHolder1.
 */
using GalnoTix.UserSide;
using System.Windows;

namespace GalnoTix.Popup
{
    public partial class PopupReceiptTran : Window
    {
        /// <summary>
        /// Assigns no control, so ContentHolder1 keeps whatever its XAML gives it.
        /// </summary>
        public PopupReceiptTran()
        {
            InitializeComponent();
        }

        public PopupReceiptTran(bool flag)
        {
            // Must run first, since it creates ContentHolder1 from the XAML.
            InitializeComponent();
            if (flag)
            {
                UCReceipt obj = new UCReceipt();
                ContentHolder1.Content = obj;
            }
            else
            {
                UCPaymentTran obj = new UCPaymentTran();
                ContentHolder1.Content = obj;
            }
        }
    }
}
