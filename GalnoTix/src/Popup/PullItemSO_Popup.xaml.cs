/*
 * Lists sales order rows from vw_SO_tran_main that have status 1 or remaining_qty 1, shows their
 * record count and their total, net and gross sums, and lets the user tick rows to pull. Every
 * search re-queries the view through one KDEDBContext kept for the window's life, and the totals
 * are recomputed from the same query the grid shows. Ticking or unticking a row's checkbox adds or
 * removes its Id in SO_ids. The Pull button hands that list to PropGetSet.SO_ids and closes the
 * window. Pressing Delete on a selected row removes that order's rows from four tables and then
 * re-runs the search.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Data.SqlClient;
using GalnoTix.model;
namespace GalnoTix.Popup
{
    /// <summary>
    /// Interaction logic for PullItemSO_Popup.xaml
    /// </summary>
    public partial class PullItemSO_Popup : Window
    {
        /// <summary>
        /// Ids of the ticked rows, in the order they were ticked; only the Pull button publishes
        /// this list.
        /// </summary>
        public List<long> SO_ids;
        /// <summary>
        /// A single context, built from PropGetSet.Server, serves every query and the delete, so
        /// the entities it tracks stay in it across searches.
        /// </summary>
        private KDEDBContext vm;

        public PullItemSO_Popup()
        {
            SO_ids = new List<long>();
            vm = new KDEDBContext(PropGetSet.Server);
            InitializeComponent();
            // The default range is a financial year running from 1 April of CurrentYear to 31
            // March of the next year, written in the current culture's short date format.
            string from_date = new DateTime(PropGetSet.CurrentYear, 4, 1).ToShortDateString();
            txt_from.Text = from_date;
            string to_date = new DateTime(PropGetSet.CurrentYear + 1, 3, 31).ToShortDateString();
            txt_to.Text = to_date;
            // The first load filters on status and remaining_qty only, not on the date range. The
            // date range applies, with the same status filter, from the first search onward.
            var so_items = (from r in vm.vw_SO_tran_main
                             where r.status == 1 || r.remaining_qty == 1
                             select r);
            grdItem.ItemsSource = null;
            grdItem.ItemsSource = so_items.ToList();
            grdItem.CanUserAddRows = false;
            grdItem.CanUserDeleteRows = false;
            grdItem.IsReadOnly = true;
            grdItem.PreviewKeyDown += GrdItem_PreviewKeyDown;
            // sum runs its own Count and Sum queries against the database, separate from the
            // ToList above.
            sum(so_items);   
            // Escape closes the window without setting PropGetSet.SO_ids; only the Pull button
            // sets it.
            this.PreviewKeyDown += new KeyEventHandler(HandleEsc);
        }

        void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                // The default result is No, so pressing Enter in the dialog keeps the window open.
                if (MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo,
                   MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                {
                    this.Close();
                }
            }
        }
        private void sum(IQueryable<vw_SO_tran_main> items)
        {            
            // Each label is filled by a separate server query over the same filtered query that
            // the grid was loaded from.
            lblTotalRecords.Content = items.Count();
            lblTotalAmount.Content = (from r in items select r).Sum(r => r.TotalAmount);
            lblTotalNet.Content = (from r in items select r).Sum(r => r.NetAmount);
            lblTotalGross.Content = (from r in items select r).Sum(r => r.GrossAmount);
        }
      
        private void GrdItem_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            DataGrid grd = sender as DataGrid;
            if (grd != null && grd.SelectedIndex != -1)
            {
                DataGridRow row = (DataGridRow)grd.ItemContainerGenerator.ContainerFromIndex(grd.SelectedIndex);
                // Delete proceeds when the selected row is not being edited, and also when its
                // container is null, as happens with a virtualized row that is scrolled out of
                // view.
                if (e.Key == Key.Delete && (row == null || !row.IsEditing))
                {
                    if (MessageBox.Show("About to delete the current record.\n" + "\n" + "Proceed?", "Delete", MessageBoxButton.YesNo,
                        MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                    {

                        // The row's Id is the header's id and the SO_master_id of its child rows,
                        // so it selects every row that belongs to this order.
                        vw_SO_tran_main selected_item = grd.SelectedItem as vw_SO_tran_main;
                        // Order lines, tax rows and extra details go first, then the header row,
                        // and all are committed in one SaveChanges.
                        var atran_tbl = from r in vm.SO_tran_tbl
                                        where r.SO_master_id == selected_item.Id
                                        select r;
                        if (atran_tbl != null)
                        {
                            vm.SO_tran_tbl.RemoveRange(atran_tbl);
                        }
                        var atran_taxex_tbl = from r in vm.SO_taxes_tran_tbl
                                              where r.SO_master_id == selected_item.Id
                                              select r;

                        if (atran_taxex_tbl != null)
                        {
                            vm.SO_taxes_tran_tbl.RemoveRange(atran_taxex_tbl);

                        }
                        var additional_info_tbl = from r in vm.SO_Additional_info_tbl
                                                  where r.SO_master_id == selected_item.Id
                                                  select r;
                        if (additional_info_tbl != null)
                        {
                            vm.SO_Additional_info_tbl.RemoveRange(additional_info_tbl);
                        }
                        var atran_main_tbl = (from r in vm.SO_tran_main_tbl
                                              where r.id == selected_item.Id
                                              select r).FirstOrDefault();
                        vm.SO_tran_main_tbl.Remove(atran_main_tbl);
                        // One SaveChanges sends all the removals together, so Entity Framework
                        // applies either all of them or none.
                        vm.SaveChanges();

                        // The grid and totals are refreshed once the order is gone.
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
            // Both dates are parsed with the current culture, the one the defaults are written in.
            DateTime dt_from, dt_to;
            // If either date fails to parse, the grid and totals keep whatever they showed before.
            if (!DateTime.TryParse(txt_from.Text, out dt_from) || !DateTime.TryParse(txt_to.Text, out dt_to))
            {
                return;
            }
            var items = (from r in vm.vw_SO_tran_main
                         where r.TrDate >= dt_from && r.TrDate <= dt_to
                         && (r.status == 1 || r.remaining_qty == 1)
                         select r);
            // When the search text is not a number, account_id stays 0, so rows whose Account_Id
            // is 0 also match any text search.
            long account_id = 0;
            try
            {
                // For example, the text "1205" sets account_id to 1205, and a row then matches if
                // its RefNo contains "1205", its Account_Id is 1205, or its Name contains "1205".
                account_id = Convert.ToInt64(txtSearch.Text);
            }
            catch(Exception )
            {

            }
            // An empty search box leaves only the date and status filter.
            if (txtSearch.Text != "")
            {
                // Name is lower-cased on both sides, so that match ignores case; RefNo is matched
                // with Contains on the text exactly as typed.
                items = (from r in items where r.RefNo.Contains(txtSearch.Text)
                         || r.Account_Id == account_id 
                         || r.Name.ToLower().Contains(txtSearch.Text.ToLower()) select r);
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
            // Only TrDate and DueDate are shown as day/month/year; all other generated columns
            // keep their default formatting.
            if (e.PropertyName == "TrDate" || e.PropertyName == "DueDate")
            {
                ((e.Column as DataGridTextColumn).Binding as Binding).StringFormat = "dd/MM/yyyy";
            }
        }

        private void txtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Each keystroke re-runs the full query and all four total queries.
            btnSearch_Click(null, null);
        }

        private void txt_from_CalendarClosed(object sender, RoutedEventArgs e)
        {
            // A date picked from the calendar takes effect when the calendar closes.
            btnSearch_Click(null, null);
        }

        private void txt_to_CalendarClosed(object sender, RoutedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        private void grdItem_KeyUp(object sender, KeyEventArgs e)
        {
            // Space toggles the checkbox in column 0 of the selected row. Setting IsChecked raises
            // Checked or Unchecked, and CheckBox_Checked then updates SO_ids.
            if (e.Key == Key.Space)
            {
                if (grdItem.SelectedItem == null)
                {
                    return;
                }
                CheckBox chk = grdItem.GetCell(grdItem.SelectedIndex, 0).Content as CheckBox;
                if (chk.IsChecked == true)
                {
                    chk.IsChecked = false;
                    return;
                }
                else
                {
                    chk.IsChecked = true;
                }
            }
        }

        /// <summary>
        /// This handles both Checked and Unchecked. It acts on the row that owns the checkbox.
        /// </summary>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox chk = (CheckBox)sender;
            object selected_item = chk.DataContext;
            // With no row behind the checkbox, the tick is not recorded in SO_ids.
            if (selected_item == null)
            {
                return;
            }
            string id = (selected_item as vw_SO_tran_main).Id.ToString();
            if (chk.IsChecked == true)
            {
                SO_ids.Add(Convert.ToInt64(id));
            }
            else
            {
                // List.Remove drops only the first matching id and leaves the list unchanged if
                // the id is absent.
                SO_ids.Remove(Convert.ToInt64(id));
            }
        }

        private void btnPull_Click(object sender, RoutedEventArgs e)
        {
            // The list itself is assigned, not a copy, so PropGetSet.SO_ids and SO_ids refer to
            // the same object; an empty list is published if nothing was ticked.
            PropGetSet.SO_ids = SO_ids;
            this.Close();
        }
    }
}
