/*
 * Builds one sales voucher as an XML document for export to Tally, starting from a sales template
 * file and filling it from a sales header, its line items and its extra charges. Each line item
 * gets its own copy of an inventory template, which is filled in and appended under the VOUCHER
 * node while running totals for tax, discount, freight and other charges are kept. Those totals,
 * plus the status-1 and status-2 charges, are then written into the voucher's ledger entries by
 * position. The party ledger gets the signed grand total last, because it needs every other
 * figure. Progress goes through a shared counter to the BackgroundWorker that calls it.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using System.Xml;
using GalnoTix.model;
using Syncfusion.Windows.Tools.Controls;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Data;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCTallyTransfer.xaml
    /// </summary>
    public partial class UCTallyTransfer : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Returns a new document on each call; i is a counter shared across calls and is raised by
        /// one here. sender must be a BackgroundWorker that reports progress, or the progress call
        /// throws.
        /// </summary>
        private XmlDocument SalesVoucher(object sender, ref int i, vw_sales_tran_main sales, int first)
        {

            // Used to negate the discount, the negative round-off, the assessable amount and the
            // party total. These are the entries that must carry the opposite sign to the tax and
            // charge ledgers.
            int sign = -1;

            XmlDocument xmlDoc = new XmlDocument();
            // The path is relative to the working directory. A fresh load per call keeps one
            // voucher's values from leaking into the next.
            xmlDoc.Load("TallyTemplate\\sales.xml");


            XmlAttribute att1 = (XmlAttribute)xmlDoc.SelectSingleNode("//VOUCHER/@REMOTEID");
            // Each export gets new identifiers, so sending the same sale twice yields two distinct
            // vouchers.
            att1.Value = Guid.NewGuid().ToString();


            XmlAttribute att2 = (XmlAttribute)xmlDoc.SelectSingleNode("//VOUCHER/@VCHKEY");
            att2.Value = Guid.NewGuid().ToString() + ":10";

            i = i + 1;
            (sender as BackgroundWorker).ReportProgress(i);

            // TrDate must have a value, or .Value throws InvalidOperationException.
            xmlDoc.SelectSingleNode("//VOUCHER/DATE").InnerText = sales.TrDate.Value.ToString("yyyyMMdd");
            // The account must exist; a missing one leaves account null and the next line throws.
            var account = vm.vw_Tally_Account.FirstOrDefault(r => r.id == sales.Account_Id);
            xmlDoc.SelectSingleNode("//VOUCHER/STATENAME").InnerText = account.states;
            xmlDoc.SelectSingleNode("//VOUCHER/PARTYNAME").InnerText = account.Email;

            xmlDoc.SelectSingleNode("//VOUCHER/PARTYGSTIN").InnerText = account.Tax_Reg_No;

            // The number prefix comes from the billing configuration matching the sale's type and
            // calendar year. With abbr "SI/" and RefNo 42, both number fields read "SI/42"; with
            // no match they read "42".
            var abbr = vm.cs_billing_configration_tbl.FirstOrDefault(r => r.name == sales.Type && r.year == sales.TrDate.Value.Year);
            string prefix = "";
            if (abbr != null)
            {
                prefix = abbr.abbr;
            }
            xmlDoc.SelectSingleNode("//VOUCHER/REFERENCE").InnerText = prefix + sales.RefNo;
            xmlDoc.SelectSingleNode("//VOUCHER/VOUCHERNUMBER").InnerText = prefix + sales.RefNo;
            xmlDoc.SelectSingleNode("//VOUCHER/PARTYLEDGERNAME").InnerText = account.Name;
            xmlDoc.SelectSingleNode("//VOUCHER/BASICBASEPARTYNAME").InnerText = account.Name;

            xmlDoc.SelectSingleNode("//VOUCHER/BASICBUYERNAME").InnerText = PropGetSet.CompanyName;

            // Removal time uses the same fixed time-of-day suffix, so both fields differ only in
            // the date part taken from TrDate.
            xmlDoc.SelectSingleNode("//VOUCHER/BASICDATETIMEOFINVOICE").InnerText = sales.TrDate.Value.ToString("d-MMM-yyyy") + " at 19:49";

            xmlDoc.SelectSingleNode("//VOUCHER/BASICDATETIMEOFREMOVAL").InnerText = sales.TrDate.Value.ToString("d-MMM-yyyy") + " at 19:49";
            xmlDoc.SelectSingleNode("//VOUCHER/EFFECTIVEDATE").InnerText = sales.TrDate.Value.ToString("yyyyMMdd");
            xmlDoc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[1]/LEDGERNAME").InnerText = account.Name;
            // Deferred query over the sale's line items; it is enumerated once by the loop below.
            var dAmt = vm.vw_sales_tran.Where(r => r.sales_master_id == sales.Id);


            // Nullable accumulators: adding a null (for example a null rate or quantity in
            // base_rate * Qty) turns the total null for the rest of the run.
            decimal? taxable = 0;
            decimal? cgst = 0;
            decimal? Sgst = 0;
            decimal? Igst = 0;
            decimal? dis = 0;
            decimal? fright = 0;
            decimal? Vat = 0;
            decimal? CessTax = 0;


            foreach (var ad in dAmt)
            {
                XmlDocument inventory = new XmlDocument();
                inventory.Load("TallyTemplate\\salesinventory.xml");
                // Overwrites base_rate on the line object itself, so every amount below is priced
                // at the credit sale rate.
                ad.base_rate = ad.Credit_Sale_Rate;
                inventory.SelectSingleNode("//STOCKITEMNAME").InnerText = ad.Name.ToUpper();
                // Rate is written as "rate/unit", for example "12.5/KG".
                inventory.SelectSingleNode("//RATE").InnerText = Convert.ToString(ad.base_rate) + "/" + ad.Unit;
                inventory.SelectSingleNode("//AMOUNT").InnerText = Convert.ToString(ad.base_rate * ad.Qty);

                XmlNode aqty = inventory.SelectSingleNode("//ACTUALQTY");
                aqty.InnerText = Convert.ToString(ad.Qty) + " " + ad.Unit;

                XmlNode bQty = inventory.SelectSingleNode("//BILLEDQTY");
                bQty.InnerText = Convert.ToString(ad.Qty) + " " + ad.Unit;

                // Source and destination godown are the same, as a sale draws stock from one
                // location.
                inventory.SelectSingleNode("//BATCHALLOCATIONS.LIST/GODOWNNAME").InnerText = ad.godown;
                inventory.SelectSingleNode("//BATCHALLOCATIONS.LIST/DESTINATIONGODOWNNAME").InnerText = ad.godown;
                inventory.SelectSingleNode("//BATCHALLOCATIONS.LIST/AMOUNT").InnerText = Convert.ToString(ad.base_rate * ad.Qty);

                XmlNode aqty1 = inventory.SelectSingleNode("//BATCHALLOCATIONS.LIST/ACTUALQTY");
                aqty1.InnerText = Convert.ToString(ad.Qty) + " " + ad.Unit;

                XmlNode bQty2 = inventory.SelectSingleNode("//BATCHALLOCATIONS.LIST/BILLEDQTY");
                bQty2.InnerText = Convert.ToString(ad.Qty) + " " + ad.Unit;


                // With an expiry date, the node text and its P attribute both get the same
                // formatted date. Without one, the node is removed rather than left empty.
                var dateNext = ad.ExpDate;
                if (dateNext != null)
                {
                    XmlNode qty1 = inventory.SelectSingleNode("//BATCHALLOCATIONS.LIST/EXPIRYPERIOD");
                    qty1.InnerText = (ad.ExpDate).Value.ToString("d-MMM-yyyy");
                    ((XmlAttribute)inventory.SelectSingleNode("//BATCHALLOCATIONS.LIST/EXPIRYPERIOD/@P")).Value = qty1.InnerText;
                }
                else
                {
                    XmlNode qty1 = inventory.SelectSingleNode("//BATCHALLOCATIONS.LIST/EXPIRYPERIOD");
                    qty1.ParentNode.RemoveChild(qty1);
                }
                inventory.SelectSingleNode("//ACCOUNTINGALLOCATIONS.LIST/AMOUNT").InnerText = Convert.ToString(ad.base_rate * ad.Qty);

                // Maps the UDF prefix to the TallyUDF namespace so the prefixed XPath below can
                // resolve; without the mapping SelectSingleNode throws.
                XmlNamespaceManager nsmgr = new XmlNamespaceManager(new NameTable());
                nsmgr.AddNamespace("UDF", "TallyUDF");
                // The discount field is positive, while the assessable amount on the next line
                // carries the same sum negated. Discount 10 plus scheme 5 gives 15 and -15.
                inventory.SelectSingleNode("//UDF:EIDISCOUNTAMT", nsmgr).InnerText = Convert.ToString((ad.DisAmt ?? 0) + (ad.SchemeAmt ?? 0));
                inventory.SelectSingleNode("//VATASSESSABLEAMOUNT").InnerText = Convert.ToString(((ad.DisAmt ?? 0) + (ad.SchemeAmt ?? 0)) * sign);

                taxable += ad.base_rate * ad.Qty;
                cgst += ad.CGST_in_Amt ?? 0;
                Sgst += ad.SGST_in_Amt ?? 0;
                Igst += ad.IGST_in_Amt ?? 0;
                CessTax += ad.Cess_in_Amt ?? 0;
                dis += (ad.DisAmt ?? 0);
                fright += (ad.ExpAmt ?? 0);
                Vat += (ad.VATAmt ?? 0);
                // Scheme amounts are folded into the same discount total as DisAmt, so ledger 6
                // carries both.
                dis += (ad.SchemeAmt ?? 0);

                // Rewriting InnerXml reparses all of the voucher's content on every item. Items
                // land after the template's ledger entries, and node references taken earlier stop
                // pointing into the document.
                xmlDoc.SelectSingleNode("//VOUCHER").InnerXml += inventory.InnerXml;
            }


            // Ledger entries are addressed by position: 2 CGST, 3 SGST, 4 IGST, 5 cess, 6
            // discount. The template must keep that order.
            xmlDoc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[2]/AMOUNT").InnerText = Convert.ToString(cgst);
            xmlDoc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[2]/VATEXPAMOUNT").InnerText = Convert.ToString(cgst);
            xmlDoc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[3]/AMOUNT").InnerText = Convert.ToString(Sgst);
            xmlDoc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[3]/VATEXPAMOUNT").InnerText = Convert.ToString(Sgst);
            xmlDoc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[4]/AMOUNT").InnerText = Convert.ToString(Igst);
            xmlDoc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[4]/VATEXPAMOUNT").InnerText = Convert.ToString(Igst);
            xmlDoc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[5]/AMOUNT").InnerText = Convert.ToString(CessTax);
            xmlDoc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[5]/VATEXPAMOUNT").InnerText = Convert.ToString(CessTax);
            xmlDoc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[6]/AMOUNT").InnerText = Convert.ToString(dis * sign);
            xmlDoc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[6]/VATEXPAMOUNT").InnerText = Convert.ToString(dis * sign);

            //Fright Ledger
            var salesMain = vm.sales_tran_main_tbl.FirstOrDefault(r => r.id == sales.Id);
            var extra = vm.sales_taxes_tran_tbl.Where(r => r.sales_master_id == sales.Id);
            // Freight and Hamali charges are added only when the sale does not include GST.
            // salesMain must exist, or reading incGST throws.
            if (salesMain.incGST != 1)
            {
                // Status-2 charges whose particular contains "Fright" move freight up or down by
                // their sign. For example, +30 and -10 add 20.
                if (extra.Where(r => (r.status == 2) && r.perticular.Contains("Fright")).Count() > 0)
                {
                    foreach (var charge in extra.Where(r => (r.status == 2) && r.perticular.Contains("Fright")))
                    {
                        if (charge.plusminus == "+")
                        {
                            fright += charge.amount;
                        }
                        else
                        {
                            fright -= charge.amount;
                        }

                    }
                }

                // Hamali charges are accumulated into Vat, so ledger 8 carries VAT plus these
                // charges.
                if (extra.Where(r => (r.status == 2) && r.perticular.Contains("Hamali")).Count() > 0)
                {
                    foreach (var charge in extra.Where(r => (r.status == 2) && r.perticular.Contains("Hamali")))
                    {
                        if (charge.plusminus == "+")
                        {
                            Vat += charge.amount;
                        }
                        else
                        {
                            Vat -= charge.amount;
                        }
                    }
                }
            }
            xmlDoc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[7]/AMOUNT").InnerText = Convert.ToString(fright);
            xmlDoc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[7]/VATEXPAMOUNT").InnerText = Convert.ToString(fright);
            xmlDoc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[8]/AMOUNT").InnerText = Convert.ToString(Vat);
            xmlDoc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[8]/VATEXPAMOUNT").InnerText = Convert.ToString(Vat);

            // Status-1 charges with a "+" sign are totalled into ledger 9.
            var docreditother = extra.Where(r => r.status == 1 && r.plusminus.Contains("+"));

            var roundAdd = docreditother.Sum(r => r.amount);
            // Covers a sum that comes back null, so the ledger gets 0 instead of an empty value.
            if (roundAdd == null)
            {
                roundAdd = 0;
            }
            xmlDoc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[9]/AMOUNT").InnerText = Convert.ToString(roundAdd);
            xmlDoc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[9]/VATEXPAMOUNT").InnerText = Convert.ToString(roundAdd);

            var docreditother1 = extra.Where(r => r.status == 1 && r.plusminus.Contains("-"));

            var roundSub = docreditother1.Sum(r => r.amount);
            if (roundSub == null)
            {
                roundSub = 0;
            }
            // Status-1 minus charges are written negated into ledger 10, and subtracted from the
            // party total below.
            xmlDoc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[10]/AMOUNT").InnerText = Convert.ToString(roundSub * sign);
            xmlDoc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[10]/VATEXPAMOUNT").InnerText = Convert.ToString(roundSub * sign);

            // The party ledger gets the voucher total with its sign flipped. For example, taxable
            // 1000, CGST 90, SGST 90, cess 0, discount 50, freight 20, Vat 0, roundAdd 0.4 and
            // roundSub 0 give (1000+0+90+90+0-50+20+0+0.4-0)*-1 = -1150.4.
            xmlDoc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[1]/AMOUNT").InnerText = Convert.ToString(((taxable + Igst + cgst + Sgst + CessTax - dis + fright + Vat + roundAdd) - roundSub) * sign);

            // Only the built document is returned; nothing here saves or sends it.
            return xmlDoc;
        }
    }
}
