/*
 * A WPF popup that lists vw_SR_tran_main rows, filters them by a date range and a search text, and
 * shows a record count and three amount totals for the filtered set. btnSearch_Click rebuilds the
 * filter, and the search box, both calendar pickers and the delete handler all call it, so the
 * grid and the totals refresh together. Ticking a row's checkbox adds its Id to SR_ids, and
 * unticking it removes the Id. The Pull button hands that list to PropGetSet.SR_ids and closes the
 * window. Pressing Delete removes the selected record and its linked rows through the shared
 * context vm.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace GalnoTix.Popup
{
    /// <summary>
    /// Interaction logic for PullItemSR_Popup.xaml
    /// </summary>
    public partial class PullItemSR_Popup : Window
    {
        /// <summary>
        /// Ids of the checked rows, in the order they were checked. Add does not look for an
        /// existing entry, and Remove takes out only the first match.
        /// </summary>
        public List<Int64> SR_ids = new List<Int64>();
        /// <summary>
        /// One context lives as long as the window and serves every read as well as the delete's
        /// SaveChanges. It connects to PropGetSet.Server.
        /// </summary>
        KDEDBContext vm = new KDEDBContext(PropGetSet.Server);
        public PullItemSR_Popup()
        {

            InitializeComponent();
            // Sets the default range from 1 April of CurrentYear to 31 March of the next year.
            // ParseExact reads the fixed dd/MM/yyyy pattern, and ToShortDateString then writes the
            // date in the current culture.
            string FromDate = DateTime.ParseExact(string.Format("01/04/{0}", PropGetSet.CurrentYear), "dd/MM/yyyy", CultureInfo.InvariantCulture).ToShortDateString();
            txt_from.Text = FromDate;
            string ToDate = DateTime.ParseExact(string.Format("31/03/{0}", PropGetSet.CurrentYear + 1), "dd/MM/yyyy", CultureInfo.InvariantCulture).ToShortDateString();
            txt_to.Text = ToDate;           
            // The first load filters on status 1 or remaining_qty 1 and not on the date range
            // shown. The first search adds the date range to the same filter.
            var items = vm.vw_SR_tran_main.Where(r => r.status == 1 || r.remaining_qty == 1);
            grdItem.ItemsSource = null;
            grdItem.ItemsSource = items.ToList<vw_SR_tran_main>();
            grdItem.CanUserAddRows = false;
            grdItem.CanUserDeleteRows = false;
            grdItem.IsReadOnly = true;
            grdItem.PreviewKeyDown += new KeyEventHandler(GrdItem_PreviewKeyDown);
            // The totals are taken from the query itself rather than from the list, so the data is
            // read again for them.
            sum(items);
            this.PreviewKeyDown += new KeyEventHandler(HandleEsc);
        }
        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                // The default button is No, so pressing Enter at this prompt keeps the window
                // open.
                if (MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question,
                                 MessageBoxResult.No) == MessageBoxResult.Yes)
                {
                    this.Close();
                }
            }
        }
        void sum(IQueryable<vw_SR_tran_main> items)
        {
            // Count and each Sum run as separate evaluations of the same filter.
            lblTotalRecords.Content = items.Count();
            lblTotalAmount.Content = items.Sum(r => r.TotalAmount);
            lblTotalNet.Content = items.Sum(r => r.NetAmount);
            lblTotalGross.Content = items.Sum(r => r.GrossAmount);
        }
        private void GrdItem_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var PreviedKeyGrd = sender as System.Windows.Controls.DataGrid;
            // SelectedIndex is -1 when no row is selected, and then Delete does nothing.
            if (PreviedKeyGrd != null && PreviedKeyGrd.SelectedIndex != -1)
            {
                System.Windows.Controls.DataGridRow DtgRow = (System.Windows.Controls.DataGridRow)PreviedKeyGrd.ItemContainerGenerator.ContainerFromIndex(PreviedKeyGrd.SelectedIndex);

                // A null row container, such as a row that is not currently generated, counts as
                // not editing. While a cell is being edited, Delete is left alone.
                if (e.Key == Key.Delete && (DtgRow == null || !DtgRow.IsEditing))
                {
                    if (System.Windows.MessageBox.Show("About to delete the current record.\n\nProceed?", "Delete", MessageBoxButton.YesNo, MessageBoxImage.Question,
                                     MessageBoxResult.No) == MessageBoxResult.Yes)
                    {
                        vw_SR_tran_main SelectedItem = PreviedKeyGrd.SelectedItem as vw_SR_tran_main;
                        // Removes the detail rows linked by SR_master_id together with the header
                        // in one SaveChanges.
                        var Transactions = vm.SR_tran_tbl.Where(r => r.SR_master_id == SelectedItem.Id);
                        if (Transactions != null)
                        {
                            vm.SR_tran_tbl.RemoveRange(Transactions);
                        }
                        var TaxList = vm.SR_taxes_tran_tbl.Where(r => r.SR_master_id == SelectedItem.Id);
                        if (TaxList != null)
                        {
                            vm.SR_taxes_tran_tbl.RemoveRange(TaxList);
                        }
                        var AdditionalInfo = vm.SR_Additional_info_tbl.Where(r => r.SR_master_id == SelectedItem.Id);
                        if (AdditionalInfo != null)
                        {
                            vm.SR_Additional_info_tbl.RemoveRange(AdditionalInfo);
                        }
                        // The header row is matched by comparing its id with the view's Id.
                        var TranMain = vm.SR_tran_main_tbl.FirstOrDefault(r => r.id == SelectedItem.Id);
                        vm.SR_tran_main_tbl.Remove(TranMain);
                        vm.SaveChanges();
                        // The grid and totals are reloaded here, after the save that removes the
                        // header, details, taxes and additional info.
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
            // DateTime.TryParse parses with the current culture, the same culture the constructor
            // formats the range text with; text that is no date leaves the grid as it is.
            DateTime from, to;
            if (!DateTime.TryParse(txt_from.Text, out from) || !DateTime.TryParse(txt_to.Text, out to))
            {
                return;
            }
            // Both bounds are inclusive. Because to comes from date-only text, a TrDate later than
            // midnight on the last day is not matched.
            var items = vm.vw_SR_tran_main.Where(r => (r.status == 1 || r.remaining_qty == 1) && r.TrDate >= from && r.TrDate <= to);
            // account_id stays 0 when the search text is not a whole number. For example, "AB"
            // leaves 0, and the Account_Id test then matches rows whose Account_Id is 0.
            Int64 account_id = 0;
            try
            {
                account_id = Convert.ToInt64(txtSearch.Text);
            }
            catch (Exception)
            {

            }
            if (txtSearch.Text != "")
            {
                // A row matches if RefNo contains the text, Account_Id equals the parsed number,
                // or Name contains the text ignoring case. For example, "12" matches a RefNo
                // holding "12", account 12, or a name holding "12".
                items = items.Where(r => r.RefNo.Contains(txtSearch.Text) || r.Account_Id == account_id||r.Name.ToLower().Contains(txtSearch.Text.ToLower()));
            }
            if (items != null)
            {
                // ToList runs the query for the grid, and sum then runs it again for the labels.
                grdItem.ItemsSource = items.ToList<vw_SR_tran_main>();
                sum(items);
            }
            else
            {
                grdItem.ItemsSource = null;
            }
        }

        private void grdItem_AutoGeneratingColumn(object sender, System.Windows.Controls.DataGridAutoGeneratingColumnEventArgs e)
        {
            // Dates are shown as dd/MM/yyyy.
            if (e.PropertyName == "TrDate" || e.PropertyName == "DueDate")
            {
                (e.Column as System.Windows.Controls.DataGridTextColumn).Binding.StringFormat = "dd/MM/yyyy";
            }
        }

        private void txtSearch_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            // Every keystroke reruns the whole search against the database.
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
                {
                    return;
                }
                // Column 0 must hold the row's checkbox. Changing IsChecked raises Checked or
                // Unchecked, and CheckBox_Checked then updates SR_ids.
                var cb = DataGridExtensions.GetCell(grdItem, grdItem.SelectedIndex, 0).Content as System.Windows.Controls.CheckBox;
                if (cb.IsChecked == true)
                {
                    cb.IsChecked = false;
                }
                else
                {
                    cb.IsChecked = true;
                }
            }
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // This one handler serves both Checked and Unchecked. The id comes from the
            // checkbox's own row.
            System.Windows.Controls.CheckBox cb = (System.Windows.Controls.CheckBox)sender;
            var item = cb.DataContext;
            if (item == null)
            {
                return;
            }
            // The Id is turned into a string here and converted back to Int64 below.
            var id = (item as vw_SR_tran_main).Id.ToString();
            if (cb.IsChecked == true)
            {
                SR_ids.Add(Convert.ToInt64(id));
            }
            else
            {
                SR_ids.Remove(Convert.ToInt64(id));
            }
        }

        private void btnPull_Click(object sender, RoutedEventArgs e)
        {
            // Only this button passes the selection on. Closing with Escape leaves
            // PropGetSet.SR_ids unchanged.
            PropGetSet.SR_ids = SR_ids;
            this.Close();
        }

    }
}
