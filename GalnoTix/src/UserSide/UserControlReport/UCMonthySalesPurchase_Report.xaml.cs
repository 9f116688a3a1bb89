/*
 * Builds a monthly stock report for every item that has a unit, for the year and month picked in
 * the two combo boxes. The search handler loads items and accounts, then queries each item's stock
 * transactions. It works out opening, inward, outward and closing quantities, and adds one detail
 * row per matching transaction in the month. The result is bound to the Syncfusion grid. Most
 * other handlers just run that search again, and the remaining ones handle Escape prompts,
 * resetting the view, printing and Excel export.
 */
using GalnoTix.Popup;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using GalnoTix.model;
using GalnoTix.model_cs;
using Syncfusion.UI.Xaml.Grid;
using Syncfusion.UI.Xaml.Grid.Converter;

namespace GalnoTix.UserSide.UserControlReport
{
    /// <summary>
    /// Interaction logic for UCMonthySalesPurchase_Report.xaml
    /// </summary>
    public partial class UCMonthySalesPurchase_Report : UserControl
    {
        KDEDBContext vm = new KDEDBContext(PropGetSet.Server);
        /// <summary>
        /// Holds the current year and the next three years, so index 0 is always the current year.
        /// </summary>
        List<int> years = new List<int>();
        public UCMonthySalesPurchase_Report()
        {
            InitializeComponent();
            for (int i = 0; i < 4; i++)
            {
                years.Add(DateTime.Now.Year + i);
            }
            cmbYear.ItemsSource = years;
            cmbYear.SelectedIndex = 0;
            // SelectedIndex is zero-based, so the current month minus one selects it; the search
            // adds the one back.
            cmbMonth.SelectedIndex = DateTime.Now.Month - 1;
            grdItem.SelectionController = new GridSelectionControllerExt(grdItem);
            this.PreviewKeyDown += new KeyEventHandler(HandleEsc);
        }
        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                // The prompt defaults to No, and Yes only resets PropGetSet.petty_cash_main_id to
                // 0.
                MessageBoxResult result = MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
                if (result == MessageBoxResult.Yes)
                {

                    PropGetSet.petty_cash_main_id = 0;
                }
            }
        }
        private void grdItem_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
        }
        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {

            // Gives a half-open range from the first of the chosen month to the first of the next.
            // For example, month index 11 gives December 1, and AddMonths rolls edate to January 1
            // of the following year.
            var sdate = new DateTime(Convert.ToInt32(cmbYear.Text), cmbMonth.SelectedIndex + 1, 1);
            var edate = sdate.AddMonths(1);
            var reportRows = new List<vw_monthy_sales_purchase>();
            // This is an inner join on the nullable Unit key, so items with no unit, or a unit id
            // missing from unit_1_tbl, get no rows at all.
            var pl1 = vm.vw_item_master.Join(vm.unit_1_tbl, i => i.Unit, u => (long?)u.id,
     (i, u) => new { id = i.id, Item_Id = i.Uid, Item_Name = i.Name, Unit = u.name, Company = i.Company_Name_1 }).ToList();
            // All accounts are loaded once into memory, so the detail rows below can look up party
            // names without a query per transaction.
            var pl = vm.vw_ac_account_master.ToList();
            foreach (var item in pl1)
            {
                vw_monthy_sales_purchase summaryRow = new vw_monthy_sales_purchase();
                // The anonymous item is handed to PropGetSet.CopyPropertyValues to fill the
                // summary row's fields.
                PropGetSet.CopyPropertyValues(item, summaryRow);
                // This stays an unexecuted query. Each Where and Sum below builds on it and runs
                // separately against the database.
                var pl2 = vm.stock_tran_tbl.Where(r => r.item_master_id == item.id);

                if (pl2 != null)
                {
                    // Opening stock counts SaleInvoice rows dated before the month as additions
                    // and PurchaseReturn rows before it as deductions.
                    var pl2Openingstock = pl2.Where(r => r.status == (long)SaleType.SaleInvoice && r.tran_date < sdate);
                    var plRetenPurchaseRetenStockIn = pl2.Where(r => r.status == (long)SaleType.PurchaseReturn && r.tran_date < sdate);
                    decimal? openqty = 0;
                    decimal? openqty1 = 0;
                    if (pl2Openingstock != null)
                    {
                        openqty = pl2Openingstock.Sum(r => r.qty);
                    }
                    if (plRetenPurchaseRetenStockIn != null)
                    {
                        openqty1 = plRetenPurchaseRetenStockIn.Sum(r => r.qty);
                    }
                    // Sum over a nullable column returns null when no rows match, and then that
                    // side counts 0. Example: 50 in and 10 out gives 40, and 50 in with no rows
                    // out gives 50.
                    summaryRow.Op_Stock = (openqty ?? 0) - (openqty1 ?? 0);

                    // These use the same status split as the opening stock, limited to
                    // transactions inside the chosen month.
                    var plTotalInward = pl2.Where(r => r.status == (long)SaleType.SaleInvoice && r.tran_date >= sdate && r.tran_date < edate);
                    var plTotalOutward = pl2.Where(r => r.status == (long)SaleType.PurchaseReturn && r.tran_date >= sdate && r.tran_date < edate);
                    if (plTotalInward != null)
                    {
                        summaryRow.TotalInward = plTotalInward.Sum(r => r.qty) != null ? plTotalInward.Sum(r => r.qty) : 0;
                    }
                    if (plTotalOutward != null)
                    {
                        summaryRow.OutWard = plTotalOutward.Sum(r => r.qty) != null ? plTotalOutward.Sum(r => r.qty) : 0;
                    }
                    // For example, an opening of 40, with 30 inward and 5 outward, gives a closing
                    // of 65.
                    summaryRow.ClStock = summaryRow.Op_Stock + summaryRow.TotalInward - summaryRow.OutWard;
                    reportRows.Add(summaryRow);
                    // Detail rows are added right after their summary row, so each item's
                    // transactions appear beneath it in the grid. The filter matches
                    // plTotalInward.
                    var pl3 = pl2.Where(r => r.status == (long)SaleType.SaleInvoice && r.tran_date >= sdate && r.tran_date < edate);
                    if (pl3 != null)
                    {
                        foreach (var s in pl3)
                        {

                            reportRows.Add(new vw_monthy_sales_purchase()
                            {
                                In_Ward = s.qty,
                                PartyName = (s.ac_no == 0 || s.ac_no == null) ? "" : pl.FirstOrDefault(r => r.id == s.ac_no).Name,
                                BatchNo = s.batch_no,
                                Exp_Date = s.expiry_date,

                            });
                        }
                    }
                }
            }
            // A new list is assigned on each search, replacing the earlier results.
            grdItem.ItemsSource = reportRows;
        }
        /// <summary>
        /// This handles the Syncfusion grid and hides internal id and audit columns.
        /// </summary>
        private void grdItem_AutoGeneratingColumn(object sender, Syncfusion.UI.Xaml.Grid.AutoGeneratingColumnArgs e)
        {
            if (e.Column.MappingName == "master_id" || e.Column.MappingName == "id" || e.Column.MappingName == "modified_date" || e.Column.MappingName == "cust_supp_type")
            {
                e.Cancel = true;
                return;
            }
        }
        /// <summary>
        /// This handles a standard WPF DataGrid with the same hidden columns, and also shows
        /// InvoiceDate as day-month-year.
        /// </summary>
        private void grdItem_AutoGeneratingColumn(object sender, System.Windows.Controls.DataGridAutoGeneratingColumnEventArgs e)
        {
            if (e.PropertyName == "master_id" || e.PropertyName == "id" || e.PropertyName == "modified_date" || e.PropertyName == "cust_supp_type")
            {
                e.Cancel = true;
                return;
            }
            if (e.PropertyName == "InvoiceDate")
            {
                ((System.Windows.Controls.DataGridTextColumn)e.Column).Binding.StringFormat = "dd-MM-yyyy";
            }
        }
        private void txtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            // btnSearch_Click never reads its sender or event args, so passing null is fine here
            // and in the handlers below.
            this.btnSearch_Click(null, null);
        }
        private void txt_from_CalendarClosed(object sender, RoutedEventArgs e)
        {
            this.btnSearch_Click(null, null);
        }
        private void txt_to_CalendarClosed(object sender, RoutedEventArgs e)
        {
            this.btnSearch_Click(null, null);
        }
        private void grdItem_KeyUp(object sender, KeyEventArgs e)
        {
        }
        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Leaving Handled false lets Return keep routing to the controls beneath.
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
            this.btnSearch_Click(null, null);
        }

        private void cmb_perticular_PreviewLostKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            this.btnSearch_Click(null, null);
        }
        private void btn_clear_Click(object sender, RoutedEventArgs e)
        {
            ((ContentControl)this.Parent).Content = new UCMonthySalesPurchase_Report();
        }
        private void Grid_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                MessageBoxResult result = MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
                if (result == MessageBoxResult.Yes)
                {
                    ((ContentControl)this.Parent).Content = new UCHomePage();
                }
            }
        }
        private void print_Click(object sender, RoutedEventArgs e)
        {
            // Today's date is passed for both date arguments, and the page is printed in
            // landscape.
            PropGetSet.PrintSetting(grdItem, "Monthly Sales/Purchase Report", DateTime.Now.ToShortDateString(), DateTime.Now.ToShortDateString(), true, false, 10, 0, PrintOrientation.Landscape);
        }
        private void ExcelExport_Click(object sender, RoutedEventArgs e)
        {
            Syncfusion.UI.Xaml.Grid.Converter.ExcelExportingOptions excelExport = new Syncfusion.UI.Xaml.Grid.Converter.ExcelExportingOptions();
            // The export uses the grid's current View with default options, and the result goes to
            // clsExportToExcel.ExportExcel.
            clsExportToExcel.ExportExcel(grdItem.ExportToExcel(grdItem.View, excelExport));
        }
    }
}
