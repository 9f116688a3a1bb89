/*
 * Lists petty cash transaction headers from a database view for a date range and an optional
 * particular text, and shows their count and total amount. The constructor fills the grid for the
 * default financial year and loads the distinct particulars into the combo box. The text,
 * calendar, button and focus handlers all call btnSearch_Click, which rebuilds the query and
 * refreshes the totals through sum. Opening a row by click or Enter stores its Id in
 * PropGetSet.petty_cash_main_id and then replaces the parent ContentControl's content with
 * UCPettyCashTran.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GalnoTix.UserSide;
using System.Data.Entity;
using GalnoTix.model;
using GalnoTix.model_cs;
using Syncfusion.UI.Xaml.Grid.Converter;

namespace GalnoTix.UserSide.UserControlReport
{
    /// <summary>
    /// Interaction logic for UCPettyCashReport.xaml
    /// </summary>
    public partial class UCPettyCashReport : UserControl
    {
        /// <summary>
        /// One context per control instance, built from PropGetSet.Server and kept for its
        /// lifetime; the constructor and every search query through it.
        /// </summary>
        KDEDBContext vm = new KDEDBContext(PropGetSet.Server);
        public UCPettyCashReport()
        {
            InitializeComponent();
            // The default range is the financial year from 1 April of CurrentYear to 31 March of
            // the next year, e.g. CurrentYear 2023 gives 1 April 2023 to 31 March 2024, written in
            // the current culture's short date format.
            txt_from.Text = new DateTime(PropGetSet.CurrentYear, 4, 1).ToShortDateString();
            txt_to.Text = new DateTime(PropGetSet.CurrentYear + 1, 3, 31).ToShortDateString();
            // The text just written is parsed back with the same culture, so the dates round-trip
            // to the values built above.
            DateTime from = Convert.ToDateTime(txt_from.Text);
            DateTime to = Convert.ToDateTime(txt_to.Text);
            // The query is deferred: ToList runs it for the grid, and sum runs it again for the
            // labels.
            var itms = vm.vw_petty_cash_tran_main.Where(r => r.TrDate >= from && r.TrDate <= to);
            grdItem.ItemsSource = itms.ToList();
            // Particulars come from vw_petty_cash_tran rather than the main view and are loaded
            // only once; the Contains check skips any value already in the combo's items.
            vm.vw_petty_cash_tran.Select(r => r.perticular).Distinct().ToList().ForEach(r =>
            {
                if (!cmb_perticular.Items.Contains(r))
                {
                    cmb_perticular.Items.Add(r);
                }
            });
            grdItem.PreviewKeyDown += GrdItem_PreviewKeyDown;
            // Count and Sum each run as separate database queries over the same IQueryable. With
            // no rows, the Sum over the nullable TotalAmount is null and the total shows blank.
            sum(itms);
            // Escape with a Yes answer only resets the stored id to 0; it does not leave the
            // screen.
            this.PreviewKeyDown += new KeyEventHandler(HandleEsc);
        }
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
        /// Count goes to the record label and the Sum of TotalAmount to the amount label, each as
        /// its own query over the passed IQueryable.
        /// </summary>
        private void sum(IQueryable<model.vw_petty_cash_tran_main> items)
        {
            lblTotalRecords.Content = items.Count();
            lblTotalAmount.Content = items.Sum(r => r.TotalAmount);
        }
        private void GrdItem_PreviewKeyDown(object sender, KeyEventArgs e)
        {
        }
        /// <summary>
        /// ClickCount is at least 1 for any click, so a single click already opens the selected
        /// row.
        /// </summary>
        private void grdItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var selectedItem = grdItem.SelectedItem;
            if (selectedItem == null)
            {
                return;
            }
            var id = (selectedItem as vw_petty_cash_tran_main).Id.ToString();
            if (e.ClickCount > 0)
            {
                if (id == "")
                {
                    return;
                }
                // The id must be stored before UCPettyCashTran is created, because that screen is
                // handed no other reference to the selected row.
                PropGetSet.petty_cash_main_id = Convert.ToInt64((id));
                (this.Parent as ContentControl).Content = new UCPettyCashTran();
            }
        }
        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            DateTime from, to;
            if (!DateTime.TryParse(txt_from.Text, out from) || !DateTime.TryParse(txt_to.Text, out to))
                return;
            // TrDate <= to compares against midnight of the "to" day, so a TrDate carrying a time
            // of day on that date falls outside the range. The dates parse with the current
            // culture, and empty or unparseable text leaves the grid as it is, which also covers
            // searches from the text and focus handlers.
            var itm = vm.vw_petty_cash_tran_main.Where(r => r.TrDate >= from && r.TrDate <= to);
            // Lower-casing both sides makes the match case-insensitive and substring-based, e.g.
            // "tea" matches "Tea Expenses".
            if (cmb_perticular.Text != "")
            {
                itm = itm.Where(r => r.Perticular.ToLower().Contains(cmb_perticular.Text.ToLower()));
            }
            if (itm != null)
            {
                // The grid and the totals use the same filtered query, so the count and amount
                // always describe the rows shown.
                grdItem.ItemsSource = itm.ToList();
                sum(itm);
            }
            else
            {
                grdItem.ItemsSource = null;
            }
        }

        /// <summary>
        /// Perticular text wraps inside its cell, and setting Cancel drops the four audit columns
        /// from the generated grid.
        /// </summary>
        private void grdItem_AutoGeneratingColumn(object sender, Syncfusion.UI.Xaml.Grid.AutoGeneratingColumnArgs e)
        {
            if (e.Column.MappingName == "Perticular")
            {
                (e.Column as Syncfusion.UI.Xaml.Grid.GridTextColumn).TextWrapping = TextWrapping.Wrap;
            }
            if (e.Column.MappingName == "status" || e.Column.MappingName == "insert_date" || e.Column.MappingName == "modified_date" || e.Column.MappingName == "modified_by")
            {
                e.Cancel = true;
            }

        }

        /// <summary>
        /// Runs a full database search on every text change.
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
        /// Enter on the grid opens the selected row in the same way as a mouse click.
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
                var id = (selectedItem as vw_petty_cash_tran_main).Id.ToString();
                if (id == "")
                {
                    return;
                }
                PropGetSet.petty_cash_main_id = Convert.ToInt64((id));
                (this.Parent as ContentControl).Content = new UCPettyCashTran();
            }
        }

        /// <summary>
        /// Return is explicitly left unhandled so the key keeps routing to the grid's KeyUp
        /// handler.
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
        /// Clearing resets every filter by swapping in a new instance, whose constructor reapplies
        /// the default dates and reloads the grid.
        /// </summary>
        private void btn_clear_Click(object sender, RoutedEventArgs e)
        {
            (this.Parent as ContentControl).Content = new UCPettyCashReport();
        }

        /// <summary>
        /// On Yes the parent ContentControl switches to the home page; this requires Parent to be a
        /// ContentControl.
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
            // Prints the grid as currently filtered, titled "Petty Cash Report", with the from and
            // to texts passed exactly as typed.
            PropGetSet.PrintSetting(grdItem, "Petty Cash Report", txt_from.Text, txt_to.Text, true, true, 50, 0, Syncfusion.UI.Xaml.Grid.PrintOrientation.Portrait);
        }

        private void ExcelExport_Click(object sender, RoutedEventArgs e)
        {
            ExcelExportingOptions excelOptions = new ExcelExportingOptions();
            // Exports grid.View, i.e. the rows currently displayed, with default options, and
            // hands the result to the shared export helper.
            clsExportToExcel.ExportExcel(grdItem.ExportToExcel(grdItem.View, excelOptions));
        }
    }
}
