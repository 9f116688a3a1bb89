/*
 * Sets the maximum of progressbar1 to the number of records found across many transaction views
 * and tables whose dates fall between the txt_from and txt_to pickers. Each source is counted with
 * a database query through the shared vm context. The counts are zeroed if null, summed in five
 * groups and then added into one total, so the bar's range matches the total record count across
 * these sources.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Data;

namespace GalnoTix.UserSide
{
    public partial class UCTallyTransfer : UserControl
    {
        /// <summary>
        /// Reads the two date pickers and vm, writes only progressbar1.Maximum, and returns
        /// nothing.
        /// </summary>
        private void setMaxProgress()
        {
            // Both date bounds are inclusive. If either picker has no selection, the comparison
            // against a null date is false for every row, so each count here comes out as zero.
            int? purchasesaleright = vm.vw_purchse_tran_main.Where(r => r.TrDate >= txt_from.SelectedDate && r.TrDate <= txt_to.SelectedDate).Count();
            int? purchasereturnright = vm.vw_PR_tran_main.Where(r => r.TrDate >= txt_from.SelectedDate && r.TrDate <= txt_to.SelectedDate).Count();
            int? salesright = vm.vw_sales_tran_main.Where(r => r.TrDate >= txt_from.SelectedDate && r.TrDate <= txt_to.SelectedDate).Count();
            int? wholesalesright = vm.vw_wholesales_tran_main.Where(r => r.TrDate >= txt_from.SelectedDate && r.TrDate <= txt_to.SelectedDate).Count();
            int? wcashsalesright = vm.vw_wcash_sales_tran_main.Where(r => r.TrDate >= txt_from.SelectedDate && r.TrDate <= txt_to.SelectedDate).Count();
            int? cashsalesright = vm.vw_cash_sales_tran_main.Where(r => r.TrDate >= txt_from.SelectedDate && r.TrDate <= txt_to.SelectedDate).Count();
            int? salesreturnright = vm.vw_SR_tran_main.Where(r => r.TrDate >= txt_from.SelectedDate && r.TrDate <= txt_to.SelectedDate).Count();
            // Unlike the plain date filters, this count and the next also filter on PaymentMode
            // and Status before the date range.
            int? paymententryleft = vm.vw_payment_entry.Where(r => ((r.PaymentMode == 0 && r.Status == 0) || (r.PaymentMode == 1 && r.PaymentMode == 1)) && r.TrDate >= txt_from.SelectedDate && r.TrDate <= txt_to.SelectedDate).Count();
            int? paymententrybank = vm.vw_receipt_entry.Where(r => ((r.PaymentMode == 0 && r.Status == 0) || (r.PaymentMode == 1 && r.PaymentMode == 1)) && r.TrDate >= txt_from.SelectedDate && r.TrDate <= txt_to.SelectedDate).Count();
            int? debitnoteentry = vm.vw_debitnote_entry.Where(r => r.TrDate >= txt_from.SelectedDate && r.TrDate <= txt_to.SelectedDate).Count();
            int? creditnoteentry = vm.vw_creditnote_entry.Where(r => r.TrDate >= txt_from.SelectedDate && r.TrDate <= txt_to.SelectedDate).Count();
            // Counts from vw_bank_entry with PaymentMode 0; the next line counts the same view
            // with PaymentMode 1, so the two together cover only rows with those two modes.
            int? cashtobank = vm.vw_bank_entry.Where(r => r.PaymentMode == 0 && r.TrDate >= txt_from.SelectedDate && r.TrDate <= txt_to.SelectedDate).Count();
            int? banktocash = vm.vw_bank_entry.Where(r => r.PaymentMode == 1 && r.TrDate >= txt_from.SelectedDate && r.TrDate <= txt_to.SelectedDate).Count();
            int? itemwisecrn = vm.vw_itemwise_creditnote_tran_main.Where(r => r.TrDate >= txt_from.SelectedDate && r.TrDate <= txt_to.SelectedDate).Count();
            int? itemwisedbn = vm.vw_itemwise_debitnote_tran_main.Where(r => r.TrDate >= txt_from.SelectedDate && r.TrDate <= txt_to.SelectedDate).Count();
            int? petty = vm.vw_petty_cash_tran_main.Where(r => r.TrDate >= txt_from.SelectedDate && r.TrDate <= txt_to.SelectedDate).Count();
            int? jv = vm.vw_journal_main.Where(r => r.TrDate >= txt_from.SelectedDate && r.TrDate <= txt_to.SelectedDate).Count();
            // These six counts read base tables rather than views, filter on the tr_date column,
            // and keep only rows with cash_paid above zero. A transaction can therefore be counted
            // here and also in the matching view count above.
            int? purchasesaleleft = vm.purchase_tran_main_tbl.Where(r => r.cash_paid > 0 && r.tr_date >= txt_from.SelectedDate && r.tr_date <= txt_to.SelectedDate).Count();
            int? salesreturnleft = vm.SR_tran_main_tbl.Where(r => r.cash_paid > 0 && r.tr_date >= txt_from.SelectedDate && r.tr_date <= txt_to.SelectedDate).Count();
            int? salesright1 = vm.sales_tran_main_tbl.Where(r => r.cash_paid > 0 && r.tr_date >= txt_from.SelectedDate && r.tr_date <= txt_to.SelectedDate).Count();
            int? wholesalesright1 = vm.wholesales_tran_main_tbl.Where(r => r.cash_paid > 0 && r.tr_date >= txt_from.SelectedDate && r.tr_date <= txt_to.SelectedDate).Count();
            int? cashsalesright1 = vm.cash_sales_tran_main_tbl.Where(r => r.cash_paid > 0 && r.tr_date >= txt_from.SelectedDate && r.tr_date <= txt_to.SelectedDate).Count();
            int? wcashsalesright1 = vm.wcash_sales_tran_main_tbl.Where(r => r.cash_paid > 0 && r.tr_date >= txt_from.SelectedDate && r.tr_date <= txt_to.SelectedDate).Count();

            // Each count becomes zero if null. Lifted int? addition gives null when any operand is
            // null, so one null count would otherwise make a whole group total below null.
            purchasesaleright = purchasesaleright == null ? 0 : purchasesaleright;
            purchasereturnright = purchasereturnright == null ? 0 : purchasereturnright;
            salesright = salesright == null ? 0 : salesright;
            wholesalesright = wholesalesright == null ? 0 : wholesalesright;
            wcashsalesright = wcashsalesright == null ? 0 : wcashsalesright;
            cashsalesright = cashsalesright == null ? 0 : cashsalesright;
            salesreturnright = salesreturnright == null ? 0 : salesreturnright;
            paymententryleft = paymententryleft == null ? 0 : paymententryleft;
            paymententrybank = paymententrybank == null ? 0 : paymententrybank;
            debitnoteentry = debitnoteentry == null ? 0 : debitnoteentry;
            creditnoteentry = creditnoteentry == null ? 0 : creditnoteentry;
            cashtobank = cashtobank == null ? 0 : cashtobank;
            banktocash = banktocash == null ? 0 : banktocash;
            itemwisecrn = itemwisecrn == null ? 0 : itemwisecrn;
            itemwisedbn = itemwisedbn == null ? 0 : itemwisedbn;
            petty = petty == null ? 0 : petty;
            jv = jv == null ? 0 : jv;
            purchasesaleleft = purchasesaleleft == null ? 0 : purchasesaleleft;
            salesreturnleft = salesreturnleft == null ? 0 : salesreturnleft;
            salesright1 = salesright1 == null ? 0 : salesright1;
            wholesalesright1 = wholesalesright1 == null ? 0 : wholesalesright1;
            cashsalesright1 = cashsalesright1 == null ? 0 : cashsalesright1;
            wcashsalesright1 = wcashsalesright1 == null ? 0 : wcashsalesright1;

            // The totals group the counts: views of purchases and purchase returns, four sales
            // views, cash-paid rows from purchases and the sales-return table, sales-return view
            // plus cash-paid sales rows, and payment-style entries.
            int? tot_purchaserightleft = purchasesaleright + purchasereturnright;
            int? tot_saleright = salesright + wholesalesright + wcashsalesright + cashsalesright;
            int? tot_purchasep_encash = purchasesaleleft + salesreturnleft;
            int? tot_salep_encash = salesreturnright + salesright1 + wholesalesright1 + cashsalesright1 + wcashsalesright1;
            // cashtobank and banktocash are counted above but are not part of this or any other
            // total, so they do not change the maximum.
            int? tot_pay = paymententryleft + paymententrybank + debitnoteentry + creditnoteentry + itemwisecrn + itemwisedbn + petty + jv;


            // ProgressBar.Maximum is a double, so the integer sum is converted. For example, 4
            // purchases with 1 return, 3 sales of which 2 had cash paid, and 5 journal entries
            // give 5 + 3 + 0 + 2 + 5 = 15, assuming no other records fall in the range.
            double i_double = Convert.ToDouble(tot_purchaserightleft + tot_saleright + tot_purchasep_encash + tot_salep_encash + tot_pay);
            progressbar1.Maximum = i_double;
        }
    }
}
