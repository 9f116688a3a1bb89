/*
 * Builds Tally voucher XML for a cash receipt and for a monthly salary journal, each starting from
 * a template file under TallyTemplate. Both methods give the voucher fresh GUIDs for REMOTEID and
 * VCHKEY. They then raise the shared counter i and report it through the BackgroundWorker passed
 * as sender, so they must run on that worker. Each method returns its own document.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Xml;
using System.Windows;
using System.Windows.Controls;
using GalnoTix.model;

namespace GalnoTix.UserSide
{
	/// <summary>
	/// Interaction logic for UCTallyTransfer.xaml
	/// </summary>
	public partial class UCTallyTransfer : UserControl
	{
		/// <summary>
		/// Ledger entry one holds the party and the paid amount, and entry two holds the same
		/// amount negated. A receipt with cash_paid 500 writes 500 and -500, so the voucher
		/// balances.
		/// </summary>
		private XmlDocument ReceiptSaleVoucher(object sender, ref int i, dynamic receipt, int first)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load("TallyTemplate\\receipt.xml");
			((System.Xml.XmlAttribute)(doc.SelectSingleNode("//VOUCHER/@REMOTEID"))).Value = Guid.NewGuid().ToString();
			((System.Xml.XmlAttribute)(doc.SelectSingleNode("//VOUCHER/@VCHKEY"))).Value = Guid.NewGuid().ToString() + ":10";

			// i is passed by reference, so the caller's running count sees every increment.
			i++;
			(sender as BackgroundWorker).ReportProgress(i);

			doc.SelectSingleNode("//VOUCHER/DATE").InnerText = receipt.tr_date.ToString("yyyyMMdd");
			Int64 id = receipt.account_id;
			// The party found by account_id supplies both PARTYLEDGERNAME and the first entry's
			// ledger name.
			ac_master_tbl party = vm.ac_master_tbl.FirstOrDefault(r => r.id == id);
			doc.SelectSingleNode("//VOUCHER/VOUCHERNUMBER").InnerText = Convert.ToString(receipt.tr_no);
			doc.SelectSingleNode("//VOUCHER/PARTYLEDGERNAME").InnerText = party.Name;
			doc.SelectSingleNode("//VOUCHER/EFFECTIVEDATE").InnerText = receipt.tr_date.ToString("yyyyMMdd");

			doc.SelectSingleNode("//VOUCHER/ALLLEDGERENTRIES.LIST[1]/LEDGERNAME").InnerText = party.Name;
			doc.SelectSingleNode("//VOUCHER/ALLLEDGERENTRIES.LIST[1]/AMOUNT").InnerText = Convert.ToString(receipt.cash_paid);
			// The template's bank allocation block is dropped from the second entry before its
			// amount is set.
			XmlNode oldRequest = doc.SelectSingleNode("//VOUCHER/ALLLEDGERENTRIES.LIST[2]/BANKALLOCATIONS.LIST");
			oldRequest.ParentNode.RemoveChild(oldRequest);
			doc.SelectSingleNode("//VOUCHER/ALLLEDGERENTRIES.LIST[2]/AMOUNT").InnerText = Convert.ToString(receipt.cash_paid * -1);

			return doc;
		}

		//Salary Journal
		private XmlDocument SalarySlipJournalVoucher(object sender, ref int i, vw_salaryslips_main payment, int first)
		{
			// Negates the net salary for the credit side, which is the cash ledger.
			int multiplyBy = -1;
			XmlDocument doc = new XmlDocument();
			doc.Load("TallyTemplate\\journal.xml");
			((XmlAttribute)(doc.SelectSingleNode("//VOUCHER/@REMOTEID"))).Value = Guid.NewGuid().ToString();
			((XmlAttribute)(doc.SelectSingleNode("//VOUCHER/@VCHKEY"))).Value = Guid.NewGuid().ToString() + ":10";

			i++;
			(sender as BackgroundWorker).ReportProgress(i);

			// The voucher is dated the first day of the slip's month.
			var dt = new DateTime(Convert.ToInt32(payment.year), Convert.ToInt32(payment.month), 1);
			doc.SelectSingleNode("//VOUCHER/DATE").InnerText = dt.ToString("yyyyMMdd");

			// Month and year are joined as text without padding, so month 3 gives "3" followed by
			// the year digits.
			doc.SelectSingleNode("//VOUCHER/VOUCHERNUMBER").InnerText = (Convert.ToString(payment.month) + Convert.ToString(payment.year));
			doc.SelectSingleNode("//VOUCHER/PARTYLEDGERNAME").InnerText = Convert.ToString(payment.EmployeeName);
			doc.SelectSingleNode("//VOUCHER/EFFECTIVEDATE").InnerText = dt.ToString("yyyyMMdd");

			ac_master_tbl cash = vm.ac_master_tbl.FirstOrDefault(r => r.id == 29); //cash

			XmlDocument credit_node = new XmlDocument();
			credit_node.Load("TallyTemplate\\journal_credit.xml");
			credit_node.SelectSingleNode("//ALLLEDGERENTRIES.LIST/LEDGERNAME").InnerText = cash.Name;
			credit_node.SelectSingleNode("//ALLLEDGERENTRIES.LIST/AMOUNT").InnerText = Convert.ToString((payment.NetSalary * multiplyBy));
			credit_node.SelectSingleNode("//ALLLEDGERENTRIES.LIST/VATEXPAMOUNT").InnerText = Convert.ToString((payment.NetSalary * multiplyBy));
			// Appending to InnerXml puts the credit entry before the debit entry. The debit entry
			// carries the positive net salary under the employee's name, so the two entries sum to
			// zero.
			doc.SelectSingleNode("//VOUCHER").InnerXml += credit_node.InnerXml;
			XmlDocument debit_node = new XmlDocument();
			debit_node.Load("TallyTemplate\\journal_debit.xml");
			debit_node.SelectSingleNode("//ALLLEDGERENTRIES.LIST/LEDGERNAME").InnerText = payment.EmployeeName;
			debit_node.SelectSingleNode("//ALLLEDGERENTRIES.LIST/AMOUNT").InnerText = Convert.ToString(payment.NetSalary);
			debit_node.SelectSingleNode("//ALLLEDGERENTRIES.LIST/VATEXPAMOUNT").InnerText = Convert.ToString(payment.NetSalary);
			doc.SelectSingleNode("//VOUCHER").InnerXml += debit_node.InnerXml;

			return doc;
		}
	}
}
