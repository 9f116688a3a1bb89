/*
 * Builds one XML voucher document per source row for payments, expenses, receipts, debit notes,
 * credit notes, bank deposits and withdrawals. Each builder loads an XML template from a relative
 * path and gives the VOUCHER element fresh GUID-based REMOTEID and VCHKEY attributes. It then adds
 * one to the caller's counter passed by ref, reports that count through the BackgroundWorker
 * passed as sender, fills dates, voucher number and the two ALLLEDGERENTRIES.LIST entries from the
 * row, and returns the document. The two entries always carry the same amount with opposite signs.
 * The note and bank builders also read the account row from the vm object's vw_Tally_Account set.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Syncfusion.UI.Xaml.Grid;
using System.Xml;
using Syncfusion.XlsIO;
using Syncfusion.XlsIO.Implementation;
using Syncfusion.Windows.Controls.Notification;
using GalnoTix.model;
using System.Data.Entity;
using System.ComponentModel;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCTallyTransfer.xaml
    /// </summary>
    public partial class UCTallyTransfer : UserControl
    {
        #region Public Function

        #region Function

        /// <summary>
        /// Fills payment.xml from a payment row. Entry 1 is the party ledger and gets the amount
        /// negated. Entry 2 gets the amount unchanged. Only when PaymentMode is non-zero does entry
        /// 2 get the bank ledger name and a filled bank allocation; otherwise that allocation block
        /// is cut from the document. For example, an Amount of 500 writes "-500" to LIST[1]/AMOUNT
        /// and "500" to LIST[2]/AMOUNT.
        /// </summary>
        private XmlDocument PaymentVoucher(object sender, ref int i, vw_payment_entry payment, int first)
        {
            // Sign multiplier: multiplying by it turns one side of the voucher negative so the two
            // ledger lines offset each other.
            int value = -1;

            XmlDocument XMLDoc = new XmlDocument();
            // The relative path resolves against the process's current directory, so the template
            // folder must sit there at run time. Load throws if the file is missing or is not
            // well-formed XML.
            XMLDoc.Load(@"TallyTemplate\payment.xml");

            // SelectSingleNode returns null when the template lacks this attribute, and setting
            // Value would then throw, so every template must carry REMOTEID and VCHKEY on VOUCHER.
            XmlAttribute remoteId = (XmlAttribute)(XMLDoc.SelectSingleNode(@"//VOUCHER/@REMOTEID"));
            remoteId.Value = Convert.ToString(Guid.NewGuid());

            XmlAttribute vchKey = (XmlAttribute)(XMLDoc.SelectSingleNode(@"//VOUCHER/@VCHKEY"));
            // A new GUID is drawn on each call, so every generated voucher gets its own key, with
            // the literal ":10" appended.
            vchKey.Value = Convert.ToString(Guid.NewGuid()) + ":10";



            #region Data Assign
            // The increment comes before the report, so with a counter starting at zero the first
            // voucher reports 1. The sender must be a BackgroundWorker with WorkerReportsProgress
            // enabled, or ReportProgress throws InvalidOperationException.
            i = i + 1;
            ((BackgroundWorker)sender).ReportProgress(i);
            // TrDate is nullable and .Value throws InvalidOperationException on a row without a
            // date. The "yyyyMMdd" pattern yields eight zero-padded digits, year first.
            XMLDoc.SelectSingleNode(@"//VOUCHER/DATE").InnerText = payment.TrDate.Value.ToString("yyyyMMdd");
            XMLDoc.SelectSingleNode(@"//VOUCHER/VOUCHERNUMBER").InnerText = Convert.ToString(payment.TrNo);
            XMLDoc.SelectSingleNode(@"//VOUCHER/PARTYLEDGERNAME").InnerText = Convert.ToString(payment.Name);
            XMLDoc.SelectSingleNode(@"//VOUCHER/EFFECTIVEDATE").InnerText = payment.TrDate.Value.ToString("yyyyMMdd");


            // The XPath index [1] is one-based, so this is the first ledger entry in document
            // order within VOUCHER.
            XMLDoc.SelectSingleNode(@"//VOUCHER/ALLLEDGERENTRIES.LIST[1]/LEDGERNAME").InnerText = Convert.ToString(payment.Name);
            // Party side goes out negative: Amount times -1.
            XMLDoc.SelectSingleNode(@"//VOUCHER/ALLLEDGERENTRIES.LIST[1]/AMOUNT").InnerText = Convert.ToString(payment.Amount * value);

            // A zero PaymentMode removes the bank allocation block below; any other value,
            // including negatives, fills it with the Bank name.
            if (payment.PaymentMode != 0)
            {
                XMLDoc.SelectSingleNode(@"//VOUCHER/ALLLEDGERENTRIES.LIST[2]/LEDGERNAME").InnerText = Convert.ToString(payment.Bank);
                XMLDoc.SelectSingleNode(@"//VOUCHER/ALLLEDGERENTRIES.LIST[2]/BANKALLOCATIONS.LIST/DATE").InnerText = payment.TrDate.Value.ToString("yyyyMMdd");
                XMLDoc.SelectSingleNode(@"//VOUCHER/ALLLEDGERENTRIES.LIST[2]/BANKALLOCATIONS.LIST/INSTRUMENTDATE").InnerText = payment.TrDate.Value.ToString("yyyyMMdd");
                // The allocation NAME is a fresh GUID, not taken from the row.
                XMLDoc.SelectSingleNode(@"//VOUCHER/ALLLEDGERENTRIES.LIST[2]/BANKALLOCATIONS.LIST/NAME").InnerText = Convert.ToString(Guid.NewGuid());
                XMLDoc.SelectSingleNode(@"//VOUCHER/ALLLEDGERENTRIES.LIST[2]/BANKALLOCATIONS.LIST/AMOUNT").InnerText = Convert.ToString(payment.Amount);
            }
            else
            {
                // Removal needs the node to exist in the template; otherwise bankallocationsNode
                // is null and the next line throws.
                XmlNode bankallocationsNode = XMLDoc.SelectSingleNode(@"//VOUCHER/ALLLEDGERENTRIES.LIST[2]/BANKALLOCATIONS.LIST");
                bankallocationsNode.ParentNode.RemoveChild(bankallocationsNode);
            }
            // Written after the branch so entry 2's amount is set the same way whether or not the
            // bank block was kept.
            XMLDoc.SelectSingleNode(@"//VOUCHER/ALLLEDGERENTRIES.LIST[2]/AMOUNT").InnerText = Convert.ToString(payment.Amount);
            #endregion

            return XMLDoc;
        }

        /// <summary>
        /// Uses the same payment.xml template and exactly the same field mapping and signs as
        /// PaymentVoucher, only reading an expense row. Party amount is negated, the other entry is
        /// positive, and the bank block depends on PaymentMode.
        /// </summary>
        private XmlDocument ExpenseVoucher(object sender, ref int i, vw_expense_entry payment, int first)
        {
            int value = -1;

            XmlDocument XMLDoc = new XmlDocument();
            // Expenses share the payment template; a change to payment.xml affects both builders.
            XMLDoc.Load(@"TallyTemplate\payment.xml");

            XmlAttribute remoteId = (XmlAttribute)(XMLDoc.SelectSingleNode(@"//VOUCHER/@REMOTEID"));
            remoteId.Value = Convert.ToString(Guid.NewGuid());

            XmlAttribute vchKey = (XmlAttribute)(XMLDoc.SelectSingleNode(@"//VOUCHER/@VCHKEY"));
            vchKey.Value = Convert.ToString(Guid.NewGuid()) + ":10";

            #region Data Assign
            i = i + 1;
            ((BackgroundWorker)sender).ReportProgress(i);
            XMLDoc.SelectSingleNode(@"//VOUCHER/DATE").InnerText = payment.TrDate.Value.ToString("yyyyMMdd");
            XMLDoc.SelectSingleNode(@"//VOUCHER/VOUCHERNUMBER").InnerText = Convert.ToString(payment.TrNo);
            XMLDoc.SelectSingleNode(@"//VOUCHER/PARTYLEDGERNAME").InnerText = Convert.ToString(payment.Name);
            XMLDoc.SelectSingleNode(@"//VOUCHER/EFFECTIVEDATE").InnerText = payment.TrDate.Value.ToString("yyyyMMdd");


            XMLDoc.SelectSingleNode(@"//VOUCHER/ALLLEDGERENTRIES.LIST[1]/LEDGERNAME").InnerText = Convert.ToString(payment.Name);
            // Example: an expense Amount of 250 writes "-250" here and "250" to entry 2 further
            // down.
            XMLDoc.SelectSingleNode(@"//VOUCHER/ALLLEDGERENTRIES.LIST[1]/AMOUNT").InnerText = Convert.ToString(payment.Amount * value);

            // Same rule as for payments: zero PaymentMode drops the bank allocation, non-zero
            // fills it from Bank.
            if (payment.PaymentMode != 0)
            {
                XMLDoc.SelectSingleNode(@"//VOUCHER/ALLLEDGERENTRIES.LIST[2]/LEDGERNAME").InnerText = Convert.ToString(payment.Bank);
                XMLDoc.SelectSingleNode(@"//VOUCHER/ALLLEDGERENTRIES.LIST[2]/BANKALLOCATIONS.LIST/DATE").InnerText = payment.TrDate.Value.ToString("yyyyMMdd");
                XMLDoc.SelectSingleNode(@"//VOUCHER/ALLLEDGERENTRIES.LIST[2]/BANKALLOCATIONS.LIST/INSTRUMENTDATE").InnerText = payment.TrDate.Value.ToString("yyyyMMdd");
                XMLDoc.SelectSingleNode(@"//VOUCHER/ALLLEDGERENTRIES.LIST[2]/BANKALLOCATIONS.LIST/NAME").InnerText = Convert.ToString(Guid.NewGuid());
                XMLDoc.SelectSingleNode(@"//VOUCHER/ALLLEDGERENTRIES.LIST[2]/BANKALLOCATIONS.LIST/AMOUNT").InnerText = Convert.ToString(payment.Amount);
            }
            else
            {
                XmlNode bankallocationsNode = XMLDoc.SelectSingleNode(@"//VOUCHER/ALLLEDGERENTRIES.LIST[2]/BANKALLOCATIONS.LIST");
                bankallocationsNode.ParentNode.RemoveChild(bankallocationsNode);
            }
            // Entry 2's amount stays positive for expenses, matching the payment builder.
            XMLDoc.SelectSingleNode(@"//VOUCHER/ALLLEDGERENTRIES.LIST[2]/AMOUNT").InnerText = Convert.ToString(payment.Amount);
            #endregion

            return XMLDoc;
        }

        /// <summary>
        /// Fills receipt.xml with the signs the other way round from payments. The party entry is
        /// positive, and entry 2, plus its bank allocation amount when kept, is negated. For
        /// example, an Amount of 1200 writes "1200" to LIST[1]/AMOUNT and "-1200" to
        /// LIST[2]/AMOUNT.
        /// </summary>
        private XmlDocument ReveiptVoucher(object sender, ref int i, vw_receipt_entry receipt, int first)
        {
            int value = -1;

            XmlDocument XMLDoc = new XmlDocument();
            // Receipts load their own template, so its element layout must match the XPaths below,
            // including BANKALLOCATIONS.LIST under the second entry.
            XMLDoc.Load(@"TallyTemplate\receipt.xml");

            XmlAttribute remoteId = (XmlAttribute)(XMLDoc.SelectSingleNode(@"//VOUCHER/@REMOTEID"));
            remoteId.Value = Convert.ToString(Guid.NewGuid());

            XmlAttribute vchKey = (XmlAttribute)(XMLDoc.SelectSingleNode(@"//VOUCHER/@VCHKEY"));
            vchKey.Value = Convert.ToString(Guid.NewGuid()) + ":10";



            #region Data Assign
            i = i + 1;
            ((BackgroundWorker)sender).ReportProgress(i);
            XMLDoc.SelectSingleNode(@"//VOUCHER/DATE").InnerText = receipt.TrDate.Value.ToString("yyyyMMdd");
            XMLDoc.SelectSingleNode(@"//VOUCHER/VOUCHERNUMBER").InnerText = Convert.ToString(receipt.TrNo);
            XMLDoc.SelectSingleNode(@"//VOUCHER/PARTYLEDGERNAME").InnerText = Convert.ToString(receipt.Name);
            XMLDoc.SelectSingleNode(@"//VOUCHER/EFFECTIVEDATE").InnerText = receipt.TrDate.Value.ToString("yyyyMMdd");


            XMLDoc.SelectSingleNode(@"//VOUCHER/ALLLEDGERENTRIES.LIST[1]/LEDGERNAME").InnerText = Convert.ToString(receipt.Name);
            // Party side is positive here, unlike the payment and expense builders.
            XMLDoc.SelectSingleNode(@"//VOUCHER/ALLLEDGERENTRIES.LIST[1]/AMOUNT").InnerText = Convert.ToString(receipt.Amount);

            // Zero PaymentMode removes the bank block; any other value fills it from Bank.
            if (receipt.PaymentMode != 0)
            {
                XMLDoc.SelectSingleNode(@"//VOUCHER/ALLLEDGERENTRIES.LIST[2]/LEDGERNAME").InnerText = Convert.ToString(receipt.Bank);
                XMLDoc.SelectSingleNode(@"//VOUCHER/ALLLEDGERENTRIES.LIST[2]/BANKALLOCATIONS.LIST/DATE").InnerText = receipt.TrDate.Value.ToString("yyyyMMdd");
                XMLDoc.SelectSingleNode(@"//VOUCHER/ALLLEDGERENTRIES.LIST[2]/BANKALLOCATIONS.LIST/INSTRUMENTDATE").InnerText = receipt.TrDate.Value.ToString("yyyyMMdd");
                XMLDoc.SelectSingleNode(@"//VOUCHER/ALLLEDGERENTRIES.LIST[2]/BANKALLOCATIONS.LIST/NAME").InnerText = Convert.ToString(Guid.NewGuid());
                // The bank allocation carries the negated amount, matching entry 2's sign below.
                XMLDoc.SelectSingleNode(@"//VOUCHER/ALLLEDGERENTRIES.LIST[2]/BANKALLOCATIONS.LIST/AMOUNT").InnerText = Convert.ToString(receipt.Amount * value);
            }
            else
            {
                XmlNode bankallocationsNode = XMLDoc.SelectSingleNode(@"//VOUCHER/ALLLEDGERENTRIES.LIST[2]/BANKALLOCATIONS.LIST");
                bankallocationsNode.ParentNode.RemoveChild(bankallocationsNode);
            }
            // Set in both branches; negative for receipts.
            XMLDoc.SelectSingleNode(@"//VOUCHER/ALLLEDGERENTRIES.LIST[2]/AMOUNT").InnerText = Convert.ToString(receipt.Amount * value);
            #endregion

            return XMLDoc;
        }

        /// <summary>
        /// Fills debitnote.xml from a debit note row plus the matching account row. Party, GST and
        /// buyer fields come from the account. There is no PaymentMode branch. Entry 1 gets the
        /// negated amount in AMOUNT and VATEXPAMOUNT, and entry 2 gets the positive amount in both.
        /// Entry 2's ledger name is not written, so the template's value stays.
        /// </summary>
        private XmlDocument DebitNoteVoucher(object sender, ref int i, vw_debitnote_entry debit, int first)
        {
            int value = -1;

            XmlDocument XMLDoc = new XmlDocument();
            XMLDoc.Load(@"TallyTemplate\debitnote.xml");

            XmlAttribute remoteId = (XmlAttribute)(XMLDoc.SelectSingleNode(@"//VOUCHER/@REMOTEID"));
            remoteId.Value = Convert.ToString(Guid.NewGuid());

            XmlAttribute vchKey = (XmlAttribute)(XMLDoc.SelectSingleNode(@"//VOUCHER/@VCHKEY"));
            vchKey.Value = Convert.ToString(Guid.NewGuid()) + ":10";



            #region Data Assign
            i = i + 1;
            ((BackgroundWorker)sender).ReportProgress(i);
            XMLDoc.SelectSingleNode(@"//VOUCHER/DATE").InnerText = debit.TrDate.Value.ToString("yyyyMMdd");
            // REFERENCEDATE gets the same eight-digit date as DATE.
            XMLDoc.SelectSingleNode(@"//VOUCHER/REFERENCEDATE").InnerText = debit.TrDate.Value.ToString("yyyyMMdd");


            // An account whose id equals Account_Id must exist. FirstOrDefault yields null when
            // none matches, and the next line would then throw NullReferenceException.
            var company = vm.vw_Tally_Account.FirstOrDefault(r => r.id == debit.Account_Id);
            // The account's states value feeds both STATENAME and PLACEOFSUPPLY below.
            XMLDoc.SelectSingleNode(@"//VOUCHER/STATENAME").InnerText = Convert.ToString(company.states);
            // GSTIN is written first and then overwritten by the fallback on the following line
            // when it is null or empty.
            XMLDoc.SelectSingleNode(@"//VOUCHER/PARTYGSTIN").InnerText = Convert.ToString(company.GSTIN);
            // Tax_Reg_No goes into PARTYGSTIN only when the account has no GSTIN.
            if (string.IsNullOrEmpty(company.GSTIN)) XMLDoc.SelectSingleNode(@"//VOUCHER/PARTYGSTIN").InnerText = Convert.ToString(company.Tax_Reg_No);
            XMLDoc.SelectSingleNode(@"//VOUCHER/VOUCHERNUMBER").InnerText = Convert.ToString(debit.TrNo);
            XMLDoc.SelectSingleNode(@"//VOUCHER/PARTYLEDGERNAME").InnerText = Convert.ToString(debit.Name);
            // BASICBASEPARTYNAME and BASICBUYERNAME use the account's Name, while PARTYLEDGERNAME
            // above uses the debit row's own Name.
            XMLDoc.SelectSingleNode(@"//VOUCHER/BASICBASEPARTYNAME").InnerText = Convert.ToString(company.Name);
            XMLDoc.SelectSingleNode(@"//VOUCHER/PLACEOFSUPPLY").InnerText = Convert.ToString(company.states);
            XMLDoc.SelectSingleNode(@"//VOUCHER/BASICBUYERNAME").InnerText = Convert.ToString(company.Name);
            // "d-MMM-yyyy" gives an unpadded day and a month abbreviation taken from the current
            // culture. The time-of-day text is a fixed literal appended as-is, not derived from
            // TrDate.
            XMLDoc.SelectSingleNode(@"//VOUCHER/BASICDATETIMEOFINVOICE").InnerText = debit.TrDate.Value.ToString("d-MMM-yyyy") + " at 19:49";
            XMLDoc.SelectSingleNode(@"//VOUCHER/BASICDATETIMEOFREMOVAL").InnerText = debit.TrDate.Value.ToString("d-MMM-yyyy") + " at 19:49";
            XMLDoc.SelectSingleNode(@"//VOUCHER/EFFECTIVEDATE").InnerText = debit.TrDate.Value.ToString("yyyyMMdd");

            XMLDoc.SelectSingleNode(@"//VOUCHER/ALLLEDGERENTRIES.LIST[1]/LEDGERNAME").InnerText = Convert.ToString(debit.Name);
            XMLDoc.SelectSingleNode(@"//VOUCHER/ALLLEDGERENTRIES.LIST[1]/AMOUNT").InnerText = Convert.ToString(debit.Amount * value);
            // VATEXPAMOUNT mirrors AMOUNT with the same sign, e.g. Amount 300 gives "-300" in
            // both.
            XMLDoc.SelectSingleNode(@"//VOUCHER/ALLLEDGERENTRIES.LIST[1]/VATEXPAMOUNT").InnerText = Convert.ToString(debit.Amount * value);

            // Opposite sign to entry 1, so the note's two lines offset.
            XMLDoc.SelectSingleNode(@"//VOUCHER/ALLLEDGERENTRIES.LIST[2]/AMOUNT").InnerText = Convert.ToString(debit.Amount);
            XMLDoc.SelectSingleNode(@"//VOUCHER/ALLLEDGERENTRIES.LIST[2]/VATEXPAMOUNT").InnerText = Convert.ToString(debit.Amount);

            #endregion

            return XMLDoc;
        }


        /// <summary>
        /// Fills creditnote.xml the same way as the debit note but with the signs swapped: entry 1
        /// is positive and entry 2 negated in AMOUNT and VATEXPAMOUNT. REFERENCEDATE and
        /// BASICDATETIMEOFINVOICE are not written here, so the template's contents for those
        /// elements remain.
        /// </summary>
        private XmlDocument CreditNoteVoucher(object sender, ref int i, vw_creditnote_entry credit, int first)
        {
            int value = -1;

            XmlDocument XMLDoc = new XmlDocument();
            XMLDoc.Load(@"TallyTemplate\creditnote.xml");

            XmlAttribute remoteId = (XmlAttribute)(XMLDoc.SelectSingleNode(@"//VOUCHER/@REMOTEID"));
            remoteId.Value = Convert.ToString(Guid.NewGuid());

            XmlAttribute vchKey = (XmlAttribute)(XMLDoc.SelectSingleNode(@"//VOUCHER/@VCHKEY"));
            vchKey.Value = Convert.ToString(Guid.NewGuid()) + ":10";



            #region Data Assign
            i = i + 1;
            ((BackgroundWorker)sender).ReportProgress(i);
            XMLDoc.SelectSingleNode(@"//VOUCHER/DATE").InnerText = credit.TrDate.Value.ToString("yyyyMMdd");
            // The account must exist; a null result from FirstOrDefault makes the following
            // property reads throw.
            var company = vm.vw_Tally_Account.FirstOrDefault(r => r.id == credit.Account_Id);
            XMLDoc.SelectSingleNode(@"//VOUCHER/STATENAME").InnerText = Convert.ToString(company.states);

            XMLDoc.SelectSingleNode(@"//VOUCHER/PARTYGSTIN").InnerText = Convert.ToString(company.GSTIN);
            // Falls back to Tax_Reg_No only when GSTIN is null or empty, as in the debit note
            // builder.
            if (string.IsNullOrEmpty(company.GSTIN)) XMLDoc.SelectSingleNode(@"//VOUCHER/PARTYGSTIN").InnerText = Convert.ToString(company.Tax_Reg_No);

            XMLDoc.SelectSingleNode(@"//VOUCHER/VOUCHERNUMBER").InnerText = Convert.ToString(credit.TrNo);
            XMLDoc.SelectSingleNode(@"//VOUCHER/PARTYLEDGERNAME").InnerText = Convert.ToString(credit.Name);
            XMLDoc.SelectSingleNode(@"//VOUCHER/BASICBASEPARTYNAME").InnerText = Convert.ToString(company.Name);
            XMLDoc.SelectSingleNode(@"//VOUCHER/PLACEOFSUPPLY").InnerText = Convert.ToString(company.states);
            XMLDoc.SelectSingleNode(@"//VOUCHER/BASICBUYERNAME").InnerText = Convert.ToString(company.Name);

            // The removal date uses the culture-dependent "d-MMM-yyyy" form plus the same fixed
            // time literal as the debit note.
            XMLDoc.SelectSingleNode(@"//VOUCHER/BASICDATETIMEOFREMOVAL").InnerText = credit.TrDate.Value.ToString("d-MMM-yyyy") + " at 19:49";

            XMLDoc.SelectSingleNode(@"//VOUCHER/EFFECTIVEDATE").InnerText = credit.TrDate.Value.ToString("yyyyMMdd");



            XMLDoc.SelectSingleNode(@"//VOUCHER/ALLLEDGERENTRIES.LIST[1]/LEDGERNAME").InnerText = Convert.ToString(credit.Name);
            // Example: Amount 400 writes "400" here and "-400" to entry 2's AMOUNT and
            // VATEXPAMOUNT.
            XMLDoc.SelectSingleNode(@"//VOUCHER/ALLLEDGERENTRIES.LIST[1]/AMOUNT").InnerText = Convert.ToString(credit.Amount);
            XMLDoc.SelectSingleNode(@"//VOUCHER/ALLLEDGERENTRIES.LIST[1]/VATEXPAMOUNT").InnerText = Convert.ToString(credit.Amount);

            XMLDoc.SelectSingleNode(@"//VOUCHER/ALLLEDGERENTRIES.LIST[2]/AMOUNT").InnerText = Convert.ToString(credit.Amount * value);
            XMLDoc.SelectSingleNode(@"//VOUCHER/ALLLEDGERENTRIES.LIST[2]/VATEXPAMOUNT").InnerText = Convert.ToString(credit.Amount * value);
            #endregion

            return XMLDoc;
        }


        /// <summary>
        /// Fills deposite.xml from a bank row. Entry 1 gets the positive amount and keeps the
        /// template's ledger name. Entry 2 gets the account's name, the negated amount and an
        /// always-filled bank allocation. No PARTYLEDGERNAME is written.
        /// </summary>
        private XmlDocument DepositeVoucher(object sender, ref int i, vw_bank_entry debosite, int first)
        {
            int value = -1;

            XmlDocument XMLDoc = new XmlDocument();
            XMLDoc.Load(@"TallyTemplate\deposite.xml");

            XmlAttribute remoteId = (XmlAttribute)(XMLDoc.SelectSingleNode(@"//VOUCHER/@REMOTEID"));
            remoteId.Value = Convert.ToString(Guid.NewGuid());

            XmlAttribute vchKey = (XmlAttribute)(XMLDoc.SelectSingleNode(@"//VOUCHER/@VCHKEY"));
            vchKey.Value = Convert.ToString(Guid.NewGuid()) + ":10";

            #region Data Assign
            i = i + 1;
            ((BackgroundWorker)sender).ReportProgress(i);
            XMLDoc.SelectSingleNode(@"//VOUCHER/DATE").InnerText = debosite.TrDate.Value.ToString("yyyyMMdd");


            var account = vm.vw_Tally_Account.FirstOrDefault(r => r.id == debosite.Account_Id);

            XMLDoc.SelectSingleNode(@"//VOUCHER/VOUCHERNUMBER").InnerText = Convert.ToString(debosite.TrNo);
            XMLDoc.SelectSingleNode(@"//VOUCHER/EFFECTIVEDATE").InnerText = debosite.TrDate.Value.ToString("yyyyMMdd");
            // Deposit: entry 1 positive; with Amount 1000, entry 2 and its allocation get "-1000".
            XMLDoc.SelectSingleNode(@"//VOUCHER/ALLLEDGERENTRIES.LIST[1]/AMOUNT").InnerText = Convert.ToString(debosite.Amount);

            XMLDoc.SelectSingleNode(@"//VOUCHER/ALLLEDGERENTRIES.LIST[2]/LEDGERNAME").InnerText = Convert.ToString(account.Name);
            XMLDoc.SelectSingleNode(@"//VOUCHER/ALLLEDGERENTRIES.LIST[2]/AMOUNT").InnerText = Convert.ToString(debosite.Amount * value);
            // There is no PaymentMode check here, so the template must always contain this bank
            // allocation block under entry 2.
            XMLDoc.SelectSingleNode(@"//VOUCHER/ALLLEDGERENTRIES.LIST[2]/BANKALLOCATIONS.LIST/DATE").InnerText = debosite.TrDate.Value.ToString("yyyyMMdd");
            XMLDoc.SelectSingleNode(@"//VOUCHER/ALLLEDGERENTRIES.LIST[2]/BANKALLOCATIONS.LIST/INSTRUMENTDATE").InnerText = debosite.TrDate.Value.ToString("yyyyMMdd");
            XMLDoc.SelectSingleNode(@"//VOUCHER/ALLLEDGERENTRIES.LIST[2]/BANKALLOCATIONS.LIST/NAME").InnerText = Convert.ToString(Guid.NewGuid());
            XMLDoc.SelectSingleNode(@"//VOUCHER/ALLLEDGERENTRIES.LIST[2]/BANKALLOCATIONS.LIST/AMOUNT").InnerText = Convert.ToString(debosite.Amount * value);
            #endregion

            return XMLDoc;
        }


        /// <summary>
        /// Fills withdrawal.xml with the roles reversed from a deposit. Entry 1 carries the
        /// account's name, the positive amount and the bank allocation. Entry 2 keeps its template
        /// ledger name and gets the negated amount. PARTYLEDGERNAME is also set to the account's
        /// name.
        /// </summary>
        private XmlDocument WithdrawlVoucher(object sender, ref int i, vw_bank_entry withdrawal, int first)
        {
            int value = -1;

            XmlDocument XMLDoc = new XmlDocument();
            XMLDoc.Load(@"TallyTemplate\withdrawal.xml");

            XmlAttribute remoteId = (XmlAttribute)(XMLDoc.SelectSingleNode(@"//VOUCHER/@REMOTEID"));
            remoteId.Value = Convert.ToString(Guid.NewGuid());

            XmlAttribute vchKey = (XmlAttribute)(XMLDoc.SelectSingleNode(@"//VOUCHER/@VCHKEY"));
            vchKey.Value = Convert.ToString(Guid.NewGuid()) + ":10";

            #region Data Assign
            i = i + 1;
            ((BackgroundWorker)sender).ReportProgress(i);
            XMLDoc.SelectSingleNode(@"//VOUCHER/DATE").InnerText = withdrawal.TrDate.Value.ToString("yyyyMMdd");

            // The account must exist; the name reads below throw when FirstOrDefault returns null.
            var account = vm.vw_Tally_Account.FirstOrDefault(r => r.id == withdrawal.Account_Id);

            XMLDoc.SelectSingleNode(@"//VOUCHER/VOUCHERNUMBER").InnerText = Convert.ToString(withdrawal.TrNo);
            XMLDoc.SelectSingleNode(@"//VOUCHER/PARTYLEDGERNAME").InnerText = Convert.ToString(account.Name);
            XMLDoc.SelectSingleNode(@"//VOUCHER/EFFECTIVEDATE").InnerText = withdrawal.TrDate.Value.ToString("yyyyMMdd");
            // Written before entry 1's fields; each XPath targets a different node, so the order
            // of these writes does not change the result.
            XMLDoc.SelectSingleNode(@"//VOUCHER/ALLLEDGERENTRIES.LIST[2]/AMOUNT").InnerText = Convert.ToString(withdrawal.Amount * value);

            XMLDoc.SelectSingleNode(@"//VOUCHER/ALLLEDGERENTRIES.LIST[1]/LEDGERNAME").InnerText = Convert.ToString(account.Name);
            XMLDoc.SelectSingleNode(@"//VOUCHER/ALLLEDGERENTRIES.LIST[1]/AMOUNT").InnerText = Convert.ToString(withdrawal.Amount);
            // The bank allocation sits under entry 1 for withdrawals, so the template must place
            // BANKALLOCATIONS.LIST there.
            XMLDoc.SelectSingleNode(@"//VOUCHER/ALLLEDGERENTRIES.LIST[1]/BANKALLOCATIONS.LIST/DATE").InnerText = withdrawal.TrDate.Value.ToString("yyyyMMdd");
            XMLDoc.SelectSingleNode(@"//VOUCHER/ALLLEDGERENTRIES.LIST[1]/BANKALLOCATIONS.LIST/INSTRUMENTDATE").InnerText = withdrawal.TrDate.Value.ToString("yyyyMMdd");
            XMLDoc.SelectSingleNode(@"//VOUCHER/ALLLEDGERENTRIES.LIST[1]/BANKALLOCATIONS.LIST/NAME").InnerText = Convert.ToString(Guid.NewGuid());
            // Same positive amount as entry 1's AMOUNT, e.g. Amount 750 gives "750" here and
            // "-750" on entry 2.
            XMLDoc.SelectSingleNode(@"//VOUCHER/ALLLEDGERENTRIES.LIST[1]/BANKALLOCATIONS.LIST/AMOUNT").InnerText = Convert.ToString(withdrawal.Amount);

            #endregion

            return XMLDoc;
        }
        #endregion
        #endregion Function



    }
}
