/*
 * Lists bank entries from a database view in a read-only grid, filtered by a date range and a
 * search box, and shows their count and amount total. The constructor fills the grid for the
 * default range. After that, a change to the search text, the closing of either calendar, or a
 * finished delete reruns btnSearch_Click, which rebuilds the query and refreshes the grid and the
 * totals through sum. Picking a row by double click or Return stores its Id in
 * PropGetSet.voucher_id and closes the window, so the caller reads that value once the dialog
 * ends. One context, vm, serves every query and the delete for the window's lifetime.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;



namespace GalnoTix.Popup
{
    public partial class PopupBankTran_master_view_grid : Window
    {
        /// <summary>
        /// The context is created once per window against PropGetSet.Server, and every query and
        /// the delete share it.
        /// </summary>
        KDEDBContext vm = new KDEDBContext(PropGetSet.Server);

        public PopupBankTran_master_view_grid()
        {
            InitializeComponent();
            // The default range is the financial year from 1 April of CurrentYear to 31 March of
            // the next, written in the current culture's short date format.
            string _first_date_curent_year = new DateTime(PropGetSet.CurrentYear, 4, 1).ToShortDateString();
            txt_from.Text = _first_date_curent_year;
            string _last_date_curent_year = new DateTime(PropGetSet.CurrentYear + 1, 3, 31).ToShortDateString();
            txt_to.Text = _last_date_curent_year;

            // The text is parsed back in the same culture it was formatted in, so this range uses
            // the same dates btnSearch_Click later reads from the boxes.
            DateTime from = Convert.ToDateTime(txt_from.Text);
            DateTime to = Convert.ToDateTime(txt_to.Text);
            // The query is not run here: ToList runs it for the grid, and sum runs it twice more
            // for the count and the total.
            var entries = vm.vw_bank_entry.Where(r => r.TrDate >= from && r.TrDate <= to);
            grdItem.ItemsSource = entries.ToList();

            // The grid only displays rows; deleting goes through the Delete key handler below, not
            // through the grid's own row removal.
            grdItem.CanUserAddRows = false;
            grdItem.CanUserDeleteRows = false;
            grdItem.IsReadOnly = true;
            // PreviewKeyDown lets the handler see the Delete key before the grid handles it.
            grdItem.PreviewKeyDown += new KeyEventHandler(GrdItem_PreviewKeyDown);
            sum(entries);
            PreviewKeyDown += new KeyEventHandler(HandleEsc);
        }

        void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape )
            {
                // No is the default button, so pressing Enter on the prompt keeps the window open.
                if(MessageBox.Show("Are you sure you want to Closed?",
                "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                {
                    this.Close();
                }
            }
        }

        /// <summary>
        /// The count and the sum of Amount are two separate queries on the same filter.
        /// </summary>
        private void sum(System.Linq.IQueryable<vw_bank_entry> items)
        {
            lblTotalRecords.Content = items.Count();
            lblTotalAmount.Content = items.Sum(r => r.Amount);

        }

        void GrdItem_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            DataGrid grdVouchers = sender as DataGrid;
            if (grdVouchers != null && grdVouchers.SelectedIndex != -1)
            {
                // ContainerFromIndex returns null for a row that has no generated container, such
                // as one scrolled out of a virtualized grid. The delete still goes ahead then, but
                // a row in edit mode is left alone.
                DataGridRow row = (DataGridRow)grdVouchers.ItemContainerGenerator.ContainerFromIndex(grdVouchers.SelectedIndex);
                if (e.Key == Key.Delete && (row == null || !row.IsEditing))
                {
                    if (MessageBox.Show("About to delete the current record.\n\nProceed?",
                        "Delete", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No)
                        == MessageBoxResult.Yes)
                    {
                        vw_bank_entry item = grdVouchers.SelectedItem as vw_bank_entry;
                        // The row's Id from the view is matched to the id of the bank_entry_tbl
                        // record that gets removed.
                        var _bank_entry_del = vm.bank_entry_tbl.FirstOrDefault(r => r.id == item.Id);
                        vm.bank_entry_tbl.Remove(_bank_entry_del);

                        // Ledger postings belong to the entry when their tran_main_id equals its
                        // Id and their entity_type_id is 12.
                        var _del_led = vm.ledger_tran_tbl.Where(r=>r.tran_main_id == item.Id && r.entity_type_id == 12).AsQueryable();
                        if (_del_led != null)
                        {
                            vm.ledger_tran_tbl.RemoveRange(_del_led);
                        }
                        // One save removes the entry and its ledger postings together; the grid
                        // then reloads.
                        vm.SaveChanges();
                        // Passing null works because btnSearch_Click reads neither sender nor e.
                        btnSearch_Click(null, null);
                    }
                }
            }
        }
        private void grdItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            object item = grdItem.SelectedItem;
            if (item == null)
            {
                return;
            }
            // The Id is turned into text here and converted back to a long before it is stored.
            string Selected_item_id = (item as vw_bank_entry).Id.ToString();

            // This runs from MouseDoubleClick, so the first click has already selected the row.
            if (e.ClickCount > 0)
            {
                if (Selected_item_id == "")
                {
                    return;
                }
                else
                {
                    PropGetSet.voucher_id = Convert.ToInt64(Selected_item_id);
                    this.Close();
                }
            }
        }


        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            // The date boxes are read in the current culture, in which they are written; a box
            // that holds no date, such as an empty or half-typed one, leaves the grid as it is.
            DateTime from, to;
            if (!DateTime.TryParse(txt_from.Text, out from) || !DateTime.TryParse(txt_to.Text, out to))
            {
                return;
            }
            var entries = vm.vw_bank_entry.Where(r => r.TrDate >= from && r.TrDate <= to).AsQueryable();
            // If the search text is "1234", account_id becomes 1234 and the text filter also
            // matches entries for that account. For text that is not a whole number, the exception
            // is swallowed and account_id stays 0.
            long account_id = 0;
            try
            {
                account_id = Convert.ToInt64(txtSearch.Text);
            }catch(Exception)
            {

            }
            if (txtSearch.Text != "")
            {
                // Keywords win: text containing "deposit" in any case, such as "Deposits", keeps
                // PaymentMode 0, and text containing "withdraw" keeps PaymentMode 1. In both cases
                // the reference, account and name tests are skipped.
                if (txtSearch.Text.ToLower().Contains("deposit"))
                {
                    entries = entries.Where(r => r.PaymentMode == 0).AsQueryable();
                }
                else if (txtSearch.Text.ToLower().Contains("withdraw"))
                {
                    entries = entries.Where(r => r.PaymentMode == 1).AsQueryable();
                }
                else
                {
                    // RefNo is matched against the text as typed, while Name is lowered on both
                    // sides before comparing.
                    entries = entries.Where(r => r.RefNo.Contains(txtSearch.Text)|| r.Account_Id==account_id || r.Name.ToLower().Contains(txtSearch.Text.ToLower())).AsQueryable();

                }
            }
            if (entries != null)
            {
                // The grid and the totals are both built from the same filtered query.
                grdItem.ItemsSource = entries.ToList();
             
                sum(entries);
            }
            else
            {
                grdItem.ItemsSource = null;
            }
        }

        /// <summary>
        /// Hides the Id, Status and PaymentMode columns of the generated grid.
        /// </summary>
        private void grdItem_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            if (e.PropertyName == "Id")
                e.Cancel = true;
            if (e.PropertyName == "Status")
                e.Cancel = true;
            if (e.PropertyName == "PaymentMode")
                e.Cancel = true;


            if (e.PropertyName == "TrDate" || e.PropertyName=="ClearingDate")
            {
                var dataGridTextColumn = e.Column as DataGridTextColumn;
                // The date columns always show day/month/year, whatever the date boxes' culture.
                dataGridTextColumn.Binding.StringFormat = "dd/MM/yyyy";
            }


        }

        /// <summary>
        /// Every keystroke reruns the full query and both totals.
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
        /// Return is handled on key up and picks the selected row the same way a double click does.
        /// </summary>
        private void grdItem_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                object item = grdItem.SelectedItem;
                if (item == null)
                {
                    return;
                }
                string Selected_item_id = (item as vw_bank_entry).Id.ToString();
                if (Selected_item_id == "")
                {
                    return;
                }
                else
                {
                    PropGetSet.voucher_id = Convert.ToInt64(Selected_item_id);
                    this.Close();
                }
            }
        }
    }
}
