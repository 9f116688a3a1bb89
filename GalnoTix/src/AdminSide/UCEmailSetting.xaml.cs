/*
 * Shows and stores one email setting record: the first row of email_setting_tbl fills the form,
 * and saving updates that row or adds one if the table is empty. Cancel discards edits by
 * rebuilding the control, which reloads the stored values.
 */
using GalnoTix.model;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;


namespace GalnoTix.AdminSide
{
    /// <summary>
    /// Interaction logic for UCEmailSetting.xaml
    /// </summary>
    public partial class UCEmailSetting : UserControl
    {
        /// <summary>
        /// One context serves the whole control, so the record found in btn_save_Click is tracked
        /// and SaveChanges writes its edits.
        /// </summary>
        KDEDBContext vm = new KDEDBContext(PropGetSet.Server);
        public UCEmailSetting()
        {
            InitializeComponent();
            var emailSetting = vm.email_setting_tbl.FirstOrDefault();
            if (emailSetting != null)
            {
                txt_serverURL.Text = emailSetting.host;
                txt_SenderId.Text = Convert.ToString(emailSetting.port);
                txt_userId.Text = emailSetting.from_email;
                txt_Password.Password = emailSetting.password;
                // Any nonzero auto_send ticks the box; saving writes it back as 1 or 0.
                chksales.IsChecked = Convert.ToBoolean(emailSetting.auto_send);
            }
        }

        private void btn_save_Click(object sender, RoutedEventArgs e)
        {
            bool isnew=false;
            var emailSetting = vm.email_setting_tbl.FirstOrDefault();
            // An empty table means a new record, which is added only after the port parses, so a
            // bad port adds nothing.
            if (emailSetting == null)
            {
                isnew = true;
                emailSetting = new email_setting_tbl();
            }
            emailSetting.host = txt_serverURL.Text;
            // The Port box must hold an integer; empty or non-numeric text is reported
            // and nothing is saved.
            long port;
            if (!long.TryParse(txt_SenderId.Text, out port))
            {
                MessageBox.Show("Port must be a number");
                return;
            }
            emailSetting.port = port;
            emailSetting.from_email = txt_userId.Text;
            emailSetting.password = txt_Password.Password;

            emailSetting.auto_send = (chksales.IsChecked == true ? 1 : 0);
            if (isnew)
            {
                vm.email_setting_tbl.Add(emailSetting);
            }
            vm.SaveChanges();

            MessageBox.Show("Setting Saved Successfully");
        }

        /// <summary>
        /// A fresh instance replaces this one inside its parent; this needs the parent to be a
        /// ContentControl, or the cast gives null and the assignment throws.
        /// </summary>
        private void btn_cancel_Click(object sender, RoutedEventArgs e)
        {
            (this.Parent as ContentControl).Content = new UCEmailSetting();
        }
    }
}
