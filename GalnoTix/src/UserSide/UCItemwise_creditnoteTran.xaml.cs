using GalnoTix.model_cs;
using GalnoTix.Popup;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Item-wise credit note: item lines taken back from a party, posted to the ledger under
    /// entity 16 like a sales return (PropGetSet.CreateLederList), with no stock movement. It opens
    /// the note in PropGetSet.itemwise_creditnote_tran_main_id when a report or the list popup sets it.
    /// </summary>
    public partial class UCItemwise_creditnoteTran : UserControl
    {
        KDEDBContext vm = new KDEDBContext(PropGetSet.Server);
        List<item_master_tbl> items;
        ObservableCollection<itemwise_creditnote_tran_tbl> lines = new ObservableCollection<itemwise_creditnote_tran_tbl>();

        public UCItemwise_creditnoteTran()
        {
            InitializeComponent();
            items = vm.item_master_tbl.ToList();
            colItem.ItemsSource = items;
            cmb_account.ItemsSource = vm.vw_ac_account_master.ToList();
            cmb_account.DisplayMemberPath = "Name";
            cmb_account.SelectedValuePath = "id";
            txt_tr_no.Text = Convert.ToString(vm.transaction_number_tbl.FirstOrDefault(r => r.status == 1).itemwise_creditnote_tran_no);
            txt_tran_date.SelectedDate = DateTime.Now;
            grdItems.ItemsSource = lines;
            view();
        }

        /// <summary>
        /// Loads the note whose id the popup or a report drill-down left in PropGetSet, then resets
        /// that id so the next screen opens empty. Lines are read untracked, because saving deletes
        /// the stored lines and inserts the shown ones again.
        /// </summary>
        private void view()
        {
            long id = PropGetSet.itemwise_creditnote_tran_main_id;
            PropGetSet.itemwise_creditnote_tran_main_id = 0;
            itemwise_creditnote_tran_main_tbl main = vm.itemwise_creditnote_tran_main_tbl.FirstOrDefault(r => r.id == id);
            if (main == null)
            {
                return;
            }
            txtid.Text = Convert.ToString(main.id);
            txt_tr_no.Text = main.tr_no;
            txt_ref_no.Text = main.ref_no;
            txt_tran_date.SelectedDate = main.tr_date;
            cmb_account.SelectedValue = main.account_id;
            lines = new ObservableCollection<itemwise_creditnote_tran_tbl>(vm.itemwise_creditnote_tran_tbl.AsNoTracking().Where(r => r.itemwise_creditnote_master_id == id));
            grdItems.ItemsSource = lines;
            calculate();
        }

        /// <summary>
        /// Works out every line with PropGetSet.Populate_total_for_item: discount first, then the
        /// taxes on the discounted amount. Empty rate, discount and CGST/SGST take the item master's
        /// credit sale rate and percents; IGST is left to the user for inter-state notes.
        /// </summary>
        private void calculate()
        {
            foreach (itemwise_creditnote_tran_tbl line in lines.Where(r => r.Name != null))
            {
                item_master_tbl item = items.First(r => r.id == line.Name);
                line.Credit_Sale_Rate = line.Credit_Sale_Rate ?? item.Credit_Sale_Rate;
                line.base_rate = line.Credit_Sale_Rate;
                line.Disc_in_Per = line.Disc_in_Per ?? item.Disc_in_Per ?? 0;
                line.CGST_in_per = line.CGST_in_per ?? item.CGST_in_per;
                line.SGST_in_per = line.SGST_in_per ?? item.SGST_in_per;
                line.HSN_ACS = item.HSN_ACS;
                line.Item_Code = item.Item_Code;
                line.Uid = item.Uid;
                line.SchemePer = 0;
                line.ExpAmt = 0;
                PropGetSet.Populate_total_for_item(line, line.Credit_Sale_Rate);
            }
            txt_gross_amount.Text = Convert.ToString(lines.Sum(r => r.Total));
            IEditableCollectionView rows = grdItems.Items;
            if (!rows.IsAddingNew && !rows.IsEditingItem)
            {
                grdItems.Items.Refresh();
            }
        }

        private void grdItems_RowEditEnding(object sender, DataGridRowEditEndingEventArgs e)
        {
            // The row is committed only after this event, so the totals are worked out just after.
            Dispatcher.BeginInvoke(new Action(calculate), DispatcherPriority.Background);
        }

        private void cmb_account_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            decimal? balance = PropGetSet.GetLedgerBalance(Convert.ToInt64(cmb_account.SelectedValue));
            lblBalance.Content = balance > 0 ? string.Format("Rs. {0} to be received", balance) : string.Format("Rs. {0} to be paid", -balance);
        }

        private void btn_view_Click(object sender, RoutedEventArgs e)
        {
            new PopupItemwise_creditnote_master_view_grid().ShowDialog();
            view();
        }

        /// <summary>
        /// Saves the header (a new note takes the next itemwise_creditnote_tran_no), replaces its
        /// lines, posts each line and the party's credit for the gross amount to the ledger, prints
        /// and clears the screen.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            grdItems.CommitEdit(DataGridEditingUnit.Row, true);
            calculate();
            List<itemwise_creditnote_tran_tbl> saved = lines.Where(r => r.Name != null && r.Qty > 0).ToList();
            string message = string.Empty;
            if (cmb_account.SelectedIndex == -1)
            {
                message = "Please Enter Valid Account \n";
            }
            if (saved.Count == 0)
            {
                message += "Please Enter Valid Transactions \n";
            }
            if (message != "")
            {
                MessageBox.Show(message);
                return;
            }

            itemwise_creditnote_tran_main_tbl main = null;
            if (txtid.Text != "")
            {
                long old_id = Convert.ToInt64(txtid.Text);
                main = vm.itemwise_creditnote_tran_main_tbl.FirstOrDefault(r => r.id == old_id);
            }
            if (main == null)
            {
                main = vm.itemwise_creditnote_tran_main_tbl.Add(new itemwise_creditnote_tran_main_tbl());
                transaction_number_tbl trnumber = vm.transaction_number_tbl.FirstOrDefault(r => r.status == 1);
                trnumber.itemwise_creditnote_tran_no = trnumber.itemwise_creditnote_tran_no + 1;
            }
            main.tr_no = txt_tr_no.Text;
            main.ref_no = string.IsNullOrWhiteSpace(txt_ref_no.Text) ? txt_tr_no.Text : txt_ref_no.Text;
            main.tr_date = txt_tran_date.SelectedDate;
            main.account_id = Convert.ToInt64(cmb_account.SelectedValue);
            main.total_amount = main.net_amount = main.gross_amount = saved.Sum(r => r.Total);
            main.status = 1;
            // Gives a new note its id, which the lines and ledger rows carry.
            vm.SaveChanges();

            vm.itemwise_creditnote_tran_tbl.RemoveRange(vm.itemwise_creditnote_tran_tbl.Where(r => r.itemwise_creditnote_master_id == main.id));
            foreach (itemwise_creditnote_tran_tbl line in saved)
            {
                line.id = 0;
                line.status = 1;
                line.itemwise_creditnote_master_id = main.id;
                vm.itemwise_creditnote_tran_tbl.Add(line);
            }
            vm.SaveChanges();

            List<ledger_tran_tbl> ledgerlist = new List<ledger_tran_tbl>();
            string perticular = string.Empty;
            foreach (itemwise_creditnote_tran_tbl line in saved)
            {
                string curr = items.First(r => r.id == line.Name).Name + " - " + Convert.ToString(line.Qty);
                perticular = perticular == "" ? curr : perticular + "\n" + curr;
                PropGetSet.CreateLederList(16, line, ledgerlist, main.tr_no, main.ref_no, main.tr_date, curr);
            }
            ledgerlist.Add(PropGetSet.InsertLedgerList(16, main.account_id, main.gross_amount, main.tr_no, main.ref_no, main.tr_date, null, main.id, false, perticular));
            PropGetSet.LedgerEntry(16, ledgerlist, main.id);

            MessageBox.Show("Transaction Saved Successfully");
            cmb_account_SelectionChanged(null, null);
            PrintInvoiceSetting.PrintReport(Convert.ToString(main.id), "ItemWiseCreditNote", true, lblBalance.Content.ToString(), NumberToWord.WordConvert(Convert.ToDecimal(main.gross_amount)));
            btnClear_Click(null, null);
        }

        private void btn_print_Click(object sender, RoutedEventArgs e)
        {
            if (txtid.Text != "")
            {
                PropGetSet.FromPrintButton = 1;
                PrintInvoiceSetting.PrintReport(txtid.Text, "ItemWiseCreditNote", true, lblBalance.Content.ToString(), NumberToWord.WordConvert(Convert.ToDecimal(txt_gross_amount.Text)));
            }
        }

        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            (this.Parent as ContentControl).Content = new UCItemwise_creditnoteTran();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
            {
                (this.Parent as ContentControl).Content = new UCHomePage();
            }
        }
    }
}
