/*
 * Moves the current company's .s3db database file between the local folder named by the DBDirPath
 * setting and either an FTP server or a file the user picks. Upload and download read the FTP host
 * and login from the first ftp_setting_tbl row, and the company row matching
 * PropGetSet.SetCompanyId. They address the remote file as host + machine_code + "/" + file name,
 * and each first copies the local file to a timestamped name. Backup and restore skip those
 * lookups and build the file name from PropGetSet.CompanyName instead. Every handler reports
 * success or the exception text in a message box.
 */
using GalnoTix.model;
using Microsoft.Win32;
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCBackupRestored.xaml
    /// </summary>
    public partial class UCBackupRestored : UserControl
    {

        /// <summary>
        /// File names are appended straight onto this value, so it has to end with a directory
        /// separator for the paths below to land inside the folder.
        /// </summary>
        public string path = ConfigurationManager.AppSettings["DBDirPath"];
        public UCBackupRestored()
        {
            InitializeComponent();
        }

        private void btnUpload_Click(object sender, RoutedEventArgs e)
        {
            KDECSDBContext context = new KDECSDBContext();
            string ftpHost = "";
            string iemail = "";
            string ipassword = "";
            ftp_setting_tbl fs = context.ftp_setting_tbl.FirstOrDefault();
            // With no settings row the host and login stay empty strings, so the URLs below start
            // directly with machine_code.
            if (fs != null)
            {
                ftpHost = fs.host;
                iemail = fs.from_email;
                ipassword = fs.password;

            }
            company_cs_tbl company = context.company_cs_tbl.FirstOrDefault(r => r.company_id == PropGetSet.SetCompanyId);
            // When no company matches, the handler ends without any message.
            if (company != null)
            {
                try
                {
                    // Creates the per-machine folder on the server; any exception here is
                    // swallowed, so a failed MKD, whatever the cause, does not stop the upload
                    // attempt below.
                    WebRequest request = WebRequest.Create(ftpHost + company.machine_code);
                    request.Credentials = new NetworkCredential(iemail, ipassword);
                    request.Method = "MKD";
                    request.GetResponse();
                }
                catch (Exception) { }

                try
                {
                    string fname = company.company_name_for_db + ".s3db";

                    // Keeps a local copy with a 14-digit ddMMyyyyHHmmss prefix before uploading,
                    // e.g. shop.s3db gets a copy named with those 14 digits followed by shop.s3db;
                    // overwrite is true, so a second click within the same second replaces that
                    // copy.
                    File.Copy(path + fname, path + System.DateTime.Now.ToString("ddMMyyyyHHmmss") + fname, true);
                    WebClient client = new WebClient();
                    client.Credentials = new NetworkCredential(iemail, ipassword);
                    client.UploadFile(ftpHost + company.machine_code + "/" + fname, path + fname);
                }
                catch (Exception ex)
                {
                    // Any failure in the copy or the upload shows the exception text and returns,
                    // so the success message only follows a finished upload.
                    MessageBox.Show(ex.Message); return;
                }
                MessageBox.Show("Uploaded Successfully");
            }
        }


        private void btndownload_Click(object sender, RoutedEventArgs e)
        {
            KDECSDBContext context = new KDECSDBContext();
            string ftpHost = "";
            string iemail = "";
            string ipassword = "";
            ftp_setting_tbl fs = context.ftp_setting_tbl.FirstOrDefault();
            if (fs != null)
            {
                ftpHost = fs.host;
                iemail = fs.from_email;
                ipassword = fs.password;

            }
            company_cs_tbl company = context.company_cs_tbl.FirstOrDefault(r => r.company_id == PropGetSet.SetCompanyId);
            if (company != null)
            {
                try
                {
                    string fname = company.company_name_for_db + ".s3db";
                    // Unlike upload, this copy passes no overwrite flag, so it throws if a copy
                    // with the same timestamp already exists, and that aborts the download.
                    File.Copy(path + fname, path + System.DateTime.Now.ToString("ddMMyyyyHHmmss") + fname);
                    WebClient client = new WebClient();
                    client.Credentials = new NetworkCredential(iemail, ipassword);
                    // Downloads to a side file with the ~!~ suffix first, so a failed transfer
                    // leaves the live database untouched; the live file is replaced only after the
                    // transfer completes.
                    client.DownloadFile(ftpHost + company.machine_code + "/" + fname, path + fname + "~!~");
                    File.Copy(path + fname + "~!~", path + fname, true);
                    try
                    {
                        // A leftover side file is tolerated: the deletion error is ignored and the
                        // download still counts as a success.
                        File.Delete(path + fname + "~!~");
                    }
                    catch (Exception) { }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message); return;
                }
                MessageBox.Show("Downoladed Successfully");
            }
        }

        private void btnBackup_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.SaveFileDialog saveFileDialog1 = new Microsoft.Win32.SaveFileDialog();
            // Suggested name is the company name followed by the date, the 12-hour hour and the
            // seconds in "dd-MM-yyyy hh ss" form; the .s3db extension comes from the filter.
            saveFileDialog1.FileName = PropGetSet.CompanyName + DateTime.Now.ToString("dd-MM-yyyy hh ss");
            saveFileDialog1.Filter = "DB file (*.s3db)|*.s3db";
            saveFileDialog1.InitialDirectory = @"C:\";
            if (saveFileDialog1.ShowDialog() == true)
            {
                try
                {

                    string fname = PropGetSet.CompanyName + ".s3db";

                    // No overwrite flag, so if the chosen file already exists File.Copy throws an
                    // IOException, which is shown below; exception types other than the two caught
                    // here are not handled.
                    File.Copy(path + fname, saveFileDialog1.FileName);

                    MessageBox.Show("Backup Successfully");
                }
                catch (IOException ioExp)
                {
                    MessageBox.Show(ioExp.Message);
                }
                catch (UnauthorizedAccessException uaExp)
                {
                    MessageBox.Show(uaExp.Message);
                }
            }
        }

        private void btnRestore_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog openFileDialog1 = new Microsoft.Win32.OpenFileDialog();
            openFileDialog1.FileName = PropGetSet.CompanyName;
            openFileDialog1.Filter = "DB file (*.s3db)|*.s3db";
            openFileDialog1.InitialDirectory = @"C:\";
            if (openFileDialog1.ShowDialog() == true)
            {
                try
                {
                    string fname = PropGetSet.CompanyName + ".s3db";
                    // Overwrites the live database file, always written to path + CompanyName.s3db
                    // whatever the chosen file is called.
                    File.Copy(openFileDialog1.FileName, path + fname, true);
                    MessageBox.Show("Restored Successfully");
                }
                catch (IOException ioExp)
                {
                    MessageBox.Show(ioExp.Message);
                }
                catch (UnauthorizedAccessException uaExp)
                {
                    MessageBox.Show(uaExp.Message);
                }
            }
        }
    }
}
