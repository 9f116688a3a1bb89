/*
 * Lists sales returns from vw_SR_tran_main in a Syncfusion grid, filtered by a date range and a
 * free-text search, with a record count and three amount totals beside it. Every filter change
 * goes through btnSearch_Click, which rebuilds the query, reloads the grid and recomputes the
 * totals from that same query. Picking a row by click or Return writes its Id to
 * PropGetSet.SR_tran_main_id and closes the window, while a confirmed Escape sets that id to 0
 * before closing. The Delete key removes a return together with its lines, taxes, additional info,
 * ledger and stock rows, then reruns the search. Rows with status 0 can be neither opened nor
 * deleted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using GalnoTix.model_cs;
using Syncfusion.UI.Xaml.Grid;
using Syncfusion.UI.Xaml.Grid.Converter;

namespace GalnoTix.Popup
{
    /// <summary>
    /// Interaction logic for PopupSR_master_view_grid.xaml
    /// </summary>
    public partial class PopupSR_master_view_grid : Window
    {
        /// <summary>
        /// One context serves every query and the delete, so removals queued by the Delete handler
        /// are saved through it and later searches read from it.
        /// </summary>
        KDEDBContext vm = new KDEDBContext(PropGetSet.Server);
        
        public PopupSR_master_view_grid()
        {
            InitializeComponent();

            // Defaults the range to a financial year from 1 April to 31 March. For CurrentYear Y
            // this shows 1 April Y to 31 March (Y+1) in the current culture's short date format.
            string dt = new DateTime(Convert.ToInt32(PropGetSet.CurrentYear), 4, 1).ToShortDateString();
            txt_from.Text = dt;
            string dt1 = new DateTime(Convert.ToInt32(PropGetSet.CurrentYear) + 1, 3, 31).ToShortDateString();
            txt_to.Text = dt1;

            // The defaults are read back from the text boxes rather than from the DateTime values,
            // so the first query passes through the same text-to-date conversion as the pickers.
            DateTime from = Convert.ToDateTime(txt_from.Text);
            DateTime to = Convert.ToDateTime(txt_to.Text);
            var items = vm.vw_SR_tran_main.Where(r => (r.TrDate >= from && r.TrDate <= to));
            // The first load lists the returns inside the default dates shown above.
            grdItem.ItemsSource = items.ToList();

            grdItem.SelectionController = new GridSelectionControllerExt(grdItem);

            // PreviewKeyDown tunnels, so this handler sees Delete before the grid's own key
            // handling does.
            grdItem.PreviewKeyDown += GrdItem_PreviewKeyDown;

            // The totals are taken from the same query, so on opening they match the grid.
            sum(items);
            // Hooking the window's preview event catches Escape wherever focus sits inside the
            // window.
            this.PreviewKeyDown += new KeyEventHandler(HandleEsc);

        }
        private void HandleEsc(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // The && short-circuits, so only Escape shows the prompt; No is the default button and
            // leaves the window open.
            if (e.Key == Key.Escape && System.Windows.MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
            {
                PropGetSet.SR_tran_main_id = 0;
                this.Close();
            }
        }
        private void sum(IQueryable<vw_SR_tran_main> items)
        {
            // Each label runs its own query: one count and three sums over the same filter. For
            // three rows with TotalAmount 100, 50 and 25, lblTotalAmount shows 175.
            lblTotalRecords.Content = items.Count();
            lblTotalAmount.Content = items.Sum(r => r.TotalAmount);
            lblTotalNet.Content = items.Sum(r => r.NetAmount);
            lblTotalGross.Content = items.Sum(r => r.GrossAmount);
           
        }
        private void GrdItem_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            SfDataGrid grid = sender as SfDataGrid;
            if (grid != null)
            {
                //get the index for the selected row
                if (grid.SelectedIndex != -1)
                {

                    object item = grdItem.SelectedItem;
                    if (item == null)
                        return;
                       
                    if (e.Key == Key.Delete)
                    {
                        if (MessageBox.Show("About to delete the current record.\n\nProceed?", "Delete", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                        {
                            //get the grid item
                            var srItem = item as vw_SR_tran_main;

                            // Status 0 blocks deletion. The box offers only OK, so once it is
                            // dismissed the handler refocuses the search box, clears the shared id
                            // and stops.
                            if(srItem.status==0)
                            {
                                if (MessageBox.Show("Can not delete this record because this record is in Inprocess/Completed ", "Message", MessageBoxButton.OK) == MessageBoxResult.OK)
                                {
                                    txtSearch.Focus();
                                    PropGetSet.SR_tran_main_id = 0;
                                    return;
                                }
                            }


                            //delete
                            var tran1 = vm.SR_tran_tbl.Where(r => r.SR_master_id == srItem.Id);
                            if(tran1!=null)
                            {
                                // Every line's stock entry is checked with PropGetSet.checkDelete
                                // before anything is removed. A single failing line aborts the
                                // whole delete while nothing has been queued yet.
                                foreach (SR_tran_tbl item1 in tran1)
                                {
                                    if(!PropGetSet.checkDelete(item1.stock_tran_id))
                                    {
                                        MessageBox.Show("Can't delete this record item has been sold for this");
                                        return;
                                    }    
                                }
                                this.vm.SR_tran_tbl.RemoveRange(tran1);
                            }
                            // The master row is matched on its own id column against the view's
                            // Id.
                            var Tran2 = vm.SR_tran_main_tbl.FirstOrDefault(r => r.id == srItem.Id);
                            this.vm.SR_tran_main_tbl.Remove(Tran2);
                            // The lines and the master row are committed together with the tax,
                            // additional-info, ledger and stock rows by the single save below.

                            //Delete Tax table
                            var Tran3 = vm.SR_taxes_tran_tbl.Where(r => r.SR_master_id == srItem.Id);
                            if(Tran3!=null)
                            {
                                this.vm.SR_taxes_tran_tbl.RemoveRange(Tran3);
                            }

                            //Delete Additional table
                            var Tran4 = vm.SR_Additional_info_tbl.Where(r => r.SR_master_id == srItem.Id);
                            if(Tran4!=null)
                            {
                                this.vm.SR_Additional_info_tbl.RemoveRange(Tran4);
                            }

                            //Delete Ledger Table
                            var Tran5 = vm.ledger_tran_tbl.Where(r => r.tran_main_id == srItem.Id && r.entity_type_id == (long)SaleEntities.SaleReturn);
                            if(Tran5!=null)
                            {
                                this.vm.ledger_tran_tbl.RemoveRange(Tran5);
                            }

                            //Delete Stock Table
                            var Tran6 = vm.stock_tran_tbl.Where(r => r.entity == (long)EntityEnum.SR_tran_main_tbl && r.entity_master_id == srItem.Id);
                            if(Tran6!=null)
                            {
                                this.vm.stock_tran_tbl.RemoveRange(Tran6);
                            }
                            // This save commits all the removals queued above in one transaction,
                            // then the grid is refreshed.
                            vm.SaveChanges();
                            // The search handler ignores its arguments, so nulls are passed to
                            // reload the grid and totals.
                            btnSearch_Click(null, null);
                        }
                    }
                }
            }
            
        }
        private void grdItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            object item = grdItem.SelectedItem;
            if (item == null)
                return;

            // This local refers to the selected row.
            var srItem = item as vw_SR_tran_main;
            // The same status rule as for delete, here blocking the record from being opened.
            if (srItem.status == 0)
            {
                if (MessageBox.Show("Can not open this record because this record is in Inprocess/Completed ", "Message", MessageBoxButton.OK) == MessageBoxResult.OK)
                {
                    txtSearch.Focus();
                    return;
                }
            }

            string strID = srItem.Id.ToString();
            // ClickCount is at least 1 for any press, so a single click is enough to pick the row.
            if (e.ClickCount > 0)
            {
                if (strID == "")
                    return;

                // The chosen Id stays in PropGetSet after the window closes, where other code can
                // read it.
                PropGetSet.SR_tran_main_id = Convert.ToInt64(strID);
                this.Close();

            }
        }
        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            // The dates are parsed with the current culture, and the pickers start with text in
            // that culture's short date format.
            DateTime from, to;
            // If either date text fails to parse, the search returns early and the grid and totals
            // keep their previous contents.
            if (!DateTime.TryParse(txt_from.Text, out from) || !DateTime.TryParse(txt_to.Text, out to))
                return;
            var items = vm.vw_SR_tran_main.Where(r => (r.TrDate >= from && r.TrDate <= to));

            long account_id = 0;
            try
            {
             // Text that is not a whole number makes the conversion throw; the catch ignores it
             // and account_id stays 0.
             account_id = Convert.ToInt64(txtSearch.Text);
            }
            catch (Exception)
            {
                
            }
            if (txtSearch.Text != "")
            { items = items.Where(r => (r.RefNo.Contains(txtSearch.Text) || r.Account_Id == account_id || r.Name.ToLower().Contains(txtSearch.Text.ToLower()))); }
            if (items != null)
            {
                grdItem.ItemsSource = items.ToList();
                // The grid list and the totals come from the same filtered query, so they agree.
                sum(items);
            }
            else { grdItem.ItemsSource = null; }
        }

        private void grdItem_AutoGeneratingColumn(object sender, System.Windows.Controls.DataGridAutoGeneratingColumnEventArgs e)
        {
            // The DataGrid variant hides Id, status and remaining_qty, and shows the two date
            // columns as day/month/year.
            if (e.PropertyName == "Id") { e.Cancel = true; }
            if (e.PropertyName=="status" || e.PropertyName == "remaining_qty") { e.Cancel = true; }
            if (e.PropertyName == "TrDate" || e.PropertyName == "DueDate")
            {
                (e.Column as DataGridTextColumn).Binding.StringFormat = "dd/MM/yyyy";
            }
        }

        private void txtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Each keystroke reruns the full query, so the grid narrows as the user types.
            btnSearch_Click(null, null);
        }
        private void txt_from_CalendarClosed(object sender, RoutedEventArgs e)
        {
            // Closing the calendar counts as a filter change and refreshes the grid at once.
            btnSearch_Click(null, null);

        }
        private void txt_to_CalendarClosed(object sender, RoutedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        private void grdItem_KeyUp(object sender, KeyEventArgs e)
        {
            // Return on key up follows the same path as a click: blocked for status 0, otherwise
            // the Id is stored and the window closes.
            if (e.Key == Key.Return)
            {
                object item = grdItem.SelectedItem;
                if (item == null)
                    return;
                var srItem = item as vw_SR_tran_main;
                if (srItem.status == 0)
                {
                    System.Windows.MessageBox.Show("Can not open this record because this record is in Inprocess/Completed ");
                    return;
                }
                string strID = srItem.Id.ToString();
                if (strID == "")
                    return;

                PropGetSet.SR_tran_main_id = Convert.ToInt64(strID);
                this.Close();
            }
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Return is left unhandled at the window level so the key keeps routing down to the
            // grid's KeyUp.
            if (e.Key == Key.Return)
                e.Handled = false;
        }
        private void Window_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
                e.Handled = false;
        }

        private void grdItem_AutoGeneratingColumn(object sender, AutoGeneratingColumnArgs e)
        {
            // The Syncfusion variant also hides Account_Id, which the DataGrid variant leaves
            // visible.
            if (e.Column.MappingName == "Id" || e.Column.MappingName == "Account_Id") { e.Cancel = true; }
            if (e.Column.MappingName == "status" || e.Column.MappingName == "remaining_qty") { e.Cancel = true; }
        }

        private void print_Click(object sender, RoutedEventArgs e)
        {
            // The date texts are passed exactly as shown in the pickers, together with the grid
            // and the report title.
            PropGetSet.PrintSetting(grdItem, "Sales Return Report", txt_from.Text, txt_to.Text);
        }

        private void ExcelExport_Click(object sender, RoutedEventArgs e)
        {
            ExcelExportingOptions excelExport = new ExcelExportingOptions();
            // Exports the grid's current View with default options and passes the result to
            // clsExportToExcel.ExportExcel.
            clsExportToExcel.ExportExcel(grdItem.ExportToExcel(grdItem.View, excelExport));
        }
    }
}
