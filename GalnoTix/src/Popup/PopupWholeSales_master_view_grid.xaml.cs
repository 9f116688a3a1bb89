/*
 * Lists wholesale bills from the vw_wholesales_tran_main view in a grid for a chosen date range
 * and search text, and shows their count and amount totals. Picking a row by click or Enter leaves
 * its Id in PropGetSet.wholesales_tran_main_id and closes the window. Changing the paid flag,
 * through the isPaid cell or its checkbox, updates the bill's table row; for an unpaid, overdue
 * bill it also recomputes the interest on the bill's ledger row. Delete removes the bill with its
 * lines, ledger, stock, tax and additional-info rows, and returns quantities to the linked SO, SQC
 * and SDC records across two saves.
 */
using GalnoTix.model;
using GalnoTix.model_cs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Syncfusion.UI.Xaml.Grid;
using System.Data.Entity;
using Syncfusion.UI.Xaml.Grid.Converter;

namespace GalnoTix.Popup
{
    /// <summary>
    /// Interaction logic for PopupWholeSales_master_view_grid.xaml
    /// </summary>
    public partial class PopupWholeSales_master_view_grid : Window
    {
        /// <summary>
        /// One context serves the window for its whole life; the edit, delete and rate handlers
        /// load and save through it. Search builds its own context, so the grid's row objects are
        /// never tracked here, and handlers look the table row up by Id instead of editing the
        /// grid's rows.
        /// </summary>
        KDEDBContext vm = new KDEDBContext(PropGetSet.Server);
        public PopupWholeSales_master_view_grid()
        {
            InitializeComponent();

            // The default range runs from 1 April of the current year to 31 March of the next,
            // written in the current culture's short date format.
            string fdate = new DateTime(PropGetSet.CurrentYear, 4, 1).ToShortDateString();
            txt_from.Text = fdate;
            string tdate = new DateTime(PropGetSet.CurrentYear + 1, 3, 31).ToShortDateString();
            txt_to.Text = tdate;

            // The first load is filtered by the date range, as a search is.
            DateTime from = Convert.ToDateTime(txt_from.Text);
            DateTime to = Convert.ToDateTime(txt_to.Text);
            var items = vm.vw_wholesales_tran_main.Where(r => r.TrDate >= from && r.TrDate <= to);


            // ToList reads the rows once, so the grid holds a fixed snapshot; sum below sends its
            // own queries with the same filter.
            grdItem.ItemsSource = items.ToList();

            grdItem.AllowEditing = true;
            grdItem.SelectionController = new GridSelectionControllerExt(grdItem);
            grdItem.CurrentCellValueChanged += GrdItem_CurrentCellValueChanged;
            grdItem.PreviewKeyDown += GrdItem_PreviewKeyDown;
            // The first totals cover the same rows the grid shows.
            sum(items);
            // Handling the preview event on the window lets Escape reach the close prompt before
            // the focused control sees the key.
            this.PreviewKeyDown += new KeyEventHandler(HandleEsc);

            // The interest box shows the stored rate for the "wholesale" entry, which is the same
            // entry the Calculate button writes to and the wholesale bill's save reads.
            var intrateMDL = vm.interest_rate_tbl.FirstOrDefault(r => r.name == "wholesale");
            if (intrateMDL != null)
            {
                txtInterest.Text = Convert.ToString(intrateMDL.rate);
            }

        }

        /// <summary>
        /// Raised after any cell edit, not only isPaid. It reloads the selected bill's table row,
        /// stores the paid flag, and for an unpaid bill whose due date has passed writes freshly
        /// computed interest to that bill's ledger row before saving. Paid bills and bills not yet
        /// due keep their stored interest.
        /// </summary>
        private void GrdItem_CurrentCellValueChanged(object sender, CurrentCellValueChangedEventArgs args)
        {
            int hundred = 100;

            var item = grdItem.SelectedItem;
            if (item == null) return;

            var stock_main = item as vw_wholesales_tran_main;
            // The grid row is a view row, so the matching row of wholesales_tran_main_tbl is
            // fetched to be changed and saved.
            var stock = vm.wholesales_tran_main_tbl.FirstOrDefault(r => r.id == stock_main.Id);

            if (stock != null)
            {
                // Only true from the view is stored as paid; false and null are stored as unpaid.
                stock.isPaid = stock_main.isPaid == true;

                decimal cal_interest = new decimal();
                bool? status = stock.isPaid;
                if (status == false)
                {
                    if (stock.due_date < DateTime.Now)
                    {
                        var interest_mas = vm.interest_rate_tbl.FirstOrDefault(r => r.name == "wholesale");
                        if (interest_mas != null)
                        {
                            var diff = (DateTime.Now - stock.due_date);
                            // Convert.ToInt64 rounds TotalDays to the nearest whole number, halves
                            // going to the even number, so 11.4 days give 11 and 11.6 give 12.
                            long total_days = Convert.ToInt64(diff.Value.TotalDays);
                            // Daily interest on the unpaid part is a percentage of a percentage.
                            // Example: gross 10000, cash paid 2000, rate 18 give 8000 × 18 / 100 /
                            // 100 = 14.4 per day.
                            var get_days = (((stock.gross_amount - stock.cash_paid) * interest_mas.rate) / hundred) / hundred;
                            // The first day past due is free, and Math.Max keeps the count at zero
                            // or more. With 11 days and 14.4 a day, interest is 10 × 14.4 = 144.
                            // If any input is null, the ?? turns the null product into 0.
                            cal_interest = Convert.ToDecimal(Math.Max(total_days - 1, 0)) * get_days ?? 0;
                        }
                        // The ledger row is matched by the bill's account, the wholesale entity
                        // type and the bill id; only the first match is changed. With no
                        // "wholesale" rate entry, cal_interest is still zero here, so that row's
                        // interest is set to 0.
                        var interest_main = vm.ledger_tran_tbl.FirstOrDefault(r => r.account_id == stock.account_id && r.entity_type_id == Convert.ToInt64(GalnoTix.tbl_acc_entity_type.wholesale) && r.tran_main_id == stock.id);
                        if (interest_main != null)
                        {
                            interest_main.interest = cal_interest;
                        }
                    }
                }

                // A single save stores the paid flag and the interest change together.
                vm.SaveChanges();

            }

        }

        private void HandleEsc(object sender, KeyEventArgs e)
        {
            // MessageBoxResult.No is the default button, so pressing Enter at the prompt keeps the
            // window open.
            if (e.Key == Key.Escape && MessageBox.Show("Are you sure you want to Closed?", "Close",
                                         MessageBoxButton.YesNo, MessageBoxImage.Question,
                                          MessageBoxResult.No) == MessageBoxResult.Yes)
            {
                Close();
            }
        }

        /// <summary>
        /// Each label runs its own database query over the filtered rows instead of using the
        /// loaded list. Sums are rounded to two places, so 1234.567 shows as 1234.57; a null sum
        /// converts to 0.
        /// </summary>
        private void sum(IQueryable<vw_wholesales_tran_main> items)
        {
            lblTotalRecords.Content = items.Count();
            lblTotalAmount.Content = Math.Round(Convert.ToDouble(items.Sum(r => r.TotalAmount)), 2);
            lblTotalNet.Content = Math.Round(Convert.ToDouble(items.Sum(r => r.NetAmount)), 2);
            lblTotalGross.Content = Math.Round(Convert.ToDouble(items.Sum(r => r.GrossAmount)), 2);
            lblTotalInterest.Content = Math.Round(Convert.ToDouble(items.Sum(r => r.Interest)), 2);

        }


        /// <summary>
        /// Delete on a selected row removes the whole bill once the user confirms. The first pass
        /// gives quantities back to linked SO, SQC and SDC rows and marks rows for removal. The
        /// first save commits that. The second pass reopens a master whose lines are all fully
        /// remaining again, and the second save commits it before the grid is reloaded.
        /// </summary>
        private void GrdItem_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            SfDataGrid dg = sender as SfDataGrid;
            if (dg != null && dg.SelectedIndex != -1)
            {
                var item = grdItem.SelectedItem;
                if (item == null) return;

                if (e.Key == Key.Delete && MessageBox.Show("About to delete the current record.\n\nProceed?", "Delete",
                                         MessageBoxButton.YesNo, MessageBoxImage.Question,
                                          MessageBoxResult.No) == MessageBoxResult.Yes)
                {
                    // The selected grid row; the loop closures below read its id.
                    var wholesale = item as vw_wholesales_tran_main;

                    // REMOVE SO CHILD TABLE
                    var po_list = vm.wholesales_tran_tbl.Where(r => r.wholesales_master_id == wholesale.Id);
                    // The lines are copied to a list because the second pass needs them after they
                    // are deleted from the database.
                    List<wholesales_tran_tbl> po_removes_list = new List<wholesales_tran_tbl>();
                    if (po_list != null)
                    {
                        foreach (var po_remove in po_list)
                        {
                            po_removes_list.Add(po_remove);
                            // Each line may point at an SO master and line. The master's
                            // remaining_qty is set to 1 whatever it held, while the SO line gets
                            // the deleted quantity back.
                            var so_main_update = vm.SO_tran_main_tbl.FirstOrDefault(r => r.id == po_remove.SO_master_id);
                            if (so_main_update != null)
                            {
                                so_main_update.remaining_qty = 1;
                            }

                            var so_tran_update = vm.SO_tran_tbl.FirstOrDefault(r => r.id == po_remove.SO_tran_id);
                            if (so_tran_update != null)
                            {
                                // Example: an SO line with 2 remaining and a wholesale line of Qty
                                // 3 ends with 5 remaining.
                                so_tran_update.remaining_qty = so_tran_update.remaining_qty + po_remove.Qty;
                                // This count reads the database, where this bill's lines still
                                // exist, so they are excluded by master id. The SO line's status
                                // is set to 1 only when no other wholesale bill draws on the same
                                // SO master.
                                var so_tran_check = vm.wholesales_tran_tbl.Count(r => r.SO_master_id == po_remove.SO_master_id && r.wholesales_master_id != Convert.ToInt64(wholesale.Id));
                                if (so_tran_check == 0)
                                {
                                    so_tran_update.status = 1;
                                }
                            }


                            // The same three steps are repeated for the SQC link and then the SDC
                            // link of the line.
                            var sqc_master = vm.SQC_tran_main_tbl.FirstOrDefault(r => r.id == po_remove.SQC_master_id);
                            if (sqc_master != null)
                            {
                                sqc_master.remaining_qty = 1;
                            }

                            var sqc_tran = vm.SQC_tran_tbl.FirstOrDefault(r => r.id == po_remove.SQC_tran_id);
                            if (sqc_tran != null)
                            {
                                sqc_tran.remaining_qty = sqc_tran.remaining_qty + po_remove.Qty;
                                var so_tran_check = vm.wholesales_tran_tbl.Count(r => r.SQC_master_id == po_remove.SQC_master_id && r.wholesales_master_id != Convert.ToInt64(wholesale.Id));
                                if (so_tran_check == 0)
                                {
                                    sqc_tran.status = 1;
                                }
                            }


                            var sdc_master = vm.SDC_tran_main_tbl.FirstOrDefault(r => r.id == po_remove.SDC_master_id);
                            if (sdc_master != null)
                            {
                                sdc_master.remaining_qty = 1;
                            }

                            var sdc_tran = vm.SDC_tran_tbl.FirstOrDefault(r => r.id == po_remove.SDC_tran_id);
                            if (sdc_tran != null)
                            {
                                sdc_tran.remaining_qty = sdc_tran.remaining_qty + po_remove.Qty;
                                var so_tran_check = vm.wholesales_tran_tbl.Count(r => r.SDC_master_id == po_remove.SDC_master_id && r.wholesales_master_id != Convert.ToInt64(wholesale.Id));
                                if (so_tran_check == 0)
                                {
                                    sdc_tran.status = 1;
                                }
                            }
                        }

                        // RemoveRange enumerates the query again; the rows it returns are the ones
                        // already loaded in the loop above.
                        vm.wholesales_tran_tbl.RemoveRange(po_list);

                    }

                    // Sales - Main 
                    var po_main_remove = vm.wholesales_tran_main_tbl.FirstOrDefault(r => r.id == wholesale.Id);
                    vm.wholesales_tran_main_tbl.Remove(po_main_remove);

                    // Ledger rows go by bill id and wholesale entity type, for any account, so the
                    // interest rows updated by the paid handlers are removed too.
                    var so_prm_ledger_tran_tbl = vm.ledger_tran_tbl.Where(r => r.tran_main_id == wholesale.Id && r.entity_type_id == Convert.ToInt64(tbl_acc_entity_type.wholesale));
                    if (so_prm_ledger_tran_tbl != null)
                    {
                        vm.ledger_tran_tbl.RemoveRange(so_prm_ledger_tran_tbl);
                    }

                    // Stock movements for the bill are matched by wholesale entity type and the
                    // bill id.
                    var so_prm_stock_tran_tbl = vm.stock_tran_tbl.Where(r => r.entity == Convert.ToInt64(tbl_acc_entity_type.wholesale) && r.entity_master_id == wholesale.Id);
                    if (so_prm_stock_tran_tbl != null)
                    {
                        vm.stock_tran_tbl.RemoveRange(so_prm_stock_tran_tbl);
                    }

                    // Taxes
                    var taxes = vm.wholesales_taxes_tran_tbl.Where(r => r.wholesales_master_id == wholesale.Id);
                    if (taxes != null)
                    {
                        vm.wholesales_taxes_tran_tbl.RemoveRange(taxes);
                    }

                    // additional
                    var ADDI_INFO = vm.wholesales_Additional_info_tbl.Where(r => r.wholesales_master_id == wholesale.Id);
                    if (ADDI_INFO != null)
                    {
                        vm.wholesales_Additional_info_tbl.RemoveRange(ADDI_INFO);
                    }

                    // This first save commits all the removals above together with the restored
                    // quantities. It must come before the second pass, because the sums below
                    // read the restored remaining quantities from the database.
                    vm.SaveChanges();


                    if (po_removes_list != null)
                    {
                        // For each deleted line, the master's status is set to 1 only when the
                        // remaining quantities of all its lines add up to their ordered
                        // quantities. Example: lines of Qty 5 and 3 with remaining 5 and 3 give 8
                        // = 8, so the master is reopened; remaining 5 and 0 give 5 ≠ 8, so it is
                        // left alone.
                        foreach (var po_remove in po_removes_list)
                        {

                            // An exception in any of the three checks skips the rest of that
                            // line's checks, and the loop moves on to the next line.
                            try
                            {
                                var so_tran = vm.SO_tran_tbl.Where(r => r.SO_master_id == po_remove.SO_master_id);
                                var so_tran_remaining = so_tran.Sum(r => r.remaining_qty);

                                var so_tran_qty = vm.SO_tran_tbl.Where(r => r.SO_master_id == po_remove.SO_master_id);
                                var so_tran_qty_id = so_tran_qty.Sum(r => r.Qty);

                                if (so_tran_qty_id == so_tran_remaining)
                                {
                                    var so_main_update = vm.SO_tran_main_tbl.FirstOrDefault(r => r.id == po_remove.SO_master_id);
                                    if (so_main_update != null)
                                    {
                                        so_main_update.status = 1;
                                    }
                                }

                                //Quotation

                                var so_tran_requ = vm.SQC_tran_tbl.Where(r => r.SQC_master_id == po_remove.SQC_master_id);
                                var so_tran_requ_remaining = so_tran_requ.Sum(r => r.remaining_qty);

                                var so_tran_requ_qty = vm.SQC_tran_tbl.Where(r => r.SQC_master_id == po_remove.SQC_master_id);
                                var so_tran_requ_qty_id = so_tran_requ_qty.Sum(r => r.Qty);

                                if (so_tran_requ_qty_id == so_tran_requ_remaining)
                                {
                                    var so_main_update = vm.SQC_tran_main_tbl.FirstOrDefault(r => r.id == po_remove.SQC_master_id);
                                    if (so_main_update != null)
                                    {
                                        so_main_update.status = 1;
                                    }
                                }




                                var so_tran_Prep = vm.SDC_tran_tbl.Where(r => r.SDC_master_id == po_remove.SDC_master_id);
                                var SDC_tran_Prep_remaining = so_tran_Prep.Sum(r => r.remaining_qty);

                                var SDC_tran_Prep_qty = vm.SDC_tran_tbl.Where(r => r.SDC_master_id == po_remove.SDC_master_id);
                                var SDC_tran_Prep_qty_id = SDC_tran_Prep_qty.Sum(r => r.Qty);

                                if (SDC_tran_Prep_qty_id == SDC_tran_Prep_remaining)
                                {
                                    var so_main_update = vm.SDC_tran_main_tbl.FirstOrDefault(r => r.id == po_remove.SDC_master_id);
                                    if (so_main_update != null)
                                    {
                                        so_main_update.status = 1;
                                    }
                                }
                            }
                            catch (Exception)
                            {
                            }

                        }
                    }

                    // Saves the status changes. The search then reloads the grid and totals with
                    // the current filter.
                    vm.SaveChanges();
                    btnSearch_Click(null, null);
                }

            }
        }

        /// <summary>
        /// A click on a row selects that bill and closes the window. The Id stays in
        /// PropGetSet.wholesales_tran_main_id after closing.
        /// </summary>
        private void grdItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var item = grdItem.SelectedItem;
            if (item == null) return;

            // A click in the isPaid column leaves the event unhandled and the window open, so the
            // checkbox there can be toggled.
            if(grdItem.CurrentColumn.HeaderText.ToString() == "isPaid")
            {
                e.Handled = false;
                return;
            }

            string id = (item as vw_wholesales_tran_main).Id.ToString();

            // ClickCount is at least 1 for any press, so a single click is enough.
            if (e.ClickCount > 0)
            {
                if (id == "")
                {
                    return;
                }
                PropGetSet.wholesales_tran_main_id = Convert.ToInt64(id);
                Close();
            }
        }

        /// <summary>
        /// Rebuilds the grid and totals from the date boxes and the search text. It runs on the
        /// button and also after typing, date picks, deletes and rate changes.
        /// </summary>
        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            // This local context hides the window's field, so each search reads the database
            // afresh.
            KDEDBContext vm = new KDEDBContext(PropGetSet.Server);

            // DateTime.TryParse parses the picker text using the current culture; text that is no
            // date leaves the grid as it is.
            DateTime from, to;
            if (!DateTime.TryParse(txt_from.Text, out from) || !DateTime.TryParse(txt_to.Text, out to))
                return;

            var items = vm.vw_wholesales_tran_main.Where(r => r.TrDate >= from && r.TrDate <= to);

            // Text that is not a number leaves account_id at 0. Then rows whose Account_Id is 0
            // also match, besides the text matches.
            long account_id = 0;
            try
            {
                account_id = Convert.ToInt64(txtSearch.Text);
            }
            catch (Exception)
            {

            }

            if (txtSearch.Text != "")
            {
                // Type and Name are compared after lower-casing both sides; RefNo is compared as
                // typed. Example: "ret" matches a Type of "Retail". An empty box skips this filter
                // and shows every row in the date range.
                items = items.Where(r => r.Type.ToLower().Contains(txtSearch.Text.ToLower())
                || r.RefNo.Contains(txtSearch.Text)
                || r.Account_Id == account_id
                || r.Name.ToLower().Contains(txtSearch.Text.ToLower()));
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

        /// <summary>
        /// Two handlers share this name with different argument types. This one takes the WPF
        /// DataGrid arguments; the one further down takes the Syncfusion grid's arguments.
        /// </summary>
        private void grdItem_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            if (e.PropertyName == "Id")
                e.Cancel = true;

            if (e.PropertyName == "isPaid")
            {
                // isPaid is shown with the chkPaid template from the window's resources, a
                // checkbox whose click leads to btn_IsPaid_Click.
                DataGridTemplateColumn column = new DataGridTemplateColumn();
                column.Header = "IsPaid";
                column.CellTemplate = (DataTemplate)Resources["chkPaid"];
                e.Column = column;
                e.Cancel = false;
                return;
            }

            if (e.PropertyName == "Interest_Per")
                e.Cancel = true;

            // Dates show as day/month/year whatever the culture used by the date boxes.
            if (e.PropertyName == "TrDate" || e.PropertyName == "DueDate")
            {
                (e.Column as DataGridTextColumn).Binding.StringFormat = "dd/MM/yyyy";
            }
        }

        private void txtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Each keystroke runs a full search and the total queries again.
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

            // Enter chooses the selected bill the same way a click does.
            if (e.Key == Key.Return)
            {
                var item = grdItem.SelectedItem;
                if (item == null) return;

                string id = (item as vw_wholesales_tran_main).Id.ToString();
                if (id == "")
                {
                    return;
                }
                PropGetSet.wholesales_tran_main_id = Convert.ToInt64(id);
                Close();

            }
        }

        /// <summary>
        /// Does the same work as the cell-edit handler, but takes the paid flag from the clicked
        /// checkbox and saves it before any interest is computed. An unset checkbox state is stored
        /// as null, which is not false, so interest is left alone.
        /// </summary>
        private void btn_IsPaid_Click(object sender, RoutedEventArgs e)
        {
            int hundred = 100;

            var item = grdItem.SelectedItem;
            CheckBox CheckBox_sender = sender as CheckBox;
            if (item == null) return;

            var stock_main = item as vw_wholesales_tran_main;
            var stock = vm.wholesales_tran_main_tbl.FirstOrDefault(r => r.id == stock_main.Id);

            if (stock != null)
            {
                stock.isPaid = CheckBox_sender.IsChecked;
                vm.SaveChanges();

                decimal cal_interest = new decimal();
                bool? status = stock.isPaid;
                if (status == false)
                {
                    if (stock.due_date < DateTime.Now)
                    {
                        var interest_mas = vm.interest_rate_tbl.FirstOrDefault(r => r.name == "wholesale");
                        if (interest_mas != null)
                        {
                            var diff = (DateTime.Now - stock.due_date);
                            long total_days = Convert.ToInt64(diff.Value.TotalDays);
                            // Same daily-interest formula as in the cell-edit handler: unpaid part
                            // × rate / 100 / 100.
                            var get_days = (((stock.gross_amount - stock.cash_paid) * interest_mas.rate) / hundred) / hundred;
                            cal_interest = Convert.ToDecimal(Math.Max(total_days - 1, 0)) * get_days ?? 0;
                        }
                        var interest_main = vm.ledger_tran_tbl.FirstOrDefault(r => r.account_id == stock.account_id && r.entity_type_id == Convert.ToInt64(GalnoTix.tbl_acc_entity_type.wholesale) && r.tran_main_id == stock.id);
                        if (interest_main != null)
                        {
                            interest_main.interest = cal_interest;
                            // This second save runs only when a matching ledger row exists.
                            vm.SaveChanges();
                        }
                    }
                }
            }
        }

        private void btnCalculate_Click(object sender, RoutedEventArgs e)
        {
            // The rate is read and written under the "wholesale" entry; an empty box leaves the
            // stored rate unchanged but still saves and refreshes.
            var intrateMDL = vm.interest_rate_tbl.FirstOrDefault(r => r.name == "wholesale");
            // With no "wholesale" entry, the button does nothing: no save and no refresh.
            if (intrateMDL != null)
            {
                if (txtInterest.Text != "")
                {
                    // A non-numeric entry is reported and nothing is saved.
                    decimal rate;
                    if (!decimal.TryParse(txtInterest.Text, out rate)) { MessageBox.Show("Please Enter Valid Interest"); return; }
                    intrateMDL.rate = rate;
                }
                vm.SaveChanges();
                // The refresh shows the grid and totals as the database now has them.
                btnSearch_Click(null, null);
            }
        }

        private void grdItem_AutoGeneratingColumn(object sender, AutoGeneratingColumnArgs e)
        {
            // For the Syncfusion grid, Id and Account_Id are hidden as well as Interest_Per.
            if (e.Column.MappingName == "Id" || e.Column.MappingName == "Account_Id")
                e.Cancel = true;
            if (e.Column.MappingName == "Interest_Per")
                e.Cancel = true;
        }

        private void print_Click(object sender, RoutedEventArgs e)
        {
            // The grid is passed with a report title and the two date texts, as typed, for the
            // printed range.
            PropGetSet.PrintSetting(grdItem,"Whole Sale Report",txt_from.Text,txt_to.Text, true);
        }

        private void ExcelExport_Click(object sender, RoutedEventArgs e)
        {

            ExcelExportingOptions exportingOptions = new ExcelExportingOptions();
            // Export uses default options and works from the grid's view. The finished workbook is
            // passed to clsExportToExcel.ExportExcel.
            clsExportToExcel.ExportExcel(grdItem.ExportToExcel(grdItem.View, exportingOptions));


        }
    }
}
