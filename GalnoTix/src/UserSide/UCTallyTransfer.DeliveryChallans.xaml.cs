/*
 * Builds Tally import XML vouchers for delivery challans, one method for a purchase challan header
 * and one for a sales challan header. Each loads a voucher template from the TallyTemplate folder
 * and stamps fresh GUID keys. It fills header fields from the transaction and from its account
 * row, which it looks up through vm. It then appends one inventory fragment per detail row inside
 * VOUCHER. Both bump the caller's counter by ref and report it through the BackgroundWorker passed
 * as sender, so they must run on a worker with progress reporting enabled.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using GalnoTix.model;
using Syncfusion.UI.Xaml.Grid;
using Syncfusion.UI.Xaml.Grid.Helpers;
using System.Xml;
using System.ComponentModel;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCTallyTransfer.xaml
    /// </summary>
    public partial class UCTallyTransfer : UserControl
    {

        #region Purchase
        /// <summary>
        /// Returns a new document for each call; the caller owns it. The sender must be a
        /// BackgroundWorker: any other object makes the cast null, and the progress call throws.
        /// </summary>
        private XmlDocument purchaseDC(object sender, ref int i, vw_DC_tran_main purchase, int first)
        {
            XmlDocument xd1 = new XmlDocument();
            // The path is relative, so it resolves against the process working directory, not the
            // executable folder.
            xd1.Load("TallyTemplate\\purchaseDC.xml");

            ((XmlAttribute)xd1.SelectSingleNode("//VOUCHER/@REMOTEID")).Value = Guid.NewGuid().ToString();
            ((XmlAttribute)xd1.SelectSingleNode("//VOUCHER/@VCHKEY")).Value = Guid.NewGuid().ToString() + ":10";

            // When first is zero the template's VOUCHERTYPE element is kept; any other value
            // removes the first one found, if the template has it.
            if (first != 0)
            {
                XmlNode xn = xd1.SelectSingleNode("//VOUCHERTYPE");

                if (xn != null)
                {
                    xn.ParentNode.RemoveChild(xn);
                }
            }
            // The counter rises before reporting, so the reported value already includes this
            // voucher; two calls starting at 0 report 1 and then 2.
            i = i + 1;

            (sender as BackgroundWorker).ReportProgress(i);

            // TrDate must have a value, or Value throws; yyyyMMdd gives eight digits with zero
            // padding.
            xd1.SelectSingleNode("//VOUCHER/DATE").InnerText = purchase.TrDate.Value.ToString("yyyyMMdd");
            xd1.SelectSingleNode("//VOUCHER/REFERENCEDATE").InnerText = purchase.TrDate.Value.ToString("yyyyMMdd");

            // The account must exist for this Account_Id; if none matches, acc is null and the
            // next line throws.
            vw_Tally_Account acc = vm.vw_Tally_Account.FirstOrDefault(r1 => r1.id == purchase.Account_Id);
            xd1.SelectSingleNode("//VOUCHER/STATENAME").InnerText = acc.states;
            xd1.SelectSingleNode("//VOUCHER/PARTYNAME").InnerText = acc.Email;

            xd1.SelectSingleNode("//VOUCHER/REFERENCE").InnerText = purchase.RefNo;
            xd1.SelectSingleNode("//VOUCHER/VOUCHERNUMBER").InnerText = purchase.TrNo;
            xd1.SelectSingleNode("//VOUCHER/PARTYLEDGERNAME").InnerText = acc.Name;
            xd1.SelectSingleNode("//VOUCHER/BASICBASEPARTYNAME").InnerText = acc.Name;
            xd1.SelectSingleNode("//VOUCHER/BASICBUYERNAME").InnerText = PropGetSet.CompanyName;
            // d-MMM-yyyy prints the day without a leading zero and a month abbreviation from the
            // current culture, and the time part is always the fixed text " at 19:49".
            xd1.SelectSingleNode("//VOUCHER/BASICDATETIMEOFREMOVAL").InnerText = purchase.TrDate.Value.ToString("d-MMM-yyyy") + " at 19:49";

            xd1.SelectSingleNode("//VOUCHER/EFFECTIVEDATE").InnerText = purchase.TrDate.Value.ToString("yyyyMMdd");
            // Only the first LEDGERENTRIES.LIST gets the party ledger; later ledger entries keep
            // their template values.
            xd1.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[1]/LEDGERNAME").InnerText = acc.Name;

            // The query is lazy and runs against the data source when the foreach starts; a
            // challan with no details yields a voucher with no inventory entries.
            IQueryable<vw_DC_tran> details = vm.vw_DC_tran.Where(r1 => r1.DC_master_id == purchase.Id);

            decimal? tqty = 0;
            decimal? tamt = 0;
            decimal? tcgstp = 0;
            decimal? cgsti = 0;
            decimal? sgsti = 0;
            decimal? igsti = 0;
            decimal? tcDis = 0;
            decimal? tcExp = 0;
            decimal? tcVAT = 0;
            decimal? cessi = 0;
            foreach (vw_DC_tran dr in details)
            {
                // A fresh template per row keeps one row's removals and values from leaking into
                // the next.
                XmlDocument xd = new XmlDocument();
                xd.Load("TallyTemplate\\inventory.xml");

                // Purchase rows take their base rate from Pur_Rate, so the rate totals below use
                // the purchase price.
                dr.base_rate = dr.Pur_Rate;

                xd.SelectSingleNode("//STOCKITEMNAME").InnerText = dr.Name.ToUpper();

                XmlNode xnRate = xd.SelectSingleNode("//RATE");
                // Rate and amount nodes are stripped so each entry carries quantities only. Every
                // node removed here must exist in the template, since a missing one makes
                // ParentNode throw.
                xnRate.ParentNode.RemoveChild(xnRate);
                // //AMOUNT matches the first AMOUNT in document order; the batch and accounting
                // amounts are removed separately below.
                XmlNode xnAmount = xd.SelectSingleNode("//AMOUNT");
                xnAmount.ParentNode.RemoveChild(xnAmount);

                XmlNode xnActQty = xd.SelectSingleNode("//ACTUALQTY");
                // Quantity text is the remaining quantity, a space and the unit, so 12.5 and Nos
                // give "12.5 Nos"; a null quantity leaves just " Nos".
                xnActQty.InnerText = Convert.ToString(dr.remaining_qty) + " " + dr.Unit;
                XmlNode xnBilledQty = xd.SelectSingleNode("//BILLEDQTY");
                xnBilledQty.InnerText = Convert.ToString(dr.remaining_qty) + " " + dr.Unit;

                // Source and destination godown are both set to the row's godown.
                xd.SelectSingleNode("//BATCHALLOCATIONS.LIST/GODOWNNAME").InnerText = dr.godown;
                xd.SelectSingleNode("//BATCHALLOCATIONS.LIST/DESTINATIONGODOWNNAME").InnerText = dr.godown;
                XmlNode xnBatchAmt = xd.SelectSingleNode("//BATCHALLOCATIONS.LIST/AMOUNT");
                xnBatchAmt.ParentNode.RemoveChild(xnBatchAmt);
                xnActQty = xd.SelectSingleNode("//BATCHALLOCATIONS.LIST/ACTUALQTY");
                xnActQty.InnerText = Convert.ToString(dr.remaining_qty) + " " + dr.Unit;
                xnBilledQty = xd.SelectSingleNode("//BATCHALLOCATIONS.LIST/BILLEDQTY");
                xnBilledQty.InnerText = Convert.ToString(dr.remaining_qty) + " " + dr.Unit;


                XmlNode xnAccAmt = xd.SelectSingleNode("//ACCOUNTINGALLOCATIONS.LIST/AMOUNT");
                xnAccAmt.ParentNode.RemoveChild(xnAccAmt);
                // The UDF prefix must be mapped to the TallyUDF URI, or the XPath query fails.
                XmlNamespaceManager xm = new XmlNamespaceManager(new NameTable());
                xm.AddNamespace("UDF", "TallyUDF");
                XmlNode xnEIDisAmt = xd.SelectSingleNode("//UDF:EIDISCOUNTAMT", xm);
                xnEIDisAmt.ParentNode.RemoveChild(xnEIDisAmt);

                tqty = tqty + dr.Qty;
                tamt = tamt + dr.base_rate;
                // Adds each row's value as Qty times base_rate, so rows of 2 at 50 and 3 at 10
                // total 130. A null on either side makes the whole running total null.
                tcgstp = tcgstp + (dr.Qty * dr.base_rate);
                cgsti = cgsti + (dr.CGST_in_Amt ?? 0);
                sgsti = sgsti + (dr.SGST_in_Amt ?? 0);
                igsti = igsti + (dr.IGST_in_Amt ?? 0);
                cessi = cessi + (dr.Cess_in_Amt ?? 0);
                tcDis = tcDis + (dr.DisAmt ?? 0);
                tcExp = tcExp + (dr.ExpAmt ?? 0);
                tcVAT = tcVAT + (dr.VATAmt ?? 0);
                // Scheme amounts go into the same total as discounts, so a DisAmt of 5 and a
                // SchemeAmt of 3 add 8.
                tcDis = tcDis + (dr.SchemeAmt ?? 0);

                // Rewriting InnerXml re-parses the whole voucher on every row and places the
                // fragment after all existing children, so entries keep detail-row order.
                xd1.SelectSingleNode("//VOUCHER").InnerXml = xd1.SelectSingleNode("//VOUCHER").InnerXml + xd.InnerXml;
            }

            return xd1;
        }
        #endregion




        #region Sales
        /// <summary>
        /// Mirrors purchaseDC for sales challans, with the same sender, counter and first rules.
        /// </summary>
        private XmlDocument salesDC(object sender, ref int i, vw_SDC_tran_main sale, int first)
        {
            XmlDocument xd1 = new XmlDocument();
            // Uses the sales voucher template, which must have the same header nodes this method
            // fills.
            xd1.Load("TallyTemplate\\salesDC.xml");

            ((XmlAttribute)xd1.SelectSingleNode("//VOUCHER/@REMOTEID")).Value = Guid.NewGuid().ToString();
            ((XmlAttribute)xd1.SelectSingleNode("//VOUCHER/@VCHKEY")).Value = Guid.NewGuid().ToString() + ":10";

            if (first != 0)
            {
                XmlNode xn = xd1.SelectSingleNode("//VOUCHERTYPE");

                if (xn != null)
                {
                    xn.ParentNode.RemoveChild(xn);
                }
            }
            i = i + 1;

            (sender as BackgroundWorker).ReportProgress(i);

            // Unlike the purchase path, no REFERENCEDATE is written, so that node keeps its
            // template value.
            xd1.SelectSingleNode("//VOUCHER/DATE").InnerText = sale.TrDate.Value.ToString("yyyyMMdd");


            vw_Tally_Account acc = vm.vw_Tally_Account.FirstOrDefault(r1 => r1.id == sale.Account_Id);
            xd1.SelectSingleNode("//VOUCHER/STATENAME").InnerText = acc.states;
            xd1.SelectSingleNode("//VOUCHER/PARTYNAME").InnerText = acc.Email;

            xd1.SelectSingleNode("//VOUCHER/REFERENCE").InnerText = sale.RefNo;
            xd1.SelectSingleNode("//VOUCHER/VOUCHERNUMBER").InnerText = sale.TrNo;
            xd1.SelectSingleNode("//VOUCHER/PARTYLEDGERNAME").InnerText = acc.Name;
            xd1.SelectSingleNode("//VOUCHER/BASICBASEPARTYNAME").InnerText = acc.Name;
            xd1.SelectSingleNode("//VOUCHER/BASICBUYERNAME").InnerText = PropGetSet.CompanyName;
            xd1.SelectSingleNode("//VOUCHER/BASICDATETIMEOFREMOVAL").InnerText = sale.TrDate.Value.ToString("d-MMM-yyyy") + " at 19:49";

            xd1.SelectSingleNode("//VOUCHER/EFFECTIVEDATE").InnerText = sale.TrDate.Value.ToString("yyyyMMdd");
            xd1.SelectSingleNode("//VOUCHER/LEDGERENTRIES.LIST[1]/LEDGERNAME").InnerText = acc.Name;

            IQueryable<vw_SDC_tran> details = vm.vw_SDC_tran.Where(r1 => r1.SDC_master_id == sale.Id);

            decimal? tqty = 0;
            decimal? tamt = 0;
            decimal? tcgstp = 0;
            decimal? cgsti = 0;
            decimal? sgsti = 0;
            decimal? igsti = 0;
            decimal? tcDis = 0;
            decimal? tcExp = 0;
            decimal? tcVAT = 0;
            decimal? cessi = 0;
            foreach (vw_SDC_tran dr in details)
            {
                XmlDocument xd = new XmlDocument();
                // Rows load the sales inventory template, which must hold every node removed or
                // filled below.
                xd.Load("TallyTemplate\\salesinventory.xml");

                // base_rate is not reassigned here, so the totals use whatever value the view row
                // already holds.
                xd.SelectSingleNode("//STOCKITEMNAME").InnerText = dr.Name.ToUpper();

                XmlNode xnRate = xd.SelectSingleNode("//RATE");
                xnRate.ParentNode.RemoveChild(xnRate);
                XmlNode xnAmount = xd.SelectSingleNode("//AMOUNT");
                xnAmount.ParentNode.RemoveChild(xnAmount);

                XmlNode xnActQty = xd.SelectSingleNode("//ACTUALQTY");
                xnActQty.InnerText = Convert.ToString(dr.remaining_qty) + " " + dr.Unit;
                XmlNode xnBilledQty = xd.SelectSingleNode("//BILLEDQTY");
                xnBilledQty.InnerText = Convert.ToString(dr.remaining_qty) + " " + dr.Unit;

                xd.SelectSingleNode("//BATCHALLOCATIONS.LIST/GODOWNNAME").InnerText = dr.godown;
                xd.SelectSingleNode("//BATCHALLOCATIONS.LIST/DESTINATIONGODOWNNAME").InnerText = dr.godown;
                XmlNode xnBatchAmt = xd.SelectSingleNode("//BATCHALLOCATIONS.LIST/AMOUNT");
                xnBatchAmt.ParentNode.RemoveChild(xnBatchAmt);
                xnActQty = xd.SelectSingleNode("//BATCHALLOCATIONS.LIST/ACTUALQTY");
                xnActQty.InnerText = Convert.ToString(dr.remaining_qty) + " " + dr.Unit;
                xnBilledQty = xd.SelectSingleNode("//BATCHALLOCATIONS.LIST/BILLEDQTY");
                xnBilledQty.InnerText = Convert.ToString(dr.remaining_qty) + " " + dr.Unit;


                XmlNode xnAccAmt = xd.SelectSingleNode("//ACCOUNTINGALLOCATIONS.LIST/AMOUNT");
                xnAccAmt.ParentNode.RemoveChild(xnAccAmt);
                XmlNamespaceManager xm = new XmlNamespaceManager(new NameTable());
                xm.AddNamespace("UDF", "TallyUDF");
                XmlNode xnEIDisAmt = xd.SelectSingleNode("//UDF:EIDISCOUNTAMT", xm);
                xnEIDisAmt.ParentNode.RemoveChild(xnEIDisAmt);

                tqty = tqty + dr.Qty;
                // Adds base_rate per row; a null base_rate turns this total and tcgstp into null.
                tamt = tamt + dr.base_rate;
                tcgstp = tcgstp + (dr.Qty * dr.base_rate);
                cgsti = cgsti + (dr.CGST_in_Amt ?? 0);
                sgsti = sgsti + (dr.SGST_in_Amt ?? 0);
                igsti = igsti + (dr.IGST_in_Amt ?? 0);
                cessi = cessi + (dr.Cess_in_Amt ?? 0);
                tcDis = tcDis + (dr.DisAmt ?? 0);
                tcExp = tcExp + (dr.ExpAmt ?? 0);
                tcVAT = tcVAT + (dr.VATAmt ?? 0);
                tcDis = tcDis + (dr.SchemeAmt ?? 0);

                // Fragments are appended in row order, the same as in the purchase path.
                xd1.SelectSingleNode("//VOUCHER").InnerXml = xd1.SelectSingleNode("//VOUCHER").InnerXml + xd.InnerXml;
            }

            // The caller receives the finished voucher with one inventory entry per detail row.
            return xd1;
        }
        #endregion
    }
}
