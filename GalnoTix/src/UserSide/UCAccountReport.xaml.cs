/*
 * Shows a per-account balance report in a Syncfusion grid for a date range, filtered by account
 * group, area and customer/supplier type. Each search sums ledger credits and debits per account,
 * builds report rows with an opening balance and the days since the last transaction, and appends
 * a "Total" row. The constructor fills the date pickers and the filter combos from the database
 * context, and the search runs again whenever a date picker closes or the search text changes.
 * Clicking a row or pressing Enter on it records the account id in PropGetSet and replaces the
 * parent's content with the ledger report. Escape, after confirmation, returns to the home page,
 * and the grid can be printed or exported to Excel.
 */
using GalnoTix.model;
using GalnoTix.model_cs;
using Syncfusion.UI.Xaml.Grid;
using Syncfusion.UI.Xaml.Grid.Converter;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GalnoTix.UserSide.UserControlReport;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCAccountReport.xaml
    /// </summary>
    public partial class UCAccountReport : UserControl
    {
        #region Variable Declaration...
        /// <summary>
        /// One database context, created with the server from PropGetSet, serves every query this
        /// control makes for its whole lifetime.
        /// </summary>
        KDEDBContext vm = new KDEDBContext(PropGetSet.Server);
        public UCAccountReport()
        {
            InitializeComponent();

            // The default range is one financial year, 1 April of CurrentYear to 31 March of the
            // next year. For example, 2023 gives 1 April 2023 to 31 March 2024, written in the
            // current culture's short date format, which the search parses back.
            string FromDate = new DateTime(PropGetSet.CurrentYear, 4, 1).ToShortDateString();
            String ToDate = new DateTime(PropGetSet.CurrentYear + 1, 3, 31).ToShortDateString();
            txt_from.Text = FromDate;
            txt_to.Text = ToDate;

            #region Grid Paging Event
            grdItem.SelectionController = new GridSelectionControllerExt(grdItem);
            grdItem.PreviewKeyDown += GrdItem_PreviewKeyDown;

            #endregion

            #region Account Group
            // Account groups fill the first combo with ac_group_master_id as the value, and index
            // 0 is picked, so the first group filters the first search unless its value is 0.
            var l_list_BindAccountType = vm.account_type_tbl.ToList();
            cmb_account_type.ItemsSource = l_list_BindAccountType;
            cmb_account_type.DisplayMemberPath = "name";
            cmb_account_type.SelectedValuePath = "ac_group_master_id";
            cmb_account_type.SelectedIndex = 0;
            #endregion

            #region Area Account Group 
            var l_list_area1 = vm.area_or_branch_master_tbl.ToList();
            // A made-up "All" entry with id 0 is added, and the search treats an area id of 0 as
            // no area filter.
            area_or_branch_master_tbl allArea = new area_or_branch_master_tbl() { id = 0, name = "All" };
            l_list_area1.Add(allArea);
            // Sorting by id puts the id 0 entry ahead of positive area ids, so the later
            // SelectedIndex = 0 picks "All".
            cmb_area.ItemsSource = l_list_area1.OrderBy(r => r.id);
            cmb_area.DisplayMemberPath = "name";
            cmb_area.SelectedValuePath = "id";
            #endregion

            #region Type1
            // The type combo gets no default selection, so the type filter stays off until the
            // user picks a type.
            var l_list_type1 = vm.cust_supp_type_tbl.ToList();
            cmbtype.ItemsSource = l_list_type1;
            cmbtype.DisplayMemberPath = "name";
            cmbtype.SelectedValuePath = "id";
            #endregion

            cmb_area.SelectedIndex = 0;
            // Escape pressed anywhere inside the control goes through HandleEsc.
            this.PreviewKeyDown += new KeyEventHandler(HandleEsc);
            // Focusing the account type combo waits until the control has loaded.
            Loaded += cmb_Loaded;


        }

        #endregion

        #region Function Declaration...
        void cmb_Loaded(object sender, RoutedEventArgs e)
        {
            cmb_account_type.Focus();
        }

        /// <summary>
        /// Only Escape is acted on. The confirmation defaults to No, and Yes swaps the parent
        /// ContentControl's content for a new UCHomePage.
        /// </summary>
        void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape && MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
            {
                (this.Parent as ContentControl).Content = new UCHomePage();
            }
        }
        /// <summary>
        /// Fills the summary labels with the row count and the credit and debit totals. The search
        /// calls it before appending the Total row, so that row is not counted.
        /// </summary>
        private void sum(List<vw_account_report> items)
        {
            lblTotalRecords.Content = items.Count();
            lblTotalAmount.Content = items.Sum(r => r.Cr_Amount);
            lblTotalDebitAmount.Content = items.Sum(r => r.Dr_Amount);
        }
        #endregion

        #region Button Events...

        private void GrdItem_PreviewKeyDown(object sender, KeyEventArgs e)
        {

        }

        #endregion

        #region GridEvents...
        /// <summary>
        /// Holds the rows of the last search, Total row included, and serves as the grid's
        /// ItemsSource.
        /// </summary>
        List<vw_account_report> l_list = new List<vw_account_report>();
        /// <summary>
        /// A click opens the ledger for the selected row. The Account_Id assignment here is made
        /// again inside OpenEntry.
        /// </summary>
        private void grdItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var selecteditem = grdItem.SelectedItem;
            if (selecteditem == null) { return; }
            vw_account_report account_main = selecteditem as vw_account_report;
            string ID = account_main.id.ToString();
            if (ID == "") { return; }

            PropGetSet.Account_Id = Convert.ToInt64(ID);
            OpenEntry(account_main, ID);
        }

        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            // Both dates are parsed from the picker text. An empty or unparsable field leaves the
            // grid as it is.
            DateTime from, to;
            if (!DateTime.TryParse(txt_from.Text, out from) || !DateTime.TryParse(txt_to.Text, out to))
                return;
            // The parsed dates are wrapped as nullable so they compare with the nullable date
            // columns in the queries.
            var data = new
            {
                from = (DateTime?)from,
                to = (DateTime?)to
            };
            List<Accountsitem> accountsitem = new List<Accountsitem>();
            // One query loads each ledger transaction that is either cleared and dated inside the
            // range, or dated before the range start whatever its cleared state. It keeps only
            // account id, credit and debit for summing in memory.
            var jv1 = vm.ledger_tran_tbl.Where(g => (g.date >= data.from &&
                                        g.date <= data.to && g.is_clear == 1)
                       || (g.date < data.from)).Select(r => new
                       {
                           id = r.account_id,
                           cr = r.credit_amount,
                           dr = r.debit_amount,
                       }).ToList();

            // Every account in vw_ac_account_master becomes an Accountsitem, and the filters are
            // applied afterwards to this in-memory list.
            foreach (var jv in vm.vw_ac_account_master)
            {
                Accountsitem i = new Accountsitem();
                i.id = jv.id;
                i.Name = jv.Name;
                i.ac_group_master = jv.ac_group_master;
                i.Area = jv.area_1;

                i.Phone = jv.Phone;
                i.Mobile = jv.Mobile;
                i.type = jv.cust_supp_type;
                i.Detailed_Address = jv.Detailed_Address;
                i.Ac_Id = jv.ac_supp_cust_id;

                // Credit and debit totals are summed per account from the transactions loaded
                // above, so the database is not queried again for these sums.
                i.Cr_Amount = jv1.Where(r => r.id == i.id).Sum(r => r.cr);
                i.Dr_Amount = jv1.Where(r => r.id == i.id).Sum(r => r.dr);
                accountsitem.Add(i);
            }

            // Accounts with an empty Ac_Id are dropped from the report.
            var balanceitem = accountsitem.Where(r => r.Ac_Id != "");



            // A combo value that cannot be converted to a number leaves the group id at 0.
            long account_main_id = 0;
            try
            {
                account_main_id = Convert.ToInt64(cmb_account_type.SelectedValue);
            }
            catch (Exception) { }
            // No selection, or a group value of 0, skips the group filter.
            if (cmb_account_type.SelectedIndex != -1 && Convert.ToInt32(cmb_account_type.SelectedValue) != 0)
            {
                balanceitem = balanceitem.Where(r => r.ac_group_master == account_main_id);
            }

            string area = string.Empty;
            try
            {
                // The area filter matches the displayed area name against each account's Area
                // text, not the area id.
                area = cmb_area.Text;
            }
            catch (Exception) { }
            // The "All" entry, id 0, leaves the area filter off.
            if (cmb_area.SelectedIndex != -1 && Convert.ToInt32(cmb_area.SelectedValue) != 0)
            {
                balanceitem = balanceitem.Where(r => r.Area == area);
            }

            // Any selected type narrows the list by type id. This combo has no "All" entry.
            if (cmbtype.SelectedIndex != -1)
            {
                long type = Convert.ToInt64(cmbtype.SelectedValue);
                balanceitem = balanceitem.Where(r => r.type == type);
            }

            if (balanceitem != null)
            {
                l_list = new List<vw_account_report>();
                foreach (var item in balanceitem)
                {
                    vw_account_report row = new vw_account_report();


                    //Avoid Serialization
                    PropGetSet.CopyPropertyValues(item, row);
                    row.id = item.id;


                    // Opening-balance rows for this account come from vw_ledger_tran: every row
                    // dated before the start date, plus in-range rows whose entity_type_id is 2.
                    var x = vm.vw_ledger_tran.Where(r =>
                        ((r.EntryDate >= data.from && r.EntryDate <= data.to && r.entity_type_id == 2) || (r.EntryDate < data.from)) && r.AccId == item.id);
                    // Only cleared rows count. A sum over no rows comes back null and is replaced
                    // with 0.
                    var clearedCr = x.Where(r => r.is_clear == 1).Sum(r => r.CR);
                    if (clearedCr == null) { clearedCr = 0; }
                    var clearedDr = x.Where(r => r.is_clear == 1).Sum(r => r.DR);
                    if (clearedDr == null) { clearedDr = 0; }

                    // Opening balance is debit minus credit. For example, cleared debits of 500
                    // and credits of 200 give 300, and debits of 200 with credits of 800 give
                    // -600.
                    var x12 = clearedDr - clearedCr;

                    row.Opening_Balance = x12;


                    // Days since the latest transaction are set only when the account has ledger
                    // rows and the last row in the loaded list has a date.
                    var db = vm.ledger_tran_tbl.Where(r => r.account_id == item.id);
                    if (db != null && db.Count() > 0)
                    {
                        var data1 = db.ToList().LastOrDefault();
                        if (data1.date != null)
                        {
                            // The latest date is found by ordering descending. The elapsed time is
                            // cut to whole days, so 10 days and 20 hours gives 10.
                            DateTime date = db.ToList().OrderByDescending(r => r.date).FirstOrDefault().date.Value;
                            var days = DateTime.Now.Subtract(date);
                            row.Days = (int)days.TotalDays;
                        }
                    }
                    l_list.Add(row);
                }
                // The labels are filled before the Total row is added, so they reflect accounts
                // only.
                sum(l_list);
                // The Total row carries only a name and the credit and debit sums. Its other
                // columns keep their default values.
                vw_account_report totalRow = new vw_account_report();
                totalRow.Name = "Total";
                totalRow.Cr_Amount = l_list.Sum(r => r.Cr_Amount);
                totalRow.Dr_Amount = l_list.Sum(r => r.Dr_Amount);

                l_list.Add(totalRow);
                // Setting ItemsSource to null first makes the grid drop the previous rows before
                // it binds the new list.
                grdItem.ItemsSource = null;
                grdItem.ItemsSource = l_list;
            }
            else
            {
                grdItem.ItemsSource = null;
            }
            // Focus returns to the account type combo after every search, including searches
            // started from the date pickers.
            cmb_account_type.Focus();
        }

        /// <summary>
        /// For Syncfusion grid columns, text is wrapped, underscores in headers become spaces, and
        /// the listed id and flag columns are not generated.
        /// </summary>
        private void grdItem_AutoGeneratingColumn(object sender, Syncfusion.UI.Xaml.Grid.AutoGeneratingColumnArgs e)
        {
            if (e.Column is GridTextColumn)
            {
                (e.Column as GridTextColumn).TextWrapping = TextWrapping.Wrap;
                e.Column.HeaderText = e.Column.HeaderText.Replace("_", " ");
            }

            if (e.Column.MappingName == "Name")
            {
                e.Column.HeaderText = "Account Name";
            }

            if (e.Column.MappingName == "ac_group_master" || e.Column.MappingName == "id" || e.Column.MappingName == "tran_main_id" || e.Column.MappingName == "is_clear")
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// A standard WPF DataGrid gets the same hidden columns, and EntryDate and DueDate are
        /// shown as dd/MM/yyyy.
        /// </summary>
        private void grdItem_AutoGeneratingColumn(object sender, System.Windows.Controls.DataGridAutoGeneratingColumnEventArgs e)
        {
            if (e.PropertyName == "ac_group_master" || e.PropertyName == "id" || e.PropertyName == "tran_main_id" || e.PropertyName == "is_clear")
            {
                e.Cancel = true;
            }
            if (e.PropertyName == "EntryDate" || e.PropertyName == "DueDate")
            {
                (e.Column as DataGridTextColumn).Binding.StringFormat = "dd/MM/yyyy";
            }
        }
        #endregion

        private void txtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Reruns the search. btnSearch_Click does not read its sender or arguments, so null is
            // passed for both.
            btnSearch_Click(null, null);
        }

        private void txt_from_CalendarClosed(object sender, RoutedEventArgs e)
        {
            // Closing the calendar reruns the search at once with the new start date.
            btnSearch_Click(null, null);
        }

        private void txt_to_CalendarClosed(object sender, RoutedEventArgs e)
        {
            // Closing the calendar reruns the search at once with the new end date.
            btnSearch_Click(null, null);
        }

        private void grdItem_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter on the grid does the same as a click and opens the ledger report for the
            // selected account.
            if (e.Key == Key.Return)
            {
                var selecteditem = grdItem.SelectedItem;
                if (selecteditem == null) { return; }
                vw_account_report account_main = selecteditem as vw_account_report;

                string ID = account_main.id.ToString();

                if (ID == "") { return; }
                OpenEntry(account_main, ID);
            }
        }

        private void OpenEntry(vw_account_report account_main, string ID)
        {
            // The id is stored in the shared PropGetSet.Account_Id before UCLedgerReport is
            // constructed, and the new report then replaces this control in the parent.
            PropGetSet.Account_Id = Convert.ToInt64(ID);
            (this.Parent as ContentControl).Content = new UCLedgerReport();
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Return is marked unhandled so the key keeps routing to the elements below.
            if (e.Key == Key.Return)
            {
                e.Handled = false;
            }
        }

        private void Window_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // The key-up for Return is left unhandled so it can still reach the grid's KeyUp
                // handler, which opens the ledger.
                e.Handled = false;
            }
        }

        private void print_Click(object sender, RoutedEventArgs e)
        {
            // Prints the grid under the title "Account Report", with the date range as the text
            // shown in the pickers.
            PropGetSet.PrintSetting(grdItem, "Account Report", txt_from.Text, txt_to.Text);
        }


        private void ExcelExport_Click(object sender, RoutedEventArgs e)
        {
            Syncfusion.UI.Xaml.Grid.Converter.ExcelExportingOptions options = new Syncfusion.UI.Xaml.Grid.Converter.ExcelExportingOptions();
            // Exports the grid's current view, Total row included, with default options.
            // clsExportToExcel then handles the resulting engine.
            var excelEngine = grdItem.ExportToExcel(grdItem.View, options);
            clsExportToExcel.ExportExcel(excelEngine);
        }
    }
}
