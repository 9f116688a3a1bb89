/*
 * Builds a GST R2 report from the vw_gst_r2_report view for a date range, optionally narrowed to
 * one GSTIN. It shows one grid row per invoice and tax rate, and fills totals labels. Many events
 * re-run the same search by calling btnSearch_Click(null, null), which rebuilds the grid and
 * totals. Choosing a row by click or Enter stores its master_id in the static
 * PropGetSet.Purchase_tran_main_id. The control then replaces its parent ContentControl's content
 * with a UCPurchaseTran. Clear, Escape and row opening all assume the Parent is a ContentControl.
 */
using GalnoTix.model;
using GalnoTix.model_cs;
using Syncfusion.UI.Xaml.Grid;
using Syncfusion.UI.Xaml.Grid.Converter;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GalnoTix.UserSide.UserControlReport
{
    /// <summary>
    /// Interaction logic for UCB2BULReport.xaml
    /// </summary>
    public partial class UCB2BULReport : UserControl
    {
        /// <summary>
        /// One context per control instance, connected through PropGetSet.Server. Every search
        /// builds its queries on it, and they run only when counted, summed or enumerated.
        /// </summary>
        KDEDBContext vm = new KDEDBContext(PropGetSet.Server);

        public UCB2BULReport()
        {
            InitializeComponent();
            // The default range runs from 1 April of CurrentYear to 31 March of the next year. For
            // example, CurrentYear 2023 gives 1 April 2023 to 31 March 2024, written in the current
            // culture's short date format.
            string dt1 = new DateTime(PropGetSet.CurrentYear, 4, 1).ToShortDateString();
            txt_from.Text = dt1;
            string dt2 = new DateTime(PropGetSet.CurrentYear + 1, 3, 31).ToShortDateString();
            txt_to.Text = dt2;
            grdItem.SelectionController = new GridSelectionControllerExt(grdItem);
            // PreviewKeyDown tunnels, so Escape reaches HandleEsc before child controls can handle
            // it.
            this.PreviewKeyDown += HandleEsc;
        }

        private void HandleEsc(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                // Defaults to No. Only a Yes answer resets PropGetSet.petty_cash_main_id to 0, and
                // the view stays open.
                if (MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo,
                    MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                {
                    PropGetSet.petty_cash_main_id = 0;
                }
            }
        }

        /// <summary>
        /// Copies the search totals into the summary labels. The nullable decimals are shown as
        /// they are.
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
            Object selectedItem = grdItem.SelectedItem;

            if (selectedItem == null)
            {
                return;
            }

            string id = (selectedItem as vw_gst_r2_report).master_id.ToString();

            // ClickCount is at least 1 for any press, so a single left click already opens the
            // selected invoice.
            if (e.ClickCount > 0)
            {
                if (id == "")
                { return; }
                else
                {

                    // The shared id is set before UCPurchaseTran is constructed, so it is in place
                    // when the new view is created.
                    PropGetSet.Purchase_tran_main_id = Convert.ToInt64(id);

                    (this.Parent as ContentControl).Content = new UCPurchaseTran();
                }
            }
        }


        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            DateTime from, to;
            // If either date text fails to parse, the search returns early and leaves the grid and
            // labels as they were.
            if (!DateTime.TryParse(txt_from.Text, out from) || !DateTime.TryParse(txt_to.Text, out to))
                return;

            List<vw_gst_r2_report> myList = new List<vw_gst_r2_report>();

            // Both ends of the range are inclusive, and only rows with cust_supp_type 1 are kept.
            var gst_r2_query = from r in vm.vw_gst_r2_report
                                   where r.cust_supp_type == 1 && r.InvoiceDate >= @from && r.InvoiceDate <= to
                                   select r;

            // An empty box skips this filter. Otherwise the trimmed text must equal GSTIN or
            // E_Com_GSTIN exactly.
            if (txt_search.Text != "")
            {
                gst_r2_query = from r in gst_r2_query
                                   where r.GSTIN == txt_search.Text.Trim() || r.E_Com_GSTIN == txt_search.Text.Trim()
                                   select r;
            }

            // Each master_id identifies one invoice. Its lines are grouped below, one output row
            // per distinct Rate.
            var distinct_item = (from r in gst_r2_query
                                 orderby r.InvoiceDate ascending
                                 select r.master_id).Distinct();

            if (distinct_item == null)
            {
                return;
            }

            // Counts distinct GSTIN values over all filtered lines, not per invoice.
            int receipents = (from r in gst_r2_query
                              select r.GSTIN).Distinct().Count();

            int totolInoices = distinct_item.Count();

            decimal? totalInoiceValue = 0;
            decimal? totalTaxableValue = 0;
            decimal? totalCessAmount = 0;
            decimal? totalCGSTAmount = 0;
            decimal? totalSGSTAmount = 0;
            decimal? totalIGSTAmount = 0;

            // Each invoice issues its own queries against the context. A wide range therefore
            // means many round trips.
            foreach (var di in distinct_item)
            {
                var mywhere = from r in gst_r2_query
                              where r.master_id == di
                              select r;

                if (mywhere != null)
                {
                    var distinct_rate = (from r in mywhere
                                        select r.Rate).Distinct();

                    if(distinct_rate != null)
                    {
                        foreach (var rateitem in distinct_rate)
                        {
                            // Reset for every rate, so each output row carries only the sums of
                            // its own rate group.
                            decimal? TaxableValue = 0;
                            decimal? CessAmount = 0;
                            decimal? CGSTAmount = 0;
                            decimal? SGSTAmount = 0;
                            decimal? IGSTAmount = 0;

                            var WhereRate = mywhere.Where(r => r.Rate == rateitem);
                            if(WhereRate != null)
                            {
                                vw_gst_r2_report vw_gst_r2_report1 = new vw_gst_r2_report();

                                // The ?? 0 keeps a null sum from turning the totals null. For
                                // example, two 18% lines with taxable 100 and 50 and CGST 9 and
                                // 4.5 give one row with taxable 150 and CGST 13.5.
                                CessAmount = CessAmount + ((from x in WhereRate select x.CessAmount).Sum() ?? 0);
                                CGSTAmount = CGSTAmount + ((from x in WhereRate select x.CGSTAmount).Sum() ?? 0);
                                SGSTAmount = SGSTAmount + ((from x in WhereRate select x.SGSTAmount).Sum() ?? 0);
                                IGSTAmount = IGSTAmount + ((from x in WhereRate select x.IGSTAmount).Sum() ?? 0);
                                TaxableValue = TaxableValue + ((from x in WhereRate select x.TaxableValue).Sum() ?? 0);

                                // The first line of the group is the template, so fields such as
                                // GSTIN, date, Rate and InvoiceValue come from it. The five
                                // amounts are then overwritten with the group sums.
                                PropGetSet.CopyPropertyValues(WhereRate.First(), vw_gst_r2_report1);

                                vw_gst_r2_report1.TaxableValue = TaxableValue;
                                vw_gst_r2_report1.CessAmount = CessAmount;
                                vw_gst_r2_report1.CGSTAmount = CGSTAmount;
                                vw_gst_r2_report1.SGSTAmount = SGSTAmount;
                                vw_gst_r2_report1.IGSTAmount = IGSTAmount;

                                myList.Add(vw_gst_r2_report1);

                                // Grand totals add the per-rate sums, so they match the sum of the
                                // grid rows.
                                totalTaxableValue = totalTaxableValue + TaxableValue;
                                totalCessAmount = totalCessAmount + CessAmount;
                                totalCGSTAmount = totalCGSTAmount + CGSTAmount;
                                totalSGSTAmount = totalSGSTAmount + SGSTAmount;
                                totalIGSTAmount = totalIGSTAmount + IGSTAmount;
                            }
                        }
                    }

                    // Invoice value is added once per invoice, outside the rate loop; every line of
                    // that invoice repeats it, whatever the rate.
                    totalInoiceValue = totalInoiceValue + (from r in mywhere select r.InvoiceValue).Max();
                }
            }
            // A new list replaces the previous results each time.
            grdItem.ItemsSource = myList;

            sum(receipents, totolInoices, totalInoiceValue, totalTaxableValue, totalCessAmount,
                totalCGSTAmount, totalSGSTAmount, totalIGSTAmount);
        }

        /// <summary>
        /// This handler serves the Syncfusion grid's column generation. It hides the key and
        /// bookkeeping columns.
        /// </summary>
        private void grdItem_AutoGeneratingColumn(object sender, AutoGeneratingColumnArgs e)
        {
            if (e.Column.MappingName == "master_id" || e.Column.MappingName == "id"
            || e.Column.MappingName == "modified_date"
            || e.Column.MappingName == "cust_supp_type")
            {
                e.Cancel = true;
                return;
            }
        }

        /// <summary>
        /// This handler serves the WPF DataGrid's column generation. It hides the same columns and
        /// formats InvoiceDate as day-month-year.
        /// </summary>
        private void grdItem_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            if (e.PropertyName == "master_id" || e.PropertyName == "id"
                || e.PropertyName == "modified_date"
                || e.PropertyName == "cust_supp_type")
            {
                e.Cancel = true;
                return;
            }
            if (e.PropertyName == "InvoiceDate")
            {
                (e.Column as DataGridTextColumn).Binding.StringFormat = "dd-MM-yyyy";
            }
        }

        /// <summary>
        /// Every keystroke re-runs the full search. Null arguments are fine because btnSearch_Click
        /// never reads sender or e.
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
            if (e.Key == Key.Return)
            {
                Object selectedItem = grdItem.SelectedItem;

                if (selectedItem == null)
                {
                    return;
                }

                string id = (selectedItem as vw_gst_r2_report).master_id.ToString();

                if (id == "")
                { return; }
                else
                {

                    PropGetSet.Purchase_tran_main_id = Convert.ToInt64(id);

                    (this.Parent as ContentControl).Content = new UCPurchaseTran();
                }
            }
        }

        /// <summary>
        /// Return is left unhandled here, so it keeps routing to grdItem_KeyUp, which opens the
        /// selected invoice.
        /// </summary>
        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return) { e.Handled = false; }
        }

        private void Window_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return) { e.Handled = false; }
        }

        private void btn_search_Click(object sender, RoutedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        private void cmb_perticular_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        /// <summary>
        /// Swapping in a fresh instance restores the default date range, an empty search box and an
        /// empty grid.
        /// </summary>
        private void btn_clear_Click(object sender, RoutedEventArgs e)
        {
            (this.Parent as ContentControl).Content = new UCB2BULReport();
        }

        private void Grid_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)

            {
                // Unlike HandleEsc, a confirmed Escape here leaves the report and shows UCHomePage
                // in the parent.
                if (MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo,
                MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                {
                    (this.Parent as ContentControl).Content = new UCHomePage();
                }
            }
        }

        private void print_Click(object sender, RoutedEventArgs e)
        {
            // The grid is printed with a title, and the from and to texts are passed as they
            // appear in the boxes.
            PropGetSet.PrintSetting(grdItem, "GST R2 B2BUL Report", txt_from.Text, txt_to.Text, true, false, 10, 0);
        }

        private void ExcelExport_Click(object sender, RoutedEventArgs e)
        {
            // Default options export the grid's current view, including any sorting or filtering.
            // The workbook is handed to clsExportToExcel.ExportExcel.
            ExcelExportingOptions excelExportingOptions = new ExcelExportingOptions();
            clsExportToExcel.ExportExcel(grdItem.ExportToExcel(grdItem.View, excelExportingOptions));
        }
    }
}
