/*
 * Shows sales transaction headers from vw_sales_tran_main in a date-filtered grid and lets the
 * user pick one, toggle its paid flag, delete it, print it or export the grid. Picking a row
 * stores its Id in PropGetSet.sales_tran_main_id and closes the window. The constructor loads the
 * current financial year and the "sale" interest rate. btnSearch_Click reloads the grid, and the
 * search box, both date pickers, delete and the rate button all call it. Writes go through the
 * long-lived vm context, finding rows by the view's Id, while each search reads through a fresh
 * context.
 */
using GalnoTix.model;
using GalnoTix.model_cs;
using Syncfusion.UI.Xaml.Grid;
using Syncfusion.UI.Xaml.Grid.Converter;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace GalnoTix.Popup
{
    /// <summary>
    /// Interaction logic for PopupSales_master_view_grid.xaml
    /// </summary>
    public partial class PopupSales_master_view_grid : Window
    {
        /// <summary>
        /// Context shared by the constructor, both paid-flag handlers, the delete handler and the
        /// rate button, so entities it loads stay tracked between those calls. btnSearch_Click
        /// declares its own local vm and does not use this one.
        /// </summary>
        private KDEDBContext vm = new KDEDBContext(PropGetSet.Server);
        public PopupSales_master_view_grid()
        {
            InitializeComponent();
            // Get Current Year
            
            string Fontyear = new DateTime(PropGetSet.CurrentYear, 4, 1).ToShortDateString();
            // Default range is one financial year, 1 April of CurrentYear to 31 March of the next,
            // written in the current culture's short date format. The text is read back with
            // Convert.ToDateTime, which parses it under that same culture.
            txt_from.Text = Fontyear;
            string Toyear = new DateTime(PropGetSet.CurrentYear + 1, 3, 31).ToShortDateString();
            txt_to.Text = Toyear;

            DateTime from = Convert.ToDateTime(txt_from.Text);
            DateTime to = Convert.ToDateTime(txt_to.Text);
            // itemsource stays an IQueryable, so ToList here and each Count or Sum inside sum()
            // run as separate database queries over the same date filter.
            var itemsource = vm.vw_sales_tran_main.Where(r => r.TrDate >= from && r.TrDate <= to);
            grdItem.ItemsSource = itemsource.ToList();
            grdItem.AllowEditing = true;
            grdItem.SelectionController = new model_cs.GridSelectionControllerExt(grdItem);
            // Both handlers are attached in code, so editing a cell or pressing Delete in the grid
            // always reaches them.
            grdItem.CurrentCellValueChanged += GrdItem_CurrentCellValueChanged;
            grdItem.PreviewKeyDown += GrdItem_PreviewKeyDown;
            sum(itemsource);

            // Esc is caught at window level through PreviewKeyDown, so it asks for confirmation
            // whichever control has focus.
            this.PreviewKeyDown += new KeyEventHandler(HandleEsc);

            // The rate box shows the stored rate of the row named "sale". If there is no such row,
            // the box keeps its initial text.
            var value = vm.interest_rate_tbl.FirstOrDefault(r => r.name == "sale");
            if(value != null)
            {
                txtInterest.Text = Convert.ToString(value.rate);
            }
        }

        /// <summary>
        /// Writes the edited isPaid value back to sales_tran_main_tbl and, for an unpaid overdue
        /// sale, stores fresh interest on its Sale ledger row. The same logic lives in
        /// btn_IsPaid_Click, which reads the value from the checkbox instead.
        /// </summary>
        private void GrdItem_CurrentCellValueChanged(object sender, CurrentCellValueChangedEventArgs args)
        {
            // Get selected Item first into a reference
            int hundred = 100;
            // The handler works on the selected row, so it relies on the edited cell belonging to
            // that row.
            var item = grdItem.SelectedItem;

            if (item == null)
                return;
            var stock_main = item as vw_sales_tran_main;
            var stock = vm.sales_tran_main_tbl.FirstOrDefault(r => r.id == stock_main.Id);
            if (stock != null)
            {
                stock.isPaid = stock_main.isPaid;  // edited values in "isPaid" column
                decimal? Interest = 0;
                // Lifted comparisons give false for a null isPaid or a null due_date, so interest
                // is only written for a sale that is explicitly unpaid and past due. Marking a
                // sale paid leaves the existing ledger interest untouched.
                if (stock.isPaid == false && stock.due_date < DateTime.Now)
                {
                    var value_interest = vm.interest_rate_tbl.FirstOrDefault(r => r.name == "sale");
                    // Interest is the unpaid balance times the rate percent times whole overdue
                    // days less one. For example, gross 10000, cash paid 4000, rate 2 and 10.4
                    // days overdue give Convert.ToInt64(10.4)=10, then 10-1=9, so
                    // 6000*2/100*9=1080. One day overdue or less yields 0, and a null amount makes
                    // Interest null.
                    if (value_interest != null)
                        Interest = (stock.gross_amount - stock.cash_paid) * value_interest.rate / hundred * Math.Max(Convert.ToInt64((DateTime.Now - stock.due_date).Value.TotalDays) - 1, 0);
                    
                    // Only the ledger row of this account with the Sale entity type and this
                    // transaction id receives the interest. If there is none, the value is
                    // dropped.
                    var ledger = vm.ledger_tran_tbl.FirstOrDefault(r=>r.account_id == stock.account_id && r.entity_type_id == (long)SaleEntities.Sale && r.tran_main_id == stock.id);
                    if(ledger != null)
                    {
                        ledger.interest = Interest;
                    }
                }
                // The save runs even when the interest branch was skipped, so the isPaid change
                // itself is always persisted.
                vm.SaveChanges();
            }
        }

        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                if (MessageBox.Show("Are you sure you want to Closed?", "Close",
                                              MessageBoxButton.YesNo, MessageBoxImage.Question,
                                              MessageBoxResult.No) == MessageBoxResult.Yes)
                {
                    Close();
                }
            }
        }

        /// <summary>
        /// Fills the footer labels from the query it is given: a row count and four column totals,
        /// each rounded to 2 decimals after converting to double.
        /// </summary>
        private void sum(IQueryable<vw_sales_tran_main> items)
        {
            lblTotalRecords.Content = items.Count() ;
            lblTotalAmount.Content = Math.Round(Convert.ToDouble(items.Sum(r => r.TotalAmount)), 2);
            lblTotalNet.Content = Math.Round(Convert.ToDouble(items.Sum(r => r.NetAmount)), 2);
            lblTotalGross.Content = Math.Round(Convert.ToDouble(items.Sum(r => r.GrossAmount)), 2);
            lblTotalInterest.Content = Math.Round(Convert.ToDouble(items.Sum(r => r.Interest)), 2);
        }

        /// <summary>
        /// On Delete, after confirmation, removes the selected sale with its lines, taxes,
        /// additional info, Sale ledger rows and stock rows. Before that it gives quantities back
        /// to any linked SO, SQC and SDC documents.
        /// </summary>
        private void GrdItem_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var gg = (sender as Syncfusion.UI.Xaml.Grid.SfDataGrid);
            if (gg != null && gg.SelectedIndex >= 0)
            {
                var item = grdItem.SelectedItem;

                if (item == null)
                    return;
                if (e.Key == Key.Delete && MessageBox.Show("About to delete the current record.\n\nProceed?", "Delete",
                                   MessageBoxButton.YesNo, MessageBoxImage.Question,
                                   MessageBoxResult.No) == MessageBoxResult.Yes)
                {
                    var stock_main = item as vw_sales_tran_main;
                    // The sale's detail lines are copied into li while being walked, because the
                    // status checks after the first save need them once they are deleted.
                    var remove = vm.sales_tran_tbl.Where(r => r.sales_master_id == stock_main.Id);

                    List<sales_tran_tbl> li = new List<sales_tran_tbl>();
                    if (remove != null)
                    {
                        foreach (var line in remove)
                        {
                            li.Add(line);
                            var  so_master = vm.SO_tran_main_tbl.FirstOrDefault(r => r.id == line.SO_master_id);
                            if (so_master != null)
                            {
                                // Each linked SO, SQC or SDC header gets remaining_qty set to 1,
                                // whatever the line quantity.
                                so_master.remaining_qty = 1;
                            }

                            var so_tran = vm.SO_tran_tbl.FirstOrDefault(r => r.id == line.SO_tran_id);
                            if (so_tran != null)
                            {
                                // The line's quantity goes back on the source line. For example,
                                // remaining 2 plus a sales line Qty of 3 gives 5.
                                so_tran.remaining_qty = so_tran.remaining_qty + line.Qty;
                                // The source line is reset to status 1 only when no other sale
                                // still references the same SO header. This sale's own lines are
                                // excluded by id, because they are not deleted until the save
                                // below.
                                if (vm.sales_tran_tbl.Count(r => r.SO_master_id == line.SO_master_id && r.sales_master_id != stock_main.Id) == 0)
                                {
                                    so_tran.status = 1;
                                }
                            }


                            var sqc_master = vm.SQC_tran_main_tbl.FirstOrDefault(r => r.id == line.SQC_master_id);
                            if (sqc_master != null)
                            {
                                sqc_master.remaining_qty = 1;
                            }

                            var sqc_tran = vm.SQC_tran_tbl.FirstOrDefault(r => r.id == line.SQC_tran_id);
                            if (sqc_tran != null)
                            {
                                sqc_tran.remaining_qty = sqc_tran.remaining_qty + line.Qty;
                                // Same check as for SO, applied to the SQC header of this line.
                                if (vm.sales_tran_tbl.Count(r => r.SQC_master_id == line.SQC_master_id && r.sales_master_id != stock_main.Id) == 0)
                                {
                                    sqc_tran.status = 1;
                                }
                            }


                            var sdc_master = vm.SDC_tran_main_tbl.FirstOrDefault(r => r.id == line.SDC_master_id);
                            if (sdc_master != null)
                            {
                                sdc_master.remaining_qty = 1;
                            }

                            var sdc_tran = vm.SDC_tran_tbl.FirstOrDefault(r => r.id == line.SDC_tran_id);
                            if (sdc_tran != null)
                            {
                                sdc_tran.remaining_qty = sdc_tran.remaining_qty + line.Qty;
                                // For SDC the header id is taken from the SDC line itself rather
                                // than from the sales line.
                                if (vm.sales_tran_tbl.Count(r => r.SDC_master_id == sdc_tran.SDC_master_id && r.sales_master_id != stock_main.Id) == 0)
                                {
                                    sdc_tran.status = 1;
                                }
                            }
                        }
                        // The lines, header, taxes, additional info, ledger and stock rows are
                        // only marked here. Nothing leaves the database until SaveChanges.
                        vm.sales_tran_tbl.RemoveRange(remove);
                    }

                    // remove main
                    var remove_main = vm.sales_tran_main_tbl.FirstOrDefault(r => r.id == stock_main.Id);
                    vm.sales_tran_main_tbl.Remove(remove_main);

                    // sales taxes remove
                    var taxes_gr = vm.sales_taxes_tran_tbl.Where(r => r.sales_master_id == stock_main.Id);
                    if (taxes_gr != null)
                    {
                        vm.sales_taxes_tran_tbl.RemoveRange(taxes_gr);
                    }

                    var sales_add_info = vm.sales_Additional_info_tbl.Where(r => r.sales_master_id == stock_main.Id);
                    if (sales_add_info != null)
                    {
                        vm.sales_Additional_info_tbl.RemoveRange(sales_add_info);
                    }

                    // remove ledger informastion
                    var ledger = vm.ledger_tran_tbl.Where(r => r.tran_main_id == stock_main.Id && r.entity_type_id == (long)SaleEntities.Sale);
                    if (ledger != null)
                        vm.ledger_tran_tbl.RemoveRange(ledger);

                    // stock information remove

                    var stock = vm.stock_tran_tbl.Where(r => r.entity == (long)EntityEnum.sales_tran_main_tbl && r.entity_master_id == stock_main.Id);
                    if (stock != null)
                        vm.stock_tran_tbl.RemoveRange(stock);

                    // This first save commits the removals above together with the restored
                    // quantities. It must come before the sums below, since those sums are
                    // database queries and see only saved data.
                    vm.SaveChanges();

                    if (li != null)
                    {
                        // For each removed line, a source header whose lines sum to a remaining
                        // quantity equal to their total quantity is nothing consumed any more, so
                        // its status goes back to 1.
                        foreach (var line in li)
                        {
                            try
                            {
                                // A database error for one line is caught and ignored, so the loop
                                // goes on with the next line and the final save still runs.
                                var so_remaining = vm.SO_tran_tbl.Where(r => r.SO_master_id == line.SO_master_id).Sum(r => r.remaining_qty);
                                var so_qty = vm.SO_tran_tbl.Where(r => r.SO_master_id == line.SO_master_id).Sum(r => r.Qty);
                                if (so_qty == so_remaining)
                                {
                                    var so_masters = vm.SO_tran_main_tbl.FirstOrDefault(r => r.id == line.SO_master_id);
                                    if (so_masters != null)
                                    {
                                        so_masters.status = 1;
                                    }
                                }

                                var sqc_remaining = vm.SQC_tran_tbl.Where(r => r.SQC_master_id == line.SQC_master_id).Sum(r => r.remaining_qty);
                                var sqc_qty = vm.SQC_tran_tbl.Where(r => r.SQC_master_id == line.SQC_master_id).Sum(r => r.Qty);
                                if (sqc_qty == sqc_remaining)
                                {
                                    var sqc_masters = vm.SQC_tran_main_tbl.FirstOrDefault(r => r.id == line.SQC_master_id);

                                    if (sqc_masters != null)
                                    {
                                        sqc_masters.status = 1;
                                    }
                                }


                                var sdc_remaining = vm.SDC_tran_tbl.Where(r => r.SDC_master_id == line.SDC_master_id).Sum(r => r.remaining_qty);
                                var sdc_qty = vm.SDC_tran_tbl.Where(r => r.SDC_master_id == line.SDC_master_id).Sum(r => r.Qty);
                                if (sdc_qty == sdc_remaining)
                                {
                                    var sdc_masters = vm.SDC_tran_main_tbl.FirstOrDefault(r => r.id == line.SDC_master_id);
                                    if (sdc_masters != null)
                                    {
                                        sdc_masters.status = 1;
                                    }
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }

                    // Second save for the header statuses, then the grid and totals are reloaded
                    // with the current filter.
                    vm.SaveChanges();
                    btnSearch_Click(null, null);
                }
            }
         }

        /// <summary>
        /// A click on any column except isPaid takes the selected row as the chosen sale and closes
        /// the window. A click on isPaid is left unhandled so the checkbox can take it.
        /// </summary>
        private void grdItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            string getvalue;
            var item = grdItem.SelectedItem;

            if (item == null)
                return;

            if(grdItem.CurrentColumn.HeaderText.ToString() == "isPaid")
            {
                e.Handled = false;
                return;
            }
            getvalue = (item as vw_sales_tran_main).Id.ToString();
             
            // ClickCount is at least 1 for any click, so a single click is enough to select.
            if (e.ClickCount > 0)
            {
                if (getvalue == "")
                    return;
                PropGetSet.sales_tran_main_id = Convert.ToInt64(getvalue);
                Close();
            }

        }

        /// <summary>
        /// Rereads the view for the date range and search text into the grid and the totals. If
        /// either date text fails to parse, it returns and leaves the grid as it was.
        /// </summary>
        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            KDEDBContext vm = new KDEDBContext(PropGetSet.Server);
            DateTime from, to;
            if (!DateTime.TryParse(txt_from.Text, out from) || !DateTime.TryParse(txt_to.Text, out to))
                return;

            var items = vm.vw_sales_tran_main.Where(r=>r.TrDate >=from && r.TrDate<=to);
            Int64 account_id = 0;
            try
            {
                // Text that is not a number leaves account_id at 0, so the Account_Id test then
                // compares against 0.
                account_id = Convert.ToInt64(txtSearch.Text);
            }
            catch (Exception)
            { }

            if (txtSearch.Text != "")
                items = items.Where(r => r.Type.ToLower().Contains(txtSearch.Text.ToLower()) || r.RefNo.Contains(txtSearch.Text) || r.Account_Id == account_id || r.Name.ToLower().Contains(txtSearch.Text.ToLower()));

            if (items != null)
            {
                grdItem.ItemsSource = items.ToList(); ;
                sum(items);
            }
            else
            {
                grdItem.ItemsSource = null;
            }
        }

        /// <summary>
        /// Handler for a standard WPF DataGrid: hides Id and Interest_Per, shows isPaid through the
        /// chkPaid template resource, and formats the two date columns as day/month/year.
        /// </summary>
        private void grdItem_AutoGeneratingColumn(object sender, System.Windows.Controls.DataGridAutoGeneratingColumnEventArgs e)
        {
            if (e.PropertyName == "Id")
            {
                e.Cancel = true;
            }

            if (e.PropertyName == "isPaid")
            {
                // paid unpaid check box
                System.Windows.Controls.DataGridTemplateColumn templateColumn = new System.Windows.Controls.DataGridTemplateColumn();
                templateColumn.Header = "IsPaid";
                templateColumn.CellTemplate = (DataTemplate)this.Resources["chkPaid"];
                e.Column = templateColumn;
                // Returns early so the replaced isPaid column skips the remaining checks.
                e.Cancel = false;
                return;

            }

            if (e.PropertyName == "Interest_Per")
            {
                e.Cancel = true;
            }
             
            if(e.PropertyName == "TrDate" || e.PropertyName == "DueDate")
            {
                (e.Column as System.Windows.Controls.DataGridTextColumn).Binding.StringFormat = "dd/MM/yyyy";
            }

        }

        /// <summary>
        /// Each keystroke runs a full search query.
        /// </summary>
        private void txtSearch_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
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
        /// Enter picks the selected sale like a click does. Ctrl+P prints that sale's invoice and
        /// leaves the window open.
        /// </summary>
        private void grdItem_KeyUp(object sender, KeyEventArgs e)
        {
            // Handling Enter Key 
            // On Pressing Enter Button Record Get Selected
            if (e.Key == Key.Return)
            {
                var item = grdItem.SelectedItem;

                if (item == null)
                    return;

                // This is Pk of table (Key Field)
                var getvalue = (item as vw_sales_tran_main).Id.ToString();

                if (getvalue == "")
                    return;

                PropGetSet.sales_tran_main_id = Convert.ToInt64( getvalue);

                Close();
            }

            if (Keyboard.Modifiers == ModifierKeys.Control && Key.P == e.Key)
            {
                var item = grdItem.SelectedItem;

                if (item == null)
                    return;

                var getvalue = (item as vw_sales_tran_main).Id.ToString();
                if (getvalue == "")
                    return;
                // The sale id is passed as text together with the "Invoice" report name.
                PrintInvoiceSetting.PrintReport(getvalue, "Invoice", true, "", "");
            }

        }

        /// <summary>
        /// Checkbox version of the paid-flag update. It takes isPaid from the checkbox that raised
        /// the click and reuses the interest rule of GrdItem_CurrentCellValueChanged, including the
        /// days-less-one example.
        /// </summary>
        private void btn_IsPaid_Click(object sender, RoutedEventArgs e)
        {
            // Get selected Item first into a reference
            int hundred = 100;
            var item = grdItem.SelectedItem;
            System.Windows.Controls.CheckBox checkBox = sender as System.Windows.Controls.CheckBox;
            if (item == null)
                return;
            var stock_main = item as vw_sales_tran_main;
            var stock = vm.sales_tran_main_tbl.FirstOrDefault(r => r.id == stock_main.Id);
            if (stock != null)
            {
                // The checkbox state is written to the sale row before the interest test, so the
                // test sees the new value.
                stock.isPaid = checkBox.IsChecked;
                decimal? Interest = 0;
                if (stock.isPaid == false && stock.due_date < DateTime.Now)
                {
                    var value_interest = vm.interest_rate_tbl.FirstOrDefault(r => r.name == "sale");
                    if(value_interest != null)
                    Interest = (stock.gross_amount - stock.cash_paid) * value_interest.rate / hundred * Math.Max(Convert.ToInt64((DateTime.Now - stock.due_date).Value.TotalDays) - 1, 0);

                    var ledger = vm.ledger_tran_tbl.FirstOrDefault(r => r.account_id == stock.account_id && r.entity_type_id == (long)SaleEntities.Sale && r.tran_main_id == stock.id);
                    if (ledger != null)
                    {
                        ledger.interest = Interest;
                    }
                }
                vm.SaveChanges();
            }
        }

        /// <summary>
        /// Saves the rate box into the "sale" rate row and reloads the grid. If that row does not
        /// exist, nothing happens. No ledger interest is recalculated here.
        /// </summary>
        private void btnCalculate_Click(object sender, RoutedEventArgs e)
        {
            var value = vm.interest_rate_tbl.FirstOrDefault(r=>r.name == "sale");
            if(value != null)
            {
                if (txtInterest.Text != "")
                {
                    // A blank rate box keeps the stored rate. Text that is not a number is reported
                    // and nothing is saved.
                    decimal rate;
                    if (!decimal.TryParse(txtInterest.Text, out rate)) { MessageBox.Show("Please Enter Valid Interest"); return; }
                    value.rate = rate;
                }
                vm.SaveChanges();
                btnSearch_Click(null, null);
            }

        }

        /// <summary>
        /// Handler for the Syncfusion grid's own column generation. It hides Id, Account_Id and
        /// Interest_Per.
        /// </summary>
        private void grdItem_AutoGeneratingColumn(object sender, Syncfusion.UI.Xaml.Grid.AutoGeneratingColumnArgs e)
        {
            if(e.Column.MappingName == "Id" || e.Column.MappingName == "Account_Id")
            {
                e.Cancel = true;
            }

            if(e.Column.MappingName == "Interest_Per")
            {
                e.Cancel = true;
            }
        }

        private void print_Click(object sender, RoutedEventArgs e)
        {
            // The current date texts go in as the report's period, so the printout states the
            // range the grid was searched with.
            PropGetSet.PrintSetting(grdItem, "Sales Report", txt_from.Text,txt_to.Text,true,true,50,0,PrintOrientation.Landscape);
        }

        private void ExcelExport_Click(object sender, RoutedEventArgs e)
        {

            Syncfusion.UI.Xaml.Grid.Converter.ExcelExportingOptions options = new Syncfusion.UI.Xaml.Grid.Converter.ExcelExportingOptions();
            // Exports grdItem.View, so the file holds the grid's current filtered rows. The
            // workbook is then passed on to clsExportToExcel.
            var excelEngine = grdItem.ExportToExcel(grdItem.View, options);
            model_cs.clsExportToExcel.ExportExcel(excelEngine);
        }
    }
}
