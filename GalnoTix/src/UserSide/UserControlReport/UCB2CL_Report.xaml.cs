/*
 * Builds a GST report of large business-to-consumer invoices. A date range and an optional GSTIN
 * filter select rows from the vw_gst_r1_report view, which are grouped first per invoice and then
 * per tax rate into summary rows for a Syncfusion grid. One search routine runs from the search
 * buttons, text changes, calendar closing and focus loss, and it also fills the total labels
 * through sum. Choosing a row by click or Enter stores its master_id in a PropGetSet field and
 * then replaces the parent ContentControl's content with the matching transaction screen. The grid
 * can also be printed or exported to Excel.
 */
using GalnoTix.model_cs;
using Syncfusion.UI.Xaml.Grid;
using Syncfusion.UI.Xaml.Grid.Converter;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;

namespace GalnoTix.UserSide.UserControlReport
{
    /// <summary>
    /// Interaction logic for UCB2CL_Report.xaml
    /// </summary>
    public partial class UCB2CL_Report : UserControl
    {
        /// <summary>
        /// One context is created per control instance and reused by every search; its LINQ queries
        /// run on the database only when they are enumerated, counted or summed.
        /// </summary>
        private KDEDBContext vm = new KDEDBContext(PropGetSet.Server);

        public UCB2CL_Report()
        {
            InitializeComponent();
            // The default range is the financial year, from 1 April of CurrentYear to 31 March of
            // the next year. The text is in the current culture's short date format, which the
            // search later reads with DateTime.TryParse.
            string date = new DateTime(PropGetSet.CurrentYear, 4, 1).ToShortDateString();
            txt_from.Text = date;
            string todate = new DateTime(PropGetSet.CurrentYear + 1, 3, 31).ToShortDateString();
            txt_to.Text = todate;

            grdItem.SelectionController = new GridSelectionControllerExt(grdItem);

            // PreviewKeyDown tunnels from the root, so HandleEsc sees Escape before any child
            // control can handle it.
            PreviewKeyDown += new KeyEventHandler(HandleEsc);
        }
        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                // On Yes this handler only clears PropGetSet.petty_cash_main_id; it does not
                // change what the parent ContentControl shows.
                MessageBoxResult result = MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
                if (result == MessageBoxResult.Yes)
                {
                    PropGetSet.petty_cash_main_id = 0;
                }
            }
        }

        /// <summary>
        /// Takes totals that btnSearch_Click has already added up and writes them to the labels
        /// unchanged, with no formatting or arithmetic.
        /// </summary>
        private void sum(int receipents, int totolInoices, decimal? totalInoiceValue, decimal? totalTaxableValue,
            decimal? totalCessAmount, decimal? totalCGSTAmount, decimal? totalSGSTAmount, decimal? totalIGSTAmount)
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


        // Text View Double clicked View
        private void grdItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            object dataRow = grdItem.SelectedItem;

            if (dataRow == null) return;

            vw_gst_r1_report gst_main = dataRow as vw_gst_r1_report;
            string ID = gst_main.master_id.ToString();
            // ClickCount is at least 1 for every press, so any left click on a selected row opens
            // its entry.
            if (e.ClickCount > 0)
            {
                if (ID == "")
                {
                    return;
                }

                OpenEntry(gst_main, ID);
            }
        }
        // search Data
        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            DateTime from, to;
            // If either date box holds text that does not parse, the search stops before touching
            // the grid or labels, so the previous results stay on screen.
            if (!DateTime.TryParse(txt_from.Text, out from) || !DateTime.TryParse(txt_to.Text, out to))
                return;

            List<vw_gst_r1_report> list_report = new List<vw_gst_r1_report>();
            // Only rows with cust_supp_type 1 or 4, or no party type (the Cash ledger), and an invoice
            // value above 250000 are reported; B2CS takes the same parties at or below it.
            // Both ends of the date range are inclusive.
            var query = vm.vw_gst_r1_report.Where(r => ((r.cust_supp_type == 1 || r.cust_supp_type == 4 || r.cust_supp_type == null) && r.InvoiceValue > 250000) && r.InvoiceDate >= from && r.InvoiceDate <= to);
            if (txt_search.Text != "")
            {
                // The trimmed search text must equal the party GSTIN or the e-commerce GSTIN
                // exactly, so partial text matches nothing. The emptiness check uses the untrimmed
                // text.
                query = query.Where(r => r.GSTIN == txt_search.Text.Trim() || r.E_Com_GSTIN == txt_search.Text.Trim());
            }

            // Each distinct master_id and entity_type is one invoice. This set drives both the invoice
            // count and the grouping loop below.
            var distinct_items = query.OrderBy(r => r.InvoiceDate).Select(r => new { r.master_id, r.entity_type }).Distinct();

            if (distinct_items == null)
            {
                return;
            }
            // Recipients are distinct GSTIN values across all filtered rows, so two invoices to
            // the same party count once.
            int totalReceipents = query.Select(r => r.GSTIN).Distinct().Count();
            // Each Count is its own database query, separate from the enumeration in the loop
            // below.
            int totalInvoices = distinct_items.Count();

            decimal? totalInoiceValue = 0;
            decimal? totalTaxableValue = 0;
            decimal? totalCessAmount = 0;
            decimal? totalCGSTAmount = 0;
            decimal? totalSGSTAmount = 0;
            decimal? totalIGSTAmount = 0;

            // Enumerating distinct_items runs the query. Each pass then issues further queries for
            // its invoice and for each of its rates, so the number of round trips grows with
            // invoices times rates.
            foreach (var distinct_item in distinct_items)
            {

                var Master_Group_LIST = query.Where(r => r.master_id == distinct_item.master_id && r.entity_type == distinct_item.entity_type);
                if (Master_Group_LIST != null)
                {
                    // Each distinct rate inside one invoice becomes its own output row; for
                    // example, an invoice with lines at rates 5 and 12 yields two rows.
                    var distinct_rate = Master_Group_LIST.Select(r => r.Rate).Distinct();
                    if (distinct_rate != null)
                    {
                        foreach (var rateitem in distinct_rate)
                        {
                            decimal? TaxableValue = 0;
                            decimal? CessAmount = 0;
                            decimal? CGSTAmount = 0;
                            decimal? SGSTAmount = 0;
                            decimal? IGSTAmount = 0;
                            var vw_res = Master_Group_LIST.Where(r => r.Rate == rateitem);
                            if (vw_res != null)
                            {

                                vw_gst_r1_report rate_row = new vw_gst_r1_report();

                                // The ?? 0 keeps a rate group whose amounts are all null from
                                // turning the running totals null; it adds zero instead.
                                CessAmount = CessAmount + (vw_res.Sum(r => r.CessAmount) ?? 0);
                                CGSTAmount = CGSTAmount + (vw_res.Sum(r => r.CGSTAmount) ?? 0);
                                SGSTAmount = SGSTAmount + (vw_res.Sum(r => r.SGSTAmount) ?? 0);
                                IGSTAmount = IGSTAmount + (vw_res.Sum(r => r.IGSTAmount) ?? 0);
                                TaxableValue = TaxableValue + (vw_res.Sum(r => r.TaxableValue) ?? 0);

                                // The output row starts as a copy of the first line in the rate
                                // group, so unsummed columns such as InvoiceDate, GSTIN and
                                // InvoiceValue come from that line. The five tax amounts are then
                                // overwritten with the group sums; for example, lines with taxable
                                // values 1000 and 500 at rate 18 give one row with TaxableValue
                                // 1500.
                                PropGetSet.CopyPropertyValues(vw_res.First(), rate_row);
                                rate_row.TaxableValue = TaxableValue;
                                rate_row.CessAmount = CessAmount;
                                rate_row.CGSTAmount = CGSTAmount;
                                rate_row.SGSTAmount = SGSTAmount;
                                rate_row.IGSTAmount = IGSTAmount;

                                list_report.Add(rate_row);

                                // The grand totals add each rate row as it is made, so they equal
                                // the sums of the matching columns over all rows shown in the
                                // grid.
                                totalTaxableValue = totalTaxableValue + TaxableValue;
                                totalSGSTAmount = totalSGSTAmount + SGSTAmount;
                                totalCGSTAmount = totalCGSTAmount + CGSTAmount;
                                totalIGSTAmount = totalIGSTAmount + IGSTAmount;
                                totalCessAmount = totalCessAmount + CessAmount;
                            }
                        }
                    }

                    // Invoice value is added once per invoice group, outside the rate loop; every
                    // line repeats it, so it is taken once.
                    totalInoiceValue = totalInoiceValue + Master_Group_LIST.Max(r => r.InvoiceValue);
                }
            }

            // Assigning a new list replaces the grid contents; when nothing matches, the grid is
            // empty and the amount labels show 0.
            grdItem.ItemsSource = list_report;
            sum(totalReceipents, totalInvoices, totalInoiceValue, totalTaxableValue,
                 totalCessAmount, totalCGSTAmount, totalSGSTAmount, totalIGSTAmount);

        }

        private void OpenEntry(vw_gst_r1_report gst_main, string ID)
        {
            // entity_type picks the transaction screen. The id is stored in the matching
            // PropGetSet field before that screen is constructed, and any other value leaves the
            // current screen in place.
            switch (gst_main.entity_type)
            {
                case "1":
                    PropGetSet.sales_tran_main_id = Convert.ToInt64(ID);
                    (Parent as ContentControl).Content = new UCSalesTran();
                    break;
                case "2":
                    PropGetSet.cash_sales_tran_main_id = Convert.ToInt64(ID);
                    (Parent as ContentControl).Content = new UCCash_SalesTran();
                    break;
                case "3":
                    PropGetSet.wholesales_tran_main_id = Convert.ToInt64(ID);
                    (Parent as ContentControl).Content = new UCWholeSalesTran();
                    break;
                case "4":
                    PropGetSet.wcash_sales_tran_main_id = Convert.ToInt64(ID);
                    (Parent as ContentControl).Content = new UCWCash_SalesTran();
                    break;
                default:
                    break;
            }
        }

        private void grdItem_AutoGeneratingColumn(object sender, AutoGeneratingColumnArgs e)
        {
            // Hides key and type columns when the Syncfusion grid auto-generates its columns; the
            // same names are hidden by the DataGrid handler below.
            if (e.Column.MappingName == "master_id" || e.Column.MappingName == "id" || e.Column.MappingName == "entity_type"
                || e.Column.MappingName == "cust_supp_type")
            {
                e.Cancel = true;
            }
        }

        private void grdItem_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            if (e.PropertyName == "master_id" || e.PropertyName == "id" || e.PropertyName == "entity_type"
                || e.PropertyName == "cust_supp_type")
            {
                e.Cancel = true;
            }
            // Shows InvoiceDate as day-month-year in the DataGrid, whatever the culture of the
            // date boxes.
            if (e.PropertyName == "InvoiceDate")
            {
                ((e.Column) as DataGridTextColumn).Binding.StringFormat = "dd-MM-yyyy";
            }
        }

        private void txtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Every keystroke reruns the whole search, including all the per-invoice and per-rate
            // queries.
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
                object dataRow = grdItem.SelectedItem;

                if (dataRow == null) return;

                vw_gst_r1_report gst_main = dataRow as vw_gst_r1_report;
                // The Enter key path repeats the mouse path: same selection check, same id text
                // and same OpenEntry dispatch.
                string ID = gst_main.master_id.ToString();
                {
                    if (ID == "")
                    {
                        return;
                    }

                    OpenEntry(gst_main, ID);
                }
            }
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Enter is left unhandled here so it keeps routing to later handlers such as the
                // grid's KeyUp.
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

        /// <summary>
        /// Swaps in a fresh instance, which resets both dates to the financial-year defaults,
        /// clears the search and creates a new database context.
        /// </summary>
        private void btn_clear_Click(object sender, RoutedEventArgs e)
        {
            (Parent as ContentControl).Content = new UCB2CL_Report();
        }

        private void Grid_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                // On Yes the parent ContentControl switches to the home page, discarding this
                // control along with its results.
                MessageBoxResult result = MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
                if (result == MessageBoxResult.Yes)
                {
                    (Parent as ContentControl).Content = new UCHomePage();
                }
            }
        }

        private void print_Click(object sender, RoutedEventArgs e)
        {
            // Passes the date box texts as typed, not the parsed dates, so the printed heading
            // shows exactly what is in the boxes.
            PropGetSet.PrintSetting(grdItem, "GST R1 B2CL Report", txt_from.Text, txt_to.Text, true, false, 10, 0, PrintOrientation.Landscape);

        }

        private void ExcelExport_Click(object sender, RoutedEventArgs e)
        {
            ExcelExportingOptions excelExportingOptions = new ExcelExportingOptions();
            // Exports the grid's current View, so any sorting or filtering applied in the grid
            // carries into the workbook.
            clsExportToExcel.ExportExcel(grdItem.ExportToExcel(grdItem.View, excelExportingOptions));
        }
    }
}
