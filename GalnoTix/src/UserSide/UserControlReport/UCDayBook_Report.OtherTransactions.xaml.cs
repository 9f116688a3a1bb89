/*
 * Collects all day-book entries dated on one day from eleven voucher and stock sources and appends
 * them to a caller-supplied list of vw_daybook_alltransaction rows. Each source is read through
 * the shared vm object in the same two steps. First a query filters on an exact date match,
 * joining the account master where the source carries an account, and projects an anonymous row.
 * Then AsEnumerable passes those rows to an in-memory Select that builds the day-book row and
 * turns the transaction number into text. Sources are appended in a fixed order, receipts first
 * and petty cash last, and nothing here sorts or clears the list.
 */
namespace GalnoTix.UserSide.UserControlReport
{
    using model;
    using Syncfusion.Data.Extensions;
    using Syncfusion.SfGrid.WPF;
    using Syncfusion.Windows.Controls;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Drawing.Printing;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;

    public partial class UCDayBook_Report : UserControl
    {
        /// <summary>
        /// Adds rows to lst_alltransaction without removing what it already holds, so calling it
        /// twice with the same list and date puts every entry in twice. Each source's date column
        /// is compared to fromdate with plain equality, so a stored value counts only if its time
        /// part equals fromdate's as well. Within one source, rows keep whatever order the source
        /// yields. Every entry's amount is written to GrossAmount; any other fields of the row are
        /// left unset here.
        /// </summary>
        private void GetOtherTransaction(DateTime fromdate, List<vw_daybook_alltransaction> lst_alltransaction)
        {
            // Get Receipt
            lst_alltransaction.AddRange(
                (from obj in vm.receipt_entry_tbl join a in vm.ac_master_tbl on obj.account_id equals a.id where obj.tr_date == fromdate select new
                {
                    // The join to ac_master_tbl is an inner join. A receipt with account_id 7 and
                    // amount 500 becomes a "Receipt Voucher" row whose Perticular is the Name of
                    // account 7 and whose GrossAmount is 500. If no account has id 7, the receipt
                    // is left out of the day book. The ToString on Tr_No runs after AsEnumerable,
                    // over the enumerated rows, so a number 12 becomes "12" in memory.
                    id = obj.id,
                    TR_Date = obj.tr_date,
                    EntryType = "Receipt Voucher",
                    Tr_No = obj.tr_no,
                    Ref_No = obj.ref_no,
                    Acount_Id = obj.account_id,
                    Perticular = a.Name,
                    Amount = obj.amount
                }).AsEnumerable().Select(x => new vw_daybook_alltransaction
                {
                    id = x.id,
                    TR_Date = x.TR_Date,
                    EntryType = x.EntryType,
                    Tr_No = x.Tr_No.ToString(),
                    Ref_No = x.Ref_No,
                    Acount_Id = x.Acount_Id,
                    Perticular = x.Perticular,
                    GrossAmount = x.Amount
                }));

            // Get Payment
            lst_alltransaction.AddRange(
                (from obj in vm.payment_entry_tbl join a in vm.ac_master_tbl on obj.account_id equals a.id where obj.tr_date == fromdate select new
                {
                    // Payments are handled exactly like receipts: an inner join on account_id,
                    // Perticular taken from the account name and amount into GrossAmount. Only the
                    // EntryType label "Payment Voucher" tells these rows apart from receipts in
                    // the merged list.
                    id = obj.id,
                    TR_Date = obj.tr_date,
                    EntryType = "Payment Voucher",
                    Tr_No = obj.tr_no,
                    Ref_No = obj.ref_no,
                    Acount_Id = obj.account_id,
                    Perticular = a.Name,
                    Amount = obj.amount
                }).AsEnumerable().Select(x => new vw_daybook_alltransaction
                {
                    id = x.id,
                    TR_Date = x.TR_Date,
                    EntryType = x.EntryType,
                    Tr_No = x.Tr_No.ToString(),
                    Ref_No = x.Ref_No,
                    Acount_Id = x.Acount_Id,
                    Perticular = x.Perticular,
                    GrossAmount = x.Amount
                }));

            //Get Bank Cash Entry
            lst_alltransaction.AddRange(
                (from obj in vm.bank_entry_tbl join a in vm.ac_master_tbl on obj.account_id equals a.id where obj.tr_date == fromdate select new
                {
                    // Bank and cash entries follow the same shape and are labelled "Bank Cash
                    // Entry". Rows whose account_id matches no account master row are dropped by
                    // the join.
                    id = obj.id,
                    TR_Date = obj.tr_date,
                    EntryType = "Bank Cash Entry",
                    Tr_No = obj.tr_no,
                    Ref_No = obj.ref_no,
                    Acount_Id = obj.account_id,
                    Perticular = a.Name,
                    Amount = obj.amount
                }).AsEnumerable().Select(x => new vw_daybook_alltransaction
                {
                    id = x.id,
                    TR_Date = x.TR_Date,
                    EntryType = x.EntryType,
                    Tr_No = x.Tr_No.ToString(),
                    Ref_No = x.Ref_No,
                    Acount_Id = x.Acount_Id,
                    Perticular = x.Perticular,
                    GrossAmount = x.Amount
                }));

            //Get Credit Note
            lst_alltransaction.AddRange(
                (from obj in vm.creditnote_entry_tbl join a in vm.ac_master_tbl on obj.account_id equals a.id where obj.tr_date == fromdate select new
                {
                    // Credit notes read the amount column of creditnote_entry_tbl. The inner join
                    // to ac_master_tbl means a note needs a matching account to appear.
                    id = obj.id,
                    TR_Date = obj.tr_date,
                    EntryType = "Credit Note Entry",
                    Tr_No = obj.tr_no,
                    Ref_No = obj.ref_no,
                    Acount_Id = obj.account_id,
                    Perticular = a.Name,
                    Amount = obj.amount
                }).AsEnumerable().Select(x => new vw_daybook_alltransaction
                {
                    id = x.id,
                    TR_Date = x.TR_Date,
                    EntryType = x.EntryType,
                    Tr_No = x.Tr_No.ToString(),
                    Ref_No = x.Ref_No,
                    Acount_Id = x.Acount_Id,
                    Perticular = x.Perticular,
                    GrossAmount = x.Amount
                }));

            //Get Debit Note
            lst_alltransaction.AddRange(
                (from obj in vm.debitnote_entry_tbl join a in vm.ac_master_tbl on obj.account_id equals a.id where obj.tr_date == fromdate select new
                {
                    // Debit notes mirror the credit-note block above, with the label "Debit Note
                    // Entry". Any change to the row shape should be made in every block alike,
                    // since all of them feed one list.
                    id = obj.id,
                    TR_Date = obj.tr_date,
                    EntryType = "Debit Note Entry",
                    Tr_No = obj.tr_no,
                    Ref_No = obj.ref_no,
                    Acount_Id = obj.account_id,
                    Perticular = a.Name,
                    Amount = obj.amount
                }).AsEnumerable().Select(x => new vw_daybook_alltransaction
                {
                    id = x.id,
                    TR_Date = x.TR_Date,
                    EntryType = x.EntryType,
                    Tr_No = x.Tr_No.ToString(),
                    Ref_No = x.Ref_No,
                    Acount_Id = x.Acount_Id,
                    Perticular = x.Perticular,
                    GrossAmount = x.Amount
                }));

            //Get ItemWise Debit Note
            lst_alltransaction.AddRange(
                (from obj in vm.itemwise_debitnote_tran_main_tbl join a in vm.ac_master_tbl on obj.account_id equals a.id where obj.tr_date == fromdate select new
                {
                    // The item-wise tables take total_amount rather than amount as the value for
                    // GrossAmount. An item-wise note of total 1200 therefore shows 1200 regardless
                    // of its item lines, which are not read here.
                    id = obj.id,
                    TR_Date = obj.tr_date,
                    EntryType = "ItemWise Debit Note Entry",
                    Tr_No = obj.tr_no,
                    Ref_No = obj.ref_no,
                    Acount_Id = obj.account_id,
                    Perticular = a.Name,
                    Amount = obj.total_amount
                }).AsEnumerable().Select(x => new vw_daybook_alltransaction
                {
                    id = x.id,
                    TR_Date = x.TR_Date,
                    EntryType = x.EntryType,
                    Tr_No = x.Tr_No.ToString(),
                    Ref_No = x.Ref_No,
                    Acount_Id = x.Acount_Id,
                    Perticular = x.Perticular,
                    GrossAmount = x.Amount
                }));

            //Get ItemWise Credit Note
            lst_alltransaction.AddRange(
                (from obj in vm.itemwise_creditnote_tran_main_tbl join a in vm.ac_master_tbl on obj.account_id equals a.id where obj.tr_date == fromdate select new
                {
                    // Item-wise credit notes use the same total_amount and the same inner join as
                    // the item-wise debit notes above. They carry their own EntryType label, so
                    // the two kinds stay separable in the list.
                    id = obj.id,
                    TR_Date = obj.tr_date,
                    EntryType = "ItemWise Credit Note Entry",
                    Tr_No = obj.tr_no,
                    Ref_No = obj.ref_no,
                    Acount_Id = obj.account_id,
                    Perticular = a.Name,
                    Amount = obj.total_amount
                }).AsEnumerable().Select(x => new vw_daybook_alltransaction
                {
                    id = x.id,
                    TR_Date = x.TR_Date,
                    EntryType = x.EntryType,
                    Tr_No = x.Tr_No.ToString(),
                    Ref_No = x.Ref_No,
                    Acount_Id = x.Acount_Id,
                    Perticular = x.Perticular,
                    GrossAmount = x.Amount
                }));

            //Get Journal
            lst_alltransaction.AddRange(
                (from obj in vm.vw_journal_main where obj.TrDate == fromdate select new
                {
                    // Journals come from vw_journal_main with no join, so no account lookup can
                    // drop a row. The row is attributed to the debit side: Acount_Id is
                    // DebitAccountId and Perticular is DebitAccountName, while the credit account
                    // does not appear. The date column here is TrDate rather than tr_date.
                    id = obj.Id,
                    TR_Date = obj.TrDate,
                    EntryType = "Journal Entry",
                    Tr_No = obj.TrNo,
                    Ref_No = obj.RefNo,
                    Acount_Id = obj.DebitAccountId,
                    Perticular = obj.DebitAccountName,
                    Amount = obj.TotalAmount
                }).AsEnumerable().Select(x => new vw_daybook_alltransaction
                {
                    id = x.id,
                    TR_Date = x.TR_Date,
                    EntryType = x.EntryType,
                    Tr_No = x.Tr_No.ToString(),
                    Ref_No = x.Ref_No,
                    Acount_Id = x.Acount_Id,
                    Perticular = x.Perticular,
                    GrossAmount = x.Amount
                }));

            // Get Unit Convert
            lst_alltransaction.AddRange(
                (from obj in vm.unit_convert_tran_main_tbl where obj.tr_date == fromdate && obj.status == 1 select new
                {
                    // Only unit conversions with status equal to 1 are listed; rows with any other
                    // status are skipped even when their date matches. They have no account, as
                    // stock transfers have none.
                    id = obj.id,
                    TR_Date = obj.tr_date,
                    EntryType = "Unit Convert",
                    Tr_No = obj.tr_no,
                    Ref_No = obj.ref_no,
                    Acount_Id = obj.account_id,
                    Perticular = "Unit Convert",
                    Amount = obj.total_amount
                }).AsEnumerable().Select(x => new vw_daybook_alltransaction
                {
                    id = x.id,
                    TR_Date = x.TR_Date,
                    EntryType = x.EntryType,
                    Tr_No = x.Tr_No.ToString(),
                    Ref_No = x.Ref_No,
                    Acount_Id = x.Acount_Id,
                    Perticular = x.Perticular,
                    GrossAmount = x.Amount
                }));

            // Get Stock Transfer
            lst_alltransaction.AddRange(
                (from obj in vm.stock_transfer_tran_main_tbl where obj.tr_date == fromdate select new
                {
                    // Stock transfers have no join and no status filter, so every transfer on the
                    // date is listed. Acount_Id is fixed at 0, and Perticular repeats the label
                    // text because no account name is available.
                    id = obj.id,
                    TR_Date = obj.tr_date,
                    EntryType = "Stock Transfer",
                    Tr_No = obj.tr_no,
                    Ref_No = obj.ref_no,
                    Acount_Id = 0,
                    Perticular = "Stock Transfer",
                    Amount = obj.total_amount
                }).AsEnumerable().Select(x => new vw_daybook_alltransaction
                {
                    id = x.id,
                    TR_Date = x.TR_Date,
                    EntryType = x.EntryType,
                    Tr_No = x.Tr_No.ToString(),
                    Ref_No = x.Ref_No,
                    Acount_Id = x.Acount_Id,
                    Perticular = x.Perticular,
                    GrossAmount = x.Amount
                }));

            // Get Petty Cash Entry
            lst_alltransaction.AddRange(
                (from obj in vm.petty_cash_main_tbl where obj.tr_date == fromdate select new
                {
                    // Petty cash entries are listed without a join, with Acount_Id 0 and a fixed
                    // Perticular. Ref_No takes the same tr_no value as Tr_No, so the reference
                    // column repeats the transaction number for these rows. This block is appended
                    // last, so petty cash rows end the list unless the caller reorders it.
                    id = obj.id,
                    TR_Date = obj.tr_date,
                    EntryType = "Petty Cash Entry",
                    Tr_No = obj.tr_no,
                    Ref_No = obj.tr_no,
                    Acount_Id = 0,
                    Perticular = "Petty Cash Entry",
                    Amount = obj.total_amount
                }).AsEnumerable().Select(x => new vw_daybook_alltransaction
                {
                    id = x.id,
                    TR_Date = x.TR_Date,
                    EntryType = x.EntryType,
                    Tr_No = x.Tr_No.ToString(),
                    Ref_No = x.Ref_No,
                    Acount_Id = x.Acount_Id,
                    Perticular = x.Perticular,
                    GrossAmount = x.Amount
                }));
        }
    }
}
