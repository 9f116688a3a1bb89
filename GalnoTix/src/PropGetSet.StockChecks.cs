using log4net;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GalnoTix
{
    partial class PropGetSet
    {
        public static readonly ILog log = LogManager.GetLogger(typeof(PropGetSet));

        /// <summary>
        /// Every stock row commonStockUpdate draws, with the godown and place of the row it was
        /// drawn from.
        /// </summary>
        public static Dictionary<stock_tran_tbl, List<val>> list_stock_transfer = new Dictionary<stock_tran_tbl, List<val>>();

        /// <summary>
        /// The party type GSTR-1 lists: 2, registered (1 is unregistered, as the B2BUR and CDNUR
        /// reports filter).
        /// </summary>
        public static long? CompGSTTypeId { get; set; } = 2;
        /// <summary>
        /// The stock entity the disposed-stock report lists: 14, the disposal rows the expiry
        /// report writes.
        /// </summary>
        public static long? p_main_database_id { get; set; } = (long)stock_entity.stock_disposal;
        public static int is_calc_roundoffrate { get; set; }
        public static int is_in_to_out { get; set; }

        /// <summary>
        /// Quantity already drawn out of the stock row stock_tran_id: its status-2 rows.
        /// </summary>
        private static decimal Drawn(KDEDBContext db, long? stock_tran_id)
        {
            return db.stock_tran_tbl.Where(r => r.status == 2 && r.self_id == stock_tran_id).Sum(r => r.qty) ?? 0;
        }

        /// <summary>
        /// A stock-in line (purchase, purchase DC, sales return) may be deleted only while nothing
        /// has been drawn from its stock row.
        /// </summary>
        public static bool checkDelete(long? stock_tran_id)
        {
            return Drawn(new KDEDBContext(Server), stock_tran_id) == 0;
        }

        /// <summary>
        /// An edited stock-in line may not go below what has been drawn from its stock row (the
        /// item's row of that status). remaining is what the row still holds: 40 in and 30 sold
        /// accept 30 or more and give 10. A line without a stock row yet passes.
        /// </summary>
        public static bool CheckStock(long status, long? stock_tran_id, long? item_master_id, decimal? qty, out decimal? remaining)
        {
            var db = new KDEDBContext(Server);
            var row = db.stock_tran_tbl.FirstOrDefault(r => r.id == stock_tran_id && r.item_master_id == item_master_id && r.status == status);
            remaining = 0;
            if (row == null)
                return true;
            decimal drawn = Drawn(db, row.id);
            remaining = row.qty - drawn;
            return qty >= drawn;
        }

        /// <summary>
        /// A stock-out line fits when qty is at most the item's stock (what is left of its rows, as
        /// vw_stock_tran counts it) plus adjust, which the caller sets to the quantity the line held when
        /// saved less the other unsaved lines of the item. adjust comes back as that sum. master_id
        /// is not needed: the saved document's own rows are already given back through adjust.
        /// </summary>
        public static bool CheckUpdateStock(long? master_id, long? item_master_id, decimal? qty, ref decimal? adjust)
        {
            var rows = new KDEDBContext(Server).vw_stock_tran.Where(r => r.item_master_id == item_master_id);
            decimal stockIn = rows.Sum(r => r.qty) ?? 0;
            adjust = stockIn + (adjust ?? 0);
            return qty <= adjust;
        }

        /// <summary>
        /// The item's quantity on hand at the date to (the closing stock of P&amp;L and Balance Sheet): its
        /// stock rows in (status 1 or 3) dated up to to, less what was drawn from them (status 2 or 3) up
        /// to to. vw_stock_current's qty is what they hold now, after draws of any date.
        /// </summary>
        public static decimal StockOnHand(KDEDBContext db, long? item_master_id, DateTime to)
        {
            var rows = db.stock_tran_tbl.Where(r => (r.status == 1 || r.status == 3) && r.tran_date <= to && r.item_master_id == item_master_id);
            var drawn = db.stock_tran_tbl.Where(r => (r.status == 2 || r.status == 3) && r.tran_date <= to && rows.Any(s => s.id == r.self_id));
            return (rows.Sum(r => r.qty) ?? 0) - (drawn.Sum(r => r.qty) ?? 0);
        }

        /// <summary>
        /// After a save: removes the document's stock rows that DeleteStock voided and the save did
        /// not take up again. Nothing is saved here; the caller saves vm.
        /// </summary>
        public static void DeleteUnusedStock(long? entity, long? main_id, KDEDBContext vm)
        {
            vm.stock_tran_tbl.RemoveRange(vm.stock_tran_tbl.Where(r => r.entity == entity && r.entity_master_id == main_id && r.status == 0));
        }

        /// <summary>
        /// Removes every voided stock row (status 0) that an interrupted save left behind.
        /// </summary>
        public static void StockCleanup()
        {
            KDEDBContext db = new KDEDBContext(Server);
            db.stock_tran_tbl.RemoveRange(db.stock_tran_tbl.Where(r => r.status == 0));
            db.SaveChanges();
        }

        /// <summary>
        /// Opens the help file beside the program at the screen's topic. The help videos this
        /// stood for are on an outside site, so the local help file stands in for them.
        /// </summary>
        public static void OpenYoutubeHelp(string topic)
        {
            System.Windows.Forms.Help.ShowHelp(null, AppDomain.CurrentDomain.BaseDirectory + "Help/WelriFenHelp.chm", System.Windows.Forms.HelpNavigator.KeywordIndex, topic);
        }
    }
}
