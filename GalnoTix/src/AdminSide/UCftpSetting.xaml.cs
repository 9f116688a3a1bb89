/*
 * Edits the single ftp_setting_tbl row: the constructor fills the form from the first row, if
 * there is one. btn_save_Click copies the form back into that row, or into a new one added when
 * the table is empty. btn_cancel_Click discards edits by swapping in a freshly loaded instance.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using GalnoTix.model;

namespace GalnoTix.AdminSide
{
    /// <summary>
    /// Interaction logic for UCftpSetting.xaml
    /// </summary>
    public partial class UCftpSetting : UserControl
    {
        /// <summary>
        /// This context is created without a server argument and is kept for the control's
        /// lifetime, so the row loaded on save stays tracked.
        /// </summary>
        KDECSDBContext obj = new KDECSDBContext();
        public UCftpSetting()
        {
            InitializeComponent();
            var ftp = obj.ftp_setting_tbl.FirstOrDefault();
            if (ftp != null)
            {
                txt_serverURL.Text = ftp.host;
                txt_SenderId.Text = Convert.ToString(ftp.port);
                txt_userId.Text = ftp.from_email;
                txt_Password.Password = ftp.password;
                // Any non-zero auto_send value checks the box.
                chksales.IsChecked = Convert.ToBoolean( ftp.auto_send);
            }
        }

        private void btn_save_Click(object sender, RoutedEventArgs e)
        {
            bool issave = false;
            // Only the first row is ever edited, so the table is treated as holding one setting.
            var bp = obj.ftp_setting_tbl.FirstOrDefault();
            if (bp == null)
            {
                issave = true;
                bp = new ftp_setting_tbl();
            }
            // The host is copied before the port check; if the port is rejected, SaveChanges is
            // never reached and nothing is written.
            bp.host = txt_serverURL.Text;            
            // The Port box must hold an integer; empty or non-numeric text is reported and nothing
            // is saved.
            long port;
            if (!long.TryParse(txt_SenderId.Text, out port))
            {
                MessageBox.Show("Port must be a number");
                return;
            }
            bp.port = port;
            bp.from_email = txt_userId.Text;
            bp.password = txt_Password.Password;
            // An indeterminate check state is stored as 0, the same as unchecked.
            bp.auto_send = (chksales.IsChecked == true ? 1 : 0);
            if (issave)
            {
                obj.ftp_setting_tbl.Add(bp);
            }
            obj.SaveChanges();
            MessageBox.Show("Setting Saved Successfully");
        }

        /// <summary>
        /// Replaces itself in its parent with a new instance that reloads the stored values, which
        /// discards any unsaved edits; this requires the parent to be a ContentControl.
        /// </summary>
        private void btn_cancel_Click(object sender, RoutedEventArgs e)
        {
            (this.Parent as ContentControl).Content = new UCftpSetting();
        }


    }
}
