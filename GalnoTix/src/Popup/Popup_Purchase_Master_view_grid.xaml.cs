/*
 * Lists purchase headers from vw_purchse_tran_main in a date range, shows their count and amount
 * totals, and lets the user pick one or delete one. Loading, searching and deleting all share one
 * context field. The constructor, the date pickers and the search box all filter through the same
 * date test, and every reload ends in sum. A pick by click or Enter stores the chosen Id in
 * PropGetSet.Purchase_tran_main_id and closes the window. A delete runs in two saves: the first
 * restores quantities on the linked PO, QC and DC rows and removes the purchase, and the second
 * recomputes those headers' statuses from the saved sums.
 */
using GalnoTix.model;
using Syncfusion.UI.Xaml.Grid;
using Syncfusion.UI.Xaml.Grid.Converter;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GalnoTix.Popup
{
    /// <summary>
    /// Interaction logic for Popup_Purchase_master_view_grid.xaml
    /// </summary>
    public partial class Popup_Purchase_master_view_grid : Window
    {
        /// <summary>
        /// This single context lives as long as the window, so edits made during a delete stay
        /// pending in it until SaveChanges.
        /// </summary>
        KDEDBContext vm = new KDEDBContext(PropGetSet.Server);
        public Popup_Purchase_master_view_grid()
        {
            InitializeComponent();

            // The default range runs from 1 April of CurrentYear to 31 March of the next year,
            // written in the current culture's short date format, in which Convert.ToDateTime
            // parses it back.
            string fDate = new DateTime(PropGetSet.CurrentYear, 4, 1).ToShortDateString();
            txt_from.Text = fDate;

            string tDate = new DateTime(PropGetSet.CurrentYear + 1, 3, 31).ToShortDateString();
            txt_to.Text = tDate;

            // The first load and its totals are filtered by the default dates, as a search is.
            var fromDate = Convert.ToDateTime(txt_from.Text);
            var todate = Convert.ToDateTime(txt_to.Text);
            // The query stays an IQueryable: ToList runs it once for the grid, and sum runs it
            // again for its own totals.
            var data = vm.vw_purchse_tran_main.Where(r => r.TrDate >= fromDate && r.TrDate <= todate);
            grdItem.ItemsSource = data.ToList();
            grdItem.PreviewKeyDown += GrdItem_PreviewKeyDown;
            sum(data);
            this.PreviewKeyDown += HandleEsc;
        }
        void HandleEsc(object sender, KeyEventArgs e)
        {



            // The prompt's default is No, so pressing Enter in the dialog keeps the window open.
            if (e.Key == Key.Escape)
            {
                if (MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                {
                    Close();
                }
            }
        }
        /// <summary>
        /// The count and each Sum run as separate queries over the given filter, so the labels
        /// match the rows the grid shows only because both use the same query.
        /// </summary>
        private void sum(IQueryable<vw_purchse_tran_main> items)
        {
            lblTotalRecords.Content = items.Count();
            lblTotalAmount.Content = items.Sum(r => r.TotalAmount);
            lblTotalNet.Content = items.Sum(r => r.NetAmount);
            lblTotalGross.Content = items.Sum(r => r.GrossAmount);

        }
        /// <summary>
        /// The delete works in a fixed order. It checks every line, restores quantities and
        /// statuses on the linked PO, QC and DC rows, and removes the lines, header, taxes, extra
        /// info, ledger and stock rows. It then saves, recomputes the header statuses, saves again
        /// and reloads.
        /// </summary>
        private void GrdItem_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Only an SfDataGrid sender is handled.
            if (!(sender is Syncfusion.UI.Xaml.Grid.SfDataGrid grid)) return;

            if (grid.SelectedIndex == -1) return;
            var selected = grdItem.SelectedItem;
            if (selected == null) return;

            if (e.Key == Key.Delete)
            {
                if (MessageBox.Show("About to delete the current record.\n\nProceed?", "Delete",
              MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                {

                    var item = selected as vw_purchse_tran_main;
                    // The purchase lines are loaded by purchase_master_id and kept in memory,
                    // because they are needed after the first save has deleted them.
                    var lines = vm.purchase_tran_tbl.Where(r => r.purchase_master_id == item.Id).ToList();
                    List<purchase_tran_tbl> list = new List<purchase_tran_tbl>();

                    if (lines != null)
                    {

                        // Every line is checked before any edit is made. The first line whose
                        // stock entry fails the check stops the whole delete, so no line is
                        // removed and no edit stays pending in the context.
                        foreach (var po_check in lines)
                        {
                            if (PropGetSet.checkDelete(po_check.stock_tran_id) == false)
                            {
                                MessageBox.Show("Can't delete this record item has been sold for this");
                                return;
                            }
                        }

                        foreach (var po_remove in lines)
                        {
                            list.Add(po_remove);
                            //delete PO record

                            var po_main = vm.PO_tran_main_tbl.Where(r => r.id == po_remove.PO_master_id).FirstOrDefault();
                            if (po_main != null)
                            {
                                // The header's remaining_qty is set to 1 here, not increased by
                                // the line quantity.
                                po_main.remaining_qty = 1;
                            }

                            var po_tran = vm.PO_tran_tbl.Where(r => r.id == po_remove.PO_tran_id).FirstOrDefault();
                            if (po_tran != null)
                            {
                                // The line's quantity goes back to the PO line. For example, a
                                // line with Qty 5 against a PO line with remaining_qty 2 leaves it
                                // at 7.
                                po_tran.remaining_qty += po_remove.Qty;

                            }
                            //Update pur status

                            if (po_tran != null)
                            {
                                // This counts purchase lines of other purchases that use the same
                                // PO master. This purchase's lines are still in the database
                                // because nothing is saved yet, so they are left out by
                                // purchase_master_id. A count of 0 sets the PO line's status to 1.
                                var chk_pur_remaining = vm.purchase_tran_tbl.Where(r => r.PO_master_id == po_remove.PO_master_id && r.purchase_master_id != item.Id).Count();
                                if (chk_pur_remaining == 0)
                                {
                                    po_tran.status = 1;
                                }

                            }

                            //delete qc record

                            var qc_main = vm.QC_tran_main_tbl.Where(r => r.id == po_remove.QC_master_id).FirstOrDefault();
                            if (qc_main != null)
                            {
                                qc_main.remaining_qty = 1;
                            }

                            var qc_tran = vm.QC_tran_tbl.Where(r => r.id == po_remove.QC_tran_id).FirstOrDefault();
                            if (qc_tran != null)
                            {
                                qc_tran.remaining_qty += po_remove.Qty;
                            }
                            if (qc_tran!=null)
                            {
                                // This runs the same test for the QC master: a QC line goes back
                                // to status 1 only when no other purchase still draws on its QC
                                // master.
                                var chk_pur_remaining = vm.purchase_tran_tbl.Where(r => r.QC_master_id == po_remove.QC_master_id && r.purchase_master_id != item.Id).Count();
                                if (chk_pur_remaining == 0)
                                {
                                    qc_tran.status = 1;
                                }
                            }

                            //delete DC record

                            var dc_main = vm.DC_tran_main_tbl.Where(r => r.id == po_remove.DC_master_id).FirstOrDefault();
                            if (dc_main != null)
                            {
                                dc_main.remaining_qty = 1;
                            }

                            var dc_tran = vm.DC_tran_tbl.Where(r => r.id == po_remove.DC_tran_id).FirstOrDefault();
                            if (dc_tran != null)
                            {
                                dc_tran.remaining_qty += po_remove.Qty;

                            }

                            if(dc_tran!=null)
                            {
                                // This runs the same test for the DC master, again leaving out
                                // this purchase's own lines.
                                var chk_pur_remaining = vm.purchase_tran_tbl.Where(r => r.DC_master_id == po_remove.DC_master_id && r.purchase_master_id != item.Id).Count();
                                if (chk_pur_remaining == 0)
                                {
                                    dc_tran.status = 1;
                                }
                            }


                        }
                      

                        // RemoveRange only marks the lines as deleted; they leave the database at
                        // the first SaveChanges.
                        vm.purchase_tran_tbl.RemoveRange(lines);
                    }

                    var main = vm.purchase_tran_main_tbl.Where(r => r.id == item.Id).FirstOrDefault();
                    // The header row is found by the view row's Id and marked for removal.
                    vm.purchase_tran_main_tbl.Remove(main);

                    var taxes = vm.purchase_taxes_tran_tbl.Where(r => r.purchase_master_id == item.Id);
                    if (taxes != null)
                    {
                        vm.purchase_taxes_tran_tbl.RemoveRange(taxes);
                    }

                    var info = vm.purchase_Additional_info_tbl.Where(r => r.purchase_master_id == item.Id);
                    if (info != null)
                    {
                        vm.purchase_Additional_info_tbl.RemoveRange(info);
                    }

                    // Ledger rows are matched on both tran_main_id and the Purchase entity type,
                    // so rows of other transaction types that share the same id are kept.
                    var ledger = vm.ledger_tran_tbl.Where(r => r.tran_main_id == item.Id && r.entity_type_id == (long)TransactionType.Purchase);
                    if (ledger != null)
                    {
                        vm.ledger_tran_tbl.RemoveRange(ledger);
                    }

                    // Stock rows are likewise matched by the Purchase entity type and this
                    // purchase's Id.
                    var stock = vm.stock_tran_tbl.Where(r => r.entity == (long)TransactionType.Purchase && r.entity_master_id == item.Id);
                    if (stock != null)
                    {
                        vm.stock_tran_tbl.RemoveRange(stock);
                    }

                    // Taxes, extra info, ledger and stock rows go in this first save together with
                    // the lines and the header.
                    vm.SaveChanges();


                    // This pass runs after the first save, so its sums read the restored
                    // remaining_qty values from the database. For example, with PO lines of Qty 5
                    // and 3 that both have remaining_qty back to 5 and 3, the sums are 8 and 8 and
                    // the PO header gets status 1.
                    if (list != null)
                    {
                        foreach (var po_remove in list)
                        {
                            //delete PO record
                            try
                            {
                                // Both sums cover every PO line under the master. The header's
                                // status changes only when nothing under it is consumed.
                                var po_tran_sum = vm.PO_tran_tbl.Where(r => r.PO_master_id == po_remove.PO_master_id).Sum(r => r.remaining_qty);
                                var po_tran_sum_qty = vm.PO_tran_tbl.Where(r => r.PO_master_id == po_remove.PO_master_id).Sum(r => r.Qty);
                                if (po_tran_sum_qty == po_tran_sum)
                                {
                                    var po_main = vm.PO_tran_main_tbl.Where(r => r.id == po_remove.PO_master_id).FirstOrDefault();
                                    if (po_main != null)
                                    {
                                        po_main.status = 1;
                                    }
                                }

                                //delete qc record

                                var qc_tran_sum = vm.QC_tran_tbl.Where(r => r.QC_master_id == po_remove.QC_master_id).Sum(r => r.remaining_qty);
                                var qc_tran_sum_qty = vm.QC_tran_tbl.Where(r => r.QC_master_id == po_remove.QC_master_id).Sum(r => r.Qty);

                                if (qc_tran_sum_qty == qc_tran_sum)
                                {
                                    var qc_main = vm.QC_tran_main_tbl.Where(r => r.id == po_remove.QC_master_id).FirstOrDefault();
                                    if (qc_main != null)
                                    {
                                        qc_main.status = 1;
                                    }
                                }


                                //delete DC record

                                var dc_tran_sum = vm.DC_tran_tbl.Where(r => r.DC_master_id == po_remove.DC_master_id).Sum(r => r.remaining_qty);
                                var dc_tran_sum_qty = vm.DC_tran_tbl.Where(r => r.DC_master_id == po_remove.DC_master_id).Sum(r => r.Qty);

                                if (dc_tran_sum_qty == dc_tran_sum)
                                {
                                    var dc_main = vm.DC_tran_main_tbl.Where(r => r.id == po_remove.DC_master_id).FirstOrDefault();
                                    if (dc_main != null)
                                    {
                                        dc_main.status = 1;
                                    }
                                }




                            }
                            catch (Exception)
                            {
                            }


                        }

                    }

                    // The second save writes the header statuses, and the grid is then reloaded
                    // through the search with the current dates and text.
                    vm.SaveChanges();
                    btnSearch_Click(null, null);

                }


            }

        }

        /// <summary>
        /// Any click count above zero counts, so a single click on a selected row picks it. The Id
        /// is left in PropGetSet.Purchase_tran_main_id and the window closes.
        /// </summary>
        private void grdItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
           
            var item = grdItem.SelectedItem;
            if (item == null) return;

            string id = (item as vw_purchse_tran_main).Id.ToString();


            if (e.ClickCount > 0)
            {
                if (id == "")
                {
                    return;
                }

                PropGetSet.Purchase_tran_main_id = Convert.ToInt64(id);

                this.Close();
            }

        }

        /// <summary>
        /// If either date box does not parse, the method returns at once and the grid and totals
        /// keep their last contents.
        /// </summary>
        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            DateTime fromDate, todate;
            if (!DateTime.TryParse(txt_from.Text, out fromDate) || !DateTime.TryParse(txt_to.Text, out todate))
                return;
            var data = vm.vw_purchse_tran_main.Where(r => r.TrDate >= fromDate && r.TrDate <= todate);

            // Non-numeric search text makes Convert.ToInt64 throw, which is swallowed. account_id
            // then stays 0 and the Account_Id test compares against 0.
            long account_id=0;
            try
            {
                account_id = Convert.ToInt64(txtSearch.Text);
            }
            catch (Exception)
            {
            }
            if (txtSearch.Text!="")
            {
                // A row matches if any one test holds. For example, "12" matches a RefNo
                // containing 12, Account_Id 12, or a Name containing 12. The Name test lowercases
                // both sides, while RefNo is compared as typed.
                data = data.Where(r => r.RefNo.Contains(txtSearch.Text) || r.Account_Id == account_id ||  r.Name.ToLower().Contains( txtSearch.Text.ToLower()) );
            }

            if (data != null)
            {
                // The totals are computed from the same filtered query, so they follow both the
                // dates and the search text.
                grdItem.ItemsSource = data.ToList();
                sum(data);
            }
            else
            {
                grdItem.ItemsSource = null;
            }
        }

        /// <summary>
        /// This handler takes the standard DataGrid event arguments. It drops the Id column and
        /// shows both date columns as day/month/year.
        /// </summary>
        private void grdItem_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            if (e.PropertyName == "Id")
            {
                e.Cancel = true;
            }

            if (e.PropertyName == "TrDate" || e.PropertyName == "DueDate")
            {
                ((e.Column as DataGridTextColumn).Binding).StringFormat = "dd/MM/yyyy";
            }
        }

        private void txtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Each keystroke reruns the full search against the database.
            btnSearch_Click(null, null);
        }

        private void txt_from_CalendarClosed(object sender, RoutedEventArgs e)
        {
            // Closing either calendar reruns the search with the date now in the box.
            btnSearch_Click(null, null);
        }

        private void txt_to_CalendarClosed(object sender, RoutedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        /// <summary>
        /// Enter is handled on key up and picks the selected row the same way a click does.
        /// </summary>
        private void grdItem_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                var item = grdItem.SelectedItem;
                if (item == null) return;

                string id = (item as vw_purchse_tran_main).Id.ToString();

                if (id == "")
                {
                    return;
                }

                PropGetSet.Purchase_tran_main_id = Convert.ToInt64(id);
                this.Close();
            }
        }

        private void print_Click(object sender, RoutedEventArgs e)
        {
            // The report header gets the date texts as they are typed, even if the grid was last
            // loaded with other dates.
            PropGetSet.PrintSetting(grdItem, "Purchase Master Report", txt_from.Text, txt_to.Text, true, true, 50, 0, PrintOrientation.Portrait);
        }

        private void ExcelExport_Click(object sender, RoutedEventArgs e)
        {
            ExcelExportingOptions excelOptions = new ExcelExportingOptions();

            // Exports the Grid to excel.
            var excelEngine = grdItem.ExportToExcel(grdItem.View, excelOptions);
            GalnoTix.model_cs.clsExportToExcel.ExportExcel(excelEngine);
        }

        /// <summary>
        /// This overload handles the SfDataGrid event. It hides both the Id and the Account_Id
        /// columns.
        /// </summary>
        private void grdItem_AutoGeneratingColumn(object sender, AutoGeneratingColumnArgs e)
        {
            if (e.Column.MappingName == "Id" || e.Column.MappingName == "Account_Id")
            {
                e.Cancel = true;
            }
        }
    }
}
