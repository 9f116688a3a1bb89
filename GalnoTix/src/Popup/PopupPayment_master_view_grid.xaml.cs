/*
 * Lists payment vouchers from the vw_payment_entry view in a Syncfusion grid, filtered by a date
 * range and a search box, with the row count and total amount shown beside it. Search clicks,
 * search text changes, closed calendars and deletes all go through btnSearch_Click, which rebuilds
 * the query and refreshes both the grid and the totals. A mouse click or Enter on a row stores its
 * Id in the static PropGetSet.voucher_id and closes the window, so the caller reads the chosen
 * voucher from there afterwards. Delete removes the payment_entry_tbl row and its ledger_tran_tbl
 * rows through the one context, vm, that every handler shares.
 */
using GalnoTix.model;
using Syncfusion.UI.Xaml.Grid;
using Syncfusion.UI.Xaml.Grid.Converter;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GalnoTix.Popup
{
    /// <summary>
    /// Interaction logic for PopupPayment_master_view_grid.xaml
    /// </summary>
    public partial class PopupPayment_master_view_grid : Window
    {
        /// <summary>
        /// One context lives as long as the window and serves every query and the delete, so
        /// removed entities stay tracked by it until SaveChanges.
        /// </summary>
        KDEDBContext vm = new KDEDBContext(PropGetSet.Server);
        public PopupPayment_master_view_grid()
        {
            InitializeComponent();
            // The default range is one financial year, running from 1 April of CurrentYear to 31
            // March of the next, written in the current culture's short date format.
            txt_from.Text = new DateTime(PropGetSet.CurrentYear, 4, 1).ToShortDateString();
            txt_to.Text = new DateTime(PropGetSet.CurrentYear + 1, 3, 31).ToShortDateString();
            // The dates are parsed back from the text boxes with the same culture that wrote them,
            // so the default range round-trips.
            var fromDate = Convert.ToDateTime(txt_from.Text);
            var toDate = Convert.ToDateTime(txt_to.Text);
            // Both bounds are inclusive, and the query stays deferred until ToList and the two
            // calls in sum run it.
            var items = vm.vw_payment_entry.Where(r => ((r.TrDate) >= fromDate) && ((r.TrDate) <= toDate));
            // The grid starts with the voucher rows in the date range; the search text applies once
            // it changes.
            grdItem.ItemsSource = items.ToList();

            grdItem.PreviewKeyDown += GrdItem_PreviewKeyDown;
            // Count and Sum each run as a separate query over the same filtered view.
            sum(items);
            // Escape anywhere in the window asks first, and No is the default button, so pressing
            // Enter on the prompt keeps the window open.
            this.PreviewKeyDown += HandleEsc;

        }


        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                var result = MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
                if (result == MessageBoxResult.Yes)
                {
                    this.Close();
                }
            }
        }

        private void sum(IQueryable<vw_payment_entry> items)
        {
            // Count and Sum run against the query rather than the loaded list, so the totals
            // follow whatever filter the query carries at the time of the call.
            lblTotalRecords.Content = items.Count();
            lblTotalAmount.Content = items.Sum(r => r.Amount);
        }

        private void GrdItem_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var dataGrid = sender as SfDataGrid;
            if (dataGrid != null)
            {
                // With no row selected, SelectedIndex is -1 and Delete does nothing.
                if (dataGrid.SelectedIndex != -1)
                {

                    if (e.Key == Key.Delete)
                    {
                        var result = MessageBox.Show("About to delete the current record.\n\nProceed?", "Delete", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
                        if (result == MessageBoxResult.Yes)
                        {
                            // The view row's Id matches payment_entry_tbl.id and also
                            // ledger_tran_tbl.tran_main_id, the latter limited to entity_type_id
                            // 11.
                            var item = dataGrid.SelectedItem as GalnoTix.model.vw_payment_entry;
                            var entry = vm.payment_entry_tbl.FirstOrDefault(r => r.id == item.Id);
                            vm.payment_entry_tbl.Remove(entry);

                            var ledger = vm.ledger_tran_tbl.Where(r => r.tran_main_id == item.Id && r.entity_type_id == 11);
                            if (ledger != null)
                            {
                                vm.ledger_tran_tbl.RemoveRange(ledger);
                            }

                            // One save removes the voucher and its ledger rows together; the grid
                            // then reloads.
                            vm.SaveChanges();
                            // Passing nulls works because btnSearch_Click reads neither argument.
                            btnSearch_Click(null, null);



                        }
                    }
                }
            }

        }
        private void grdItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var item = grdItem.SelectedItem;
            if (item == null)
            {
                return;
            }
            // The Id goes through a string and back to long with Convert.ToInt64 before being
            // stored.
            var main_id = (item as vw_payment_entry).Id.ToString();
            if (e.ClickCount > 0)
            {
                if (main_id == "")
                {
                    return;
                }
                PropGetSet.voucher_id = Convert.ToInt64(main_id);


                this.Close();
            }
        }

        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            DateTime from, to;
            // If either date fails to parse, the method returns and the grid and totals stay as
            // they were.
            if (!DateTime.TryParse(txt_from.Text, out from) || !DateTime.TryParse(txt_to.Text, out to))
            {
                return;
            }
            var qry = vm.vw_payment_entry.Where(r => ((r.TrDate) >= from) && ((r.TrDate) <= to));

            long account_id = 0;
            try
            {
                // Non-numeric search text throws here and is swallowed, leaving account_id at 0,
                // which the fallback filter below then compares against Account_Id.
                account_id = Convert.ToInt64(txtSearch.Text);
            }
            catch (Exception)
            {
            }

            if (txtSearch.Text != "")
            {
                // The keywords are checked in this order by case-insensitive containment, and the
                // first match wins: "Bank clearing" contains "clear", so it filters on Status 0
                // and never reaches the bank test.
                if (txtSearch.Text.ToLower().Contains("clear"))
                {
                    qry = qry.Where(r => r.Status == 0);
                }
                else if (txtSearch.Text.ToLower().Contains("pending"))
                {
                    qry = qry.Where(r => r.Status == 1);
                }
                else if (txtSearch.Text.ToLower().Contains("cash"))
                {
                    qry = qry.Where(r => r.PaymentMode == 0);
                }
                else if (txtSearch.Text.ToLower().Contains("bank"))
                {
                    qry = qry.Where(r => r.PaymentMode == 1);
                }
                else
                {

                    // Any other text matches a row whose RefNo contains it, whose Account_Id
                    // equals it as a number, or whose Name contains it ignoring case; for example,
                    // "1024" matches RefNo "PV1024" or Account_Id 1024.
                    qry = qry.Where(r => (r.RefNo.Contains(txtSearch.Text) || r.Account_Id == account_id || r.Name.ToLower().Contains(txtSearch.Text.ToLower())));
                }
            }

            if (qry != null)
            {
                grdItem.ItemsSource = qry.ToList();
                sum(qry);
            }
            else
            {
                grdItem.ItemsSource = null;
            }
        }

        /// <summary>
        /// This is the WPF DataGrid overload: it hides Id, Status and PaymentMode and shows both
        /// date columns as day/month/year.
        /// </summary>
        private void grdItem_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {

            if (e.PropertyName == "Id")
            {
                e.Cancel = true;
            }
            if (e.PropertyName == "Status")
            {
                e.Cancel = true;
            }
            if (e.PropertyName == "PaymentMode")
            {
                e.Cancel = true;


            }
            if (e.PropertyName == "TrDate" || e.PropertyName == "ClearingDate")
            {
                (e.Column as DataGridTextColumn).Binding.StringFormat = "dd/MM/yyyy";

            }
        }

        private void txtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Every keystroke runs the full query again.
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
            // Enter on a row selects it the same way a click does, setting voucher_id and closing
            // the window.
            if (e.Key == Key.Return)
            {
                var item = grdItem.SelectedItem;
                if (item == null)
                {
                    return;
                }
                var main_id = (item as vw_payment_entry).Id.ToString();
                if (main_id == "")
                {
                    return;
                }
                PropGetSet.voucher_id = Convert.ToInt64(main_id);


                this.Close();

            }

        }

        /// <summary>
        /// This is the Syncfusion grid overload, and its name comparisons are case-sensitive, so
        /// "status" is a separate check from "Status"; it also hides Account_Id, which the other
        /// overload leaves visible.
        /// </summary>
        private void grdItem_AutoGeneratingColumn(object sender, AutoGeneratingColumnArgs e)
        {
            if (e.Column.MappingName == "Id")
            {
                e.Cancel = true;
            }
            if (e.Column.MappingName == "Account_Id")
            {
                e.Cancel = true;
            }
            if (e.Column.MappingName == "Status")
            {
                e.Cancel = true;
            }
            if (e.Column.MappingName == "PaymentMode")
            {
                e.Cancel = true;
            }
            if (e.Column.MappingName == "status" || e.Column.MappingName == "remaining_qty")
            {
                e.Cancel = true;
            }
        }

        private void print_Click(object sender, RoutedEventArgs e)
        {
            // The grid prints under the title "Receipt Report", with the from and to text as given
            // in the boxes.
            PropGetSet.PrintSetting(grdItem, "Receipt Report", txt_from.Text, txt_to.Text, true, true, 50, 0, PrintOrientation.Landscape);
        }

        private void ExcelExport_Click(object sender, RoutedEventArgs e)
        {
            Syncfusion.UI.Xaml.Grid.Converter.ExcelExportingOptions excelOptions = new Syncfusion.UI.Xaml.Grid.Converter.ExcelExportingOptions();
            // Exporting the grid's current View carries the filtered rows shown on screen into the
            // workbook, which is then passed to clsExportToExcel.ExportExcel.
            model_cs.clsExportToExcel.ExportExcel(grdItem.ExportToExcel(grdItem.View, excelOptions));
        }
    }
}
