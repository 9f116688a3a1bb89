/*
 * Builds a report of note documents from the vw_cdn_report view for rows with cust_supp_type 1,
 * between the from and to dates and optionally matching a GSTIN, then shows one grid row per
 * document and tax rate, with overall totals in labels. btnSearch_Click does all querying and
 * totalling; the text box, calendar, focus and button handlers only call it again. Opening a row
 * by click or Enter stores its master_id in the shared static PropGetSet and replaces the parent
 * ContentControl's content with the matching transaction screen. The grid can also be printed or
 * exported to Excel.
 */
using GalnoTix.model_cs;
using Syncfusion.UI.Xaml.Grid;
using Syncfusion.UI.Xaml.Grid.Converter;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GalnoTix.UserSide.UserControlReport
{
    public partial class UCCdnUR_Report : UserControl
    {
        #region Defualt constructor
        /// <summary>
        /// One database context per control instance, built for PropGetSet.Server; every search
        /// queries through it.
        /// </summary>
        KDEDBContext vm = new KDEDBContext(PropGetSet.Server);
        public UCCdnUR_Report()
        {
            InitializeComponent();

            // The default range is one financial year, from 1 April of CurrentYear to 31 March of
            // the next year. For CurrentYear Y it runs from 1 April Y to 31 March (Y+1), written in
            // the current culture's short date format.
            string frmdt = new DateTime(PropGetSet.CurrentYear, 4, 1).ToShortDateString();
            txt_from.Text = frmdt;

            string todt = new DateTime(PropGetSet.CurrentYear + 1, 3, 31).ToShortDateString();
            txt_to.Text = todt;

            grdItem.SelectionController = new GridSelectionControllerExt(grdItem);
                
            // Preview routing lets Escape pressed in any child reach HandleEsc before the child
            // handles it.
            this.PreviewKeyDown += new KeyEventHandler(HandleEsc);
        }
        /// <summary>
        /// On Escape and a Yes answer this only resets PropGetSet.petty_cash_main_id to 0; No is
        /// the default button, and the screen stays open.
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
        #endregion
        /// <summary>
        /// Writes the totals that btnSearch_Click computed into the summary labels; it is called
        /// only at the end of a search.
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
        #region Grid events
        /// <summary>
        /// Opens the document behind the selected row; ClickCount &gt; 0 holds for any click, so a
        /// single click already navigates.
        /// </summary>
        private void grdItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var selected_item = grdItem.SelectedItem;
            if (selected_item == null)
            {
                return;
            }
            string id = (selected_item as vw_cdn_report).master_id.ToString();
            if (e.ClickCount > 0)
            {
                if (id == "")
                {
                    return;
                }
                // The document id is stored in the shared PropGetSet before the opened screen
                // replaces this one in the parent; an item-wise debit note opens its own screen.
                if ((selected_item as vw_cdn_report).Reason == "Debit Note")
                {
                    PropGetSet.itemwise_debitnote_tran_main_id = Convert.ToInt64(id);
                    ((ContentControl)this.Parent).Content = new UCItemwise_debitnoteTran();
                    return;
                }
                PropGetSet.PR_tran_main_id = Convert.ToInt64(id);                

                ((((ContentControl)this.Parent))).Content = new UCPRTran();
            }
        }
        #endregion
        /// <summary>
        /// Central refresh: the other handlers call it with null sender and args, which it never
        /// reads.
        /// </summary>
        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            // DateTime.TryParse parses with the current culture, in which the defaults are
            // written. Text that is no date leaves the grid as it is.
            DateTime filtered_from_date, filtered_to_date;
            if (!DateTime.TryParse(txt_from.Text, out filtered_from_date) || !DateTime.TryParse(txt_to.Text, out filtered_to_date))
                return;


            List<vw_cdn_report> distinct_list = new List<vw_cdn_report>();
            // The query is deferred; the filters below compose onto it, and it runs again at each
            // Count, Max, First and foreach.
            var cr = vm.vw_cdn_report.Where(r => r.cust_supp_type == 1 && r.InvoiceDate >= filtered_from_date && r.InvoiceDate <= filtered_to_date);
            if (txt_search.Text != "")
            {
                // The search text is trimmed and must equal GSTIN or E_Com_GSTIN exactly; text of
                // only spaces passes the empty check and filters on an empty string.
                cr = cr.Where(r => r.GSTIN == txt_search.Text.Trim() || r.E_Com_GSTIN == txt_search.Text.Trim());
            }

            // Each distinct master_id and Reason (the kind of note) is one document. Its count
            // becomes the invoice total.
            var checkDistinct = cr.OrderBy(r => r.InvoiceDate).Select(r => new { r.master_id, r.Reason }).Distinct();
            if (checkDistinct == null)
                return;
            // Recipients are counted as distinct GSTIN values over all filtered lines, not per
            // document.
            int receipents = cr.Select(r => r.GSTIN).Distinct().Count();
            int totalInvoice = checkDistinct.Count();

            decimal? totalInvoiceValue = 0, totalTaxableValue = 0, totalCessAmount = 0, totalCGSTAmount = 0, totalSGSTAmount = 0, totalIGSTAmount = 0;
            foreach (var distinct_item in checkDistinct)
            {
                // Re-queries the lines of one document, so a search runs further queries for every
                // document found.
                var documentRows = cr.Where(r => r.master_id == distinct_item.master_id && r.Reason == distinct_item.Reason);
                if (documentRows != null)
                {
                    // Each distinct rate inside a document becomes one grid row.
                    var checkRate = documentRows.Select(r => r.Rate).Distinct();
                    if (checkRate != null)
                    {
                        foreach (var rateitem in checkRate)
                        {
                            // These per-rate sums start at 0 for every rate, so nothing leaks from
                            // one rate row into the next.
                            decimal? _totalInvoiceValue = 0, _totalTaxableValue = 0, _totalCessAmount = 0, _totalCGSTAmount = 0, _totalSGSTAmount = 0, _totalIGSTAmount = 0;
                            var rateRows = documentRows.Where(r => r.Rate == rateitem);
                            if (rateRows != null)
                            {
                                // The grid row is a new object and not a tracked entity, so
                                // overwriting its amounts below does not change any row held by
                                // the context.
                                var rateRow = new vw_cdn_report();
                                _totalCessAmount = _totalCessAmount + (rateRows.Sum(r => r.CessAmount) ?? 0);
                                _totalCGSTAmount = _totalCGSTAmount + (rateRows.Sum(r => r.CGSTAmount) ?? 0);
                                _totalSGSTAmount = _totalSGSTAmount + (rateRows.Sum(r => r.SGSTAmount) ?? 0);
                                _totalIGSTAmount = _totalIGSTAmount + (rateRows.Sum(r => r.IGSTAmount) ?? 0);
                                _totalTaxableValue = _totalTaxableValue + (rateRows.Sum(r => r.TaxableValue) ?? 0);
                                // Columns that are not summed, such as GSTIN, InvoiceDate and
                                // InvoiceValue, come from the first line of that rate. Example:
                                // two 18% lines with taxable values 100 and 50 give one row with
                                // taxable value 150.
                                PropGetSet.CopyPropertyValues(rateRows.First(), rateRow);
                                rateRow.TaxableValue = _totalTaxableValue;
                                rateRow.CessAmount = _totalCessAmount;
                                rateRow.CGSTAmount = _totalCGSTAmount;
                                rateRow.SGSTAmount = _totalSGSTAmount;
                                rateRow.IGSTAmount = _totalIGSTAmount;
                                distinct_list.Add(rateRow);
                                // Nullable addition is lifted; a Sum above that is null (no line
                                // has the amount) is taken as 0, so the running totals stay set.
                                totalTaxableValue = totalTaxableValue + _totalTaxableValue;
                                totalCessAmount = totalCessAmount + _totalCessAmount;
                                totalCGSTAmount = totalCGSTAmount + _totalCGSTAmount;
                                totalSGSTAmount = totalSGSTAmount + _totalSGSTAmount;
                                totalIGSTAmount = totalIGSTAmount + _totalIGSTAmount;
                            }
                        }
                    }
                    // Invoice value is added once per document, outside the rate loop (every line
                    // repeats it). A document with lines at 5% and 18% gives two grid
                    // rows but one contribution to the invoice total.
                    totalInvoiceValue = totalInvoiceValue + documentRows.Max(r => r.InvoiceValue);
                }
            }

            // Each search replaces the grid's source with a new list; the column-generating
            // handlers below hide the key columns.
            grdItem.ItemsSource = distinct_list;
            sum(receipents, totalInvoice, totalInvoiceValue, totalTaxableValue, totalCessAmount, totalCGSTAmount, totalSGSTAmount, totalIGSTAmount);
        }

        /// <summary>
        /// Hides internal key and bookkeeping columns in the Syncfusion grid; master_id stays on
        /// the row objects for navigation.
        /// </summary>
        private void grdItem_AutoGeneratingColumn(object sender, AutoGeneratingColumnArgs e)
        {
            if (e.Column.MappingName == "master_id" || e.Column.MappingName == "id" || e.Column.MappingName == "modified_date" || e.Column.MappingName == "cust_supp_type")
            {
                e.Cancel = true;
            }
        }

        #region Datagrid events        
        /// <summary>
        /// Same hiding for a standard WPF DataGrid, which also shows InvoiceDate as day-month-year.
        /// </summary>
        private void grdItem_AutoGeneratingColumn(object sender, System.Windows.Controls.DataGridAutoGeneratingColumnEventArgs e)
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
        #endregion
        #region Control events
        /// <summary>
        /// Every keystroke in the search box reruns the whole search.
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
        #endregion
        #region grid key up events
        /// <summary>
        /// Enter on the grid opens a row the same way the mouse handler does, choosing the screen
        /// by Reason.
        /// </summary>
        private void grdItem_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                var selectedItem = grdItem.SelectedItem;
                if (selectedItem == null)
                {
                    return;
                }
                string strID = (selectedItem as vw_cdn_report).master_id.ToString();
                if (strID == "")
                {
                    return;
                }
                if ((selectedItem as vw_cdn_report).Reason == "Debit Note")
                {
                    PropGetSet.itemwise_debitnote_tran_main_id = Convert.ToInt64(strID);
                    ((ContentControl)this.Parent).Content = new UCItemwise_debitnoteTran();
                    return;
                }
                PropGetSet.PR_tran_main_id = Convert.ToInt64(strID);
                ((((ContentControl)this.Parent))).Content = new UCPRTran();
            }
        }
        #endregion
        #region windows key down events
        /// <summary>
        /// Return is left unhandled so it keeps routing to the elements below.
        /// </summary>
        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                e.Handled = false;
            }
        }

        /// <summary>
        /// Same as the key-down handler, for key release.
        /// </summary>
        private void Window_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                e.Handled = false;
            }
        }
        #endregion
        /// <summary>
        /// A second search button that runs the same refresh.
        /// </summary>
        private void btn_search_Click(object sender, RoutedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        /// <summary>
        /// Leaving cmb_perticular reruns the search so the grid matches the current inputs.
        /// </summary>
        private void cmb_perticular_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        /// <summary>
        /// Clearing swaps in a fresh control, which resets the dates to the financial-year defaults
        /// and builds a new context.
        /// </summary>
        private void btn_clear_Click(object sender, RoutedEventArgs e)
        {
            ((((ContentControl)this.Parent))).Content = new UCCdnUR_Report();
        }

        /// <summary>
        /// On Escape and Yes the parent's content is replaced with the home page.
        /// </summary>
        private void Grid_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                if (MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                {
                    ((((ContentControl)this.Parent))).Content = new UCHomePage();
                }
            }
        }

        /// <summary>
        /// Prints the grid with a report title, and passes the date box texts unchanged to
        /// PropGetSet.PrintSetting.
        /// </summary>
        private void print_Click(object sender, RoutedEventArgs e)
        {
            PropGetSet.PrintSetting(grdItem, "GST R2 CDNUR Report", txt_from.Text, txt_to.Text, true, false, 10, 0, PrintOrientation.Portrait);
        }

        /// <summary>
        /// Export works from grdItem.View, the grid's current view of the rows, and
        /// clsExportToExcel.ExportExcel takes the resulting engine.
        /// </summary>
        private void ExcelExport_Click(object sender, RoutedEventArgs e)
        {
            ExcelExportingOptions excelExportingOptions = new ExcelExportingOptions();

            var excelEngine = grdItem.ExportToExcel(grdItem.View, excelExportingOptions);

            clsExportToExcel.ExportExcel(excelEngine);
        }
    }
}
