/*
 * Draws an item line's quantity from one item's stock transactions: the named transaction first,
 * then the rest oldest-first by tran_date. Each commonStockUpdate call returns what is still left
 * to draw, and all changes are saved together at the end.
 */
using log4net;
using System.Data.Entity;
using System.Linq;
using System.Reflection;

namespace GalnoTix
{
    partial class PropGetSet
    {
        public static void UpdateStock(long? entity, string narration, long? main_id, dynamic main, dynamic item, long? item_master_id, long? stock_tran_id, long? status, decimal? rate_inc, KDEDBContext vm)
        {
            Logging logging = new Logging("PropGetSet", MethodBase.GetCurrentMethod().Name, "UpdateStock started", item_master_id, entity, narration, stock_tran_id, item.Qty);
            log.Info(logging.ToString());

            // qty is the amount still to draw; each commonStockUpdate call takes it and returns
            // the reduced value.
            decimal? qty = item.Qty;

            // A stock_tran_id of 0 skips the preferred row, so drawing starts at the oldest
            // transaction.
            if (stock_tran_id != 0)
            {
                vw_stock_tran current = vm.vw_stock_tran.AsNoTracking().FirstOrDefault(r => r.item_master_id == item_master_id && r.id == stock_tran_id);
                if (current != null)
                {
                    qty = commonStockUpdate(entity, narration, main, item, status, rate_inc, vm, qty, current);
                }
            }

            // The preferred row is excluded here so it is not drawn from twice.
            foreach (vw_stock_tran stock in vm.vw_stock_tran.AsNoTracking().Where(r => r.item_master_id == item_master_id && r.id != stock_tran_id).OrderBy(r => r.tran_date))
            {
                // If the rows run out first, qty stays nonzero and is only logged.
                if (qty == 0)
                {
                    break;
                }
                qty = commonStockUpdate(entity, narration, main, item, status, rate_inc, vm, qty, stock);
            }
            // Saved here, so the next line of the same item sees what this one drew.
            vm.SaveChanges();

            logging = new Logging("PropGetSet", MethodBase.GetCurrentMethod().Name, "UpdateStock End", item_master_id, entity, narration, stock_tran_id, qty);
            log.Info(logging.ToString());
        }
    }

}
