/*
 * Builds one Tally cash-sale voucher as an XmlDocument for a single sales header. It loads a
 * voucher template from disk, fills the header fields from the party account and the billing
 * configuration, and appends one inventory fragment per sale line, each built from a second
 * template. While walking the lines it adds up item value, GST parts, cess, discounts, expenses
 * and VAT/hamali, then folds in freight, hamali and other charges from the tax table. These totals
 * go into fixed ledger-entry positions 2 to 10, and the party ledger in position 1 is written last
 * because it depends on all of them. The caller's counter is advanced and reported through the
 * BackgroundWorker passed as sender, so the method must run from that worker's DoWork.
 */
using Microsoft.Win32;
using GalnoTix.model;
using Syncfusion.UI.Xaml.Grid;
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCTallyTransfer.xaml
    /// </summary>
    public partial class UCTallyTransfer : UserControl
    {
        /// <summary>
        /// The counter i is passed by ref so the caller's running count grows by one per voucher
        /// across calls. The returned document is not saved here.
        /// </summary>
        private System.Xml.XmlDocument SalesCashVoucher(object sender, ref int i, vw_cash_sales_tran_main sales, int first)
        {
            // Multiplier that turns discounts, minus charges and the party total into negative
            // ledger amounts, so a discount of 50 is written as -50.
            int neg = -1;
            {
                System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
                // The relative path resolves against the process's working directory. The template
                // must already hold a VOUCHER with at least ten LEDGERENTRIES.LIST children in the
                // order used below, because they are addressed only by position.
                xmlDoc.Load(@"TallyTemplate\cash_sale.xml");

                // Fresh GUIDs on every call give each exported voucher its own REMOTEID and
                // VCHKEY.
                System.Xml.XmlAttribute remoteId = (System.Xml.XmlAttribute)xmlDoc.SelectSingleNode("//VOUCHER/@REMOTEID");
                remoteId.Value = Guid.NewGuid().ToString();
                System.Xml.XmlAttribute vckey = (System.Xml.XmlAttribute)xmlDoc.SelectSingleNode("//VOUCHER/@VCHKEY");
                vckey.Value = Guid.NewGuid().ToString() + ":10";
                // Incremented before reporting, so the first voucher reports the caller's value
                // plus one.
                i = i + 1;
                (sender as BackgroundWorker).ReportProgress(i);

                System.Xml.XmlNode xmldate = xmlDoc.SelectSingleNode("//VOUCHER/DATE");
                // TrDate.Value throws if the date is null, and every later date field depends on
                // it too. The format writes year, month and day with no separators.
                xmldate.InnerText = sales.TrDate.Value.ToString("yyyyMMdd");


                // FirstOrDefault yields null when no account matches the sale's Account_Id, and
                // the next line would then throw.
                vw_Tally_Account acc = vm.vw_Tally_Account.FirstOrDefault(r => r.id == sales.Account_Id);
                xmlDoc.SelectSingleNode("//VOUCHER/STATENAME").InnerText = acc.states;
                // When the account has no type, the template's own registration type is left
                // unchanged.
                if (acc.type != null)
                {
                    xmlDoc.SelectSingleNode("//VOUCHER/GSTREGISTRATIONTYPE").InnerText = acc.type;
                }

                xmlDoc.SelectSingleNode("//VOUCHER/PARTYNAME").InnerText = acc.Name;
                int year = sales.TrDate.Value.Year;
                // The prefix is chosen by sale type and the calendar year of the transaction date.
                // With abbr "CS" and RefNo 12 the reference becomes "CS12"; with no matching row
                // the reference is RefNo alone.
                cs_billing_configration_tbl bcl = vm.cs_billing_configration_tbl.FirstOrDefault(r => r.name == sales.Type && r.year == year);
                string sal_abbr = "";
                if (bcl != null)
                {

                    sal_abbr = bcl.abbr;
                }



                xmlDoc.SelectSingleNode("//VOUCHER/REFERENCE").InnerText = sal_abbr + sales.RefNo;
                xmlDoc.SelectSingleNode("//VOUCHER/VOUCHERNUMBER").InnerText = sal_abbr + sales.RefNo;
                xmlDoc.SelectSingleNode("//VOUCHER/PARTYLEDGERNAME").InnerText = acc.Name;
                xmlDoc.SelectSingleNode("//VOUCHER/BASICBASEPARTYNAME").InnerText = acc.Name;
                xmlDoc.SelectSingleNode("//VOUCHER/PLACEOFSUPPLY").InnerText = acc.states;
                xmlDoc.SelectSingleNode("//VOUCHER/BASICBUYERNAME").InnerText = acc.Name;
                // A fixed time of day is appended to the date for both invoice and removal times;
                // d-MMM-yyyy uses the current culture's short month name.
                xmlDoc.SelectSingleNode("//VOUCHER/BASICDATETIMEOFINVOICE").InnerText = sales.TrDate.Value.ToString("d-MMM-yyyy") + " at 19:49";
                xmlDoc.SelectSingleNode("//VOUCHER/BASICDATETIMEOFREMOVAL").InnerText = sales.TrDate.Value.ToString("d-MMM-yyyy") + " at 19:49";
                xmlDoc.SelectSingleNode("//VOUCHER/EFFECTIVEDATE").InnerText = sales.TrDate.Value.ToString("yyyyMMdd");

                // Position 1 is the party ledger; its amount is set only at the end, once all
                // totals are known.
                xmlDoc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[1]/LEDGERNAME").InnerText = acc.Name;
                // Deferred query, run when the foreach below enumerates it.
                var pur_transactions = vm.vw_cash_sales_tran.Where(r => r.cash_sales_master_id == sales.Id); ;
                // Running totals over all sale lines, later written to ledger entries 2 to 10 and
                // combined into the party amount.
                decimal? tcst = 0;
                decimal? totalCgst = 0;
                decimal? totalSgst = 0;
                decimal? totalIgst = 0;
                decimal? tdis = 0;
                decimal? texp = 0;
                decimal? totalCess = 0;
                decimal? totalVatAndHamali = 0;
                foreach (vw_cash_sales_tran itr in pur_transactions)
                {
                    System.Xml.XmlDocument templ = new System.Xml.XmlDocument();
                    // The template is reloaded for each line so that edits made for one item never
                    // carry into the next.
                    templ.Load(@"TallyTemplate\salesinventory.xml");
                    // The cash sale rate becomes the rate used for every amount written for this
                    // line.
                    itr.base_rate = itr.Cash_Sale_Rate;
                    templ.SelectSingleNode("//STOCKITEMNAME").InnerText = itr.Name.ToUpper();
                    // Rate is written as rate/unit and amount as rate times quantity; rate 12.5,
                    // quantity 4 and unit "kg" give "12.5/kg" and 50.
                    templ.SelectSingleNode("//RATE").InnerText = Convert.ToString(itr.base_rate) + "/" + itr.Unit;
                    templ.SelectSingleNode("//AMOUNT").InnerText = Convert.ToString(itr.base_rate * itr.Qty);
                    templ.SelectSingleNode("//ACTUALQTY").InnerText = Convert.ToString(itr.Qty) + " " + itr.Unit;
                    templ.SelectSingleNode("//BILLEDQTY").InnerText = Convert.ToString(itr.Qty) + " " + itr.Unit;
                    templ.SelectSingleNode("//BATCHALLOCATIONS.LIST/GODOWNNAME").InnerText = itr.godown;
                    templ.SelectSingleNode("//BATCHALLOCATIONS.LIST/DESTINATIONGODOWNNAME").InnerText = itr.godown;
                    templ.SelectSingleNode("//BATCHALLOCATIONS.LIST/AMOUNT").InnerText = Convert.ToString(itr.base_rate * itr.Qty);
                    System.Xml.XmlNode batchActualQty = templ.SelectSingleNode("//BATCHALLOCATIONS.LIST/ACTUALQTY");
                    // The batch quantity elements are optional in the template and are filled only
                    // when present.
                    if (batchActualQty != null)
                    {
                        batchActualQty.InnerText = Convert.ToString(itr.Qty) + " " + itr.Unit;
                    }
                    System.Xml.XmlNode batchBilledQty = templ.SelectSingleNode("//BATCHALLOCATIONS.LIST/BILLEDQTY");
                    if (batchBilledQty != null)
                    {
                        batchBilledQty.InnerText = Convert.ToString(itr.Qty) + " " + itr.Unit;
                    }

                    // With an expiry date, the element text and its P attribute both get the
                    // formatted date; without one, the element is removed rather than left empty.
                    if (itr.ExpDate != null)
                    {
                        System.Xml.XmlNode exp = templ.SelectSingleNode("//BATCHALLOCATIONS.LIST/EXPIRYPERIOD");
                        exp.InnerText = itr.ExpDate.Value.ToString("d-MMM-yyyy");
                        ((System.Xml.XmlAttribute)templ.SelectSingleNode("//BATCHALLOCATIONS.LIST/EXPIRYPERIOD/@P")).Value = exp.InnerText;
                    }
                    else
                    {
                        System.Xml.XmlNode exp = templ.SelectSingleNode("//BATCHALLOCATIONS.LIST/EXPIRYPERIOD");
                        exp.ParentNode.RemoveChild(exp);
                    }

                    templ.SelectSingleNode("//ACCOUNTINGALLOCATIONS.LIST/AMOUNT").InnerText = Convert.ToString(itr.base_rate * itr.Qty);


                    // Maps the UDF prefix to the TallyUDF namespace URI; without this mapping, the
                    // prefixed XPath below cannot be resolved.
                    System.Xml.XmlNamespaceManager xmlnsManager = new System.Xml.XmlNamespaceManager(new System.Xml.NameTable());
                    xmlnsManager.AddNamespace("UDF", "TallyUDF");
                    System.Xml.XmlNode udiscount = templ.SelectSingleNode("//UDF:EIDISCOUNTAMT", xmlnsManager);
                    // Per-line discount is DisAmt plus SchemeAmt, each null counted as zero, so 10
                    // and 5 give 15.
                    udiscount.InnerText = Convert.ToString((itr.DisAmt ?? 0) + (itr.SchemeAmt ?? 0));

                    tcst = tcst + (itr.Qty * itr.base_rate);
                    totalCgst = totalCgst + (itr.CGST_in_Amt ?? 0);
                    totalSgst = totalSgst + (itr.SGST_in_Amt ?? 0);
                    totalIgst = totalIgst + (itr.IGST_in_Amt ?? 0);
                    totalCess = totalCess + (itr.Cess_in_Amt ?? 0);
                    // Together with the SchemeAmt addition below, tdis matches the sum of the
                    // per-line discount values written above.
                    tdis = tdis + (itr.DisAmt ?? 0);
                    texp = texp + (itr.ExpAmt ?? 0);
                    totalVatAndHamali = totalVatAndHamali + (itr.VATAmt ?? 0);
                    tdis = tdis + (itr.SchemeAmt ?? 0);
                    // Appending by concatenating InnerXml re-parses the whole voucher each time,
                    // so node references taken earlier no longer point into the document; every
                    // later step reselects by XPath. The new fragment follows the template's
                    // existing children, so the numbered ledger entries stay in place.
                    xmlDoc.SelectSingleNode("//VOUCHER").InnerXml = xmlDoc.SelectSingleNode("//VOUCHER").InnerXml + templ.InnerXml;
                }

                // Positions 2 to 5 take CGST, SGST, IGST and cess, each written to both AMOUNT and
                // VATEXPAMOUNT.
                xmlDoc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[2]/AMOUNT").InnerText = Convert.ToString(totalCgst);
                xmlDoc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[2]/VATEXPAMOUNT").InnerText = Convert.ToString(totalCgst);

                xmlDoc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[3]/AMOUNT").InnerText = Convert.ToString(totalSgst);
                xmlDoc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[3]/VATEXPAMOUNT").InnerText = Convert.ToString(totalSgst);

                xmlDoc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[4]/AMOUNT").InnerText = Convert.ToString(totalIgst);
                xmlDoc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[4]/VATEXPAMOUNT").InnerText = Convert.ToString(totalIgst);

                xmlDoc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[5]/AMOUNT").InnerText = Convert.ToString(totalCess);
                xmlDoc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[5]/VATEXPAMOUNT").InnerText = Convert.ToString(totalCess);

                // Discount and scheme totals go to position 6 as a negative amount.
                xmlDoc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[6]/AMOUNT").InnerText = Convert.ToString(tdis * neg);
                xmlDoc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[6]/VATEXPAMOUNT").InnerText = Convert.ToString(tdis * neg);
                // The stored header row is read only for its incGST flag; if no row matches, the
                // check below throws.
                cash_sales_tran_main_tbl main = vm.cash_sales_tran_main_tbl.FirstOrDefault(r => r.id == sales.Id);

                var taxes = vm.cash_sales_taxes_tran_tbl.Where(r => r.cash_sales_master_id == sales.Id);
                // Freight and hamali rows with status 2 are added only when the sale is not marked
                // GST-inclusive. A plusminus of "+" adds the amount and any other value subtracts
                // it, so freight rows of +100 and -30 raise texp by 70. Rows match by substring on
                // the particulars text, spelled as it appears in the data.
                if (main.incGST != 1)
                {
                    if (taxes.Where(r => r.status == 2 && r.perticular.Contains("Fright")).Count() > 0)
                    {
                        foreach (var a in taxes.Where(r => r.status == 2 && r.perticular.Contains("Fright")))
                        {
                            if (a.plusminus == "+")
                            {
                                texp = texp + a.amount;
                            }
                            else
                            {
                                texp = texp - a.amount;
                            }
                        }
                    }
                    if (taxes.Where(r => r.status == 2 && r.perticular.Contains("Hamali")).Count() > 0)
                    {
                        foreach (var a in taxes.Where(r => r.status == 2 && r.perticular.Contains("Hamali")))
                        {
                            if (a.plusminus == "+")
                            {
                                totalVatAndHamali = totalVatAndHamali + a.amount;
                            }
                            else
                            {
                                totalVatAndHamali = totalVatAndHamali - a.amount;
                            }
                        }
                    }
                }

                // Position 7 carries line expenses plus freight; position 8 carries line VAT plus
                // hamali.
                xmlDoc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[7]/AMOUNT").InnerText = Convert.ToString(texp);
                xmlDoc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[7]/VATEXPAMOUNT").InnerText = Convert.ToString(texp);
                xmlDoc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[8]/AMOUNT").InnerText = Convert.ToString(totalVatAndHamali);
                xmlDoc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[8]/VATEXPAMOUNT").InnerText = Convert.ToString(totalVatAndHamali);

                // Status-1 rows are split into plus and minus charges by the sign text; the ?? 0
                // turns a null or empty sum into zero.
                decimal? plusCharges = taxes.Where(r => r.status == 1 && r.plusminus.Contains("+")).Sum(r => r.amount) ?? 0;

                xmlDoc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[9]/AMOUNT").InnerText = Convert.ToString(plusCharges);
                xmlDoc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[9]/VATEXPAMOUNT").InnerText = Convert.ToString(plusCharges);
                decimal? minusCharges = taxes.Where(r => r.status == 1 && r.plusminus.Contains("-")).Sum(r => r.amount) ?? 0;

                // Minus charges are written negated in position 10, matching their subtraction in
                // the party total.
                xmlDoc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[10]/AMOUNT").InnerText = Convert.ToString(minusCharges * neg);
                xmlDoc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[10]/VATEXPAMOUNT").InnerText = Convert.ToString(minusCharges * neg);

                System.Xml.XmlNode agst = xmlDoc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[1]/AMOUNT");
                // The party ledger balances the voucher: it is the negated sum of item value, all
                // three GST totals, cess, freight, hamali and plus charges, less discounts and minus
                // charges. Example: items 1000, CGST 25, SGST 25, discount 50, no other charges
                // gives -1000.
                agst.InnerText = Convert.ToString((tcst + totalIgst + totalCgst + totalSgst + totalCess - tdis + texp + totalVatAndHamali + plusCharges - minusCharges) * neg);
                // The filled voucher is returned for the caller to save or combine with others.
                return xmlDoc;
            }
        }
    }
}
