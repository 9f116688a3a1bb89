/*
 * Reports notes from the vw_cdn_report view that have cust_supp_type 2 and fall in a date range,
 * optionally narrowed to one GSTIN. A search groups the matching rows by note and then by tax
 * rate, shows one grid row per group with its tax amounts summed, and writes grand totals to the
 * labels. Text changes, closed calendars, lost focus and both search buttons all run the same
 * search. Clicking or pressing Enter on a row stores the note's id in a shared PropGetSet field,
 * then replaces the parent ContentControl's content with the matching transaction screen, which
 * reads that id.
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

namespace GalnoTix.UserSide.UserControlReport
{
    /// <summary>
    /// Interaction logic for UCCDN_Report.xaml
    /// </summary>
    public partial class UCCDN_Report : UserControl
    {
        /// <summary>
        /// One context per control instance, reused by every search for the control's lifetime.
        /// </summary>
        private KDEDBContext vm = new KDEDBContext(PropGetSet.Server);
        public UCCDN_Report()
        {
            InitializeComponent();

            // The default range runs from 1 April of CurrentYear to 31 March of the next year. For
            // example, with CurrentYear 2023 the range is 1 April 2023 to 31 March 2024, written in
            // the current culture's short date format.
            txt_from.Text = new DateTime(PropGetSet.CurrentYear, 4, 1).ToShortDateString();
            txt_to.Text = new DateTime(PropGetSet.CurrentYear + 1, 3, 31).ToShortDateString();

            // Installs the custom selection controller before any rows are bound to the grid.
            grdItem.SelectionController = new GridSelectionControllerExt(grdItem);

            // HandleEsc reacts to Escape on key down and only resets petty_cash_main_id after
            // confirmation. Leaving the screen happens in Grid_PreviewKeyUp.
            this.PreviewKeyDown += new KeyEventHandler(HandleEsc);
        }

        /// <summary>
        /// Hooked in the constructor, so it sees every key that tunnels through the control.
        /// </summary>
        void HandleEsc(object sender, KeyEventArgs e)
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
        /// Only displays the values. Every total is computed in btnSearch_Click, and a null decimal
        /// leaves its label blank.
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
        /// ClickCount is at least 1 on any press, so a single click on a selected row already
        /// navigates.
        /// </summary>
        private void grdItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var item = grdItem.SelectedItem;

            if (item == null)
            {
                return;
            }
            var id = (item as vw_cdn_report).master_id.ToString();
            if (e.ClickCount > 0)
            {
                if (id == "")
                {
                    return;
                }
                // The selected note's id is passed to UCPRTran (or, for an item-wise debit note, to its
                // screen) through the shared id, so it must be set before the screen is created.
                if ((item as vw_cdn_report).Reason == "Debit Note")
                {
                    PropGetSet.itemwise_debitnote_tran_main_id = Convert.ToInt64(id);
                    (this.Parent as ContentControl).Content = new UCItemwise_debitnoteTran();
                    return;
                }
                // Any Reason other than "Debit Note" opens UCPRTran.
                PropGetSet.PR_tran_main_id = Convert.ToInt64(id);
                (this.Parent as ContentControl).Content = new UCPRTran();
            }
        }

        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            // DateTime.TryParse uses the current culture, in which the default texts set in the
            // constructor are written. Text that is no date leaves the grid as it is.
            DateTime from, to;
            if (!DateTime.TryParse(txt_from.Text, out from) || !DateTime.TryParse(txt_to.Text, out to))
                return;

            var bindlist = new List<vw_cdn_report>();
            // The filters compose into one deferred query; nothing runs against the database until
            // it is counted or enumerated.
            var report = vm.vw_cdn_report.Where(r => r.cust_supp_type == 2 && r.InvoiceDate >= from && r.InvoiceDate <= to);

            if (txt_search.Text != "")
            {
                // Matches GSTIN or E_Com_GSTIN exactly after trimming. Text made only of spaces is
                // not empty, so it filters on an empty string.
                report = report.Where(r => r.GSTIN == txt_search.Text.Trim() || r.E_Com_GSTIN == txt_search.Text.Trim());
            }

            // Each distinct master_id and Reason (the kind of note) is one note. Every query below
            // derives from this deferred query, so each loop step sends its own database query.
            var distict = report.OrderBy(r => r.InvoiceDate).Select(r => new { r.master_id, r.Reason }).Distinct();

            if (distict == null)
            {
                return;
            }

            // Recipients are distinct GSTIN values across all matching rows, not per note.
            int totalRecepents = report.Select(r => r.GSTIN).Distinct().Count();

            int totalInv = 0;

            // Counts master_id and Reason pairs, so one master_id listed under two reasons counts
            // as two notes.
            totalInv = distict.Count();

            decimal? InvoiceValue = 0;
            decimal? TaxableValue = 0;
            decimal? CessAmount = 0;
            decimal? CGSTAmount = 0;
            decimal? SGSTAmount = 0;
            decimal? IGSTAmount = 0;

            foreach (var distinct_item in distict)
            {
                var noteRows = report.Where(r => r.master_id == distinct_item.master_id && r.Reason == distinct_item.Reason);

                if (noteRows == null)
                {
                    continue;
                }

                // Each distinct rate within a note becomes one grid row.
                var distinct_rate = noteRows.Select(r => r.Rate).Distinct();

                if (distinct_rate != null)
                {
                    foreach (var rateitem in distinct_rate)
                    {
                        decimal? sTaxableValue = 0;
                        decimal? sCessAmount = 0;
                        decimal? sCGSTAmount = 0;
                        decimal? sSGSTAmount = 0;
                        decimal? sIGSTAmount = 0;

                        // Example: a note with two rows at rate 18, taxable 100 and 50, gives one
                        // grid row with TaxableValue 150.
                        var rateRows = noteRows.Where(r => r.Rate == rateitem);

                        if (rateRows != null)
                        {
                            vw_cdn_report rateRow = new vw_cdn_report();
                            // A Sum over nullable columns can return null, and adding null would
                            // make the running total null, so each sum falls back to 0.
                            sCessAmount =sCessAmount + (rateRows.Sum(r => r.CessAmount) ?? 0);
                            sCGSTAmount = sCGSTAmount + (rateRows.Sum(r => r.CGSTAmount) ?? 0);
                            sSGSTAmount = sSGSTAmount + (rateRows.Sum(r => r.SGSTAmount) ?? 0);
                            sIGSTAmount = sIGSTAmount + (rateRows.Sum(r => r.IGSTAmount) ?? 0);
                            sTaxableValue = sTaxableValue + (rateRows.Sum(r => r.TaxableValue) ?? 0);

                            // The first row supplies every other column, such as InvoiceValue,
                            // InvoiceDate and GSTIN. Only the five summed amounts are overwritten
                            // afterwards.
                            PropGetSet.CopyPropertyValues(rateRows.First(), rateRow);
                            rateRow.TaxableValue = sTaxableValue;
                            rateRow.CessAmount = sCessAmount;
                            rateRow.CGSTAmount = sCGSTAmount;
                            rateRow.SGSTAmount = sSGSTAmount;
                            rateRow.IGSTAmount = sIGSTAmount;
                            bindlist.Add(rateRow);

                            // The grand totals add up the per-rate sums across all notes.
                            TaxableValue = TaxableValue + sTaxableValue;
                            CessAmount = CessAmount + sCessAmount;
                            CGSTAmount = CGSTAmount + sCGSTAmount;
                            SGSTAmount = SGSTAmount + sSGSTAmount;
                            IGSTAmount = IGSTAmount + sIGSTAmount;
                        }
                    }
                }
                // InvoiceValue is added once per note; every line repeats it.
                InvoiceValue = InvoiceValue + noteRows.Max(r => r.InvoiceValue);
            }

            // A fresh list on every search replaces the grid's rows entirely.
            grdItem.ItemsSource = bindlist;
            sum(totalRecepents, totalInv, InvoiceValue, TaxableValue, CessAmount, CGSTAmount, SGSTAmount, IGSTAmount);
        }

        /// <summary>
        /// Handler for the Syncfusion grid's column generation; it hides internal columns from view
        /// and from print and export.
        /// </summary>
        private void grdItem_AutoGeneratingColumn(object sender, AutoGeneratingColumnArgs e)
        {
            if (e.Column.MappingName == "master_id" || e.Column.MappingName == "id" || e.Column.MappingName == "modified_date" || e.Column.MappingName == "cust_supp_type")
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Overload for a standard WPF DataGrid. It hides the same columns and shows InvoiceDate as
        /// day-month-year, so 5 March 2024 reads "05-03-2024".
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
        /// Each keystroke reruns the whole search, with one database query per note and per rate.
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
        /// Enter on a selected row navigates the same way a click does.
        /// </summary>
        private void grdItem_KeyUp(object sender, KeyEventArgs e)
        {
            var item = grdItem.SelectedItem;
            if (e.Key == Key.Return)
            {
                if (item == null)
                {
                    return;
                }
                var id = (item as vw_cdn_report).master_id.ToString();
                if (id == "")
                {
                    return;
                }
                if ((item as vw_cdn_report).Reason == "Debit Note")
                {
                    PropGetSet.itemwise_debitnote_tran_main_id = Convert.ToInt64(id);
                    (this.Parent as ContentControl).Content = new UCItemwise_debitnoteTran();
                    return;
                }
                PropGetSet.PR_tran_main_id = Convert.ToInt64(id);
                (this.Parent as ContentControl).Content = new UCPRTran();
            }
        }

        /// <summary>
        /// Leaves Return unhandled, so the key keeps routing to the grid's KeyUp handler.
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
        /// Both search buttons and the focus and calendar events call btnSearch_Click with null
        /// arguments, which it never reads.
        /// </summary>
        private void btn_search_Click(object sender, RoutedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        private void cmb_perticular_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        /// <summary>
        /// A new control resets the dates, the search text, the grid and the database context.
        /// </summary>
        private void btn_clear_Click(object sender, RoutedEventArgs e)
        {
            (this.Parent as ContentControl).Content = new UCCDN_Report();
        }

        /// <summary>
        /// Escape on key up, after confirmation, replaces this screen with the home page.
        /// </summary>
        private void Grid_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                if (MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                {
                    (this.Parent as ContentControl).Content = new UCHomePage();
                }
            }
        }

        private void print_Click(object sender, RoutedEventArgs e)
        {
            // Prints the grid under a fixed title, with the date texts exactly as typed.
            PropGetSet.PrintSetting(grdItem, "GST R2 CDN Report", txt_from.Text, txt_to.Text);
        }

        private void ExcelExport_Click(object sender, RoutedEventArgs e)
        {
            ExcelExportingOptions excelExportingOptions = new ExcelExportingOptions();
            // Exports grdItem.View, so the rows appear as the grid currently shows them, and hands
            // the result to clsExportToExcel.ExportExcel.
            clsExportToExcel.ExportExcel(grdItem.ExportToExcel(grdItem.View, excelExportingOptions));
        }
    }
}
