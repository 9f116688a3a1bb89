/*
 * Collects one day's transactions from thirteen tables into a single list of
 * vw_daybook_alltransaction rows. GetSalesPurchase runs one query per table in a fixed order. Each
 * query is inner-joined to ac_master_tbl for the account name and filtered to the single date
 * passed in. Every query projects the same columns into an anonymous type on the database side. It
 * then copies them into vw_daybook_alltransaction objects in memory, stamping a fixed EntryType
 * label that records the source table. The result is grouped by source table in call order and is
 * not sorted by number, account or amount.
 */
namespace GalnoTix.UserSide.UserControlReport
{
    using System;
    using System.Collections.Generic;
    using System.Data.Entity.Core.Objects;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using GalnoTix.model;
    using Syncfusion.Data.Extensions;
    using Syncfusion.ReportViewer.Wpf;
    using Syncfusion.UI.Xaml.Grid;
    using Syncfusion.XlsIO;
    using Syncfusion.XlsIO.Implementation;

    public partial class UCDayBook_Report : UserControl
    {
        /// <summary>
        /// Returns a new list on each call, never null. A date with no matching rows in any table
        /// yields an empty list. Each of the thirteen AddRange calls enumerates its query, so
        /// thirteen separate queries run before the method returns. Matching is an equality test on
        /// tr_date, so fromdate must be in the same form as the stored dates; a value whose time
        /// part differs from the stored one will not match.
        /// </summary>
        private List<vw_daybook_alltransaction> GetSalesPurchase(DateTime fromdate)
        {
            // Rows are appended block by block, so the final order follows the blocks below, from
            // Purchase through Cash Whole Sales. Within one block the order is whatever the query
            // returns, because none of the queries has an orderby.
            List<vw_daybook_alltransaction> vw_daybook_alltransaction_list = new List<vw_daybook_alltransaction>();
            // Purchase entries. The join against ac_master_tbl is an inner join, so a purchase row
            // whose account_id matches no account id is dropped rather than shown with a blank
            // name. The where clause and join are both part of the query, so only the selected
            // day's rows are fetched.
            vw_daybook_alltransaction_list.AddRange(
                    (from p in vm.purchase_tran_main_tbl
                     join a in vm.ac_master_tbl on p.account_id equals a.id
                     where p.tr_date == fromdate
                     select new
                     {
                         // The first projection is an anonymous type because it is part of the
                         // query. AsEnumerable then switches to in-memory LINQ, and the second
                         // Select builds the vw_daybook_alltransaction objects. gross_amount
                         // travels as Amount and lands in GrossAmount, while Perticular takes the
                         // joined account's Name. Example: a purchase with gross_amount 1000 and
                         // net_amount 1180 gives a row with GrossAmount 1000, NetAmount 1180 and
                         // EntryType "Purchase".
                         id = p.id,
                         TR_Date = p.tr_date,
                         EntryType = "Purchase",
                         Tr_No = p.tr_no,
                         Ref_No = p.ref_no,
                         Acount_Id = p.account_id,
                         Perticular = a.Name,
                         TotalAmount = p.total_amount,
                         NetAmount = p.net_amount,
                         Amount = p.gross_amount
                     }).AsEnumerable().Select(x => new vw_daybook_alltransaction()
                     {
                         id = x.id,
                         TR_Date = x.TR_Date,
                         EntryType = x.EntryType,
                         Tr_No = x.Tr_No,
                         Ref_No = x.Ref_No,
                         Acount_Id = x.Acount_Id,
                         Perticular = x.Perticular,
                         TotalAmount = x.TotalAmount,
                         NetAmount = x.NetAmount,
                         GrossAmount = x.Amount,
                     }));
            // Purchase Order entries use the same join, date filter and column mapping as the
            // purchase block; only the source table and the label differ. A change to the columns
            // carried must be repeated in all thirteen blocks to keep the rows consistent.
            vw_daybook_alltransaction_list.AddRange(
                    (from p in vm.PO_tran_main_tbl
                     join a in vm.ac_master_tbl on p.account_id equals a.id
                     where p.tr_date == fromdate
                     select new
                     {
                         // id comes from PO_tran_main_tbl's own id column, not from the purchase
                         // table, so the same id value can appear under different EntryType
                         // values. A row is identified by the pair of EntryType and id, not by id
                         // alone.
                         id = p.id,
                         TR_Date = p.tr_date,
                         EntryType = "Purchase Order",
                         Tr_No = p.tr_no,
                         Ref_No = p.ref_no,
                         Acount_Id = p.account_id,
                         Perticular = a.Name,
                         TotalAmount = p.total_amount,
                         NetAmount = p.net_amount,
                         Amount = p.gross_amount
                     }).AsEnumerable().Select(x => new vw_daybook_alltransaction()
                     {
                         id = x.id,
                         TR_Date = x.TR_Date,
                         EntryType = x.EntryType,
                         Tr_No = x.Tr_No,
                         Ref_No = x.Ref_No,
                         Acount_Id = x.Acount_Id,
                         Perticular = x.Perticular,
                         TotalAmount = x.TotalAmount,
                         NetAmount = x.NetAmount,
                         GrossAmount = x.Amount,
                     }));

            // Quotation entries from QC_tran_main_tbl, mapped the same way and added after
            // purchase orders.
            vw_daybook_alltransaction_list.AddRange(
                    (from p in vm.QC_tran_main_tbl
                     join a in vm.ac_master_tbl on p.account_id equals a.id
                     where p.tr_date == fromdate
                     select new
                     {
                         // EntryType is a string literal fixed per block and is the only field
                         // that tells rows of different tables apart. Filtering or grouping the
                         // result by type has to match these exact labels, including spacing and
                         // case.
                         id = p.id,
                         TR_Date = p.tr_date,
                         EntryType = "Quotation",
                         Tr_No = p.tr_no,
                         Ref_No = p.ref_no,
                         Acount_Id = p.account_id,
                         Perticular = a.Name,
                         TotalAmount = p.total_amount,
                         NetAmount = p.net_amount,
                         Amount = p.gross_amount
                     }).AsEnumerable().Select(x => new vw_daybook_alltransaction()
                     {
                         id = x.id,
                         TR_Date = x.TR_Date,
                         EntryType = x.EntryType,
                         Tr_No = x.Tr_No,
                         Ref_No = x.Ref_No,
                         Acount_Id = x.Acount_Id,
                         Perticular = x.Perticular,
                         TotalAmount = x.TotalAmount,
                         NetAmount = x.NetAmount,
                         GrossAmount = x.Amount,
                     }));

            // Delivery Challan entries from DC_tran_main_tbl, same join and filter.
            vw_daybook_alltransaction_list.AddRange(
                    (from p in vm.DC_tran_main_tbl
                     join a in vm.ac_master_tbl on p.account_id equals a.id
                     where p.tr_date == fromdate
                     select new
                     {
                         // Tr_No and Ref_No are copied as stored, with no prefix added. A number
                         // shown here can therefore coincide with one from another block, and
                         // EntryType is what separates them.
                         id = p.id,
                         TR_Date = p.tr_date,
                         EntryType = "Delivery Challan",
                         Tr_No = p.tr_no,
                         Ref_No = p.ref_no,
                         Acount_Id = p.account_id,
                         Perticular = a.Name,
                         TotalAmount = p.total_amount,
                         NetAmount = p.net_amount,
                         Amount = p.gross_amount
                     }).AsEnumerable().Select(x => new vw_daybook_alltransaction()
                     {
                         id = x.id,
                         TR_Date = x.TR_Date,
                         EntryType = x.EntryType,
                         Tr_No = x.Tr_No,
                         Ref_No = x.Ref_No,
                         Acount_Id = x.Acount_Id,
                         Perticular = x.Perticular,
                         TotalAmount = x.TotalAmount,
                         NetAmount = x.NetAmount,
                         GrossAmount = x.Amount,
                     }));

            // Purchase Return entries from PR_tran_main_tbl. The amounts are added as stored, with
            // no sign change, so a sum over the list adds returns rather than subtracting them
            // unless the stored values are already negative.
            vw_daybook_alltransaction_list.AddRange(
                    (from p in vm.PR_tran_main_tbl
                     join a in vm.ac_master_tbl on p.account_id equals a.id
                     where p.tr_date == fromdate
                     select new
                     {
                         // TotalAmount, NetAmount and gross_amount are copied as three separate
                         // values. Nothing is recomputed here, so each row shows exactly what the
                         // transaction table holds.
                         id = p.id,
                         TR_Date = p.tr_date,
                         EntryType = "Purchase Return",
                         Tr_No = p.tr_no,
                         Ref_No = p.ref_no,
                         Acount_Id = p.account_id,
                         Perticular = a.Name,
                         TotalAmount = p.total_amount,
                         NetAmount = p.net_amount,
                         Amount = p.gross_amount
                     }).AsEnumerable().Select(x => new vw_daybook_alltransaction()
                     {
                         id = x.id,
                         TR_Date = x.TR_Date,
                         EntryType = x.EntryType,
                         Tr_No = x.Tr_No,
                         Ref_No = x.Ref_No,
                         Acount_Id = x.Acount_Id,
                         Perticular = x.Perticular,
                         TotalAmount = x.TotalAmount,
                         NetAmount = x.NetAmount,
                         GrossAmount = x.Amount,
                     }));

            // Credit Sales entries from sales_tran_main_tbl. The label "Credit Sales" keeps them
            // distinct from the "Cash Sales" rows added near the end.
            vw_daybook_alltransaction_list.AddRange(
                    (from p in vm.sales_tran_main_tbl
                     join a in vm.ac_master_tbl on p.account_id equals a.id
                     where p.tr_date == fromdate
                     select new
                     {
                         // Acount_Id keeps the raw account_id next to the Name copied into
                         // Perticular, so the account can be looked up again by id as well as by
                         // name.
                         id = p.id,
                         TR_Date = p.tr_date,
                         EntryType = "Credit Sales",
                         Tr_No = p.tr_no,
                         Ref_No = p.ref_no,
                         Acount_Id = p.account_id,
                         Perticular = a.Name,
                         TotalAmount = p.total_amount,
                         NetAmount = p.net_amount,
                         Amount = p.gross_amount
                     }).AsEnumerable().Select(x => new vw_daybook_alltransaction()
                     {
                         id = x.id,
                         TR_Date = x.TR_Date,
                         EntryType = x.EntryType,
                         Tr_No = x.Tr_No,
                         Ref_No = x.Ref_No,
                         Acount_Id = x.Acount_Id,
                         Perticular = x.Perticular,
                         TotalAmount = x.TotalAmount,
                         NetAmount = x.NetAmount,
                         GrossAmount = x.Amount,
                     }));

            // Sales Order entries from SO_tran_main_tbl, same mapping as the blocks above.
            vw_daybook_alltransaction_list.AddRange(
                    (from p in vm.SO_tran_main_tbl
                     join a in vm.ac_master_tbl on p.account_id equals a.id
                     where p.tr_date == fromdate
                     select new
                     {
                         // The anonymous type's property names match the target's except Amount
                         // versus GrossAmount. Renaming a property on one side without the other
                         // breaks the second Select at compile time.
                         id = p.id,
                         TR_Date = p.tr_date,
                         EntryType = "Sales Order",
                         Tr_No = p.tr_no,
                         Ref_No = p.ref_no,
                         Acount_Id = p.account_id,
                         Perticular = a.Name,
                         TotalAmount = p.total_amount,
                         NetAmount = p.net_amount,
                         Amount = p.gross_amount
                     }).AsEnumerable().Select(x => new vw_daybook_alltransaction()
                     {
                         id = x.id,
                         TR_Date = x.TR_Date,
                         EntryType = x.EntryType,
                         Tr_No = x.Tr_No,
                         Ref_No = x.Ref_No,
                         Acount_Id = x.Acount_Id,
                         Perticular = x.Perticular,
                         TotalAmount = x.TotalAmount,
                         NetAmount = x.NetAmount,
                         GrossAmount = x.Amount,
                     }));

            // Sales Quotation entries from SQC_tran_main_tbl, same join and date filter.
            vw_daybook_alltransaction_list.AddRange(
                   (from p in vm.SQC_tran_main_tbl
                    join a in vm.ac_master_tbl on p.account_id equals a.id
                    where p.tr_date == fromdate
                    select new
                    {
                        // Each block's result is materialised by AddRange before the next query
                        // starts. If any query throws, the method throws, and the rows already
                        // collected are lost with the local list, so the caller never receives a
                        // partial day.
                        id = p.id,
                        TR_Date = p.tr_date,
                        EntryType = "Sales Quotation",
                        Tr_No = p.tr_no,
                        Ref_No = p.ref_no,
                        Acount_Id = p.account_id,
                        Perticular = a.Name,
                        TotalAmount = p.total_amount,
                        NetAmount = p.net_amount,
                        Amount = p.gross_amount
                    }).AsEnumerable().Select(x => new vw_daybook_alltransaction()
                    {
                        id = x.id,
                        TR_Date = x.TR_Date,
                        EntryType = x.EntryType,
                        Tr_No = x.Tr_No,
                        Ref_No = x.Ref_No,
                        Acount_Id = x.Acount_Id,
                        Perticular = x.Perticular,
                        TotalAmount = x.TotalAmount,
                        NetAmount = x.NetAmount,
                        GrossAmount = x.Amount,
                    }));

            // Sales Delivery Challan entries from SDC_tran_main_tbl, same mapping.
            vw_daybook_alltransaction_list.AddRange(
                    (from p in vm.SDC_tran_main_tbl
                     join a in vm.ac_master_tbl on p.account_id equals a.id
                     where p.tr_date == fromdate
                     select new
                     {
                         id = p.id,
                         TR_Date = p.tr_date,
                         EntryType = "Sales Delivery Challan",
                         Tr_No = p.tr_no,
                         Ref_No = p.ref_no,
                         Acount_Id = p.account_id,
                         Perticular = a.Name,
                         TotalAmount = p.total_amount,
                         NetAmount = p.net_amount,
                         Amount = p.gross_amount
                     }).AsEnumerable().Select(x => new vw_daybook_alltransaction()
                     {
                         id = x.id,
                         TR_Date = x.TR_Date,
                         EntryType = x.EntryType,
                         Tr_No = x.Tr_No,
                         Ref_No = x.Ref_No,
                         Acount_Id = x.Acount_Id,
                         Perticular = x.Perticular,
                         TotalAmount = x.TotalAmount,
                         NetAmount = x.NetAmount,
                         GrossAmount = x.Amount,
                     }));

            // Sales Return entries from SR_tran_main_tbl. As with purchase returns, amounts are
            // added as stored with no sign change.
            vw_daybook_alltransaction_list.AddRange(
                    (from p in vm.SR_tran_main_tbl
                     join a in vm.ac_master_tbl on p.account_id equals a.id
                     where p.tr_date == fromdate
                     select new
                     {
                         id = p.id,
                         TR_Date = p.tr_date,
                         EntryType = "Sales Return",
                         Tr_No = p.tr_no,
                         Ref_No = p.ref_no,
                         Acount_Id = p.account_id,
                         Perticular = a.Name,
                         TotalAmount = p.total_amount,
                         NetAmount = p.net_amount,
                         Amount = p.gross_amount
                     }).AsEnumerable().Select(x => new vw_daybook_alltransaction()
                     {
                         id = x.id,
                         TR_Date = x.TR_Date,
                         EntryType = x.EntryType,
                         Tr_No = x.Tr_No,
                         Ref_No = x.Ref_No,
                         Acount_Id = x.Acount_Id,
                         Perticular = x.Perticular,
                         TotalAmount = x.TotalAmount,
                         NetAmount = x.NetAmount,
                         GrossAmount = x.Amount,
                     }));

            // Credit Whole Sales entries from wholesales_tran_main_tbl, labelled separately from
            // the credit sales of sales_tran_main_tbl.
            vw_daybook_alltransaction_list.AddRange(
                    (from p in vm.wholesales_tran_main_tbl
                     join a in vm.ac_master_tbl on p.account_id equals a.id
                     where p.tr_date == fromdate
                     select new
                     {
                         id = p.id,
                         TR_Date = p.tr_date,
                         EntryType = "Credit Whole Sales",
                         Tr_No = p.tr_no,
                         Ref_No = p.ref_no,
                         Acount_Id = p.account_id,
                         Perticular = a.Name,
                         TotalAmount = p.total_amount,
                         NetAmount = p.net_amount,
                         Amount = p.gross_amount
                     }).AsEnumerable().Select(x => new vw_daybook_alltransaction()
                     {
                         id = x.id,
                         TR_Date = x.TR_Date,
                         EntryType = x.EntryType,
                         Tr_No = x.Tr_No,
                         Ref_No = x.Ref_No,
                         Acount_Id = x.Acount_Id,
                         Perticular = x.Perticular,
                         TotalAmount = x.TotalAmount,
                         NetAmount = x.NetAmount,
                         GrossAmount = x.Amount,
                     }));
            // Cash Sales entries from cash_sales_tran_main_tbl. These also pass through the inner
            // account join, so a cash sale whose account_id matches no account is left out.
            vw_daybook_alltransaction_list.AddRange(
                    (from p in vm.cash_sales_tran_main_tbl
                     join a in vm.ac_master_tbl on p.account_id equals a.id
                     where p.tr_date == fromdate
                     select new
                     {
                         id = p.id,
                         TR_Date = p.tr_date,
                         EntryType = "Cash Sales",
                         Tr_No = p.tr_no,
                         Ref_No = p.ref_no,
                         Acount_Id = p.account_id,
                         Perticular = a.Name,
                         TotalAmount = p.total_amount,
                         NetAmount = p.net_amount,
                         Amount = p.gross_amount
                     }).AsEnumerable().Select(x => new vw_daybook_alltransaction()
                     {
                         id = x.id,
                         TR_Date = x.TR_Date,
                         EntryType = x.EntryType,
                         Tr_No = x.Tr_No,
                         Ref_No = x.Ref_No,
                         Acount_Id = x.Acount_Id,
                         Perticular = x.Perticular,
                         TotalAmount = x.TotalAmount,
                         NetAmount = x.NetAmount,
                         GrossAmount = x.Amount,
                     }));

            // Cash Whole Sales entries from wcash_sales_tran_main_tbl. This is the last block, so
            // these rows end the list.
            vw_daybook_alltransaction_list.AddRange(
                    (from p in vm.wcash_sales_tran_main_tbl
                     join a in vm.ac_master_tbl on p.account_id equals a.id
                     where p.tr_date == fromdate
                     select new
                     {
                         id = p.id,
                         TR_Date = p.tr_date,
                         EntryType = "Cash Whole Sales",
                         Tr_No = p.tr_no,
                         Ref_No = p.ref_no,
                         Acount_Id = p.account_id,
                         Perticular = a.Name,
                         TotalAmount = p.total_amount,
                         NetAmount = p.net_amount,
                         Amount = p.gross_amount
                     }).AsEnumerable().Select(x => new vw_daybook_alltransaction()
                     {
                         id = x.id,
                         TR_Date = x.TR_Date,
                         EntryType = x.EntryType,
                         Tr_No = x.Tr_No,
                         Ref_No = x.Ref_No,
                         Acount_Id = x.Acount_Id,
                         Perticular = x.Perticular,
                         TotalAmount = x.TotalAmount,
                         NetAmount = x.NetAmount,
                         GrossAmount = x.Amount,
                     }));
            // The list holds every row matched across all thirteen blocks. Example: with one
            // matching purchase and two matching cash sales it holds three rows, the "Purchase"
            // row first and the two "Cash Sales" rows last.
            return vw_daybook_alltransaction_list;
        }
    }
}
