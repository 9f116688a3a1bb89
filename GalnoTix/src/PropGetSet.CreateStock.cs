/*
 * Writes one stock transaction row from a dynamic document header (main) and line item (item),
 * updating the matching row if one is found or adding a new one otherwise. Fields are copied from
 * item and main, and many copies try one member name and fall back to another when the dynamic
 * lookup throws. The row is saved through a new database context, and its id is then written back
 * onto the item, with start and end logged.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace GalnoTix
{
    partial class PropGetSet
    {

        public static void CreateStock(long? entity, string narration, long? stock_tran_id, dynamic main, dynamic item, long? status, decimal? rate_inc)
        {
            // masterid comes from item_master_id when item has that property, otherwise from Name,
            // and feeds the lookup and the start log.
            long masterid = 0;
            if (HelperClass.IsPropertyExist(item, "item_master_id"))
                masterid = item.item_master_id;
            else
                masterid = item.Name;

            Logging log = new Logging("PropGetSet", System.Reflection.MethodInfo.GetCurrentMethod().Name, "CreateStock started", masterid, entity, stock_tran_id, null, null);
            Logging.log.Info(log.ToString());
            KDEDBContext db = new KDEDBContext(Server);
            bool flag = false;
            // A row with non-zero entity matches on entity and id, while a row with entity 0
            // matches when its self_id equals stock_tran_id and its item_master_id equals
            // masterid; the first match is used.
            stock_tran_tbl stock = db.stock_tran_tbl.Where(r => (r.entity == entity && r.id == stock_tran_id && r.entity != 0) || (r.entity == 0 && r.self_id == stock_tran_id && r.item_master_id == (masterid))).FirstOrDefault();
            if (stock == null)
            {
                stock = new stock_tran_tbl();
            }
            else
            {
                // flag marks a row already loaded from the context, so it is saved as an update
                // and not added again further down.
                flag = true;
            }


            try
            {
                // A missing member on a dynamic object throws at run time, so the catch tries the
                // other spelling; if that one also throws, the exception leaves the method.
                stock.qty = item.Qty;
            }
            catch
            {
                stock.qty = item.qty;
            }

            stock.narration = narration;
            stock.entity = entity;
            stock.entity_master_id = main.id;
            stock.insert_date = System.DateTime.Now;
            stock.modify_date = System.DateTime.Now;
            stock.tran_date = main.tr_date;
            // A new row points at the row it is drawn from; a row saved again keeps its own.
            if (!flag)
                stock.self_id = stock_tran_id;
            try
            {
                stock.rate = item.base_rate;
            }
            catch
            {
                stock.rate = item.rate;
            }

            stock.imei_no = item.imei_no;
            stock.serial_no = item.serial_no;
            stock.godown = item.godown;

            try
            {
                stock.place = Convert.ToInt64(item.location);
            }
            catch
            {
                stock.place = Convert.ToInt64(item.place);
            }

            try
            {
                stock.expiry_date = item.ExpDate;
            }
            catch
            {
                stock.expiry_date = item.expiry_date;
            }
            // mfg_date is optional: if item lacks it, the field keeps whatever value it had.
            try
            {
                stock.mfg_date = item.mfg_date;
            }
            catch
            {
            }

            stock.warranty_date = item.warranty_date;

            try
            {
                stock.batch_no = item.BatchNo;
            }
            catch
            {
                stock.batch_no = item.batch_no;
            }

            try
            {
                // Name is tried first here, the reverse of the order used for masterid above.
                stock.item_master_id = item.Name;
            }
            catch
            {
                stock.item_master_id = item.item_master_id;
            }

            // Both spellings failing is swallowed, unlike qty above.
            try
            {
                stock.total_qty = item.Qty;
            }
            catch (Exception ex)
            {
                try
                {
                    stock.total_qty = item.qty;
                }
                catch (Exception ex1)
                {
                }
            }

            try
            {
                stock.ac_no = main.account_id;
            }
            catch (Exception ex)
            {
            }

            try
            {
                stock.ref_no = main.ref_no;
            }
            catch (Exception ex)
            {
            }


            try
            {
                stock.rate_inc = rate_inc;
            }
            catch (Exception ex)
            {

            }

            try
            {
                stock.status = status;
            }
            catch (Exception ex)
            {

            }

            try
            {
                stock.tr_no = main.tr_no;
            }
            catch (Exception ex)
            {

            }

            try
            {
                // Without a Total member the amount is derived as qty times rate_inc, e.g. qty 3
                // and rate_inc 2.50 give 7.50.
                stock.total_amount = item.Total;
            }
            catch (Exception ex)
            {
                try
                {


                    stock.total_amount = stock.qty * stock.rate_inc;
                }
                catch (Exception exs)
                {
                }
            }

            if (!flag)
            {
                db.stock_tran_tbl.Add(stock);
            }
            // One SaveChanges stores either the insert or the update of the row.
            db.SaveChanges();

            try
            {
                // stock.id is read only after saving, so a newly added row passes on the key
                // assigned during the save; an item that cannot take the member is left unchanged.
                item.stock_tran_id = stock.id;
            }
            catch (Exception ex)
            {
            }
            log = new Logging("PropGetSet", System.Reflection.MethodInfo.GetCurrentMethod().Name, "CreateStock End", stock.item_master_id, stock.id, stock.qty, stock.rate, entity);
            Logging.log.Info(log.ToString());
        }
    }
}
