/*
 * Shows a GST R1 HSN summary: on each search it reads rows of the vw_HSNSUM_R1_reports view
 * between two dates, optionally for one HSN code, and folds consecutive rows with the same code
 * into one grid row with summed amounts. btnSearch_Click does this work and is also called from
 * the text box, calendar, focus and button handlers; it builds the grouped list with copy and
 * shows the grand totals through sum. The database context vm is created once with the control and
 * used by the constructor and every search. Other handlers print or export the grid, reset the
 * control or leave it on Escape.
 */
using GalnoTix.model_cs;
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
    /// Interaction logic for UC_R1_HSN_Report.xaml
    /// </summary>
    public partial class UC_R1_HSN_Report : UserControl
    {
        /// <summary>
        /// Created once per control instance from PropGetSet.Server; the constructor's first load
        /// and every later search query through this same context.
        /// </summary>
        KDEDBContext vm = new KDEDBContext(PropGetSet.Server);

        public UC_R1_HSN_Report()
        {
            InitializeComponent();

            // The default range runs from 1 April of the current year to 31 March of the next. For
            // example, CurrentYear 2023 gives 1 April 2023 to 31 March 2024, written in the current
            // culture's short date format.
            txt_from.Text = new DateTime(PropGetSet.CurrentYear, 4, 1).ToShortDateString();
            txt_to.Text = new DateTime(PropGetSet.CurrentYear + 1, 3, 31).ToShortDateString();

            // Only rows whose id is -1 are bound here, so before any search the grid gets the
            // view's row type for its columns.
            var que = vm.vw_HSNSUM_R1_reports.Where(r => r.id == -1 );
            grdItem.ItemsSource =que.ToList();
            grdItem.SelectionController = new GridSelectionControllerExt(grdItem);
            // The handler is attached in code, so it sees every key pressed anywhere inside the
            // control before child controls do.
            this.PreviewKeyDown += new KeyEventHandler(HandleEsc);
        }

        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape )
            {
                if (MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                {
                    // A confirmed Escape here only resets PropGetSet.petty_cash_main_id; the
                    // control itself stays open.
                    PropGetSet.petty_cash_main_id = 0;
                }
            }

        }

        private void sum(int receipents,int totolInoices ,decimal? totalInoiceValue, decimal? totalTaxableValue,
            decimal? totalCessAmount, decimal? totalCGSTAmount, decimal? totalSGSTAmount, decimal? totalIGSTAmount)
        {
            // The nullable amounts are shown as they are, so a null total leaves its label empty.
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
            
            // DateTime.TryParse parses with the current culture. An empty or unparseable date box
            // leaves the grid as it is.
            DateTime from, to;
            // The method does not use sender or e, which is why other handlers can call it with
            // null arguments.
            if (!DateTime.TryParse(txt_from.Text, out from) || !DateTime.TryParse(txt_to.Text, out to))
                return;


            List<vw_HSNSUM_R1_reports> report = new List<vw_HSNSUM_R1_reports>();

            // Both ends of the date range are inclusive. Sorting by HSN code keeps rows with equal
            // codes next to each other, which the grouping loop below relies on.
            var q = vm.vw_HSNSUM_R1_reports.Where(r => r.InvoiceDate >= from && r.InvoiceDate <= to).OrderBy(r => r.HSN_ACS);
               
          if(txt_search.Text != "")
            {
                // The box is tested untrimmed but matched trimmed, so text made only of spaces
                // still filters, on the empty code.
                q = q.Where(r => r.HSN_ACS == txt_search.Text.Trim()).OrderBy(r=>r.HSN_ACS);
               


            }

            if (q != null)
            {
                               
                string current_hsn = "";

                decimal? grandQty = 0;
                decimal? grandValue = 0;
                decimal? grandTaxableValue = 0;
                decimal? grandCess = 0;
                decimal? grandCGST = 0;
                decimal? grandSGST = 0;
                decimal? grandIGST = 0;

                // These running totals are added into the current grouped row. They start again
                // from the row's own amounts only when a new row is started in the second branch.
                decimal? toalQty = 0;
                decimal? toalValue = 0;
                decimal? totalTaxableValue = 0;
                decimal? toalCess = 0;
                decimal? totalCGST = 0;
                decimal? totalSGST = 0;
                decimal? totalIGST = 0;

                int srno = 0;
                // Enumerating q runs the query against the database at this point.
                foreach (var  item in q)
                {
                    vw_HSNSUM_R1_reports repo = new vw_HSNSUM_R1_reports();
                    // Nullable addition: if any row has a null amount, that running total becomes
                    // null and stays null until the next new group resets it; the grand totals
                    // below stay null for the rest of the search.
                    toalQty = toalQty + item.TotalQty;
                    toalValue = toalValue + item.Total;
                    totalTaxableValue = totalTaxableValue + item.TaxableValue;
                    toalCess = toalCess + item.CessAmount;
                    totalCGST = totalCGST + item.CGSTAmount;
                    totalSGST = totalSGST + item.SGSTAmount;
                    totalIGST = totalIGST + item.IGSTAmount;

                    grandQty = grandQty + item.TotalQty;
                    grandValue = grandValue + item.Total;
                    grandTaxableValue = grandTaxableValue + item.TaxableValue;
                    grandCess = grandCess + item.CessAmount;
                    grandCGST = grandCGST + item.CGSTAmount;
                    grandSGST = grandSGST + item.SGSTAmount;
                    grandIGST = grandIGST + item.IGSTAmount;

                    // Worked example with rows sorted as A (qty 10), A (qty 5), B (qty 7): the
                    // first A starts row SrNo 1 with qty 10, the second A updates that row to 15,
                    // and B starts row SrNo 2 with qty 7. The grand quantity reaches 22.
                    if (report.Count == 0)
                    {
                        current_hsn = item.HSN_ACS;
                        copy(report, current_hsn, toalValue, totalTaxableValue, toalCess,
                            totalCGST, totalSGST, totalIGST, item, repo, srno);
                        srno++;
                    }else if (current_hsn != item.HSN_ACS)
                    {
                        // A new grouped row is added when this row's HSN code differs from the
                        // previous row's; its totals start from this row.
                        toalValue = item.Total;
                        toalCess = item.CessAmount;
                        totalTaxableValue = item.TaxableValue;
                        totalCGST = item.CGSTAmount;
                        totalSGST = item.SGSTAmount;
                        totalIGST = item.IGSTAmount;
                        toalQty = item.TotalQty;
                        copy(report, current_hsn, toalValue, totalTaxableValue, toalCess, totalCGST,
                            totalSGST, totalIGST, item, repo, srno);
                        srno++;
                    }
                    else if (report.Count > 0)
                    {


                        // Only the last row in the list is updated, which is correct because the
                        // rows arrive grouped by HSN code.
                        report.Last().TotalQty = toalQty;
                        report.Last().Total = toalValue;
                        report.Last().CessAmount = toalCess;
                        report.Last().TaxableValue = totalTaxableValue;
                        report.Last().CGSTAmount = totalCGST;
                        report.Last().SGSTAmount = totalSGST;
                        report.Last().IGSTAmount = totalIGST;

                    }            

                    // Updated after the branches, so the next iteration compares its code with
                    // this row's code.
                    current_hsn = item.HSN_ACS;
                }

                // A new list is bound on each search, replacing the previous grid contents.
                grdItem.ItemsSource = report;

                // The first two labels are set to 0, and only the grand amounts are passed to sum.
                sum(0, 0, grandValue,
                grandTaxableValue, grandCess, grandCGST, grandSGST, grandIGST);


            }
        }
        /// <summary>
        /// This clones item into repo, overwrites the amounts with the running totals, appends the
        /// result to report and returns the HSN code. The row's SrNo is srno + 1; the caller counts
        /// srno up after each row it adds.
        /// </summary>
        private static string copy(List<vw_HSNSUM_R1_reports> report, string current_hsn, decimal? totalValue, decimal? totalTaxableValue, decimal? toalCess, decimal? totalCGST, decimal? totalSGST, decimal? totalIGST,
            vw_HSNSUM_R1_reports item, vw_HSNSUM_R1_reports repo, int srno)
        {
            // srno is a value parameter, so this increment changes only the local copy used for
            // the row's id.
            srno++;
            PropGetSet.CopyPropertyValues(item, repo);

            // TotalQty is not overwritten here, so a new row keeps the quantity copied from item;
            // later rows with the same code replace it with the running total.
            repo.Total = totalValue;
            repo.CessAmount = toalCess;
            repo.TaxableValue = totalTaxableValue;
            repo.CGSTAmount = totalCGST;
            repo.SGSTAmount = totalSGST;
            repo.IGSTAmount = totalIGST;

            repo.id = srno;

            report.Add(repo);
            return current_hsn;
        }

        /// <summary>
        /// Handles the Syncfusion grid: the id column is relabelled SrNo, and the three listed
        /// columns are not generated.
        /// </summary>
        private void grdItem_AutoGeneratingColumn(object sender, Syncfusion.UI.Xaml.Grid.AutoGeneratingColumnArgs e)
        {
            if (e.Column.MappingName == "id") e.Column.HeaderText = "SrNo";

            if(
                e.Column.MappingName == "master_id"
                || e.Column.MappingName == "InvoiceDate"
                 || e.Column.MappingName == "cust_supp_type"

                )
            {

                e.Cancel = true;
            }
        }
        /// <summary>
        /// Does the same for a standard WPF DataGrid, using PropertyName and Header instead.
        /// </summary>
        private void grdItem_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            if (e.PropertyName == "id") e.Column.Header = "SrNo";

            if (
                e.PropertyName == "master_id"
                || e.PropertyName == "InvoiceDate"
                 || e.PropertyName == "cust_supp_type"

                )
            {

                e.Cancel = true;
            }

            if(e.PropertyName == "InvoiceDate")
            {
                ((e.Column as DataGridTextColumn).Binding as System.Windows.Data.Binding).StringFormat = "dd-MM-yyyy";
            }
        }

        private void txtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Each keystroke in the search box runs a full search against the database.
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
                // Handled is set back to false, so the Return key keeps routing to the controls
                // below.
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
        /// The parent must be a ContentControl, or the cast throws. A fresh instance brings back
        /// the default dates and the initial grid.
        /// </summary>
        private void btn_clear_Click(object sender, RoutedEventArgs e)
        {
            ((ContentControl)this.Parent).Content = new UC_R1_HSN_Report();
        }

        private void Grid_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                // No is the default button, so pressing Enter in the dialog keeps the report open;
                // Yes replaces the parent's content with UCHomePage.
                if (MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                {
                    ((ContentControl)this.Parent).Content = new UCHomePage();
                }
            }
        }

        private void print_Click(object sender, RoutedEventArgs e)
        {
            // The date text is passed as typed in the boxes, not as parsed by the search.
            PropGetSet.PrintSetting(this.grdItem, "GST R1 HSN Summary Report", txt_from.Text, txt_to.Text,
                true, false, 10, 0, Syncfusion.UI.Xaml.Grid.PrintOrientation.Portrait);
        }

        private void ExcelExport_Click(object sender, RoutedEventArgs e)
        {
            ExcelExportingOptions excelExportingOption = new ExcelExportingOptions();
            // Exports the grid's current view with default options, so what is written follows the
            // grid's current rows and columns; the resulting engine is handed to
            // clsExportToExcel.ExportExcel.
            var excelEngine = this.grdItem.ExportToExcel(this.grdItem.View, excelExportingOption);
            clsExportToExcel.ExportExcel(excelEngine);
        }
    }
}
