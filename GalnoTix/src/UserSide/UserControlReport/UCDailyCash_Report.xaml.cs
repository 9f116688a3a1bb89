/*
 * Builds a ledger report for one account over a date range from the vw_ledger_tran view and shows
 * it in a Syncfusion grid. The constructor fills two combo boxes from one shared account list and
 * keeps them in step by index. If PropGetSet.Account_Id was set beforehand, the constructor runs a
 * search straight away. btnSearch_Click filters rows by date and account, merges all rows of one
 * entity type and transaction into a single net line, and adds opening, total and closing rows
 * before binding the grid. Clicking a grid row, or pressing Return on it, looks up its entry type
 * and swaps this control in the parent ContentControl for the matching transaction screen, passing
 * the id through PropGetSet static fields.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;
using GalnoTix.model_cs;
using Syncfusion.UI.Xaml.Grid.Converter;

namespace GalnoTix.UserSide.UserControlReport

{
    /// <summary>
    /// Interaction logic for UCDailyCash_Report.xaml
    /// </summary>

    public partial class UCDailyCash_Report : UserControl
    {
        #region Declaration
        /// <summary>
        /// Context built from PropGetSet.Server and kept for the control's lifetime; the
        /// constructor, every search and OpenEntry all query through it.
        /// </summary>
        KDEDBContext vm = new KDEDBContext(PropGetSet.Server);
        /// <summary>
        /// Rows bound to the grid; cleared and refilled on every search, so it holds only the
        /// latest result.
        /// </summary>
        List<vw_ledger_tran> l_list = new List<vw_ledger_tran>();
        #endregion

        public UCDailyCash_Report()
        {
            InitializeComponent();

            // Both dates default to today, so a search run from the constructor covers only the
            // current day.
            txt_from.Text = DateTime.Now.ToShortDateString();
            txt_to.Text =DateTime.Now.ToShortDateString();

            grdItem.SelectionController = new GridSelectionControllerExt(grdItem);

            grdItem.PreviewKeyDown += GrdItem_PreviewKeyDown;

            // Only accounts with id 3 are loaded; both boxes get this same list, so a given index
            // means the same account in each.
            var list = vm.vw_ac_account_master.Where(r => r.id==3);
            if (list != null)
            {
                var l_List = list.ToList();
                cmb_account.ItemsSource = l_List;
                cmb_account.DisplayMemberPath = "Name";
                cmb_account.SelectedValuePath = "id";

                cmb_account_no.ItemsSource = l_List;
                cmb_account_no.DisplayMemberPath = "ac_supp_cust_id";
                cmb_account_no.SelectedValue = "id";
                cmb_account.SelectedIndex = 0;

            }

            lbl_Status.Content = "";
            this.PreviewKeyDown += new KeyEventHandler(HandleEsc);
            this.Loaded += cmb_Loaded;
            // A caller can preselect an account by setting PropGetSet.Account_Id before creating
            // this control; it is reset to 0 so a later instance opens without it.
            if (PropGetSet.Account_Id != 0)
            {
                cmb_account.SelectedValue = PropGetSet.Account_Id;
                PropGetSet.Account_Id = 0;

                // Null sender and args are fine here because btnSearch_Click reads neither.
                btnSearch_Click(null, null);
            }
        }

        /// <summary>
        /// Focus is given on Loaded because an element not yet in the visual tree cannot take
        /// keyboard focus.
        /// </summary>
        private void cmb_Loaded(object sender, RoutedEventArgs e)
        {
            cmb_account_no.Focus();
        }

        private void cmb_account_no_LostFocus(object sender, RoutedEventArgs e)
        {
            // Typed text that matches no item is cleared and focus is kept in the box, so the user
            // cannot leave with an unmatched account number.
            if (cmb_account_no.Text != "" && cmb_account_no.SelectedIndex == -1)
            {
                cmb_account_no.Text = "";
                cmb_account_no.Focus();
            }
        }

        private void cmb_account_LostFocus(object sender, RoutedEventArgs e)
        {
            if (cmb_account.Text != "" && cmb_account.SelectedIndex == -1)
            {
                cmb_account.Text = "";
                cmb_account.Focus();
            }
        }

        /// <summary>
        /// Both boxes share one list, so copying the index selects the same account in cmb_account;
        /// the handler is detached from cmb_account while the index is set and attached again
        /// afterwards.
        /// </summary>
        private void cmb_account_no_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            cmb_account.SelectionChanged -= new SelectionChangedEventHandler(cmb_account_no_SelectionChanged);

            cmb_account.SelectedIndex = cmb_account_no.SelectedIndex;
            cmb_account.SelectionChanged += new SelectionChangedEventHandler(cmb_account_no_SelectionChanged);

        }

        private void cmb_account_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            cmb_account_no.SelectionChanged -= new SelectionChangedEventHandler(cmb_account_SelectionChanged);
            cmb_account_no.SelectedIndex = cmb_account.SelectedIndex;
            cmb_account_no.SelectionChanged += new SelectionChangedEventHandler(cmb_account_SelectionChanged);
        }
      
        /// <summary>
        /// Escape asks for confirmation with No as the default; on Yes the parent ContentControl
        /// shows the home page instead of this report.
        /// </summary>
        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape && MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
            {
                (this.Parent as ContentControl).Content = new UCHomePage();
            }
        }
        /// <summary>
        /// Totals come from the filtered query before merging: the count is of raw rows, and the CR
        /// and DR sums take only rows with is_clear == 1. Each line sends its own query to the
        /// database.
        /// </summary>
        private void sum(IQueryable<vw_ledger_tran> items)
        {
            lblTotalRecords.Content = items.Count();

            lblTotalAmount.Content = items.Where(r => r.is_clear == 1).Sum(r => r.CR);
            lblTotalDebitAmount.Content = items.Where(r => r.is_clear == 1).Sum(r => r.DR);
        }
       
        private void GrdItem_PreviewKeyDown(object sender, KeyEventArgs e)
        {

        }

        /// <summary>
        /// The id is stored in PropGetSet.ledger_main_id here, and OpenEntry stores it again once
        /// it finds the entry type.
        /// </summary>
        private void grdItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            object ledger_main = null;
            ledger_main = this.grdItem.SelectedItem;
            if (ledger_main == null) return;
            var l = ledger_main as vw_ledger_tran;
            string ID = l.tran_main_id.ToString();
            if (ID == "") return;
            PropGetSet.ledger_main_id = Convert.ToInt64(ID);

            OpenEntry(l, ID);
        }



        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            // Multiplier that turns a negative balance into a positive credit amount; for example,
            // a balance of -250 gives CR 250.
            int minasamt = -1;
            // Only the account-number box is checked here, although the filter below uses
            // cmb_account's selected value.
            if (cmb_account_no.SelectedIndex == -1)
            {
                MessageBox.Show("Please select an account");
                return ;
            }
            // The grid is left as it is if a date box is empty or cannot be parsed.
            DateTime from, to;
            if (!DateTime.TryParse(txt_from.Text, out from) || !DateTime.TryParse(txt_to.Text, out to))
                return;

            // Rows with entity_type_id 2 are left out here; within the range they count toward the
            // opening balance instead.
            var items = (from r in vm.vw_ledger_tran
                           where r.EntryDate >= @from && r.EntryDate <= to && r.entity_type_id != 2
                         select r);

            // If SelectedValue cannot be converted, ledger_main_id stays 0 instead of throwing.
            long ledger_main_id = 0;
            try
            {
                ledger_main_id = Convert.ToInt64(cmb_account.SelectedValue);
            }
            catch (Exception)
            {
            }
             
            if(cmb_account.SelectedIndex!=-1)
            {
                items = items.Where(r => r.AccId == ledger_main_id);
            }

             
            if (items != null)
            {
                // The labels reflect the raw filtered rows, not the merged rows shown in the grid.
                sum(items);

                l_list.Clear();
                // Keys are entity_type_id and values are the tran_main_ids already emitted for
                // that type. The first row of each pair stands for the whole transaction, and
                // later rows with the same pair are skipped.
                Dictionary<long?, List<long?>> seen_vouchers = new Dictionary<long?, List<long?>>();
                // Enumerating runs the query; each new pair then runs two more sum queries against
                // the same filtered set.
                foreach (var item in items)
                {
                    var temp = new vw_ledger_tran();
                    if (seen_vouchers.ContainsKey(item.entity_type_id))
                    {
                        if (seen_vouchers[item.entity_type_id].Contains(item.tran_main_id)) continue;
                        seen_vouchers[item.entity_type_id].Add(item.tran_main_id);
                    }
                    else
                    {
                        seen_vouchers.Add(item.entity_type_id, new List<long?> { item.tran_main_id });
                    }
                    // The merged line copies every other field from the first row of its pair.
                    PropGetSet.CopyPropertyValues(item, temp);
                    temp.id = item.id;

                    // DR and CR are summed over all filtered rows of the same type and
                    // transaction, then netted onto one side. DR 500 and CR 200 give DR 300, CR 0.
                    // DR 100 and CR 400 give a balance of -300, so CR 300, DR 0. A zero balance
                    // lands in DR. If either sum is null the balance is null and fails >= 0, so CR
                    // becomes null and DR 0.
                    temp.DR = items.Where(r => r.entity_type_id == item.entity_type_id && r.tran_main_id == item.tran_main_id).Sum(r => r.DR);
                    temp.CR = items.Where(r => r.entity_type_id == item.entity_type_id && r.tran_main_id == item.tran_main_id).Sum(r => r.CR);
                        decimal? balance = temp.DR - temp.CR;
                   
                        if (balance >= 0)
                        {
                            temp.DR = balance;
                            temp.CR = 0;
                        }
                        else
                        {
                            temp.CR = balance * minasamt;
                            temp.DR = 0;
                        }
                    l_list.Add(temp);
                }
                // The opening balance takes all of the account's rows dated before from, plus type
                // 2 rows inside the range. This uses ledger_main_id even when no account is
                // selected, in which case it is 0.
                var opening_items = vm.vw_ledger_tran.Where(r => r.AccId == ledger_main_id && ((r.EntryDate >= from && r.EntryDate <= to && r.entity_type_id == 2) ||  r.EntryDate < from ));
                var opening_row = new vw_ledger_tran();
                opening_row.EntryType = "Opening";
                opening_row.EntryDate = Convert.ToDateTime(from);
                opening_row.Perticular = "Opening Balance";
                var o_cr = opening_items.Where(r => r.is_clear == 1).Sum(r => r.CR);
                var o_dr = opening_items.Where(r => r.is_clear == 1).Sum(r => r.DR);

                // Null sums count as 0. For example, DR 1000 and CR 1500 give -500, so the opening
                // row shows CR 500; a zero balance goes to CR as 0.
                decimal? o_bal = (o_dr ?? 0) - (o_cr ?? 0);
                if (o_bal > 0) { opening_row.DR = o_bal ?? 0; } else { opening_row.CR = o_bal * minasamt ?? 0; }
                // The opening row is dated at from, so the EntryDate ordering at binding still
                // puts it ahead of rows in the range.
                l_list.Insert(0, opening_row);

                var total_row = new vw_ledger_tran();
                total_row.EntryDate = DateTime.Now;
                total_row.Perticular = "Total";
                // The opening row never sets is_clear, so it is left out of these sums; its
                // balance enters the closing figure through o_bal instead.
                total_row.CR = l_list.Where(r => r.is_clear == 1).Sum(r => r.CR);
                total_row.DR = l_list.Where(r => r.is_clear == 1).Sum(r => r.DR);
                // Worked case: total DR 800, CR 300 and o_bal -500 give t_bal 0, which takes the
                // else branch below, so the closing row shows CR 0 with the "to be paid" message.
                var t_bal = total_row.DR - total_row.CR + o_bal;
                l_list.Add(total_row);

                var closing_row = new vw_ledger_tran();
                closing_row.EntryDate = DateTime.Now;
                closing_row.Perticular = "Closing Balance";
                if (t_bal > 0) { closing_row.DR = t_bal; lbl_Status.Content = string.Format("Rs. {0} to be received",closing_row.DR); } else { closing_row.CR = t_bal* minasamt; lbl_Status.Content = string.Format("Rs. {0} to be paid", closing_row.CR); }
                l_list.Add(closing_row);
                // The total and closing rows carry the current time, so they sort after any rows
                // dated earlier than now.
                grdItem.ItemsSource = l_list.OrderBy(r => r.EntryDate);

                // The count includes the opening, total and closing rows as well as the merged
                // lines.
                PropGetSet.LedgerCount = l_list.Count();
            }
            else
                grdItem.ItemsSource = null;
            cmb_account_no.Focus();
        }

        private void grdItem_AutoGeneratingColumn(object sender, Syncfusion.UI.Xaml.Grid.AutoGeneratingColumnArgs e)
        {
            if (e.Column.MappingName == "Perticular1")
            {
                (e.Column as Syncfusion.UI.Xaml.Grid.GridTextColumn).TextWrapping = TextWrapping.Wrap;
                e.Column.HeaderText = "Items & Qty";
            }
            // Key and flag columns used only for filtering, merging and navigation are kept out of
            // the grid.
            if (e.Column.MappingName == "AccId" || e.Column.MappingName == "id" || e.Column.MappingName == "tran_main_id" || e.Column.MappingName == "is_clear" || e.Column.MappingName == "Perticular1" || e.Column.MappingName == "entity_type_id")
            {
                e.Cancel = true;
            }
        }

        private void txtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {

            // Each of these triggers reruns the whole search, which queries the database again
            // every time.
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
            // Return on a row opens it like a click, but without setting ledger_main_id first;
            // OpenEntry sets it once the entry type is found.
            if (e.Key == Key.Return)
            {
                object ledger_main = null;
                ledger_main = this.grdItem.SelectedItem;
                if (ledger_main == null) return;
                var l = ledger_main as vw_ledger_tran;
                string ID = l.tran_main_id.ToString();
                if (ID == "") return;
                OpenEntry(l, ID);

            }
        }

        private void OpenEntry(vw_ledger_tran ledger_main,string ID)
        {
            // Matches the row's EntryType text against ledger_entity_type_tbl.type; a row whose
            // text has no match does nothing.
            var type_d = (from r in vm.ledger_entity_type_tbl where r.type == ledger_main.EntryType select r).FirstOrDefault();
            if (type_d == null) { return; }
            PropGetSet.ledger_main_id = Convert.ToInt64(ID);
            var id = type_d.id;

            // Each type id writes the transaction id into the PropGetSet field for that screen
            // before the screen is created, then replaces this control in its parent. Types 10 to
            // 14 all share voucher_id. Ids without a case leave the report open.
            switch (id)
            {
                case 1:
                    PropGetSet.Purchase_tran_main_id = PropGetSet.ledger_main_id;
                    (this.Parent as ContentControl).Content = new UCPurchaseTran();

                    break;
                case 19:
                    PropGetSet.PR_tran_main_id = PropGetSet.ledger_main_id;
                    (this.Parent as ContentControl).Content = new UCPRTran();
                    break;
                case 3:
                    PropGetSet.DC_tran_main_id = PropGetSet.ledger_main_id;
                    (this.Parent as ContentControl).Content = new UCDCTran();

                    break;

                case 4:
                    PropGetSet.sales_tran_main_id = PropGetSet.ledger_main_id;
                    (this.Parent as ContentControl).Content = new UCSalesTran();
                    break;
                case 6:
                    PropGetSet.SR_tran_main_id = PropGetSet.ledger_main_id;
                    (this.Parent as ContentControl).Content = new UCSRTran();
                    break;
                case 7:
                    PropGetSet.wholesales_tran_main_id = PropGetSet.ledger_main_id;
                    (this.Parent as ContentControl).Content = new UCWholeSalesTran();
                    break;
                case 8:
                    PropGetSet.cash_sales_tran_main_id = PropGetSet.ledger_main_id;
                    (this.Parent as ContentControl).Content = new UCCash_SalesTran();
                    break;
                case 9:
                    PropGetSet.wcash_sales_tran_main_id = PropGetSet.ledger_main_id;
                    (this.Parent as ContentControl).Content = new UCWCash_SalesTran();
                    break;

                case 10:
                    PropGetSet.voucher_id = PropGetSet.ledger_main_id;
                    (this.Parent as ContentControl).Content = new UCReceipt();
                    break;
                case 11:
                    PropGetSet.voucher_id = PropGetSet.ledger_main_id;
                    (this.Parent as ContentControl).Content = new UCPaymentTran();
                    break;
                case 12:
                    PropGetSet.voucher_id = PropGetSet.ledger_main_id;
                    (this.Parent as ContentControl).Content = new UCBankTran();
                    break;
                case 13:
                    PropGetSet.voucher_id = PropGetSet.ledger_main_id;
                    (this.Parent as ContentControl).Content = new UCCreditNoteTran();
                    break;
                case 14:
                    PropGetSet.voucher_id = PropGetSet.ledger_main_id;
                    (this.Parent as ContentControl).Content = new UCDebitNoteTran();
                    break;
                case 15:
                    PropGetSet.itemwise_debitnote_tran_main_id = PropGetSet.ledger_main_id;
                    (this.Parent as ContentControl).Content = new UCItemwise_debitnoteTran();
                    break;
                case 16:
                    PropGetSet.itemwise_creditnote_tran_main_id = PropGetSet.ledger_main_id;
                    (this.Parent as ContentControl).Content = new UCItemwise_creditnoteTran();
                    break;
                case 17:
                    PropGetSet.journal_main_id = PropGetSet.ledger_main_id;
                    (this.Parent as ContentControl).Content = new UCJournalTran();
                    break;
                case 18:
                    PropGetSet.petty_cash_main_id = PropGetSet.ledger_main_id;
                    (this.Parent as ContentControl).Content = new UCPettyCashTran();
                    break;

            }
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Return is left unhandled during tunnelling, so the key still reaches the grid's
                // KeyUp handler.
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

        private void chk_showInfo_Click(object sender, RoutedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        private void print_Click(object sender, RoutedEventArgs e)
        {
            // The date box texts are passed as typed, without parsing.
            PropGetSet.PrintSetting(grdItem, "Cash Book Report", txt_from.Text, txt_to.Text);
        }

        private void ExcelExport_Click(object sender, RoutedEventArgs e)
        {
            var exceloptions = new Syncfusion.UI.Xaml.Grid.Converter.ExcelExportingOptions();
            // The export is built from the grid's current view, so it contains the rows as the
            // grid shows them, summary rows included.
            clsExportToExcel.ExportExcel(grdItem.ExportToExcel(grdItem.View, exceloptions));
        }
    }
}
