/*
 * A WPF window that lists QC transaction rows from the vw_QC_tran_main view whose status is 1 or
 * remaining_qty is 1, and shows their count and amount totals. The user can narrow the list by
 * date range and search text, delete a record together with its child rows, and tick rows to
 * collect their ids. Every refresh, whether from a search, a text change, a closed calendar or a
 * delete, goes through btnSearch_Click, which rebuilds the query and calls sum. Ticked ids build
 * up in QC_ids and are handed to PropGetSet.QC_ids when Pull is clicked, which also closes the
 * window.
 */
using GalnoTix.model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Windows.Controls.Primitives;

namespace GalnoTix.Popup
{
    /// <summary>
    /// Interaction logic for PullItemQC_Popup.xaml
    /// </summary>
    public partial class PullItemQC_Popup : Window
    {
        /// <summary>
        /// Ids of ticked rows. The list is kept when the grid reloads, so an id stays here after
        /// its row is filtered out of view.
        /// </summary>
        public List<long> QC_ids = new List<long>();
        /// <summary>
        /// One context serves the window's whole life, so queries, deletions and SaveChanges all
        /// share its tracked state.
        /// </summary>
        KDEDBContext vm;
        public PullItemQC_Popup()
        {
            vm = new KDEDBContext(PropGetSet.Server);
            InitializeComponent();
            // The financial year runs from 1 April of CurrentYear to 31 March of the next year, so
            // CurrentYear N gives 01/04/N to 31/03/N+1. The text is written in the current
            // culture's short date format, the one btnSearch_Click parses back.
            string from = new DateTime(PropGetSet.CurrentYear, 4, 1).ToShortDateString();
            txt_from.Text = from;
            string to = new DateTime(PropGetSet.CurrentYear + 1, 3, 31).ToShortDateString();
            txt_to.Text = to;
            // The first load filters on status and remaining_qty only, not on the date range
            // shown. The first search or date change replaces this list with the date-filtered
            // one under the same status filter.
            var item = (from r in vm.vw_QC_tran_main
                        where r.status == 1 || r.remaining_qty == 1
                                               select r);
             grdItem.ItemsSource = null;
            grdItem.ItemsSource = item.ToList();
            grdItem.CanUserAddRows = false;
            grdItem.CanUserDeleteRows = false;
            grdItem.IsReadOnly = true;
            // The grid cannot delete rows itself, so this handler catches Delete first and removes
            // the record from the database instead.
            grdItem.PreviewKeyDown += new KeyEventHandler(GrdItem_PreviewKeyDown);

            // The IQueryable is passed, not the list, so sum runs its count and totals as queries
            // of their own.
            sum(item);


            this.PreviewKeyDown += new KeyEventHandler(HandleEsc);
        }

        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                if (MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                {
                    this.Close();
                }
            }
        }
        /// <summary>
        /// Each of the four labels comes from a separate query over the same filter, so the figures
        /// always match what the grid was loaded from.
        /// </summary>
        private void sum(IQueryable<model.vw_QC_tran_main> items)
        {
            lblTotalRecords.Content = items.Count();
            lblTotalAmount.Content = items.Sum(r => r.TotalAmount);
            lblTotalNet.Content = items.Sum(r => r.NetAmount);
            lblTotalGross.Content = items.Sum(r => r.GrossAmount);
        }
        private void GrdItem_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            DataGrid dg = sender as DataGrid;
            // SelectedIndex is -1 when no row is selected, and then no key is acted on.
            if (dg != null && dg.SelectedIndex != -1)
            {
                DataGridRow row = (DataGridRow)dg.ItemContainerGenerator.ContainerFromIndex(dg.SelectedIndex);

                // The container is null when the row has not been generated, for example when it
                // is scrolled out of a virtualised grid; that case counts as not editing.
                if (e.Key == Key.Delete && (row == null || !row.IsEditing))
                {
                    if (MessageBox.Show("About to delete the current record.\n\nProceed?", "Delete", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                    {

                        var item = dg.SelectedItem as model.vw_QC_tran_main;
                        // Child rows in three tables, keyed by QC_master_id, are queued for
                        // removal before the master row. Nothing reaches the database until
                        // SaveChanges, which sends all the removals in one call.
                        var tran_tbl = vm.QC_tran_tbl.Where(r => r.QC_master_id == item.Id);
                        if (tran_tbl != null)
                        {
                            vm.QC_tran_tbl.RemoveRange(tran_tbl);
                        }
                        var QC_tax_tbl = vm.QC_taxes_tran_tbl.Where(r => r.QC_master_id == item.Id);
                        if (QC_tax_tbl != null)
                        {
                            vm.QC_taxes_tran_tbl.RemoveRange(QC_tax_tbl);
                        }

                        var QC_Add_tbl = vm.QC_Additional_info_tbl.Where(r => r.QC_master_id == item.Id);
                        if (QC_Add_tbl != null)
                        {
                            vm.QC_Additional_info_tbl.RemoveRange(QC_Add_tbl);
                        }
                        var main_tbl = vm.QC_tran_main_tbl.FirstOrDefault(r => r.id == item.Id);
                        vm.QC_tran_main_tbl.Remove(main_tbl);
                        vm.SaveChanges();
                        // Reloads the grid and totals under the current date and search filters;
                        // the handler ignores its sender and args, so nulls are passed.
                        btnSearch_Click(null, null);
                    }
                }
            }
        }



        private void grdItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

        }

        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            // Parsing uses the current culture, the one the fields are seeded in; the search is
            // skipped when either text is empty or not a date.
            DateTime from, to;
            if (!DateTime.TryParse(txt_from.Text, out from) || !DateTime.TryParse(txt_to.Text, out to))
                return;
            var items = vm.vw_QC_tran_main.Where(r => (r.status == 1 || r.remaining_qty == 1) && r.TrDate >= from && r.TrDate <= to);
            // When the text is not a whole number, for example "AB12", Convert throws and
            // account_id stays 0, the value the filter below then compares Account_Id with.
            long account_id = 0;
            try
            {
                account_id = Convert.ToInt64(txtSearch.Text);
            }
            catch (Exception ex)
            {

            }
            if (txtSearch.Text != "")
            {
                // A row matches if any one test holds: RefNo contains the text, Account_Id equals
                // the parsed number, or Name contains the text ignoring case.
                items = items.Where(r => r.RefNo.Contains(txtSearch.Text) || r.Account_Id == account_id || r.Name.ToLower().Contains(txtSearch.Text.ToLower()));
            }
            if (items != null)
            {
                grdItem.ItemsSource = items.ToList();
                sum(items);
            }
            else
            {
                grdItem.ItemsSource = null;
            }
        }

        private void grdItem_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            if (e.PropertyName == "DueDate" || e.PropertyName == "TrDate")
            {
                (e.Column as DataGridTextColumn).Binding.StringFormat = "dd/MM/yyyy";
            }
        }

        private void txtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Every keystroke runs a new database search.
            btnSearch_Click(null, null);
        }

        private void txt_from_CalendarClosed(object sender, RoutedEventArgs e)
        {
            // Picking a date from the calendar re-runs the search with the new range.
            btnSearch_Click(null, null);
        }

        private void txt_to_CalendarClosed(object sender, RoutedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        private void grdItem_KeyUp(object sender, KeyEventArgs e)
        {

        }

        /// <summary>
        /// The same handler serves Checked and Unchecked. The id comes from the row that owns
        /// the clicked checkbox.
        /// </summary>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox chk = (CheckBox)sender;

            var item = chk.DataContext;
            if (item == null)
                return;
            string id = (item as vw_QC_tran_main).Id.ToString();
            if (chk.IsChecked == true)
            {
                // The id was turned into a string above, so it is converted back to long here;
                // Remove then deletes the first matching entry.
                QC_ids.Add(Convert.ToInt64(id));
            }
            else
            {
                QC_ids.Remove(Convert.ToInt64(id));
            }
        }

        private void btnPull_Click(object sender, RoutedEventArgs e)
        {
            // Hands over the list itself rather than a copy, for code that reads PropGetSet.QC_ids
            // after this window closes.
            PropGetSet.QC_ids = QC_ids;
            this.Close();
        }


    }
}
