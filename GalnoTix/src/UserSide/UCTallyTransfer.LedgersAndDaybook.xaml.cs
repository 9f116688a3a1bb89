/*
 * Builds the Tally masters export. For each selected account, a ledger message is filled in from
 * the ledger.xml template and appended under REQUESTDATA of the Org_Master.xml template. One
 * message per active account group is then added, the result is written to the chosen DayBook
 * file, and the vouchers are exported to a second file. The click handler collects both file names
 * and starts a BackgroundWorker, and the worker passes its progress counter by ref into Ledger,
 * which advances it for each ledger. All database reads and XML building run inside
 * Dispatcher.Invoke on the UI thread, sharing the vm tables and the xmlDataFirst field.
 */
using GalnoTix.model;
using log4net;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Xml;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCTallyTransfer.xaml
    /// </summary>
    public partial class UCTallyTransfer : UserControl
    {

        /// <summary>
        /// Loads a fresh copy of ledger.xml on each call, so nothing carries over between accounts.
        /// It advances the caller's counter and reports it, fills the GROUP element from the
        /// account's group row and the LEDGER element from the account, sets GST fields by account
        /// id, and writes an opening balance. The caller copies the returned document's XML into
        /// its request.
        /// </summary>
        private XmlDocument Ledger(object sender, ref int i, vw_Tally_Account account)
        {
            // Multiplying by -1 flips the sign: a balance computed as credit minus debit is
            // written as debit minus credit, and a CRDR 2 opening balance is written negated.
            int Dr_Cr = -1;
            // The financial year runs from 1 April of CurrentYear to 31 March of the next year;
            // for 2023 that is 1 April 2023 to 31 March 2024.
            DateTime from = new DateTime(PropGetSet.CurrentYear, 4, 1);
            DateTime to = new DateTime(PropGetSet.CurrentYear + 1, 3, 31);

            XmlDocument doc = new XmlDocument();
            // The path is relative, so it resolves against the process's current directory, and
            // the template must contain every element that the SelectSingleNode calls below ask
            // for.
            doc.Load(@"TallyTemplate\ledger.xml");

            // i is shared with Worker_DoWork_Daybook by ref, so the reported value is the running
            // count of ledgers built so far, starting at 1 for the first account.
            i = i + 1;
            (sender as BackgroundWorker).ReportProgress(i);

            // The group row is found by the account's ac_group_master id; its name fills the group
            // name, reserved name and language name, and later the ledger's PARENT.
            var group = vm.ac_group_master_tbl.FirstOrDefault(r => r.id == account.ac_group_master);
            (doc.SelectSingleNode("//GROUP/@NAME") as XmlAttribute).Value = group.name;
            (doc.SelectSingleNode("//GROUP/@RESERVEDNAME") as XmlAttribute).Value = group.name;
            doc.SelectSingleNode("//GROUP/LANGUAGENAME.LIST/NAME.LIST/NAME").InnerText = group.name;

            XmlNode GST = doc.SelectSingleNode("//GROUP/PARENT");
            // Whichever branch runs, the group's PARENT element ends up removed; for accounts
            // whose System_Ac is not 1, the parent name from ac_under_tbl is written into it
            // first.
            if (account.System_Ac != 1)
            {
                var groupParent = vm.ac_under_tbl.FirstOrDefault(r => r.id == group.ac_under);
                GST.InnerText = groupParent.name;
                if (GST != null) { GST.ParentNode.RemoveChild(GST); }
            }
            else
            {
                if (GST != null) { GST.ParentNode.RemoveChild(GST); }
            }

            // Accounts 10 to 15 get TAXTYPE GST, and the same ids get a GSTDUTYHEAD further down.
            if (account.id >= 10 && account.id <= 15)
            {
                doc.SelectSingleNode("//TAXTYPE").InnerText = "GST";
            }

            // For these eight account ids, GST applicability is switched off by text replacement,
            // so a template value of Applicable becomes Not Applicable.
            if (account.id == 30 || account.id == 31 || account.id == 20 || account.id == 21 || account.id == 18 || account.id == 19 || account.id == 23 || account.id == 24)
            {
                XmlNode GSTAPPLICABLE = doc.SelectSingleNode("//GSTAPPLICABLE");
                GSTAPPLICABLE.InnerText = GSTAPPLICABLE.InnerText.Replace("Applicable", "Not Applicable");

                // Accounts 30 and 31 stop after the applicability change; the other six also get
                // supply type, appropriation and flag settings.
                if (account.id != 30 && account.id != 31)
                {
                    XmlNode GSTTYPEOFSUPPLY = doc.SelectSingleNode("//GSTTYPEOFSUPPLY");
                    // Only the substring Goods is removed, so any other text in the template value
                    // stays and a value of just Goods becomes empty.
                    GSTTYPEOFSUPPLY.InnerText = GSTTYPEOFSUPPLY.InnerText.Replace("Goods", "");

                    // These defaults stay unless a matching GST_Setting row exists with value 1; a
                    // missing row keeps Both and Based on Value.
                    string GSTAPPROPRIATETO = "Both";
                    string EXCISEALLOCTYPE = "Based on Value";

                    if (account.id == 18 || account.id == 19)
                    {
                        // Accounts 18 and 19 follow the Hamali setting, 20 and 21 follow the
                        // Fright setting, and 23 and 24 always keep the defaults.
                        var GST_Setting = vm.GST_Setting_tbl.FirstOrDefault(r => r.name == "Hamali");
                        if (GST_Setting != null)
                        {
                            if (GST_Setting.value == 1)
                            {
                                GSTAPPROPRIATETO = "Goods";
                                EXCISEALLOCTYPE = "Based on Quantity";
                            }
                        }
                    }

                    if (account.id == 20 || account.id == 21)
                    {
                        var GST_Setting = vm.GST_Setting_tbl.FirstOrDefault(r => r.name == "Fright");
                        if (GST_Setting != null)
                        {
                            if (GST_Setting.value == 1)
                            {
                                GSTAPPROPRIATETO = "Goods";
                                EXCISEALLOCTYPE = "Based on Quantity";
                            }
                        }
                    }

                    XmlNode APPROPRIATEFOR = doc.SelectSingleNode("//APPROPRIATEFOR");

                    if (account.id == 23 || account.id == 24)
                    {
                        // GSTAPPLICABLE was already rewritten above, so accounts 23 and 24 copy
                        // the changed text, for example Not Applicable.
                        APPROPRIATEFOR.InnerText = GSTAPPLICABLE.InnerText;
                    }
                    else
                    {
                        APPROPRIATEFOR.InnerText = "GST";
                    }

                    doc.SelectSingleNode("//GSTAPPROPRIATETO").InnerText = GSTAPPROPRIATETO;
                    doc.SelectSingleNode("//EXCISEALLOCTYPE").InnerText = EXCISEALLOCTYPE;

                    XmlNode VATAPPLICABLE = doc.SelectSingleNode("//VATAPPLICABLE");
                    VATAPPLICABLE.InnerText = VATAPPLICABLE.InnerText.Replace("Applicable", "Not Applicable");

                    // Unqualified // paths pick the first matching element anywhere in the
                    // document, while the //LEDGER/ paths below pick the first one directly under
                    // a LEDGER element; setting both gives either position the same values.
                    doc.SelectSingleNode("//ISBILLWISEON").InnerText = "No";
                    doc.SelectSingleNode("//ISCOSTCENTRESON").InnerText = "Yes";
                    doc.SelectSingleNode("//AFFECTSSTOCK").InnerText = "No";
                    doc.SelectSingleNode("//ISEXCISEAPPLICABLE").InnerText = "Yes";


                    doc.SelectSingleNode("//LEDGER/ISBILLWISEON").InnerText = "No";
                    doc.SelectSingleNode("//LEDGER/ISCOSTCENTRESON").InnerText = "Yes";
                    doc.SelectSingleNode("//LEDGER/AFFECTSSTOCK").InnerText = "No";
                    doc.SelectSingleNode("//LEDGER/ISEXCISEAPPLICABLE").InnerText = "Yes";

                }

                // Together with the else branch, this removes the UDF VATDEALERNATURE.LIST element
                // for every account except 30 and 31.
                if (account.id != 30 && account.id != 31)
                {
                    // XPath can only match prefixed names once the prefix is bound in a namespace
                    // manager, and the URI given here has to equal the one the template declares
                    // for UDF.
                    XmlNamespaceManager nsmgr = new XmlNamespaceManager(new NameTable());
                    nsmgr.AddNamespace("UDF", "TallyUDF");

                    XmlNode VATDEALERNATURE_LIST = doc.SelectSingleNode("//UDF:VATDEALERNATURE.LIST", nsmgr);
                    if (VATDEALERNATURE_LIST != null) { VATDEALERNATURE_LIST.ParentNode.RemoveChild(VATDEALERNATURE_LIST); }
                }
            }
            else
            {
                XmlNamespaceManager nsmgr = new XmlNamespaceManager(new NameTable());
                nsmgr.AddNamespace("UDF", "TallyUDF");

                XmlNode VATDEALERNATURE_LIST = doc.SelectSingleNode("//UDF:VATDEALERNATURE.LIST", nsmgr);
                if (VATDEALERNATURE_LIST != null) { VATDEALERNATURE_LIST.ParentNode.RemoveChild(VATDEALERNATURE_LIST); }
            }

            // The duty head is set by id: 10 to 11 Central Tax, 12 to 13 State Tax, 14 to 15
            // Integrated Tax, 36 to 37 Cess; any other account has the element removed. Account
            // 12, for example, gets State Tax.
            if (account.id >= 10 && account.id <= 11)
            {
                doc.SelectSingleNode("//GSTDUTYHEAD").InnerText = "Central Tax";
            }
            else if (account.id >= 12 && account.id <= 13)
            {
                doc.SelectSingleNode("//GSTDUTYHEAD").InnerText = "State Tax";
            }
            else if (account.id >= 14 && account.id <= 15)
            {
                doc.SelectSingleNode("//GSTDUTYHEAD").InnerText = "Integrated Tax";
            }
            else if (account.id >= 36 && account.id <= 37)
            {
                doc.SelectSingleNode("//GSTDUTYHEAD").InnerText = "Cess";
            }
            else
            {
                XmlNode pGST = doc.SelectSingleNode("//GSTDUTYHEAD");
                if (pGST != null) { pGST.ParentNode.RemoveChild(pGST); }
            }

            (doc.SelectSingleNode("//LEDGER/@NAME") as XmlAttribute).Value = account.Name;
            doc.SelectSingleNode("//LEDGER/ADDRESS.LIST/ADDRESS").InnerText = account.Detailed_Address;
            doc.SelectSingleNode("//LEDGER/MAILINGNAME.LIST/MAILINGNAME").InnerText = account.Email;
            doc.SelectSingleNode("//LEDGER/INCOMETAXNUMBER").InnerText = account.Pan_No;
            // account.type is written to both GSTREGISTRATIONTYPE and VATDEALERTYPE.
            doc.SelectSingleNode("//LEDGER/GSTREGISTRATIONTYPE").InnerText = account.type;
            doc.SelectSingleNode("//LEDGER/VATDEALERTYPE").InnerText = account.type;
            // The ledger's PARENT is the same group name already written into the GROUP element
            // above.
            doc.SelectSingleNode("//LEDGER/PARENT").InnerText = group.name;
            doc.SelectSingleNode("//LEDGER/LEDSTATENAME").InnerText = account.states;
            doc.SelectSingleNode("//LEDGER/PARTYGSTIN").InnerText = account.Tax_Reg_No;
            doc.SelectSingleNode("//LEDGER/LANGUAGENAME.LIST/NAME.LIST/NAME").InnerText = account.Name;


            // Balance starts at zero, so an account that matches none of the cases below is
            // written with a zero opening balance.
            decimal? Balance = new Decimal();
            Balance = Convert.ToDecimal(0.00);

            // For accounts in these group ids, the opening balance is derived from cleared
            // transactions; for all other groups it comes from the stored opening balance.
            if (new List<long>() { 1, 2, 3, 4, 5, 10, 18, 19, 21, 30 }.Contains(Convert.ToInt64(account.ac_group_master)))
            {
                // A row is kept if it is dated within the financial year, or if its entity_type_id
                // is 2 and it is dated before that year.
                var entities = vm.vw_ledger_tran.Where(r => (r.EntryDate >= from && r.EntryDate <= to || r.entity_type_id == 2 && r.EntryDate < from));

                entities = entities.Where(r => r.AccId == account.id);

                // Only rows with is_clear equal to 1 count, and ?? 0 turns a null sum into zero.
                decimal? Credit =
                entities
                .Where(r => r.is_clear == 1)
                .Sum(r => r.CR) ?? 0;
                decimal? Debit =
                entities
                .Where(r => r.is_clear == 1)
                .Sum(r => r.DR) ?? 0;

                // Example: cleared credits of 500 and debits of 800 give (500 - 800) * -1 = 300.
                Balance = (Credit - Debit) * Dr_Cr;
            }
            else
            {
                // When no working year earlier than the current one exists, the account's stored
                // opening balance is used; otherwise the balance is zero.
                if (vm.working_year_tbl.FirstOrDefault(r => r.working_year < PropGetSet.CurrentYear) == null)
                {
                    var botm = account.Opening_Balance;
                    decimal? openbal = account.Opening_Balance ?? 0;

                    // Only CRDR 2 writes a value, so an opening balance of 1000 becomes -1000; any
                    // other CRDR leaves the zero set above. A null Opening_Balance counts as 0.
                    if (account.CRDR == 2)
                    {
                        botm = openbal;
                        Balance = botm * Dr_Cr;
                    }
                }
                else
                {
                    Balance = 0;
                }
            }
            // Convert.ToString formats the decimal with the current culture's number format.
            doc.SelectSingleNode("//LEDGER/OPENINGBALANCE").InnerText = Convert.ToString(Balance);

            return doc;
        }

        /// <summary>
        /// Both dialogs open here, on the UI thread: the masters (ledgers and groups) go to the DayBook file, the
        /// vouchers to a second file, since a Tally import request names one report, "All Masters" (Org_Master.xml)
        /// or "Vouchers" (ExportVouchers). The two file names go to the worker as its argument.
        /// </summary>
        private void btn_exportDaybook_Click(object sender, RoutedEventArgs e)
        {
            // Cancelling either dialog returns before the worker is created, so nothing is written
            // unless both names are chosen.
            Microsoft.Win32.SaveFileDialog saveFileDialog = new Microsoft.Win32.SaveFileDialog();
            saveFileDialog.FileName = "DayBook";
            saveFileDialog.Filter = "XML file (*.xml)|*.xml";
            saveFileDialog.InitialDirectory = @"C:\Program Files\Tally";
            bool? IsSaveFileDialog = saveFileDialog.ShowDialog();
            if (IsSaveFileDialog != true)
                return;
            Microsoft.Win32.SaveFileDialog voucherDialog = new Microsoft.Win32.SaveFileDialog();
            voucherDialog.FileName = "Vouchers";
            voucherDialog.Filter = "XML file (*.xml)|*.xml";
            voucherDialog.InitialDirectory = @"C:\Program Files\Tally";
            if (voucherDialog.ShowDialog() != true)
                return;
            BackgroundWorker worker = new BackgroundWorker();
            worker.WorkerReportsProgress = true;
            worker.DoWork += Worker_DoWork_Daybook;
            worker.ProgressChanged += Worker_ProgressChanged;
            // The array order matters: Worker_DoWork_Daybook reads index 0 as the DayBook file and
            // index 1 as the vouchers file.
            worker.RunWorkerAsync(new[] { saveFileDialog.FileName, voucherDialog.FileName });
        }

        /// <summary>
        /// Runs on the worker thread only long enough to report progress 1, pause 50 ms and load
        /// the Org_Master.xml template. The ledger, balance and group work, the file writes and
        /// ExportVouchers all run in Dispatcher.Invoke, which blocks this thread until the UI
        /// thread has finished.
        /// </summary>
        private void Worker_DoWork_Daybook(object sender, DoWorkEventArgs e)
        {
            // The DayBook and vouchers file names picked in btn_exportDaybook_Click.
            string[] fileNames = (string[])e.Argument;
            {
                (sender as BackgroundWorker).ReportProgress(1);
                Thread.Sleep(50);
                XmlDocument doc = new XmlDocument();
                doc.Load(@"TallyTemplate\Org_Master.xml");

                XmlElement old = doc.DocumentElement;
                // New ledger and group messages are appended to this REQUESTDATA element, after
                // whatever content the template already holds there.
                XmlNode oldRequest = old.SelectSingleNode("//REQUESTDATA");
                // This counter is passed by ref into Ledger; after the ledger loop it equals the
                // number of ledgers built.
                int i = 0;
                Dispatcher.Invoke(() =>
                {
                    if (true)
                    {
                        #region Ledger Master
                        //***************   Ledger Master  *************//

                        var accounts = vm.vw_Tally_Account.Where(r => (r.is_active == true && r.is_permanent == false && r.ac_group_master != null)
                        && (r.Patti_Party_id == null && (r.city_village == null || r.city_village != "Online CashAccount")));
                        // count ends as the number of ledgers and is later passed to Group.
                        int count = 0;
                        // xmlDataFirst is a field shared with other code. It is reset here, then
                        // gets one entry ending in @ for each ledger, a | separator, and one entry
                        // for each group.
                        xmlDataFirst = "";
                        foreach (var account in accounts)
                        {
                            count = count + 1;

                            XmlNode envelope = doc.CreateElement("ENVELOPE");

                            envelope = doc.CreateElement("ENVELOPE");

                            // The ledger's TALLYMESSAGE goes into this element, then into
                            // REQUESTDATA after the entries before it.
                            envelope.InnerXml = Ledger(sender, ref i, account).InnerXml;
                            // Appending through InnerXml reparses the whole REQUESTDATA content
                            // for every account, so the cost grows with the number of ledgers
                            // already added.
                            oldRequest.InnerXml += envelope.InnerXml;
                            // LedgerTest.xml is overwritten after each account, so it holds the
                            // document as of the last ledger built.
                            doc.Save(@"TallyTemplate\LedgerTest.xml");

                            xmlDataFirst = xmlDataFirst + doc.SelectSingleNode("//BODY/DESC/STATICVARIABLES") + "@";


                        }
                        // Over all selected accounts, temp collects cleared credit minus debit
                        // plus openingBal, and is then passed to Group as an amount.
                        decimal openingBal = 0;
                        decimal temp = 0;
                        // This uses the same filter as accounts above, but is materialized as a
                        // list so it can be searched and its last row taken below.
                        var account1 = vm.vw_Tally_Account.Where(r => (r.is_active == true && r.is_permanent == false && r.ac_group_master != null)
                      && (r.Patti_Party_id == null && (r.city_village == null || r.city_village != "Online CashAccount"))).ToList();

                        foreach (var item in account1)
                        {
                            #region Casg Account
                            // Unlike Ledger, no date range is applied here: every transaction for
                            // the account is counted.
                            var entities = vm.vw_ledger_tran.Where(r => r.AccId == item.id);
                            if (item.Opening_Balance != null)
                            {
                                if (item.CRDR == 2)
                                {
                                    openingBal = (decimal)item.Opening_Balance;
                                }
                            }

                            decimal Credit =
                                entities
                                    .Where(r => r.is_clear == 1)
                                    .Sum(r => r.CR) ?? 0;

                            decimal Debit =
                            entities
                             .Where(r => r.is_clear == 1)
                                .Sum(r => r.DR) ?? 0;
                            // Example: cleared credits of 700 and debits of 200 with an openingBal
                            // of 100 add 600 to temp.
                            decimal Cash = Credit - Debit;

                            var trans = Cash + openingBal;

                            temp = temp + trans;

                            #endregion
                        }

                        #region Group

                        var groups = vm.ac_group_master_tbl.Where(r => r.is_active == true);
                        short groupcount = 0;
                        xmlDataFirst = xmlDataFirst + "|";
                        bool gst = false;
                        foreach (var group in groups)
                        {
                            groupcount = (short)(groupcount + 1);
                            XmlNode envelope = doc.CreateElement("ENVELOPE");
                            // Groups 10, 30 and 31 get a cash side and an absolute temp; other
                            // groups are passed empty strings.
                            if (group.id == 10 || group.id == 30 || group.id == 31)
                            {
                                // account1 was built with this same filter, so the check holds
                                // whenever there is at least one account; with none, the envelope
                                // stays empty and adds nothing.
                                if (account1.Any(r => r.Patti_Party_id == null && (r.city_village == null || r.city_village != "Online CashAccount")))
                                {
                                    string GSTCASH = "";
                                    string GSTAPPLICABLE = "";
                                    // The sum of stored opening balances of ac_master_tbl rows in
                                    // group 10 decides the side for groups 30 and 31: below zero
                                    // gives Dr, zero or more gives Cr.
                                    var account = vm.ac_master_tbl.Where(r => r.ac_group_master == 10);

                                    if (group.id == 10)
                                    {
                                        gst = false;
                                        GSTCASH = "Dr";
                                        // temp is replaced by its absolute value, so -250 becomes
                                        // 250, both here and for every later group.
                                        temp = Math.Abs(temp);
                                    }
                                    else if (group.id == 30 || group.id == 31)
                                    {
                                        if(group.id == 31)
                                        {
                                            gst = true;
                                        }
                                        if (account.Sum(r=>r.Opening_Balance) < 0)
                                        {
                                            GSTCASH = "Dr";
                                        }
                                        else
                                        {
                                            GSTCASH = "Cr";
                                        }



                                        // The value begins with a space and is passed to Group as
                                        // given.
                                        GSTAPPLICABLE = " Applicable";
                                    
                                        temp= Math.Abs(temp);
                                    }

                                    // Only the inner XML of the ENVELOPE in Group's returned
                                    // document is kept; the last account in account1 is passed
                                    // along with count.
                                    envelope.InnerXml = Group(doc, group, temp, GSTCASH, GSTAPPLICABLE, count, false, account1.LastOrDefault()).SelectSingleNode("//ENVELOPE").InnerXml;
                                }
                            }

                            else
                            {
                                envelope.InnerXml = Group(doc, group, temp, "", "", count, false, account1.LastOrDefault()).SelectSingleNode("//ENVELOPE").InnerXml;
                            }
                            if (accounts.Count() < 0)
                            {
                                envelope.InnerXml = Group(doc, group, temp, "", "", count, true, account1.LastOrDefault()).SelectSingleNode("//ENVELOPE").InnerXml;
                            }
                            // After each group, the document is saved to Tally_Master_Working.xml,
                            // the file copied to the DayBook path below; if no active group
                            // exists, this run saves nothing there.
                            oldRequest.InnerXml += envelope.InnerXml;
                            doc.Save(@"TallyTemplate\Tally_Master_Working.xml");

                            xmlDataFirst = xmlDataFirst + doc.SelectSingleNode("//BODY/DESC/STATICVARIABLES") + "@";
                        }
                        #endregion
                        #endregion
                    }

                    // Any existing file at the chosen path is deleted first. The copy turns "#4;"
                    // into the character reference "&#4;", as the master export does.
                    if (File.Exists(fileNames[0]))
                    {
                        File.Delete(fileNames[0]);
                    }
                    File.WriteAllText(fileNames[0], File.ReadAllText(@"TallyTemplate\Tally_Master_Working.xml").Replace("#4;", "&#4;"));

                    // The vouchers of the dates on the screen, as their own "Vouchers" request.
                    ExportVouchers(sender, fileNames[1]);
                });
            }
        }
    }
}
