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
    /// Stock transfer: moves item quantities from one godown (godown_id) to another (godown_id1).
    /// Each quantity is drawn from the source godown's oldest stock rows: a stock_tran_tbl row of
    /// entity 10, status 2 takes it out (self_id = the row drawn from), and a row of entity 11,
    /// status 1 brings the same batch in at the target godown. It opens the transfer in
    /// PropGetSet.stock_transfer_tran_main_id when a report or the list popup sets it.
    /// </summary>
    public partial class UCStockTransferTran : UserControl
    {
        KDEDBContext vm = new KDEDBContext(PropGetSet.Server);
        List<item_master_tbl> items;
        ObservableCollection<stock_transfer_tran_tbl> lines = new ObservableCollection<stock_transfer_tran_tbl>();

        public UCStockTransferTran()
        {
            InitializeComponent();
            items = vm.item_master_tbl.ToList();
            colItem.ItemsSource = items;
            cmb_godown.ItemsSource = cmb_godown1.ItemsSource = vm.godown_master_tbl.ToList();
            txt_tr_no.Text = Convert.ToString(vm.transaction_number_tbl.FirstOrDefault(r => r.status == 1).stock_transfer_tran_no);
            txt_tran_date.SelectedDate = DateTime.Now;
            grdItems.ItemsSource = lines;
            view();
        }

        /// <summary>
        /// Loads the transfer whose id the popup or a report drill-down left in PropGetSet, then
        /// resets that id. Lines are read untracked, because saving replaces the stored lines.
        /// </summary>
        private void view()
        {
            long id = PropGetSet.stock_transfer_tran_main_id;
            PropGetSet.stock_transfer_tran_main_id = 0;
            stock_transfer_tran_main_tbl main = vm.stock_transfer_tran_main_tbl.FirstOrDefault(r => r.id == id);
            if (main == null)
            {
                return;
            }
            txtid.Text = Convert.ToString(main.id);
            txt_tr_no.Text = main.tr_no;
            txt_ref_no.Text = main.ref_no;
            txt_tran_date.SelectedDate = main.tr_date;
            cmb_godown.SelectedValue = main.godown_id;
            cmb_godown1.SelectedValue = main.godown_id1;
            lines = new ObservableCollection<stock_transfer_tran_tbl>(vm.stock_transfer_tran_tbl.AsNoTracking().Where(r => r.stock_transfer_master_id == id));
            grdItems.ItemsSource = lines;
            calculate();
        }

        /// <summary>
        /// An empty rate takes the item master's purchase rate; the total is quantity times rate.
        /// </summary>
        private void calculate()
        {
            foreach (stock_transfer_tran_tbl line in lines.Where(r => r.Name != null))
            {
                line.Pur_Rate = line.Pur_Rate ?? items.First(r => r.id == line.Name).Pur_Rate;
                line.base_rate = line.Pur_Rate;
                line.Total = line.Qty * line.Pur_Rate;
            }
            txt_total_amount.Text = Convert.ToString(lines.Sum(r => r.Total));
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

        private void btn_view_Click(object sender, RoutedEventArgs e)
        {
            new PopupStockTransfer_view_master_grid().ShowDialog();
            view();
        }

        /// <summary>
        /// Saves in one database transaction, so a refusal part-way leaves nothing written: the
        /// header (a new transfer takes the next stock_transfer_tran_no), then the stock this
        /// transfer moved before is taken back (refused when items were sold from it), then the
        /// lines and their stock rows are written again. A line the source godown cannot cover
        /// refuses the whole save.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            grdItems.CommitEdit(DataGridEditingUnit.Row, true);
            calculate();
            List<stock_transfer_tran_tbl> saved = lines.Where(r => r.Name != null && r.Qty > 0).ToList();
            string message = string.Empty;
            if (cmb_godown.SelectedIndex == -1 || cmb_godown1.SelectedIndex == -1 || cmb_godown.SelectedIndex == cmb_godown1.SelectedIndex)
            {
                message = "Please Select Two Different Godowns \n";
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

            using (DbContextTransaction tran = vm.Database.BeginTransaction())
            {
                stock_transfer_tran_main_tbl main = null;
                if (txtid.Text != "")
                {
                    long old_id = Convert.ToInt64(txtid.Text);
                    main = vm.stock_transfer_tran_main_tbl.FirstOrDefault(r => r.id == old_id);
                }
                if (main == null)
                {
                    main = vm.stock_transfer_tran_main_tbl.Add(new stock_transfer_tran_main_tbl());
                    transaction_number_tbl cmd = vm.transaction_number_tbl.FirstOrDefault(r => r.status == 1);
                    cmd.stock_transfer_tran_no = cmd.stock_transfer_tran_no + 1;
                }
                main.tr_no = txt_tr_no.Text;
                main.ref_no = string.IsNullOrWhiteSpace(txt_ref_no.Text) ? txt_tr_no.Text : txt_ref_no.Text;
                main.tr_date = txt_tran_date.SelectedDate;
                main.godown_id = Convert.ToInt64(cmb_godown.SelectedValue);
                main.godown_id1 = Convert.ToInt64(cmb_godown1.SelectedValue);
                main.total_amount = main.net_amount = main.gross_amount = saved.Sum(r => r.Total);
                main.status = 1;
                vm.SaveChanges();

                List<stock_tran_tbl> old = vm.stock_tran_tbl.Where(r => (r.entity == 10 || r.entity == 11) && r.entity_master_id == main.id).ToList();
                if (old.Any(o => o.entity == 11 && vm.stock_tran_tbl.Any(r => r.self_id == o.id && r.status == 2)))
                {
                    MessageBox.Show("Can not change this record as might be items sales from this stock");
                    // Leaving the using rolls the transaction back; a fresh context forgets what it wrote.
                    vm = new KDEDBContext(PropGetSet.Server);
                    return;
                }
                vm.stock_tran_tbl.RemoveRange(old);
                vm.stock_transfer_tran_tbl.RemoveRange(vm.stock_transfer_tran_tbl.Where(r => r.stock_transfer_master_id == main.id));
                vm.SaveChanges();

                foreach (stock_transfer_tran_tbl line in saved)
                {
                    line.id = 0;
                    line.status = 1;
                    line.stock_transfer_master_id = main.id;
                    line.godown = main.godown_id;
                    vm.stock_transfer_tran_tbl.Add(line);
                    decimal? qty = line.Qty;
                    // Oldest stock first, as PropGetSet.UpdateStock draws, but only from the source godown.
                    foreach (vw_stock_tran available in vm.vw_stock_tran.AsNoTracking().Where(r => r.item_master_id == line.Name && r.godown == main.godown_id && r.qty > 0).OrderBy(r => r.tran_date).ToList())
                    {
                        if (qty == 0)
                        {
                            break;
                        }
                        decimal? take = available.qty < qty ? available.qty : qty;
                        qty = qty - take;
                        vm.stock_tran_tbl.Add(stockRow(main, available, take, 10, 2, main.godown_id, available.id));
                        vm.stock_tran_tbl.Add(stockRow(main, available, take, 11, 1, main.godown_id1, null));
                    }
                    if (qty > 0)
                    {
                        MessageBox.Show("Stock not available for " + items.First(r => r.id == line.Name).Name);
                        vm = new KDEDBContext(PropGetSet.Server);
                        return;
                    }
                    // Saved per line, so a later line of the same item sees the stock already drawn.
                    vm.SaveChanges();
                }
                tran.Commit();

                MessageBox.Show("Transaction Saved Successfully");
                PrintInvoiceSetting.PrintReport(Convert.ToString(main.id), "StockTransfer", true, "", NumberToWord.WordConvert(Convert.ToDecimal(main.gross_amount)));
            }
            btnClear_Click(null, null);
        }

        /// <summary>
        /// One movement of qty of the drawn stock row's batch, valued at that row's tax-inclusive
        /// rate (its base rate where it has none).
        /// </summary>
        private stock_tran_tbl stockRow(stock_transfer_tran_main_tbl main, vw_stock_tran available, decimal? qty, long entity, long status, long? godown, long? self_id)
        {
            return new stock_tran_tbl
            {
                item_master_id = available.item_master_id, tran_date = main.tr_date, narration = "Stock Transfer ", qty = qty, total_qty = qty,
                rate = available.rate, rate_inc = available.rate_inc ?? available.rate, total_amount = qty * (available.rate_inc ?? available.rate), godown = godown,
                batch_no = available.batch_no, expiry_date = available.expiry_date, mfg_date = available.mfg_date, serial_no = available.serial_no,
                imei_no = available.imei_no, warranty_date = available.warranty_date, entity = entity, entity_master_id = main.id, self_id = self_id,
                status = status, ref_no = main.ref_no, tr_no = main.tr_no, insert_date = DateTime.Now, modify_date = DateTime.Now
            };
        }

        private void btn_print_Click(object sender, RoutedEventArgs e)
        {
            if (txtid.Text != "")
            {
                PropGetSet.FromPrintButton = 1;
                PrintInvoiceSetting.PrintReport(txtid.Text, "StockTransfer", true, "", NumberToWord.WordConvert(Convert.ToDecimal(txt_total_amount.Text)));
            }
        }

        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            (this.Parent as ContentControl).Content = new UCStockTransferTran();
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
