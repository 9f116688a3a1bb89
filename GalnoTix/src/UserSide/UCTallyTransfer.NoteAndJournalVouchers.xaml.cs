/*
 * Builds one voucher XmlDocument per transaction for debit notes, credit notes, petty-cash
 * payments and journals. Each builder loads a template from the TallyTemplate folder and stamps
 * fresh GUID identifiers on the VOUCHER element. It then bumps the shared progress counter,
 * reports it through the calling BackgroundWorker, and overwrites template nodes with the row's
 * date, number, names and amounts. The two ledger entries carry the same amount with opposite
 * signs, so each voucher balances to zero. Every builder returns the filled document and writes
 * nothing to disk.
 */
using System;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using Syncfusion.SfSkinManager;
using System.Xml;
using GalnoTix.model;

namespace GalnoTix.UserSide
{
    public partial class UCTallyTransfer : UserControl
    {


        /// <summary>
        /// Fills debitnote.xml for one debit note, reading the party's state, tax number and name
        /// from the account view row whose id equals Account_Id.
        /// </summary>
        private XmlDocument ItemwiseDebitNoteVoucher(object sender, ref int i, vw_itemwise_debitnote_tran_main debit, int first)
        {
            // Multiplier of -1 that negates the amount for the entry written negative.
            int flag = -1;
            XmlDocument doc = new XmlDocument();

            #region xmlData


            // The relative path resolves against the process's current directory. The template
            // must hold every node selected below, because SelectSingleNode returns null for a
            // missing node and the following assignment would then throw.
            doc.Load("TallyTemplate\\debitnote.xml");


            #endregion


            // New GUIDs are drawn on every call, so exporting the same row twice gives two
            // vouchers with different REMOTEID and VCHKEY values.
            var uniquekey = ((XmlAttribute)doc.SelectSingleNode("//VOUCHER/@REMOTEID"));
            uniquekey.Value = Guid.NewGuid().ToString();
            var uniquekey1 = ((XmlAttribute)doc.SelectSingleNode("//VOUCHER/@VCHKEY"));
            uniquekey1.Value = Guid.NewGuid().ToString() + ":10";
            // The counter is raised before reporting, so a caller starting at 0 sees 1 for the
            // first voucher. The sender must be a BackgroundWorker with WorkerReportsProgress set,
            // or ReportProgress fails.
            i = i + 1;
            (sender as BackgroundWorker).ReportProgress(i);




            // TrDate must have a value, since .Value throws on an empty nullable. The "yyyyMMdd"
            // format gives eight digits: year, then month, then day.
            doc.SelectSingleNode("//VOUCHER/DATE").InnerText = debit.TrDate.Value.ToString("yyyyMMdd");
            doc.SelectSingleNode("//VOUCHER/REFERENCEDATE").InnerText = debit.TrDate.Value.ToString("yyyyMMdd");

            // The row found here feeds state, place of supply, GSTIN and both buyer names. It must
            // exist, as its members are read without a null check.
            var acc = vm.vw_Tally_Account.FirstOrDefault(r => r.id == debit.Account_Id);

            XmlNode sTATENAME = doc.SelectSingleNode("//VOUCHER/STATENAME");
            sTATENAME.InnerText = acc.states;

            XmlNode dOCUMENTNUMBER = doc.SelectSingleNode("//VOUCHER/PARTYGSTIN");
            dOCUMENTNUMBER.InnerText = acc.GSTIN;

            // This selects the same PARTYGSTIN node again, so GSTIN stays unless it is null or
            // empty, in which case Tax_Reg_No replaces it.
            XmlNode CLIENTVATNUMBER = doc.SelectSingleNode("//VOUCHER/PARTYGSTIN");
            if (string.IsNullOrEmpty(acc.GSTIN)) CLIENTVATNUMBER.InnerText = acc.Tax_Reg_No;

            XmlNode vOUCHERNUMBER = doc.SelectSingleNode("//VOUCHER/VOUCHERNUMBER");
            vOUCHERNUMBER.InnerText = Convert.ToString(debit.TrNo); ;

            // The party ledger name comes from the note row's Name, while the base party and buyer
            // names below come from the account's Name, so the two can differ.
            XmlNode pARTYLEDGERNAME = doc.SelectSingleNode("//VOUCHER/PARTYLEDGERNAME");
            pARTYLEDGERNAME.InnerText = debit.Name;

            XmlNode bASICBASEPARTYNAME = doc.SelectSingleNode("//VOUCHER/BASICBASEPARTYNAME");
            bASICBASEPARTYNAME.InnerText = acc.Name;


            XmlNode CONSIGNEESTATENAME = doc.SelectSingleNode("//VOUCHER/PLACEOFSUPPLY");
            CONSIGNEESTATENAME.InnerText = acc.states;


            XmlNode bASICBUYERNAME = doc.SelectSingleNode("//VOUCHER/BASICBUYERNAME");
            bASICBUYERNAME.InnerText = acc.Name;




            // "MMM" follows the current culture's month abbreviations. The clock text " at 19:49"
            // is appended to every voucher whatever the transaction time.
            XmlNode bASICDATETIMEOFINVOICE = doc.SelectSingleNode("//VOUCHER/BASICDATETIMEOFINVOICE");
            bASICDATETIMEOFINVOICE.InnerText = debit.TrDate.Value.ToString("d-MMM-yyyy") + " at 19:49";

            XmlNode bASICDATETIMEOFREMOVAL = doc.SelectSingleNode("//VOUCHER/BASICDATETIMEOFREMOVAL");
            bASICDATETIMEOFREMOVAL.InnerText = debit.TrDate.Value.ToString("d-MMM-yyyy") + " at 19:49";
            XmlNode EFFECTIVEDATE = doc.SelectSingleNode("//VOUCHER/EFFECTIVEDATE");
            EFFECTIVEDATE.InnerText = debit.TrDate.Value.ToString("yyyyMMdd");


            // The first entry is the party ledger and gets the negated total. A TotalAmount of
            // 1180 writes "-1180" here and "1180" in the second entry, so the entries cancel.
            XmlNode lEDGERNAME = doc.SelectSingleNode("//VOUCHER/ALLLEDGERENTRIES.LIST[1]/LEDGERNAME");
            lEDGERNAME.InnerText = debit.Name;


            XmlNode aMOUNT = doc.SelectSingleNode("//VOUCHER/ALLLEDGERENTRIES.LIST[1]/AMOUNT");
            aMOUNT.InnerText = Convert.ToString(debit.TotalAmount * flag);
            XmlNode vATEXPAMOUNT = doc.SelectSingleNode("//VOUCHER/ALLLEDGERENTRIES.LIST[1]/VATEXPAMOUNT");
            vATEXPAMOUNT.InnerText = Convert.ToString(debit.TotalAmount * flag);


            XmlNode aMOUNTV = doc.SelectSingleNode("//VOUCHER/ALLLEDGERENTRIES.LIST[2]/AMOUNT");
            aMOUNTV.InnerText = Convert.ToString(debit.TotalAmount);
            XmlNode vATEXPAMOUNTV = doc.SelectSingleNode("//VOUCHER/ALLLEDGERENTRIES.LIST[2]/VATEXPAMOUNT");
            vATEXPAMOUNTV.InnerText = Convert.ToString(debit.TotalAmount);


            return doc;

        }
        /// <summary>
        /// Mirrors the debit-note builder on creditnote.xml with the signs swapped. REFERENCEDATE
        /// and BASICDATETIMEOFINVOICE are not set, so their template values pass through unchanged.
        /// </summary>
        private XmlDocument ItemwiseCreditNoteVoucher(object sender, ref int i, vw_itemwise_creditnote_tran_main credit, int first)
        {
            int flag = -1;
            XmlDocument doc = new XmlDocument();

            #region xmlData


            doc.Load("TallyTemplate\\creditnote.xml");


            #endregion


            var uniquekey = ((XmlAttribute)doc.SelectSingleNode("//VOUCHER/@REMOTEID"));
            uniquekey.Value = Guid.NewGuid().ToString();
            var uniquekey1 = ((XmlAttribute)doc.SelectSingleNode("//VOUCHER/@VCHKEY"));
            uniquekey1.Value = Guid.NewGuid().ToString() + ":10";
            i = i + 1;
            (sender as BackgroundWorker).ReportProgress(i);


            XmlNode dATE = doc.SelectSingleNode("//VOUCHER/DATE");
            dATE.InnerText = credit.TrDate.Value.ToString("yyyyMMdd");

            // Same account lookup as for debit notes; a missing row stops the build at the next
            // line.
            var acc = vm.vw_Tally_Account.FirstOrDefault(r => r.id == credit.Account_Id);
            XmlNode sTATENAME = doc.SelectSingleNode("//VOUCHER/STATENAME");
            sTATENAME.InnerText = acc.states;

            XmlNode dOCUMENTNUMBER = doc.SelectSingleNode("//VOUCHER/PARTYGSTIN");
            dOCUMENTNUMBER.InnerText = acc.GSTIN;

            XmlNode CLIENTVATNUMBER = doc.SelectSingleNode("//VOUCHER/PARTYGSTIN");
            if (string.IsNullOrEmpty(acc.GSTIN)) CLIENTVATNUMBER.InnerText = acc.Tax_Reg_No;

            XmlNode vOUCHERNUMBER = doc.SelectSingleNode("//VOUCHER/VOUCHERNUMBER");
            vOUCHERNUMBER.InnerText = Convert.ToString(credit.TrNo); ;

            XmlNode pARTYLEDGERNAME = doc.SelectSingleNode("//VOUCHER/PARTYLEDGERNAME");
            pARTYLEDGERNAME.InnerText = credit.Name;

            XmlNode bASICBASEPARTYNAME = doc.SelectSingleNode("//VOUCHER/BASICBASEPARTYNAME");
            bASICBASEPARTYNAME.InnerText = acc.Name;


            XmlNode CONSIGNEESTATENAME = doc.SelectSingleNode("//VOUCHER/PLACEOFSUPPLY");
            CONSIGNEESTATENAME.InnerText = acc.states;


            XmlNode bASICBUYERNAME = doc.SelectSingleNode("//VOUCHER/BASICBUYERNAME");
            bASICBUYERNAME.InnerText = acc.Name;


            XmlNode bASICDATETIMEOFREMOVAL = doc.SelectSingleNode("//VOUCHER/BASICDATETIMEOFREMOVAL");
            bASICDATETIMEOFREMOVAL.InnerText = credit.TrDate.Value.ToString("d-MMM-yyyy") + " at 19:49";

            XmlNode EFFECTIVEDATE = doc.SelectSingleNode("//VOUCHER/EFFECTIVEDATE");
            EFFECTIVEDATE.InnerText = credit.TrDate.Value.ToString("yyyyMMdd");


            XmlNode lEDGERNAME = doc.SelectSingleNode("//VOUCHER/ALLLEDGERENTRIES.LIST[1]/LEDGERNAME");
            lEDGERNAME.InnerText = credit.Name;


            // Here the party entry is positive and the second entry negative: a TotalAmount of
            // 1180 gives "1180" and "-1180".
            XmlNode aMOUNT = doc.SelectSingleNode("//VOUCHER/ALLLEDGERENTRIES.LIST[1]/AMOUNT");
            aMOUNT.InnerText = Convert.ToString(credit.TotalAmount );
            XmlNode vATEXPAMOUNT = doc.SelectSingleNode("//VOUCHER/ALLLEDGERENTRIES.LIST[1]/VATEXPAMOUNT");
            vATEXPAMOUNT.InnerText = Convert.ToString(credit.TotalAmount);


            XmlNode aMOUNTV = doc.SelectSingleNode("//VOUCHER/ALLLEDGERENTRIES.LIST[2]/AMOUNT");
            aMOUNTV.InnerText = Convert.ToString(credit.TotalAmount * flag);
            XmlNode vATEXPAMOUNTV = doc.SelectSingleNode("//VOUCHER/ALLLEDGERENTRIES.LIST[2]/VATEXPAMOUNT");
            vATEXPAMOUNTV.InnerText = Convert.ToString(credit.TotalAmount * flag);


            return doc;

        }
        /// <summary>
        /// Fills payment.xml for one petty-cash payment. Both ledger names are fixed to "Petty
        /// Cash", the account the Save debits, so no account lookup is made.
        /// </summary>
        private XmlDocument PettyCashVoucher(object sender, ref int i, vw_petty_cash_tran_main payment, int first)
        {
            // Negates the first entry's amount below.
            int flag = -1;

            XmlDocument doc = new XmlDocument();

            #region xmlData


            doc.Load("TallyTemplate\\payment.xml");


            #endregion


            var uniquekey = ((XmlAttribute)doc.SelectSingleNode("//VOUCHER/@REMOTEID"));
            uniquekey.Value = Guid.NewGuid().ToString();
            var uniquekey1 = ((XmlAttribute)doc.SelectSingleNode("//VOUCHER/@VCHKEY"));
            uniquekey1.Value = Guid.NewGuid().ToString() + ":10";
            i = i + 1;
            (sender as BackgroundWorker).ReportProgress(i);


            // Unlike the note builders, no account is read, so state, GSTIN and buyer nodes keep
            // their template values.
            XmlNode dATE = doc.SelectSingleNode("//VOUCHER/DATE");
            dATE.InnerText = payment.TrDate.Value.ToString("yyyyMMdd");


            XmlNode vOUCHERNUMBER = doc.SelectSingleNode("//VOUCHER/VOUCHERNUMBER");
            vOUCHERNUMBER.InnerText = Convert.ToString(payment.TrNo); ;

            XmlNode pARTYLEDGERNAME = doc.SelectSingleNode("//VOUCHER/PARTYLEDGERNAME");
            pARTYLEDGERNAME.InnerText = ("Petty Cash");

            XmlNode EFFECTIVEDATE = doc.SelectSingleNode("//VOUCHER/EFFECTIVEDATE");
            EFFECTIVEDATE.InnerText = payment.TrDate.Value.ToString("yyyyMMdd");


            XmlNode lEDGERNAME = doc.SelectSingleNode("//VOUCHER/ALLLEDGERENTRIES.LIST[1]/LEDGERNAME");
            lEDGERNAME.InnerText = ("Petty Cash");


            // The first entry carries the negated total and the second the plain total, so 250
            // becomes "-250" and "250". The second entry's ledger name is not set here and comes
            // from the template.
            XmlNode aMOUNT = doc.SelectSingleNode("//VOUCHER/ALLLEDGERENTRIES.LIST[1]/AMOUNT");
            aMOUNT.InnerText = Convert.ToString(payment.TotalAmount * flag);

            #region RemoveBankAllocation
            // Drops the bank allocation block from the second entry before its amount is written.
            // The template must contain that block, or ParentNode is read on null.
            XmlNode aLLLEDGERENTRIESlIST2 = doc.SelectSingleNode("//VOUCHER/ALLLEDGERENTRIES.LIST[2]/BANKALLOCATIONS.LIST");
            aLLLEDGERENTRIESlIST2.ParentNode.RemoveChild(aLLLEDGERENTRIESlIST2);
            #endregion


            // The positive total goes into the second entry.
            XmlNode aMOUNTV = doc.SelectSingleNode("//VOUCHER/ALLLEDGERENTRIES.LIST[2]/AMOUNT");
            aMOUNTV.InnerText = Convert.ToString(payment.TotalAmount);


            return doc;

        }

        /// <summary>
        /// Fills journal.xml for one journal header, then appends one ledger entry per
        /// journal_tran_tbl row whose journal_master_id equals the header's Id. The debit rows come
        /// from journal_credit.xml and the credit rows from journal_debit.xml.
        /// </summary>
        private XmlDocument JournalVoucher(object sender, ref int i, vw_journal_main payment, int first)
        {
            int flag = -1;

            XmlDocument doc = new XmlDocument();

            #region xmlData


            doc.Load("TallyTemplate\\journal.xml");


            #endregion


            var uniquekey = ((XmlAttribute)doc.SelectSingleNode("//VOUCHER/@REMOTEID"));
            uniquekey.Value = Guid.NewGuid().ToString();
            var uniquekey1 = ((XmlAttribute)doc.SelectSingleNode("//VOUCHER/@VCHKEY"));
            uniquekey1.Value = Guid.NewGuid().ToString() + ":10";
            i = i + 1;
            (sender as BackgroundWorker).ReportProgress(i);


            XmlNode dATE = doc.SelectSingleNode("//VOUCHER/DATE");
            dATE.InnerText = payment.TrDate.Value.ToString("yyyyMMdd");


            XmlNode vOUCHERNUMBER = doc.SelectSingleNode("//VOUCHER/VOUCHERNUMBER");
            vOUCHERNUMBER.InnerText = Convert.ToString(payment.TrNo); ;

            XmlNode pARTYLEDGERNAME = doc.SelectSingleNode("//VOUCHER/PARTYLEDGERNAME");
            // The party ledger name is the header's CreditAccountName, not a name looked up by
            // account id.
            pARTYLEDGERNAME.InnerText = payment.CreditAccountName;


            XmlNode EFFECTIVEDATE = doc.SelectSingleNode("//VOUCHER/EFFECTIVEDATE");
            EFFECTIVEDATE.InnerText = payment.TrDate.Value.ToString("yyyyMMdd");


            #region DebitItem
            // In the voucher file a negative amount is a debit: debit lines are written negative
            // (the journal_credit template, deemed positive) and credit lines positive, so a journal
            // of two debits of 300 and 200 against one credit of 500 yields -300, -200 and 500,
            // which sum to zero.
            var openitems = vm.journal_tran_tbl.Where(r => r.journal_master_id == payment.Id && r.status == (int)Status.Debit);
            foreach (var openitem in openitems)
            {
                XmlDocument docitem = new XmlDocument();
                docitem.Load("TallyTemplate\\journal_credit.xml");
                // The ledger name is taken from ac_master_tbl by the row's ac_id. A row with no
                // matching account fails on the next access.
                var account = vm.ac_master_tbl.FirstOrDefault(r => r.id == openitem.ac_id);

                XmlNode lEDGERNAME = docitem.SelectSingleNode("//ALLLEDGERENTRIES.LIST/LEDGERNAME");
                lEDGERNAME.InnerText = account.Name;


                XmlNode aMOUNT = docitem.SelectSingleNode("//ALLLEDGERENTRIES.LIST/AMOUNT");
                aMOUNT.InnerText = Convert.ToString(openitem.amount*flag);
                XmlNode vATEXPAMOUNT = docitem.SelectSingleNode("//ALLLEDGERENTRIES.LIST/VATEXPAMOUNT");
                vATEXPAMOUNT.InnerText = Convert.ToString(openitem.amount * flag);



                // Each pass reparses the voucher's whole inner XML with the new entry appended, so
                // debit entries always come before credit entries and each set keeps query order;
                // the template's own children stay first.
                doc.SelectSingleNode("//VOUCHER").InnerXml += docitem.InnerXml;
            }
            #endregion


            #region CreditItem
            // Credit rows are written with their amounts unchanged. If either query returns no
            // rows, that side adds no entries and the voucher holds only the template's own
            // children plus the other side.
            var openitemsd = vm.journal_tran_tbl.Where(r => r.journal_master_id == payment.Id && r.status == (int)Status.Credit);
            foreach (var openitem in openitemsd)
            {
                XmlDocument docitem = new XmlDocument();
                docitem.Load("TallyTemplate\\journal_debit.xml");
                var account = vm.ac_master_tbl.FirstOrDefault(r => r.id == openitem.ac_id);

                XmlNode lEDGERNAME = docitem.SelectSingleNode("//ALLLEDGERENTRIES.LIST/LEDGERNAME");
                lEDGERNAME.InnerText = account.Name;


                XmlNode aMOUNT = docitem.SelectSingleNode("//ALLLEDGERENTRIES.LIST/AMOUNT");
                aMOUNT.InnerText = Convert.ToString(openitem.amount );
                XmlNode vATEXPAMOUNT = docitem.SelectSingleNode("//ALLLEDGERENTRIES.LIST/VATEXPAMOUNT");
                vATEXPAMOUNT.InnerText = Convert.ToString(openitem.amount );



                // Same append as for debit rows, so credit entries follow all debit entries.
                doc.SelectSingleNode("//VOUCHER").InnerXml += docitem.InnerXml;
            }
            #endregion


            // The returned document holds the header fields and every appended entry, in the order
            // the two queries produced them.
            return doc;

        }
    }
}
