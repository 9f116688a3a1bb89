/*
 * Builds one Tally purchase voucher as an XmlDocument for a single purchase record, starting from
 * a voucher template on disk. Header fields come from the purchase and its linked account. Each
 * purchase line then adds an inventory entry, built from a second template, while running totals
 * of quantity, amount, taxes, discounts and charges are kept. Those totals, together with freight,
 * handling and other additions or deductions from the purchase's tax rows, fill fixed-position
 * ledger entries, and the party entry gets the combined total. The shared counter i is advanced
 * and reported through the BackgroundWorker passed as sender, so that worker must have progress
 * reporting enabled.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using GalnoTix.model;
using System.ComponentModel;
using System.Windows.Threading;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCTallyTransfer.xaml
    /// </summary>
    public partial class UCTallyTransfer : UserControl
    {
        /// <summary>
        /// Returns a new, unsaved voucher document for the purchase. A first value of 0 keeps the
        /// template's VOUCHERTYPE element and any other value removes it. Each call raises i by
        /// exactly one and reports the new value.
        /// </summary>
        private XmlDocument Voucher(object sender, ref int i, vw_purchse_tran_main purchase, int first)
        {
            // Amounts multiplied by this value are written with their sign flipped. For example, a
            // line with rate 50 and quantity 4 is written as -200.
            int deductVatCheck = -1;

            XmlDocument doc = new XmlDocument();
            // The relative path is resolved against the process's current directory, so the
            // template folder must be reachable from there.
            doc.Load(@"TallyTemplate\voucher.xml");

            // New GUIDs are created on every call, so each voucher gets its own REMOTEID, and its
            // VCHKEY carries a ":10" suffix.
            XmlAttribute guideVource = (XmlAttribute)doc.SelectSingleNode("//VOUCHER/@REMOTEID");
            guideVource.Value = Guid.NewGuid().ToString();
            XmlAttribute vchKey = (XmlAttribute)doc.SelectSingleNode("//VOUCHER/@VCHKEY");
            vchKey.Value = Guid.NewGuid().ToString() + ":10";

            // The null check lets a template without VOUCHERTYPE pass unchanged.
            if (first != 0)
            {
                XmlNode removenode = doc.SelectSingleNode("//VOUCHERTYPE");
                if (removenode != null)
                {
                    removenode.ParentNode.RemoveChild(removenode);
                }
            }

            // i is passed by ref, so the caller sees the incremented count after the call.
            i = i + 1;
            (sender as BackgroundWorker).ReportProgress(i);
            XmlNode date = doc.SelectSingleNode("//VOUCHER/DATE");
            // TrDate must have a value, because .Value throws InvalidOperationException when it is
            // null.
            date.InnerText = purchase.TrDate.Value.ToString("yyyyMMdd");

            XmlNode RefDate = doc.SelectSingleNode("//VOUCHER/REFERENCEDATE");
            RefDate.InnerText = purchase.TrDate.Value.ToString("yyyyMMdd");

            // The purchase's account must exist, since the following lines read its fields
            // directly.
            vw_Tally_Account acc = vm.vw_Tally_Account.FirstOrDefault(r => r.id == purchase.Account_Id);
            doc.SelectSingleNode("//VOUCHER/STATENAME").InnerText = acc.states;
            doc.SelectSingleNode("//VOUCHER/PARTYNAME").InnerText = acc.Email;
            doc.SelectSingleNode("//VOUCHER/PARTYGSTIN").InnerText = acc.Tax_Reg_No;
            doc.SelectSingleNode("//VOUCHER/REFERENCE").InnerText = purchase.RefNo;
            doc.SelectSingleNode("//VOUCHER/VOUCHERNUMBER").InnerText = purchase.TrNo;
            doc.SelectSingleNode("//VOUCHER/PARTYLEDGERNAME").InnerText = acc.Name;
            doc.SelectSingleNode("//VOUCHER/BASICBASEPARTYNAME").InnerText = acc.Name;
            doc.SelectSingleNode("//VOUCHER/BASICBUYERNAME").InnerText = PropGetSet.CompanyName;
            // The invoice and removal times use the purchase date plus a fixed time-of-day text.
            doc.SelectSingleNode("//VOUCHER/BASICDATETIMEOFINVOICE").InnerText = purchase.TrDate.Value.ToString("d-MMM-yyyy") + " at 19:49";
            doc.SelectSingleNode("//VOUCHER/BASICDATETIMEOFREMOVAL").InnerText = purchase.TrDate.Value.ToString("d-MMM-yyyy") + " at 19:49";
            doc.SelectSingleNode("//VOUCHER/EFFECTIVEDATE").InnerText = purchase.TrDate.Value.ToString("yyyyMMdd");

            // The first ledger entry is the party; its AMOUNT is filled at the end, once all
            // totals are known.
            doc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[1]/LEDGERNAME").InnerText = acc.Name;

            var query = vm.vw_purchase_tran.Where(r => r.purchase_master_id == purchase.Id);

            // The totals are nullable. A null addend turns a sum null, and Convert.ToString then
            // writes it as an empty string; most addends below are null-coalesced to 0, but Qty
            // and base_rate are not.
            decimal? quantity = 0;
            decimal? rate = 0;
            decimal? frightIn = 0;
            decimal? amt = 0;
            decimal? CGST = 0;
            decimal? SGST = 0;
            decimal? IGST = 0;
            decimal? Cess = 0;
            decimal? expanse = 0;
            decimal? schems = 0;

            foreach (vw_purchase_tran tran in query)
            {
                XmlDocument inv = new XmlDocument();
                // A fresh copy of the inventory template is loaded for every purchase line, so
                // each line's changes stay separate.
                inv.Load(@"TallyTemplate\inventory.xml");

                // Pur_Rate overwrites base_rate, and every rate, amount and total below uses it.
                tran.base_rate = tran.Pur_Rate;

                inv.SelectSingleNode("//STOCKITEMNAME").InnerText = tran.Name.ToUpper();
                // The rate is written as value and unit, so rate 50 with unit Nos becomes
                // "50/Nos".
                inv.SelectSingleNode("//RATE").InnerText = System.Convert.ToString(tran.base_rate) + "/" + tran.Unit;
                inv.SelectSingleNode("//AMOUNT").InnerText = System.Convert.ToString(tran.base_rate * tran.Qty * deductVatCheck);

                XmlNode qty = inv.SelectSingleNode("//ACTUALQTY");
                qty.InnerText = System.Convert.ToString(tran.Qty) + " " + tran.Unit;
                XmlNode Bill = inv.SelectSingleNode("//BILLEDQTY");
                Bill.InnerText = System.Convert.ToString(tran.Qty) + " " + tran.Unit;

                // The same godown is used as both the source and the destination of the batch
                // allocation.
                inv.SelectSingleNode("//BATCHALLOCATIONS.LIST/GODOWNNAME").InnerText = tran.godown;
                inv.SelectSingleNode("//BATCHALLOCATIONS.LIST/DESTINATIONGODOWNNAME").InnerText = tran.godown;
                inv.SelectSingleNode("//BATCHALLOCATIONS.LIST/AMOUNT").InnerText = System.Convert.ToString(tran.base_rate * tran.Qty * deductVatCheck);
                qty = inv.SelectSingleNode("//BATCHALLOCATIONS.LIST/ACTUALQTY");
                qty.InnerText = System.Convert.ToString(tran.Qty) + " " + tran.Unit;
                Bill = inv.SelectSingleNode("//BATCHALLOCATIONS.LIST/BILLEDQTY");
                Bill.InnerText = System.Convert.ToString(tran.Qty) + " " + tran.Unit;

                inv.SelectSingleNode("//ACCOUNTINGALLOCATIONS.LIST/AMOUNT").InnerText = System.Convert.ToString(tran.base_rate * tran.Qty * deductVatCheck);

                // The XPath below uses the UDF prefix, which needs this manager; the URI must
                // match the one the template declares for that prefix.
                XmlNamespaceManager man = new XmlNamespaceManager(new NameTable());
                man.AddNamespace("UDF", "TallyUDF");

                // Discount and scheme amounts are added with nulls read as 0; 5 and 15 give "20".
                inv.SelectSingleNode("//UDF:EIDISCOUNTAMT", man).InnerText = System.Convert.ToString((tran.DisAmt != null ? tran.DisAmt : 0) + (tran.SchemeAmt != null ? tran.SchemeAmt : 0));

                quantity = quantity + tran.Qty;
                rate = rate + tran.base_rate;
                amt = amt + (tran.Qty * tran.base_rate);
                CGST = CGST + (tran.CGST_in_Amt != null ? tran.CGST_in_Amt : 0);
                SGST = SGST + (tran.SGST_in_Amt != null ? tran.SGST_in_Amt : 0);
                IGST = IGST + (tran.IGST_in_Amt != null ? tran.IGST_in_Amt : 0);
                Cess = Cess + (tran.Cess_in_Amt != null ? tran.Cess_in_Amt : 0);
                // schems collects both DisAmt here and SchemeAmt below, so it matches the per-line
                // EIDISCOUNTAMT sum.
                schems = schems + (tran.DisAmt != null ? tran.DisAmt : 0);
                // ExpAmt goes into frightIn and VATAmt into expanse; the Fright and Hamali tax
                // rows may adjust both later.
                frightIn = frightIn + (tran.ExpAmt != null ? tran.ExpAmt : 0);
                expanse = expanse + (tran.VATAmt != null ? tran.VATAmt : 0);
                schems = schems + (tran.SchemeAmt != null ? tran.SchemeAmt : 0);

                // The entry is appended by string concatenation, which reparses the voucher's
                // children each time. It lands after the template's ledger entries, so their
                // positional indexes below stay valid.
                doc.SelectSingleNode("//VOUCHER").InnerXml += inv.InnerXml;


            }

            // Ledger slots 2 to 5 receive CGST, SGST, IGST and cess, negated, in both AMOUNT and
            // VATEXPAMOUNT.
            doc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[2]/AMOUNT").InnerText = System.Convert.ToString(CGST * deductVatCheck);
            doc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[2]/VATEXPAMOUNT").InnerText = System.Convert.ToString(CGST * deductVatCheck);
            doc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[3]/AMOUNT").InnerText = System.Convert.ToString(SGST * deductVatCheck);
            doc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[3]/VATEXPAMOUNT").InnerText = System.Convert.ToString(SGST * deductVatCheck);
            doc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[4]/AMOUNT").InnerText = System.Convert.ToString(IGST * deductVatCheck);
            doc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[4]/VATEXPAMOUNT").InnerText = System.Convert.ToString(IGST * deductVatCheck);
            doc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[5]/AMOUNT").InnerText = System.Convert.ToString(Cess * deductVatCheck);
            doc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[5]/VATEXPAMOUNT").InnerText = System.Convert.ToString(Cess * deductVatCheck);
            // Slot 6 gets the scheme total without the sign flip.
            doc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[6]/AMOUNT").InnerText = System.Convert.ToString(schems);
            doc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[6]/VATEXPAMOUNT").InnerText = System.Convert.ToString(schems);

            purchase_tran_main_tbl tbl = vm.purchase_tran_main_tbl.FirstOrDefault(r => r.id == purchase.Id);

            var query2 = vm.purchase_taxes_tran_tbl.Where(r => r.purchase_master_id == purchase.Id);
            // Freight and handling rows are applied only when incGST is anything other than 1,
            // including null.
            if (tbl.incGST != 1 || tbl.incGST == null)
            {

                // Status-2 rows whose particular contains "Fright" add when plusminus is "+" and
                // subtract otherwise. For example, a line total of 30, then +50 and -10, gives 70.
                var query1 = query2.Where(r => r.status == 2 && r.perticular.Contains("Fright"));

                if (query1.Count() > 0)
                {
                    foreach (purchase_taxes_tran_tbl tax in query1)
                    {

                        if (tax.plusminus == "+")
                        {
                            frightIn = frightIn + tax.amount;
                        }
                        else
                        {
                            frightIn = frightIn - tax.amount;
                        }
                    }
                }

                // The same +/- rule applies to "Hamali" rows, accumulated into expanse on top of
                // the VAT amounts.
                var query4 = query2.Where(r => r.status == 2 && r.perticular.Contains("Hamali"));

                if (query4.Count() > 0)
                {
                    foreach (purchase_taxes_tran_tbl tax in query4)
                    {
                        if (tax.plusminus == "+")
                        {
                            expanse = expanse + tax.amount;
                        }
                        else
                        {
                            expanse = expanse - tax.amount;
                        }
                    }
                }
            }

            // Freight goes to slot 7 and handling to slot 8, both negated.
            doc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[7]/AMOUNT").InnerText = System.Convert.ToString(frightIn * deductVatCheck);
            doc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[7]/VATEXPAMOUNT").InnerText = System.Convert.ToString(frightIn * deductVatCheck);

            doc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[8]/AMOUNT").InnerText = System.Convert.ToString(expanse * deductVatCheck);
            doc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[8]/VATEXPAMOUNT").InnerText = System.Convert.ToString(expanse * deductVatCheck);

            // The ?? 0 turns an empty match into 0 instead of null. This sum is written negated to
            // slot 9.
            decimal? discount = query2.Where(r => r.status == 1 && r.plusminus.Contains("+")).Sum(r => r.amount) ?? 0;

            doc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[9]/AMOUNT").InnerText = System.Convert.ToString(discount * deductVatCheck);
            doc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[9]/VATEXPAMOUNT").InnerText = System.Convert.ToString(discount * deductVatCheck);

            // Status-1 rows marked "-" go to slot 10 without the sign flip.
            decimal? expance1 = query2.Where(r => r.status == 1 && r.plusminus.Contains("-")).Sum(r => r.amount) ?? 0;

            doc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[10]/AMOUNT").InnerText = System.Convert.ToString(expance1);
            doc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[10]/VATEXPAMOUNT").InnerText = System.Convert.ToString(expance1);

            // The party total uses the raw positive sums, while slots 2 to 5 and 7 to 9 were
            // written negated, so the party entry carries the opposite sign to those entries.
            XmlNode totAmt = doc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[1]/AMOUNT");
            // The party amount is items + IGST + CGST + SGST + cess - schemes + freight + handling +
            // discount - other. For example, 1000 + 0 + 90 + 90 + 0 - 20 + 50 + 10 + 0 - 0 gives 1220.
            totAmt.InnerText = System.Convert.ToString((((((((amt) + (IGST) + (CGST) + (SGST) + (Cess)) - (schems)) + (frightIn)) + (expanse)) + (discount)) - (expance1)));

            // The document is not saved here; the caller receives it filled.
            return doc;
        }
    }
}
