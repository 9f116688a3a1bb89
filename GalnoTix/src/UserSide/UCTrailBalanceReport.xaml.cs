/*
 * Builds a trial balance for the date range in txt_from and txt_to and shows it in grdItem, which
 * can also be printed or exported to Excel. The constructor fills both boxes with the financial
 * year. btnSearch_Click does all the work in one pass: it walks ac_under_tbl in sequence order,
 * adds a header row per entry with its group rows beneath, then a difference row when the debit
 * and credit totals disagree, then a Total row. Most input handlers just re-run btnSearch_Click
 * with null arguments, so it must never read sender or e. Every run queries through the single vm
 * context held by the control.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using GalnoTix.model_cs;
using Syncfusion.UI.Xaml.Grid;
using System.Windows.Input;
using Syncfusion.UI.Xaml.Grid.Converter;
using Microsoft.Win32;
using GalnoTix.model;
using System.Data.SqlTypes;

namespace GalnoTix.UserSide
{
    public partial class UCTrailBalanceReport : UserControl
    {
        /// <summary>
        /// Created once per control instance from PropGetSet.Server and reused by every report run;
        /// btn_clear_Click gets a fresh one by building a new control.
        /// </summary>
        KDEDBContext vm = new KDEDBContext(PropGetSet.Server);
        public UCTrailBalanceReport()
        {
            InitializeComponent();
            // Sets the default range to the financial year, 1 April of CurrentYear to 31 March of
            // the next year, written in the current culture's short date format, which
            // DateTime.TryParse later reads back.
            string yearstring = new DateTime(PropGetSet.CurrentYear, 4, 1).ToShortDateString();
            txt_from.Text = yearstring;
            string yearstring1 = new DateTime(PropGetSet.CurrentYear + 1, 3, 31).ToShortDateString();
            txt_to.Text = yearstring1;
            grdItem.SelectionController = new GridSelectionControllerExt(grdItem);
            grdItem.PreviewKeyDown += GrdItem_PreviewKeyDown;
            this.PreviewKeyDown += HandleEsc;
        }

        /// <summary>
        /// On Escape with a Yes answer this only resets PropGetSet.petty_cash_main_id to 0;
        /// swapping the control out is done in Grid_PreviewKeyUp, which asks its own question.
        /// </summary>
        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                if (MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question,
                    MessageBoxResult.No) == MessageBoxResult.Yes)
                {
                    PropGetSet.petty_cash_main_id = 0;
                }
            }
        }
        
        /// <summary>
        /// The count includes header, detail, difference and Total rows, so it is a row count, not
        /// an account count.
        /// </summary>
        private void sum(List<vw_trialbalance> items)
        {
            lblTotalRecords.Content = items.Count();
        }

        private void GrdItem_PreviewKeyDown(object sender, KeyEventArgs e)
        {
        }
        private void grdItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            // Multiplying a negative net by -1 turns a net credit into a positive CR amount.
            int sign = -1;
            DateTime from, to;
            // If either date fails to parse, the grid keeps whatever it showed before.
            if (!DateTime.TryParse(txt_from.Text, out from) || !DateTime.TryParse(txt_to.Text, out to))
                return;
            var a = new
            {
                from = from,
                to = to
            };
            // These queries are deferred and run when enumerated; the sequence column fixes the
            // order of header rows in the report.
            var act = vm.ac_under_tbl.OrderBy(r => r.sequence);
            var acctran = vm.vw_ledger_tran.Where(r => r.EntryDate >= a.from && r.EntryDate <= a.to);

            List<vw_trialbalance> item = new List<vw_trialbalance>();
            // dbcr is declared outside the loop and only the entry with id 1 adds to it; the
            // opening stock row reads it after the header has used it.
            decimal? totaldr = 0, totalcr = 0,dbcr=0;

            if (act != null)
            {
                foreach (var i in act)
                {
                    var acs = vm.vw_trailbalance_report.Where(r => r.ac_under == i.id);
                    // Entries with no accounts in vw_trailbalance_report add no row and nothing to
                    // the totals.
                    if (acs != null && acs.Count() > 0)
                    {
                        var acids = acs.Select(r => r.id).ToList();
                        var headerLedger = acctran.Where(r => acids.Contains((long)r.AccId));
                        if (headerLedger != null)
                        {
                            var headerRow = new vw_trialbalance();
                            headerRow.Perticular = i.name;
                            headerRow.DR = 0;
                            headerRow.CR = 0;

                            // Opening stock: each stock_tran_tbl row with entity 0 or dated before
                            // the range, status 1 or 3, is reduced by the qty of earlier status 2
                            // or 3 rows whose self_id points to it, then valued at its rate.
                            // Example: qty 10, rate 5, linked rows totalling 4 gives (10 - 4) * 5
                            // = 30 added to dbcr.
                            if (i.id == 1)
                            {
                                var opening = vm.stock_tran_tbl.Where(r => (r.entity == 0 || r.tran_date < a.from) && (r.status == 1 || r.status == 3));
                                if (opening != null)
                                {
                                    foreach (var open in opening)
                                    {
                                        var sales = vm.stock_tran_tbl.Where(r => r.tran_date < a.from && (r.status==2||r.status==3) && r.self_id == open.id).Sum(r => r.qty) ?? 0;
                                        var diff = open.qty - sales;
                                        dbcr = dbcr + diff * open.rate;
                                    }
                                    headerRow.DR = (headerRow.DR ?? 0) + dbcr ?? 0;
                                }
                            }
                            // The header is added before its groups are computed; its DR and CR
                            // are filled in later through the same object reference, so it still
                            // shows the final figures above its groups.
                            item.Add(headerRow);
                            if (i.id == 1)
                            {
                                var openingStockRow = new vw_trialbalance();
                                openingStockRow.Perticular = "   Opening Stock";
                                openingStockRow.DR = dbcr;
                                openingStockRow.CR = 0;
                                // Detail rows appear only when IsChecked is exactly false; checked
                                // or indeterminate leaves just the header rows.
                                if (chkDetails.IsChecked == false)
                                {
                                    if (openingStockRow.CR > 0 || openingStockRow.DR > 0)
                                    {
                                        item.Add(openingStockRow);
                                    }
                                }
                            }
                            foreach (var groupId in acs.Select(r => r.ac_group_master).Distinct())
                            {
                                var groupRow = new vw_trialbalance();
                                // The three-space prefix is what the Total row uses to skip detail
                                // rows, so changing it changes the totals.
                                groupRow.Perticular = ("   " + vm.ac_group_master_tbl.Where(r => r.id == groupId).FirstOrDefault().name);
                                var acs1 = acs.Where(r => r.ac_group_master == groupId).ToList();
                                var acids1 = acs1.Select(r => r.id).ToList();
                                groupRow.CR = 0;
                                groupRow.DR = 0;

                                var groupLedger = acctran;
                                // For groups in this fixed list, the starting figure is the
                                // separate CR and DR sums of is_clear == 1 entries that are either
                                // before the range or inside it with entity_type_id 2. In-range
                                // entries with any other entity_type_id are then netted on top.
                                // All other groups net every in-range entry of their accounts.
                                if (new List<long> { 1, 2, 3, 4, 5, 10, 18, 19, 21, 30 }.Contains(Convert.ToInt64(groupId)))
                                {
                                    var cleared = vm.vw_ledger_tran.Where(r => (r.EntryDate >= a.from && r.EntryDate <= a.to && r.entity_type_id == 2) || r.EntryDate < a.from);
                                    cleared = cleared.Where(r => acids1.Contains((long)r.AccId));
                                    decimal cr1 = cleared.Where(r => r.is_clear == 1).Sum(r => r.CR) ?? 0; decimal dr1 = cleared.Where(r => r.is_clear == 1).Sum(r => r.DR) ?? 0;
                                    groupRow.CR = cr1;
                                    groupRow.DR = dr1;
                                    groupLedger = acctran.Where(r => r.entity_type_id != 2 && acids1.Contains((long)r.AccId));
                                }
                                else
                                {
                                    groupLedger = groupLedger.Where(r => acids1.Contains((long)r.AccId));
                                }

                                if (groupLedger != null)
                                {
                                    var groupLedgerRows = groupLedger.ToList();
                                    // Net is DR minus CR. Example: DR 500, CR 800 gives -300, so
                                    // the else branch adds 300 to CR. A net of exactly 0 also
                                    // takes the else branch and adds nothing.
                                    decimal diff= (groupLedgerRows.Sum(r => r.DR) ?? 0) - (groupLedgerRows.Sum(r => r.CR) ?? 0);
                                    
                                    if (diff > 0)
                                    {
                                        groupRow.DR = groupRow.DR + diff;
                                        groupRow.CR = groupRow.CR + 0;
                                        // The header takes the whole group row, including any
                                        // cleared starting figures, not just the net, so a group
                                        // can push both DR and CR of its header.
                                        headerRow.DR = headerRow.DR + groupRow.DR;
                                        headerRow.CR = headerRow.CR + groupRow.CR;
                                    }
                                    else
                                    {
                                        groupRow.DR = groupRow.DR + 0;
                                        groupRow.CR = groupRow.CR + (diff * sign);
                                        headerRow.CR = headerRow.CR + groupRow.CR;
                                        headerRow.DR = headerRow.DR + groupRow.DR;
                                    }
                                    if (chkDetails.IsChecked == false)
                                    {
                                        if (groupRow.CR > 0 || groupRow.DR > 0)
                                        {
                                            item.Add(groupRow);
                                        }
                                    }
                                }
                            }
                            // A header is dropped from the grid only after all its groups are
                            // processed; it still passes through the totals below, adding zero.
                            if (headerRow.DR == 0 & headerRow.CR == 0)
                            {
                                item.Remove(headerRow);
                            }
                            totaldr = totaldr + (headerRow.DR ?? 0);
                            totalcr = totalcr + (headerRow.CR ?? 0);
                        }
                    }
                }
            }
            // The gap goes on the smaller side so the Total row balances. Example: totaldr 1000
            // and totalcr 700 give CR 300 and DR null, so both totals come to 1000; a null side is
            // ignored by Sum.
            if (totalcr != totaldr)
            {
                item.Add(new vw_trialbalance
                {
                    Perticular = "Difference In Opening Balance",
                    CR = (totaldr - totalcr) > 0 ? (totaldr - totalcr) : null,
                    DR = (totaldr - totalcr) <= 0 ? (totalcr - totaldr) : null
                });
            }
            if (act != null)
            {
                // This sums the header rows and the difference row. The group and opening stock
                // detail rows (indented) are already counted in their header.
                item.Add(new vw_trialbalance   
                {
                    Perticular = "Total",
                    CR = item.Where(r => !r.Perticular.StartsWith("   ")).Sum(r => r.CR),
                    DR = item.Where(r => !r.Perticular.StartsWith("   ")).Sum(r => r.DR)
                });

                // A new list is bound on every run, so the grid always shows a full rebuild and
                // never an update.
                grdItem.ItemsSource = item;
                sum(item);
            }
            else
            {
                grdItem.ItemsSource = null;
            }
        }

        private void grdItem_AutoGeneratingColumn(object sender, AutoGeneratingColumnArgs e)
        {
            // The cast assumes the generated column is a GridTextColumn.
            if (e.Column.MappingName == "Perticular")
            {
                (e.Column as GridTextColumn).TextWrapping = TextWrapping.Wrap;
                (e.Column as GridTextColumn).MinimumWidth = 350;
            }
            // These audit columns are hidden by cancelling their generation, matched by exact
            // mapping name.
            if (e.Column.MappingName == "status" || e.Column.MappingName == "insert_date"
                || e.Column.MappingName == "modified_date" || e.Column.MappingName == "modified_by")
            {
                e.Cancel = true;
            }

        }

        /// <summary>
        /// Each text change rebuilds the whole report; the report reads only the two date boxes and
        /// chkDetails.
        /// </summary>
        private void txtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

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

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Marking Return as not handled lets the key keep routing to other handlers.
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

        private void cmb_perticular_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        private void btn_clear_Click(object sender, RoutedEventArgs e)
        {
            // Assumes the control is hosted directly in a ContentControl. A new instance resets
            // the dates to the financial year default and clears the grid.
            var dg = this.Parent as ContentControl;
            dg.Content = new UCTrailBalanceReport();
        }

        private void Grid_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                if (MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question,
                    MessageBoxResult.No) == MessageBoxResult.Yes)
                {
                    var dg = this.Parent as ContentControl;
                    // On Yes the parent's content is replaced by the home page, which drops this
                    // control and its context.
                    dg.Content = new UCHomePage();
                }
            }
        }
        private void print_Click(object sender, RoutedEventArgs e)
        {
            // The printout uses the date box texts as typed, not the parsed dates.
            PropGetSet.PrintSetting(grdItem, "Trial Balance Report", txt_from.Text, txt_to.Text, true, true, 50, 0, PrintOrientation.Landscape);
        }

        private void ExcelExport_Click(object sender, RoutedEventArgs e)
        {
            Syncfusion.UI.Xaml.Grid.Converter.ExcelExportingOptions excelOptions = new Syncfusion.UI.Xaml.Grid.Converter.ExcelExportingOptions();
            // Exports the grid's current view, so it includes the difference and Total rows and
            // follows the detail setting.
            clsExportToExcel.ExportExcel(grdItem.ExportToExcel(grdItem.View, excelOptions));
        }

        private void chkDetails_Click(object sender, RoutedEventArgs e)
        {
            // Toggling detail rows needs a full rebuild, because hidden rows are never added to
            // the list.
            btnSearch_Click(null, null);
        }
    }
}
