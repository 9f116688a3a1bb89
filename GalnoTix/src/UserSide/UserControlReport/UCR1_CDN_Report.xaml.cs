/*
 * Shows a GST R1 report of credit and debit notes for one date range, as one grid row per note and
 * tax rate, with totals shown in labels below the grid. btnSearch_Click does all the querying and
 * summing. The date pickers, the search box, the refresh button and focus changes all call it
 * again with null arguments, which is harmless because it never reads them. Selecting a row with a
 * mouse click or Enter replaces this control in its parent ContentControl with the entry screen
 * for that note. Escape, clear, print and Excel export are the other actions.
 */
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
    /// Interaction logic for UCR1_CDN_Report.xaml
    /// </summary>
    public partial class UCR1_CDN_Report : UserControl
    {

        /// <summary>
        /// Created once per control instance from PropGetSet.Server and reused by every search that
        /// runs while this screen is open.
        /// </summary>
        private KDEDBContext vm = new KDEDBContext(PropGetSet.Server);
        public UCR1_CDN_Report()
        {
            InitializeComponent();
            // The default range is one financial year, 1 April of CurrentYear to 31 March of the
            // next year, written in the current culture's short date format, which
            // DateTime.TryParse parses later.
            String firstday = new DateTime(PropGetSet.CurrentYear, 4, 1).ToShortDateString();
            txt_from.Text = firstday;
            String secondday = new DateTime(PropGetSet.CurrentYear + 1, 3, 31).ToShortDateString();
            txt_to.Text = secondday;
            grdItem.SelectionController = new GalnoTix.model_cs.GridSelectionControllerExt(grdItem);
            this.PreviewKeyDown += new KeyEventHandler(HandleEsc);
        }

        /// <summary>
        /// Runs on PreviewKeyDown for the whole control, so it sees Escape before any child
        /// element. After a Yes answer it only sets PropGetSet.petty_cash_main_id to 0 and leaves
        /// the screen in place; Grid_PreviewKeyUp does the navigation away.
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
        /// Copies the totals computed by btnSearch_Click into the summary labels. A null decimal
        /// leaves its label with null content.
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

        /// <summary>
        /// Returns early when no row is selected. The row's note kind decides which PropGetSet id
        /// is set and which screen replaces this one.
        /// </summary>
        private void grdItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            object _Item = grdItem.SelectedItem;
            if(_Item == null)
            {
                return;
            }
            // Both the double-click handler and the Enter key handler store the selected note's
            // master_id in SR_tran_main_id. The sales-return entry screen that replaces this
            // control then opens that note (an item-wise credit note opens in its own screen).
            string master_id = ((_Item as vw_cdn_r1_report).master_id.ToString());
            // A left button press always has a ClickCount of at least 1, so this branch runs on
            // single clicks as well as double clicks.
            if (e.ClickCount > 0)
            {
                if (master_id == "") { return; }
                if ((_Item as vw_cdn_r1_report).Reason == "Credit Note")
                {
                    PropGetSet.itemwise_creditnote_tran_main_id = Convert.ToInt64(master_id);
                    ((this.Parent as ContentControl).Content) = new UCItemwise_creditnoteTran();
                    return;
                }
                PropGetSet.SR_tran_main_id = Convert.ToInt64(master_id);
                ((this.Parent as ContentControl).Content) = new UCSRTran();
            }
        }

        /// <summary>
        /// If either date text fails to parse, it returns without touching the grid or the labels,
        /// so the previous results stay on screen.
        /// </summary>
        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            DateTime fromDate, toDate;
            if (!DateTime.TryParse(txt_from.Text, out fromDate) || !DateTime.TryParse(txt_to.Text, out toDate))
                return;
            var rows = new List<vw_cdn_r1_report>();
            // Only rows with cust_supp_type 2 are kept, and both dates are inclusive. gridqurey
            // stays a composed LINQ query, so each Count, Sum, First and Max further down
            // evaluates it again.
            var gridqurey = vm.vw_cdn_r1_report.Where(r => r.cust_supp_type == 2 && r.InvoiceDate >= fromDate && r.InvoiceDate <= toDate);

            // The trimmed search text must exactly equal either the GSTIN or the e-commerce GSTIN.
            // An empty box adds no filter at all.
            if (txt_search.Text != "")
            {
                gridqurey = gridqurey.Where(r => r.GSTIN == (txt_search.Text.Trim()) || r.E_Com_GSTIN == (txt_search.Text.Trim()));
            }

            // One entry per note, keyed by master_id together with Reason. The same master_id
            // under a different Reason therefore counts as a separate note.
            var distinct_masters = gridqurey.OrderBy(r=>r.InvoiceDate).Select(r => new { r.master_id, r.Reason }).Distinct();

            if (distinct_masters == null)
            {
                return;
            }
            // The recipient count is the number of distinct GSTIN values among the filtered rows.
            // Every credit and debit note is counted as one invoice, keyed by master_id and Reason
            // (the kind of note).
            int receipents = gridqurey.Select(r => r.GSTIN).Distinct().Count();
            int totolInoices = (distinct_masters).Count();
            decimal? totalInoiceValue = 0, totalTaxableValue = 0, totalCessAmount = 0, totalCGSTAmount = 0, totalSGSTAmount = 0, totalIGSTAmount = 0;
            foreach (var distinct_item in distinct_masters)
            {
                // All lines of one note. These are then split by Rate so that each note gives one
                // grid row per distinct tax rate.
                var q = gridqurey.Where(r => r.master_id == distinct_item.master_id && r.Reason == distinct_item.Reason);
                if (q != null)
                {
                    var distinct_rate = q.Select(r => r.Rate).Distinct();
                    if (distinct_rate != null)
                    {
                        foreach (var rate in distinct_rate)
                        {
                            decimal? taxableitem = 0;
                            decimal? cessitem = 0;
                            decimal? cgstitem = 0;
                            decimal? sgstitem = 0;
                            decimal? igstitem = 0;
                            // Example: a note with lines at 18% (taxable 100 and 50) and one line
                            // at 5% (taxable 200) gives two rows, with taxable 150 and 200, and
                            // adds 350 to totalTaxableValue.
                            var q1 = q.Where(r => r.Rate == rate);
                            if (q1 != null)
                            {
                                vw_cdn_r1_report rateRow = new vw_cdn_r1_report();

                                // Each sum treats a null result as 0, so a rate whose amounts are
                                // all null still produces a row with zero amounts.
                                cessitem = cessitem + (q1.Sum(r => r.CessAmount) ?? 0);
                                cgstitem = cgstitem + (q1.Sum(r => r.CGSTAmount) ?? 0);
                                sgstitem = sgstitem + (q1.Sum(r => r.SGSTAmount) ?? 0);
                                igstitem = igstitem + (q1.Sum(r => r.IGSTAmount) ?? 0);
                                taxableitem = taxableitem + (q1.Sum(r => r.TaxableValue) ?? 0);
                                // Non-amount columns such as the invoice number, date and GSTIN
                                // are taken from the first line at this rate. The five amount
                                // fields are then overwritten with the summed values.
                                PropGetSet.CopyPropertyValues(q1.First(), rateRow);
                                rateRow.TaxableValue = taxableitem;
                                rateRow.CessAmount = cessitem;
                                rateRow.CGSTAmount = cgstitem;
                                rateRow.SGSTAmount = sgstitem;
                                rateRow.IGSTAmount = igstitem;
                                rows.Add(rateRow);

                                totalTaxableValue = totalTaxableValue + taxableitem;
                                totalCessAmount = totalCessAmount + cessitem;
                                totalCGSTAmount = totalCGSTAmount + cgstitem;
                                totalSGSTAmount = totalSGSTAmount + sgstitem;
                                totalIGSTAmount = totalIGSTAmount + igstitem;
                            }
                        }
                    }

                    // Invoice value is added once per note; the view repeats it on every line.
                    totalInoiceValue = totalInoiceValue + q.Max(r => r.InvoiceValue);
                }
            }
            // The grid is bound to a new list on every search, so an earlier result set is
            // replaced rather than added to.
            grdItem.ItemsSource = rows;
            sum(receipents, totolInoices, totalInoiceValue, totalTaxableValue, totalCessAmount, totalCGSTAmount, totalSGSTAmount, totalIGSTAmount);
        }
        /// <summary>
        /// Handler for the Syncfusion grid's column generation. It hides the id and bookkeeping
        /// columns named here.
        /// </summary>
        private void grdItem_AutoGeneratingColumn(object sender, Syncfusion.UI.Xaml.Grid.AutoGeneratingColumnArgs e)
        {
            if (e.Column.MappingName == "master_id" || e.Column.MappingName == "id" || e.Column.MappingName == "modified_date" || e.Column.MappingName == "cust_supp_type")
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Overload for the standard WPF DataGrid event. It hides the same columns and also shows
        /// InvoiceDate as day-month-year.
        /// </summary>
        private void grdItem_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            if (e.PropertyName == "master_id" || e.PropertyName == "id" || e.PropertyName == "modified_date" || e.PropertyName == "cust_supp_type")
            {
                e.Cancel = true;
            }
            if (e.PropertyName == "InvoiceDate")
            {
                (e.Column as DataGridTextColumn).Binding.StringFormat = "dd-MM-yyyy";
            }
        }

        /// <summary>
        /// Each keystroke reruns the full search, including every per-note and per-rate query.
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

        /// <summary>
        /// Enter on a selected row opens the same screen that the mouse handler opens. It uses the
        /// same note-kind check and the same PropGetSet ids.
        /// </summary>
        private void grdItem_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                object _Item = grdItem.SelectedItem;
                if (_Item == null)
                {
                    return;
                }
                string master_id = ((_Item as vw_cdn_r1_report).master_id.ToString());
                if (master_id == "") { return; }
                if ((_Item as vw_cdn_r1_report).Reason == "Credit Note")
                {
                    PropGetSet.itemwise_creditnote_tran_main_id = Convert.ToInt64(master_id);
                    ((this.Parent as ContentControl).Content) = new UCItemwise_creditnoteTran();
                    return;
                }
                PropGetSet.SR_tran_main_id = Convert.ToInt64(master_id);
                ((this.Parent as ContentControl).Content) = new UCSRTran();
            }
        }

        /// <summary>
        /// Sets Handled back to false for Return so that the key still reaches grdItem_KeyUp.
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

        private void cmb_perticular_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        /// <summary>
        /// Replaces this control with a new instance. That resets the dates to the default
        /// financial year, clears the search box and empties the grid and totals.
        /// </summary>
        private void btn_clear_Click(object sender, RoutedEventArgs e)
        {
            ((this.Parent as ContentControl).Content) = new UCR1_CDN_Report();
        }

        /// <summary>
        /// Escape with a Yes answer replaces this report with the home page in the same parent
        /// ContentControl.
        /// </summary>
        private void Grid_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                if (MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                {
                    ((this.Parent as ContentControl).Content) = new UCHomePage();
                }
            }
        }

        private void print_Click(object sender, RoutedEventArgs e)
        {
            // Prints the grid under a fixed title, with the raw from and to texts passed along as
            // they appear in the boxes.
            PropGetSet.PrintSetting(grdItem, "GST R1 CDN Report", txt_from.Text, txt_to.Text, true, false);
        }

        private void ExcelExport_Click(object sender, RoutedEventArgs e)
        {
            ExcelExportingOptions excelExport = new ExcelExportingOptions();
            // Exports the grid's current View, so the output holds the rows in the grid's current
            // view and not a new query.
            var excelEngine = this.grdItem.ExportToExcel(this.grdItem.View, excelExport);
            GalnoTix.model_cs.clsExportToExcel.ExportExcel(excelEngine);
        }
    }
}
