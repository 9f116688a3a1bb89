/*
 * Builds one Tally purchase-return voucher as XML from a purchase-return record. It loads a
 * voucher template, gives it fresh identifiers and fills the header from the party's account. It
 * appends one inventory entry per line item while keeping running totals, then writes those
 * totals, the freight and handling adjustments and the extra charges into the template's ledger
 * entries 2 to 10. The party ledger entry 1 gets the negated grand total last, once every total is
 * final.
 */
using GalnoTix.model;
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using Syncfusion.UI.Xaml.Grid;
using Window = System.Windows.Window;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCTallyTransfer.xaml
    /// </summary>
    public partial class UCTallyTransfer : UserControl
    {
        /// <summary>
        /// Increments the caller's counter through ref and reports it once per voucher, so sender
        /// must be a BackgroundWorker that accepts progress reports. The filled document is
        /// returned and is neither saved nor sent here.
        /// </summary>
        private XmlDocument PRVoucher(object sender,ref int i,vw_PR_tran_main purchase, int first)
        {
            // Multiplier that turns discounts, deductions and the party total into negative
            // amounts on the return voucher.
            int sign = -1;
            XmlDocument masters = new XmlDocument();//Tally api Master Xml
            masters.Load(@"TallyTemplate\PRvoucher.xml");//Master XML template
            // A new GUID is written on every call, so vouchers built from the same record still
            // carry distinct identifiers.
            XmlAttribute VOUCHERId = (XmlAttribute)masters.SelectSingleNode("//VOUCHER/@REMOTEID");//attribute change
            VOUCHERId.Value = System.Guid.NewGuid().ToString();
            XmlAttribute VOUCHERKey = (XmlAttribute)masters.SelectSingleNode("//VOUCHER/@VCHKEY");//attribute change
            VOUCHERKey.Value = System.Guid.NewGuid().ToString() + ":10";
            i++;
            (sender as BackgroundWorker).ReportProgress(i);

            // TrDate must have a value; Value throws on a null date before any line item is read.
            masters.SelectSingleNode("//VOUCHER/DATE").InnerText = purchase.TrDate.Value.ToString("yyyyMMdd");
            masters.SelectSingleNode("//VOUCHER/REFERENCEDATE").InnerText = purchase.TrDate.Value.ToString("yyyyMMdd");
            // Assumes the account exists in vw_Tally_Account; if none matches, account is null and
            // the next line throws.
            var account = vm.vw_Tally_Account.FirstOrDefault(r=>r.id==purchase.Account_Id);
            masters.SelectSingleNode("//VOUCHER/STATENAME").InnerText = account.states;
            masters.SelectSingleNode("//VOUCHER/PARTYNAME").InnerText = account.Email;
            masters.SelectSingleNode("//VOUCHER/PARTYGSTIN").InnerText = account.Tax_Reg_No;
            masters.SelectSingleNode("//VOUCHER/REFERENCE").InnerText = purchase.RefNo;
            masters.SelectSingleNode("//VOUCHER/VOUCHERNUMBER").InnerText = purchase.TrNo;
            masters.SelectSingleNode("//VOUCHER/PARTYLEDGERNAME").InnerText = account.Name;
            masters.SelectSingleNode("//VOUCHER/BASICBASEPARTYNAME").InnerText = account.Name;
            masters.SelectSingleNode("//VOUCHER/BASICBUYERNAME").InnerText = PropGetSet.CompanyName;
            // The invoice and removal times use the transaction date with a fixed clock text.
            masters.SelectSingleNode("//VOUCHER/BASICDATETIMEOFINVOICE").InnerText = purchase.TrDate.Value.ToString("d-MMM-yyyy") + " at 19:49";
            masters.SelectSingleNode("//VOUCHER/BASICDATETIMEOFREMOVAL").InnerText = purchase.TrDate.Value.ToString("d-MMM-yyyy") + " at 19:49";
            masters.SelectSingleNode("//VOUCHER/EFFECTIVEDATE").InnerText = purchase.TrDate.Value.ToString("yyyyMMdd");
            masters.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[1]/LEDGERNAME").InnerText = account.Name;
            // The query is deferred and is run by the foreach below.
            var asc = vm.vw_PR_tran.Where(r => r.PR_master_id == purchase.Id);
            // Running totals: totalDiscount holds discount plus scheme, totalExpAndFreight expense
            // then freight, totalVatAndHamali VAT then handling.
            decimal? totalValue=0, totalCgst=0, totalSgst=0, totalIgst=0, totalCess=0, totalDiscount=0, totalExpAndFreight=0, totalVatAndHamali=0;
            foreach (var item in asc)
            {
                // Each line item loads its own copy of the inventory template, so no field carries
                // over from the previous item.
                XmlDocument tmp = new XmlDocument();//Tally api Master Xml
                
                tmp.Load(@"TallyTemplate\inventory.xml");//Master XML template
                // Writes the purchase rate onto the row object itself, and every amount below
                // reads it from there.
                item.base_rate = item.Pur_Rate;
                tmp.SelectSingleNode("//STOCKITEMNAME").InnerText = item.Name.ToUpper();
                tmp.SelectSingleNode("//ISDEEMEDPOSITIVE").InnerText = "No";
                tmp.SelectSingleNode("//ISLASTDEEMEDPOSITIVE").InnerText = "No";
                tmp.SelectSingleNode("//ACCOUNTINGALLOCATIONS.LIST/LEDGERNAME").InnerText = "Purchase Return";
                // Rate text is the rate, a slash and the unit, e.g. 25 and Nos give "25/Nos".
                tmp.SelectSingleNode("//RATE").InnerText = Convert.ToString(item.base_rate) + "/" +item.Unit;
                // Amount is rate times quantity, e.g. 25 × 4 = 100. The batch and accounting
                // allocations repeat the same product.
                tmp.SelectSingleNode("//AMOUNT").InnerText = Convert.ToString(item.base_rate * item.Qty);
                XmlNode f2 = tmp.SelectSingleNode("//ACTUALQTY");
                f2.InnerText = Convert.ToString(item.Qty) + " " + item.Unit;
                XmlNode f3 = tmp.SelectSingleNode("//BILLEDQTY");
                f3.InnerText = Convert.ToString(item.Qty) + " " + item.Unit;
                tmp.SelectSingleNode("//BATCHALLOCATIONS.LIST/GODOWNNAME").InnerText = item.godown;
                tmp.SelectSingleNode("//BATCHALLOCATIONS.LIST/DESTINATIONGODOWNNAME").InnerText = item.godown;
                tmp.SelectSingleNode("//BATCHALLOCATIONS.LIST/AMOUNT").InnerText = Convert.ToString(item.base_rate * item.Qty);
                f2 = tmp.SelectSingleNode("//BATCHALLOCATIONS.LIST/ACTUALQTY");
                f2.InnerText = Convert.ToString(item.Qty) + " " + item.Unit;
                f3 = tmp.SelectSingleNode("//BATCHALLOCATIONS.LIST/BILLEDQTY");
                f3.InnerText = Convert.ToString(item.Qty) + " " + item.Unit;

                tmp.SelectSingleNode("//ACCOUNTINGALLOCATIONS.LIST/AMOUNT").InnerText = Convert.ToString(item.base_rate * item.Qty);

                // The UDF prefix cannot be resolved by XPath without a namespace manager mapping
                // it to TallyUDF.
                XmlNamespaceManager ns = new XmlNamespaceManager(new NameTable());
                ns.AddNamespace("UDF", "TallyUDF");
                // Discount plus scheme is negated, e.g. 10 + 5 is written as -15. Missing parts
                // count as 0.
                tmp.SelectSingleNode("//UDF:EIDISCOUNTAMT",ns).InnerText = Convert.ToString((((item.DisAmt ?? 0) + (item.SchemeAmt ?? 0)) * sign));


                // Qty and base_rate are not defaulted, so a null in either makes totalValue null
                // for the rest of the loop and hence the party total.
                totalValue = totalValue + (item.Qty * item.base_rate);
                totalCgst = totalCgst + (item.CGST_in_Amt??0);
                totalSgst = totalSgst + (item.SGST_in_Amt??0);
                totalIgst = totalIgst + (item.IGST_in_Amt??0);
                totalCess = totalCess + (item.Cess_in_Amt??0);
                totalDiscount = totalDiscount + (item.DisAmt??0);
                totalExpAndFreight = totalExpAndFreight + (item.ExpAmt??0);
                totalVatAndHamali = totalVatAndHamali + (item.VATAmt??0);

                // Scheme is folded into the same discount total, matching the per-item discount
                // written above.
                totalDiscount = totalDiscount + (item.SchemeAmt ?? 0);


                // Appends the item's XML after the voucher's existing children, re-parsing the
                // voucher content on each pass.
                masters.SelectSingleNode("//VOUCHER").InnerXml +=tmp.InnerXml;
            }
            // Ledger entries 2 to 5 take CGST, SGST, IGST and cess as positive amounts. Entry 6
            // takes the negated discount.
            masters.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[2]/AMOUNT").InnerText = Convert.ToString(totalCgst);
            masters.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[2]/VATEXPAMOUNT").InnerText = Convert.ToString(totalCgst);
            masters.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[3]/AMOUNT").InnerText = Convert.ToString(totalSgst);
            masters.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[3]/VATEXPAMOUNT").InnerText = Convert.ToString(totalSgst);
            masters.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[4]/AMOUNT").InnerText = Convert.ToString(totalIgst);
            masters.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[4]/VATEXPAMOUNT").InnerText = Convert.ToString(totalIgst);
            masters.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[5]/AMOUNT").InnerText = Convert.ToString(totalCess);
            masters.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[5]/VATEXPAMOUNT").InnerText = Convert.ToString(totalCess);
            masters.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[6]/AMOUNT").InnerText = Convert.ToString(totalDiscount * sign);
            masters.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[6]/VATEXPAMOUNT").InnerText = Convert.ToString(totalDiscount * sign);

            // The main record must exist; a null prMain throws on the incGST check.
            var prMain = vm.PR_tran_main_tbl.FirstOrDefault(r => r.id == purchase.Id);
            var prTaxes = vm.PR_taxes_tran_tbl.Where(r => r.PR_master_id == purchase.Id);
            // Freight and handling rows change the totals only when incGST is not 1.
            if (prMain.incGST != 1)
            {
                // Adds "+" rows and subtracts all others, e.g. +200 and -50 add 150 to the expense
                // total. The text is matched as "Fright".
                if (prTaxes.Where(r => r.status == 2 && r.perticular.Contains("Fright")).Count() > 0)
                {
                    foreach (var item in prTaxes.Where(r => r.status == 2 && r.perticular.Contains("Fright")))
                    {
                        if(item.plusminus == "+")
                        {
                            // A null amount makes the total null.
                            totalExpAndFreight = totalExpAndFreight + item.amount;
                        }
                        else
                        {
                            totalExpAndFreight = totalExpAndFreight - item.amount;
                        }
                        
                    }
                }
                // Same add-or-subtract rule as freight, applied to the handling total.
                if (prTaxes.Where(r => r.status == 2 && r.perticular.Contains("Hamali")).Count() > 0)
                {
                    foreach (var item in prTaxes.Where(r => r.status == 2 && r.perticular.Contains("Hamali")))
                    {
                        if (item.plusminus == "+")
                        {
                            totalVatAndHamali = totalVatAndHamali + item.amount;
                        }
                        else
                        {
                            totalVatAndHamali = totalVatAndHamali - item.amount;
                        }

                    }
                }
            }

            // Entries 7 and 8 receive the totals after the status-2 adjustments, or the item
            // totals alone when incGST is 1.
            masters.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[7]/AMOUNT").InnerText = Convert.ToString(totalExpAndFreight);
            masters.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[7]/VATEXPAMOUNT").InnerText = Convert.ToString(totalExpAndFreight);
            masters.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[8]/AMOUNT").InnerText = Convert.ToString(totalVatAndHamali);
            masters.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[8]/VATEXPAMOUNT").InnerText = Convert.ToString(totalVatAndHamali);

            // Status-1 rows whose plusminus contains "+" are summed as additions and posted
            // unsigned to entry 9.
            var plusCharges = prTaxes.Where(r => r.status == 1 && r.plusminus.Contains("+")).Sum(r => r.amount);
            // Turns a null sum into 0 so the ledger shows a number and the grand total stays
            // non-null.
            if(plusCharges == null)
            {
                plusCharges = 0;
            }
            masters.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[9]/AMOUNT").InnerText = Convert.ToString(plusCharges);
            masters.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[9]/VATEXPAMOUNT").InnerText = Convert.ToString(plusCharges);
            // Status-1 deductions are selected with "-" and negated through sign before they are
            // posted.
            var minusCharges = prTaxes.Where(r => r.status == 1 && r.plusminus.Contains("-")).Sum(r => r.amount);
            if (minusCharges == null)
            {
                minusCharges = 0;
            }
            // Deductions are posted as negatives, e.g. 30 is written as -30.
            masters.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[10]/AMOUNT").InnerText = Convert.ToString(minusCharges * sign);
            masters.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[10]/VATEXPAMOUNT").InnerText = Convert.ToString(minusCharges * sign);
            // Party total is the value plus all taxes and cess, minus discount, plus freight, handling
            // and additions, minus deductions, then negated. For example, 1000 + 90 + 90 + 0 - 50 + 20
            // + 0 + 0 - 0 = 1150, written as -1150.
            masters.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[1]/AMOUNT").InnerText = Convert.ToString(((((((((totalValue + totalIgst) + totalCgst) + totalSgst + totalCess) - totalDiscount) + totalExpAndFreight) + totalVatAndHamali) + plusCharges) - minusCharges) * sign);

            return masters;
        }
    }
}
