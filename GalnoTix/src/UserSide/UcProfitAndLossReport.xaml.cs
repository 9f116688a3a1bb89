/*
 * Builds a profit and loss statement for a chosen date range and shows it in a Syncfusion grid,
 * with print and Excel export. btnSearch_Click does all the work, and the date pickers, the
 * details checkbox, the search text box and a focus change all run it again with null arguments.
 * It values opening stock from stock transactions before the From date. It values closing stock as
 * a quantity-weighted rate times stock on hand at the To date, and totals six ledger groups from
 * vw_ledger_tran. Each profitandloss row holds a left pair (Perticular, Amount) and a right pair
 * (Perticular1, Amount1), added in statement order so both sides end on matching totals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using GalnoTix.model;
using System.Windows.Input;
using GalnoTix.model_cs;
using System.Data;
using Syncfusion.XlsIO;
using System.Data.Entity;
using Syncfusion.UI.Xaml.Grid.Converter;
using Path = System.IO.Path;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCProfitAndLossReport.xaml
    /// </summary>
    public partial class UCProfitAndLossReport : UserControl
    {
        /// <summary>
        /// A context opened for the life of the control, using the server from PropGetSet.
        /// btnSearch_Click opens its own context on each run instead of reading through this one.
        /// </summary>
        KDEDBContext vm = new KDEDBContext(PropGetSet.Server);
        public UCProfitAndLossReport()
        {
            InitializeComponent();
            // The default period is the financial year from 1 April of CurrentYear to 31 March of
            // the next year, written in the current culture's short date format.
            String year_from = new DateTime(PropGetSet.CurrentYear, 4, 1).ToShortDateString();
            txt_from.Text = year_from;
            String year_to = new DateTime(PropGetSet.CurrentYear + 1, 3, 31).ToShortDateString();
            txt_to.Text = year_to;
            // Replaces the grid's default selection controller with GridSelectionControllerExt
            // before any rows are loaded.
            grdItem.SelectionController = new GridSelectionControllerExt(grdItem);
            grdItem.PreviewKeyDown += GrdItem_PreviewKeyDown;
            // Escape is caught during the preview phase, so this handler sees it before child
            // controls such as the grid or the date pickers.
            this.PreviewKeyDown += new KeyEventHandler(HandleEsc);
        }

        /// <summary>
        /// On Escape and a Yes answer, the only effect is to reset the shared
        /// PropGetSet.petty_cash_main_id to 0. Grid_PreviewKeyUp handles the switch back to the
        /// home page.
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
        /// Shows the number of trial balance rows passed in on lblTotalRecords.
        /// </summary>
        private void sum(List<vw_trialbalance> items)
        {
            lblTotalRecords.Content = (items.Count());

        }

        private void GrdItem_PreviewKeyDown(object sender, KeyEventArgs e)
        {
        }

        private void grdItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Recomputes the whole report from the database for the two picker dates and replaces the
        /// grid's ItemsSource. It reads no sender or event data, which is why other handlers can
        /// call it with null arguments.
        /// </summary>
        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            // precision scales each quantity share by 100 and the rate step divides by 100 again,
            // so the net weight of a row is its quantity divided by item_qty.
            int precision = 100;
            // sign is -1. It flips negative balances and losses to positive amounts and makes
            // purchase-return rows subtract.
            var sign = -1;
            // An anonymous object holding the range, so the LINQ queries below read from and to as
            // plain captured members.
            var dt_data = new { from = DateTime.Now, to = DateTime.Now };
            var _dbcontext = new KDEDBContext(PropGetSet.Server);
            // DateTime.TryParse reads the picker text using the current culture. Text that is empty
            // or cannot be parsed leaves the grid as it is.
            DateTime from, to;
            if (!DateTime.TryParse(txt_from.Text, out from) || !DateTime.TryParse(txt_to.Text, out to))
                return;
            dt_data = new { from = from, to = to };
            // _right collects the finished grid rows in order. The six lists that follow hold the
            // indented per-group breakdown rows, which are spliced in after their headline rows.
            var _right = new List<profitandloss>();
            var sale_account = new List<profitandloss>();
            var direct_incomes = new List<profitandloss>();
            var direct_expences = new List<profitandloss>();
            var purchase_account = new List<profitandloss>();
            var indirect_income = new List<profitandloss>();
            var indirect_expense = new List<profitandloss>();

            //for opening and closing stock
            decimal? opening_stock = 0,
    closing_stock = 0;

            // Stock-in rows (status 1) dated before the From date, plus every row with entity 0
            // whatever its date, make up the opening stock.
            var old_q = _dbcontext.stock_tran_tbl.Where(r => (r.tran_date < dt_data.from
|| r.entity == 0)
&& r.status == 1);
            if (old_q != null)
            {
                foreach (var item in old_q)
                {
                    // Subtracts the status-2 rows that point back to this receipt through self_id
                    // and are dated before the From date. An empty sum becomes 0. For example, a
                    // receipt of 10 at rate_inc 5 with 3 picked adds 7 × 5 = 35.
                    decimal? pick_qty = _dbcontext.stock_tran_tbl.Where(r => r.tran_date < dt_data.from
                        && r.status == 2
                        && r.self_id == item.id).Sum(r => r.qty) ?? 0;
                    // This changes qty on the loaded entity only in memory. Nothing in this method
                    // saves the context.
                    item.qty = item.qty - pick_qty;
                    opening_stock = opening_stock + (item.qty * item.rate_inc);

                }
            }

            // for current stock
            var current_stock = _dbcontext.vw_stock_current.Where(r => r.tran_date <= dt_data.to
                && (r.status == 1 || r.status == 3));
            // Each item with a status 1 or 3 row in vw_stock_current on or before the To date is
            // valued once.
            foreach (var distinct_item in current_stock.Select(r => r.item_master_id).Distinct())
            {
                // item_qty is the item's total status-1 quantity up to the To date. It is the
                // denominator for every weight in the loops below.
                decimal item_qty = _dbcontext.stock_tran_tbl
                    .Where(r => r.status == 1
                        && r.tran_date <= dt_data.to
                        && r.item_master_id == distinct_item).Sum(r => r.qty) ?? 0;
                decimal closing_value = 0;
                if (item_qty != 0)
                {
                    // Rows with entity 0 add their rate_inc weighted by their share of item_qty.
                    // For example, with item_qty 10, a row of qty 4 at 50 adds 50 × 40 / 100 = 20,
                    // and a row of qty 6 at 60 adds 36, so closing_value is 56.
                    foreach (var der in _dbcontext.stock_tran_tbl
     .Where(r => r.tran_date <= dt_data.to
     && r.item_master_id == distinct_item
     && r.entity == 0))
                    {
                        decimal qt = 0;
                        if (item_qty != 0)
                        {
                            qt = der.qty ?? 0;
                            qt = (qt / item_qty) * precision;
                        }

                        decimal rate = der.rate_inc ?? 0;
                        rate = ((rate * qt) / precision) + closing_value;

                        closing_value = rate;
                    }
                    // Purchase report rows for the item up to the To date add Pur_Rate weighted
                    // the same way, building on the running closing_value.
                    foreach (var pr_pick in _dbcontext.vw_purchase_report
                    .Where(r => r.TrDate <= dt_data.to && r.Name_1 == distinct_item))
                    {
                        decimal qt = 0;
                        if (item_qty != 0)
                        {
                            qt = pr_pick.Qty ?? 0;
                            qt = (qt / item_qty) * precision;
                        }

                        decimal rate = pr_pick.Pur_Rate ?? 0;
                        rate = ((rate * qt) / precision) + closing_value;

                        closing_value = rate;
                    }
                    // Walks delivery challan headers up to the To date and their lines for this
                    // item.
                    foreach (var dc_list in _dbcontext.DC_tran_main_tbl
                    .Where(r => r.tr_date <= dt_data.to))
                    {
                        foreach (var dc_tran in _dbcontext.DC_tran_tbl
                        .Where(r => r.DC_master_id == dc_list.id && r.Name == distinct_item))
                        {
                            decimal qt = 0;
                            if (item_qty != 0)
                            {
                                qt = dc_tran.remaining_qty ?? 0;
                                qt = (qt / item_qty) * precision;
                            }
                            int c = 0;
                            decimal rate = (qt * c);
                            rate = (rate / precision) + closing_value;

                            closing_value = rate;
                        }
                    }
                    // Walks purchase return headers up to the To date and their lines for this
                    // item. Each line is weighted by its Qty share like the rows above.
                    foreach (var prr in _dbcontext.PR_tran_main_tbl
                    .Where(r => r.tr_date <= dt_data.to))
                    {
                        foreach (var pr_tran in _dbcontext.PR_tran_tbl
                        .Where(r => r.PR_master_id == prr.id && r.Name == distinct_item))
                        {
                            decimal qt = 0;
                            if (item_qty != 0)
                            {
                                qt = pr_tran.Qty ?? 0;
                                qt = (qt / item_qty) * precision;
                            }
                            // Multiplying by sign (-1) makes each purchase-return row pull the
                            // weighted rate down instead of up.
                            qt = qt * sign;

                            decimal rate = (pr_tran.Pur_Rate ?? 0);
                            rate = ((rate * qt) / precision) + closing_value;

                            closing_value = rate;
                        }
                    }

                }
                // closing_value builds up as a quantity-weighted rate per unit across the loops
                // above, and is then multiplied by the quantity on hand at the To date. An item whose
                // status-1 quantity sums to zero skips the loops and adds nothing.
                closing_stock = closing_stock + (PropGetSet.StockOnHand(_dbcontext, distinct_item, dt_data.to) * closing_value);
            }

            // The six group totals start at 0, so a group with no accounts still adds 0 to the
            // sums further down.
            decimal? purchase_total = 0, sales_total = 0, direct_expenses_total = 0, direct_incomes_total = 0, indirect_expenses_total = 0, indirect_incomes_total = 0;
            // Only ledger entries with EntryDate from the From date to the To date, both ends
            // included, count towards the groups.
            var q = _dbcontext.vw_ledger_tran.Where(r => r.EntryDate >= dt_data.from && r.EntryDate <= dt_data.to);
            // These are ac_under values: 7 fills purchase_total (Purchase Accounts), 9 sales_total
            // (Sales Accounts), 5 direct_expenses_total (Direct Expenses), 8 direct_incomes_total
            // (Direct Incomes), 6 indirect_expenses_total (Indirect Expenses) and 10
            // indirect_incomes_total (Indirect Incomes).
            var acid = new[] { 7, 9, 5, 8, 6, 10 }.ToList();

            foreach (var val in acid)
            {
                // Finds the accounts placed under this group. A group with no accounts is skipped
                // and its total stays 0.
                var ac_under_id = _dbcontext.vw_trailbalance_report.Where(r => r.ac_under == val);
                if (ac_under_id == null || ac_under_id.Count() <= 0)
                    continue;
                var acids = ac_under_id.Select(r => r.id).ToList();
                // AccId is cast to long so it can be matched against the id list taken from the
                // report view.
                var left = q.Where(r => acids.Contains((long)r.AccId));

                decimal? opDR = 0, opCR = 0;
                decimal? opening_bal = 0;
                if (left != null)
                {
                    // DR and CR are summed over all entries of the group, and a null sum from an
                    // empty set becomes 0. For example, DR 1000 and CR 1500 give -500, which is
                    // turned into 500.
                    opDR = left.Sum(r => r.DR);
                    opCR = left.Sum(r => r.CR);
                    opDR = (opDR ?? 0);
                    opCR = (opCR ?? 0);
                    opening_bal = opDR - opCR;
                    if (opening_bal < 0)
                    {
                        // A credit-heavy balance is flipped by sign so that every group total is
                        // non-negative, whichever side the group sits on.
                        opening_bal = opening_bal * sign;
                    }

                    // The group id decides which named total receives the balance.
                    if (val == 7)
                    {
                        purchase_total = opening_bal;
                    }
                    if (val == 9)
                    {
                        sales_total = opening_bal;
                    }
                    if (val == 5)
                    {
                        direct_expenses_total = opening_bal;
                    }
                    if (val == 8)
                    {
                        direct_incomes_total = opening_bal;
                    }
                    if (val == 6)
                    {
                        indirect_expenses_total = opening_bal;
                    }
                    if (val == 10)
                    {
                        indirect_incomes_total = opening_bal;
                    }
                }
                // When Details is not ticked, each account group under this ac_under gets its own
                // indented row. IsChecked == false is not true for an indeterminate (null) state,
                // so that state skips the breakdown.
                if (chkDetails.IsChecked == false)
                {
                    foreach (var acc in ac_under_id.Select(r => r.ac_group_master).Distinct())
                    {
                        // Account ids for one ac_group_master, so the balance covers only that
                        // group's ledger entries in the date range.
                        var accid = ac_under_id.Where(r => r.ac_group_master == acc).Select(r => r.id).ToList();
                        var left1 = q.Where(r => accid.Contains((long)r.AccId));
                        if (left1 != null)
                        {
                            // The entries are loaded into memory before DR and CR are summed.
                            var all = left1.ToList();
                            opDR = all.Sum(r => r.DR);
                            opCR = all.Sum(r => r.CR);
                            opDR = (opDR ?? 0);
                            opCR = (opCR ?? 0);
                            var balance = (opDR - opCR);
                            if (balance < 0)
                                balance = balance * sign;
                            // Income groups (sales, direct and indirect incomes) go in the right
                            // column, Perticular1 and Amount1.
                            if (val == 9 || val == 8 || val == 10)
                            {
                                var left_open_bl = new profitandloss();
                                // The three leading spaces indent the group name under its
                                // headline. FirstOrDefault(...).name expects a matching group
                                // master to exist.
                                left_open_bl.Perticular1 = "   " + _dbcontext.ac_group_master_tbl.FirstOrDefault(r => r.id == acc).name;
                                left_open_bl.Amount1 = balance;
                                // Groups whose balance is zero are left out of the breakdown.
                                if (left_open_bl.Amount1 > 0)
                                {
                                    if (val == 9)
                                        sale_account.Add(left_open_bl);
                                    else if (val == 8)
                                        direct_incomes.Add(left_open_bl);
                                    else if (val == 10)
                                        indirect_income.Add(left_open_bl);
                                }
                            }
                            // Expense groups (purchase, direct and indirect expenses) go in the
                            // left column, Perticular and Amount.
                            if (val == 7 || val == 5 || val == 6)
                            {
                                var right_open_bl = new profitandloss();

                                right_open_bl.Perticular = "   " + _dbcontext.ac_group_master_tbl.FirstOrDefault(r => r.id == acc).name;
                                right_open_bl.Amount = balance;
                                if (right_open_bl.Amount > 0)
                                {
                                    if (val == 7)
                                        purchase_account.Add(right_open_bl);
                                    else if (val == 5)
                                        direct_expences.Add(right_open_bl);
                                    else if (val == 6)
                                        indirect_expense.Add(right_open_bl);
                                }
                            }
                        }
                    }
                }
            }


            // The first row pairs Opening Stock on the left with Sales Accounts on the right,
            // followed by the sales breakdown.
            var items = new profitandloss();
            items.Perticular = "Opening Stock";
            items.Amount = opening_stock;

            items.Perticular1 = "Sales Accounts";
            items.Amount1 = sales_total;
            _right.Add(items);
            if (sale_account.Count() > 0)
            {
                _right.AddRange(sale_account);
            }

            // The second row pairs Purchase Accounts on the left with Closing Stock on the right,
            // followed by the purchase breakdown.
            var item2 = new profitandloss();
            item2.Perticular = "Purchase Accounts";
            item2.Amount = purchase_total;

            item2.Perticular1 = "Closing Stock";
            item2.Amount1 = closing_stock;
            _right.Add(item2);
            if (purchase_account.Count() > 0)
            {
                _right.AddRange(purchase_account);
            }

            // The third row pairs Direct Expenses with Direct Incomes. Both breakdowns follow,
            // expenses first.
            var item3 = new profitandloss();
            item3.Perticular = "Direct Expenses";
            item3.Amount = direct_expenses_total;

            item3.Perticular1 = "Direct Incomes";
            item3.Amount1 = direct_incomes_total;
            _right.Add(item3);
            if (direct_expences.Count() > 0)
            {
                _right.AddRange(direct_expences);
            }
            if (direct_incomes.Count() > 0)
            {
                _right.AddRange(direct_incomes);
            }

            // The trading section: left is direct expenses plus purchases plus opening stock,
            // right is direct incomes plus closing stock plus sales, and total_cls is right minus
            // left.
            decimal? left_tot = ((direct_expenses_total ?? 0) + (purchase_total ?? 0) + (opening_stock ?? 0));
            decimal? right_tot = (direct_incomes_total ?? 0) + (closing_stock ?? 0) + (sales_total ?? 0);
            decimal? total_cls = (right_tot ?? 0) - (left_tot ?? 0);

            var item6_other = new profitandloss();
            // A gross profit goes on the left so that both sides match. For example, right 1200
            // and left 1000 give a Gross Profit of 200 and both totals become 1200. A loss of 100
            // (right 900, left 1000) instead goes on the right as 100, raising right_tot to 1000.
            // A zero result counts as profit.
            if (total_cls >= 0)
            {
                item6_other.Perticular = "Gross Profit";
                item6_other.Amount = total_cls;
                left_tot = left_tot + total_cls;
            }
            else
            {
                item6_other.Perticular1 = "Gross Loss";
                item6_other.Amount1 = (total_cls * sign);
                right_tot = right_tot + (total_cls * sign);
            }
            _right.Add(item6_other);
            // A subtotal row with blank captions carries the balanced trading totals on both
            // sides.
            var item5 = new profitandloss();
            item5.Perticular = "";
            item5.Amount = left_tot;
            item5.Perticular1 = " ";
            item5.Amount1 = right_tot;
            _right.Add(item5);


            // Profit case: the gross profit is carried down on the right against indirect expenses
            // on the left.
            if (total_cls >= 0)
            {
                var item9_indirect_expenses = new profitandloss();
                item9_indirect_expenses.Perticular = "Indirect Expenses";
                item9_indirect_expenses.Amount = indirect_expenses_total;

                item9_indirect_expenses.Perticular1 = "Gross Profit";
                item9_indirect_expenses.Amount1 = total_cls;
                _right.Add(item9_indirect_expenses);
                if (indirect_expense.Count() > 0)
                {
                    _right.AddRange(indirect_expense);
                }
                var item7_np = new profitandloss();
                item7_np.Perticular = "Net Profit";
                decimal? _net_profit = 0;
                // Net profit is gross profit plus indirect incomes minus indirect expenses. For
                // example, 200 + 50 − 80 = 170. The Total row then shows 80 + 170 = 250 on the
                // left and 200 + 50 = 250 on the right.
                if (total_cls >= 0 && indirect_incomes_total != null)
                {
                    _net_profit = total_cls + indirect_incomes_total;
                }
                decimal? total = _net_profit - indirect_expenses_total;
                item7_np.Amount = total;

                item7_np.Perticular1 = "Indirect Incomes";
                item7_np.Amount1 = indirect_incomes_total;
                _right.Add(item7_np);
                if (indirect_income.Count() > 0)
                {
                    _right.AddRange(indirect_income);
                }
                left_tot = (indirect_expenses_total ?? 0) + (total ?? 0);
                right_tot = total_cls + indirect_incomes_total;
            }
            else
            {
                // Loss case: the gross loss is carried down on the left as a positive amount, with
                // indirect incomes on the right.
                var item4 = new profitandloss();
                item4.Perticular = "Gross Loss";
                item4.Amount = (total_cls * sign);

                item4.Perticular1 = "Indirect Incomes";
                item4.Amount1 = indirect_incomes_total;
                _right.Add(item4);
                if (indirect_income.Count() > 0)
                {
                    _right.AddRange(indirect_income);
                }
                var item5_lop = new profitandloss();
                item5_lop.Perticular = "Indirect Expenses";
                item5_lop.Amount = indirect_expenses_total;
                item5_lop.Perticular1 = "Net Loss";
                var res = (total_cls * sign);
                // Net loss is gross loss plus indirect expenses minus indirect incomes. For
                // example, 100 + 30 − 20 = 110, so the Total row shows 30 + 100 = 130 on the left
                // and 110 + 20 = 130 on the right.
                decimal? total = (res ?? 0) + (indirect_expenses_total ?? 0) - (indirect_incomes_total ?? 0);
                item5_lop.Amount1 = total;
                _right.Add(item5_lop);

                left_tot = indirect_expenses_total + ((total_cls * sign));
                right_tot = total + indirect_incomes_total;
                // In the loss case the indirect expense breakdown comes after the Net Loss row
                // rather than straight after its headline.
                if (indirect_expense.Count() > 0)
                {
                    _right.AddRange(indirect_expense);
                }
            }
            // The last row shows the final totals of both sides, which the arithmetic above makes
            // equal.
            var item6 = new profitandloss();
            item6.Perticular = "Total";
            item6.Amount = left_tot;

            item6.Perticular1 = "Total";
            item6.Amount1 = right_tot;

            _right.Add(item6);

            if (_right != null)
            {
                // Setting ItemsSource to a new list replaces whatever the previous run showed.
                grdItem.ItemsSource = _right;

            }
            else
                grdItem.ItemsSource = null;
        }

        /// <summary>
        /// Typing in the search box recomputes the whole report.
        /// </summary>
        private void txtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        /// <summary>
        /// Picking a new From date refreshes the report at once. A date that cannot be parsed
        /// leaves the grid unchanged.
        /// </summary>
        private void txt_from_CalendarClosed(object sender, RoutedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        private void txt_to_CalendarClosed(object sender, RoutedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        private void grdItem_KeyUp(object sender, KeyEventArgs e)
        {
        }
        private void grdItem_AutoGeneratingColumn(object sender, Syncfusion.UI.Xaml.Grid.AutoGeneratingColumnArgs e)
        {
        }
        /// <summary>
        /// Setting Handled to false on Return lets the key keep routing to the focused control and
        /// its parents.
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


        private void btn_search_Click(object sender, RoutedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        /// <summary>
        /// Leaving this control recomputes the report, the same as the search button.
        /// </summary>
        private void cmb_perticular_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        /// <summary>
        /// Clear swaps this screen for a fresh profit and loss report. It requires Parent to be a
        /// ContentControl, because the cast is used without a check.
        /// </summary>
        private void btn_clear_Click(object sender, RoutedEventArgs e)
        {
            (this.Parent as ContentControl).Content = new UCProfitAndLossReport();
        }

        /// <summary>
        /// Escape and a Yes answer replace the parent ContentControl's content with the home page.
        /// The cast assumes the parent is a ContentControl.
        /// </summary>
        private void Grid_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                if (MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                {
                    var DC = (this.Parent as System.Windows.Controls.ContentControl);
                    DC.Content = new UCHomePage();
                }
            }

        }

        private void print_Click(object sender, RoutedEventArgs e)
        {
            // Prints the grid titled "Profit and Loss Report", with the From and To texts passed
            // along. The remaining layout arguments are handled by PropGetSet.PrintSetting.
            PropGetSet.PrintSetting(grdItem, "Profit and Loss Report", txt_from.Text, txt_to.Text, true, true, 50, 0, Syncfusion.UI.Xaml.Grid.PrintOrientation.Portrait);
        }

        private void ExcelExport_Click(object sender, RoutedEventArgs e)
        {
            ExcelExportingOptions excelOptions = new ExcelExportingOptions();
            // Exports the grid's current view, including the breakdown rows, into a workbook and
            // passes it to clsExportToExcel.ExportExcel.
            clsExportToExcel.ExportExcel(grdItem.ExportToExcel(grdItem.View, excelOptions));
        }

        /// <summary>
        /// Ticking or clearing Details reruns the report so that the breakdown rows appear or
        /// disappear.
        /// </summary>
        private void chkDetails_Click(object sender, RoutedEventArgs e)
        {
            btnSearch_Click(null, null);
        }
    }
}
