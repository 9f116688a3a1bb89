using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace GalnoTix
{
    partial class PropGetSet
    {
        /// <summary>
        /// Adds one stock row drawn from a single available row and returns the quantity still to
        /// be drawn; callers loop over available rows until it reaches zero.
        /// </summary>
        private static decimal? commonStockUpdate(long? entity, string narration, dynamic main, dynamic item, long? status, decimal? rate_inc,
                KDEDBContext vm, decimal? remaining_qty,vw_stock_tran available)
            {
            //stock inword
            stock_tran_tbl stock_ob = new stock_tran_tbl();
            //Generating Stock  OutWord Qty According To Availability of Qty..
            //if Available qty is less than equal to remaining qty we are using the available qty and deducting the same in remaining qty
            //Else If Available qty is greater than remaining qty We are taking entire remaining qty as inword
            if (available.qty <=remaining_qty && available.qty!=null && remaining_qty!=null)
            {
                stock_ob.qty = available.qty;
                // Example: available 4, remaining 10 gives a row of 4 and returns 6.
                remaining_qty = remaining_qty - available.qty;
            }
            else if (available.qty > remaining_qty && remaining_qty != null && available.qty != null)
            {
                stock_ob.qty = remaining_qty;
                // Example: available 10, remaining 4 gives a row of 4 and returns 0.
                remaining_qty = 0;
            }
            
            stock_ob.narration = narration;
            stock_ob.entity = entity;
            //entity will be same as the sales tran and purchase transaction on perticular tables
            stock_ob.entity_master_id = main.id;
            stock_ob.insert_date = DateTime.Now;
            stock_ob.modify_date = DateTime.Now;
            stock_ob.tran_date = main.tr_date;
            stock_ob.rate = item.base_rate;
            //Rate here is base rate..excluding other cess and tax details
            stock_ob.imei_no = available.imei_no;
            stock_ob.serial_no = available.serial_no;
            stock_ob.godown = available.godown;
            stock_ob.place = Convert.ToInt64(available.place);
            stock_ob.expiry_date = available.expiry_date;
            stock_ob.warranty_date = available.warranty_date;
            stock_ob.batch_no = available.batch_no;
            stock_ob.item_master_id = item.Name;
            stock_ob.status = status;
            stock_ob.self_id = available.id;
            stock_ob.rate_inc = rate_inc;
            stock_ob.total_amount = item.Total;
            stock_ob.total_qty = item.Qty;
            try
            {
                // If main has no account_id member the dynamic binder throws here, and the catch
                // below takes account, pricing and location from the available row and the item
                // instead.
                stock_ob.ac_no = main.account_id;
                //Account wise ac_no generateing from respective account
            }
            catch (Exception ex)
            {
                //This Exception will take care when account no is not specified...
                //Then It will take remaining details and amount from the availale storck rows
                stock_ob.ac_no = available.ac_no;
                stock_ob.rate = available.rate;
                stock_ob.rate_inc = available.rate_inc;
                stock_ob.total_amount = available.total_amount;
                stock_ob.godown = item.godown;
                // Convert.ToInt64 throws on a non-numeric location and returns 0 for null.
                stock_ob.place = Convert.ToInt64(item.location);
                stock_ob.total_qty = available.total_qty;
            }
            stock_ob.ref_no = main.ref_no;
            stock_ob.tr_no = main.tr_no;
            vm.stock_tran_tbl.Add(stock_ob);
            List<val> main_list = new List<val>();
            // Keeps the source godown and place of the drawn row so the matching transfer entry
            // can use them; order is godown then place.
            main_list.Add(new val { value = available.godown });
            main_list.Add(new val { value = available.place });
            // Dictionary-style Add throws if the same stock_ob key is already present.
            list_stock_transfer.Add(stock_ob, main_list);
            return remaining_qty;
        }
    }
}
