/*
 * Builds a GST R1 report from the vw_gst_r1_report view. It filters invoice lines by date range,
 * by the company GST type and optionally by GSTIN, then merges each invoice's lines into one grid
 * row per tax rate and shows overall totals in labels. Clicking or pressing Enter on a row opens
 * the matching sales screen. It passes the id through a PropGetSet static field and replaces this
 * control in its parent. Search text, date pickers, buttons and focus loss all rerun
 * btnSearch_Click, and navigation requires the parent to be a ContentControl.
 */
using System;
using Syncfusion.UI.Xaml.Grid;
using Syncfusion.UI.Xaml.Grid.Converter;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Data.OleDb;
using System.Windows.Threading;
using GalnoTix.model_cs;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Entity;
using System.Drawing.Printing;
using GalnoTix;

namespace GalnoTix.UserSide.UserControlReport
{
    /// <summary>
    /// Interaction logic for UCGSTR1Report.xaml
    /// </summary>
    public partial class UCGSTR1Report : UserControl
    {
        /// <summary>
        /// One context serves the control's lifetime; the search queries are built on it and each
        /// search goes back to the database.
        /// </summary>
        KDEDBContext vm = new KDEDBContext(PropGetSet.Server);
        public UCGSTR1Report()
        {
            InitializeComponent();

            // The default range is the financial year. For CurrentYear Y it runs from 1 April Y to
            // 31 March (Y+1), written in the current culture's short date format.
            string fromDate = new DateTime(PropGetSet.CurrentYear, 4, 1).ToShortDateString();
            txt_from.Text = fromDate;

            string toDate = new DateTime(PropGetSet.CurrentYear + 1, 3, 31).ToShortDateString();
            txt_to.Text = toDate;

            grdItem.SelectionController = new GridSelectionControllerExt(this.grdItem);
            // PreviewKeyDown tunnels, so Escape reaches HandleEsc before child controls can handle
            // it.
            this.PreviewKeyDown += new KeyEventHandler(HandleEsc);
        }
        /// <summary>
        /// On Escape and a Yes answer this only clears petty_cash_main_id and stays on the screen;
        /// leaving the screen happens in Grid_PreviewKeyUp.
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
        /// Pushes the counts and totals computed in btnSearch_Click into the summary labels; a null
        /// total leaves its label blank.
        /// </summary>
        private void sum(int receipents,int totolInoices,decimal? totalInoiceValue,
            decimal? totalTaxableValue,decimal? totalCessAmount,decimal? totalCGSTAmount,
            decimal? totalSGSTAmount,decimal? totalIGSTAmount)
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
            var selectedItem = grdItem.SelectedItem;
            if (selectedItem == null)
                return;
            vw_gst_r1_report gst_main = selectedItem as vw_gst_r1_report;
            string ID = gst_main.master_id.ToString();
            if (e.ClickCount > 0)
            {
                if (ID == "")
                    return;
                OpenEntry(gst_main, ID);
            }
        }
        /// <summary>
        /// entity_type codes "1" to "4" choose among four sale screens; any other code does
        /// nothing. Convert.ToInt64 throws if ID is not numeric.
        /// </summary>
        private void OpenEntry(vw_gst_r1_report gst_main, string ID)
        {
            string entity_type = gst_main.entity_type;
            switch (entity_type)
            {
                case "1": PropGetSet.sales_tran_main_id = Convert.ToInt64(ID); ((ContentControl)this.Parent).Content = new UserSide.UCSalesTran(); break;
                case "2": PropGetSet.cash_sales_tran_main_id = Convert.ToInt64(ID); ((ContentControl)this.Parent).Content = new UserSide.UCCash_SalesTran(); break;
                case "3": PropGetSet.wholesales_tran_main_id = Convert.ToInt64(ID); ((ContentControl)this.Parent).Content = new UserSide.UCWholeSalesTran(); break;
                case "4": PropGetSet.wcash_sales_tran_main_id = Convert.ToInt64(ID); ((ContentControl)this.Parent).Content = new UserSide.UCWCash_SalesTran(); break;
            }
        }
        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            //Filter
            var from = Convert.ToDateTime(this.txt_from.Text);
            var to = Convert.ToDateTime(this.txt_to.Text);

            List<vw_gst_r1_report> rows = new List<vw_gst_r1_report>();

            // Deferred query: nothing runs until it is counted or enumerated. If InvoiceDate
            // carries a time of day, lines on the to-date after midnight fall outside "<= to".
            var res = from r in vm.vw_gst_r1_report
                      where r.cust_supp_type == PropGetSet.CompGSTTypeId
                      && r.InvoiceDate >= @from && r.InvoiceDate <= to
                      select r;


            // An empty box shows every line; otherwise the trimmed text must equal GSTIN or
            // E_Com_GSTIN exactly.
            if (txt_search.Text != "")
                res = res.Where(r => r.GSTIN == txt_search.Text.Trim() || r.E_Com_GSTIN == txt_search.Text.Trim());

            // Each invoice is counted once, however many lines it has; each kind of sale numbers from 1.
            var distinct_master = res.OrderBy(r => r.InvoiceDate).Select(r => new { r.master_id, r.entity_type }).Distinct();
            if (distinct_master == null)
                return;

            // Counts distinct GSTINs, so three invoices to two customers give 2.
            int receipents = res.Select(r => r.GSTIN).Distinct().Count();
            int totolInoices = distinct_master.Count();

            decimal? totalInoiceValue = 0;
            decimal? totalTaxableValue = 0;
            decimal? totalCessAmount = 0;
            decimal? totalCGSTAmount = 0;
            decimal? totalSGSTAmount = 0;
            decimal? totalIGSTAmount = 0;


            // Each pass runs further queries: distinct rates, per-rate sums, First and Max.
            foreach (var distinct_item in distinct_master)
            {
                // Matching on both master_id and entity_type keeps invoices of different sale
                // kinds apart when their ids are equal.
                var qry = from r in res
                          where r.master_id == distinct_item.master_id && r.entity_type == distinct_item.entity_type
                          select r;

                if (qry == null)
                    continue;


                // One grid row is produced for each distinct rate within the invoice.
                var distinctRateitem = qry.Select(r => r.Rate).Distinct();

                if (distinctRateitem != null)
                {
                    foreach (var rateitem in distinctRateitem)
                    {
                        decimal? rowTaxableValue = 0;
                        decimal? rowCessAmount = 0;
                        decimal? rowCGSTAmount = 0;
                        decimal? rowSGSTAmount = 0;
                        decimal? rowIGSTAmount = 0;

                        var rateRows = from r in qry
                                  where r.Rate == rateitem
                                  select r;

                        if (rateRows != null)
                        {
                            vw_gst_r1_report rateRow = new vw_gst_r1_report();
                            // A SQL SUM over no rows or all-null values yields null. The "?? 0"
                            // stops that null from spreading, because adding null to a decimal?
                            // gives null.
                            rowCessAmount = rowCessAmount + (rateRows.Sum(r => r.CessAmount) ?? 0);
                            rowCGSTAmount = rowCGSTAmount + (rateRows.Sum(r => r.CGSTAmount) ?? 0);
                            rowSGSTAmount = rowSGSTAmount + (rateRows.Sum(r => r.SGSTAmount) ?? 0);
                            rowIGSTAmount = rowIGSTAmount + (rateRows.Sum(r => r.IGSTAmount) ?? 0);
                            rowTaxableValue = rowTaxableValue + (rateRows.Sum(r => r.TaxableValue) ?? 0);

                            // The row takes its descriptive columns from the first line at this
                            // rate, and the five amounts are then overwritten. For example, lines
                            // at 5% with taxable 100 and 200 and one line at 12% with 50 give rows
                            // of 300 and 50, adding 350 to totalTaxableValue.
                            PropGetSet.CopyPropertyValues(rateRows.First(), rateRow);
                            rateRow.TaxableValue = rowTaxableValue;
                            rateRow.CessAmount = rowCessAmount;
                            rateRow.CGSTAmount = rowCGSTAmount;
                            rateRow.SGSTAmount = rowSGSTAmount;
                            rateRow.IGSTAmount = rowIGSTAmount;

                            rows.Add(rateRow);

                            totalTaxableValue = totalTaxableValue + rowTaxableValue;
                            totalCessAmount = totalCessAmount + rowCessAmount;
                            totalCGSTAmount = totalCGSTAmount + rowCGSTAmount;
                            totalSGSTAmount = totalSGSTAmount + rowSGSTAmount;
                            totalIGSTAmount = totalIGSTAmount + rowIGSTAmount;
                        }
                    }
                }

                // Invoice value is added once per invoice after the rate loop; every line repeats it.
                totalInoiceValue = totalInoiceValue + qry.Max(r => r.InvoiceValue);
            }
            // A fresh list replaces the grid source on every search.
            this.grdItem.ItemsSource = rows;
            sum(receipents, totolInoices,
           totalInoiceValue,
           totalTaxableValue, totalCessAmount, totalCGSTAmount,
           totalSGSTAmount, totalIGSTAmount);
        }
        /// <summary>
        /// Hides key and type columns that are needed for navigation and filtering but not for
        /// reading.
        /// </summary>
        private void grdItem_AutoGeneratingColumn(object sender, AutoGeneratingColumnArgs e)
        {
            if (e.Column.MappingName == "master_id" || e.Column.MappingName == "id" ||
                        e.Column.MappingName == "entity_type" || e.Column.MappingName == "cust_supp_type")
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Every keystroke reruns the whole search against the database.
        /// </summary>
        private void txtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        /// <summary>
        /// Closing either calendar refreshes the report with the new range.
        /// </summary>
        private void txt_from_CalendarClosed(object sender, RoutedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        private void txt_to_CalendarClosed(object sender, RoutedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        /// <summary>
        /// Enter gives keyboard users the same navigation as a mouse click.
        /// </summary>
        private void grdItem_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                var selectedItem = grdItem.SelectedItem;
                if (selectedItem == null)
                    return;
                vw_gst_r1_report gst_main = selectedItem as vw_gst_r1_report;
                string ID = gst_main.master_id.ToString();
                if (ID == "")
                    return;
                OpenEntry(gst_main, ID);
            }
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Leaves Return marked unhandled so it keeps routing to the grid's KeyUp handler.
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
            this.btnSearch_Click(null, null);
        }

        private void cmb_perticular_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            this.btnSearch_Click(null, null);
        }

        /// <summary>
        /// A new instance resets everything: default financial-year dates, an empty grid and a new
        /// context.
        /// </summary>
        private void btn_clear_Click(object sender, RoutedEventArgs e)
        {
            ((ContentControl)this.Parent).Content = new UCGSTR1Report();
        }

        /// <summary>
        /// After confirmation, Escape replaces this report with the home page in the parent
        /// ContentControl.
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
            // The title and the date range text are handed to the shared print setup.
            string Pfname = "GST R1 B2B Report";
            PropGetSet.PrintSetting(grdItem, Pfname, txt_from.Text, txt_to.Text, true, false, 10d, 0L, PrintOrientation.Portrait);
        }
        private void ExcelExport_Click(object sender, RoutedEventArgs e)
        {
            var optionsclass = new Syncfusion.UI.Xaml.Grid.Converter.ExcelExportingOptions();
            // Exports the records held by the grid's current view.
            var excelEngine = grdItem.ExportToExcel(grdItem.View, optionsclass);
            clsExportToExcel.ExportExcel(excelEngine);
        }
    }
}
