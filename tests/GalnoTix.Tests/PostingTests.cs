// Stock and ledger posting through PropGetSet's own helpers, called as the purchase, DC and
// credit-sale screens' Save calls them, and the stock transfer's draw as its Save makes it, on a company database copied
// from the shipped template; the views read the result.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GalnoTix;
using GalnoTix.model;
using Xunit;

[Collection("PropGetSet")] // the helpers open PropGetSet.Server
public class PostingTests
{
    const long Soap = 9001, Cust = 9002;

    static KDEDBContext OpenCompany()
    {
        var d = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(d, "GalnoTix.sln"))) d = Path.GetDirectoryName(d);
        var db = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".s3db");
        File.Copy(Path.Combine(d, "GalnoTix", "Database", "galnotix_db.s3db"), db);
        PropGetSet.Server = "data source=" + db + ";Integrated Security=True;";
        return new KDEDBContext(PropGetSet.Server);
    }

    // UCPurchaseTran's Save: each line's stock row (status 1), its id handed back to the line.
    static long[] Purchase(params (string batch, decimal qty, int day)[] lines) => lines.Select(l =>
    {
        var main = new purchase_tran_main_tbl { id = 1, tr_no = "1", tr_date = new DateTime(2024, 4, l.day) };
        var line = new purchase_tran_tbl { Name = Soap, Qty = l.qty, Pur_Rate = 100, base_rate = 100, BatchNo = l.batch, Total = l.qty * 100, godown = 1 };
        PropGetSet.CreateStock(1, "Purchase ", line.stock_tran_id, main, line, 1, line.Pur_Rate);
        return line.stock_tran_id.Value;
    }).ToArray();

    // UCSalesTran's Save: void the bill's old draws, draw each line (the picked batch first), drop what stayed voided.
    static void Sale(KDEDBContext vm, long id, long? batch, params decimal[] lines)
    {
        var main = new sales_tran_main_tbl { id = id, tr_no = id.ToString(), tr_date = new DateTime(2024, 4, 10), account_id = Cust };
        PropGetSet.DeleteStock(2, id, vm);
        vm.SaveChanges();
        foreach (var qty in lines)
        {
            var line = new sales_tran_tbl { Name = Soap, Qty = qty, Credit_Sale_Rate = 150, base_rate = 150, Total = qty * 150, stock_tran_id = batch };
            PropGetSet.UpdateStock(2, "Credit Sale ", id, main, line, line.Name, line.stock_tran_id, 2, line.Credit_Sale_Rate, vm);
        }
        PropGetSet.DeleteUnusedStock(2, id, vm);
        vm.SaveChanges();
    }

    // UCStockTransferTran's Save, from godown 1 to 2: each line draws oldest first on what vw_stock_tran (read untracked)
    // leaves in godown 1, an out row (10, status 2) and an in row (11, status 1) per batch drawn, saved per line; what a
    // line cannot draw refuses the save.
    static decimal? Transfer(KDEDBContext vm, params decimal[] lines)
    {
        using var tran = vm.Database.BeginTransaction();
        foreach (var qty in lines)
        {
            decimal? left = qty;
            foreach (var available in vm.vw_stock_tran.AsNoTracking().Where(r => r.item_master_id == Soap && r.godown == 1 && r.qty > 0).OrderBy(r => r.tran_date).ToList())
            {
                if (left == 0) break;
                decimal? take = available.qty < left ? available.qty : left;
                left = left - take;
                vm.stock_tran_tbl.Add(new stock_tran_tbl { item_master_id = Soap, qty = take, godown = 1, batch_no = available.batch_no, entity = 10, entity_master_id = 1, self_id = available.id, status = 2, tran_date = new DateTime(2024, 4, 10) });
                vm.stock_tran_tbl.Add(new stock_tran_tbl { item_master_id = Soap, qty = take, godown = 2, batch_no = available.batch_no, entity = 11, entity_master_id = 1, status = 1, tran_date = new DateTime(2024, 4, 10) });
            }
            if (left > 0) return left;
            vm.SaveChanges();
        }
        tran.Commit();
        return 0;
    }

    static decimal?[] Left(KDEDBContext vm, long[] batches) =>
        batches.Select(b => vm.vw_stock_current.Single(r => r.id == b).qty).ToArray();

    [Theory]
    [InlineData(0, 3, 7, 5)]  // part of the picked batch A
    [InlineData(1, 8, 7, 0)]  // all of B, the rest from the oldest, A
    [InlineData(-1, 12, 0, 3)] // none picked: oldest first
    [InlineData(-1, 6, 0, 3, 2)] // two lines of 6: the second sees what the first drew from A
    public void SaleDrawsFromThePickedBatchThenTheOldestAndCannotExceedStock(int picked, decimal qty, decimal leftA, decimal leftB, int lines = 1)
    {
        using var vm = OpenCompany();
        var batches = Purchase(("A", 10, 1), ("B", 5, 2));
        Sale(vm, 1, picked < 0 ? 0 : batches[picked], Enumerable.Repeat(qty, lines).ToArray());

        Assert.Equal(new decimal?[] { leftA, leftB }, Left(vm, batches));
        decimal? adjust = 0; // the sales line check: what is left may be sold, no more
        Assert.True(PropGetSet.CheckUpdateStock(null, Soap, leftA + leftB, ref adjust));
        adjust = 0;
        Assert.False(PropGetSet.CheckUpdateStock(null, Soap, leftA + leftB + 1, ref adjust));
        decimal? remaining; // a purchase line of A may go down to what was drawn from it, no lower
        Assert.True(PropGetSet.CheckStock(1, batches[0], Soap, 10 - leftA, out remaining));
        Assert.Equal(leftA, remaining);
        Assert.False(PropGetSet.CheckStock(1, batches[0], Soap, 9 - leftA, out remaining));
    }

    // P&L and Balance Sheet value the closing stock at what was on hand at the To date, not at what is left now.
    [Fact]
    public void ClosingStockAtAnEarlierToDateIsWhatWasOnHandThen()
    {
        using var vm = OpenCompany();
        Purchase(("A", 10, 1), ("B", 5, 2), ("C", 4, 20));
        Sale(vm, 1, 0, 12); // on 10/04: all of A, 2 of B
        Assert.Equal(15, PropGetSet.StockOnHand(vm, Soap, new DateTime(2024, 4, 5)));
        Assert.Equal(3, PropGetSet.StockOnHand(vm, Soap, new DateTime(2024, 4, 10)));
        // at the year's end: what is on hand now, 7
        Assert.Equal(vm.vw_stock_current.Where(r => r.item_master_id == Soap).Sum(r => r.qty), PropGetSet.StockOnHand(vm, Soap, new DateTime(2025, 3, 31)));
    }

    [Fact]
    public void StockTransferLinesOfOneItemSplitOverTheBatchesAndCannotExceedStock()
    {
        using var vm = OpenCompany();
        var batches = Purchase(("A", 8, 1), ("B", 5, 2));
        Assert.Equal(0, Transfer(vm, 5, 5)); // the second line sees the 3 the first left in A
        Assert.Equal(new decimal?[] { 0, 3 }, Left(new KDEDBContext(PropGetSet.Server), batches));
        Assert.Equal(new[] { "A 5", "A 3", "B 2" }, new KDEDBContext(PropGetSet.Server).vw_stock_tran.Where(r => r.godown == 2).OrderBy(r => r.id).ToList().Select(r => $"{r.batch_no} {r.qty:0.##}"));
        Assert.Equal(1, Transfer(vm, 2, 2)); // 3 are left: the second line of 2 is refused
    }

    [Fact]
    public void FirstPurchaseAddsToTheItemsOpeningStock()
    {
        using var vm = OpenCompany();
        // UCItemMaster's Store: the opening row (entity 0, status 1), then its own id in self_id.
        var open = vm.stock_tran_tbl.Add(new stock_tran_tbl { item_master_id = Soap, entity_master_id = Soap, entity = 0, status = 1, tran_date = new DateTime(2024, 4, 1), narration = "Opening Stock", qty = 10, total_qty = 10, rate = 100, rate_inc = 100, total_amount = 1000 });
        vm.SaveChanges();
        open.self_id = open.id;
        vm.SaveChanges();
        Purchase(("A", 3, 2));
        Assert.Equal((decimal?)13, new KDEDBContext(PropGetSet.Server).vw_stock_current.Where(r => r.item_master_id == Soap).Sum(r => r.qty));
    }

    [Fact]
    public void PurchasePulledFromADCCountsItsStockOnceAndKeepsItWhenSavedAgain()
    {
        using var vm = OpenCompany();
        var dc = new DC_tran_tbl { id = 1, Name = Soap, Qty = 10, Pur_Rate = 100, base_rate = 100, Total = 1000 };
        PropGetSet.CreateStock(3, "Purchase DC ", dc.stock_tran_id, new DC_tran_main_tbl { id = 1, tr_no = "1", tr_date = new DateTime(2024, 4, 1) }, dc, 1, dc.Pur_Rate);
        var line = new purchase_tran_tbl { Name = Soap, Qty = 10, Pur_Rate = 100, base_rate = 100, Total = 1000, DC_tran_id = dc.id, stock_tran_id = dc.stock_tran_id };
        for (int save = 1; save <= 2; save++)
        {
            // UCPurchaseTran's Save of a bill pulled from the DC: void its rows, cap the line at what the DC line's row
            // holds, post it as status 3 drawn from that row, drop what stayed voided.
            PropGetSet.DeleteStock(1, 1, vm);
            vm.SaveChanges();
            var posted = new purchase_tran_tbl();
            PropGetSet.CopyPropertyValues(line, posted);
            posted.Qty = Math.Min(line.Qty.Value, new KDEDBContext(PropGetSet.Server).vw_stock_current.Single(r => r.id == dc.stock_tran_id).qty.Value);
            PropGetSet.CreateStock(1, "Purchase ", posted.stock_tran_id, new purchase_tran_main_tbl { id = 1, tr_no = "1", tr_date = new DateTime(2024, 4, 2) }, posted, 3, line.Pur_Rate);
            line.stock_tran_id = posted.stock_tran_id;
            PropGetSet.DeleteUnusedStock(1, 1, vm);
            vm.SaveChanges();
            if (save == 1)
            {
                decimal? adjust = 0; // a sale line of 15 is refused: 10 came in, once
                Assert.False(PropGetSet.CheckUpdateStock(null, Soap, 15, ref adjust));
                Assert.Equal(10, adjust);
                Sale(vm, 1, 0, 4);
            }
        }
        Assert.Equal(6, new KDEDBContext(PropGetSet.Server).vw_stock_tran.Where(r => r.item_master_id == Soap).Sum(r => r.qty));
    }

    [Fact]
    public void ResavedSaleReplacesItsDrawsAndCleanupRemovesOnlyVoidedRows()
    {
        using var vm = OpenCompany();
        var batches = Purchase(("A", 10, 1), ("B", 5, 2));
        Sale(vm, 1, batches[0], 4);
        Sale(vm, 2, batches[1], 2);
        Sale(vm, 1, batches[0], 6); // sale 1 saved again with 6
        Assert.Equal(new decimal?[] { 4, 3 }, Left(vm, batches));
        Assert.Equal(4, vm.stock_tran_tbl.Count());

        PropGetSet.DeleteStock(2, 2, vm); // sale 2's save stopped after voiding its rows
        vm.SaveChanges();
        PropGetSet.StockCleanup();
        Assert.Equal(new long?[] { 1, 1, 2 }, new KDEDBContext(PropGetSet.Server).stock_tran_tbl.OrderBy(r => r.id).Select(r => r.status).ToArray());
        Assert.Equal(new decimal?[] { 4, 5 }, Left(new KDEDBContext(PropGetSet.Server), batches));
    }

    [Fact]
    public void SalePostsToSalesAndCustomerAndResaveReplacesItsLines()
    {
        using var vm = OpenCompany();
        vm.Database.ExecuteSqlCommand("insert into ac_master_tbl (id, Name, ac_group_master) values (@p0, 'Cust X', 1)", Cust);
        foreach (var qty in new decimal[] { 3, 4 }) // saved, then saved again with 4
        {
            // UCSalesTran's Save: the line to Sales (7) with its GST, the customer with the gross.
            var line = new sales_tran_tbl { id = 1, sales_master_id = 1, Qty = qty, Credit_Sale_Rate = 150, DisAmt = 0, SchemeAmt = 0, VATAmt = 0, ExpAmt = 0, CGST_in_Amt = 9 * qty, SGST_in_Amt = 9 * qty, IGST_in_Amt = 0 };
            var list = new List<ledger_tran_tbl>();
            PropGetSet.CreateLederList(4, line, list, "1", "", new DateTime(2024, 4, 10), "Soap - " + qty);
            list.Add(PropGetSet.InsertLedgerList(4, Cust, 168 * qty, "1", "", new DateTime(2024, 4, 10), null, 1, true, "Soap - " + qty));
            PropGetSet.LedgerEntry(4, list, 1);
        }

        var lines = new KDEDBContext(PropGetSet.Server).vw_ledger_tran.Where(r => r.tran_main_id == 1).OrderBy(r => r.AccId).ToList()
            .Select(r => $"{r.AccId} {r.DR:0.##} {r.CR:0.##} {r.EntryType}");
        Assert.Equal(new[] { "7 0 600 Sales", "11 0 36 Sales", "13 0 36 Sales", "9002 672 0 Sales" }, lines);
        // the Sales master's totals hold the lines now posted, not the first save's as well
        var master = new KDEDBContext(PropGetSet.Server).ledger_master_tbl.Single(m => m.type == 4);
        Assert.Equal((672m, 672m), (master.Total_Debit_Amount.Value, master.Total_Credit_Amount.Value));
        // the trial balance screen: each head's accounts (vw_trailbalance_report) totalled from their ledger lines
        var ledger = new KDEDBContext(PropGetSet.Server).vw_ledger_tran.ToList();
        var heads = vm.vw_trailbalance_report.ToList().GroupBy(t => t.ac_under, t => (long?)t.id).OrderBy(g => g.Key)
            .Select(g => ledger.Where(l => g.Contains(l.AccId)).Sum(l => l.DR - l.CR)).Where(b => b != 0);
        Assert.Equal(new decimal?[] { 672, -600, -72 }, heads);
    }

    [Fact]
    public void LedgerBalanceCountsTheOpeningBalance()
    {
        using var vm = OpenCompany();
        vm.Database.ExecuteSqlCommand("insert into ac_master_tbl (id, Name, ac_group_master) values (@p0, 'Cust X', 1)", Cust);
        // UCAccountMaster's Save posts the opening DR 500; a sale then posts DR 672
        PropGetSet.LedgerEntry(2, new List<ledger_tran_tbl> { PropGetSet.InsertLedgerList(2, Cust, 500, "", "", new DateTime(2024, 4, 1), Cust, Cust, true, "Opening Balance") }, Cust);
        PropGetSet.LedgerEntry(4, new List<ledger_tran_tbl> { PropGetSet.InsertLedgerList(4, Cust, 672, "1", "", new DateTime(2024, 4, 10), null, 1, true, "Soap - 4") }, 1);
        Assert.Equal(1172m, PropGetSet.GetLedgerBalance(Cust));
    }
}
