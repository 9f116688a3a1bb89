/*
 * Loads SMS gateway settings from the key/value rows of sms_setting_tbl into the form's text boxes
 * and check boxes, and writes them back on save. One database context, created along with the
 * control, serves both the constructor and the save handler, so the rows changed on save are
 * tracked by that context and stored by its SaveChanges. Only rows whose key matches one of the
 * eight handled keys are read or written. A setting with no row leaves its field untouched and is
 * not created on save. Cancel drops unsaved edits by swapping in a freshly loaded control.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;


namespace GalnoTix.AdminSide
{
    /// <summary>
    /// Interaction logic for UCSMSSetting.xaml
    /// </summary>
    public partial class UCSMSSetting : UserControl
    {private KDEDBContext vm = new KDEDBContext(PropGetSet.Server);
        public UCSMSSetting()
        {
            InitializeComponent();
            // Check-box values are stored as text. Convert.ToBoolean accepts "True" or "False" in
            // any case and treats a null value as false, but any other text throws here and the
            // control fails to load.
            foreach (sms_setting_tbl obj in vm.sms_setting_tbl.ToList())
            {
                switch (obj.key)
                {
                    case "serverURL":
                        txt_serverURL.Text = obj.value;
                        break;
                    case "authkey":
                        txt_security.Text = obj.value;
                        break;
                    case "senderId":
                        txt_SenderId.Text = obj.value;
                        break;
                    case "userId":
                        txt_userId.Text = obj.value;
                        break;
                    case "password":
                        txt_Password.Text = obj.value;
                        break;
                    case "salesInvoice":
                        chksales.IsChecked = Convert.ToBoolean(obj.value);
                        break;
                    case "salesInvoiceDescription":
                        chksalesItem.IsChecked = Convert.ToBoolean(obj.value);
                        break;
                    case "receipt":
                        chkreceipt.IsChecked = Convert.ToBoolean(obj.value);
                        break;
                }
            }
        }

        private void btn_save_Click(object sender, RoutedEventArgs e)
        {
            // Re-reads the rows through the same context, so the assignments below change entities
            // it already tracks and SaveChanges stores them.
            foreach (sms_setting_tbl obj in vm.sms_setting_tbl.ToList())
            {
                switch (obj.key)
                {
                    case "serverURL":
                        obj.value = txt_serverURL.Text;
                        break;
                    case "authkey":
                        obj.value = txt_security.Text;
                        break;
                    case "senderId":
                        obj.value = txt_SenderId.Text;
                        break;
                    case "password":
                        obj.value = txt_Password.Text;
                        break;
                    case "userId":
                        obj.value = txt_userId.Text;
                        break;
                    case "salesInvoice":
                        // A checked box is written as "True" and an unchecked one as "False",
                        // which are the forms the constructor parses back.
                        obj.value = Convert.ToString(chksales.IsChecked);
                        break;
                    case "salesInvoiceDescription":
                        obj.value = Convert.ToString(chksalesItem.IsChecked);
                        break;
                    case "receipt":
                        obj.value = Convert.ToString(chkreceipt.IsChecked);
                        break;
                }
            }
            vm.SaveChanges();
            MessageBox.Show("Setting Saved Successfully");
        }

        /// <summary>
        /// Parent must be a ContentControl or the cast throws. The new instance reloads every value
        /// from the database with its own context.
        /// </summary>
        private void btn_cancel_Click(object sender, RoutedEventArgs e)
        {
            ((ContentControl)this.Parent).Content = new UCSMSSetting();
        }
    }
}
