/*
 * Builds SMS text from template files and sends it through the HitApi client, using settings
 * stored as key/value rows in sms_setting_tbl. The constructor loads the gateway settings, a
 * Create method fills message from a template, the caller sets mobileNos, and sendSMS posts them.
 * The static sendsales and sendreceipt run that sequence only when a matching switch row reads
 * true. Each new instance opens its own KDEDBContext, so every send reloads all settings rows.
 */
using Sendsms;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace GalnoTix
{
    /// <summary>
    /// Holds one outgoing SMS. The fields are filled in order by the constructor, a Create method
    /// and the caller before sendSMS reads them.
    /// </summary>
    class vw_SMS_model
    {
        public string serverURL { get; set; }
        public string authkey { get; set; }
        public string routeId { get; set; }
        public string senderId { get; set; }
        public string message { get; set; }
        public string mobileNos { get; set; }
        public vw_SMS_model()
        {
            KDEDBContext krushidberp = new KDEDBContext(PropGetSet.Server);
            List<sms_setting_tbl> settings = krushidberp.sms_setting_tbl.ToList();
            // Rows with other keys, such as the salesInvoice switches, fall through untouched. If
            // a key repeats, the last row read wins, and a missing key leaves its property null.
            foreach (var item in settings)
            {
                switch (item.key)
                {
                    case "serverURL":
                        this.serverURL = item.value;
                        break;
                    case "authkey":
                        this.authkey = item.value;
                        break;
                    case "senderId":
                        this.senderId = item.value;
                        break;
                    case "routeId":
                        this.routeId = item.value;
                        break;
                }
            }
        }
        /// <summary>
        /// Returns whatever hitPostApi returns, passing the fixed "Unicode" and empty-string
        /// arguments as they stand. The static senders below discard this result.
        /// </summary>
        public string sendSMS()
        {
            HitApi api = new HitApi();
            return api.hitPostApi(serverURL, authkey, message, senderId, routeId, mobileNos, "Unicode", "", "", "","");
        }
        /// <summary>
        /// Every occurrence of each placeholder is replaced. Customer and company names longer than
        /// 15 characters keep only their first 15, so a 20-character name loses its last 5. A null
        /// customer throws on Length, and a null balance becomes an empty string through
        /// Convert.ToString.
        /// </summary>
        public void CreateOutstandingMessage(string customer, decimal? balance)
        {
            string message = new StreamReader("SMS_Template\\OutstandingAlert.txt").ReadToEnd();
            message = message
                .Replace("[customer]", customer.Length>15?customer.Substring(0,15):customer)
                .Replace("[balance]", Convert.ToString(balance))
                .Replace("[companyname]", PropGetSet.CompanyName.Length>15?PropGetSet.CompanyName.Substring(0,15):PropGetSet.CompanyName);
            this.message = message;
        }
        public void CreateSalesMessage(string customer, decimal? amount)
        {
            string message = new StreamReader("SMS_Template\\salesAlert.txt").ReadToEnd();
            message = message
                .Replace("[customer]", customer.Length > 15 ? customer.Substring(0, 15) : customer)
                .Replace("[amount]", Convert.ToString(amount))
                .Replace("[companyname]", PropGetSet.CompanyName.Length > 15 ? PropGetSet.CompanyName.Substring(0, 15) : PropGetSet.CompanyName);
            this.message = message;
        }
        /// <summary>
        /// Same substitution as CreateSalesMessage, plus items inserted as given with no length
        /// limit.
        /// </summary>
        public void CreateSalesItemsMessage(string customer, decimal? amount, string items)
        {
            string message = new StreamReader("SMS_Template\\salesAlertItemwise.txt").ReadToEnd();
            message = message
                .Replace("[customer]", customer.Length>15?customer.Substring(0,15):customer)
                .Replace("[amount]", Convert.ToString(amount))
                .Replace("[companyname]", PropGetSet.CompanyName.Length>15?PropGetSet.CompanyName.Substring(0,15):PropGetSet.CompanyName).Replace("[items]", items);
            this.message = message;
        }
        public void CreateReceiptMessage(string customer, decimal? amount)
        {
            string message = new StreamReader("SMS_Template\\ReceiptAlert.txt").ReadToEnd();
            message = message
                .Replace("[customer]", customer.Length>15?customer.Substring(0,15):customer)
                .Replace("[amount]", Convert.ToString(amount))
                .Replace("[companyname]", PropGetSet.CompanyName.Length>15? PropGetSet.CompanyName.Substring(0,15):PropGetSet.CompanyName);
            this.message = message;
        }
        /// <summary>
        /// The two switches are exclusive. When salesInvoice is true the short template goes out
        /// and salesInvoiceDescription is never checked; the itemwise template is sent only when
        /// the first switch is absent or not true. Stored values are lowercased, so "True" also
        /// counts.
        /// </summary>
        public static void sendsales(decimal? amount, string allItems, string name, string mobile)
        {
            KDEDBContext krushidberp = new KDEDBContext(PropGetSet.Server);
            sms_setting_tbl setting = krushidberp.sms_setting_tbl.Where(r => r.key == "salesInvoice" && r.value.ToLower() == "true").FirstOrDefault();
            if (setting != null)
            {
                vw_SMS_model model = new vw_SMS_model();
                model.CreateSalesMessage(name, amount);
                model.mobileNos = mobile;
                model.sendSMS();
            }
            else
            {
                setting = krushidberp.sms_setting_tbl.Where(r => r.key == "salesInvoiceDescription" && r.value.ToLower() == "true").FirstOrDefault();
                if (setting != null)
                {
                    vw_SMS_model model = new vw_SMS_model();
                    model.CreateSalesItemsMessage(name, amount, allItems);
                    model.mobileNos = mobile;
                    model.sendSMS();
                }
            }
        }
        /// <summary>
        /// Sends only when the receipt row reads true in any letter case.
        /// </summary>
        public static void sendreceipt(decimal? amount, string allItems, string name, string mobile)
        {
            KDEDBContext krushidberp = new KDEDBContext(PropGetSet.Server);
            sms_setting_tbl setting = krushidberp.sms_setting_tbl.Where(r => r.key == "receipt" && r.value.ToLower() == "true").FirstOrDefault();
            if (setting != null)
            {
                vw_SMS_model model = new vw_SMS_model();
                model.CreateReceiptMessage(name, amount);
                model.mobileNos = mobile;
                model.sendSMS();
            }
        }
    }
}
