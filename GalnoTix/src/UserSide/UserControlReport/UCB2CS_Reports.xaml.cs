/*
 * Builds a GST B2CS summary. It reads lines from the vw_b2bcs_report view for a date range and an
 * optional e-commerce GSTIN, groups them per invoice and tax rate, and shows one summed row per
 * group in grdItem, with overall totals in labels. btnSearch_Click runs the query and the
 * grouping, calls sumgst for each group to build a row and add to the running totals, then passes
 * the totals to sum. The date pickers, the search box, focus loss and the search button all rerun
 * that same search. Clear and Escape put a new control into the parent ContentControl, and print
 * and export work from the grid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using GalnoTix.model_cs;
using Syncfusion.UI.Xaml.Grid;
using System.Data.Entity;
using Syncfusion.Windows.Tools.Controls;
using System.Data.OleDb;
using System.Data;
using Microsoft.Win32;
using Syncfusion.UI.Xaml.Grid.Converter;
using System.Drawing.Printing;

namespace GalnoTix.UserSide.UserControlReport
{
    /// <summary>
    /// Interaction logic for UCB2CS_Reports.xaml
    /// </summary>
    public partial class UCB2CS_Reports : UserControl
    {
        /// <summary>
        /// One database context serves every query on this screen for the control's lifetime. A
        /// clear builds a new control, which opens a new context on PropGetSet.Server.
        /// </summary>
        KDEDBContext vm = new KDEDBContext(PropGetSet.Server);
        public UCB2CS_Reports()
        {
            InitializeComponent();

            // The date range defaults to 1 April of the current year through 31 March of the next,
            // written in the current culture's short date format.
            string Fromyear = new DateTime(PropGetSet.CurrentYear, 4, 1).ToShortDateString();
            txt_from.Text = Fromyear;

            string Toyear = new DateTime(PropGetSet.CurrentYear + 1, 3, 31).ToShortDateString();
            txt_to.Text = Toyear;
            grdItem.SelectionController = new GridSelectionControllerExt(grdItem);
            // Escape is caught in the preview phase, before child controls see the key.
            this.PreviewKeyDown += new KeyEventHandler(HandleEsc);
        }
        void HandleEsc(object sender, KeyEventArgs e)
        {
            if ((e.Key == Key.Escape) && (MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes))
            {
                // Confirming only resets the shared petty cash id to 0; this handler does not
                // leave the screen.
                PropGetSet.petty_cash_main_id = 0;
            }
        }
        /// <summary>
        /// Writes the given counts and totals straight into the summary labels. A null total shows
        /// as an empty label.
        /// </summary>
        private void sum(int receipents, int totolInoices, decimal? totalInoiceValue, decimal? totalTaxableValue, decimal? totalCessAmount, decimal? totalCGSTAmount, decimal? totalSGSTAmount, decimal? totalIGSTAmount)
        {
            lblTotalRecords.Content = receipents;
            lblTotalInvoices.Content = totolInoices;
            lblInvoiceValue.Content = totalInoiceValue;
            lblTaxableValue.Content = totalTaxableValue;
            lblTotalCess.Content = totalCessAmount;
            lblTotalCGST.Content = totalCGSTAmount;
            lblTotalSGST.Content = totalSGSTAmount;
            lblTotalIGST.Content = totalIGSTAmount;
        }
        private void grdItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {



        }
        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            // The picker text is parsed with the current culture, in which the constructor writes
            // the defaults.
            DateTime from, to;
            // If either date fails to parse, the method returns before touching the grid or
            // labels, so the previous results stay on screen.
            if (!DateTime.TryParse(txt_from.Text, out from) || !DateTime.TryParse(txt_to.Text, out to))
                return;
            // Collects one summary row per invoice and rate; it becomes the grid's ItemsSource at
            // the end.
            var report = new List<vw_b2bcs_report>() { };
            // Only rows with cust_supp_type 1 or 4, or no party type (the Cash ledger), with an invoice
            // value of at most 250000 are kept, the same parties as B2CL. Both date ends are inclusive.
            var item = from r in vm.vw_b2bcs_report where (r.cust_supp_type == (long)CustSupp.Customer || r.cust_supp_type == 4 || r.cust_supp_type == null) && (r.InvoiceValue <= 250000) && r.InvoiceDate >= @from && r.InvoiceDate <= to select r;

            // The check uses the untrimmed text but the filter uses the trimmed value, so a box
            // holding only spaces keeps just rows whose E_Com_GSTIN is an empty string.
            if (txt_search.Text != "")
            {
                item = from r in item where r.E_Com_GSTIN == txt_search.Text.Trim() select r;
            }

            // ToList runs the query once. Each invoice (master_id and kind) then appears once, in
            // invoice-date order.
            var distinct_list = (from r in item.OrderBy(r => r.InvoiceDate).ToList() select new { r.master_id, r.entity_type }).Distinct();

            if (distinct_list == null) { return; }

            // The totals start at zero, not null, so that adding to them gives a number. A null
            // invoice value from the query would still turn its total into null.
            decimal? overallInvoiceValue = new decimal?(0);
            decimal? overallTotalTaxable = new decimal?(0);
            decimal? overallTotalCess = new decimal?(0);
            decimal? overallTotalCGST = new decimal?(0);
            decimal? overallTotalSGST = new decimal?(0);
            decimal? overallTotalIGST = new decimal?(0);
            // One pass per invoice; the invoice's rows are added to report in this loop's order.
            foreach (var distinct_item in distinct_list)
            {
                // calcution of tax rate

                var listitem = item.Where(r => r.master_id == distinct_item.master_id && r.entity_type == distinct_item.entity_type);
                if (listitem != null)
                {
                    // Each distinct rate on the invoice becomes its own row; for example, an
                    // invoice with lines at 5% and 18% gives two rows.
                    var distinctRate = listitem.Select(r => r.Rate).Distinct();

                    if (distinctRate != null)
                    {
                        foreach (var rateitem in distinctRate)
                        {
                            // These totals restart at zero for each rate, so a row's sums cover
                            // only the lines at that rate.
                            decimal? totalInvoiceValue = new decimal?(0);
                            decimal? totalTaxableValue = new decimal?(0);
                            decimal? toalCess = new decimal?(0);
                            decimal? totalCGST = new decimal?(0);
                            decimal? totalSGST = new decimal?(0);
                            decimal? totalIGST = new decimal?(0);
                            var distinctGSTIN = listitem.Select(r => r.E_Com_GSTIN).Distinct();
                            if (distinctGSTIN != null)
                            {
                                // Count sends its own query. With no GSTIN values at all, sumgst
                                // is still called once.
                                if (distinctGSTIN.Count() == 0)
                                {
                                    totalInvoiceValue = new decimal?(0);
                                    totalTaxableValue = new decimal?(0);
                                    toalCess = new decimal?(0);
                                    totalCGST = new decimal?(0);
                                    totalSGST = new decimal?(0);
                                    totalIGST = new decimal?(0);
                                    sumgst(report, ref overallTotalTaxable, ref overallTotalCess, ref overallTotalCGST, ref overallTotalSGST, ref overallTotalIGST, listitem, rateitem, ref totalInvoiceValue, ref totalTaxableValue, ref toalCess, ref totalCGST, ref totalSGST, ref totalIGST);
                                }
                                else
                                {
                                    totalInvoiceValue = new decimal?(0);
                                    totalTaxableValue = new decimal?(0);
                                    toalCess = new decimal?(0);
                                    totalCGST = new decimal?(0);
                                    totalSGST = new decimal?(0);
                                    totalIGST = new decimal?(0);
                                    foreach (var dis_GSTIN in distinctGSTIN)
                                    {
                                        sumgst(report, ref overallTotalTaxable, ref overallTotalCess, ref overallTotalCGST, ref overallTotalSGST, ref overallTotalIGST, listitem, rateitem, ref totalInvoiceValue, ref totalTaxableValue, ref toalCess, ref totalCGST, ref totalSGST, ref totalIGST);
                                    }

                                }
                            }
                        }
                    }
                    // Invoice value is added once per invoice, outside the rate loop; every line
                    // repeats it.
                    overallInvoiceValue = overallInvoiceValue + listitem.Max(r => r.InvoiceValue);
                }
            }
            // The grid shows the new list in place of the old one, so each search replaces the
            // rows instead of adding to them.
            grdItem.ItemsSource = report;
            // Both count labels receive 0; only the value totals come from the loop above.
            sum(0, 0, overallInvoiceValue, overallTotalTaxable, overallTotalCess, overallTotalCGST, overallTotalSGST, overallTotalIGST); ;

        }

        /// <summary>
        /// Builds one summary row for a single invoice at a single rate. It adds that row to the
        /// report and adds its tax amounts to the overall totals. For example, two lines at 18% with
        /// taxable values 100 and 50 give one row with taxable value 150.
        /// </summary>
        private static void sumgst(List<vw_b2bcs_report> report, ref decimal? overallTotalTaxable, ref decimal? overallTotalCess, ref decimal? overallTotalCGST, ref decimal? overallTotalSGST, ref decimal? overallTotalIGST, IQueryable<vw_b2bcs_report> listitem, decimal? rateitem, ref decimal? totalInvoiceValue, ref decimal? totalTaxableValue, ref decimal? toalCess, ref decimal? totalCGST, ref decimal? totalSGST, ref decimal? totalIGST)
        {
            // Every Sum below, plus FirstOrDefault and First, is a separate database query over
            // this filter.
            var summryRate = listitem.Where(r => r.Rate == rateitem);
            var summarydata = new vw_b2bcs_report();
            // In LINQ to Entities, Sum over a nullable column gives null when no value is present,
            // and ?? 0 keeps that from turning the running total into null. For example, lines
            // with CessAmount null and null add 0 and not null.
            toalCess = toalCess + (summryRate.Sum(r => r.CessAmount) ?? 0);
            totalCGST = totalCGST + (summryRate.Sum(r => r.CGSTAmount) ?? 0);
            totalSGST = totalSGST + (summryRate.Sum(r => r.SGSTAmount) ?? 0);
            totalIGST = totalIGST + (summryRate.Sum(r => r.IGSTAmount) ?? 0);
            totalTaxableValue = totalTaxableValue + (summryRate.Sum(r => r.TaxableValue) ?? 0);
            // The invoice value comes from the first line only, since every line of an invoice
            // carries the same value.
            totalInvoiceValue = totalInvoiceValue + summryRate.FirstOrDefault().InvoiceValue;

            // The first line at this rate is the source for the row's other fields. The amount
            // fields set next replace whatever that call wrote into them.
            PropGetSet.CopyPropertyValues(summryRate.First(), summarydata);
            summarydata.TaxableValue = totalTaxableValue;
            summarydata.CessAmount = toalCess;
            summarydata.CGSTAmount = totalCGST;
            summarydata.SGSTAmount = totalSGST;
            summarydata.IGSTAmount = totalIGST;
            summarydata.InvoiceValue = totalInvoiceValue;
            report.Add(summarydata);
            // The overall totals grow by this row's sums, which the caller passed in starting at
            // zero for the rate.
            overallTotalTaxable = overallTotalTaxable + totalTaxableValue;
            overallTotalCess = overallTotalCess + toalCess;
            overallTotalCGST = overallTotalCGST + totalCGST;
            overallTotalSGST = overallTotalSGST + totalSGST;
            overallTotalIGST = overallTotalIGST + totalIGST;
        }

        /// <summary>
        /// Handles column generation for the Syncfusion grid. It hides the key and type columns
        /// placeid, id, entity_type, cust_supp_type and master_id.
        /// </summary>
        private void grdItem_AutoGeneratingColumn(object sender, AutoGeneratingColumnArgs e)
        {
            if (e.Column.MappingName == "placeid" || e.Column.MappingName == "id" || e.Column.MappingName == "entity_type" || e.Column.MappingName == "cust_supp_type" || e.Column.MappingName == "master_id")
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Handles the same event shape for a standard WPF DataGrid and hides the same five columns
        /// by property name.
        /// </summary>
        private void grdItem_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            if (e.PropertyName == "placeid" || e.PropertyName == "id" || e.PropertyName == "entity_type" || e.PropertyName == "cust_supp_type" || e.PropertyName == "master_id")
            {
                e.Cancel = true;
            }
            if (e.PropertyName == "InvoiceDate")
            {
                (e.Column as System.Windows.Controls.DataGridTextColumn).Binding.StringFormat = "dd-MM-yyyy";
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Every keystroke in the search box reruns the full query. btnSearch_Click never reads its
        /// arguments, so passing null for both is fine.
        /// </summary>
        private void txtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        /// <summary>
        /// Closing either calendar reruns the search with the dates now shown in the pickers.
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

        /// <summary>
        /// For Enter this clears any Handled flag that an earlier handler set, so the key keeps
        /// routing to the controls below.
        /// </summary>
        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {

            if (e.Key == Key.Return)
            {
                e.Handled = false;


            }
        }

        /// <summary>
        /// Clears Handled for Enter on key release too, as the key-down handler does.
        /// </summary>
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
        /// Leaving the control reruns the search, even if nothing changed.
        /// </summary>
        private void cmb_perticular_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        /// <summary>
        /// "Clear" resets the screen by putting a new UCB2CS_Reports into the parent. This requires
        /// the parent to be a ContentControl.
        /// </summary>
        private void btn_clear_Click(object sender, RoutedEventArgs e)
        {
            (this.Parent as System.Windows.Controls.ContentControl).Content = new UCB2CS_Reports();
        }

        /// <summary>
        /// After confirmation, the parent's content becomes the home page. As with Clear, the
        /// parent must be a ContentControl.
        /// </summary>
        private void Grid_PreviewKeyUp(object sender, KeyEventArgs e)
        {

            if (e.Key == Key.Escape)
            {
                if (MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                {
                    (this.Parent as System.Windows.Controls.ContentControl).Content = new UCHomePage();

                }
            }
        }

        /// <summary>
        /// A null picker text is passed on as an empty string, so the print helper always receives
        /// non-null dates.
        /// </summary>
        private void print_Click(object sender, RoutedEventArgs e)
        {
            string from = txt_from.Text != null ? txt_from.Text : "";
            string to = txt_to.Text != null ? txt_to.Text : "";
            PropGetSet.PrintSetting(grdItem: grdItem, reportName: "GST R1 B2B Report", fromDate: from, toDate: to);
        }

        private void ExcelExport_Click(object sender, RoutedEventArgs e)
        {
            // Default options are used. The export takes the grid's current view, so the file
            // holds the rows as the grid shows them.
            ExcelExportingOptions excelOptions = new ExcelExportingOptions();
            clsExportToExcel.ExportExcel(grdItem.ExportToExcel(grdItem.View, excelOptions));

        }

    }
}
