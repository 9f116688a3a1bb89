/*
 * Builds an outstanding-balance report per account in a WPF user control, from ledger transactions
 * and the account master view. The constructor sets a default date range and fills the account
 * type and area filters. The search totals each account's ledger rows and applies both filters. It
 * keeps the resulting rows in l_list, which the grid, the totals labels, the send checkboxes and
 * the SMS sender all read. Opening a row stores its id in PropGetSet.Account_Id and replaces the
 * parent ContentControl's content with the ledger report.
 */
using GalnoTix.model_cs;
using System;
using GalnoTix.model;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Syncfusion.UI.Xaml.Grid.Converter;

namespace GalnoTix.UserSide.UserControlReport
{
    /// <summary>
    /// Interaction logic for UCOutstandingReport.xaml
    /// </summary>
    public partial class UCOutstandingReport : UserControl
    {

        /// <summary>
        /// One context serves the constructor's combo lookups and every search, so all of them
        /// query the same server given by PropGetSet.Server.
        /// </summary>
        KDEDBContext vm = new KDEDBContext(PropGetSet.Server);

        public UCOutstandingReport()
        {
            InitializeComponent();

            // The default range is the year starting 1 April of CurrentYear through 31 March of
            // the next year, e.g. CurrentYear 2023 gives 1 April 2023 to 31 March 2024. The text is
            // in the current culture's short date format, which the search parses back.
            string fDate = new DateTime(PropGetSet.CurrentYear, 4, 1).ToShortDateString();
            txt_from.Text = fDate;
            string tDate = new DateTime(PropGetSet.CurrentYear + 1, 3, 31).ToShortDateString();
            txt_to.Text = tDate;

            grdItem.SelectionController = new GridSelectionControllerExt(grdItem);     // for same cell selected

            grdItem.PreviewKeyDown += GrdItem_PreviewKeyDown;

            // The first account type is preselected, and the search skips the group filter
            // whenever the selected value is 0.
            var ac_grout_list = vm.account_type_tbl.ToList();
            cmb_account_type.ItemsSource = ac_grout_list;
            cmb_account_type.DisplayMemberPath = "name";
            cmb_account_type.SelectedValuePath = "ac_group_master_id";
            cmb_account_type.SelectedIndex = 0;

            var area_list = vm.area_or_branch_master_tbl.ToList();
            // A synthetic "All" entry with id 0 is added before sorting by id, so it comes ahead
            // of any positive id and is what SelectedIndex 0 picks. The search treats value 0 as
            // no area filter.
            area_list.Add(new area_or_branch_master_tbl { id = 0, name = "All" });
            cmb_area.ItemsSource = area_list.OrderBy(r => r.id);
            cmb_area.DisplayMemberPath = "name";
            cmb_area.SelectedValuePath = "id";
            cmb_area.SelectedIndex = 0;

            // Escape is caught in the preview phase so it reaches HandleEsc even when a child
            // control has focus.
            this.PreviewKeyDown += new KeyEventHandler(HandleEsc);

            this.Loaded += cmb_Loaded;
        }


        private void cmb_Loaded(object sender, RoutedEventArgs e)
        {
            cmb_account_type.Focus();
        }


        /// <summary>
        /// Asks before leaving, with No as the default button; only Yes swaps the parent's content
        /// for the home page. The control must be hosted directly in a ContentControl for the swap
        /// to work.
        /// </summary>
        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                MessageBoxResult msb = MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
                if (msb == MessageBoxResult.Yes)
                {
                    ContentControl Dashboardcontent = this.Parent as ContentControl;
                    Dashboardcontent.Content = new UCHomePage();
                }
            }
        }


        /// <summary>
        /// Interest and balance totals are converted to decimal and rounded to 2 places using
        /// banker's rounding, e.g. interest 10.125 and 5.2 total 15.325, which shows as 15.32.
        /// </summary>
        private void sum(List<vw_outstanding_report> items)
        {
            lblTotalRecords.Content = items.Count();
            lblTotalAmount.Content = Math.Round(Convert.ToDecimal(items.Sum(r => r.Interest)), 2);
            lblTotalDebitAmount.Content = Math.Round(Convert.ToDecimal(items.Sum(r => r.Balance_Amount)), 2);
        }


        private void GrdItem_PreviewKeyDown(object sender, KeyEventArgs e)
        {
          
        }

        /// <summary>
        /// Any click (ClickCount is at least 1) on a selected row opens that account's ledger.
        /// Clicks in the IsSend column are left unhandled and return early, so the checkbox there
        /// can toggle instead of navigating.
        /// </summary>
        private void grdItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount >= 1)
            {
                var selectCell = grdItem.SelectedItem;
                if (selectCell == null)
                    return;

                if (grdItem.CurrentColumn.HeaderText.ToString() == "IsSend")
                {
                    e.Handled = false;
                    return;
                }


                var account_main = selectCell as vw_outstanding_report;
                string ID = account_main.id.ToString();
                if (ID == "")
                    return;
                PropGetSet.Account_Id = Convert.ToInt64(ID);
                OpenEntry(account_main, ID);
            }
        }
        /// <summary>
        /// Holds the rows of the last search, rebuilt on each search; the checkbox handlers edit it
        /// and the SMS sender reads it.
        /// </summary>
        List<vw_outstanding_report> l_list = new List<vw_outstanding_report>();
        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            DateTime fdate, tdate;
            // If either date text fails to parse, the search stops silently and the grid keeps its
            // previous rows.
            if (!DateTime.TryParse(txt_from.Text, out fdate) || !DateTime.TryParse(txt_to.Text, out tdate))
                return;
   
            // Because && binds tighter than ||, a row counts if it is cleared and dated within the
            // range, or dated before the range whatever its clear flag. With 1 Apr 2023 to 31 Mar
            // 2024, an uncleared row of 10 Jun 2023 is dropped, but one of 5 Feb 2023 is kept.
            var ledger1 = (from g in vm.ledger_tran_tbl where g.date >= fdate && g.date <= tdate && g.is_clear == 1 || g.date < fdate select new { id = g.account_id, cr = g.credit_amount, dr = g.debit_amount, interest = g.interest }).ToList();
          

            List<Accountsitem> items = new List<Accountsitem>();
            // Each account in the master view becomes one item, even with no ledger rows.
            foreach (var customer in vm.vw_ac_account_master)
            {
                Accountsitem i = new Accountsitem();
                i.id = customer.id;
                i.Name = customer.Name;
                i.ac_group_master = customer.ac_group_master;
                i.Area = customer.area_1;
                i.Phone = customer.Phone;
                i.Mobile = customer.Mobile;
                i.type = customer.cust_supp_type;
                i.Detailed_Address = customer.Detailed_Address;
                i.Ac_Id = customer.ac_supp_cust_id;


                // The ledger is pulled into memory once and filtered per account here. An account
                // with no rows sums to zero.
                i.Cr_Amount = ledger1.Where(r => r.id == i.id).Sum(r => r.cr);
                i.Dr_Amount = ledger1.Where(r => r.id == i.id).Sum(r => r.dr);
                items.Add(i);
            }

            // Accounts whose Ac_Id is an empty string are left out of the report.
            var itmMain = items.Where(r => r.Ac_Id != "");

            // If the selected value can't be converted, the group id stays 0.
            long account_main_id = 0;
            try
            {
                account_main_id = Convert.ToInt64(cmb_account_type.SelectedValue);
            }
            catch (Exception) { }

            // The group filter applies only when a type is selected and its value is nonzero.
            if (cmb_account_type.SelectedIndex != -1 && Convert.ToInt32(cmb_account_type.SelectedValue) != 0)
            {
                itmMain = itmMain.Where(r => r.ac_group_master == account_main_id);
            }

            string area = string.Empty;

            try
            {
                // The area filter matches the combo's displayed name against each item's Area
                // text, not its id.
                area = cmb_area.Text;
            }
            catch (Exception) { }

            if (cmb_area.SelectedIndex != -1 && Convert.ToInt32(cmb_area.SelectedValue) != 0)
            {
                itmMain = itmMain.Where(r => r.Area == area);
            }


            if (itmMain != null)
            {
                // A fresh list replaces the old one, so ticks set on earlier results are lost
                // after every search, including those triggered by date edits.
                l_list = new List<vw_outstanding_report>();
                foreach (var item in itmMain)
                {
                    vw_outstanding_report main_item = new vw_outstanding_report();
                    // Values are copied property by property into the view type (id, which the copy
                    // skips, is set after it), then every row starts ticked for sending, matching
                    // chkAll's initial IsChecked="True".
                    PropGetSet.CopyPropertyValues(item, main_item);
                    main_item.id = item.id;
                    // Interest is summed from the same ledger rows as the credit and debit totals,
                    // so it follows the same date and clear rules.
                    main_item.Interest = ledger1.Where(r => r.id == item.id).Sum(r => r.interest);
                    main_item.isSend = true;

                    l_list.Add(main_item);
                }
                sum(l_list);
                // Clearing the source first makes the grid rebind even when the same list object
                // is reassigned.
                grdItem.ItemsSource = null;
                grdItem.ItemsSource = l_list;
            }
            else
            {
                grdItem.ItemsSource = null;
            }

            cmb_account_type.Focus();
        }

        /// <summary>
        /// Handles the Syncfusion grid: it hides internal columns and replaces isSend with the
        /// chkSend template column. Its header "IsSend" is the text the click handler checks to
        /// skip navigation.
        /// </summary>
        private void grdItem_AutoGeneratingColumn(object sender, Syncfusion.UI.Xaml.Grid.AutoGeneratingColumnArgs e)
        {
            if (e.Column.MappingName == "ac_group_master" || e.Column.MappingName == "id" || e.Column.MappingName == "Dr_Amount" || e.Column.MappingName == "Cr_Amount" || e.Column.MappingName == "tran_main_id" || e.Column.MappingName == "is_clear")
            {
                e.Cancel = true;
            }
            if (e.Column.MappingName == "isSend")
            {
                Syncfusion.UI.Xaml.Grid.GridTemplateColumn templateColumn = new Syncfusion.UI.Xaml.Grid.GridTemplateColumn();
                templateColumn.HeaderText = "IsSend";
                templateColumn.CellTemplate = (DataTemplate)this.Resources["chkSend"];
                e.Column = templateColumn;
                e.Cancel = false;
            }

        }

        /// <summary>
        /// Does the same for the standard DataGrid, and also shows EntryDate and DueDate as
        /// day/month/year.
        /// </summary>
        private void grdItem_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            if (e.PropertyName == "ac_group_master" || e.PropertyName == "id" || e.PropertyName == "Dr_Amount" || e.PropertyName == "Cr_Amount" || e.PropertyName == "tran_main_id" || e.PropertyName == "is_clear")
            {
                e.Cancel = true;
            }
            if (e.PropertyName == "EntryDate" || e.PropertyName == "DueDate")
            {
                (e.Column as DataGridTextColumn).Binding.StringFormat = "dd/MM/yyyy";

            }
            if (e.PropertyName == "isSend")
            {
                DataGridTemplateColumn templateColumn = new DataGridTemplateColumn();
                templateColumn.Header = "IsSend";
                templateColumn.CellTemplate = (DataTemplate)this.Resources["chkSend"];
                e.Column = templateColumn;
                e.Cancel = false;
            }

        }

        /// <summary>
        /// Re-runs the search with null arguments; the search reads only the controls, so the
        /// arguments are not needed.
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
        /// Enter on a selected row opens the same ledger view as a click.
        /// </summary>
        private void grdItem_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                var selectCell = grdItem.SelectedItem;
                if (selectCell == null)
                    return;

                var account_main = selectCell as vw_outstanding_report;
                string ID = account_main.id.ToString();
                if (ID == "")
                    return;
                OpenEntry(account_main, ID);
            }
        }
        /// <summary>
        /// Stores the account id in the shared PropGetSet.Account_Id, then replaces the parent's
        /// content with the ledger report.
        /// </summary>
        private void OpenEntry(vw_outstanding_report account_main, string ID)
        {
            PropGetSet.Account_Id = Convert.ToInt64(ID);

            ContentControl Dashboardcontent = this.Parent as ContentControl;
            Dashboardcontent.Content = new UCLedgerReport();
        }

        /// <summary>
        /// Enter is left unhandled here so it still reaches the grid's KeyUp handler.
        /// </summary>
        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                e.Handled = false;
            }
        }

        private void Window_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                e.Handled = false;
            }
        }

        /// <summary>
        /// Sends one SMS per ticked row of the last search to its Mobile number, with its name and
        /// balance. The confirmation shows even when nothing was sent, for example before any
        /// search.
        /// </summary>
        private void hypSendSMS_Click(object sender, RoutedEventArgs e)
        {

            foreach (var item in l_list)
            {
                if (item.isSend == true)
                {
                    vw_SMS_model sms_obj = new vw_SMS_model();
                    sms_obj.mobileNos = item.Mobile;
                    sms_obj.CreateOutstandingMessage(item.Name, item.Balance_Amount);
                    sms_obj.sendSMS();
                }
            }
            MessageBox.Show("Sms Send Successfully");
        }


        /// <summary>
        /// Copies the checkbox state, which may be null, onto the matching l_list row found by id.
        /// </summary>
        private void btn_IsSend_Click(object sender, RoutedEventArgs e)
        {
            var selectCell = (sender as CheckBox)?.DataContext;
            CheckBox chk = sender as CheckBox;
            if (selectCell == null)
                return;
            var item_main = selectCell as vw_outstanding_report;
            // The checkbox click is mapped to l_list through the clicked checkbox's row item and
            // matched by id.
            var itemCheck = l_list.FirstOrDefault(r => r.id == item_main.id);
            itemCheck.isSend = chk.IsChecked;
        }

        /// <summary>
        /// Sets every row to the header checkbox state, then rebinds so each row's checkbox redraws
        /// with its new value.
        /// </summary>
        private void chkAll_Click(object sender, RoutedEventArgs e)
        {
            foreach (var item in l_list)
            {
                if (chkAll.IsChecked == true)
                {
                    item.isSend = true;
                }
                else
                {
                    item.isSend = false;
                }
            }

            grdItem.ItemsSource = null;
            grdItem.ItemsSource = l_list;
        }

        /// <summary>
        /// Prints the grid in portrait, with the date range text passed as the report's period.
        /// </summary>
        private void print_Click(object sender, RoutedEventArgs e)
        {
            PropGetSet.PrintSetting(grdItem, "Outstanding Report", txt_from.Text, txt_to.Text, true, false, 10, 0, Syncfusion.UI.Xaml.Grid.PrintOrientation.Portrait);
        }

        /// <summary>
        /// Exports the grid's current view, so sorting and filtering applied in the grid carry into
        /// the workbook.
        /// </summary>
        private void ExcelExport_Click(object sender, RoutedEventArgs e)
        {

            var excelEngine = grdItem.ExportToExcel(grdItem.View, new Syncfusion.UI.Xaml.Grid.Converter.ExcelExportingOptions());
            clsExportToExcel.ExportExcel(excelEngine);

        }

    }
}
