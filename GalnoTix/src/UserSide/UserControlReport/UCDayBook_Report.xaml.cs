/*
 * Shows a day book for one date in a grid and lets the user jump from a listed entry to the screen
 * that edits it. The search button binds one of three result sets, chosen by the combo box index:
 * all transactions, sales and purchases only, or item stock movement. A mouse click on a row of
 * the first two kinds reads its id and entry type, and OpenEntry stores the id in static
 * PropGetSet fields. It then replaces the parent ContentControl's content with the matching
 * transaction screen. The id is stored before that screen is constructed, so the value is already
 * in place when the new control is built.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GalnoTix.UserSide.UserControlReport
{
    /// <summary>
    /// Interaction logic for UCDayBook_Report.xaml
    /// </summary>
    public partial class UCDayBook_Report : UserControl
    {
        /// <summary>
        /// Database context for this control, opened against PropGetSet.Server; in this code only
        /// the stock movement query reads from it.
        /// </summary>
        KDEDBContext vm = new KDEDBContext(PropGetSet.Server);
        public UCDayBook_Report()
        {
            InitializeComponent();
            // The date box starts at today's date in short form, so a search right after opening
            // parses it back as today at midnight.
            this.txt_from.Text = DateTime.Now.ToShortDateString();

            // Index 0 selects the all-transactions book, so a search works without the user
            // picking a book first.
            this.cmbBookfor.SelectedIndex = 0;
            this.grdItem.SelectionController = new model_cs.GridSelectionControllerExt(this.grdItem);
            // PreviewKeyDown is a tunnelling event, so this control sees Escape before any focused
            // child inside it can handle the key.
            this.PreviewKeyDown += new KeyEventHandler(HandleEsc);
        }

        /// <summary>
        /// When the user presses Escape and answers Yes (No is the default button), this handler
        /// only resets PropGetSet.petty_cash_main_id to 0; it changes nothing else on the screen.
        /// </summary>
        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                if (MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                {
                    PropGetSet.petty_cash_main_id = 0;
                }
            }
        }

        private void grdItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var record = this.grdItem.SelectedItem;
            if (record == null)
                return;
            // Only books 0 and 1 bind vw_daybook_alltransaction rows; book 2 binds anonymous stock
            // rows, so clicks there are ignored.
            if (this.cmbBookfor.SelectedIndex == 0 || this.cmbBookfor.SelectedIndex == 1)
            {
                var record1 = record as vw_daybook_alltransaction;
                // The as cast gives null instead of throwing if the row is some other type, and
                // the click is then ignored.
                if (record1 == null)
                    return;
                string ID = record1.id.ToString();
                if (e.ClickCount > 0)
                {
                    if (ID != "")
                    {
                        OpenEntry(record1, ID);
                    }
                    else
                    {
                        return;
                    }
                }
            }
        }
        /// <summary>
        /// Maps the row's EntryType text to a screen by exact, case-sensitive string match and
        /// swaps that screen into the parent. The cast of Parent throws InvalidCastException if
        /// this control is not hosted directly in a ContentControl.
        /// </summary>
        private void OpenEntry(vw_daybook_alltransaction daybook, string ID)
        {
            string EntryType = daybook.EntryType;
            // ledger_main_id is set for every entry type, including types that match no case
            // below.
            PropGetSet.ledger_main_id = Convert.ToInt64(ID);

            // Most cases copy the id into a field of their own. The five voucher-style types
            // (receipt, payment, bank cash, credit note, debit note) all share
            // PropGetSet.voucher_id.
            switch (EntryType)
            {
                case "Purchase":
                    PropGetSet.Purchase_tran_main_id = PropGetSet.ledger_main_id;
                    ((ContentControl)(this.Parent)).Content = new UCPurchaseTran();
                    break;
                case "Purchase Order":
                    PropGetSet.PO_tran_main_id = PropGetSet.ledger_main_id;
                    ((ContentControl)(this.Parent)).Content = new UCPOTran();
                    break;
                case "Quotation":
                    PropGetSet.QC_tran_main_id = PropGetSet.ledger_main_id;
                    ((ContentControl)(this.Parent)).Content = new UCQCTran();
                    break;
                case "Delivery Challan":
                    PropGetSet.DC_tran_main_id = PropGetSet.ledger_main_id;
                    ((ContentControl)(this.Parent)).Content = new UCDCTran();
                    break;
                case "Purchase Return":
                    PropGetSet.PR_tran_main_id = PropGetSet.ledger_main_id;
                    ((ContentControl)(this.Parent)).Content = new UCPRTran();
                    break;
                case "Credit Sales":
                    PropGetSet.sales_tran_main_id = PropGetSet.ledger_main_id;
                    ((ContentControl)(this.Parent)).Content = new UCSalesTran();
                    break;
                case "Sales Order":
                    PropGetSet.SO_tran_main_id = PropGetSet.ledger_main_id;
                    ((ContentControl)(this.Parent)).Content = new UCSOTran();
                    break;
                case "Sales Quotation":
                    PropGetSet.SQC_tran_main_id = PropGetSet.ledger_main_id;
                    ((ContentControl)(this.Parent)).Content = new UCSQCTran();
                    break;
                case "Sales Delivery Challan":
                    PropGetSet.SDC_tran_main_id = PropGetSet.ledger_main_id;
                    ((ContentControl)(this.Parent)).Content = new UCSDCTran();
                    break;
                case "Sales Return":
                    PropGetSet.SR_tran_main_id = PropGetSet.ledger_main_id;
                    ((ContentControl)(this.Parent)).Content = new UCSRTran();
                    break;
                case "Credit Whole Sales":
                    PropGetSet.wholesales_tran_main_id = PropGetSet.ledger_main_id;
                    ((ContentControl)(this.Parent)).Content = new UCWholeSalesTran();
                    break;
                case "Cash Sales":
                    PropGetSet.cash_sales_tran_main_id = PropGetSet.ledger_main_id;
                    ((ContentControl)(this.Parent)).Content = new UCCash_SalesTran();
                    break;
                case "Cash Whole Sales":
                    PropGetSet.wcash_sales_tran_main_id = PropGetSet.ledger_main_id;
                    ((ContentControl)(this.Parent)).Content = new UCWCash_SalesTran();
                    break;
                case "Receipt Voucher":
                    PropGetSet.voucher_id = PropGetSet.ledger_main_id;
                    ((ContentControl)(this.Parent)).Content = new UCReceipt();
                    break;
                case "Payment Voucher":
                    PropGetSet.voucher_id = PropGetSet.ledger_main_id;
                    ((ContentControl)(this.Parent)).Content = new UCPaymentTran();
                    break;
                case "Bank Cash Entry":
                    PropGetSet.voucher_id = PropGetSet.ledger_main_id;
                    ((ContentControl)(this.Parent)).Content = new UCBankTran();
                    break;
                case "Credit Note Entry":
                    PropGetSet.voucher_id = PropGetSet.ledger_main_id;
                    ((ContentControl)(this.Parent)).Content = new UCCreditNoteTran();
                    break;
                case "Debit Note Entry":
                    PropGetSet.voucher_id = PropGetSet.ledger_main_id;
                    ((ContentControl)(this.Parent)).Content = new UCDebitNoteTran();
                    break;
                case "ItemWise Debit Note Entry":
                    PropGetSet.itemwise_debitnote_tran_main_id = PropGetSet.ledger_main_id;
                    ((ContentControl)(this.Parent)).Content = new UCItemwise_debitnoteTran();
                    break;
                case "ItemWise Credit Note Entry":
                    PropGetSet.itemwise_creditnote_tran_main_id = PropGetSet.ledger_main_id;
                    ((ContentControl)(this.Parent)).Content = new UCItemwise_creditnoteTran();
                    break;
                case "Journal Entry":
                    PropGetSet.journal_main_id = PropGetSet.ledger_main_id;
                    ((ContentControl)(this.Parent)).Content = new UCJournalTran();
                    break;

                case "Unit Convert":
                    PropGetSet.unit_convert_tran_main_id = PropGetSet.ledger_main_id;
                    ((ContentControl)(this.Parent)).Content = new UCUnitConvertTran();
                    break;
                case "Stock Transfer":
                    PropGetSet.stock_transfer_tran_main_id = PropGetSet.ledger_main_id;
                    ((ContentControl)(this.Parent)).Content = new UCStockTransferTran();
                    break;
                case "Petty Cash Entry":
                    PropGetSet.petty_cash_main_id = PropGetSet.ledger_main_id;
                    ((ContentControl)(this.Parent)).Content = new UCPettyCashTran();
                    break;
                // Any unrecognised EntryType leaves the report on screen; only ledger_main_id has
                // been changed.
                default:
                    break;

            }
        }

        /// <summary>
        /// Rebinds the grid for the date in the text box according to the selected book; any other
        /// index leaves the grid as it was.
        /// </summary>
        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            // Convert.ToDateTime parses with the current culture and throws FormatException on
            // text it cannot read, before any query runs.
            DateTime fromdate = Convert.ToDateTime(this.txt_from.Text);
            if (this.cmbBookfor.SelectedIndex == 0)
            {
                // Book 0 starts from the sales and purchase data and hands that same object to
                // GetOtherTransaction before the grid is bound to it.
                var TranData1 = GetSalesPurchase(fromdate);

                GetOtherTransaction(fromdate, TranData1);
                this.grdItem.ItemsSource = TranData1;
            }
            if (this.cmbBookfor.SelectedIndex == 1)
            {
                // Book 1 binds the sales and purchase data alone, without the call to
                // GetOtherTransaction.
                var TranData1 = GetSalesPurchase(fromdate);
                this.grdItem.ItemsSource = TranData1;
            }
            if (this.cmbBookfor.SelectedIndex == 2)
            {
                // Matches EntryDate to the parsed value exactly, so a stored date with a time part
                // other than midnight is left out. Rows are grouped by item id and name together.
                var TranData1 = (from obj in vm.vw_stock_report.Where(obj => obj.EntryDate == fromdate)
                                 group obj by new { obj.Uid, obj.Name } into g
                                 select new
                                 {
                                     // Inward sums the quantities with status 1 and outward those
                                     // with status 2; other statuses count in neither. For
                                     // example, rows with qty 5 and 3 at status 1 and qty 2 at
                                     // status 2 give In_Ward 8 and Out_Ward 2.
                                     Item_Id = g.Key.Uid,
                                     Item_Name = g.Key.Name,
                                     In_Ward = g.Where(r => r.status == 1).Sum(r => r.qty),
                                     Out_Ward = g.Where(r => r.status == 2).Sum(r => r.qty)
                                 }).ToList();
                this.grdItem.ItemsSource = TranData1;
            }
        }

    }
}
