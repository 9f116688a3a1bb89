/*
 * Builds a three-row GST summary of outward and reverse-charge inward supplies for a date range
 * and shows it in a Syncfusion grid. The constructor fills default dates and runs one search.
 * After that, date, search and focus changes call btnSearch_Click again, which queries the r1 and
 * r2 report views through this control's own KDEDBContext and replaces the grid's ItemsSource.
 * Rows of the r1 view are split by whether their combined CGST, SGST and IGST is nonzero, while
 * the r2 view is summed whole. The grid can be printed or exported to Excel, and the clear button
 * or a confirmed Esc replaces this control inside its parent.
 */
using GalnoTix.model;
using Syncfusion.Data.Extensions;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Syncfusion.UI.Xaml.Grid;
using GalnoTix.model_cs;
using GalnoTix.Popup;
using Syncfusion.UI.Xaml.Grid.Converter;
using Microsoft.Win32;
using System.Windows.Threading;

namespace GalnoTix.UserSide.UserControlReport
{
    /// <summary>
    /// Interaction logic for UC_R3_Outward_Report.xaml
    /// </summary>
    public partial class UC_R3_Outward_Report : UserControl
    {

        /// <summary>
        /// One context per control instance, shared by every search; the clear button builds a new
        /// instance and so a new context.
        /// </summary>
        KDEDBContext vm = new KDEDBContext(PropGetSet.Server);

        public UC_R3_Outward_Report()
        {
            InitializeComponent();

            // The default range runs from 1 April of CurrentYear to 31 March of the next year. For
            // year Y the boxes show 1 April Y and 31 March Y+1 in the current culture's short date
            // format, which DateTime.TryParse parses back.
            string from = new DateTime(PropGetSet.CurrentYear, 4, 1).ToShortDateString();
            txt_from.Text = from;
            string to = new DateTime(PropGetSet.CurrentYear + 1, 3, 31).ToShortDateString();
            txt_to.Text = to;

            grdItem.SelectionController = new GridSelectionControllerExt(grdItem);

            // Runs only after both date boxes are filled, because btnSearch_Click returns early if
            // either text fails to parse.
            btnSearch_Click(null, null);

            grdItem.QueryRowHeight += dataGrid_QueryRowHeight;

            PreviewKeyDown += new KeyEventHandler(HandleEsc);


        }

        private void dataGrid_QueryRowHeight(object sender, QueryRowHeightEventArgs e)
        {

            // A measured height is used only when GetAutoRowHeight returns true and the height
            // exceeds 24. For example, a wrapped description measuring 40 gets a 40-high row,
            // while 20 leaves the default height.
            if (grdItem.GridColumnSizer.GetAutoRowHeight(e.RowIndex, gridRowResizingOptions, out autoHeight) == true)
            {
                if (autoHeight > 24)
                {
                    e.Height = autoHeight;
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Shared with dataGrid_QueryRowHeight: the options passed to GetAutoRowHeight, and
        /// autoHeight as its out target, overwritten on each row query.
        /// </summary>
        GridRowSizingOptions gridRowResizingOptions = new GridRowSizingOptions();
        double autoHeight = double.NaN;
        /// <summary>
        /// On a confirmed Esc this only resets PropGetSet.petty_cash_main_id; No is the default
        /// answer.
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
        /// Writes the counts and totals into the footer labels as given, so a null total leaves
        /// that label's content null.
        /// </summary>
        void sum(int receipents, int totolInoices,
            decimal? totalInoiceValue, decimal? totalTaxableValue, decimal? totalCessAmount, decimal? totalCGSTAmount, decimal? totalSGSTAmount, decimal? totalIGSTAmount)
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

        /// <summary>
        /// If either date fails to parse, nothing is queried and the grid keeps its previous rows.
        /// </summary>
        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            DateTime fromDate, toDate;
            if (!DateTime.TryParse(txt_from.Text, out fromDate) || !DateTime.TryParse(txt_to.Text, out toDate))
                return;

            // Each completed search adds exactly three rows, in the order (a), (c), (d).
            List<vw_gst_r3_report> summaryRows = new List<vw_gst_r3_report>();

            // Both date bounds are inclusive. An invoice with CGST 9, SGST 9 and IGST 0 has a
            // total of 18, so it counts here. Each Sum below evaluates the filtered query again.
            var res = vm.vw_gst_r1_report.Where(r => r.InvoiceDate >= fromDate && r.InvoiceDate <= toDate && r.CGSTAmount + r.SGSTAmount + r.IGSTAmount != 0);
            if (res != null)
            {
                summaryRows.Add(new vw_gst_r3_report
                {
                    Description = "3 (1) (a) - Outward taxable supplies (other than zero rated, nil rated and exempted)",
                    TaxableValue = res.Sum(r => r.TaxableValue),
                    CGSTAmount = res.Sum(r => r.CGSTAmount),
                    SGSTAmount = res.Sum(r => r.SGSTAmount),
                    IGSTAmount = res.Sum(r => r.IGSTAmount),
                    CessAmount = res.Sum(r => r.CessAmount)
                });
            }
            else
            {
                summaryRows.Add(new vw_gst_r3_report
                {
                    Description = "3 (1) (a) - Outward taxable supplies (other than zero rated, nil rated and exempted)"
                });
            }

            // The complement of the filter above: an invoice whose three tax amounts add to 0
            // falls under nil rated or exempt.
            res = vm.vw_gst_r1_report.Where(r => r.InvoiceDate >= fromDate && r.InvoiceDate <= toDate && r.CGSTAmount + r.SGSTAmount + r.IGSTAmount == 0);
            if (res != null)
            {
                summaryRows.Add(new vw_gst_r3_report
                {
                    Description = "3 (1) (c) - Other outward supplies (Nil rated, exempted)",
                    TaxableValue = res.Sum(r => r.TaxableValue),
                    CGSTAmount = res.Sum(r => r.CGSTAmount),
                    SGSTAmount = res.Sum(r => r.SGSTAmount),
                    IGSTAmount = res.Sum(r => r.IGSTAmount),
                    CessAmount = res.Sum(r => r.CessAmount)
                });
            }
            else
            {
                summaryRows.Add(new vw_gst_r3_report
                {
                    Description = "3 (1) (c) - Other outward supplies (Nil rated, exempted)"
                });
            }

            // The r2 view is summed with only the date filter, with no test on tax amounts.
            var res2 = vm.vw_gst_r2_report.Where(r => r.InvoiceDate >= fromDate && r.InvoiceDate <= toDate);
            if (res2 != null)
            {
                summaryRows.Add(new vw_gst_r3_report
                {
                    Description = "3 (1) (d) - Inward Supplies (liable to reverse charge)",
                    TaxableValue = res2.Sum(r => r.TaxableValue),
                    CGSTAmount = res2.Sum(r => r.CGSTAmount),
                    SGSTAmount = res2.Sum(r => r.SGSTAmount),
                    IGSTAmount = res2.Sum(r => r.IGSTAmount),
                    CessAmount = res2.Sum(r => r.CessAmount)

                });
            }
            else
            {
                summaryRows.Add(new vw_gst_r3_report
                {
                    Description = "3 (1) (d) - Inward Supplies (liable to reverse charge)"
                });
            }

            // The new list replaces the previous source instead of being merged with it.
            grdItem.ItemsSource = summaryRows;

        }

        private void grdItem_AutoGeneratingColumn(object sender, AutoGeneratingColumnArgs e)
        {

        }

        /// <summary>
        /// Each of these handlers reruns the full search with null arguments, which btnSearch_Click
        /// does not read.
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
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Leaves Return unhandled so it keeps routing to other handlers.
            if (e.Key == Key.Return)
                e.Handled = false;
        }

        private void Window_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
                e.Handled = false;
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
        /// Replacing the control with a new instance resets the dates to the default year and
        /// reruns the search. This requires Parent to be a ContentControl.
        /// </summary>
        private void btn_clear_Click(object sender, RoutedEventArgs e)
        {
            (this.Parent as ContentControl).Content = new UC_R3_Outward_Report();
        }

        private void Grid_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                // Confirmed with No as the default; Yes replaces this control with UCHomePage in
                // the parent ContentControl.
                if (MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                {
                    (this.Parent as ContentControl).Content = new UCHomePage();
                }
            }
        }

        private void print_Click(object sender, RoutedEventArgs e)
        {
            // The header gets the date boxes' current text, not the parsed dates used by the last
            // completed search.
            PropGetSet.PrintSetting(grdItem, "GST R3 Outward Supplies Report", txt_from.Text, txt_to.Text, true, false, 10,
                0, PrintOrientation.Portrait);
        }

        private void ExcelExport_Click(object sender, RoutedEventArgs e)
        {
            ExcelExportingOptions excelExportingOptions = new ExcelExportingOptions();
            // Exports grdItem.View, the rows the grid currently shows, and passes the resulting
            // engine to clsExportToExcel.
            var excelEngine = grdItem.ExportToExcel(grdItem.View, excelExportingOptions);
            clsExportToExcel.ExportExcel(excelEngine);
        }
    }
}
