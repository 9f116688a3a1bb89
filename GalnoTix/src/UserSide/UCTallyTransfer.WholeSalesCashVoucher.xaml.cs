/*
 * Builds one sales voucher as an XML document from a wholesale cash sale. It loads a voucher
 * template, fills the header from the sale and its party account, and appends an inventory block
 * per sale line from a second template while summing taxes, discounts and other amounts. Those
 * totals and the sale's extra charge rows are then written into ledger entry slots 2 to 10 of the
 * template. The party entry in slot 1 is written last as the negated sum. The caller's counter
 * advances by one per voucher and is reported as background-worker progress.
 */
using System;
using System.Linq;

namespace GalnoTix.UserSide {
    public partial class UCTallyTransfer : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
        /// <summary>
        /// Templates are read from paths relative to the working directory. sender must be a
        /// BackgroundWorker, because a failed as-cast gives null and the progress call then throws.
        /// i is passed by ref, so the caller's count keeps growing across vouchers.
        /// </summary>
        private System.Xml.XmlDocument WholeSalesCashVoucher(object sender, ref int i, vw_wcash_sales_tran_main sales, int first)
        {
            // This is a sign flip applied to the discount slot, the minus-charges slot and the
            // party amount, so a discount of 50 is written as -50.
            int multipyval = -1;
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            doc.Load("TallyTemplate\\wholesale_cash.xml");

            // REMOTEID and VCHKEY both get fresh GUIDs on every call, so exporting the same sale
            // twice yields different identifiers.
            System.Xml.XmlAttribute newAttribute = ((System.Xml.XmlAttribute)doc.SelectSingleNode("//VOUCHER/@REMOTEID"));
            newAttribute.Value = Guid.NewGuid().ToString();
            System.Xml.XmlAttribute newAttributeE = ((System.Xml.XmlAttribute)doc.SelectSingleNode("//VOUCHER/@VCHKEY"));
            newAttributeE.Value = Guid.NewGuid().ToString() + ":10";
            // The counter is incremented before reporting, so a caller starting at 0 reports 1 for
            // its first voucher.
            i = i + 1;
            (sender as System.ComponentModel.BackgroundWorker).ReportProgress(i);
            // TrDate.Value throws if the sale has no date; the format gives year, month and day
            // digits with no separators.
            doc.SelectSingleNode("//VOUCHER/DATE").InnerText = sales.TrDate.Value.ToString("yyyyMMdd");
            GalnoTix.model.vw_Tally_Account account = vm.vw_Tally_Account.FirstOrDefault(r => r.id == sales.Account_Id);
            doc.SelectSingleNode("//VOUCHER/STATENAME").InnerText = account.states;
            doc.SelectSingleNode("//VOUCHER/PARTYNAME").InnerText = account.Name;
            // The registration type is overwritten only when the account has one; otherwise the
            // template's value stays.
            if (account.type != null)
            {
                doc.SelectSingleNode("//VOUCHER/GSTREGISTRATIONTYPE").InnerText = account.type;
            }
            // Configuration is matched on the sale type and the transaction year. Its abbreviation
            // prefixes the reference, so "WC" with RefNo 15 gives "WC15", and no match gives just
            // "15".
            GalnoTix.model.cs_billing_configration_tbl cs_billing_configration_tbl = vm.cs_billing_configration_tbl.FirstOrDefault(r =>r.name== sales.Type && r.year== sales.TrDate.Value.Year);
            string abr = "";
            if (cs_billing_configration_tbl!=null)
            {
                abr = cs_billing_configration_tbl.abbr;
            }
            doc.SelectSingleNode("//VOUCHER/REFERENCE").InnerText = abr+sales.RefNo;
            doc.SelectSingleNode("//VOUCHER/VOUCHERNUMBER").InnerText = abr+sales.RefNo;
            doc.SelectSingleNode("//VOUCHER/PARTYLEDGERNAME").InnerText = account.Name;
            doc.SelectSingleNode("//VOUCHER/BASICBASEPARTYNAME").InnerText = account.Name;
            doc.SelectSingleNode("//VOUCHER/PLACEOFSUPPLY").InnerText = account.states;
            doc.SelectSingleNode("//VOUCHER/BASICBUYERNAME").InnerText = account.Name;
            doc.SelectSingleNode("//VOUCHER/BASICDATETIMEOFINVOICE").InnerText = sales.TrDate.Value.ToString("d-MMM-yyyy")+" at 19:49";
            doc.SelectSingleNode("//VOUCHER/BASICDATETIMEOFREMOVAL").InnerText = sales.TrDate.Value.ToString("d-MMM-yyyy") + " at 19:49";
            doc.SelectSingleNode("//VOUCHER/EFFECTIVEDATE").InnerText = sales.TrDate.Value.ToString("yyyyMMdd");
            // The first ledger entry belongs to the party; its amount is filled in at the end,
            // once all totals are known.
            doc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[1]/LEDGERNAME").InnerText = account.Name;
            IQueryable<vw_wcash_sales_tran> rows = vm.vw_wcash_sales_tran.Where(r => r.wcash_sales_master_id == sales.Id);
            // These are nullable decimals, so any null operand added to them makes the running
            // total null; the tax sums below therefore turn null into zero first.
            decimal? totalQty = 0, totalamount = 0, totalamount1 = 0, CGST_in_Amt = 0, SGST_in_Amt = 0, IGST_in_Amt = 0, Cess_in_Amt = 0, DisAmt = 0, ExpAmt = 0, VATAmt = 0;
            foreach (vw_wcash_sales_tran row in rows)
            {
                // Each row loads a fresh copy of the inventory template, so one line's edits never
                // carry into the next.
                System.Xml.XmlDocument node = new System.Xml.XmlDocument();
                node.Load("TallyTemplate\\salesinventory.xml");
                // base_rate is set from the wholesale cash rate before any amount is computed from
                // it.
                row.base_rate = row.Wolesale_Cash_Sale_Rate;
                node.SelectSingleNode("//STOCKITEMNAME").InnerText = row.Name.ToUpper();
                // The rate is written as rate slash unit and the amount as rate times quantity,
                // e.g. 12.5 and "KG" with quantity 4 give "12.5/KG" and 50.0.
                node.SelectSingleNode("//RATE").InnerText = Convert.ToString(row.base_rate) + "/" + row.Unit;
                node.SelectSingleNode("//AMOUNT").InnerText = Convert.ToString(row.base_rate * row.Qty);
                System.Xml.XmlNode ACTUALQTY = node.SelectSingleNode("//ACTUALQTY");
                ACTUALQTY.InnerText = Convert.ToString(row.Qty) + " " + row.Unit;
                System.Xml.XmlNode BILLEDQTY = node.SelectSingleNode("//BILLEDQTY");
                BILLEDQTY.InnerText = Convert.ToString(row.Qty) + " " + row.Unit;

                node.SelectSingleNode("//BATCHALLOCATIONS.LIST/GODOWNNAME").InnerText = row.godown;
                node.SelectSingleNode("//BATCHALLOCATIONS.LIST/DESTINATIONGODOWNNAME").InnerText = row.godown;
                node.SelectSingleNode("//BATCHALLOCATIONS.LIST/AMOUNT").InnerText = Convert.ToString(row.base_rate * row.Qty);
                ACTUALQTY.InnerText = Convert.ToString(row.Qty) + " " + row.Unit;
                BILLEDQTY.InnerText = Convert.ToString(row.Qty) + " " + row.Unit;
                // With an expiry date, both the element text and its P attribute get the formatted
                // date; without one, the element is removed from the block altogether.
                if (row.ExpDate != null)
                {
                    System.Xml.XmlNode node3 = node.SelectSingleNode("//BATCHALLOCATIONS.LIST/EXPIRYPERIOD");

                    node3.InnerText = row.ExpDate.Value.ToString("d-MMM-yyyy");
                    ((System.Xml.XmlAttribute)node.SelectSingleNode("//BATCHALLOCATIONS.LIST/EXPIRYPERIOD/@P")).Value = node3.InnerText;
                }
                else
                {
                    System.Xml.XmlNode node4 = node.SelectSingleNode("//BATCHALLOCATIONS.LIST/EXPIRYPERIOD");
                    node4.ParentNode.RemoveChild(node4);
                }
                node.SelectSingleNode("//ACCOUNTINGALLOCATIONS.LIST/AMOUNT").InnerText = Convert.ToString(row.base_rate *  row.Qty);
                // Mapping the UDF prefix is required, since an XPath query using an undeclared
                // prefix throws an XPathException.
                System.Xml.XmlNamespaceManager nsmgr = new System.Xml.XmlNamespaceManager(new System.Xml.NameTable());
                nsmgr.AddNamespace("UDF", "TallyUDF");
                System.Xml.XmlNode node5 = node.SelectSingleNode("//UDF:EIDISCOUNTAMT", nsmgr);
                // The item discount is the line discount plus the scheme amount, with nulls
                // counted as zero, e.g. 5 and null give 5.
                node5.InnerText = Convert.ToString((row.DisAmt == null ? new decimal(0) : row.DisAmt) + (row.SchemeAmt == null ? new decimal(0) : row.SchemeAmt));


                totalQty = totalQty + row.Qty;
                totalamount = totalamount + row.base_rate;
                // This quantity times rate total is the item value that feeds the party amount.
                totalamount1 = totalamount1 + (row.Qty * row.base_rate);
                
                CGST_in_Amt = CGST_in_Amt + (row.CGST_in_Amt==null?new decimal(0):row.CGST_in_Amt);
                SGST_in_Amt = SGST_in_Amt + (row.SGST_in_Amt == null ? new decimal(0) : row.SGST_in_Amt);
                IGST_in_Amt = IGST_in_Amt + (row.IGST_in_Amt == null ? new decimal(0) : row.IGST_in_Amt);
                Cess_in_Amt = Cess_in_Amt + (row.Cess_in_Amt == null ? new decimal(0) : row.Cess_in_Amt);
                DisAmt = DisAmt + (row.DisAmt == null ? new decimal(0) : row.DisAmt);
                VATAmt = VATAmt + (row.ExpAmt == null ? new decimal(0) : row.ExpAmt);
                ExpAmt = ExpAmt + (row.VATAmt == null ? new decimal(0) : row.VATAmt);
                // Scheme amounts go into the same discount total, so slot 6 carries discounts and
                // schemes together.
                DisAmt = DisAmt + (row.SchemeAmt == null ? new decimal(0) : row.SchemeAmt);
                // Appending through InnerXml reparses the whole voucher body each time, so any
                // node taken from doc earlier is no longer part of it; later lines select afresh.
                doc.SelectSingleNode("//VOUCHER").InnerXml += node.InnerXml;
            }
            // Slots are positional in the template: 2 CGST, 3 SGST, 4 IGST, 5 cess, 6 the negated
            // discount. Reordering the template entries changes which amount lands where.
            doc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[2]/AMOUNT").InnerText = Convert.ToString(CGST_in_Amt);
            doc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[2]/VATEXPAMOUNT").InnerText = Convert.ToString(CGST_in_Amt);
            doc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[3]/AMOUNT").InnerText = Convert.ToString(SGST_in_Amt);
            doc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[3]/VATEXPAMOUNT").InnerText = Convert.ToString(SGST_in_Amt);
            doc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[4]/AMOUNT").InnerText = Convert.ToString(IGST_in_Amt);
            doc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[4]/VATEXPAMOUNT").InnerText = Convert.ToString(IGST_in_Amt);
            doc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[5]/AMOUNT").InnerText = Convert.ToString(Cess_in_Amt);
            doc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[5]/VATEXPAMOUNT").InnerText = Convert.ToString(Cess_in_Amt);
            doc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[6]/AMOUNT").InnerText = Convert.ToString(DisAmt * multipyval);
            doc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[6]/VATEXPAMOUNT").InnerText = Convert.ToString(DisAmt * multipyval);
            // The master row is read only for its incGST flag, which decides whether the charges
            // below are folded in.
            wcash_sales_tran_main_tbl master = vm.wcash_sales_tran_main_tbl.FirstOrDefault(r => r.id == sales.Id);
            IQueryable<wcash_sales_taxes_tran_tbl> taxes = vm.wcash_sales_taxes_tran_tbl.Where(r =>r.wcash_sales_master_id== sales.Id);
            
            // Status 2 charge rows whose particular contains "Fright" or "Hamali" are added only
            // when incGST is not 1. A "+" row adds and any other sign subtracts, so +100 and -30
            // net to +70.
            if (master.incGST != 1)
            {
                if (taxes.Where(r=>r.status== 2&& r.perticular.Contains("Fright")).Count()>0)
                {
                    foreach (var tax in taxes.Where(r => r.status == 2 && r.perticular.Contains("Fright")))
                    {
                        if (tax.plusminus== "+")
                        {
                            VATAmt= VATAmt + tax.amount;
                        }
                        else
                        {
                            VATAmt = VATAmt - tax.amount;
                        }
                    }
                }
                if (taxes.Where(r => r.status == 2 && r.perticular.Contains("Hamali")).Count() > 0)
                {
                    foreach (var tax in taxes.Where(r => r.status == 2 && r.perticular.Contains("Hamali")))
                    {
                        if (tax.plusminus == "+")
                        {
                            ExpAmt = ExpAmt + tax.amount;
                        }
                        else
                        {
                            ExpAmt = ExpAmt - tax.amount;
                        }
                    }
                }
            }
            // Slots 7 and 8 take the two totals after the status 2 charges have been applied.
            doc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[7]/AMOUNT").InnerText = Convert.ToString(VATAmt);
            doc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[7]/VATEXPAMOUNT").InnerText = Convert.ToString(VATAmt);

            doc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[8]/AMOUNT").InnerText = Convert.ToString(ExpAmt);
            doc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[8]/VATEXPAMOUNT").InnerText = Convert.ToString(ExpAmt);

            // Status 1 rows are summed by sign. The sum comes back null when no row matches and is
            // then replaced by zero, keeping the party total from becoming null.
            var tot_plus = taxes.Where(r => r.status == 1 && r.plusminus.Contains("+")).Sum(r => r.amount);
            if (tot_plus == null) { tot_plus = new decimal(0); }
            doc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[9]/AMOUNT").InnerText = Convert.ToString(tot_plus);
            doc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[9]/VATEXPAMOUNT").InnerText = Convert.ToString(tot_plus);

            var tot_minus = taxes.Where(r => r.status == 1 && r.plusminus.Contains("-")).Sum(r => r.amount);
            if (tot_minus == null) { tot_minus = new decimal(0); }
            // Minus charges go into slot 10 with the sign flipped, so 40 is written as -40.
            System.Xml.XmlNode node10 = doc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[10]/AMOUNT");
            node10.InnerText = Convert.ToString(tot_minus * multipyval);
            System.Xml.XmlNode node11 = doc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[10]/VATEXPAMOUNT");
            node11.InnerText = Convert.ToString(tot_minus * multipyval);

            // The party slot is filled last because it needs every total computed above.
            System.Xml.XmlNode node6 = doc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[1]/AMOUNT");
            // Party amount balances all other entries, cess included. For example, items 1000 + CGST
            // 90 + SGST 90 - discount 50 gives (1000+90+90-50) * -1 = -1130.
            node6.InnerText = Convert.ToString((totalamount1 + IGST_in_Amt + CGST_in_Amt + SGST_in_Amt + Cess_in_Amt - DisAmt + VATAmt + ExpAmt + tot_plus - tot_minus) * multipyval);
            return doc;
        }
    }
}
