/*
 * Shows purchase-order rows from the vw_PO_tran_main view in a read-only grid and lets the user
 * narrow them by date range and search text, delete a whole order with the Delete key, and tick
 * orders to pull. One KDEDBContext, opened in the constructor, serves every query and delete for
 * the window's lifetime. Each search path (the button, typing, closing either calendar, and the
 * refresh after a delete) runs btnSearch_Click, which rebinds the grid and recomputes the totals
 * through sum. Ticked checkboxes add or remove ids in PO_ids, and only the Pull button hands that
 * list to PropGetSet.PO_ids before closing.
 */
using GalnoTix.model;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GalnoTix.Popup
{
    /// <summary>
    /// Interaction logic for PullItemPopup.xaml
    /// </summary>
    public partial class PullItemPopup : Window
    {
        /// <summary>
        /// Ids of the ticked orders in the order they were ticked; a List allows duplicates, and
        /// Remove takes out only the first matching id.
        /// </summary>
        public List<long> PO_ids = new List<long>();
        /// <summary>
        /// Kept for the whole window so that searches, deletes and SaveChanges all go through the
        /// same context.
        /// </summary>
        KDEDBContext vm;

        public PullItemPopup()
        {
            vm = new KDEDBContext(PropGetSet.Server);

            InitializeComponent();
            // With CurrentYear Y the range runs from 1 April of Y to 31 March of Y+1. The
            // dd/MM/yyyy parse does not depend on culture, and ToShortDateString then writes the
            // date in the current culture so that DateTime.TryParse in btnSearch_Click can read it
            // back.
            string yearstart = "01/04/"+PropGetSet.CurrentYear.ToString();
            txt_from.Text = DateTime.ParseExact(yearstart, "dd/MM/yyyy", CultureInfo.InvariantCulture).ToShortDateString();
            string yearend = "31/03/" + (PropGetSet.CurrentYear + 1).ToString();
            txt_to.Text = DateTime.ParseExact(yearend, "dd/MM/yyyy", CultureInfo.InvariantCulture).ToShortDateString();
            // The first load ignores the date range and search text; it only filters on status and
            // remaining_qty, which every later search keeps.
            var Items = vm.vw_PO_tran_main.Where(r=>r.status==1 || r.remaining_qty==1);
            grdItem.ItemsSource = null;
            // ToList runs the query once, so the grid is bound to a list held in memory rather
            // than to the live query.
            grdItem.ItemsSource = Items.ToList();
            grdItem.CanUserAddRows = false;
            grdItem.CanUserDeleteRows = false;
            grdItem.IsReadOnly = true;
            grdItem.PreviewKeyDown += GrdItem_PreviewKeyDown;
            // sum gets the query, not the list, so its count and totals go to the database again.
            sum(Items);
            PreviewKeyDown += new KeyEventHandler(HandleEsc);
        }

        private void HandleEsc(object sender, KeyEventArgs e)
        {
            
            if (e.Key == Key.Escape)
            {
                // The default result is No, so pressing Enter at the prompt keeps the window open.
                if (MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question,MessageBoxResult.No)== MessageBoxResult.Yes)
                {
                    this.Close();
                }
            }
        }

        /// <summary>
        /// Count and each of the three Sum calls run as separate queries on the same filter, so the
        /// labels show the database as it is at that moment.
        /// </summary>
        private void sum(IQueryable<vw_PO_tran_main> items)
        {
            lblTotalRecords.Content = items.Count();
            lblTotalAmount.Content = items.Sum(r => r.TotalAmount);
            lblTotalNet.Content = items.Sum(r => r.NetAmount);
            lblTotalGross.Content = items.Sum(r => r.GrossAmount);
        }

        private void GrdItem_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            DataGrid datagrid = sender as DataGrid;
            if (datagrid != null && datagrid.SelectedIndex != -1)
            {
                // ContainerFromIndex returns null when the selected row has no generated
                // container, for example when it is scrolled out of a virtualized grid; a null row
                // counts as not editing.
                var Row = (DataGridRow)datagrid.ItemContainerGenerator.ContainerFromIndex(datagrid.SelectedIndex);
                if (e.Key == Key.Delete && (Row == null || !Row.IsEditing))
                {
                    if (MessageBox.Show("About to delete the current record.\n\nProceed?", "Delete", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                    {
                        var item = datagrid.SelectedItem as vw_PO_tran_main;
                        // The line, tax and additional-info rows are matched on PO_master_id equal
                        // to the view row's Id and marked for removal before the header, so one
                        // SaveChanges submits them together.
                        var PO_trans = vm.PO_tran_tbl.Where(r => r.PO_master_id == item.Id);
                        if (PO_trans != null)
                        {
                            vm.PO_tran_tbl.RemoveRange(PO_trans);
                        }
                        var PO_taxes = vm.PO_taxes_tran_tbl.Where(r => r.PO_master_id == item.Id);
                        if (PO_taxes != null)
                        {
                            vm.PO_taxes_tran_tbl.RemoveRange(PO_taxes);
                        }
                        var PO_info = vm.PO_Additional_info_tbl.Where(r => r.PO_master_id == item.Id);
                        if (PO_info != null)
                        {
                            vm.PO_Additional_info_tbl.RemoveRange(PO_info);
                        }
                        var PO_main = vm.PO_tran_main_tbl.FirstOrDefault(r => r.id == item.Id);
                        vm.PO_tran_main_tbl.Remove(PO_main);
                        vm.SaveChanges();

                        // The grid is refreshed once the lines, header, taxes and additional info
                        // have gone in that one save.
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
            // DateTime.TryParse parses with the current culture; the search is skipped when either
            // text is empty or not a date.
            DateTime fromdate, todate;
            if (!DateTime.TryParse(txt_from.Text, out fromdate) || !DateTime.TryParse(txt_to.Text, out todate))
                return;


            var po = vm.vw_PO_tran_main.Where(r => (r.status == 1 || r.remaining_qty == 1) && r.TrDate >= fromdate && r.TrDate <= todate);
            long account_id=0;
            // Non-numeric text makes Convert.ToInt64 throw, and account_id stays 0. For text
            // "125", an order matches when its RefNo contains "125", its Account_Id is 125, or its
            // name contains "125".
            try { account_id = Convert.ToInt64(txtSearch.Text); }
            catch (Exception) { }
            if (txtSearch.Text != "")
            {
                // Both sides of the name test are lowered, so name matching ignores case.
                po = po.Where(r => r.RefNo.Contains(txtSearch.Text) || r.Account_Id== account_id || r.Name.ToLower().Contains(txtSearch.Text.ToLower()));
            }

            if (po != null)
            {
                grdItem.ItemsSource = po.ToList();
                sum(po);
            }
            else
            {
                grdItem.ItemsSource = null;
            }
        }

        private void grdItem_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            if (e.PropertyName == "TrDate" || e.PropertyName == "DueDate")
            {
                (e.Column as DataGridTextColumn).Binding.StringFormat = "dd/MM/yyyy";
            }
        }

        private void txtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Each keystroke reruns the full search against the database.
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
            if (e.Key == Key.Space)
            {
                if (grdItem.SelectedItem == null)
                    return;
                // The row index is SelectedIndex, so Space toggles the selected row;
                // DataGridExtensions.GetCell works from that index.
                var cell = DataGridExtensions.GetCell(grdItem, grdItem.SelectedIndex, 0);
                // Cell 0 is read as a CheckBox; flipping IsChecked raises Checked or Unchecked,
                // the same events a mouse click raises.
                var cellContent = cell.Content as CheckBox;
                if (cellContent.IsChecked == true)
                    cellContent.IsChecked = false;
                else
                    cellContent.IsChecked = true;
            }
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            var checkbox = (CheckBox)sender;
            // The id comes from the checkbox's own row, whichever row is selected.
            var selecteditem = checkbox.DataContext;
            if (selecteditem == null)
                return;

            var PO = selecteditem as vw_PO_tran_main; string stritem;
            stritem = PO.Id.ToString();
            // One handler covers both states: true adds the row's id, while false or null removes
            // it.
            if (checkbox.IsChecked == true)
            {
                PO_ids.Add(Convert.ToInt64(stritem));
            }
            else {
                PO_ids.Remove(Convert.ToInt64(stritem));
            }
        }

        private void btnPull_Click(object sender, RoutedEventArgs e)
        {
            // The list is passed by reference, so PropGetSet.PO_ids and this window share one
            // list; closing with Escape skips this step.
            PropGetSet.PO_ids = PO_ids;
            this.Close();
        }
    }
}
