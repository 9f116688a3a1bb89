/*
 * Builds a report of note documents from the vw_cdn_r1_report view, limited to rows with
 * cust_supp_type 1 and an InvoiceDate in the chosen range, and optionally to one GSTIN or
 * e-commerce GSTIN. Each document's rows are collapsed into one summed row per tax rate, shown in
 * grdItem, while grand totals go to the summary labels. Search text changes, calendar closes,
 * focus loss and both search buttons all rerun btnSearch_Click. Clicking a selected row or
 * pressing Enter on it stores its master_id in a shared PropGetSet field and swaps the parent
 * ContentControl's content for a credit note view or UCSRTran, chosen by Reason.
 */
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
    
    public partial class UCR1_CDNUR_Reports : UserControl
    {
        /// <summary>
        /// One context serves every search this control runs; the LINQ queries built on it run
        /// against the server only when they are enumerated, counted or summed.
        /// </summary>
        private KDEDBContext vm = new KDEDBContext(PropGetSet.Server);
        public UCR1_CDNUR_Reports()
        {
            InitializeComponent();
            // The default range is one financial year: for CurrentYear N it runs from 1 April of N
            // to 31 March of N + 1. The dates are written in the current culture's short date
            // format.
            txt_from.Text = new DateTime(PropGetSet.CurrentYear, 4, 1).ToShortDateString();
            txt_to.Text = new DateTime(PropGetSet.CurrentYear + 1, 3, 31).ToShortDateString();
            grdItem.SelectionController = new GridSelectionControllerExt(grdItem);
            // HandleEsc is attached to PreviewKeyDown for the whole control, so it runs before any
            // child control sees the key.
            this.PreviewKeyDown += new KeyEventHandler(HandleEsc);
        }

        /// <summary>
        /// On a confirmed Escape this handler only resets PropGetSet.petty_cash_main_id to 0. It
        /// does not leave the view; returning home is done in Grid_PreviewKeyUp.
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
        /// Writes the figures computed by btnSearch_Click into the summary labels. The amounts are
        /// nullable, and a null amount leaves its label empty.
        /// </summary>
        void sum(int receipents, int totolInoices, decimal? totalInoiceValue , decimal? totalTaxableValue , decimal? totalCessAmount , decimal? totalCGSTAmount , decimal? totalSGSTAmount , decimal? totalIGSTAmount )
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
            // The grid's selected item drives this, not the point that was clicked, so a click
            // with no selection does nothing.
            object item = grdItem.SelectedItem; if (item == null) return;
            string master_id = (item as vw_cdn_r1_report).master_id.ToString();
            // A mouse click always has a ClickCount of at least one, so a single click already
            // opens the document.
            if (e.ClickCount > 0)
            {
                if (master_id == "")
                    return;
                // Only the exact Reason "Credit Note" opens the credit note view with
                // itemwise_creditnote_tran_main_id. Every other Reason falls through to
                // SR_tran_main_id and UCSRTran. The shared id is set before the new control is
                // built and shown.
                if ((item as vw_cdn_r1_report).Reason == "Credit Note")
                {
                    PropGetSet.itemwise_creditnote_tran_main_id = Convert.ToInt64(master_id);
                    (this.Parent as ContentControl).Content = new UCItemwise_creditnoteTran();
                    return;
                }
                PropGetSet.SR_tran_main_id = Convert.ToInt64(master_id);
                (this.Parent as ContentControl).Content = new UCSRTran();
            }
        }
                                                        
        /// <summary>
        /// Other handlers call this with null arguments, so it reads only the text boxes and never
        /// its parameters. If either date fails to parse, it returns early and the grid and labels
        /// keep their last results.
        /// </summary>
        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            DateTime start_date1, end_date1;
            if (!DateTime.TryParse(txt_from.Text, out start_date1) || !DateTime.TryParse(txt_to.Text, out end_date1))
                return;
            var data = new List<vw_cdn_r1_report>();
            // Both date bounds are inclusive. The query stays deferred here, so the filters below
            // compose into one server query.
            var main_data = vm.vw_cdn_r1_report.Where(r => r.cust_supp_type == 1 && r.InvoiceDate >= start_date1 && r.InvoiceDate <= end_date1);
           

            // The search is an exact match on the trimmed text against either GSTIN column, not a
            // partial match.
            if (txt_search.Text != "")
                main_data = main_data.Where(r => r.GSTIN == txt_search.Text.Trim() || r.E_Com_GSTIN == txt_search.Text.Trim());
            // distinct_documents is the set of distinct document ids and kinds (Reason), one per
            // invoice. It drives both the invoice count and the outer loop.
            var distinct_documents = main_data.OrderBy(r => r.InvoiceDate).
            Select(r => new { r.master_id, r.Reason }).Distinct();
            if (distinct_documents == null) return;

            // Counts distinct GSTIN values over all filtered rows. For example, rows with GSTINs
            // A, A and B give 2 recipients.
            var receipents = main_data.Select(r => r.GSTIN).Distinct().Count() ;
            // A master_id that appears under two Reasons counts as two documents.
            var totolInoices = distinct_documents.Count();
            decimal? totalInoiceValue = 0;
            decimal? totalTaxableValue = 0;
            decimal? totalCessAmount = 0;
            decimal? totalCGSTAmount = 0;
            decimal? totalSGSTAmount = 0;
            decimal? totalIGSTAmount = 0;

            // Each document issues its own queries: one for its distinct rates, then several sums
            // and a First for each rate.
            foreach (var distinct_item in distinct_documents)
            {
                // The filter matches on Reason as well as master_id, so documents of different
                // kinds that share an id are totalled apart.
                var data_by_master_id = main_data.Where(r => r.master_id == distinct_item.master_id && r.Reason == distinct_item.Reason);

                if (data_by_master_id != null)
                {
                    var rate = data_by_master_id.
                    Select(r => r.Rate).Distinct();
                    if (rate != null)
                    {
                        foreach (var rateitem in rate)
                        {
                            // The per-rate accumulators are reset for each rate, so each grid row
                            // holds only that rate's amounts.
                            decimal? totalTaxableValue1 = 0;
                            decimal? CessAmount = 0;
                            decimal? CGSTAmount = 0;
                            decimal? SGSTAmount = 0;
                            decimal? IGSTAmount = 0;
                            
                            var data_by_master_id_rate = data_by_master_id.Where(r => r.Rate == rateitem);
                            if (data_by_master_id_rate != null)
                            {
                                vw_cdn_r1_report rate_row = new vw_cdn_r1_report();
                                // A column whose values are all null sums to null, which ?? turns
                                // into 0 so the additions stay numeric.
                                CessAmount = CessAmount + (data_by_master_id_rate.Sum(r => r.CessAmount) ?? 0);
                                CGSTAmount = CGSTAmount + (data_by_master_id_rate.Sum(r => r.CGSTAmount) ?? 0);
                                SGSTAmount = SGSTAmount + (data_by_master_id_rate.Sum(r => r.SGSTAmount) ?? 0);
                                IGSTAmount = IGSTAmount + (data_by_master_id_rate.Sum(r => r.IGSTAmount) ?? 0);
                                totalTaxableValue1 = totalTaxableValue1 + (data_by_master_id_rate.Sum(r => r.TaxableValue) ?? 0);
                                // Fields that are not summed, such as dates and GSTIN, come from
                                // the first row at this rate. The summed amounts then overwrite
                                // the copied ones. Example: a document with rows at rate 18 taxed
                                // 100 and 50 and one row at rate 5 taxed 200 yields two grid rows,
                                // 150 and 200, and adds 350 to totalTaxableValue.
                                PropGetSet.CopyPropertyValues(data_by_master_id_rate.First(), rate_row);
                                rate_row.TaxableValue = totalTaxableValue1;
                                rate_row.CessAmount = CessAmount;
                                rate_row.CGSTAmount = CGSTAmount;
                                rate_row.SGSTAmount = SGSTAmount;
                                rate_row.IGSTAmount = IGSTAmount;
                                
                                data.Add(rate_row);
                                // The grand totals build from the per-rate sums, so they match the
                                // sum of the grid's columns.
                                totalTaxableValue = totalTaxableValue + totalTaxableValue1;
                                totalCessAmount = totalCessAmount + CessAmount;
                                totalCGSTAmount = totalCGSTAmount + CGSTAmount;
                                totalSGSTAmount = totalSGSTAmount + SGSTAmount;
                                totalIGSTAmount = totalIGSTAmount + IGSTAmount;

                            }
                        }
                    }
                    // Invoice value is added once per document, outside the rate loop; every row
                    // of the document repeats it.
                    totalInoiceValue = totalInoiceValue + data_by_master_id.Max(r => r.InvoiceValue);                    
                }
            }
            
            // Each search assigns a new list, replacing any earlier results completely.
            grdItem.ItemsSource = data;
            sum(receipents, totolInoices, totalInoiceValue, totalTaxableValue, totalCessAmount, totalCGSTAmount, totalSGSTAmount, totalIGSTAmount);
        }

        /// <summary>
        /// Handles column generation for the Syncfusion grid, hiding id and bookkeeping fields so
        /// they never become columns.
        /// </summary>
        private void grdItem_AutoGeneratingColumn(object sender, Syncfusion.UI.Xaml.Grid.AutoGeneratingColumnArgs e)
        {
            if (e.Column.MappingName == "master_id" || e.Column.MappingName == "id" || e.Column.MappingName == "modified_date" || e.Column.MappingName == "cust_supp_type")
                e.Cancel = true;
        }

        /// <summary>
        /// Handles the same job for a standard WPF DataGrid, hiding the same fields and formatting
        /// InvoiceDate as dd-MM-yyyy.
        /// </summary>
        private void grdItem_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            if (e.PropertyName == "master_id" || e.PropertyName == "id" || e.PropertyName == "modified_date" || e.PropertyName =="cust_supp_type")
            {
                e.Cancel = true;
            }
            if (e.PropertyName == "InvoiceDate")
            {
                (e.Column as System.Windows.Controls.DataGridTextColumn).Binding.StringFormat = "dd-MM-yyyy";
            }
        }

        /// <summary>
        /// Every keystroke reruns the full search, including its per-document queries.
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
            // Enter opens the selected document the same way a mouse click does.
            if (e.Key == Key.Return)
            {
                object item = grdItem.SelectedItem; if (item == null) return;
                string master_id = (item as vw_cdn_r1_report).master_id.ToString();
                if (master_id == "")
                    return;
                if ((item as vw_cdn_r1_report).Reason == "Credit Note")
                {
                    PropGetSet.itemwise_creditnote_tran_main_id = Convert.ToInt64(master_id);
                    (this.Parent as ContentControl).Content = new UCItemwise_creditnoteTran();
                    return;
                }
                PropGetSet.SR_tran_main_id = Convert.ToInt64(master_id);
                (this.Parent as ContentControl).Content = new UCSRTran();
            }
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Return is left unhandled so the key event keeps routing to later handlers.
                e.Handled = false;
            }
        }

        private void Window_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // As with key down, Return stays unhandled so it can reach grdItem_KeyUp.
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
        /// Clearing replaces this control with a fresh instance. That restores the financial-year
        /// dates and an empty grid with no rows and blank totals.
        /// </summary>
        private void btn_clear_Click(object sender, RoutedEventArgs e)
        {
            (this.Parent as ContentControl).Content = new UCR1_CDNUR_Reports();
        }

        private void Grid_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                // After confirmation, Escape here leaves the report and shows UCHomePage in the
                // parent.
                if (MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                {
                    (this.Parent as ContentControl).Content = new UCHomePage();
                }
            }
        }

        private void print_Click(object sender, RoutedEventArgs e)
        {
            // Prints the grid's current rows under the report title, with the raw from and to text
            // as the range.
            PropGetSet.PrintSetting(grdItem, "GST R1 CDNUR Report", txt_from.Text, txt_to.Text, true, false, 10, 0);
        }

        private void ExcelExport_Click(object sender, RoutedEventArgs e)
        {
            Syncfusion.UI.Xaml.Grid.Converter.ExcelExportingOptions options = new Syncfusion.UI.Xaml.Grid.Converter.ExcelExportingOptions();
            // The export is taken from grdItem.View, so it holds the rows as the grid currently
            // presents them.
            clsExportToExcel.ExportExcel(grdItem.ExportToExcel(grdItem.View, options));
        }
    }
}
