/*
 * Shows purchase invoice lines from vw_gst_r2_report with cust_supp_type 2 for a date range,
 * optionally narrowed to one GSTIN, as one grid row per invoice and tax rate, with grand totals in
 * labels. btnSearch_Click is the only query path; text changes, closed calendars, lost focus and
 * the second search button all call it with null arguments. Picking a row by click or Enter stores
 * its master_id in PropGetSet.Purchase_tran_main_id and swaps the parent ContentControl's content
 * to UCPurchaseTran. Clear and Escape swap that same content too, so navigation needs the parent
 * to be a ContentControl.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GalnoTix.model;
using GalnoTix.model_cs;
using Syncfusion.UI.Xaml.Grid.Converter;

namespace GalnoTix.UserSide.UserControlReport
{
    public partial class UCGSTR2Report : UserControl
    {
        /// <summary>
        /// One context per control instance, reused by every search; the clear button builds a new
        /// instance and so a new context.
        /// </summary>
        KDEDBContext vm = new KDEDBContext(PropGetSet.Server);

        public UCGSTR2Report()
        {
            InitializeComponent();

            // The default range runs from 1 April of CurrentYear to 31 March of the next year.
            // These strings are written in the current culture's short date format and parsed
            // later with DateTime.TryParse under the same culture.
            string fd = new DateTime(PropGetSet.CurrentYear, 4, 1).ToShortDateString();
            txt_from.Text = fd;
            string td = new DateTime(PropGetSet.CurrentYear + 1, 3, 31).ToShortDateString();
            txt_to.Text = td;

            var selectionController = new GridSelectionControllerExt(grdItem);
            grdItem.SelectionController = selectionController;
            // Hooked on PreviewKeyDown of the whole control, so Escape reaches HandleEsc before
            // any child control handles it.
            this.PreviewKeyDown += new KeyEventHandler(HandleEsc);
        }

        /// <summary>
        /// On Yes this only resets PropGetSet.petty_cash_main_id to 0 and stays on the screen;
        /// leaving on Escape is done by Grid_PreviewKeyUp.
        /// </summary>
        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                MessageBoxResult result = MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
                if (result == MessageBoxResult.Yes)
                {
                    PropGetSet.petty_cash_main_id = 0;
                }
            }
        }

        /// <summary>
        /// Writes the totals into the labels as they are; a null total leaves its label empty.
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
        /// ClickCount is at least 1 on any button press, so one click opens the invoice. master_id
        /// is turned into a string and back into an Int64 before it is stored.
        /// </summary>
        private void grdItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var sel = grdItem.SelectedItem;
            if (sel == null)
            {
                return;
            }
            var id = (sel as vw_gst_r2_report).master_id.ToString();
            if (e.ClickCount > 0)
            {
                if (id == "")
                {
                    return;
                }
                PropGetSet.Purchase_tran_main_id = Convert.ToInt64(id);
                ((this.Parent as ContentControl)).Content = new UCPurchaseTran();
            }
        }

        /// <summary>
        /// If either date fails to parse, the method returns and the grid keeps its previous rows.
        /// The sender and event args are not read, which is why the other handlers can pass null.
        /// </summary>
        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            DateTime fd, td;
            if (!DateTime.TryParse(txt_from.Text, out fd) || !DateTime.TryParse(txt_to.Text, out td))
                return;

            List<vw_gst_r2_report> ret = new List<vw_gst_r2_report>();
            // The queries are only composed here and run when counted or enumerated. A date typed
            // without a time parses to midnight, so the upper bound includes later times on that
            // last day only if InvoiceDate has no time part.
            var getting_data = vm.vw_gst_r2_report.Where(r => r.cust_supp_type == 2 && r.InvoiceDate >= fd && r.InvoiceDate <= td);

            if (txt_search.Text != "")
            {
                // This filter applies only when the box is not empty. It matches the trimmed text
                // exactly against GSTIN or E_Com_GSTIN, with no partial match, so text of only
                // spaces compares against an empty string.
                getting_data = getting_data.Where(r => r.GSTIN == txt_search.Text.Trim() || r.E_Com_GSTIN == txt_search.Text.Trim());
            }

            var distinct_id = getting_data.OrderBy(r => r.InvoiceDate).Select(r => r.master_id).Distinct();

                if(distinct_id == null)
            {
                return;
            }

            var filtered_ids = distinct_id.ToList();

            // tot_rec counts distinct GSTINs over all matching lines, and tot_invcs counts
            // distinct master_ids. Each Count runs its own query.
            var tot_rec = getting_data.Select(r => r.GSTIN).Distinct().Count();
            var tot_invcs = distinct_id.Count();

            decimal? totalInvoiceValue = 0, totalTaxableValue = 0, totalCessAmount = 0, totalcgst = 0, totalsgst = 0, totaligst = 0;
            // Each invoice gives one row per distinct Rate. For example, lines at rate 5 with
            // taxable values 100 and 200, plus one line at rate 12 with 50, give two rows with
            // taxable values 300 and 50.
            foreach (var distinct_item in distinct_id)
            {
                var filtered_data = getting_data.Where(r => r.master_id == distinct_item);
                if (filtered_data != null)
                {
                    var distinct_filtered_amount_rate = filtered_data.Select(r => r.Rate).Distinct();
                    if (distinct_filtered_amount_rate != null)
                    {
                        foreach (var rateitem in distinct_filtered_amount_rate)
                        {
                            // These sums start at zero for each rate group, so amounts never carry
                            // over between groups.
                            decimal? taxableamt = 0, totalcess = 0, cgstamt = 0, sgstamt = 0, igstamt = 0;
                            var grp_by_rate = filtered_data.Where(r => r.Rate == rateitem);
                            if (grp_by_rate != null)
                            {
                                var retdata = new vw_gst_r2_report();
                                // The ?? 0 turns a Sum that returns null into 0, so a missing
                                // amount does not void the row's total.
                                totalcess = totalcess + (grp_by_rate.Sum(r => r.CessAmount) ?? 0);
                                cgstamt = cgstamt + (grp_by_rate.Sum(r => r.CGSTAmount) ?? 0);
                                sgstamt = sgstamt + (grp_by_rate.Sum(r => r.SGSTAmount) ?? 0);
                                igstamt = igstamt + (grp_by_rate.Sum(r => r.IGSTAmount) ?? 0);
                                taxableamt = taxableamt + (grp_by_rate.Sum(r => r.TaxableValue) ?? 0);


                                // The first line of the group supplies every non-amount field. The
                                // amount fields are overwritten only after this copy, because
                                // copying later would replace the sums with that single line's
                                // values.
                                PropGetSet.CopyPropertyValues(grp_by_rate.First(), retdata);

                                retdata.TaxableValue = taxableamt;
                                retdata.CessAmount = totalcess;
                                retdata.CGSTAmount = cgstamt;
                                retdata.SGSTAmount = sgstamt;
                                retdata.IGSTAmount = igstamt;
                                ret.Add(retdata);

                                // The grand totals add up the per-row sums, so they match the grid
                                // rows.
                                totalTaxableValue = totalTaxableValue + taxableamt;
                                totalCessAmount = totalCessAmount + totalcess;
                                totalcgst = totalcgst + cgstamt;
                                totalsgst = totalsgst + sgstamt;
                                totaligst = totaligst + igstamt;
                            }
                        }
                    }
                    // Invoice value is added once per invoice, outside the rate loop; every line
                    // repeats it.
                    totalInvoiceValue = totalInvoiceValue + filtered_data.Max(r => r.InvoiceValue);
                }
            }
            // A new list is bound on each search, which replaces the previous rows.
            grdItem.ItemsSource = ret;
            sum(tot_rec, tot_invcs, totalInvoiceValue, totalTaxableValue, totalCessAmount, totalcgst, totalsgst, totaligst);
        }

        /// <summary>
        /// Handler for the Syncfusion grid; it hides the key, audit and type columns.
        /// </summary>
        private void grdItem_AutoGeneratingColumn(object sender, Syncfusion.UI.Xaml.Grid.AutoGeneratingColumnArgs e)
        {
            if (e.Column.MappingName == "master_id" || e.Column.MappingName == "id" || e.Column.MappingName == "modified_date" || e.Column.MappingName == "cust_supp_type")
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Handler for a standard DataGrid; it hides the same four columns and shows InvoiceDate as
        /// day-month-year.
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
        /// Every keystroke runs the whole search again, including all the per-invoice queries.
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
        /// Enter on the grid opens the selected invoice the same way a click does.
        /// </summary>
        private void grdItem_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                var sel = grdItem.SelectedItem;
                if (sel == null)
                {
                    return;
                }
                var id = (sel as vw_gst_r2_report).master_id.ToString();
                if (id == "")
                {
                    return;
                }
                PropGetSet.Purchase_tran_main_id = Convert.ToInt64(id);
                ((this.Parent as ContentControl)).Content = new UCPurchaseTran();
            }
        }

        /// <summary>
        /// Marks Return as not handled so the key keeps routing to other handlers.
        /// </summary>
        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                e.Handled = false;
            }
        }

        private void Window_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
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
        /// Clearing puts a fresh instance in place, which restores the default dates, an empty grid
        /// and a new context.
        /// </summary>
        private void btn_clear_Click(object sender, RoutedEventArgs e)
        {
            ((this.Parent as ContentControl)).Content = new UCGSTR2Report();
        }
        /// <summary>
        /// On Yes, the parent's content becomes the home page.
        /// </summary>
        private void Grid_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                MessageBoxResult result = MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
                if (result == MessageBoxResult.Yes)
                {
                    ((this.Parent as ContentControl)).Content = new UCHomePage();
                }
            }
        }

        private void print_Click(object sender, RoutedEventArgs e)
        {
            // The entered date texts go to the printout along with the report title.
            PropGetSet.PrintSetting(grdItem, "GST R2 B2B Report", txt_from.Text, txt_to.Text, true, false, 10, 0
                                , Syncfusion.UI.Xaml.Grid.PrintOrientation.Landscape);
        }

        private void ExcelExport_Click(object sender, RoutedEventArgs e)
        {
            Syncfusion.UI.Xaml.Grid.Converter.ExcelExportingOptions excelOptions = new Syncfusion.UI.Xaml.Grid.Converter.ExcelExportingOptions();
            // Exports grdItem.View, so the file follows the grid's current view of the rows.
            var excelExportResource = grdItem.ExportToExcel(grdItem.View, excelOptions);
            clsExportToExcel.ExportExcel(excelExportResource);
        }
    }
}
