using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace GalnoTix.Popup
{
    /// <summary>
    /// Interaction logic for Popupdebitnote_master_view_grid.xaml
    /// </summary>
    public partial class PopupDebitnote_master_view_grid : Window
    {

        KDEDBContext vm = new KDEDBContext(PropGetSet.Server);
        public PopupDebitnote_master_view_grid()
        {
            InitializeComponent();
            // The window opens on the April-to-March financial year, written in the current
            // culture's short date format, in which btnSearch_Click later reads it back.
            string dtFrom = new DateTime(PropGetSet.CurrentYear, 4, 1).ToShortDateString();
            
            txt_from.Text = dtFrom;
            string dtTo = new DateTime(PropGetSet.CurrentYear + 1, 3, 31).ToShortDateString();
            
            txt_to.Text = dtTo;
            // This first load lists and totals the entries in the date range shown above.
            DateTime from = Convert.ToDateTime(txt_from.Text);
            DateTime to = Convert.ToDateTime(txt_to.Text);
            var query1 = vm.vw_debitnote_entry.Where(r => r.TrDate >= from && r.TrDate <= to);
            grdItem.ItemsSource = query1.ToList();
            grdItem.CanUserAddRows = false;
            grdItem.CanUserDeleteRows = false;
            grdItem.IsReadOnly = true;
            grdItem.PreviewKeyDown += new KeyEventHandler(GrdItem_PreviewKeyDown);
            sum(query1);
            PreviewKeyDown += new KeyEventHandler(HandleEsc);
        }

        #region event

        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                // No is the default, so pressing Enter on this prompt keeps the window open.
                var result = MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
                if (result == MessageBoxResult.Yes)
                {

                    this.Close();
                }
            }
        }

        private void sum(IQueryable<vw_debitnote_entry> items)
        {
            // Count and Sum each run as a separate query over the same filter.
            lblTotalRecords.Content = items.Count();
            lblTotalAmount.Content = items.Sum(r => r.Amount);
        }

        private void GrdItem_PreviewKeyDown(object sender, KeyEventArgs e)
        {

            DataGrid grd = sender as DataGrid;
            if (grd == null || grd.SelectedIndex == -1)
                return;
            // In case that the current cell is in edit mode.
            var rowContainer = grd.ItemContainerGenerator.ContainerFromIndex(grd.SelectedIndex) as DataGridRow;
            // Delete acts only when the selected row is not in edit mode. The entry and its
            // ledger rows are removed in one save.
            if (e.Key == Key.Delete && (rowContainer == null || rowContainer.IsEditing == false))
            {
                // User is attempting to delete the row
                var result = MessageBox.Show("About to delete the current record.\n\nProceed?", "Delete", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
                if (result == MessageBoxResult.Yes)
                {
                    var item = grd.SelectedItem as vw_debitnote_entry;


                    //remove from debitnote_entry_tbl
                    var dr = vm.debitnote_entry_tbl.FirstOrDefault(r => r.id == item.Id);
                    vm.debitnote_entry_tbl.Remove(dr);
                    //remove from ledger
                    var ledger = vm.ledger_tran_tbl.Where(r => r.tran_main_id == item.Id && r.entity_type_id == 14);
                    if (ledger != null)
                    { vm.ledger_tran_tbl.RemoveRange(ledger); }
                    vm.SaveChanges();
                    // This refreshes the grid and totals with the current filters after the
                    // entry and its ledger rows are removed.
                    btnSearch_Click(null, null);
                }
            }
        }

        private void grdItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var selected = grdItem.SelectedItem;
            if (selected == null)
                return;
            var id = (selected as vw_debitnote_entry).Id.ToString();
            // This runs from MouseDoubleClick, so the first click has already selected the row.
            if (e.ClickCount > 0)
            {
                if (id == "")
                    return;

                // PropGetSet.voucher_id is how the caller receives the chosen voucher after the
                // window closes.
                PropGetSet.voucher_id = Convert.ToInt64(id);
                this.Close();
            }
        }
        #endregion

        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {

            // DateTime.TryParse parses with the current culture; empty or unparsable picker text
            // leaves the grid as it is.
            DateTime dtFrom, dtTo;
            if (!DateTime.TryParse(txt_from.Text, out dtFrom) || !DateTime.TryParse(txt_to.Text, out dtTo))
                return;
            var query1 = vm.vw_debitnote_entry.Where(r => r.TrDate >= dtFrom && r.TrDate <= dtTo);
            long account_id = 0;

            // Text that is not a number leaves account_id at 0, and that 0 is still compared in
            // the combined filter below.
            try { account_id = Convert.ToInt64(txtSearch.Text); } catch (Exception ex) { }


            if (txtSearch.Text != "")
            {
                // Any text containing "deposit" or "withdraw" filters only on PaymentMode 0 or 1
                // and skips the reference, account and name match.
                if (txtSearch.Text.ToLower().Contains("deposit"))
                {
                    query1 = query1.Where(r => r.PaymentMode == 0);
                }
                else if (txtSearch.Text.ToLower().Contains("withdraw"))
                {
                    query1 = query1.Where(r => r.PaymentMode == 1);
                }
                else
                    query1 = query1.Where(r => r.RefNo.Contains(txtSearch.Text) || r.Account_Id == account_id || r.Name.ToLower().Contains(txtSearch.Text.ToLower()));
            }




            if (query1 != null)
            {
                grdItem.ItemsSource = query1.ToList();
                sum(query1);
            }
            else
            {
                grdItem.ItemsSource = null;

            }
        }

        /// <summary>
        /// Id, Status and PaymentMode stay in the bound items but get no column.
        /// </summary>
        private void grdItem_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        { if (e.PropertyName == "Id")
                e.Cancel = true;
            if (e.PropertyName == "Status")
                e.Cancel = true;
            if (e.PropertyName == "PaymentMode")
                e.Cancel = true;
            // Dates display as dd/MM/yyyy, the same day-first order the range fields use.
            if (e.PropertyName == "TrDate" || e.PropertyName == "ClearingDate")
                ((e.Column as DataGridTextColumn).Binding as Binding).StringFormat = "dd/MM/yyyy";
        }

        private void txtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Every keystroke reruns the full database query and both totals.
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
            if (e.Key == Key.Return)
            {
                var selected = grdItem.SelectedItem;
                if (selected == null)
                    return;
                var id = (selected as vw_debitnote_entry).Id.ToString();

                if (id == "")
                    return;

                PropGetSet.voucher_id = Convert.ToInt64(id);
                this.Close();
            }
        }
    }
}
