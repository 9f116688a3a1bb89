using System;
using System.Linq;
using System.Windows;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Item master: item_master_tbl from item_master_field_setting_tbl, the item code (Uid) from
    /// the "item" counter, and the item's opening stock: stock_tran_tbl rows with entity 0 and
    /// status 1 (stock in), whose fields come from stock_field_setting_tbl. UCStockGrid lists the
    /// item's stock rows; picking one calls back with its id in PropGetSet.stock_Item_master_id,
    /// and an opening row is then loaded for editing.
    /// </summary>
    public class UCItemMaster : UCMasterForm
    {
        /// <summary>
        /// The value a voucher may hold for its pending line; the grid writes its own ids into the
        /// same property, so it is put back after every use here.
        /// </summary>
        readonly long keep = PropGetSet.stock_Item_master_id;
        readonly UCStockGrid grid = new UCStockGrid();
        readonly FieldSet stockForm;
        stock_tran_tbl stock;

        public UCItemMaster()
        {
            stockForm = new FieldSet(vm, typeof(stock_tran_tbl), Settings("stock_field_setting_tbl"), pnlStockFields, Source);
            PropGetSet.stock_Item_master_id = 0;
            grid.load();
            grid.MyEvent += StockPicked;
            ccStock.Content = grid;
            pnlStock.Visibility = Visibility.Visible;
            Start("item_master_tbl", "Item Master", Settings("item_master_field_setting_tbl"), "Uid", "item");
        }

        public UCItemMaster(long itemId) : this()
        {
            Show(itemId);
        }

        protected override void Shown(object r)
        {
            PropGetSet.stock_Item_master_id = Id(r);
            if (Id(r) == 0)
                grid.grdstockdetail.ItemsSource = null;
            else
                grid.grdrStockReload();
            grid.grdstockdetail.SelectedIndex = -1;
            stock = new stock_tran_tbl();
            stockForm.Fill(stock);
            PropGetSet.stock_Item_master_id = keep;
        }

        void StockPicked(object data)
        {
            var s = vm.stock_tran_tbl.Find(PropGetSet.stock_Item_master_id);
            stock = s != null && s.entity == 0 ? s : new stock_tran_tbl();
            stockForm.Fill(stock);
            PropGetSet.stock_Item_master_id = keep;
        }

        protected override string Check(object r)
        {
            var i = (item_master_tbl)r;
            return base.Check(r) ?? (vm.item_master_tbl.Any(x => x.Uid == i.Uid && x.id != i.id) ? "This item code already exists." : null)
                ?? (stock.id != 0 || stockForm.Filled ? stockForm.Read(stock) : null);
        }

        protected override void Store(object r)
        {
            base.Store(r);
            if (stock.id == 0 && stock.qty == null)
                return;
            stock.item_master_id = stock.entity_master_id = Id(r);
            stock.entity = 0;
            stock.status = 1;
            stock.tran_date = stock.tran_date ?? new DateTime(PropGetSet.CurrentYear, 4, 1);
            stock.narration = stock.narration ?? "Opening Stock";
            stock.rate_inc = stock.rate_inc ?? stock.rate;
            stock.total_qty = stock.qty;
            stock.total_amount = stock.qty * stock.rate_inc;
            Stamp(stock);
            if (stock.id == 0)
                vm.stock_tran_tbl.Add(stock);
            vm.SaveChanges();
            stock.self_id = stock.id;
            vm.SaveChanges();
        }

        protected override string Used(object r)
        {
            long id = Id(r);
            return vm.stock_tran_tbl.Any(s => s.item_master_id == id && s.entity != 0 && s.status != 0) ? "This item is used in transactions, so it can not be deleted." : null;
        }

        /// <summary>
        /// The opening stock rows are voided (status 0) with the code's own DeleteStock.
        /// </summary>
        protected override void Remove(object r)
        {
            PropGetSet.DeleteStock(0, Id(r), vm);
            base.Remove(r);
        }

        protected override void HandBack(long id)
        {
            PropGetSet.Item_master_id = id;
        }
    }
}
