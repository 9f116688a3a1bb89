/*
 * Builds one sales-return voucher as XML by loading a voucher template, filling its party and
 * header fields, then appending a filled copy of an inventory template for each return line. While
 * looping over the lines it totals the amounts, tax components, discounts and charges. After the
 * loop it writes those totals into the numbered ledger entries of the voucher. Item, tax and
 * charge amounts are written negated, the discount and deduction entries keep their stored sign,
 * and the first ledger entry receives the balancing total. The method advances the caller's
 * counter once and reports it as progress before doing any data lookups.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Xml;
using GalnoTix.model;

namespace GalnoTix.UserSide
{
    public partial class UCTallyTransfer : UserControl
    {
        private XmlDocument SalesReturnVoucher(object sender, ref int i, vw_SR_tran_main sales, int first)
        {
            // Every item, tax and charge amount is multiplied by this before it is written; the
            // discount and deduction entries skip the multiply.
            int sign = -1;
            XmlDocument xmlDoc = new XmlDocument();
            // The template paths are relative, so they resolve against the process's current
            // directory. The template must contain the REMOTEID and VCHKEY attributes and at least
            // ten LEDGERENTRIES.LIST elements, or the lookups below return null and throw.
            xmlDoc.Load("TallyTemplate\\SRvoucher.xml");
            XmlAttribute newAttribute0 = (XmlAttribute)xmlDoc.SelectSingleNode("//VOUCHER/@REMOTEID");
            // Each call stamps a fresh GUID, so two vouchers built from the same record still get
            // different identifiers.
            newAttribute0.Value = System.Guid.NewGuid().ToString();
            XmlAttribute newAttribute1 = (XmlAttribute)xmlDoc.SelectSingleNode("//VOUCHER/@VCHKEY");
            newAttribute1.Value = System.Guid.NewGuid().ToString() + ":10";
            // i is passed by reference, so the caller's counter grows by one per voucher. sender
            // must be the BackgroundWorker and it must report progress, or ReportProgress throws.
            i = i + 1;
            (sender as BackgroundWorker).ReportProgress(i);
            // TrDate must have a value, because Value throws InvalidOperationException when it is
            // null.
            xmlDoc.SelectSingleNode("//VOUCHER/DATE").InnerText = sales.TrDate.Value.ToString("yyyyMMdd");
            // A matching account must exist, otherwise party is null and the next line throws. Its
            // Email fills the party and buyer names, and its Name fills the ledger names.
            var party = vm.vw_Tally_Account.FirstOrDefault(r => r.id == sales.Account_Id);
            xmlDoc.SelectSingleNode("//VOUCHER/STATENAME").InnerText = party.states;
            xmlDoc.SelectSingleNode("//VOUCHER/PARTYNAME").InnerText = party.Email;
            xmlDoc.SelectSingleNode("//VOUCHER/REFERENCE").InnerText = sales.RefNo;
            xmlDoc.SelectSingleNode("//VOUCHER/VOUCHERNUMBER").InnerText = sales.TrNo;
            xmlDoc.SelectSingleNode("//VOUCHER/PARTYLEDGERNAME").InnerText = party.Name;
            xmlDoc.SelectSingleNode("//VOUCHER/BASICBASEPARTYNAME").InnerText = party.Name;
            xmlDoc.SelectSingleNode("//VOUCHER/PLACEOFSUPPLY").InnerText = party.states;
            xmlDoc.SelectSingleNode("//VOUCHER/BASICBUYERNAME").InnerText = party.Email;
            xmlDoc.SelectSingleNode("//VOUCHER/BASICDATETIMEOFREMOVAL").InnerText = sales.TrDate.Value.ToString("d-MMM-yyyy") + " at 19:49";
            xmlDoc.SelectSingleNode("//VOUCHER/EFFECTIVEDATE").InnerText = sales.TrDate.Value.ToString("yyyyMMdd");
            xmlDoc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[1]/LEDGERNAME").InnerText = party.Name;

            var details = from r in vm.vw_SR_tran where r.SR_master_id == sales.Id select r;
            decimal? slno = 0;
            // These totals are nullable, so a null Qty or rate on any line makes subTotal null,
            // and Convert.ToString then writes an empty string instead of a number.
            decimal? subTotal = 0;
            decimal? subTotal1 = 0;
            decimal? igstAmt = 0;
            decimal? sgstAmt = 0;
            decimal? cgstAmt = 0;
            decimal? cessAmt = 0;
            decimal? otherTaxAmt = 0;
            decimal? discCess = 0;
            decimal? expCess = 0;

            foreach (var acc in details)
            {
                XmlDocument newXml = new XmlDocument();
                newXml.Load("TallyTemplate\\salesinventory.xml");
                // The credit sale rate is copied into base_rate, which then drives the rate, the
                // line amounts and the subtotal.
                acc.base_rate = acc.Credit_Sale_Rate;
                newXml.SelectSingleNode("//STOCKITEMNAME").InnerText = acc.Name.ToUpper();
                newXml.SelectSingleNode("//ISDEEMEDPOSITIVE").InnerText = "Yes";
                newXml.SelectSingleNode("//ISLASTDEEMEDPOSITIVE").InnerText = "Yes";
                newXml.SelectSingleNode("//ACCOUNTINGALLOCATIONS.LIST/LEDGERNAME").InnerText = "Sales Return";
                // For example, rate 12.5, unit Nos and quantity 4 give RATE "12.5/Nos", ACTUALQTY
                // "4 Nos" and AMOUNT 12.5 × 4 × -1 = -50.0.
                newXml.SelectSingleNode("//RATE").InnerText = Convert.ToString(acc.base_rate) + "/" + acc.Unit;
                newXml.SelectSingleNode("//AMOUNT").InnerText = Convert.ToString((acc.base_rate * acc.Qty) * sign);
                newXml.SelectSingleNode("//ACTUALQTY").InnerText = Convert.ToString(acc.Qty) + " " + acc.Unit;
                XmlNode BilledQty = newXml.SelectSingleNode("//BILLEDQTY");
                BilledQty.InnerText = Convert.ToString(acc.Qty) + " " + acc.Unit;
                newXml.SelectSingleNode("//BATCHALLOCATIONS.LIST/GODOWNNAME").InnerText = acc.godown;
                newXml.SelectSingleNode("//BATCHALLOCATIONS.LIST/DESTINATIONGODOWNNAME").InnerText = acc.godown;
                newXml.SelectSingleNode("//BATCHALLOCATIONS.LIST/AMOUNT").InnerText = Convert.ToString((acc.base_rate * acc.Qty) * sign);
                newXml.SelectSingleNode("//BATCHALLOCATIONS.LIST/ACTUALQTY").InnerText = Convert.ToString(acc.Qty) + " " + acc.Unit;
                BilledQty = newXml.SelectSingleNode("//BATCHALLOCATIONS.LIST/BILLEDQTY");
                BilledQty.InnerText = Convert.ToString(acc.Qty) + " " + acc.Unit;
                // With an expiry date, the same d-MMM-yyyy text goes into the element and into its
                // P attribute. Without one, the element is removed from the fragment.
                if (acc.ExpDate != null)
                {
                    var expDate = newXml.SelectSingleNode("//BATCHALLOCATIONS.LIST/EXPIRYPERIOD");
                    expDate.InnerText = acc.ExpDate.Value.ToString("d-MMM-yyyy");
                    ((XmlAttribute)newXml.SelectSingleNode("//BATCHALLOCATIONS.LIST/EXPIRYPERIOD/@P")).Value = expDate.InnerText;
                }
                else
                {
                    var empItem = newXml.SelectSingleNode("//BATCHALLOCATIONS.LIST/EXPIRYPERIOD");
                    empItem.ParentNode.RemoveChild(empItem);
                }
                newXml.SelectSingleNode("//ACCOUNTINGALLOCATIONS.LIST/AMOUNT").InnerText = Convert.ToString((acc.base_rate * acc.Qty) * sign);
                // The manager binds the UDF prefix to the TallyUDF namespace URI so that the XPath
                // can match the prefixed element.
                var udf = new XmlNamespaceManager(new NameTable());
                udf.AddNamespace("UDF", "TallyUDF");
                // The line discount is DisAmt plus SchemeAmt, with a missing value counted as
                // zero.
                newXml.SelectSingleNode("//UDF:EIDISCOUNTAMT", udf).InnerText = Convert.ToString((acc.DisAmt ?? 0) + (acc.SchemeAmt ?? 0));
                slno = slno + acc.Qty;
                subTotal1 = subTotal1 + acc.base_rate;
                subTotal = subTotal + (acc.Qty * acc.base_rate);
                cgstAmt = cgstAmt + (acc.CGST_in_Amt ?? 0);
                sgstAmt = sgstAmt + (acc.SGST_in_Amt ?? 0);
                igstAmt = igstAmt + (acc.IGST_in_Amt ?? 0);
                cessAmt = cessAmt + (acc.Cess_in_Amt ?? 0);
                // discCess collects both DisAmt and SchemeAmt (the latter added a few lines
                // below), matching the per-line discount written above.
                discCess = discCess + (acc.DisAmt ?? 0 );
                expCess = expCess + (acc.ExpAmt ?? 0);
                otherTaxAmt = otherTaxAmt + (acc.VATAmt ?? 0);
                discCess = discCess + (acc.SchemeAmt ?? 0);
                // Appending through InnerXml reparses the voucher body, so node references taken
                // earlier no longer point into the document. For that reason the code after the
                // loop looks each ledger entry up again by path.
                xmlDoc.SelectSingleNode("//VOUCHER").InnerXml = xmlDoc.SelectSingleNode("//VOUCHER").InnerXml + newXml.InnerXml;
            }

            // Entries 2 to 5 carry the negated CGST, SGST, IGST and cess totals, each written to
            // both AMOUNT and VATEXPAMOUNT.
            xmlDoc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[2]/AMOUNT").InnerText = Convert.ToString(cgstAmt * sign);
            xmlDoc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[2]/VATEXPAMOUNT").InnerText = Convert.ToString(cgstAmt * sign);
            xmlDoc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[3]/AMOUNT").InnerText = Convert.ToString(sgstAmt * sign);
            xmlDoc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[3]/VATEXPAMOUNT").InnerText = Convert.ToString(sgstAmt * sign);
            xmlDoc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[4]/AMOUNT").InnerText = Convert.ToString(igstAmt * sign);
            xmlDoc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[4]/VATEXPAMOUNT").InnerText = Convert.ToString(igstAmt * sign);
            xmlDoc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[5]/AMOUNT").InnerText = Convert.ToString(cessAmt * sign);
            xmlDoc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[5]/VATEXPAMOUNT").InnerText = Convert.ToString(cessAmt * sign);
            // The discount total is written without negation, so its sign is opposite to that of
            // the item and tax entries.
            xmlDoc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[6]/AMOUNT").InnerText = Convert.ToString(discCess );
            xmlDoc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[6]/VATEXPAMOUNT").InnerText = Convert.ToString(discCess );
            // The header row must exist or reading incGST throws. Its incGST flag decides whether
            // status-2 charges are folded in.
            var empItem1 = vm.SR_tran_main_tbl.FirstOrDefault(r => r.id == sales.Id);
            var details1 = from r in vm.SR_taxes_tran_tbl where r.SR_master_id == sales.Id select r;

            // Only when incGST is not 1 are the status-2 charges applied. Those whose perticular
            // contains "Fright" adjust expCess, and those containing "Hamali" adjust otherTaxAmt.
            // A plusminus of "+" adds the amount and any other value subtracts it.
            if (empItem1.incGST != 1)
            {
                
                var records = from r in details1 where r.status == 2 && r.perticular.Contains("Fright") == true select r;
                if (records.Count() > 0)
                {
                    foreach (var acc in records)
                    {
                        if (acc.plusminus == "+")
                            expCess = expCess + acc.amount;

                        else
                            expCess = expCess - acc.amount;
                    }
                }
                var records1 = from r in details1 where r.status == 2 && r.perticular.Contains("Hamali") == true select r;
                if (records1.Count() > 0)
                {
                    foreach (var add in records1)
                    {
                        if (add.plusminus == "+")
                            otherTaxAmt = otherTaxAmt + add.amount;
                        else
                            otherTaxAmt = otherTaxAmt - add.amount;
                    }
                }
            }
            // Entries 7 and 8 take the per-line ExpAmt and VATAmt totals after those charge
            // adjustments, negated.
            xmlDoc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[7]/AMOUNT").InnerText = Convert.ToString(expCess * sign);
            xmlDoc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[7]/VATEXPAMOUNT").InnerText = Convert.ToString(expCess * sign);
            xmlDoc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[8]/AMOUNT").InnerText = Convert.ToString(otherTaxAmt * sign);
            xmlDoc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[8]/VATEXPAMOUNT").InnerText = Convert.ToString(otherTaxAmt * sign);

            // Status-1 rows are split by whether plusminus contains "+" or "-". A null sum becomes
            // 0, so the entry shows 0 rather than an empty string.
            var additions = (from r in details1 where r.status == 1 && r.plusminus.Contains("+") == true select r.amount).Sum();
            if (additions == null)
                additions = 0;
            xmlDoc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[9]/AMOUNT").InnerText = Convert.ToString(additions * sign);
            xmlDoc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[9]/VATEXPAMOUNT").InnerText = Convert.ToString(additions * sign);
            var deductions = (from r in details1 where r.status == 1 && r.plusminus.Contains("-") == true select r.amount).Sum();
            if (deductions == null)
                deductions = 0;
            // Deductions are written without negation, unlike the additions in entry 9.
            xmlDoc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[10]/AMOUNT").InnerText = Convert.ToString(deductions);
            xmlDoc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[10]/VATEXPAMOUNT").InnerText = Convert.ToString(deductions);

            // The party ledger holds the positive grand total, so it must balance the negated
            // entries above. For example, subTotal 1000, CGST 90, SGST 90, IGST 0, cess 0, discount
            // 50, freight 20, handling 10, additions 5 and deductions 3 give
            // 1000+0+90+90+0-50+20+10+5-3 = 1162.
            xmlDoc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[1]/AMOUNT").InnerText = Convert.ToString((subTotal + igstAmt + (cgstAmt) + (sgstAmt) + (cessAmt) - (discCess) + (expCess) + (otherTaxAmt) + (additions) - deductions));
            return xmlDoc;
        }
    }
}
