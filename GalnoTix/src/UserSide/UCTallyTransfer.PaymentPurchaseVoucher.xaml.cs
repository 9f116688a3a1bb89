/*
 * Builds one Tally payment voucher as an XmlDocument from a template file. It fills in fresh
 * random identifiers, the transaction date, number and party ledger, and a two-entry ledger split
 * for the paid amount. The method advances a caller-owned counter and reports it through the
 * BackgroundWorker passed as sender, so it must run inside that worker's DoWork. The party name is
 * looked up in vm.ac_master_tbl by the payment's account_id.
 */
using GalnoTix.model;
using log4net;
using Microsoft.Win32;
using System;
using System.Data.Entity.Infrastructure;
using System.IO.Compression;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using System.Xml.Serialization;
using Syncfusion.XlsIO;
using System.Data.Entity;
using System.ComponentModel;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCTallyTransfer.xaml
    /// </summary>
    public partial class UCTallyTransfer : UserControl
    {

        #region PaymentPurchaseVoucher
        /// <summary>
        /// payment is dynamic, so tr_date, account_id, tr_no and cash_paid are resolved at run
        /// time, and a missing member throws. first is not read here.
        /// </summary>
        private XmlDocument PaymentPurchaseVoucher(object sender, ref int i, dynamic payment, int first)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // A new document per call keeps vouchers independent. The relative path resolves
            // against the current working directory.
            xmlDoc.Load("TallyTemplate\\payment.xml");

            XmlAttribute GUID = (XmlAttribute)xmlDoc.SelectSingleNode("//VOUCHER/@REMOTEID");
            GUID.Value = System.Guid.NewGuid().ToString();

            XmlAttribute Master_ID = (XmlAttribute)xmlDoc.SelectSingleNode("//VOUCHER/@VCHKEY");
            Master_ID.Value = System.Guid.NewGuid().ToString() + ":10";

            // i is passed by ref, so the caller's counter grows by one per voucher.
            i++;
            (sender as BackgroundWorker).ReportProgress(i);
            //  Date Entry
            XmlNode Date = xmlDoc.SelectSingleNode("//VOUCHER/DATE");
            Date.InnerText = payment.tr_date.ToString("yyyyMMdd");

            // Customer
            long account_id = payment.account_id;
            // FirstOrDefault yields null when no account matches, and party.Name below would then
            // throw.
            var party = vm.ac_master_tbl.FirstOrDefault(r => r.id == account_id);

            //  Voucher No
            XmlNode VoucherNumber = xmlDoc.SelectSingleNode("//VOUCHER/VOUCHERNUMBER");
            VoucherNumber.InnerText = Convert.ToString(payment.tr_no);


            XmlNode CashPartyLedger = xmlDoc.SelectSingleNode("//VOUCHER/PARTYLEDGERNAME");
            CashPartyLedger.InnerText = party.Name;

            //  Effective Date Entry
            XmlNode EffectiveDate = xmlDoc.SelectSingleNode("//VOUCHER/EFFECTIVEDATE");
            EffectiveDate.InnerText = payment.tr_date.ToString("yyyyMMdd");


            //Cash/Party Ledger
            XmlNode CashLedgerName = xmlDoc.SelectSingleNode("//VOUCHER/ALLLEDGERENTRIES.LIST[1]/LEDGERNAME");
            CashLedgerName.InnerText = party.Name;

            XmlNode CashLedgerDebitAmount = xmlDoc.SelectSingleNode("//VOUCHER/ALLLEDGERENTRIES.LIST[1]/AMOUNT");
            // The first entry gets the negated cash_paid and the second the positive value, so 500
            // becomes -500 and 500 and the entries balance.
            CashLedgerDebitAmount.InnerText = Convert.ToString(payment.cash_paid * -1);

            //Byank Ledger

            XmlNode nodeToRemove = xmlDoc.SelectSingleNode("//VOUCHER/ALLLEDGERENTRIES.LIST[2]/BANKALLOCATIONS.LIST");
            nodeToRemove.ParentNode.RemoveChild(nodeToRemove);

            XmlNode BankLedgerDebitAmount = xmlDoc.SelectSingleNode("//VOUCHER/ALLLEDGERENTRIES.LIST[2]/AMOUNT");
            BankLedgerDebitAmount.InnerText = Convert.ToString(payment.cash_paid);
            return xmlDoc;
        }
        #endregion
    }
}
