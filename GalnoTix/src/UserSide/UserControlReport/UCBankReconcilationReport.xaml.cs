/*
 * Builds a bank reconciliation report for one bank account and a date range. It shows uncleared
 * receipts and then uncleared payments in a single grid, with a grand total. btnSearch_Click does
 * the main work: it reads the bank combo and the two date boxes, queries the receipt and payment
 * views through the shared vm context, and records in mid where the payment section begins. A row
 * click or Enter compares the selected index with mid to open the receipt or payment popup, then
 * reruns the search. The two account combos share one list and mirror each other by index, and
 * values such as voucher_id, Account_Id and Mid are passed through static PropGetSet members.
 */
using System;
using GalnoTix.model;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GalnoTix.model_cs;
using System.Linq;
using GalnoTix.Popup;
using Syncfusion.UI.Xaml.Grid;
using Syncfusion.UI.Xaml.Grid.Converter;
using System.Collections.Generic;

namespace GalnoTix.UserSide.UserControlReport
{
    /// <summary>
    /// Interaction logic for UCBankReconcilationReport.xaml
    /// </summary>
    public partial class UCBankReconcilationReport
    {
        /// <summary>
        /// One context per report instance, built from PropGetSet.Server and used for every account
        /// and report query on this screen.
        /// </summary>
        KDEDBContext vm = new KDEDBContext(PropGetSet.Server);
        /// <summary>
        /// Grid index that separates receipt rows from payment rows; rows at or below it open as
        /// receipts. It stays 2 until the first search replaces it.
        /// </summary>
        private int mid=2;
        public UCBankReconcilationReport()
        {
            InitializeComponent();

            // The default range runs from 1 April of CurrentYear to 31 March of the next year; for
            // CurrentYear 2023 that gives 1 April 2023 to 31 March 2024, in the current culture's
            // short date format.
            string mDate = new DateTime(PropGetSet.CurrentYear, 4, 1).ToShortDateString();
            txt_from.Text = mDate;

            string mDate2 = new DateTime(PropGetSet.CurrentYear + 1, 3, 31).ToShortDateString();
            txt_to.Text = mDate2;

            // Fills both account combos without selecting one, so a search before the user picks a
            // bank only shows the "Please select Bank" message.
            BindBankAccount();

            grdItem.SelectionController = new GridSelectionControllerExt(grdItem);
            grdItem.PreviewKeyDown += GrdItem_PreviewKeyDown;
            PreviewKeyDown += HandleEsc;
        }
  
        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
                return;
            }
        }

        private void sum(int count, decimal? Amount)
        {
            // Amount is the Sum of every row's nullable Amount, which skips nulls and gives 0 when
            // nothing has a value, so the label always shows a number after a search.
            lblTotalAmount.Content = Amount;
        }

        /// <summary>
        /// Resets the screen by putting a fresh instance into the parent ContentControl, which
        /// restores the default dates, rebinds the accounts and empties the grid; the cast throws
        /// if the parent is not a ContentControl.
        /// </summary>
        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            ((ContentControl)Parent).Content = new UCBankReconcilationReport();
        }

        private void GrdItem_PreviewKeyDown(object sender, KeyEventArgs e)
        {
        }

        private void grdItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var myItem = grdItem.SelectedItem;
            if (myItem == null) return;
            // If Id is a nullable value with no value, ToString gives an empty string and the
            // click is ignored.
            string rowid = (myItem as vw_bank_reconcilation).Id.ToString();
            if (rowid == "") return;
            PropGetSet.voucher_id = Convert.ToInt64(rowid);
            bool flagSales=true;
            // With one header, three receipts and a blank row, mid is 5. The payment header then
            // sits at index 5 and the payments at 6 and up, so only indexes above 5 open the
            // payment form.
            if (grdItem.SelectedIndex > mid) flagSales = false;

            PopupReceiptTran obj = new PopupReceiptTran(flagSales);
            obj.ShowDialog();
            // Rerunning the search picks up any change the popup saved.
            btnSearch_Click(null,null);
        }
      
        private void cmb_account_no_bank_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Both combos use the same list, so copying SelectedIndex selects the same account.
            // This handler is detached from the other combo's event during the copy.
            cmb_account_bank.SelectionChanged -= cmb_account_no_bank_SelectionChanged;
            cmb_account_bank.SelectedIndex = cmb_account_no_bank.SelectedIndex;
            cmb_account_bank.SelectionChanged += cmb_account_no_bank_SelectionChanged;
        }

        private void cmb_account_bank_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            cmb_account_no_bank.SelectionChanged -= cmb_account_bank_SelectionChanged;
            cmb_account_no_bank.SelectedIndex = cmb_account_bank.SelectedIndex;
            cmb_account_no_bank.SelectionChanged += cmb_account_bank_SelectionChanged;
        }

        private void hypAddNewAccount_bank_Click(object sender, RoutedEventArgs e)
        {
            var popup = new PopupBank(string.Empty);
            popup.ShowDialog();
            // After the modal dialog closes, PropGetSet.Account_Id is looked up. Only an id that
            // exists in the account master causes a rebind and selection by id.
            var item = vm.vw_ac_account_master.FirstOrDefault(r => r.id == PropGetSet.Account_Id);
            if (item != null)
            {
                BindBankAccount();
                cmb_account_bank.SelectionChanged -= cmb_account_no_bank_SelectionChanged;
                cmb_account_bank.SelectedValue = item.id;
                cmb_account_bank.SelectionChanged += cmb_account_no_bank_SelectionChanged;
            }
            // Clearing the shared id keeps a later call from selecting a stale account.
            PropGetSet.Account_Id = 0;
        }

        private void cmb_account_bank_LostFocus(object sender, RoutedEventArgs e)
        {
            // Text typed into the editable combo that matches no item leaves SelectedIndex at -1.
            // The text is cleared, focus is kept on the combo, and the user is offered the
            // add-account dialog.
            if (cmb_account_bank.Text != "" && cmb_account_bank.SelectedIndex == -1)
            {
                cmb_account_bank.Text = "";
                cmb_account_bank.Focus();
                if (MessageBox.Show("Invalid Account No. Do you want to add account?", "Warning", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    hypAddNewAccount_bank_Click(null, null);
                }

            }
        }

        private void cmb_account_no_bank_LostFocus(object sender, RoutedEventArgs e)
        {
            if (cmb_account_no_bank.Text != "" && cmb_account_no_bank.SelectedIndex == -1)
            {
                cmb_account_no_bank.Text = "";
                cmb_account_no_bank.Focus();
                if (MessageBox.Show("Invalid Account No. Do you want to add account?", "Warning", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    hypAddNewAccount_bank_Click(null, null);
                }

            }
        }

        private void BindBankAccount()
        {
            // Only accounts whose Is_cust_supp_other is exactly "bank" are listed.
            var mycontent = vm.vw_ac_account_master
                .Where(r => 
                (r.Is_cust_supp_other == "bank"))
                .ToList();

            cmb_account_bank.ItemsSource = mycontent;
            cmb_account_bank.DisplayMemberPath = "Name";
            cmb_account_bank.SelectedValuePath = "id";

            // The same list instance backs both combos, which is what lets them stay in step by
            // index.
            cmb_account_no_bank.ItemsSource = mycontent;
            cmb_account_no_bank.DisplayMemberPath = "ac_supp_cust_id";
            cmb_account_no_bank.SelectedValue = "id";
        }

        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {

            // Every refresh path (typing, calendar close, popup return) comes through here, so
            // each one stops with this message while no bank is chosen.
            if (cmb_account_bank.SelectedIndex == -1)
            {
                MessageBox.Show("Please select Bank");
                return;
            }

            
            // DateTime.TryParse uses the current culture, in which the default text is written.
            // Text that is no date leaves the grid as it is.
            DateTime fromdate, todate;
            if (!DateTime.TryParse(txt_from.Text, out fromdate) || !DateTime.TryParse(txt_to.Text, out todate))
                return;

            // The list is built as: receipt header, receipts, blank separator, payment header,
            // payments. The header and blank rows are new objects that carry only a narration or
            // nothing.
            List<vw_bank_reconcilation> data = new List<vw_bank_reconcilation>();
            vw_bank_reconcilation obj = new vw_bank_reconcilation();
            obj.Narration = "Chaques Collected But Not Cleared";
            data.Add(obj);
            // Both ends are inclusive. A date parsed from a short date is midnight, so on the last
            // day only entries with no later time of day match.
            var myContData = vm.vw_bank_reconcilation.Where(r => r.TrDate >= fromdate && r.TrDate <= todate);
            if (myContData != null)
            {
                if (cmb_account_bank.SelectedIndex != -1)
                {
                    var acc_id = Convert.ToInt64(cmb_account_bank.SelectedValue);
                    myContData = myContData.Where(r => r.bank_account_id == acc_id);
                }

                if (myContData != null)
                {
                    // Only rows whose EntryType is "Receipt" enter the first section.
                    var receiptData = myContData.Where(r => r.EntryType == "Receipt");
                    if (receiptData != null)
                    {
                        data.AddRange(receiptData);
                    }
                }
            }

            data.Add(new vw_bank_reconcilation());
            // The count taken here includes the receipt header and the blank row, so it is also
            // the index of the payment header added next.
            mid = data.Count();

            var myContDataPayment = vm.vw_bank_reconcilation_payment.Where(r => r.TrDate >= fromdate && r.TrDate <= todate);
            if (myContDataPayment != null)
            {
                if (cmb_account_bank.SelectedIndex != -1)
                {
                    var acc_id = Convert.ToInt64(cmb_account_bank.SelectedValue);
                    myContDataPayment = myContDataPayment.Where(r => r.bank_account_id == acc_id);
                }

                data.Add(new vw_bank_reconcilation() { Narration = "Chaques Issued But Not Cleared" });

                foreach (vw_bank_reconcilation_payment payment in myContDataPayment)
                {
                    vw_bank_reconcilation row =new vw_bank_reconcilation();
                    // Payment rows are a different view type, so their values are copied property
                    // by property into report rows so that one grid can show both sections.
                    PropGetSet.CopyPropertyValues(payment, row);
                    data.Add(row);
                }
            }

            
            if (data != null)
            {
                grdItem.ItemsSource = data.ToList();
                PropGetSet.Mid = mid;
                // Receipts and payments are summed together. For example, receipts of 500 and 200
                // with a payment of 300 show 1000.
                sum(data.Count, data.Sum(r => r.Amount));
            }
            else
            {
                grdItem.ItemsSource = null;
            }
        }

        private void grdItem_AutoGeneratingColumn(object sender, AutoGeneratingColumnArgs e)
        {
           
            // Hides the key and type columns from the Syncfusion grid's generated columns.
            if (e.Column.MappingName == "Id" || e.Column.MappingName == "bank_account_id" || e.Column.MappingName == "rowid" ||
                e.Column.MappingName == "cust_supp_type")
            {
                e.Cancel = true;
            }
        }
        private void grdItem_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            
            // This handler hides Id, bank_account_id and rowid, but it leaves cust_supp_type
            // visible.
            if (e.PropertyName == "Id") e.Cancel = true;
            if (e.PropertyName == "bank_account_id") e.Cancel = true;
            if (e.PropertyName == "rowid") e.Cancel = true;

            if (e.PropertyName == "TrDate" || e.PropertyName == "ClearingDate")
            {
                var col = e.Column as DataGridTextColumn;
                // Both date columns are shown day-first.
                if (col != null) col.Binding.StringFormat = "dd/MM/yyyy";
            }
            
        }

        private void txtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Each change of this text reruns the full database search.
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
            // Enter on a row does the same as a click: it opens the receipt or payment popup,
            // chosen by mid, and then refreshes.
            if (e.Key == Key.Return)
            {
                var myItem = grdItem.SelectedItem;
                if (myItem == null) return;
                string rowid = (myItem as vw_bank_reconcilation).Id.ToString();
                if (rowid == "") return;
                PropGetSet.voucher_id = Convert.ToInt64(rowid);
                bool flagSales = true;
                if (grdItem.SelectedIndex > mid) flagSales = false;
                PopupReceiptTran obj = new PopupReceiptTran(flagSales);
                obj.ShowDialog();
                btnSearch_Click(null, null);
            }
        }

        private void print_Click(object sender, RoutedEventArgs e)
        {
            // The date texts are passed exactly as typed, not as the parsed dates used by the
            // search.
            PropGetSet.PrintSetting(grdItem, "Bank Reconciliation Statement", txt_from.Text, txt_to.Text, true, false);
        }

        private void ExcelExport_Click(object sender, RoutedEventArgs e)
        {
            ExcelExportingOptions excelExport = new ExcelExportingOptions();
            // Exports the grid's current view, so any sorting or filtering applied in the grid
            // carries into the file, using default export options.
            clsExportToExcel.ExportExcel(grdItem.ExportToExcel(grdItem.View, excelExport));
        }
    }
}
