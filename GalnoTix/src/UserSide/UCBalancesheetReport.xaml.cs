/*
 * Builds a balance sheet for the dates typed in txt_from and txt_to and shows it in a Syncfusion
 * grid. btnSearch_Click does all the work. It parses both dates and calls GetProfit, which
 * computes profit or loss and the closing stock value over the same range. It then sums ledger
 * debits and credits for each account head and puts each net balance on the asset or liability
 * side. A profit and loss row, a row that balances the two sides and a totals row finish the list
 * that becomes the grid's ItemsSource. Calendar closes, the details checkbox, focus loss and the
 * search buttons all rerun btnSearch_Click, and GetProfit reads the date boxes and chkDetails
 * itself, so both methods depend on the same UI state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using GalnoTix.model;
using System.Data.Entity;
using Microsoft.Win32;
using Syncfusion.UI.Xaml.Grid;
using GalnoTix.model_cs;
using Syncfusion.UI.Xaml.Grid.Converter;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCBalancesheetReport.xaml
    /// </summary>
    public partial class UCBalancesheetReport : UserControl
    {
        /// <summary>
        /// Context created once in the constructor and used only by GetProfit, so entities it loads
        /// stay tracked here across repeated searches.
        /// </summary>
        KDEDBContext vm;
        /// <summary>
        /// Closing stock value for the current search: reset to 0 at the start of btnSearch_Click,
        /// filled by GetProfit's out parameter, then added to the Current Assets balance.
        /// </summary>
        decimal? ClosingStock = 0;
        /// <summary>
        /// InitializeComponent must run before txt_from, txt_to and grdItem are used, because the
        /// XAML creates those controls.
        /// </summary>
        public UCBalancesheetReport()
        {
            vm = new KDEDBContext(PropGetSet.Server);
            InitializeComponent();
            // The default period runs from 1 April of the current year to 31 March of the next,
            // written in the current culture's short date format.
            string s = new DateTime(PropGetSet.CurrentYear, 4, 1).ToShortDateString();
            txt_from.Text = s;
            string s2 = new DateTime(PropGetSet.CurrentYear + 1, 3, 31).ToShortDateString();
            txt_to.Text = s2;
            
            // The grid's selection handling is handed to GridSelectionControllerExt, which is
            // built with the grid itself.
            grdItem.SelectionController = new model_cs.GridSelectionControllerExt(grdItem);
            grdItem.PreviewKeyDown += new KeyEventHandler(GrdItem_PreviewKeyDown);
            // Preview (tunnelling) handler, so Escape reaches HandleEsc before any child control
            // inside this control sees it.
            this.PreviewKeyDown += HandleEsc;
            
        }

        /// <summary>
        /// On Escape it asks for confirmation with No as the default. On Yes it only resets
        /// PropGetSet.petty_cash_main_id to 0. Grid_PreviewKeyUp asks a similar question on key up
        /// and is the one that replaces this control.
        /// </summary>
        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                if (MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                {
                    PropGetSet.petty_cash_main_id = 0;
                }
            }
        }
        /// <summary>
        /// Writes the row count to lblTotalRecords. An empty list shows 0.
        /// </summary>
        private void sum(List<vw_trialbalance> items)
        {
            lblTotalRecords.Content = items.Count();
        }
        private void GrdItem_PreviewKeyDown(object sender, KeyEventArgs e)
        {
        }

        private void grdItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) //grdItem mouse double click
        {
        }

        /// <summary>
        /// Rebuilds the whole report each time it runs. sender and e are never read, so the other
        /// handlers call it with nulls. The order is: parse dates, GetProfit, one pass per account
        /// head, then the profit or loss row, the difference row and the totals row.
        /// </summary>
        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            // Multiplying by -1 turns a negative (credit or loss) figure into the positive amount
            // shown on the opposite side.
            int Sign = -1;
            // Cleared first, so a search that stops on a bad date leaves no stock value from an
            // earlier run.
            ClosingStock = 0;
            // A fresh context for each search, so these ledger queries read current database rows
            // and not entities cached in vm.
            KDEDBContext db = new KDEDBContext(PropGetSet.Server);
            // DateTime.TryParse parses with the current culture. Text that is no date leaves the
            // grid as it is.
            DateTime from1, to;
            if (!DateTime.TryParse(txt_from.Text, out from1) || !DateTime.TryParse(txt_to.Text, out to))
                return;
            List<GalnoTix.model.BalanceSheet> BalanceSheetList = new List<GalnoTix.model.BalanceSheet>();

            decimal? CurrentAssets = 0;
            decimal? LiabilitiesTotal = 0;
            decimal? AssetsTotal = 0;
            decimal? ProfitLoss = 0;

            // Must run before the head loop because the Current Assets row needs ClosingStock.
            // GetProfit parses the same text again with Convert.ToDateTime, which succeeds because
            // TryParse above already accepted it with the same culture.
            ProfitLoss = GetProfit(out ClosingStock);
            // Still an IQueryable, so nothing runs until a Sum. Both ends of the range are
            // included.
            var queryLedger = db.vw_ledger_tran.Where(r => r.EntryDate >= from1 && r.EntryDate <= to);
            // The order of this list is the order of the rows in the grid: Current Assets first,
            // then Loans, Capital, Current Liabilities, Fixed Assets and Salary.
            List<int> acc = new List<int>() { 1, 11, 12, 13, 3, 14 };

            // Labels for the heads other than Current Assets, which writes its own label. Each
            // value in acc has a key here, so the lookups below cannot miss.
            Dictionary<int, string> AC_Head = new Dictionary<int, string>();
            AC_Head[1] = "Current Assets";
            AC_Head[11] = "Loans (Liability)";
            AC_Head[12] = "Capital Account";
            AC_Head[13] = "Current Liabilities";
            AC_Head[3] = "Fixed Assets";
            AC_Head[14] = "Salary Account";

            foreach (var val in acc)
            {
                // Accounts whose ac_under is this head. A head with no such accounts adds no row,
                // not even a zero one.
                var query = db.vw_trailbalance_report.Where(r => r.ac_under == (long?)val);
                if (query != null && query.Count() > 0)
                {
                    // Materialised to a list so that Contains can be turned into an IN condition
                    // in the SQL.
                    var acids = query.Select(r => r.id).ToList();
                    // Each group pass below sets queryLedger1 again, so the per-group filter is
                    // what gets summed.
                    var queryLedger1 = queryLedger.Where(r => acids.Contains((long)r.AccId));
                    if (queryLedger1 != null)
                    {
                        // Running debit and credit totals over every group under this head.
                        decimal? totalDR = 0;
                        decimal? totalCR = 0;
                        // One pass for each distinct account group among the head's accounts,
                        // summing only that group's accounts (accid).
                        foreach (var acc1 in query.Select(r => r.ac_group_master).Distinct())
                        {

                            GalnoTix.model.vw_trialbalance St = new GalnoTix.model.vw_trialbalance();
                            St.Perticular = "   " + db.ac_group_master_tbl.Where(r => r.id == acc1).FirstOrDefault().name;
                            var accid = query.Where(r => r.ac_group_master == acc1).Select(r => r.id).ToList();
                            St.CR = 0;
                            St.DR = 0;
                            // Groups whose ids are in this list also carry forward a balance,
                            // taken from rows with is_clear == 1. For these groups, a cleared
                            // entry dated before From is counted, while for any other group only
                            // entries inside the range count.
                            if (new List<long>() { 1, 2, 3, 4, 5, 10, 18, 19, 21, 30 }.Contains(Convert.ToInt64(acc1)))
                            {
                                // Because of the OR, every entry dated before From is included
                                // whatever its entity_type_id. Inside the range, only
                                // entity_type_id 2 rows are taken here.
                                var queryLedger2 = db.vw_ledger_tran.Where(r => (r.EntryDate >= from1 && r.EntryDate <= to && r.entity_type_id == 2) || r.EntryDate < from1);
                                queryLedger2 = queryLedger2.Where(r => accid.Contains((long)r.AccId));
                                // The is_clear filter applies only to this carried part. The
                                // in-range rows summed later are not filtered on it.
                                decimal? suma1 = queryLedger2.Where(r => r.is_clear == 1).Sum(r => r.CR);
                                // A SQL SUM over no rows comes back as null, so both sums are set
                                // to 0 before they are added to the totals.
                                if (suma1 == null)
                                {
                                    suma1 = 0;
                                }
                                decimal? suma2 = queryLedger2.Where(r => r.is_clear == 1).Sum(r => r.DR);
                                if (suma2 == null)
                                {
                                    suma2 = 0;
                                }
                                St.CR = suma1;
                                totalCR = totalCR + suma1;
                                St.DR = suma2;
                                totalDR = totalDR + suma2;
                                // In-range rows with entity_type_id 2 were already taken above
                                // when cleared, so they are left out here to avoid counting them
                                // twice.
                                queryLedger1 = queryLedger.Where(r => r.entity_type_id != 2 && accid.Contains((long)r.AccId));
                            }
                            else
                            {
                                // Any other group: every entry of its accounts inside the range,
                                // with no opening part.
                                queryLedger1 = queryLedger.Where(r => accid.Contains((long)r.AccId));
                            }

                            // Each Sum runs as its own database query on the filter chosen above,
                            // and is null when no row matches.
                            decimal? sum1 = queryLedger1.Sum(r => r.DR);

                            decimal? sum2 = queryLedger1.Sum(r =>r.CR);
                            if (sum1 == null)
                            {
                                sum1 = 0;
                            }
                            if (sum2 == null)
                            {
                                sum2 = 0;
                            }

                            totalDR = totalDR + sum1;
                            totalCR = totalCR + (sum2);
                        }

                        // A positive headBalance is a net debit balance for the head and a negative
                        // one a net credit.
                        decimal? headBalance = totalDR - totalCR;

                        // The Current Assets head always adds a row, even when its balance is 0,
                        // because closing stock is part of it. For example, stock 500 and
                        // headBalance -800 give -300, shown as 300 under liabilities.
                        if (val == 1)           //Assets
                        {
                            BalanceSheet r = new BalanceSheet();


                            // ClosingStock is added to the current assets balance. For example,
                            // stock 500 with a balance of 300 gives 800, and with -300 gives 200.
                            if (headBalance > 0)
                            {
                                CurrentAssets = ClosingStock + headBalance;
                            }
                            else
                            {
                                CurrentAssets = ClosingStock + headBalance;
                            }
                            // A result of exactly 0 goes to the assets side.
                            if (CurrentAssets >= 0)
                            {
                                r.Assets = "Current Assets";
                                r.Amount1 = CurrentAssets;
                                AssetsTotal = AssetsTotal + CurrentAssets;
                            }
                            else
                            {
                                r.Liabilities = "Current Assets";
                                r.Amount = CurrentAssets * Sign;
                                LiabilitiesTotal = LiabilitiesTotal + (CurrentAssets * Sign);
                            }

                            BalanceSheetList.Add(r);
                        }

                        // Every other head is left out of the grid when its balance is exactly 0.
                        if (val > 1)
                        {
                            BalanceSheet r = new BalanceSheet();
                            if (headBalance != 0)
                            {
                                // A debit balance goes to assets and a credit balance goes to
                                // liabilities as a positive amount. For example, headBalance = -400
                                // shows 400 under liabilities.
                                if (headBalance > 0)
                                {
                                    r.Assets = AC_Head[val];
                                    r.Amount1 = headBalance;
                                    AssetsTotal = AssetsTotal + headBalance;
                                }
                                else
                                {
                                    r.Liabilities = AC_Head[val];
                                    r.Amount = headBalance * Sign;
                                    LiabilitiesTotal = LiabilitiesTotal + (headBalance * Sign);
                                }
                                BalanceSheetList.Add(r);
                            }
                        }
                    }
                }
            }

            // Profit sits on the liabilities side and a loss on the assets side as a positive
            // amount. For example, GetProfit returning -250 gives 250 under assets.
            BalanceSheet r1 = new BalanceSheet();
            if (ProfitLoss >= 0)
            {
                r1.Liabilities = "Profit And Loss A/c";
                r1.Amount = ProfitLoss;
                LiabilitiesTotal = LiabilitiesTotal + ProfitLoss;
            }
            else
            {
                r1.Assets = "Profit And Loss A/c";
                r1.Amount1 = ProfitLoss * Sign;
                AssetsTotal = AssetsTotal + (ProfitLoss * Sign);
            }
            BalanceSheetList.Add(r1);

            if (ProfitLoss == null)
            {
                ProfitLoss = 0;
            }
            decimal? diffOpBalance;
            // The gap between the sides is added to the smaller side so that the totals match. For
            // example, assets 1200 and liabilities 1000 give 200 on liabilities, so both become
            // 1200.
            diffOpBalance = AssetsTotal - LiabilitiesTotal;
            BalanceSheet r2 = new BalanceSheet();
            if (diffOpBalance > 0)
            {
                r2.Liabilities = "Difference in opening balances";
                r2.Amount = diffOpBalance;
                LiabilitiesTotal = LiabilitiesTotal + diffOpBalance;
            }
            else
            {
                r2.Assets = "Difference in opening balances";
                r2.Amount1 = diffOpBalance * Sign;
                // Here diffOpBalance is 0 or negative, so subtracting it adds its size. For
                // example, assets 900 and liabilities 1000 give -100, shown as 100, and
                // AssetsTotal becomes 1000. A zero difference still adds a row on the assets side.
                AssetsTotal = AssetsTotal - diffOpBalance;
            }
            BalanceSheetList.Add(r2);

            // With non-null totals, both sides of this row show the same figure after the
            // difference row.
            BalanceSheet r3 = new BalanceSheet();
            r3.Liabilities = "Total";
            r3.Amount = LiabilitiesTotal;
            r3.Assets = "Total";
            r3.Amount1 = AssetsTotal;

            BalanceSheetList.Add(r3);

            if (BalanceSheetList != null)
            {
                // A new plain List is assigned on every search, so the grid shows a snapshot and
                // does not see later changes to the list.
                grdItem.ItemsSource = BalanceSheetList;
            }
            else
                grdItem.ItemsSource = null;
        }

        /// <summary>
        /// Computes net profit (positive) or net loss (negative) for the From–To range. It values
        /// opening and closing stock, sums the trading and income or expense heads, and builds
        /// statement rows in List1. The closing stock value is returned through closingstock.
        /// </summary>
        private decimal? GetProfit(out decimal? closingstock)//out closing stock
        {
            // Weights are computed as percentages and divided back by Scale. For example, qty 30
            // out of 120 gives 25, and a rate of 40 adds 25 * 40 / 100 = 10 to the weighted rate.
            int Scale = 100;
            int Sign = -1;
            // Convert.ToDateTime throws on text it cannot parse. From btnSearch_Click it is
            // reached only after TryParse accepted both boxes.
            var from = Convert.ToDateTime(txt_from.Text);
            var to = Convert.ToDateTime(txt_to.Text);
            List<GalnoTix.model.profitandloss> List1 = new List<GalnoTix.model.profitandloss>();
            List<GalnoTix.model.profitandloss> SalesItem = new List<GalnoTix.model.profitandloss>();
            List<GalnoTix.model.profitandloss> PurchaseItem = new List<GalnoTix.model.profitandloss>();
            List<GalnoTix.model.profitandloss> DirectExpences = new List<GalnoTix.model.profitandloss>();
            List<GalnoTix.model.profitandloss> DirectIncome = new List<GalnoTix.model.profitandloss>();
            List<GalnoTix.model.profitandloss> InDirectExpences = new List<GalnoTix.model.profitandloss>();
            List<GalnoTix.model.profitandloss> InDirectIncome = new List<GalnoTix.model.profitandloss>();

            decimal? TA = 0;
            decimal? TL = 0;
            decimal? OpeningTotal = 0;
            decimal? SalesTotal = 0;
            decimal? PurchaseTotal = 0;
            decimal? ClosingTotal = 0;
            decimal? DirectExpencesTotal = 0;
            decimal? DirectIncomeTotal = 0;
            decimal? InDirectExpencesTotal = 0;
            decimal? InDirectIncomeTotal = 0;

            //for opening stock
            var queryStock = vm.stock_tran_tbl.Where(r => ((r.tran_date < from || r.entity == 0) && r.status == 1));
            // Opening stock takes status 1 rows dated before From, plus entity 0 rows of any date.
            // From each row it removes the status 2 quantity linked by self_id and dated before
            // From, then multiplies by rate_inc. For example, qty 100 with 40 linked and rate 5
            // adds 300.
            if (queryStock != null)
            {
                foreach (stock_tran_tbl items in queryStock)
                {
                    var queryopstock = vm.stock_tran_tbl.Where(r => (r.tran_date < from && r.status == 2 && r.self_id == items.id));
                    var opqty = queryopstock.Sum(r => r.qty);
                    if (opqty == null)
                    {
                        opqty = 0;
                    }
                    // This subtracts the status 2 quantity recorded against this row before the
                    // period. The result is the quantity still held at the period start. It is
                    // kept in a local, so the tracked entity in vm keeps its quantity.
                    var heldQty = items.qty - opqty;
                    OpeningTotal = OpeningTotal + (heldQty * items.rate_inc);

                }
            }

            //for closing stock
            decimal? ClStockRate = 0;
            // Closing stock is valued per distinct item that has status 1 or 3 rows up to the To
            // date.
            var queryClosingStock = vm.vw_stock_current.Where(r => r.tran_date <= to && (r.status == 1 || r.status == 3));
            foreach (var distinct_item in queryClosingStock.Select(r => r.item_master_id).Distinct())
            {
                // Status 1 quantity of the item up to To, used as the denominator for every weight
                // below.
                var queryclstock = vm.stock_tran_tbl.Where(r => (r.status == 1 && r.tran_date <= to && r.item_master_id == distinct_item));
                var closingstock1 = queryclstock.Sum(r => r.qty);
                if (closingstock1 == null)
                {
                    closingstock1 = 0;
                }
                // Reset for each item so that one item's weighted rate does not carry over into
                // the next.
                ClStockRate = 0;
                // A zero denominator would make the weight divisions throw, so such an item skips
                // the weighting entirely.
                if (closingstock1 != 0)
                {
                    // Entity 0 rows of the item up to To add their quantity share times rate_inc.
                    var compqty = vm.stock_tran_tbl.Where(r => (r.tran_date <= to && r.item_master_id == distinct_item && r.entity == 0));
                    foreach (var item in compqty)
                    {
                        decimal? ClStockQty = 0;
                        if (closingstock1 != 0)
                        {
                            decimal totalqty = 0;
                            if (item.qty != null)
                            {
                                totalqty = (decimal)item.qty;
                            }
                            ClStockQty = totalqty / closingstock1 * Scale;
                        }
                        decimal ClStkRate;
                        if (item.rate_inc != null)
                        {
                            ClStkRate = (decimal)item.rate_inc;
                        }
                        else
                        {
                            ClStkRate = 0;
                        }

                        ClStockRate = ClStockRate + (ClStockQty * ClStkRate) / Scale;
                    }

                    //for purchase
                    var querypurchase = vm.vw_purchase_report.Where(r => (r.TrDate <= to && r.Name_1 == distinct_item));
                    foreach (var items in querypurchase)
                    {
                        decimal? ClStockQty = 0;
                        if (closingstock1 != 0)
                        {
                            decimal Qty = 0;
                            if (items.Qty != null)
                            {
                                Qty = (decimal)items.Qty;
                            }
                            ClStockQty = Qty / closingstock1 * Scale;
                        }
                        decimal Rt = 0;
                        if (items.Pur_Rate != null)
                        {
                            Rt = (decimal)items.Pur_Rate;
                        }
                        ClStockRate = ClStockRate + (ClStockQty * Rt) / Scale;
                    }

                    var querydebitnote = vm.DC_tran_main_tbl.Where(r => r.tr_date <= to);
                    foreach (var main in querydebitnote)
                    {
                        var tran = vm.DC_tran_tbl.Where(r => r.DC_master_id == main.id && r.Name == distinct_item);
                        foreach (var items in tran)
                        {
                            decimal? ClStockQty = 0;
                            if (closingstock1 != 0)
                            {
                                decimal ToQty = 0;
                                if (items.remaining_qty != null)
                                {
                                    ToQty = (decimal)items.remaining_qty;
                                }
                                ClStockQty = ToQty / closingstock1 * Scale;
                            }
                            var rt = 0;
                            ClStockRate = ClStockRate + (ClStockQty * rt) / Scale;
                        }
                    }

                    // Purchase return lines for the item are weighted the same way, but their
                    // share is negated with Sign, so returns lower the rate. For example, 12
                    // returned out of 120 at rate 40 subtracts 4.
                    var queryRetun = vm.PR_tran_main_tbl.Where(r => r.tr_date <= to);
                    foreach (var s in queryRetun)
                    {
                        var tran = vm.PR_tran_tbl.Where(r => r.PR_master_id == s.id && r.Name == distinct_item);
                        foreach (var item in tran)
                        {
                            decimal? ClStockQty = 0;
                            if (closingstock1 != 0)
                            {
                                decimal Qty;
                                if (item.Qty != null)
                                {
                                    Qty = (decimal)item.Qty;
                                }
                                else
                                {
                                    Qty = 0;
                                }
                                ClStockQty = Qty / closingstock1 * Scale;
                            }
                            ClStockQty = ClStockQty * Sign;
                            decimal returnRate;
                            if (item.Pur_Rate != null)
                            {
                                returnRate = (decimal)item.Pur_Rate;
                            }
                            else
                            {
                                returnRate = 0;
                            }
                            ClStockRate = ClStockRate + (ClStockQty * returnRate) / Scale;
                        }
                    }
                }
                // Closing value is the item's quantity on hand at the To date times its accumulated
                // weighted rate. When the received quantity is zero, the rate stays 0 and nothing is added.
                ClosingTotal = ClosingTotal + (PropGetSet.StockOnHand(vm, distinct_item, to) * ClStockRate);
            }

            // In-range ledger entries used for the six profit and loss heads below.
            var query2 = vm.vw_ledger_tran.Where(r => r.EntryDate >= from && r.EntryDate <= to);
            // The if chain below maps these heads to PurchaseTotal, SalesTotal,
            // DirectExpencesTotal, DirectIncomeTotal, InDirectExpencesTotal and
            // InDirectIncomeTotal.
            foreach (var val in new List<int> { 7, 9, 5, 8, 6, 10 })
            {
                var query = vm.vw_trailbalance_report.Where(r => r.ac_under == (long?)val);
                if (query != null && query.Count() > 0)
                {
                    var acids = query.Select(r => r.id).ToList();
                    var queryLedger1 = query2.Where(r => acids.Contains((long)r.AccId));
                    decimal? suma1 = 0;
                    decimal? suma2 = 0;
                    if (queryLedger1 != null)
                    {
                        suma1 = queryLedger1.Sum(r => r.DR);
                        suma2 = queryLedger1.Sum(r => r.CR);

                        if (suma1 == null)
                        {
                            suma1 = 0;
                        }
                        if (suma2 == null)
                        {
                            suma2 = 0;
                        }

                        // Only the size of the net balance is kept, not its direction. For
                        // example, DR 300 and CR 500 give -200, stored as 200.
                        decimal? totalDR = (suma1 - suma2);
                        if (totalDR < 0)
                        {
                            totalDR = totalDR * Sign;
                        }

                        if (val == 7)
                        {
                            PurchaseTotal = totalDR;
                        }
                        if (val == 9)
                        {
                            SalesTotal = totalDR;
                        }
                        if (val == 5)
                        {
                            DirectExpencesTotal = totalDR;
                        }
                        if (val == 8)
                        {
                            DirectIncomeTotal = totalDR;
                        }
                        if (val == 6)
                        {
                            InDirectExpencesTotal = totalDR;
                        }
                        if (val == 10)
                        {
                            InDirectIncomeTotal = totalDR;
                        }
                    }

                    // Per-group detail rows are built only when chkDetails is unchecked. IsChecked
                    // is bool?, so an indeterminate (null) state also skips them.
                    if (chkDetails.IsChecked == false)
                    {
                        var acc = query.Select(r => r.ac_group_master).Distinct();
                        foreach (var acc1 in acc)
                        {
                            var accid = query.Where(r => r.ac_group_master == acc1).Select(r => r.id).ToList();
                            var queryLedger = query2.Where(r => accid.Contains((long)r.AccId));
                            if (queryLedger != null)
                            {
                                profitandloss row = new profitandloss();
                                // Loaded into memory first. The in-memory Sum over decimal? skips
                                // nulls and gives 0 for an empty list.
                                var ledgerList = queryLedger.ToList();

                                decimal? DRtotal = ledgerList.Sum(r => r.DR);
                                decimal? CRtotal = ledgerList.Sum(r => r.CR);

                                if (DRtotal == null)
                                {
                                    DRtotal = 0;
                                }
                                if (CRtotal == null)
                                {
                                    CRtotal = 0;
                                }

                                decimal? bal1 = DRtotal - CRtotal;
                                if (bal1 < 0)
                                {
                                    bal1 = bal1 * Sign;
                                }

                                // Income heads fill the right column (Perticular1/Amount1) and
                                // expense heads the left. Groups whose amount is 0 are not listed.
                                if (val == 9 || val == 8 || val == 10)
                                {
                                    row.Perticular1 = "   " + vm.ac_group_master_tbl.Where(r => r.id == acc1).FirstOrDefault().name;
                                    row.Amount1 = bal1;

                                    if (row.Amount1 > 0)
                                    {
                                        if (val == 9)
                                        {
                                            SalesItem.Add(row);
                                        }
                                        else if (val == 8)
                                        {
                                            DirectIncome.Add(row);
                                        }
                                        else
                                        {
                                            if (val == 10)
                                            {
                                                InDirectIncome.Add(row);
                                            }
                                        }
                                    }
                                }
                                if (val == 7 || val == 5 || val == 6)
                                {
                                    row.Perticular = "   " + vm.ac_group_master_tbl.Where(r => r.id == acc1).FirstOrDefault().name;
                                    row.Amount = bal1;
                                    if (row.Amount > 0)
                                    {
                                        if (val == 7)
                                        {
                                            PurchaseItem.Add(row);
                                        }
                                        else if (val == 5)
                                        {
                                            DirectExpences.Add(row);
                                        }
                                        else
                                        {
                                            if (val == 6)
                                            {
                                                InDirectExpences.Add(row);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Each List1 row pairs a debit item (Perticular/Amount) with a credit item
            // (Perticular1/Amount1), so one row fills both columns of the statement.
            profitandloss r1 = new profitandloss();
            r1.Perticular = "Opening Stock";
            r1.Amount = OpeningTotal;
            r1.Perticular1 = "Sales Accounts";
            r1.Amount1 = SalesTotal;
            List1.Add(r1);

            if (SalesItem.Count() > 0)
            {
                List1.AddRange(SalesItem);
            }

            profitandloss r2 = new profitandloss();
            r2.Perticular = "Purchase Accounts";
            r2.Amount = PurchaseTotal;
            r2.Perticular1 = "Closing Stock";
            r2.Amount1 = ClosingTotal;
            List1.Add(r2);

            if (PurchaseItem.Count() > 0)
            {
                List1.AddRange(PurchaseItem);
            }

            profitandloss r3 = new profitandloss();
            r3.Perticular = "Direct Expenses";
            r3.Amount = DirectExpencesTotal;
            r3.Perticular1 = "Direct Incomes";
            r3.Amount1 = DirectIncomeTotal;
            List1.Add(r3);

            if (DirectExpences.Count() > 0)
            {
                List1.AddRange(DirectExpences);
            }
            if (DirectIncome.Count() > 0)
            {
                List1.AddRange(DirectIncome);
            }

            // expenseSide is the debit side of the trading part (opening stock, purchases, direct
            // expenses). incomeSide is the credit side (sales, closing stock, direct income).
            decimal? expenseSide = DirectExpencesTotal + PurchaseTotal + OpeningTotal;
            decimal? incomeSide = DirectIncomeTotal + ClosingTotal + SalesTotal;
            TA = expenseSide;
            TL = incomeSide;
            // grossResult is gross profit when zero or above and gross loss when below. For
            // example, incomeSide 1000 and expenseSide 800 give grossResult = 200.
            decimal? grossResult = incomeSide - expenseSide;

            profitandloss r4 = new profitandloss();
            // A gross profit is placed on the debit side so that both sides end on the same total.
            // A gross loss goes to the credit side as a positive figure.
            if (grossResult >= 0)
            {
                r4.Perticular = "Gross Profit";
                r4.Amount = grossResult;
                expenseSide = expenseSide + grossResult;
                TA = TA + grossResult;
            }
            else
            {
                r4.Perticular1 = "Gross Loss";
                r4.Amount1 = grossResult * Sign;
                incomeSide = incomeSide + (grossResult * Sign);
                TL = grossResult * Sign;
            }
            List1.Add(r4);

            profitandloss r7 = new profitandloss();
            r7.Perticular = "";
            r7.Amount = expenseSide;
            r7.Perticular1 = " ";
            r7.Amount1 = incomeSide;
            List1.Add(r7);

            decimal? netProfit = 0;
            decimal? netLoss = 0;

            // The second section starts from gross profit or gross loss and nets it with the
            // indirect heads.
            if (grossResult >= 0)
            {
                profitandloss r5 = new profitandloss();
                r5.Perticular = "Indirect Expenses";
                r5.Amount = InDirectExpencesTotal;
                r5.Perticular1 = "Gross Profit";
                r5.Amount1 = grossResult;
                List1.Add(r5);


                if (InDirectExpences.Count() > 0)
                {
                    List1.AddRange(InDirectExpences);
                }

                profitandloss r6 = new profitandloss();
                r6.Perticular = "Net Profit";
                // For example, gross profit 200, indirect income 50 and indirect expenses 120 give
                // a net profit of 130.
                netProfit = grossResult + InDirectIncomeTotal;
                netProfit = netProfit - InDirectExpencesTotal;
                r6.Amount = netProfit;
                r6.Perticular1 = "Indirect Incomes";
                r6.Amount1 = InDirectIncomeTotal;
                List1.Add(r6);

                if (InDirectIncome.Count() > 0)
                {
                    List1.AddRange(InDirectIncome);
                }

                TA = InDirectExpencesTotal + netProfit;
                TL = grossResult + InDirectIncomeTotal;
            }
            else
            {
                profitandloss r5 = new profitandloss();
                r5.Perticular = "Gross Loss";
                r5.Amount = grossResult * Sign;
                r5.Perticular1 = "Indirect Incomes";
                r5.Amount1 = InDirectIncomeTotal;
                List1.Add(r5);


                if (InDirectIncome.Count() > 0)
                {
                    List1.AddRange(InDirectIncome);
                }

                profitandloss r6 = new profitandloss();
                r6.Perticular = "Indirect Expenses";
                r6.Amount = InDirectExpencesTotal;
                r6.Perticular1 = "Net Loss";
                // For example, a gross result of -100 becomes 100. Adding indirect expenses 60 and
                // taking off indirect income 30 gives a net loss of 130.
                netLoss = (grossResult * Sign) + InDirectExpencesTotal;
                netLoss = netLoss - InDirectIncomeTotal;
                r6.Amount1 = netLoss;
                List1.Add(r6);
                TA = InDirectExpencesTotal + (grossResult * Sign);
                TL = netLoss + InDirectIncomeTotal;

                if (InDirectExpences.Count() > 0)
                {
                    List1.AddRange(InDirectExpences);
                }
            }
            profitandloss r8 = new profitandloss();
            r8.Perticular = "Total";
            r8.Amount = TA;
            r8.Perticular1 = "Total";
            r8.Amount1 = TL;
            List1.Add(r8);
            // Set on every path, so the caller always gets the closing stock value along with the
            // result.
            closingstock = ClosingTotal;
            // A net loss is returned negated, so the caller only checks the sign. netProfit itself
            // can also be negative: gross 50, indirect income 0 and indirect expenses 80 return
            // -30.
            if (grossResult >= 0)
            {
                return netProfit;
            }
            else
            {
                return netLoss * Sign;
            }
        }

        /// <summary>
        /// Each change to the text reruns the full search, with all of its database queries.
        /// </summary>
        private void txtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        /// <summary>
        /// Picking a date from the calendar refreshes the report at once. Text typed directly is
        /// used on the next search.
        /// </summary>
        private void txt_from_CalendarClosed(object sender, RoutedEventArgs e) // start
        {
            btnSearch_Click(null, null);
        }
        private void txt_to_CalendarClosed(object sender, RoutedEventArgs e) //end
        {
            btnSearch_Click(null, null);
        }
        private void grdItem_KeyUp(object sender, KeyEventArgs e) //grdItem key press
        {
        }
        private void grdItem_AutoGeneratingColumn(object sender, AutoGeneratingColumnArgs e)
        {
        }

        /// <summary>
        /// Clearing Handled lets Return keep routing to the other handlers and to the focused
        /// control.
        /// </summary>
        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                e.Handled = false;
            }
        }

        private void Window_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                e.Handled = false;
            }
        }

        /// <summary>
        /// Runs the same search as btnSearch_Click. The null arguments do not matter because that
        /// method never reads them.
        /// </summary>
        private void btn_search_Click(object sender, RoutedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        private void cmb_Liabilities_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        /// <summary>
        /// Replaces this control in its parent with a new instance, which resets the dates to their
        /// defaults and creates a new vm context. The parent must be a ContentControl, or the cast
        /// throws.
        /// </summary>
        private void btn_clear_Click(object sender, RoutedEventArgs e)
        {
            ((ContentControl)this.Parent).Content = new UCBalancesheetReport();
        }
        /// <summary>
        /// Confirming leaves the report by putting a new UCHomePage into the same ContentControl
        /// parent.
        /// </summary>
        private void Grid_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                if (MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                {
                    ((ContentControl)this.Parent).Content = new UCHomePage();
                }
            }
        }

        private void print_Click(object sender, RoutedEventArgs e)
        {
            // Prints the grid with the From and To text exactly as it appears in the boxes.
            PropGetSet.PrintSetting(grdItem, "Balance Sheet Report", txt_from.Text, txt_to.Text, true, true,50,0, PrintOrientation.Portrait);
        }

        /// <summary>
        /// Exports the grid's View, so the sorting and filtering shown on screen carry over.
        /// Default export options are used, and the result is passed to
        /// clsExportToExcel.ExportExcel.
        /// </summary>
        private void ExcelExport_Click(object sender, RoutedEventArgs e)
        {
            ExcelExportingOptions excelOptions = new ExcelExportingOptions();
            clsExportToExcel.ExportExcel(grdItem.ExportToExcel(grdItem.View, excelOptions));
        }

        /// <summary>
        /// Toggling details reruns the search because GetProfit reads chkDetails while it builds
        /// its rows.
        /// </summary>
        private void chkDetails_Click(object sender, RoutedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        private void cmb_perticular_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {

        }
    }

}
