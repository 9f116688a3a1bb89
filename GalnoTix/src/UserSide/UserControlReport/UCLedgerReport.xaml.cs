/*
 * Builds a ledger for an account over a date range and shows it in a grid, with an opening
 * balance, one debit row and one credit row per transaction, a total and a closing balance, all
 * read from vw_ledger_tran through one shared database context. Two account combos, one by name
 * and one by account number, are bound to the same list and copy each other's selected index. The
 * search reruns from the button, the date calendars, text changes and the show-info checkbox.
 * Clicking a row or pressing Enter on it opens that transaction's entry screen in the parent
 * content control, handing the id over through static PropGetSet fields. The grid can be printed,
 * exported to Excel, or saved as PDF and emailed on a BackgroundWorker.
 */
namespace GalnoTix.UserSide.UserControlReport
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Data.Entity;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using GalnoTix.model;
    using GalnoTix.model_cs;
    using GalnoTix.UserSide;
    using Syncfusion.Pdf;
    using Syncfusion.Pdf.Graphics;
    using Syncfusion.UI.Xaml.Grid;
    using Syncfusion.UI.Xaml.Grid.Converter;
    using Syncfusion.XlsIO;

    public partial class UCLedgerReport : UserControl
    {
        /// <summary>
        /// Receives the auto-fit height on every QueryRowHeight call; it only matters inside that
        /// handler.
        /// </summary>
        double autoHeight;
        /// <summary>
        /// One context serves the control's whole life: the combos, the searches, the entry-type
        /// lookup and the PDF header queries all use it.
        /// </summary>
        KDEDBContext vm = new KDEDBContext(PropGetSet.Server);

        /// <summary>
        /// Holds the rows of the current report; each search clears and refills it, and the grid is
        /// bound to a date-ordered view of it.
        /// </summary>
        List<vw_ledger_tran> l_list = new List<vw_ledger_tran>();
        /// <summary>
        /// Sends the ledger email off the UI thread; its handlers are attached in cmb_Loaded, not
        /// here.
        /// </summary>
        readonly BackgroundWorker worker = new BackgroundWorker();
        GridRowSizingOptions gridRowResizingOptions = new GridRowSizingOptions();

        public UCLedgerReport()
        {
            this.InitializeComponent();
            // The default range is 1 April of PropGetSet.CurrentYear to 31 March of the next year;
            // for 2023 that is 1/4/2023 to 31/3/2024, written in the current culture's short date
            // form.
            string from = new DateTime(PropGetSet.CurrentYear, 4, 1).ToShortDateString();
            txt_from.Text = from;
            string to = new DateTime(PropGetSet.CurrentYear + 1, 3, 31).ToShortDateString();
            txt_to.Text = to;
            grdItem.SelectionController = new model_cs.GridSelectionControllerExt(grdItem);
            grdItem.PreviewKeyDown += GrdItem_PreviewKeyDown;
            this.grdItem.QueryRowHeight += dataGrid_QueryRowHeight; ;

            // Both combos take this same list, so an index names the same account in either one;
            // the selection syncing depends on that.
            List<GalnoTix.model.vw_ac_account_master> B_list = vm.vw_ac_account_master.OrderBy(r => r.Name).ToList();
            cmb_account.ItemsSource = B_list;
            cmb_account.DisplayMemberPath = "Name";
            cmb_account.SelectedValuePath = "id";

            cmb_account_no.ItemsSource = B_list;
            cmb_account_no.DisplayMemberPath = "ac_supp_cust_id";
            cmb_account_no.SelectedValue = "id";

            lbl_Status.Content = "";
            PreviewKeyDown += new KeyEventHandler(HandleEsc);
            Loaded += cmb_Loaded;

            // A nonzero PropGetSet.Account_Id preselects that account and runs the search at once;
            // it is reset to 0 so later openings of this screen start with no account.
            if (PropGetSet.Account_Id != 0)
            {
                cmb_account.SelectedValue = PropGetSet.Account_Id;
                PropGetSet.Account_Id = 0;
                btnSearch_Click(null, null);
            }
        }
        /// <summary>
        /// Row height changes only when the auto-fit height is above 24, so rows with wrapped
        /// particulars grow and all other rows keep the grid's default height.
        /// </summary>
        private void dataGrid_QueryRowHeight(object sender, Syncfusion.UI.Xaml.Grid.QueryRowHeightEventArgs e)
        {
            if (this.grdItem.GridColumnSizer.GetAutoRowHeight(e.RowIndex, this.gridRowResizingOptions, out autoHeight))
            {
                if (autoHeight > 24)
                {
                    e.Height = autoHeight;
                    e.Handled = true;
                }
            }
        }
        /// <summary>
        /// Besides setting the first focus, this attaches the worker's handlers, so the email send
        /// reports nothing unless the control has loaded.
        /// </summary>
        private void cmb_Loaded(object sender, RoutedEventArgs e)
        {
            cmb_account_no.Focus();
            worker.DoWork += worker_DoWork;
            worker.RunWorkerCompleted += worker_RunWorkerCompleted;
        }

        /// <summary>
        /// Typed text that matches no item is cleared and focus is held here, so the combo never
        /// keeps free text with no selection behind it.
        /// </summary>
        private void cmb_account_no_LostFocus(object sender, RoutedEventArgs e)
        {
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
        /// The index is copied to the name combo because both use the same list; this handler is
        /// unhooked from that combo's event while the index is set, then hooked again.
        /// </summary>
        private void cmb_account_no_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            cmb_account.SelectionChanged -= cmb_account_no_SelectionChanged;
            cmb_account.SelectedIndex = cmb_account_no.SelectedIndex;
            cmb_account.SelectionChanged += cmb_account_no_SelectionChanged;
        }

        /// <summary>
        /// Mirrors the name combo's index onto the number combo, unhooking and rehooking this
        /// handler on that combo in the same way.
        /// </summary>
        private void cmb_account_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            cmb_account_no.SelectionChanged -= cmb_account_SelectionChanged;
            cmb_account_no.SelectedIndex = cmb_account.SelectedIndex;
            cmb_account_no.SelectionChanged += cmb_account_SelectionChanged;
        }

        /// <summary>
        /// After a Yes to the prompt, Escape swaps the home page into the parent; the parent must
        /// be a ContentControl.
        /// </summary>
        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                if (MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                {
                    var ParentControl = this.Parent as ContentControl;
                    ParentControl.Content = new UCHomePage();
                }
            }
        }

        /// <summary>
        /// The credit total goes to lblTotalAmount and the debit total to lblTotalDebitAmount; the
        /// count includes the opening, total and closing rows.
        /// </summary>
        private void sum(decimal? cr, decimal? dr, int count)
        {
            lblTotalRecords.Content = count;
            lblTotalAmount.Content = cr;
            lblTotalDebitAmount.Content = dr;
        }
        private void GrdItem_PreviewKeyDown(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// The row's tran_main_id is the entry key; an empty string, which comes only from a
        /// value-less id, stops the click there.
        /// </summary>
        private void grdItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            object item = grdItem.SelectedItem;
            if (item == null) return;
            vw_ledger_tran ledger_main = item as vw_ledger_tran;
            string ID = ledger_main.tran_main_id.ToString();
            if (ID == "") return;
            PropGetSet.ledger_main_id = Convert.ToInt64(ID);
            OpenEntry(ledger_main, ID);
        }

        /// <summary>
        /// A search needs an account number selection; the calendar, text and checkbox handlers
        /// also come here, so each of them shows this message while no account is chosen.
        /// </summary>
        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            if(cmb_account_no.SelectedIndex == -1)
            {
                MessageBox.Show("Please select an account");
                return;
            }

            LEDGERBALANCE();
            cmb_account_no.Focus();
        }

        /// <summary>
        /// Fills l_list with the opening row first, the period rows next, then the total and
        /// closing rows, binds the grid and updates the summary labels and lbl_Status.
        /// </summary>
        private void LEDGERBALANCE()
        {
            int to_positive = -1;
            // The text is parsed with the current culture, in which the defaults set in the
            // constructor are written; text that is no date leaves the grid as it is.
            DateTime from, to;
            if (!DateTime.TryParse(txt_from.Text, out from) || !DateTime.TryParse(txt_to.Text, out to))
                return;
            // Rows with entity_type_id 2 are left out of the period rows here and are counted in
            // the opening balance query further down.
            var tl = vm.vw_ledger_tran.Where(r => r.EntryDate >= from && r.EntryDate <= to && r.entity_type_id != 2);
            long ledger_main_id = 0;
            try
            {
                // A selected value that cannot convert leaves the id at 0; the filter below is
                // applied only while an account is selected.
                ledger_main_id = Convert.ToInt64(cmb_account.SelectedValue);
            }
            catch (Exception)
            {
            }
            if (cmb_account.SelectedIndex != -1)
                tl = tl.Where(r => r.AccId == ledger_main_id);
            if (tl == null)
            {
                grdItem.ItemsSource = null;
                return;
            }
            l_list.Clear();

            // Keys are entity types and values are the transaction ids already turned into rows,
            // so each (type, transaction) pair is handled once however many lines it has in tl.
            Dictionary<Nullable<long>,List<long?>> seen_transactions = new Dictionary<Nullable<long>,List<long?>>();
            foreach ( var  ti in tl)
            {
                vw_ledger_tran debit_row = new vw_ledger_tran();

                if (seen_transactions.ContainsKey(ti.entity_type_id))
                {
                    if (seen_transactions[ti.entity_type_id].Contains(ti.tran_main_id))
                        continue;
                    seen_transactions[ti.entity_type_id].Add(ti.tran_main_id);
                }
                else
                {
                    seen_transactions.Add(ti.entity_type_id, new List<long?> { ti.tran_main_id });
                }
                PropGetSet.CopyPropertyValues(ti, debit_row);
                debit_row.id = ti.id;
                // The debit is summed over every line of this transaction in the filtered query,
                // in a separate database query; lines of DR 100 and DR 50 give one debit row of
                // 150.
                debit_row.DR = tl.Where(r=> r.entity_type_id == ti.entity_type_id && r.tran_main_id == ti.tran_main_id).Sum(r => r.DR);
                debit_row.CR = 0;
                // A transaction with no debit gets no debit row, and one with no credit gets no
                // credit row, so one transaction yields zero, one or two rows.
                if (debit_row.DR != 0)
                    l_list.Add(debit_row);
                var credit_row = new vw_ledger_tran();
                PropGetSet.CopyPropertyValues(ti, credit_row);
                credit_row.CR = tl.Where(r => r.entity_type_id == ti.entity_type_id && r.tran_main_id == ti.tran_main_id).Sum(r => r.CR);
                credit_row.DR = 0;
                // When a transaction has both rows and the same particulars, the credit row's
                // description is blanked so the text is shown once.
                if (debit_row.Perticular == credit_row.Perticular && debit_row.Perticular1 == credit_row.Perticular1)
                    if (debit_row.DR != 0)
                        credit_row.Perticular1 = "";
                if (credit_row.CR != 0)
                    l_list.Add(credit_row);
            }

            // The opening balance takes entity type 2 rows inside the range plus every row dated
            // before the start, for the same account filter.
            var cm = vm.vw_ledger_tran.Where(r => (r.EntryDate >= from && r.EntryDate <= to && r.entity_type_id == 2) || r.EntryDate < from);
            if (cmb_account.SelectedIndex != -1)
                cm = cm.Where(r => r.AccId == ledger_main_id);
            var op = new vw_ledger_tran();
            op.EntryType = "Opening";
            op.EntryDate = from;
            op.Perticular = "Opening Balance";
            // Only rows with is_clear equal to 1 count, and an empty set sums to null, which ??
            // turns into 0.
            var opening_cr = (cm.Where(r => r.is_clear == 1).Sum(r => r.CR) ?? 0);
            var opening_dr = (cm.Where(r => r.is_clear == 1).Sum(r => r.DR) ?? 0);
            // Debit minus credit: a positive result is an opening debit, and zero or negative is
            // an opening credit. For example, DR 500 and CR 800 give -300, shown as CR 300 because
            // to_positive is -1.
            decimal? opening_balance = opening_dr- opening_cr;
            if (opening_balance > 0)
                op.DR = opening_balance;
            else
            {
                // A zero balance also lands here and gives an opening credit of 0.
                op.CR = opening_balance * (Nullable<decimal>)to_positive;
            }
                // Inserting at index 0 keeps the opening row first among the rows dated on the
                // start date, since the ordering below is stable.
                l_list.Insert(0, op);
            var t = new vw_ledger_tran();
            t.EntryDate = to;
            t.Perticular = "Total";
            // The opening row never has is_clear set, so it is outside these sums; its figures are
            // added in after the closing balance is worked out.
            t.CR = l_list.Where(r => r.is_clear == 1).Sum(r => r.CR);
            t.DR = l_list.Where(r => r.is_clear == 1).Sum(r=>r.DR);
            // The closing balance is worked out from the period totals plus the signed opening
            // figure opening_balance, before the opening row is added into the totals. For
            // example, period DR 1000, CR 400 and opening -300 give 300 to be received.
            decimal? cr_dr = t.DR - t.CR + opening_balance;
            // After this the total row carries period plus opening; with the example figures, DR
            // 1000 and CR 400 plus an opening CR 300 give DR 1000 and CR 700.
            t.CR = (t.CR == null?0: t.CR)+(op.CR==null?0:op.CR);
            t.DR = (t.DR == null ? 0 : t.DR) + (op.DR == null ? 0 : op.DR);
            l_list.Add(t);
            var v = new vw_ledger_tran();
            v.EntryDate = to;
            v.Perticular = "Closing Balance";

            // A positive balance is a debit to be received; zero or less becomes a positive credit
            // to be paid, so a zero balance reads Rs. 0 to be paid.
            if (cr_dr > 0)
            {
                v.DR = cr_dr;
                lbl_Status.Content = String.Format("Rs. {0} to be received", v.DR);
            }
            else
            {
                v.CR = cr_dr * (Nullable<decimal>)to_positive;
                lbl_Status.Content = String.Format("Rs. {0} to be paid", v.CR);
            }
            l_list.Add(v);
            // OrderBy is stable, so transactions dated on the end date stay ahead of the Total and
            // Closing Balance rows that share that date.
            grdItem.ItemsSource = l_list.OrderBy(r => r.EntryDate);

            // The count includes the three added rows, so two transactions give 5.
            PropGetSet.LedgerCount = l_list.Count();
            sum(t.CR, t.DR, l_list.Count());
        }

        /// <summary>
        /// Column setup for the Syncfusion grid: particulars wrap, Perticular1 is headed
        /// Description_Of_Items, and key and flag columns stay hidden.
        /// </summary>
        private void grdItem_AutoGeneratingColumn(object sender, AutoGeneratingColumnArgs e)
        {
            if (e.Column.MappingName == "Perticular")
            {
                (e.Column as GridTextColumn).TextWrapping = TextWrapping.Wrap;
                e.Column.HeaderText = "Perticular";
            }
            if (e.Column.MappingName == "Perticular1")
            {
                (e.Column as GridTextColumn).TextWrapping = TextWrapping.Wrap;
                e.Column.HeaderText = "Description_Of_Items";
            }
            // Perticular1 is dropped while show-info is unchecked; clicking the box reruns the
            // search, which assigns ItemsSource again.
            if (chk_showInfo.IsChecked == false)
                if (e.Column.MappingName == "Perticular1")
                    e.Cancel = true;
            if (e.Column.MappingName == "AccId" || e.Column.MappingName == "id" || e.Column.MappingName == "tran_main_id" || e.Column.MappingName == "is_clear" || e.Column.MappingName == "entity_type_id")
                e.Cancel = true;
        }

        /// <summary>
        /// The same column rules for a WPF DataGrid, which also show EntryDate and DueDate as
        /// day/month/year; entity_type_id is not hidden here.
        /// </summary>
        private void grdItem_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            if (chk_showInfo.IsChecked == false)
                if (e.PropertyName == "Perticular1")
                    e.Cancel = true;
            if (e.PropertyName == "AccId" || e.PropertyName == "id" || e.PropertyName == "tran_main_id" || e.PropertyName == "is_clear")
                e.Cancel = true;
            if (e.PropertyName == "EntryDate" || e.PropertyName == "DueDate")
                (e.Column as System.Windows.Controls.DataGridTextColumn).Binding.StringFormat = "dd/MM/yyyy";
        }
        /// <summary>
        /// Every edit reruns the whole ledger query.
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
        /// Enter on a selected row opens its entry like a click does; OpenEntry sets
        /// PropGetSet.ledger_main_id itself.
        /// </summary>
        private void grdItem_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                object item = grdItem.SelectedItem;
                if (item == null) return;
                vw_ledger_tran ledger_main = item as vw_ledger_tran;
                string ID = ledger_main.tran_main_id.ToString();
                if (ID == "") return;
                OpenEntry(ledger_main, ID);
            }
        }

        /// <summary>
        /// Finds the entry type whose type text equals the row's EntryType and uses that type's id
        /// to choose the screen to open.
        /// </summary>
        private void OpenEntry(vw_ledger_tran ledger_main, string ID)
        {
            var ld = vm.ledger_entity_type_tbl.FirstOrDefault(r => r.type == ledger_main.EntryType);
            // Rows with no matching entry type open nothing; the synthetic Opening row is one
            // case, since its EntryType is "Opening".
            if (ld == null)
                return;
            // The id is set before the switch, so it changes even when the type id matches no case
            // below and nothing opens.
            PropGetSet.ledger_main_id = Convert.ToInt64(ID);
            var ParentControl = this.Parent as ContentControl;
            // Each case copies the id into the PropGetSet field paired with its screen and then
            // places a new instance of that screen in the parent.
            switch ((int)(ld.id))
            {
                case 1:
                    PropGetSet.Purchase_tran_main_id = PropGetSet.ledger_main_id;
                    ParentControl.Content = new UCPurchaseTran();
                    break;
                case 19:
                    PropGetSet.PR_tran_main_id = PropGetSet.ledger_main_id;
                    ParentControl.Content = new UCPRTran();
                    break;
                case 3:
                    PropGetSet.DC_tran_main_id = PropGetSet.ledger_main_id;
                    ParentControl.Content = new UCDCTran();
                    break;
                case 4:
                    PropGetSet.sales_tran_main_id = PropGetSet.ledger_main_id;
                    ParentControl.Content = new UCSalesTran();
                    break;
                case 6:
                    PropGetSet.SR_tran_main_id = PropGetSet.ledger_main_id;
                    ParentControl.Content = new UCSRTran();
                    break;
                case 7:
                    PropGetSet.wholesales_tran_main_id = PropGetSet.ledger_main_id;
                    ParentControl.Content = new UCWholeSalesTran();
                    break;
                case 8:
                    PropGetSet.cash_sales_tran_main_id = PropGetSet.ledger_main_id;
                    ParentControl.Content = new UCCash_SalesTran();
                    break;
                case 9:
                    PropGetSet.wcash_sales_tran_main_id = PropGetSet.ledger_main_id;
                    ParentControl.Content = new UCWCash_SalesTran();
                    break;
                // Types 10 to 14 all pass the id through PropGetSet.voucher_id and differ only in
                // the screen they open.
                case 10:
                    PropGetSet.voucher_id = PropGetSet.ledger_main_id;
                    ParentControl.Content = new UCReceipt();
                    break;
                case 11:
                    PropGetSet.voucher_id = PropGetSet.ledger_main_id;
                    ParentControl.Content = new UCPaymentTran();
                    break;
                case 12:
                    PropGetSet.voucher_id = PropGetSet.ledger_main_id;
                    ParentControl.Content = new UCBankTran();
                    break;
                case 13:
                    PropGetSet.voucher_id = PropGetSet.ledger_main_id;
                    ParentControl.Content = new UCCreditNoteTran();
                    break;
                case 14:
                    PropGetSet.voucher_id = PropGetSet.ledger_main_id;
                    ParentControl.Content = new UCDebitNoteTran();
                    break;
                case 15:
                    PropGetSet.itemwise_debitnote_tran_main_id = PropGetSet.ledger_main_id;
                    ParentControl.Content = new UCItemwise_debitnoteTran();
                    break;
                case 16:
                    PropGetSet.itemwise_creditnote_tran_main_id = PropGetSet.ledger_main_id;
                    ParentControl.Content = new UCItemwise_creditnoteTran();
                    break;
                case 17:
                    PropGetSet.journal_main_id = PropGetSet.ledger_main_id;
                    ParentControl.Content = new UCJournalTran();
                    break;
                case 18:
                    PropGetSet.petty_cash_main_id = PropGetSet.ledger_main_id;
                    ParentControl.Content = new UCPettyCashTran();
                    break;
            }
        }

        /// <summary>
        /// Return is marked unhandled on both preview events so the key still reaches the grid's
        /// KeyUp handler.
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

        private void chk_showInfo_Click(object sender, RoutedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        /// <summary>
        /// Prints only while an account is selected, passing the report title, the date texts, 50
        /// and the account id.
        /// </summary>
        private void print_Click(object sender, RoutedEventArgs e)
        {
            if (cmb_account.SelectedIndex != -1)
            {
                object AccId = cmb_account.SelectedValue;
                PropGetSet.PrintSetting(grdItem, "Ledger Report", txt_from.Text, txt_to.Text, true, true, 50, Convert.ToInt64(AccId), PrintOrientation.Portrait
                    );
            }
        }

        /// <summary>
        /// Exports the grid's current view, so sorting or filtering done in the grid carries into
        /// the workbook.
        /// </summary>
        private void ExcelExport_Click(object sender, RoutedEventArgs e)
        {
            ExcelExportingOptions exportingOptions = new ExcelExportingOptions();
            var excelEngine = grdItem.ExportToExcel(grdItem.View, exportingOptions);
            clsExportToExcel.ExportExcel(excelEngine);
        }
        private void EmailExport_Click(object sender, RoutedEventArgs e)
        {
            // A click while the last email is still being sent is turned away.
            if (worker.IsBusy) return;
            // Each page of the PDF gets the header built in PdfHeaderFooterEventHandler, and all
            // columns are fitted onto one page width.
            PdfExportingOptions pdfExportingOptions = new PdfExportingOptions();
            pdfExportingOptions.PageHeaderFooterEventHandler = PdfHeaderFooterEventHandler;
            pdfExportingOptions.FitAllColumnsInOnePage = true;
            //Exporting to Pdf document format.
            var pdfDocument = this.grdItem.ExportToPdf(pdfExportingOptions);
            PropGetSet.ReportSave = "LedgerReport";
            // The PDF goes to a fixed name in the pdf folder under the working directory and
            // replaces the file from the last export.
            pdfDocument.Save(@"pdf\" + PropGetSet.ReportSave + "expert.pdf");
            object d = cmb_account.SelectedValue;
            var c = new model.vw_ac_account_master();
            // With no account selected, the Param carries an empty account whose Email is null, so
            // the worker sends nothing.
            if (d != null)
            {
                long Account_Id = Convert.ToInt64(d);
                c = vm.vw_ac_account_master.FirstOrDefault(r => r.id == Account_Id);
            }
            Param q = new Param();
            q.cust = c;
            // "Email Send" is shown when the send completes and the server took the mail.
            worker.RunWorkerAsync(q);
        }
        /// <summary>
        /// Runs for each exported page and reads the account name and the address of company row 1
        /// each time; a missing row leaves that part blank.
        /// </summary>
        public void PdfHeaderFooterEventHandler(object sender, PdfHeaderFooterEventArgs e)
        {

            PdfFont FontItalic = new PdfStandardFont(PdfFontFamily.TimesRoman, 8);
            PdfPageTemplateElement header = new PdfPageTemplateElement(e.PdfPage.GetClientSize().Width, 50);
            object d = cmb_account.SelectedValue;
            String Name = "";
            if (d != null)
            {
                long Account_Id = Convert.ToInt64(d);
                var customer = vm.ac_master_tbl.FirstOrDefault(r => r.id == Account_Id);

                if (customer != null)
                    Name = customer.Name;
            }
            var comp = "";
            model.ci_company_info_tbl ci = vm.ci_company_info_tbl.FirstOrDefault(r => r.id == 1);
            if (ci != null)
            { 
                comp = ci.address_1 + " " + ci.address_2;
            }
            // Four header lines: company name, address, account name and the date range exactly as
            // typed in the two date boxes.
            string header_text = " Company Name : " + PropGetSet.CompanyName + " \n Comp. Add : " + comp + " \n Ledger Report : " + Name + "\n From " + txt_from.Text + " - " + txt_to.Text;
            header.Graphics.DrawString(header_text, FontItalic, PdfPens.Gray, 70, 3);

            e.PdfDocumentTemplate.Top = header;
        }
        /// <summary>
        /// Runs on a worker thread, so it reads only the Param and PropGetSet, not the controls.
        /// </summary>
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            var arg = e.Argument as Param;
            model.vw_ac_account_master cust = arg.cust; // pass the varibale to send for mail
            // With no email address the result stays null and the completion handler shows
            // nothing.
            if (!string.IsNullOrEmpty(cust.Email))
            {

                e.Result = vw_email_model.sendLedger(cust, cust.Email, "Ledger Report from " + PropGetSet.CompanyName);
                // ReportSave is cleared only after a send is tried.
                PropGetSet.ReportSave = "";
            }
        }
        /// <summary>
        /// Runs back on the UI thread, where an exception from the send is shown as its message.
        /// </summary>
        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
                MessageBox.Show(e.Error.Message);
            else if ((e.Result as string) == "Y")
                MessageBox.Show("Email Send");
        }

    }

}
