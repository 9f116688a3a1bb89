/*
 * Shows a bank-book ledger for one bank or bank-loan account over a date range in a Syncfusion
 * grid. The constructor loads the accounts into two combo boxes that are kept in step by index.
 * btnSearch_Click reads vw_ledger_tran, puts a computed opening-balance row first, adds total and
 * closing-balance rows at the end, and binds the sorted list to the grid. Closing either date
 * calendar, a text change or the checkbox reruns that search. A row picked by click or Enter goes
 * to OpenEntry, which stores the id in PropGetSet and swaps the parent ContentControl's content
 * for the matching transaction screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syncfusion.UI.Xaml.Grid;
using Syncfusion.UI.Xaml.Grid.Converter;
using System.Windows;
using System.Windows.Controls;
using GalnoTix.model;
using GalnoTix.model_cs;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Effects;
using Syncfusion.Windows.Controls.Input;
using System.Windows.Threading;

namespace GalnoTix.UserSide.UserControlReport
{
    /// <summary>
    /// Interaction logic for UCBankDaily_Report.xaml
    /// </summary>
    public partial class UCBankDaily_Report : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// One context, built from PropGetSet.Server, serves the constructor, every search and
        /// OpenEntry for the life of the control.
        /// </summary>
        KDEDBContext vm = new KDEDBContext(PropGetSet.Server);
        /// <summary>
        /// Holds the rows of the latest search plus the synthetic opening, total and closing rows;
        /// each search replaces it.
        /// </summary>
        List<vw_ledger_tran> l_list = new List<vw_ledger_tran>();
       
        public UCBankDaily_Report()
        {
            InitializeComponent();
            // Both dates start as today, so the first search covers a single day.
            txt_from.Text = DateTime.Now.ToShortDateString();
            txt_to.Text = DateTime.Now.ToShortDateString();
            grdItem.SelectionController = new GridSelectionControllerExt(grdItem);
            grdItem.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(GrdItem_PreviewKeyDown);


            // Only accounts whose Is_cust_supp_other is "bank" or "bankloan" are offered.
            var bank = vm.vw_ac_account_master.Where(r => r.Is_cust_supp_other == "bank" || r.Is_cust_supp_other=="bankloan");
            if (bank != null)
            {
                // The query runs once here, and the same list feeds both combo boxes, so equal
                // indexes name the same account; the SelectionChanged handlers rely on that.
                var b = bank.ToList();
                cmb_account.ItemsSource = b;
                cmb_account.DisplayMemberPath = "Name";
                cmb_account.SelectedValuePath = "id";

                cmb_account_no.ItemsSource = b;
                cmb_account_no.DisplayMemberPath = "ac_supp_cust_id";
                cmb_account_no.SelectedValue = "id";
                // Picking the first account lets a search run without the user choosing one.
                cmb_account.SelectedIndex = 0;
            }

            lbl_Status.Content = "";
            this.PreviewKeyDown += new KeyEventHandler(HandleEsc);
            this.Loaded += cmb_Loaded;

            // Another screen can hand over an account through PropGetSet.Account_Id; it is reset
            // to 0 after use, so it applies only to this construction, and the search runs at
            // once.
            if(PropGetSet.Account_Id != 0)
            {
                cmb_account.SelectedValue = PropGetSet.Account_Id;
                PropGetSet.Account_Id = 0;
                btnSearch_Click(null, null);
            }
        }
        private void cmb_Loaded(object sender, RoutedEventArgs e)
        {
            cmb_account_no.Focus();
        }

        /// <summary>
        /// Typed text that matches no item is cleared and focus is sent back, so the user cannot
        /// leave the box holding free text.
        /// </summary>
        private void cmb_account_no_LostFocus(object sender, RoutedEventArgs e)
        {
            if (cmb_account_no.Text != "" && cmb_account_no.SelectedIndex == -1)
            {
                cmb_account_no.Text = "";
                cmb_account_no.Focus();
            }
        }

        /// <summary>
        /// Same rule as the account-number box: unmatched text is cleared and focus returns.
        /// </summary>
        private void cmb_account_LostFocus(object sender, RoutedEventArgs e)
        {
            if (cmb_account.Text != "" && cmb_account.SelectedIndex == -1)
            {
                cmb_account.Text = "";
                cmb_account.Focus();
            }
        }

        /// <summary>
        /// Copies the account-number choice to cmb_account by index. This handler is detached from
        /// cmb_account's SelectionChanged during the assignment and attached again afterwards.
        /// </summary>
        private void cmb_account_no_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            cmb_account.SelectionChanged -= cmb_account_no_SelectionChanged;

            cmb_account.SelectedIndex = cmb_account_no.SelectedIndex;
            cmb_account.SelectionChanged += cmb_account_no_SelectionChanged;
        }

        /// <summary>
        /// Mirror of the handler above: cmb_account's index is copied to cmb_account_no, with this
        /// handler detached from cmb_account_no's SelectionChanged while the index is set.
        /// </summary>
        private void cmb_account_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            cmb_account_no.SelectionChanged -= cmb_account_SelectionChanged;
            cmb_account_no.SelectedIndex = cmb_account.SelectedIndex;
            cmb_account_no.SelectionChanged += cmb_account_SelectionChanged;
        }

        /// <summary>
        /// Escape asks for confirmation, with No as the default button; only a Yes replaces the
        /// parent's content with the home page.
        /// </summary>
        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                if (System.Windows.MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                {
                    (this.Parent as ContentControl).Content = new UCHomePage();
                }
            }
        }
        /// <summary>
        /// The count covers every row of the query, but both sums take only rows with is_clear ==
        /// 1. Each line sends its own query to the database. CR goes to lblTotalAmount and DR to
        /// lblTotalDebitAmount.
        /// </summary>
        private void sum(IQueryable<vw_ledger_tran> items)
        {
            lblTotalRecords.Content = items.Count();
            lblTotalAmount.Content = items.Where(r => r.is_clear == 1).Sum(r => r.CR);
            lblTotalDebitAmount.Content = items.Where(r => r.is_clear == 1).Sum(r => r.DR);

        }

        private void GrdItem_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
        }

        /// <summary>
        /// A click on the grid opens the selected row's source entry. An empty tran_main_id string
        /// stops here without navigating.
        /// </summary>
        private void grdItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            object selected_item = grdItem.SelectedItem;
            if (selected_item == null)
            {
                return;
            }
            vw_ledger_tran ledger = selected_item as vw_ledger_tran;
            string ID = ledger.tran_main_id.ToString();
            if (ID == "")
            {
                return;
            }
            PropGetSet.ledger_main_id = Convert.ToInt64(ID);
            OpenEntry(ledger, ID);
        }
        /// <summary>
        /// Also called with null arguments from the date, text, checkbox and constructor paths, so
        /// it must not use sender or e.
        /// </summary>
        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            // Multiplier used to turn a negative balance into a positive credit amount.
            int to_positive = -1;
            
            // A search needs an account-number selection; otherwise the user is told and nothing
            // changes.
            if (cmb_account_no.SelectedIndex == -1)
            {
                System.Windows.MessageBox.Show("Please select an account");
                return;
            }

            // DateTime.TryParse parses the DatePicker text with the current culture, matching the
            // ToShortDateString values set in the constructor.
            DateTime from, to;
            if (!DateTime.TryParse(txt_from.Text, out from) || !DateTime.TryParse(txt_to.Text, out to))
            {
                System.Windows.MessageBox.Show("Please enter a valid date");
                return;
            }
            // Both dates are inclusive. Rows with entity_type_id 2 are left out of the listing and
            // counted in the opening balance instead.
            var sql = vm.vw_ledger_tran.Where(r => r.EntryDate >= from && r.EntryDate <= to && r.entity_type_id != 2);

          
            // If SelectedValue cannot be converted, the exception is swallowed and the id stays 0.
            long ledger_main_id = 0;
            try
            {
                ledger_main_id = Convert.ToInt64(cmb_account.SelectedValue);
            }
            catch (Exception)
            {
            }


            // The account filter is added only when cmb_account has a selection.
            if (cmb_account.SelectedIndex != -1)
            {
                sql = sql.Where(r=> r.AccId==ledger_main_id);
            }


            if (sql != null)
            {

                // The labels are filled from the query before the synthetic rows exist, so they
                // reflect real ledger rows only.
                sum(sql);

                l_list = sql.ToList();


                //opening bal

                var open = vm.vw_ledger_tran.Where(r => r.AccId==ledger_main_id &&
                 (r.EntryDate >= from && r.EntryDate <= to && r.entity_type_id == 2
                 || r.EntryDate<from));

                // The opening balance uses this account's cleared rows dated before the from date,
                // plus in-range rows with entity_type_id 2.
                vw_ledger_tran opening_row = new vw_ledger_tran();
              
                opening_row.EntryType = "Opening";
                opening_row.EntryDate = from;
                opening_row.Perticular = "Opening Balance";

                    // Net opening is cleared DR minus cleared CR, with a missing sum taken as 0.
                    // Example: DR 5000 and CR 3000 give 2000, shown as DR 2000. DR 1000 and CR
                    // 4000 give -3000, shown as CR 3000 through to_positive. A net of exactly 0
                    // goes to CR as 0.
                    var open_dr_cr = (open.Where(r => r.is_clear == 1).Sum(r => r.DR) ?? 0) - (open.Where(r => r.is_clear == 1).Sum(r => r.CR) ?? 0);

                    if (open_dr_cr > 0)
                    {
                        opening_row.DR = open_dr_cr;
                    }
                    else
                    {
                        opening_row.CR = open_dr_cr * to_positive;
                    }
                // The opening row carries the from date. OrderBy is a stable sort, so because this
                // row is inserted first it stays ahead of real rows dated the same day.
                l_list.Insert(0, opening_row);

                // The total row is dated now, so after sorting it follows every row dated up to
                // the current moment.
                vw_ledger_tran tot = new vw_ledger_tran();
                tot.EntryDate = DateTime.Now;
                tot.Perticular =   "Total";

                // Period balance plus opening gives the closing figure. Example: opening 2000,
                // cleared DR 1500 and CR 500 give tot_v 1000 and Total_Bal 3000.
                tot.CR = l_list.Where(r => r.is_clear == 1).Sum(r => r.CR);
                tot.DR = l_list.Where(r => r.is_clear == 1).Sum(r => r.DR);
                decimal? tot_v = tot.DR - tot.CR;
                decimal? Total_Bal =  tot_v + open_dr_cr;


                l_list.Add(tot);

                // Also dated now and added after the total row, so the stable sort keeps it last
                // of the two.
                vw_ledger_tran closing_row = new vw_ledger_tran();
                closing_row.EntryDate = DateTime.Now;
              
                closing_row.Perticular = "Closing Balance";

                // A positive closing balance means the bank owes the firm, so it is shown as to be
                // received. Zero or below is reported as to be paid, with the sign flipped by
                // to_positive.
                if (Total_Bal > 0)
                {
                    closing_row.DR = Total_Bal;
                    lbl_Status.Content = String.Format("Rs. {0} to be received", closing_row.DR);
                }
                else
                {
                    // A null Total_Bal fails the > 0 test and lands here, where CR also becomes
                    // null.
                    closing_row.CR = Total_Bal * to_positive;
                    lbl_Status.Content = String.Format("Rs. {0} to be paid", closing_row.CR);
                }
                l_list.Add(closing_row);



                // OrderBy is deferred, so the grid gets a sorted view over l_list, not a new list.
                grdItem.ItemsSource = l_list.OrderBy(r => r.EntryDate);
                // The stored count includes the three synthetic rows.
                PropGetSet.LedgerCount = l_list.Count();

            }
            else
            {
                grdItem.ItemsSource = null;
            }
            cmb_account_no.Focus();
        }
        /// <summary>
        /// Text columns wrap. The listed columns are cancelled and never appear, which hides ids
        /// and internal flags from the grid.
        /// </summary>
        private void grdItem_AutoGeneratingColumn(object sender, AutoGeneratingColumnArgs e)
        {
            if (e.Column is GridTextColumn)
            {
                (e.Column as GridTextColumn).TextWrapping = TextWrapping.Wrap;
            }
            if (e.Column.MappingName == "Perticular1")
            {
                (e.Column as GridTextColumn).TextWrapping = TextWrapping.Wrap;
                e.Column.HeaderText = "Items & Qty";
            }
            if (e.Column.MappingName == "AccId" ||
                e.Column.MappingName == "id" ||
                e.Column.MappingName == "tran_main_id" ||
                e.Column.MappingName == "is_clear" ||
                e.Column.MappingName == "Perticular1" ||
                e.Column.MappingName == "entity_type_id"
                )
            {
                e.Cancel = true;
            }
        }
        /// <summary>
        /// Any change in the search text reruns the full search.
        /// </summary>
        private void txtSearch_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        /// <summary>
        /// Closing either calendar reruns the search with the new dates.
        /// </summary>
        private void txt_from_CalendarClosed(object sender, RoutedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        private void txt_to_CalendarClosed(object sender, RoutedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        /// <summary>
        /// Enter opens the selected row the same way as a click. PropGetSet.ledger_main_id is set
        /// only inside OpenEntry, and only when the entry type is found.
        /// </summary>
        private void grdItem_KeyUp(object sender, KeyEventArgs e)
        {
            
            
            if (e.Key == Key.Return)
            {
                object selected_item = grdItem.SelectedItem;
                if (selected_item == null)
                {
                    return;
                }
                vw_ledger_tran ledger = selected_item as vw_ledger_tran;
                string ID = ledger.tran_main_id.ToString();
                if (ID == "")
                {
                    return;
                }
                OpenEntry(ledger, ID);
            }
        }


        /// <summary>
        /// The row's EntryType text is matched against ledger_entity_type_tbl.type. If no type
        /// matches, nothing happens. A matched id with no case below sets ledger_main_id but does
        /// not navigate. Ids 10 to 14 all pass the id through voucher_id, and the screen that is
        /// created decides how to use it.
        /// </summary>
        private void OpenEntry(vw_ledger_tran ledger_main, string ID)
        {
            var et = vm.ledger_entity_type_tbl.FirstOrDefault(r => r.type == ledger_main.EntryType);
            if (et != null)
            {
                PropGetSet.ledger_main_id = Convert.ToInt64(ID);
                switch (et.id)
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
        }

        /// <summary>
        /// Return is left unhandled here so the grid's KeyUp handler still gets it.
        /// </summary>
        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                e.Handled = false;
            }
        }

        /// <summary>
        /// Same as the preview key-down: Return is left unhandled here.
        /// </summary>
        private void Window_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                e.Handled = false;
            }
        }

        /// <summary>
        /// Toggling the checkbox reruns the search.
        /// </summary>
        private void chk_showInfo_Click(object sender, RoutedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

       

       

        /// <summary>
        /// The print title adds the chosen account's display text, and the two date texts are
        /// passed as they appear in the pickers.
        /// </summary>
        private void print_Click(object sender, RoutedEventArgs e)
        {
            string title = "";
            if (cmb_account.SelectedIndex != -1)
            {
                title =  cmb_account.Text;
            }
            PropGetSet.PrintSetting(grdItem, "Bank Book Report - " + title, txt_from.Text, txt_to.Text);
        }

        /// <summary>
        /// Exports the grid's current view with default ExcelExportingOptions and passes the result
        /// to clsExportToExcel.ExportExcel.
        /// </summary>
        private void ExcelExport_Click(object sender, RoutedEventArgs e)
        {
            ExcelExportingOptions excelOptions = new ExcelExportingOptions();
            clsExportToExcel.ExportExcel(grdItem.ExportToExcel(grdItem.View, excelOptions));
        }
    }
}
