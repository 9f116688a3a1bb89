/*
 * Builds one wholesale sales voucher as an XML document for Tally import. It loads a template,
 * fills the header from the sale, its account and the billing configuration, then appends a filled
 * inventory fragment for each sale line. Running totals gathered in that loop fill ledger entries
 * 2 to 10, with freight and hamali adjustments taken from the sale's tax rows when GST is not
 * included. Ledger entry 1 gets their negated sum. The caller's counter is passed by ref,
 * incremented and reported through the BackgroundWorker in sender, so sender must be a
 * BackgroundWorker that reports progress.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using GalnoTix.model;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCTallyTransfer.xaml
    /// </summary>
    public partial class UCTallyTransfer : UserControl
    {
        private System.Xml.XmlDocument WholeSalesVoucher(object sender, ref int i, vw_wholesales_tran_main sales, int first)
        {
            // Multiplier that flips the sign of the amounts written to ledger entries 6, 10 and 1.
            int plusMinus = -1;

            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            // The relative template path resolves against the process's current directory; the
            // template must hold a VOUCHER element with REMOTEID and VCHKEY attributes, or the
            // casts and assignments below fail.
            doc.Load(@"TallyTemplate\wholesale.xml");
            //Fill Master Data
            System.Xml.XmlAttribute remID = (System.Xml.XmlAttribute)doc.SelectSingleNode("//VOUCHER/@REMOTEID");
            // A new GUID on every call, so exporting the same sale twice yields two different
            // remote ids.
            remID.Value = Guid.NewGuid().ToString();
            System.Xml.XmlAttribute VchKey = (System.Xml.XmlAttribute)doc.SelectSingleNode("//VOUCHER/@VCHKEY");
            // The key is a fresh GUID with the fixed suffix ":10" appended.
            VchKey.Value = Guid.NewGuid().ToString() + ":10";

            // The counter is incremented before reporting, so a caller starting at 0 reports 1 for
            // its first voucher.
            i = i + 1;
            (sender as System.ComponentModel.BackgroundWorker).ReportProgress(i);

            // TrDate must have a value; a null date throws here. The format gives an eight-digit
            // year, month, day string.
            doc.SelectSingleNode("//VOUCHER/DATE").InnerText = sales.TrDate.Value.ToString("yyyyMMdd");

            // If no account matches the sale's Account_Id, acc is null and the next line throws.
            vw_Tally_Account acc = vm.vw_Tally_Account.FirstOrDefault(r => r.id == sales.Account_Id);
            doc.SelectSingleNode("//VOUCHER/STATENAME").InnerText = acc.states;
            doc.SelectSingleNode("//VOUCHER/PARTYNAME").InnerText = acc.Email;
            doc.SelectSingleNode("//VOUCHER/PARTYGSTIN").InnerText = acc.Tax_Reg_No;

            // The billing configuration is matched on the sale type and the transaction year; when
            // none matches, the prefix stays empty.
            cs_billing_configration_tbl tblBilling = vm.cs_billing_configration_tbl.FirstOrDefault(r => r.name == sales.Type && r.year == sales.TrDate.Value.Year);
            string pre = "";
            if (tblBilling != null)
            {
                pre = tblBilling.abbr;

            }
            // Reference and voucher number are the same text, for example prefix "WS" and RefNo 12
            // give "WS12".
            doc.SelectSingleNode("//VOUCHER/REFERENCE").InnerText = pre + sales.RefNo;
            doc.SelectSingleNode("//VOUCHER/VOUCHERNUMBER").InnerText = pre + sales.RefNo;
            doc.SelectSingleNode("//VOUCHER/PARTYLEDGERNAME").InnerText = acc.Name;
            doc.SelectSingleNode("//VOUCHER/BASICBASEPARTYNAME").InnerText = acc.Name;

            doc.SelectSingleNode("//VOUCHER/BASICBUYERNAME").InnerText = PropGetSet.CompanyName;

            // Invoice and removal date-times share the transaction date with a fixed time text
            // appended.
            doc.SelectSingleNode("//VOUCHER/BASICDATETIMEOFINVOICE").InnerText = sales.TrDate.Value.ToString("d-MMM-yyyy") + " at 19:49";
            doc.SelectSingleNode("//VOUCHER/BASICDATETIMEOFREMOVAL").InnerText = sales.TrDate.Value.ToString("d-MMM-yyyy") + " at 19:49";

            doc.SelectSingleNode("//VOUCHER/EFFECTIVEDATE").InnerText = sales.TrDate.Value.ToString("yyyyMMdd");
            // The first ledger entry is the party; its amount is filled in only after all totals
            // are known.
            doc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[1]/LEDGERNAME").InnerText = acc.Name;

            // The query is only run when the foreach below enumerates it.
            var tms2 = vm.vw_wholesales_tran.Where(r => r.wholesales_master_id == sales.Id);

            // These are nullable, so a null Qty or rate in any line makes the affected total null
            // for the rest of the loop, and Convert.ToString then writes an empty string.
            decimal? total_qty = 0;
            decimal? total_amt = 0;
            decimal? total_sale = 0;
            decimal? total_taxable_amt = 0;
            decimal? total_gst_amt = 0;
            decimal? total_igst_amt = 0;
            decimal? total_cgst_amt = 0;
            decimal? total_cess_amt = 0;
            decimal? total_dis_amt = 0;
            decimal? total_exp_amt = 0;
            foreach (var r in tms2)
            {
                System.Xml.XmlDocument doc1 = new System.Xml.XmlDocument();
                // A fresh template per line keeps values from one line out of the next.
                doc1.Load(@"TallyTemplate\salesinventory.xml");

                // The credit sale rate is copied onto the line's base_rate, and every amount below
                // uses it.
                r.base_rate = r.Wolesale_Credit_Sale_Rate;
                doc1.SelectSingleNode("//STOCKITEMNAME").InnerText = r.Name.ToUpper();
                // Rate text is the rate, a slash and the unit, for example 25 and "Nos" give
                // "25/Nos".
                doc1.SelectSingleNode("//RATE").InnerText = Convert.ToString(r.base_rate) + "/" + r.Unit;
                System.Xml.XmlNode node = doc1.SelectSingleNode("//AMOUNT");
                // Amount is rate times quantity, for example 25 × 4 gives 100; the batch and
                // accounting allocations repeat the same value.
                node.InnerText = Convert.ToString((r.base_rate) * (r.Qty));
                System.Xml.XmlNode node2 = doc1.SelectSingleNode("//ACTUALQTY");
                node2.InnerText = Convert.ToString(r.Qty) + " " + r.Unit;
                System.Xml.XmlNode node3 = doc1.SelectSingleNode("//BILLEDQTY");
                node3.InnerText = Convert.ToString(r.Qty) + " " + r.Unit;
                doc1.SelectSingleNode("//BATCHALLOCATIONS.LIST/GODOWNNAME").InnerText = r.godown;
                doc1.SelectSingleNode("//BATCHALLOCATIONS.LIST/DESTINATIONGODOWNNAME").InnerText = r.godown;
                System.Xml.XmlNode node4 = doc1.SelectSingleNode("//BATCHALLOCATIONS.LIST/AMOUNT");
                node4.InnerText = Convert.ToString((r.base_rate) * (r.Qty));
                node2 = doc1.SelectSingleNode("//BATCHALLOCATIONS.LIST/ACTUALQTY");
                node2.InnerText = Convert.ToString(r.Qty) + " " + r.Unit;
                node3 = doc1.SelectSingleNode("//BATCHALLOCATIONS.LIST/BILLEDQTY");
                node3.InnerText = Convert.ToString(r.Qty) + " " + r.Unit;

                // With an expiry date, both the element text and its P attribute get the date;
                // without one, the EXPIRYPERIOD element is removed from the fragment.
                if (r.ExpDate != null)
                {
                    System.Xml.XmlNode expNode = doc1.SelectSingleNode("//BATCHALLOCATIONS.LIST/EXPIRYPERIOD");
                    expNode.InnerText = r.ExpDate.Value.ToString("d-MMM-yyyy");
                    ((System.Xml.XmlAttribute)doc1.SelectSingleNode("//BATCHALLOCATIONS.LIST/EXPIRYPERIOD/@P")).Value =
                        expNode.InnerText;
                }
                else
                {
                    System.Xml.XmlNode node3_1 = doc1.SelectSingleNode("//BATCHALLOCATIONS.LIST/EXPIRYPERIOD");
                    node3_1.ParentNode.RemoveChild(node3_1);
                }

                System.Xml.XmlNode node7 = doc1.SelectSingleNode("//ACCOUNTINGALLOCATIONS.LIST/AMOUNT");
                node7.InnerText = Convert.ToString((r.base_rate) * (r.Qty));

                // The UDF prefix must map to "TallyUDF" for the XPath below to find the element in
                // that namespace.
                System.Xml.XmlNamespaceManager nsmgr = new System.Xml.XmlNamespaceManager(new System.Xml.NameTable());
                nsmgr.AddNamespace("UDF", "TallyUDF");

                System.Xml.XmlNode node8 = doc1.SelectSingleNode("//UDF:EIDISCOUNTAMT", nsmgr);
                // The discount is DisAmt plus SchemeAmt with nulls as 0, for example 5 and 2 give
                // 7.
                node8.InnerText = Convert.ToString((r.DisAmt ?? 0) + (r.SchemeAmt ?? 0));

                #region "Add into tally"
                // Going by the sources, total_taxable_amt collects CGST, total_gst_amt SGST,
                // total_cgst_amt cess, total_cess_amt DisAmt plus SchemeAmt, total_dis_amt ExpAmt
                // and total_exp_amt VATAmt.
                total_qty = total_qty + r.Qty;
                total_amt = total_amt + r.base_rate;
                total_sale = total_sale + (r.base_rate * r.Qty);
                total_taxable_amt = total_taxable_amt + (r.CGST_in_Amt ?? 0);
                total_gst_amt = total_gst_amt + (r.SGST_in_Amt ?? 0);
                total_igst_amt = total_igst_amt + (r.IGST_in_Amt ?? 0);
                total_cgst_amt = total_cgst_amt + (r.Cess_in_Amt ?? 0);
                total_cess_amt = total_cess_amt + (r.DisAmt ?? 0);
                total_dis_amt = total_dis_amt + (r.ExpAmt ?? 0);
                total_exp_amt = total_exp_amt + (r.VATAmt ?? 0);
                total_cess_amt = total_cess_amt + (r.SchemeAmt ?? 0);
                // Each line's fragment is appended as text after the VOUCHER's existing children,
                // so inventory entries appear in line order.
                doc.SelectSingleNode("//VOUCHER").InnerXml += doc1.InnerXml;
                #endregion
            }

            // Ledger entries 2 to 5 get the CGST, SGST, IGST and cess totals, each written to both
            // AMOUNT and VATEXPAMOUNT.
            doc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[2]/AMOUNT").InnerText = Convert.ToString(total_taxable_amt);
            doc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[2]/VATEXPAMOUNT").InnerText = Convert.ToString(total_taxable_amt);
            doc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[3]/AMOUNT").InnerText = Convert.ToString(total_gst_amt);
            doc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[3]/VATEXPAMOUNT").InnerText = Convert.ToString(total_gst_amt);
            doc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[4]/AMOUNT").InnerText = Convert.ToString(total_igst_amt);
            doc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[4]/VATEXPAMOUNT").InnerText = Convert.ToString(total_igst_amt);
            doc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[5]/AMOUNT").InnerText = Convert.ToString(total_cgst_amt);
            doc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[5]/VATEXPAMOUNT").InnerText = Convert.ToString(total_cgst_amt);
            // Ledger entry 6 is the discount and scheme total negated, for example 7 becomes -7.
            doc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[6]/AMOUNT").InnerText = Convert.ToString(total_cess_amt * plusMinus);
            doc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[6]/VATEXPAMOUNT").InnerText = Convert.ToString(total_cess_amt * plusMinus);

            #region "Grand total"
            // If the main record is missing, tbl is null and the incGST check throws.
            var tbl = vm.wholesales_tran_main_tbl.FirstOrDefault(r => r.id == sales.Id);
            var tbl_tax = vm.wholesales_taxes_tran_tbl.Where(r => r.wholesales_master_id == sales.Id);

            // Only when GST is not included do status-2 tax rows adjust the totals: "Fright" rows
            // go into total_dis_amt and "Hamali" rows into total_exp_amt. A plusminus of "+" adds
            // and anything else subtracts, for example ExpAmt total 50 with freight rows +20 and
            // -5 gives 65.
            if (tbl.incGST != 1)
            {
                if (tbl_tax.Where(r => r.status == 2 && r.perticular.Contains("Fright")).Count() > 0)
                {
                    foreach (var r in tbl_tax.Where(r => r.status == 2 && r.perticular.Contains("Fright")))
                    {
                        if (r.plusminus == "+")
                        {
                            total_dis_amt = total_dis_amt + r.amount;
                        }
                        else
                        {
                            total_dis_amt = total_dis_amt - r.amount;
                        }
                    }
                }

                if (tbl_tax.Where(r => r.status == 2 && r.perticular.Contains("Hamali")).Count() > 0)
                {
                    foreach (var r in tbl_tax.Where(r => r.status == 2 && r.perticular.Contains("Hamali")))
                    {
                        if (r.plusminus == "+")
                        {
                            total_exp_amt = total_exp_amt + r.amount;
                        }
                        else
                        {
                            total_exp_amt = total_exp_amt - r.amount;
                        }
                    }
                }
            }
            doc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[7]/AMOUNT").InnerText = Convert.ToString(total_dis_amt);
            doc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[7]/VATEXPAMOUNT").InnerText = Convert.ToString(total_dis_amt);
            doc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[8]/AMOUNT").InnerText = Convert.ToString(total_exp_amt);
            doc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[8]/VATEXPAMOUNT").InnerText = Convert.ToString(total_exp_amt);

            // Status-1 rows whose plusminus contains "+" go to ledger 9; the ?? 0 turns a null sum
            // into 0.
            decimal? total_tax_amt = tbl_tax.Where(r => r.status == 1 && r.plusminus.Contains("+")).Sum(r => r.amount) ?? 0;
            doc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[9]/AMOUNT").InnerText = Convert.ToString(total_tax_amt);
            doc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[9]/VATEXPAMOUNT").InnerText = Convert.ToString(total_tax_amt);

            // Status-1 rows whose plusminus contains "-" go to ledger 10, negated.
            decimal? total_tax_amt1 = tbl_tax.Where(r => r.status == 1 && r.plusminus.Contains("-")).Sum(r => r.amount) ?? 0;
            doc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[10]/AMOUNT").InnerText = Convert.ToString(total_tax_amt1*plusMinus);
            doc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[10]/VATEXPAMOUNT").InnerText = Convert.ToString(total_tax_amt1*plusMinus);

            System.Xml.XmlNode node5 = doc.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[1]/AMOUNT");
            // The party ledger takes the signed sum of the sale value and the other ledger totals
            // (total_cgst_amt holds the cess), negated by plusMinus. For example, total_sale 1000,
            // total_taxable_amt 90, total_gst_amt 90 and everything else 0 gives -1180.
            node5.InnerText = Convert.ToString((total_sale + total_igst_amt + total_taxable_amt + total_gst_amt + total_cgst_amt - total_cess_amt + total_dis_amt + total_exp_amt + total_tax_amt - total_tax_amt1) * plusMinus);
            #endregion
            // Nothing is written to disk here; the filled document goes back to the caller.
            return doc;
        }
    }
}
