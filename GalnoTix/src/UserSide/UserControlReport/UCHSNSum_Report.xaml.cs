/*
 * Shows a goods-and-services tax summary by HSN code for a date range, read from the
 * vw_HSNSUM_reports view through one database context held for the life of the control. The search
 * handler is the one path that does work: it queries the view, folds rows that share a code into
 * one summary row, binds those rows to the grid and writes the grand totals into the labels. The
 * text box, the date pickers, the buttons and the focus handler all rerun that same search. The
 * control also offers print and Excel export of the grid, a clear button that swaps in a fresh
 * instance, and Escape handling with a confirmation prompt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity.Core.Objects;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using GalnoTix.model_cs;
using Syncfusion.UI.Xaml.Grid;
using Syncfusion.UI.Xaml.Grid.Converter;


namespace GalnoTix.UserSide.UserControlReport
{
    /// <summary>
    /// Interaction logic for UCHSNSum_Report.xaml
    /// </summary>
    public partial class UCHSNSum_Report : UserControl
    {
        /// <summary>
        /// Every query in the control goes through this single context, so each search reads the
        /// database again when its query is enumerated.
        /// </summary>
        KDEDBContext vm = new KDEDBContext(PropGetSet.Server);
        public UCHSNSum_Report()
        {
            InitializeComponent();
            // The default range runs from 1 April of CurrentYear to 31 March of the next year. For
            // example, CurrentYear 2023 gives 1 April 2023 to 31 March 2024, written in the current
            // culture's short date format.
            string fromDate = new DateTime(PropGetSet.CurrentYear, 4, 1).ToShortDateString();
            txt_from.Text = fromDate;
            string toDate = new DateTime(PropGetSet.CurrentYear + 1, 3, 31).ToShortDateString();
            txt_to.Text = toDate;
            // Until a search runs, the grid is bound only to view rows whose id equals -1.
            var itemList = vm.vw_HSNSUM_reports.Where(r => r.id == -1).ToList();
            this.grdItem.ItemsSource = itemList;
            this.grdItem.SelectionController = new model_cs.GridSelectionControllerExt(this.grdItem);
            this.PreviewKeyDown += new KeyEventHandler(HandleEsc);
        }
        /// <summary>
        /// On Escape and a Yes answer, this handler only resets PropGetSet.petty_cash_main_id to 0;
        /// the control itself stays in place.
        /// </summary>
        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                if (MessageBox.Show("Are you sure you want to Closed?", "Close",
                    MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                {

                    PropGetSet.petty_cash_main_id = 0;
                }
            }
        }

        /// <summary>
        /// Writes the given values into the footer labels; null totals give an empty label content.
        /// </summary>
        private void sum(int receipents, int totolInoices, decimal? totalInoiceValue, decimal? totalTaxableValue, decimal? totalCessAmount, decimal? totalCGSTAmount, decimal? totalSGSTAmount, decimal? totalIGSTAmount)
        {

            this.lblTotalRecords.Content = receipents;
            this.lblTotalInvoices.Content = totolInoices;
            this.lblInvoiceValue.Content = totalInoiceValue;
            this.lblTaxableValue.Content = totalTaxableValue;
            this.lblTotalCess.Content = totalCessAmount;
            this.lblTotalCGST.Content = totalCGSTAmount;
            this.lblTotalSGST.Content = totalSGSTAmount;
            this.lblTotalIGST.Content = totalIGSTAmount;
        }
        private void grdItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }
       
       
        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            // DateTime.TryParse parses the picker text using the current culture. Text that
            // cannot be parsed leaves the grid as it is.
            DateTime fromdate, todate;
            if (!DateTime.TryParse(txt_from.Text, out fromdate) || !DateTime.TryParse(txt_to.Text, out todate))
                return;
            List<vw_HSNSUM_reports> summaryRows = new List<vw_HSNSUM_reports>();
            // The query is deferred and runs when the foreach below enumerates it. Ordering by
            // HSN_ACS keeps rows with the same code next to each other, which the grouping loop
            // needs; without it one code could get several summary rows.
            var itemList = vm.vw_HSNSUM_reports.Where(r => r.InvoiceDate >= fromdate && r.InvoiceDate <= todate).OrderBy(r=>r.HSN_ACS);
      
            if (this.txt_search.Text != "")
            {
                // The filter is an exact match on the trimmed code, and the ordering is applied
                // again so the grouping still sees rows sorted by code.
                itemList = itemList.Where(r=>r.HSN_ACS==this.txt_search.Text.Trim()).OrderBy(r => r.HSN_ACS);
            }
            if (itemList != null)
            {
               
               
                string current_hsn = "";
                // The tempHsn values are running subtotals for the current code, and the total
                // values are grand totals over every row. All are nullable, so a null amount in
                // any row makes that sum null from then on.
                decimal? tempHsnQty = 0;
                decimal? tempHsnTotal = 0;
                decimal? tempHsnTaxable = 0;
                decimal? tempHsnCess = 0;
                decimal? tempHsnCGST = 0;
                decimal? tempHsnSGST = 0;
                decimal? tempHsnIGST = 0;
                decimal? totalQty = 0;
                decimal? totalValue = 0;
                decimal? totalTaxableValue = 0;
                decimal? toalCess = 0;
                decimal? totalCGST = 0;
                decimal? totalSGST = 0;
                decimal? totalIGST = 0;
                int srno = 0;
                foreach (vw_HSNSUM_reports item in itemList)
                {
                    // A fresh object is created for every item, but it is only added to summaryRows
                    // when copy is called. That way each summary row is a separate instance.
                    vw_HSNSUM_reports report = new vw_HSNSUM_reports();
                    tempHsnQty = tempHsnQty + item.TotalQty;//for subtotal

                    tempHsnTotal = tempHsnTotal + item.Total;//for subtotal

                    tempHsnTaxable = tempHsnTaxable + item.TaxableValue;//for subtotal

                    tempHsnCess = tempHsnCess + item.CessAmount;//for subtotal

                    tempHsnCGST = tempHsnCGST + item.CGSTAmount;//for subtotal

                    tempHsnSGST = tempHsnSGST + item.SGSTAmount;//for subtotal

                    tempHsnIGST = tempHsnIGST + item.IGSTAmount;//for subtotal


                    totalQty = totalQty + item.TotalQty;//for final
                    totalValue = totalValue + item.Total;
                    totalTaxableValue = totalTaxableValue + item.TaxableValue;//for final
                    toalCess = toalCess + item.CessAmount;//for final
                    totalCGST = totalCGST + item.CGSTAmount;//for final
                    totalSGST = totalSGST + item.SGSTAmount;//for final
                    totalIGST = totalIGST + item.IGSTAmount;//for final
                    // Worked example with rows sorted as A Total 100, A Total 50, B Total 30: the
                    // first A adds a row with Total 100 and SrNo 1; the second A raises the
                    // subtotal to 150 and updates that row; B resets the subtotal to 30 and adds a
                    // row with SrNo 2. The grand total is 180.
                    if (summaryRows.Count == 0)
                    {
                        current_hsn = item.HSN_ACS;
                        copy(summaryRows, current_hsn, tempHsnTotal, tempHsnTaxable, tempHsnCess, tempHsnCGST, tempHsnSGST, tempHsnIGST, item, report, srno);
                        srno++;
                    }
                    else if (current_hsn != item.HSN_ACS)
                    {
                        // A new code opens a new summary row; its subtotals start from this item.
                        tempHsnQty = item.TotalQty;//for subtotal
                        tempHsnTotal = item.Total;//for subtotal
                        tempHsnTaxable = item.TaxableValue;//for subtotal
                        tempHsnCess = item.CessAmount;//for subtotal
                        tempHsnCGST = item.CGSTAmount;//for subtotal
                        tempHsnSGST = item.SGSTAmount;//for subtotal
                        tempHsnIGST = item.IGSTAmount;//for subtotal
                        copy(summaryRows, current_hsn, tempHsnTotal, tempHsnTaxable, tempHsnCess, tempHsnCGST, tempHsnSGST, tempHsnIGST, item, report, srno);
                        srno++;
                    }
                    else if (summaryRows.Count > 0)
                    {
                        summaryRows.Last().TotalQty = tempHsnQty;
                        summaryRows.Last().Total = tempHsnTotal;
                        summaryRows.Last().CessAmount = tempHsnCess;
                        summaryRows.Last().TaxableValue = tempHsnTaxable;
                        summaryRows.Last().CGSTAmount = tempHsnCGST;
                        summaryRows.Last().SGSTAmount = tempHsnSGST;
                        summaryRows.Last().IGSTAmount = tempHsnIGST;
                    }
                    // current_hsn holds the previous item's code on each pass. The branches above
                    // compare it with this item's code.
                    current_hsn = item.HSN_ACS;
                }
                this.grdItem.ItemsSource = summaryRows;
                // Only the amount labels get computed values; the record and invoice count labels
                // are set to 0.
                sum(0, 0, totalValue, totalTaxableValue, toalCess, totalCGST, totalSGST, totalIGST);
            }
        }
        /// <summary>
        /// Copies item into the new row, overwrites its amounts with the passed subtotals and
        /// appends it. srno is a value parameter, so the increment here makes id one higher than
        /// the caller's counter: 0 gives SrNo 1, 1 gives SrNo 2. It returns current_hsn unchanged.
        /// </summary>
        static string copy(List<vw_HSNSUM_reports> report, string current_hsn, decimal? totalValue, decimal? totalTaxableValue, decimal? toalCess, 
            decimal? totalCGST, decimal? totalSGST, decimal? totalIGST, vw_HSNSUM_reports item,  vw_HSNSUM_reports repo,int srno)
        {
            srno++;//srno right side
            PropGetSet.CopyPropertyValues(item, repo);//assign the values of one model to another. (Source,Destination)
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
        /// Column setup for the Syncfusion grid: renames the id column to SrNo and hides the
        /// master_id, InvoiceDate and cust_supp_type columns.
        /// </summary>
        private void grdItem_AutoGeneratingColumn(object sender, AutoGeneratingColumnArgs e)
        {

            if (e.Column.MappingName == "id")
            {
                e.Column.HeaderText = "SrNo";
            }
            if (e.Column.MappingName == "master_id" || e.Column.MappingName == "InvoiceDate" || e.Column.MappingName== "cust_supp_type")
            {
                e.Cancel = true;
            }
     
        }
        /// <summary>
        /// The same column rules for a standard WPF DataGrid, plus a day-month-year format on the
        /// InvoiceDate binding.
        /// </summary>
        private void grdItem_AutoGeneratingColumn(object sender, System.Windows.Controls.DataGridAutoGeneratingColumnEventArgs e)
        {
            if (e.PropertyName == "id")
            {
                e.Column.Header = "SrNo";
            }
            if (e.PropertyName == "master_id" || e.PropertyName == "InvoiceDate"|| e.PropertyName == "cust_supp_type")
            {
                e.Cancel = true;
            }
            if (e.PropertyName == "InvoiceDate")
            {
                var col = e.Column as DataGridTextColumn;
                var binding = col.Binding;
                binding.StringFormat = "dd-MM-yyyy";
            }
        }

        /// <summary>
        /// This handler and the ones below pass null sender and args to btnSearch_Click, which
        /// reads neither, so each rerun behaves exactly like a button click. The search therefore
        /// reruns on every keystroke in the code box.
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
            if (e.Key == Key.Return)
            {

                // Leaving Return unhandled lets the key keep routing to other elements instead of
                // stopping here.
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
        /// Replacing itself with a new instance resets the dates, the search text and the grid. It
        /// needs the control to sit directly inside a ContentControl; any other parent gives a null
        /// reference here.
        /// </summary>
        private void btn_clear_Click(object sender, RoutedEventArgs e)
        {
            (this.Parent as System.Windows.Controls.ContentControl).Content = new UCHSNSum_Report();
        }
        /// <summary>
        /// Unlike HandleEsc, a Yes answer here leaves the report by swapping the parent's content
        /// for the home page.
        /// </summary>
        private void Grid_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                if (MessageBox.Show("Are you sure you want to Closed?", "Close",
                    MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                {

                    (this.Parent as System.Windows.Controls.ContentControl).Content = new UCHomePage();
                }
            }
        }

        private void print_Click(object sender, RoutedEventArgs e)
        {
            String title = "GST R2 HSN Report";
            // The range printed beside the title is the raw picker text, so it follows the current
            // culture's date format.
            PropGetSet.PrintSetting(grdItem, title, txt_from.Text, txt_to.Text, true, false, 10);
        }

        private void ExcelExport_Click(object sender, RoutedEventArgs e)
        {
            ExcelExportingOptions options = new ExcelExportingOptions();
            // Exports the grid's current view, so any sorting or filtering applied in the grid
            // carries over to the workbook handed to clsExportToExcel.
            clsExportToExcel.ExportExcel(grdItem.ExportToExcel(grdItem.View, options));
        }
    
    }
}
