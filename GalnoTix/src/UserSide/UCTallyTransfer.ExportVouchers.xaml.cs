/*
 * Builds one XML import request that holds every voucher dated between the two date pickers, then
 * writes it to a file. The fixed envelope skeleton is built first, down to REQUESTDATA. Then each
 * voucher view or bill table is read in a fixed order. For each row, that kind's builder returns
 * an XmlDocument, and its markup is appended as text inside REQUESTDATA. The counter i and the
 * sender are threaded through every builder call. After the last loop, the document text is
 * patched by two string replacements and written raw to fileName.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Data;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Data.SqlClient;
using System.Xml;
using System.Runtime.ExceptionServices;
using GalnoTix;
using GalnoTix.model;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using log4net;
using log4net.Config;
using log4net.Repository;
using System.Data;
using System.Data.Entity.Core.Objects;
using System.Data.SqlClient;
using System.Linq;
using GalnoTix.model;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCTallyTransfer.xaml
    /// </summary>
    public partial class UCTallyTransfer : UserControl
    {
        /// <summary>
        /// The vouchers of Export Daybook as a "Vouchers" import request, written to fileName (picked in
        /// btn_exportDaybook_Click). sender is the Daybook worker the builders report progress to; this runs inside
        /// its Dispatcher.Invoke, since it reads the date pickers.
        /// </summary>
        private void ExportVouchers(object sender, string fileName)
        {
            // The whole request is built in memory before anything touches the disk. The writer is
            // only created after the last loop, so an exception in any builder or query leaves no
            // file behind.
            XmlDocument doc = new XmlDocument();
            // i is passed by ref to every builder in every loop. Its value therefore carries on
            // from one voucher kind to the next instead of restarting at zero per loop.
            int i = 0;
            //1 create the declaration
            XmlDeclaration xmldecl;
            // Version 1.0, a null encoding and standalone "yes" produce a declaration with no
            // encoding attribute.
            xmldecl = doc.CreateXmlDeclaration(
                @"1.0", null, "yes");
            //2 appent to the doc
            doc.AppendChild(xmldecl);

            // <ENVELOPE>
            XmlElement xmlelmRoot = doc.CreateElement("ENVELOPE");
            // append to the doc
            doc.AppendChild(xmlelmRoot);

            // <HEADER></HEADER
            XmlElement newXmlElemHeader = doc.CreateElement("HEADER");

            //  <TALLYREQUEST>import data</TALLYREQUEST>
            XmlElement newXmlElemTallyRequest = doc.CreateElement("TALLYREQUEST");
            // HEADER holds only this request element. It is appended to the root before BODY,
            // which puts HEADER ahead of BODY in the output.
            newXmlElemTallyRequest.InnerText = "import data";
            newXmlElemHeader.AppendChild(newXmlElemTallyRequest);
            // append to the root ENVELOPE
            xmlelmRoot.AppendChild(newXmlElemHeader);

            // <BODY></BODY>
            XmlElement newXmlElemBody = doc.CreateElement("BODY");
            //append to root ENVELOPE
            xmlelmRoot.AppendChild(newXmlElemBody);

            // <IMPORTDATA></IMPORTDATA>
            XmlElement xmlelmImportData = doc.CreateElement("IMPORTDATA");
            //append to BODY
            newXmlElemBody.AppendChild(xmlelmImportData);

            // <REQUESTDESC></REQUESTDESC>
            XmlElement xmlelmRequestDesc = doc.CreateElement("REQUESTDESC");
            //append to IMPORTDATA
            xmlelmImportData.AppendChild(xmlelmRequestDesc);

            //  <REPORTNAME>Vouchers</REPORTNAME>
            XmlElement xmlelmReportName = doc.CreateElement("REPORTNAME");
            // REQUESTDESC holds only REPORTNAME. REQUESTDATA is appended to IMPORTDATA after
            // REQUESTDESC, so the report name precedes all voucher data.
            xmlelmReportName.InnerText = "Vouchers";
            // append to  <REQUESTDESC>
            xmlelmRequestDesc.AppendChild(xmlelmReportName);

            //  <REQUESTDATA>
            XmlElement xmlelmRequestData = doc.CreateElement("REQUESTDATA");
            // append to  <IMPORTDATA>
            xmlelmImportData.AppendChild(xmlelmRequestData);


            // oldRequest is the REQUESTDATA node that is already attached under IMPORTDATA.
            // Rewriting its InnerXml therefore changes doc directly, and every loop below writes
            // into it.
            XmlNode oldRequest = xmlelmRequestData;

            // Called before any builder runs, so the progress range is in place before the first
            // voucher reports progress to sender.
            setMaxProgress();
            // first is a per-kind position handed to each builder. This loop alone starts it at 1,
            // and every later loop resets it to 0. So the first purchase voucher is passed 1,
            // while the first voucher of any other kind is passed 0.
            int first = 1;

            // The date range is inclusive at both ends. A row whose TrDate equals either picker's
            // SelectedDate is exported.
            foreach (vw_purchse_tran_main data in vm.vw_purchse_tran_main.Where(r => r.TrDate >= txt_from.SelectedDate && r.TrDate <= txt_to.SelectedDate))
            {


                // Only the returned document's InnerXml text is used below. The builder's
                // XmlDocument itself is dropped after each iteration.
                XmlDocument xdoc = Voucher(sender, ref i, data, first);
                // Setting InnerXml reparses the whole accumulated REQUESTDATA text together with
                // the new fragment. Each builder's output must therefore be well-formed in this
                // context, or the export throws before any file is written. The parse also grows
                // with the number of vouchers already added.
                oldRequest.InnerXml = oldRequest.InnerXml + xdoc.InnerXml;

                first++;
            }



            // Reset so that the first salary slip is passed 0.
            first = 0;
            // Salary slips are selected by insertdate rather than a transaction date. A slip is
            // exported according to when it was inserted.
            foreach (vw_salaryslips_main vw_salaryslips_main in vm.vw_salaryslips_main.Where(r => r.insertdate >= txt_from.SelectedDate && r.insertdate <= txt_to.SelectedDate))
            {


                // Salary slips are turned into journal-style vouchers by their own builder.
                XmlDocument xdoc = SalarySlipJournalVoucher(sender, ref i, vw_salaryslips_main, first);
                oldRequest.InnerXml = oldRequest.InnerXml + xdoc.InnerXml;

                first++;
            }
            // One loop per voucher view that has a builder, in the form of the two above; bank entries are
            // deposits (PaymentMode 0, cash to bank) or withdrawals (1), as setMaxProgress counts them.
            first = 0;
            // The loops from here on all follow the same shape. Their order fixes the order in
            // which voucher kinds appear inside REQUESTDATA: purchases first and journals last.
            foreach (vw_DC_tran_main data in vm.vw_DC_tran_main.Where(r => r.TrDate >= txt_from.SelectedDate && r.TrDate <= txt_to.SelectedDate))
            {
                // Purchase delivery-challan rows go through purchaseDC.
                XmlDocument xdoc = purchaseDC(sender, ref i, data, first);
                oldRequest.InnerXml = oldRequest.InnerXml + xdoc.InnerXml;
                first++;
            }
            first = 0;
            foreach (vw_SDC_tran_main data in vm.vw_SDC_tran_main.Where(r => r.TrDate >= txt_from.SelectedDate && r.TrDate <= txt_to.SelectedDate))
            {
                // Sales delivery-challan rows go through salesDC.
                XmlDocument xdoc = salesDC(sender, ref i, data, first);
                oldRequest.InnerXml = oldRequest.InnerXml + xdoc.InnerXml;
                first++;
            }
            first = 0;
            foreach (vw_PR_tran_main data in vm.vw_PR_tran_main.Where(r => r.TrDate >= txt_from.SelectedDate && r.TrDate <= txt_to.SelectedDate))
            {
                // vw_PR_tran_main rows go through PRVoucher.
                XmlDocument xdoc = PRVoucher(sender, ref i, data, first);
                oldRequest.InnerXml = oldRequest.InnerXml + xdoc.InnerXml;
                first++;
            }
            first = 0;
            foreach (vw_sales_tran_main data in vm.vw_sales_tran_main.Where(r => r.TrDate >= txt_from.SelectedDate && r.TrDate <= txt_to.SelectedDate))
            {
                XmlDocument xdoc = SalesVoucher(sender, ref i, data, first);
                oldRequest.InnerXml = oldRequest.InnerXml + xdoc.InnerXml;
                first++;
            }
            first = 0;
            foreach (vw_wholesales_tran_main data in vm.vw_wholesales_tran_main.Where(r => r.TrDate >= txt_from.SelectedDate && r.TrDate <= txt_to.SelectedDate))
            {
                XmlDocument xdoc = WholeSalesVoucher(sender, ref i, data, first);
                // Wholesale rows and wholesale cash rows come from separate views and use separate
                // builders.
                oldRequest.InnerXml = oldRequest.InnerXml + xdoc.InnerXml;
                first++;
            }
            first = 0;
            foreach (vw_wcash_sales_tran_main data in vm.vw_wcash_sales_tran_main.Where(r => r.TrDate >= txt_from.SelectedDate && r.TrDate <= txt_to.SelectedDate))
            {
                XmlDocument xdoc = WholeSalesCashVoucher(sender, ref i, data, first);
                oldRequest.InnerXml = oldRequest.InnerXml + xdoc.InnerXml;
                first++;
            }
            first = 0;
            foreach (vw_cash_sales_tran_main data in vm.vw_cash_sales_tran_main.Where(r => r.TrDate >= txt_from.SelectedDate && r.TrDate <= txt_to.SelectedDate))
            {
                XmlDocument xdoc = SalesCashVoucher(sender, ref i, data, first);
                oldRequest.InnerXml = oldRequest.InnerXml + xdoc.InnerXml;
                first++;
            }
            first = 0;
            foreach (vw_SR_tran_main data in vm.vw_SR_tran_main.Where(r => r.TrDate >= txt_from.SelectedDate && r.TrDate <= txt_to.SelectedDate))
            {
                // vw_SR_tran_main rows go through SalesReturnVoucher.
                XmlDocument xdoc = SalesReturnVoucher(sender, ref i, data, first);
                oldRequest.InnerXml = oldRequest.InnerXml + xdoc.InnerXml;
                first++;
            }
            // The cash paid at a bill (cash_paid above zero, as setMaxProgress counts them): a payment for a
            // purchase or a sales return, a receipt for a sale of each kind, as the bill's Save posts it.
            first = 0;
            // These loops read the bill tables themselves, not views, and filter on tr_date
            // instead of TrDate. A bill with cash_paid of zero or less yields no payment or
            // receipt voucher.
            foreach (purchase_tran_main_tbl data in vm.purchase_tran_main_tbl.Where(r => r.cash_paid > 0 && r.tr_date >= txt_from.SelectedDate && r.tr_date <= txt_to.SelectedDate))
            {
                XmlDocument xdoc = PaymentPurchaseVoucher(sender, ref i, data, first);
                oldRequest.InnerXml = oldRequest.InnerXml + xdoc.InnerXml;
                first++;
            }
            first = 0;
            foreach (SR_tran_main_tbl data in vm.SR_tran_main_tbl.Where(r => r.cash_paid > 0 && r.tr_date >= txt_from.SelectedDate && r.tr_date <= txt_to.SelectedDate))
            {
                // The same builder name serves both purchase bills and sales-return bills, each
                // with its own row type.
                XmlDocument xdoc = PaymentPurchaseVoucher(sender, ref i, data, first);
                oldRequest.InnerXml = oldRequest.InnerXml + xdoc.InnerXml;
                first++;
            }
            first = 0;
            foreach (sales_tran_main_tbl data in vm.sales_tran_main_tbl.Where(r => r.cash_paid > 0 && r.tr_date >= txt_from.SelectedDate && r.tr_date <= txt_to.SelectedDate))
            {
                // ReceiptSaleVoucher is called for all four sale tables: sales, wholesales, cash
                // sales and wholesale cash sales.
                XmlDocument xdoc = ReceiptSaleVoucher(sender, ref i, data, first);
                oldRequest.InnerXml = oldRequest.InnerXml + xdoc.InnerXml;
                first++;
            }
            first = 0;
            foreach (wholesales_tran_main_tbl data in vm.wholesales_tran_main_tbl.Where(r => r.cash_paid > 0 && r.tr_date >= txt_from.SelectedDate && r.tr_date <= txt_to.SelectedDate))
            {
                XmlDocument xdoc = ReceiptSaleVoucher(sender, ref i, data, first);
                oldRequest.InnerXml = oldRequest.InnerXml + xdoc.InnerXml;
                first++;
            }
            first = 0;
            foreach (cash_sales_tran_main_tbl data in vm.cash_sales_tran_main_tbl.Where(r => r.cash_paid > 0 && r.tr_date >= txt_from.SelectedDate && r.tr_date <= txt_to.SelectedDate))
            {
                XmlDocument xdoc = ReceiptSaleVoucher(sender, ref i, data, first);
                oldRequest.InnerXml = oldRequest.InnerXml + xdoc.InnerXml;
                first++;
            }
            first = 0;
            foreach (wcash_sales_tran_main_tbl data in vm.wcash_sales_tran_main_tbl.Where(r => r.cash_paid > 0 && r.tr_date >= txt_from.SelectedDate && r.tr_date <= txt_to.SelectedDate))
            {
                XmlDocument xdoc = ReceiptSaleVoucher(sender, ref i, data, first);
                oldRequest.InnerXml = oldRequest.InnerXml + xdoc.InnerXml;
                first++;
            }
            first = 0;
            foreach (vw_payment_entry data in vm.vw_payment_entry.Where(r => r.TrDate >= txt_from.SelectedDate && r.TrDate <= txt_to.SelectedDate))
            {
                // Payment, expense, receipt, debit-note and credit-note entries each come from
                // their own view and builder.
                XmlDocument xdoc = PaymentVoucher(sender, ref i, data, first);
                oldRequest.InnerXml = oldRequest.InnerXml + xdoc.InnerXml;
                first++;
            }
            first = 0;
            foreach (vw_expense_entry data in vm.vw_expense_entry.Where(r => r.TrDate >= txt_from.SelectedDate && r.TrDate <= txt_to.SelectedDate))
            {
                XmlDocument xdoc = ExpenseVoucher(sender, ref i, data, first);
                oldRequest.InnerXml = oldRequest.InnerXml + xdoc.InnerXml;
                first++;
            }
            first = 0;
            foreach (vw_receipt_entry data in vm.vw_receipt_entry.Where(r => r.TrDate >= txt_from.SelectedDate && r.TrDate <= txt_to.SelectedDate))
            {
                XmlDocument xdoc = ReveiptVoucher(sender, ref i, data, first);
                oldRequest.InnerXml = oldRequest.InnerXml + xdoc.InnerXml;
                first++;
            }
            first = 0;
            foreach (vw_debitnote_entry data in vm.vw_debitnote_entry.Where(r => r.TrDate >= txt_from.SelectedDate && r.TrDate <= txt_to.SelectedDate))
            {
                XmlDocument xdoc = DebitNoteVoucher(sender, ref i, data, first);
                oldRequest.InnerXml = oldRequest.InnerXml + xdoc.InnerXml;
                first++;
            }
            first = 0;
            foreach (vw_creditnote_entry data in vm.vw_creditnote_entry.Where(r => r.TrDate >= txt_from.SelectedDate && r.TrDate <= txt_to.SelectedDate))
            {
                XmlDocument xdoc = CreditNoteVoucher(sender, ref i, data, first);
                oldRequest.InnerXml = oldRequest.InnerXml + xdoc.InnerXml;
                first++;
            }
            first = 0;
            // vw_bank_entry is queried twice, once for PaymentMode 0 and once for PaymentMode 1. A
            // bank entry with any other mode appears in neither loop.
            foreach (vw_bank_entry data in vm.vw_bank_entry.Where(r => r.PaymentMode == 0 && r.TrDate >= txt_from.SelectedDate && r.TrDate <= txt_to.SelectedDate))
            {
                XmlDocument xdoc = DepositeVoucher(sender, ref i, data, first);
                oldRequest.InnerXml = oldRequest.InnerXml + xdoc.InnerXml;
                first++;
            }
            first = 0;
            foreach (vw_bank_entry data in vm.vw_bank_entry.Where(r => r.PaymentMode == 1 && r.TrDate >= txt_from.SelectedDate && r.TrDate <= txt_to.SelectedDate))
            {
                // Bank rows with PaymentMode 1 go through WithdrawlVoucher.
                XmlDocument xdoc = WithdrawlVoucher(sender, ref i, data, first);
                oldRequest.InnerXml = oldRequest.InnerXml + xdoc.InnerXml;
                first++;
            }
            first = 0;
            foreach (vw_itemwise_debitnote_tran_main data in vm.vw_itemwise_debitnote_tran_main.Where(r => r.TrDate >= txt_from.SelectedDate && r.TrDate <= txt_to.SelectedDate))
            {
                // Itemwise debit and credit notes come from views separate from the plain note
                // entries above.
                XmlDocument xdoc = ItemwiseDebitNoteVoucher(sender, ref i, data, first);
                oldRequest.InnerXml = oldRequest.InnerXml + xdoc.InnerXml;
                first++;
            }
            first = 0;
            foreach (vw_itemwise_creditnote_tran_main data in vm.vw_itemwise_creditnote_tran_main.Where(r => r.TrDate >= txt_from.SelectedDate && r.TrDate <= txt_to.SelectedDate))
            {
                XmlDocument xdoc = ItemwiseCreditNoteVoucher(sender, ref i, data, first);
                oldRequest.InnerXml = oldRequest.InnerXml + xdoc.InnerXml;
                first++;
            }
            first = 0;
            foreach (vw_petty_cash_tran_main data in vm.vw_petty_cash_tran_main.Where(r => r.TrDate >= txt_from.SelectedDate && r.TrDate <= txt_to.SelectedDate))
            {
                // vw_petty_cash_tran_main rows go through PettyCashVoucher.
                XmlDocument xdoc = PettyCashVoucher(sender, ref i, data, first);
                oldRequest.InnerXml = oldRequest.InnerXml + xdoc.InnerXml;
                first++;
            }
            first = 0;
            foreach (vw_journal_main data in vm.vw_journal_main.Where(r => r.TrDate >= txt_from.SelectedDate && r.TrDate <= txt_to.SelectedDate))
            {
                // Journals are the last kind appended. Nothing is added to REQUESTDATA after this
                // loop.
                XmlDocument xdoc = JournalVoucher(sender, ref i, data, first);
                oldRequest.InnerXml = oldRequest.InnerXml + xdoc.InnerXml;
                first++;
            }

            //Save XML file
            string text = doc.InnerXml; // doc is XmlDocument
            // With a null encoding, XmlTextWriter writes UTF-8. Because the text is written with
            // WriteRaw, the declaration already held in text is what ends up in the file.
            System.Xml.XmlTextWriter Twriter = new System.Xml.XmlTextWriter
                (fileName, null);
            // The raw text is post-processed before writing: "#4;" gains a leading ampersand to
            // become a character reference, and the inventory list element carrying the UDF
            // namespace declaration has that declaration removed, so these replacements depend on
            // the exact text the voucher builders emit.
            Twriter.WriteRaw(text
                .Replace("#4;", "&#4;").Replace
                ("ALLINVENTORYENTRIES.LIST xmlns:UDF=\"TallyUDF\"",
                "ALLINVENTORYENTRIES.LIST"));
            // Close flushes the text to fileName. Anything still buffered is written here.
            Twriter.Close();
            // Shown only after Close returns, so "Completed" follows the file write. Since this
            // runs inside the worker's Dispatcher.Invoke, the worker waits until the box is
            // dismissed.
            MessageBox.Show("Completed");

        }
    }
}
