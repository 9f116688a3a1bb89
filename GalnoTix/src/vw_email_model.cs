/*
 * Composes HTML emails from template files and sends them over SMTP, using settings from the first
 * email_setting_tbl row, and attaches a PDF report if one appears on disk. The constructor copies
 * sender, password, host, port and auto_send; a Create method fills message; the caller sets
 * toemailid and subject. sendEmail then waits for the report file, sends, and returns "Y" or "N".
 * The static sendsales and sendLedger run that sequence.
 */
using GalnoTix.model;
using Syncfusion.Windows.Tools.Controls;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Threading;
using System.Windows;

namespace GalnoTix
{
    class vw_email_model
    {
        public string from_emil { get; set; }
        public string password { get; set; }
        public long? port { get; set; }
        public string host { get; set; }
        public string message { get; set; }
        public string toemailid { get; set; }
        public string subject { get; set; }
        public long? auto_send { get; set; }
        /// <summary>
        /// Without a settings row all fields stay null, and sendEmail then throws while building
        /// the sender address, before any send.
        /// </summary>
        public vw_email_model()
        {
            KDEDBContext krushidberp = new KDEDBContext(PropGetSet.Server);
            email_setting_tbl setting = krushidberp.email_setting_tbl.FirstOrDefault();
            if (setting != null)
            {
                from_emil = setting.from_email;
                password = setting.password;
                port = setting.port;
                host = setting.host;
                auto_send = setting.auto_send;
            }
        }
        public string sendEmail()
        {
            string result = "Y";
            MailMessage mail = new MailMessage();
            mail.From = new MailAddress(from_emil, from_emil);
            mail.Subject = subject;
            mail.Body = message;
            mail.IsBodyHtml = true;
            foreach (string mailid in toemailid.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries))
            { mail.To.Add(mailid); }
            SmtpClient smtp = new SmtpClient();
            smtp.Host = host;
            NetworkCredential networkCredential = new NetworkCredential();
            // The sender address doubles as the SMTP user name.
            networkCredential.UserName = mail.From.Address;
            networkCredential.Password = password;
            smtp.Credentials = networkCredential;
            // Casting a null port throws InvalidOperationException, outside the try below.
            smtp.Port = (int)port;
            string file = "";
            int n = 0;
            // Polls for the report PDF named from PropGetSet.ReportSave. Each pass checks for the
            // "expert.pdf" file, then scans pdf\ for files whose full path contains ReportSave and
            // keeps the first non-empty one. A zero-length match is remembered but does not end
            // the wait.
            while (true)
            {
                if (File.Exists(@"pdf\" + PropGetSet.ReportSave + "expert.pdf"))
                {
                    DirectoryInfo dinfo = new DirectoryInfo(@"pdf\");
                    foreach (FileInfo file1 in dinfo.GetFiles().Where(r => r.FullName.Contains(PropGetSet.ReportSave)))
                    {
                        file = file1.FullName;
                        if (file1.Length > 0)
                            break;
                    }
                    if (file != "" && new FileInfo(file).Length > 0)
                        break;
                }
                n = n + 1;
                // n reaches 51 on the 51st check, so the wait has 50 sleeps of 500 ms, about 25
                // seconds.
                if (n > 50)
                    break;
                Thread.Sleep(500);
            }
            // Attaches the last recorded path, which can be a zero-length file if the wait timed
            // out after a match. With no match at all, the mail is sent without an attachment.
            if (file != "")
                mail.Attachments.Add(new Attachment(file));
            // Send failures are shown in a message box and turn the result into "N". The message
            // is disposed either way, which also disposes its attachment.
            try { smtp.Send(mail); }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                result = "N";
            }
            finally { mail.Dispose(); }
            return result;
        }
        /// <summary>
        /// Unlike the other builders, the ledger message keeps customer and company names at full
        /// length.
        /// </summary>
        public void CreateLedgerMessage(string customer, decimal? amount, string subject)
        {
            string message = new StreamReader("Email_Template\\ledgerAlert.txt").ReadToEnd();
            message = message.Replace("[customer]", customer).Replace("[amount]", Convert.ToString(amount)).Replace("[companyname]", PropGetSet.CompanyName).Replace("[subject]", subject);
            this.message = message;
        }
        public void CreateSalesMessage(string customer, decimal? amount, string subject)
        {
            string message = new StreamReader("Email_Template\\salesAlert.txt").ReadToEnd();
            message = message
                .Replace("[customer]", customer.Length>15?customer.Substring(0,15):customer)
                .Replace("[amount]", Convert.ToString(amount))
                .Replace("[companyname]", PropGetSet.CompanyName.Length>15? PropGetSet.CompanyName.Substring(0,15): PropGetSet.CompanyName).Replace("[subject]", subject);
            this.message = message;
        }
        /// <summary>
        /// Reads the same files under SMS_Template as the SMS model, so editing those templates
        /// changes both channels.
        /// </summary>
        public void CreateSalesItemsMessage(string customer, decimal? amount, string items)
        {
            string message = new StreamReader("SMS_Template\\salesAlertItemwise.txt").ReadToEnd();
            message = message
                .Replace("[customer]", customer.Length>15?customer.Substring(0,15):customer)
                .Replace("[amount]", Convert.ToString(amount))
                .Replace("[companyname]", PropGetSet.CompanyName.Length > 15 ? PropGetSet.CompanyName.Substring(0, 15) : PropGetSet.CompanyName).Replace("[items]", items);
            this.message = message;
        }
        public void CreateReceiptMessage(string customer, decimal? amount)
        {
            string message = new StreamReader("SMS_Template\\ReceiptAlert.txt").ReadToEnd();
            message = message
                .Replace("[customer]", customer.Length>15?customer.Substring(0,15):customer)
                .Replace("[amount]", Convert.ToString(amount))
                .Replace("[companyname]", PropGetSet.CompanyName.Length > 15 ? PropGetSet.CompanyName.Substring(0, 15) : PropGetSet.CompanyName);
            this.message = message;
        }
        /// <summary>
        /// Returns string.Empty when nothing is sent, otherwise the "Y" or "N" from sendEmail.
        /// frommain bypasses auto_send but still needs a settings row, which the constructor then
        /// reads again.
        /// </summary>
        public static string sendsales(decimal? amount, string allItems, string name, string emailid, string subject, bool frommain = false)
        {
            KDEDBContext krushidberp = new KDEDBContext(PropGetSet.Server);
            email_setting_tbl setting = krushidberp.email_setting_tbl.FirstOrDefault();
            if ((setting != null && setting.auto_send == 1) || (frommain == true && setting != null))
            {
                vw_email_model model = new vw_email_model();
                model.CreateSalesMessage(name, amount, subject);
                model.toemailid = emailid;
                model.subject = subject;
                return model.sendEmail();
            }
            return string.Empty;
        }
        /// <summary>
        /// The balance is emailed as a positive number: -250 becomes 250 after multiplying by -1,
        /// positive values pass unchanged, and null stays null because the comparison is false.
        /// Unlike sendsales, this sends regardless of auto_send.
        /// </summary>
        public static string sendLedger(vw_ac_account_master cust, string emailid, string subject)
        {
            int sign = -1;
            vw_email_model model = new vw_email_model();
            decimal? balance = PropGetSet.GetLedgerBalance(cust.id);
            if (balance < 0)
                balance *= sign;
            model.CreateLedgerMessage(cust.Name, balance, subject);
            model.toemailid = emailid;
            model.subject = subject;
            return model.sendEmail();
        }
    }
}
