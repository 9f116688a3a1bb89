/*
 * Handles the stock-line part of the cash sales screen: it turns the entry controls into one sale
 * line and keeps that line in the pending lists `cash_sales` and `vw_cash_sales`. Text boxes,
 * combo boxes and date pickers are matched to model properties by control `Name` using reflection,
 * in both directions. `btnadd_Click` validates the inputs, builds or edits the line, runs a stock
 * check and stores the line. The fill methods push an item-master record or an existing line back
 * into the controls, and `clearStockpage` resets them. `txtitemstockid` drives the whole flow:
 * empty means a new line, and a number means the line being edited.
 */
using GalnoTix.model;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCCash_SalesTran.xaml
    /// </summary>
    public partial class UCCash_SalesTran : UserControl
    {
        /// <summary>
        /// Runs on Add. It either appends a new pending line or rewrites the line whose id is in
        /// `txtitemstockid`, and it keeps the table row (`cash_sales_tran_tbl`) and the grid row
        /// (`vw_cash_sales_tran`) in step. Every early return inside the valid block also skips the
        /// closing steps at the end of the method, such as `calculate()` and clearing the rate box,
        /// so the screen keeps its entries for correction.
        /// </summary>
        private void btnadd_Click(object sender, RoutedEventArgs e)
        {
            Logging lg = new Logging(GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name,
                "Add", null, null, null, null, null);
            PropGetSet.log.Info(lg.ToString());
            // Required-field check; if it fails, nothing is built, but the closing steps after the
            // block still run.
            bool valid = valiStock();
            if (valid)
            {
                // `StockEntry.Numbers` returning false stops Add before any database context is
                // opened or any combo is read.
                if (!StockEntry.Numbers(typeof(cash_sales_tran_tbl), txtStock, countTxtStockController))
                    return;
                KDEDBContext dB = new KDEDBContext(PropGetSet.Server);
                // One row per combo box, in the same order as `cboxStock`. Column 0 holds the
                // value to store and column 1 holds the combo's `Name`, which later selects the
                // model property.
                string[,] cb = new string[countCmbStockController, 2];
                var cbob = cboxStock[0].SelectedValue;

                for (int i = 0; i < countCmbStockController; i++)
                {
                    cbob = cboxStock[i].SelectedValue;
                    // Text typed without a matching list entry shows a free-typed value. Only
                    // location and godown may create a new lookup entry this way; an unknown item
                    // name sends the user to the add-item screen instead.
                    if (cboxStock[i].Text != "" && cbob == null)
                    {
                        if (cboxStock[i].Name == "Name")
                        {
                            // Whatever the answer, focus goes back to the combo and Add stops, so
                            // the line is not saved with an unknown item.
                            if (MessageBox.Show("Invalid Item. Do you want to add new item?", "Warning",
                                MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                            {
                                PropGetSet.FromMain = 1;
                                hypAddNewItem_Click(null, null);
                            }
                            cboxStock[i].Focus();
                            return;
                        }

                        else if (cboxStock[i].Name == "location")
                        {
                            // Inserts the typed text as a new location and stores the returned key
                            // as the value. The flag makes the combos reload later so the new
                            // entry appears in their lists.
                            cb[i, 0] = dB.cmbInsertNewEntry(cmbtablenameStock[i], cboxStock[i].Text).ToString();
                            cb[i, 1] = cboxStock[i].Name;
                            flag_reloadpage_stock = true;
                        }
                        else if (cboxStock[i].Name == "godown")
                        {
                            cb[i, 0] = dB.cmbInsertNewEntry(cmbtablenameStock[i], cboxStock[i].Text).ToString();
                            cb[i, 1] = cboxStock[i].Name;
                            flag_reloadpage_stock = true;
                        }
                        else
                        {
                            // Any other combo with an unmatched typed value blocks the whole Add.
                            MessageBox.Show("Invalid " + cboxStock[i].Name);
                            return;
                        }
                    }
                    else
                    {
                        // Reached when a value is selected, or when both text and selection are
                        // empty. The empty case is refused here, so every combo must end up with a
                        // value.
                        if (cboxStock[i].Text == "")
                        {
                            MessageBox.Show("Select Or Type Value  " + cboxStock[i].Name);
                            return;
                        }
                        cb[i, 0] = cbob.ToString();
                        cb[i, 1] = cboxStock[i].Name;
                    }
                }
                long itemstockid = 0;
                cash_sales_tran_tbl line;
                vw_cash_sales_tran vw_line;
                // An empty id means a new line. Otherwise the line is looked up first among
                // already-saved rows in `vm`, then among pending rows not yet saved.
                if (txtitemstockid.Text == "")
                {
                    line = new cash_sales_tran_tbl();
                    vw_line = new vw_cash_sales_tran();
                    // The new id is the largest saved id plus the largest unsaved id, plus one. For
                    // example, saved max 40 and pending max 3 give id 44.
                    line.id = (vm.vw_cash_sales_tran.Max(r => (long?)r.id) ?? 0) + (vw_cash_sales.Max(r => (long?)r.id) ?? 0) + 1;
                    vw_line.id = line.id;
                }
                else
                {
                    // Both branches can leave `line` or `vw_line` null if the id is not found. The
                    // reflection loop below dereferences both of them.
                    itemstockid = Convert.ToInt64(txtitemstockid.Text.Trim());
                    line = vm.cash_sales_tran_tbl.FirstOrDefault(u => u.id == itemstockid);
                    if (line != null)
                    {
                        vw_line = vm.vw_cash_sales_tran.FirstOrDefault(u => u.id == itemstockid);
                    }
                    else
                    {
                        line = cash_sales.FirstOrDefault(r => r.id == itemstockid);
                        vw_line = vw_cash_sales.FirstOrDefault(r => r.id == itemstockid);
                    }
                }
                // Kept so that a refused stock check can put back the line's earlier values.
                cash_sales_tran_tbl oldItem = null;
                vw_cash_sales_tran oldView = null;
                if (line != null) { oldItem = new cash_sales_tran_tbl(); PropGetSet.CopyPropertyValues(line, oldItem); }
                if (vw_line != null) { oldView = new vw_cash_sales_tran(); PropGetSet.CopyPropertyValues(vw_line, oldView); }
                // Builds the quantity handed to the stock check. It starts from `Qty_1` of the
                // edited pending row when that row has status 1, and pending lines of the same
                // item under other ids are subtracted from it.
                decimal? curentqty = 0;
                var qtyedit = vw_cash_sales.FirstOrDefault(r => r.id == itemstockid && r.status == 1);
                if (qtyedit != null)
                {
                    curentqty = qtyedit.Qty_1;
                }

                // Other pending lines for the item chosen in the first combo. For example, if the
                // edited row has `Qty_1` 10 and two other pending lines of the same item hold 3
                // and 2, then `curentqty` becomes 5.
                IEnumerable<cash_sales_tran_tbl> cash = cash_sales.Where(r => r.Name == Convert.ToInt64(cboxStock[0].SelectedValue)&&r.id!=itemstockid);
                if (cash != null)
                {
                    var morecash = cash.Where(r=>r.id!= itemstockid).Sum(r => r.Qty);
                    curentqty = curentqty - morecash;
                }

                // Copies every control into the same-named property of both rows, converting by
                // the property's declared type. An empty text box becomes 0 for numeric types, and
                // any type not listed here is skipped.
                PropertyInfo[] myPropInfo = line.GetType().GetProperties();
                foreach (PropertyInfo prop in myPropInfo)
                {
                    string ty = prop.PropertyType.ToString();
                    for (int i = 0; i < countTxtStockController; i++)
                    {
                        if (txtStock[i].Name == prop.Name)
                        {
                            if (ty == "System.String" || ty == "System.Nullable`1[System.String]")
                            {
                                prop.SetValue(line, txtStock[i].Text);
                                vw_line.GetType().GetProperties().FirstOrDefault(r => r.Name == prop.Name).SetValue(vw_line, txtStock[i].Text);
                            }
                            if (ty == "System.Nullable`1[System.UInt64]" || ty == "System.UInt64")
                            {
                                // `Convert` throws on text that does not parse, such as letters in
                                // a numeric box.
                                prop.SetValue(line, txtStock[i].Text == "" ? 0 : Convert.ToUInt64(txtStock[i].Text));
                                vw_line.GetType().GetProperties().FirstOrDefault(r => r.Name == prop.Name).SetValue(vw_line, txtStock[i].Text == "" ? 0 : Convert.ToUInt64(txtStock[i].Text));
                            }
                            if (ty == "System.Nullable`1[System.Int64]" || ty == "System.Int64")
                            {
                                prop.SetValue(line, txtStock[i].Text == "" ? 0 : Convert.ToInt64(txtStock[i].Text));
                                vw_line.GetType().GetProperties().FirstOrDefault(r => r.Name == prop.Name).SetValue(vw_line, txtStock[i].Text == "" ? 0 : Convert.ToInt64(txtStock[i].Text));
                            }
                            if (ty == "System.Nullable`1[System.Decimal]" || ty == "System.Decimal")
                            {
                                prop.SetValue(line, txtStock[i].Text == "" ? 0 : Convert.ToDecimal(txtStock[i].Text));
                                vw_line.GetType().GetProperties().FirstOrDefault(r => r.Name == prop.Name).SetValue(vw_line, txtStock[i].Text == "" ? 0 : Convert.ToDecimal(txtStock[i].Text));
                            }
                        }
                    }
                    // Combo values go to the table row as keys, parsed by property type.
                    for (int i = 0; i < cb.GetLength(0); i++)
                    {
                        if (cb[i, 1] == prop.Name)
                        {
                            if (ty == "System.String" || ty == "System.Nullable`1[System.String]")
                            {
                                prop.SetValue(line, cb[i, 0]);
                            }
                            if (ty == "System.Nullable`1[System.UInt64]" || ty == "System.UInt64")
                            {
                                prop.SetValue(line, cb[i, 0] == "" ? 0 : Convert.ToUInt64(cb[i, 0]));
                            }
                            if (ty == "System.Nullable`1[System.Int64]" || ty == "System.Int64")
                            {
                                prop.SetValue(line, cb[i, 0] == "" ? 0 : Convert.ToInt64(cb[i, 0]));
                            }
                            if (ty == "System.Nullable`1[System.Decimal]" || ty == "System.Decimal")
                            {
                                prop.SetValue(line, cb[i, 0] == "" ? 0 : Convert.ToDecimal(cb[i, 0]));
                            }
                            // The grid row gets the combo's displayed text instead of its key, so
                            // the grid shows names while the table row holds ids.
                            vw_line.GetType().GetProperties().FirstOrDefault(r => r.Name == prop.Name).SetValue(vw_line, cboxStock[i].Text);
                        }
                    }
                    for (int i = 0; i < countDateStockController; i++)
                    {
                        if (dpStock[i].Name == prop.Name)
                        {
                            // With no date chosen, the property is set to null on both rows. An
                            // earlier date on an edited line is cleared.
                            if (dpStock[i].SelectedDate == null)
                            {
                                dpStock[i].SelectedDate = null;
                                vw_line.GetType().GetProperties().FirstOrDefault(r => r.Name == prop.Name).SetValue(vw_line, dpStock[i].SelectedDate);
                                prop.SetValue(line, dpStock[i].SelectedDate);
                            }
                            else
                            {
                                vw_line.GetType().GetProperties().FirstOrDefault(r => r.Name == prop.Name).SetValue(vw_line, dpStock[i].SelectedDate.Value);
                                prop.SetValue(line, dpStock[i].SelectedDate.Value);
                            }
                        }
                    }
                }
                // Every added or edited line is stamped with the current user and reset to status
                // 0.
                line.creater_user_id = PropGetSet.UserId;
                line.status = 0;
                // A stock transaction id handed over through PropGetSet is used once and reset to
                // zero when the line passes the stock check. Without one, any id left from an
                // earlier edit is cleared so it is not carried over.
                if (PropGetSet.stock_Item_master_id != 0)
                {
                    line.stock_tran_id = PropGetSet.stock_Item_master_id;
                }
                else if (line.stock_tran_id != 0)
                {
                    line.stock_tran_id = 0;
                }
                // The stock check gets the master id, the item, the line quantity and the derived
                // quantity passed by ref. On refusal, both rows get back the values saved before
                // editing, because an edited saved or pending row was already changed in place.
                if (!PropGetSet.CheckUpdateStock(line.cash_sales_master_id, line.Name, line.Qty, ref curentqty))
                {
                    if (oldItem != null) PropGetSet.CopyPropertyValues(oldItem, line);
                    if (oldView != null) PropGetSet.CopyPropertyValues(oldView, vw_line);
                    MessageBox.Show("No Sufficient Stock To Sale");
                    return;
                }
                // Cleared only after a successful check, so a refused line keeps the handed-over
                // id for the next attempt.
                PropGetSet.stock_Item_master_id = 0;
                // A new line goes into the context and both pending lists. An edit copies the new
                // values into the pending entries, and a line found in `vm` was already changed in
                // place by reflection.
                if (txtitemstockid.Text == "")
                {
                    dB.cash_sales_tran_tbl.Add(line);
                    cash_sales.Add(line);
                    vw_cash_sales.Add(vw_line);
                }
                else
                {
                    var pending_view = vw_cash_sales.FirstOrDefault(r => r.id == itemstockid);
                    if (pending_view != null)
                    {
                        PropGetSet.CopyPropertyValues(vw_line, pending_view);
                    }
                    var pending_line = cash_sales.FirstOrDefault(r => r.id == itemstockid);
                    if (pending_line != null)
                    {
                        PropGetSet.CopyPropertyValues(line, pending_line);
                    }
                }

                // Two log records: one with the table row's id, item, quantity, rate and stock id,
                // and one with the master id and the grid row's values.
                lg = new Logging(GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "check cash", line.id, line.Name, line.Qty, line.base_rate, line.stock_tran_id);
                PropGetSet.log.Info(lg.ToString());

                lg = new Logging(GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "check view cash", line.cash_sales_master_id, vw_line.Name, vw_line.Qty, vw_line.base_rate, itemstockid);
                PropGetSet.log.Info(lg.ToString());

                // Reloads the combo lists once if a new location or godown was inserted above.
                if (flag_reloadpage_stock)
                {
                    ReloadAllCmbForStock();
                    flag_reloadpage_stock = false;
                }
                // Clearing also empties `txtitemstockid`, so the next Add creates a new line.
                clearStockpage(); grdrStockReload();
                // Focus returns to the code box when the first combo is Uid, otherwise to the
                // item-name combo at `itemnameboxnumber`.
                if (cboxStock[0].Name == "Uid")
                {
                    cboxStock[0].Focus();
                }
                else
                {
                    cboxStock[itemnameboxnumber].Focus();
                }
            }
            // Runs even when validation failed: totals are recomputed, the remembered rate is
            // dropped, stock info is hidden and the inclusive-GST box is unchecked.
            calculate();
            original_rate = "";
            // Index 0 is treated as "no rate box", so a rate box at position 0 would not be
            // cleared.
            if (valid && rateboxnumber != 0)
            {
                txtStock[rateboxnumber].Text = "";
            }
            Remaining_stock.Visibility = Visibility.Hidden;
              chkIncGST.IsChecked = false;
            lg = new Logging(GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name,
                "Add End", null, null, null, null, null);
            PropGetSet.log.Info(lg.ToString());

        }

        /// <summary>
        /// Records a control's index in its control array in the matching position field, chosen by
        /// the control's `Name`. Names not listed are ignored. Callers pass indexes from the text
        /// box, combo and date arrays alike, so each field holds the index within whichever array
        /// holds that name.
        /// </summary>
        public void location_number(string Name, int position)
        {
            if (Name == "godown")
            {
                godownnumber = position;
            }
            else if (Name == "location")
            {
                locationnumber = position;
            }
            else if (Name == "BatchNo")
            {
                batchnumber = position;
            }
            else if (Name == "serial_no")
            {
                serial_number = position;
            }
            else if (Name == "ExpDate")
            {
                expiry_datenumber = position;
            }
            else if (Name == "mfg_date")
            {
                mfg_datenumber = position;
            }
            else if (Name == "imei_no")
            {
                imei_number = position;
            }
            else if (Name == "warranty_date")
            {
                warranty_date = position;
            }
        }

        /// <summary>
        /// Checks the required fields: text boxes first, then combos. It stops at the first empty
        /// one and names that control. `txtnameStock` rows map a control name in column 0 to a flag
        /// in column 2, where "t" means required.
        /// </summary>
        private bool valiStock()
        {
            for (int i = 0; i < countTxtStockController; i++)
            {
                for (int j = 0; j < txtnameStock.Length; j++)
                {
                    if (txtStock[i].Name == txtnameStock[j, 0])
                    {
                        // A control that matches a row not flagged "t" passes, even when empty.
                        // The `break` stops at the first row with that name.
                        if (txtnameStock[j, 2] == "t")
                        {
                            if (txtStock[i].Text == "")
                            {
                                MessageBox.Show("Please fill the value in " + txtStock[i].Name);
                                return false;
                            }
                        }
                        break;
                    }
                }
            }

            for (int i = 0; i < countCmbStockController; i++)
            {
                for (int j = 0; j < txtnameStock.Length; j++)
                {
                    if (cboxStock[i].Name == txtnameStock[j, 0])
                    {
                        if (txtnameStock[j, 2] == "t")
                        {
                            if (cboxStock[i].Text == "")
                            {
                                MessageBox.Show("Please select/fill the value in " + cboxStock[i].Name);
                                return false;
                            }
                        }
                        break;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Writes a 1-based serial number into each grid row as it loads. For example, the row at
        /// index 0 shows "1". Rows that are not `vw_cash_sales_tran` are left alone.
        /// </summary>
        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            int index = e.Row.GetIndex()+1;
            vw_cash_sales_tran a = e.Row.Item as vw_cash_sales_tran;
            if (a != null)
            {
                a.Sr_No = index.ToString();
            }
        }

        /// <summary>
        /// Fills the entry controls from the item master record whose Uid equals `grdId`, and
        /// records control positions through `location_number` as it goes. An empty `grdId` with no
        /// match fills nothing and asks nothing.
        /// </summary>
        private void fillSingleItemStock(string grdId)
        {
            // The query is deferred. `Count()` and `ToList()` below each run it against the
            // database.
            IQueryable<item_master_tbl> fillItem = new KDEDBContext(PropGetSet.Server).item_master_tbl.Where(r => r.Uid == grdId);
            // Focus goes to the first combo even when the add-item screen was opened, and the rest
            // of the method then finds no rows to fill.
            if (grdId != "" && fillItem.Count() == 0)
            {
                if (MessageBox.Show("Invalid Item. Do you want to add new item?", "Warning",
                    MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    PropGetSet.FromMain = 1;
                    hypAddNewItem_Click(null, null);
                }
                cboxStock[0].Focus();
            }
            // Index of the `base_rate` text box, with 0 meaning "not found". A `base_rate` box at
            // index 0 therefore never gets a rate.
            int cash_rate = 0;

            foreach (item_master_tbl item in fillItem.ToList())
            {
                for (int i = 0; i < countTxtStockController; i++)
                {
                    foreach (PropertyInfo prop in item.GetType().GetProperties())
                    {
                        // Called once for every property of the item, so positions are recorded
                        // even for boxes that have no matching property.
                        location_number(txtStock[i].Name, i);

                        if (txtStock[i].Name == "base_rate")
                        {
                            cash_rate = i;
                        }
                        if (txtStock[i].Name == prop.Name)
                        {
                            txtStock[i].Text = Convert.ToString(prop.GetValue(item));
                        }
                    }
                }

                if (cash_rate != 0)
                {
                    if (cmb_account_no.SelectedIndex != -1)
                    {
                        // With an account chosen, the rate is this account's `base_rate` from its
                        // last saved line of this item, taken from the join of lines to their
                        // masters. No ordering is applied, so "last" follows the order returned.
                        // Without such a line, the item's `Cash_Sale_Rate` is used.
                        long account_id = (cmb_account_no.SelectedValue as vw_ac_account_master).id;
                        var du = vm.cash_sales_tran_tbl.Join(vm.cash_sales_tran_main_tbl, s => s.cash_sales_master_id,
                          m => m.id, (s, m) => new { s, m })
                          .Where(h => h.m.account_id == account_id && h.s.Name == item.id)
                          .Select(h => h.s).ToList().LastOrDefault();
                        if (du != null)
                        {
                            txtStock[cash_rate].Text = Convert.ToString(du.base_rate);
                        }
                        else
                        {
                            txtStock[cash_rate].Text = Convert.ToString(item.Cash_Sale_Rate);
                        }
                    }
                    else
                    {
                        txtStock[cash_rate].Text = Convert.ToString(item.Cash_Sale_Rate);
                    }
                }
                for (int i = 0; i < countCmbStockController; i++)
                {
                    location_number(cboxStock[i].Name, i);
                    PropertyInfo[] myPropInfo = item.GetType().GetProperties();
                    foreach (PropertyInfo prop in myPropInfo)
                    {
                        if (cboxStock[i].Name == prop.Name)
                        {
                            string val = "";
                            // Clears any earlier typed text or selection before setting the new
                            // value.
                            if (cboxStock[i].Text != "")
                            {
                                cboxStock[i].Text = "";
                                cboxStock[i].SelectedIndex = -1;
                            }
                            // For the `Name` and `Uid` combos the selected value is the item's
                            // first reflected property instead of the property itself, so both
                            // combos are keyed by the same value.
                            if (prop.Name == "Name")
                            {
                                val = Convert.ToString(myPropInfo[0].GetValue(item));
                                cboxStock[i].SelectedValue = val;
                            }
                            else if (prop.Name == "Uid")
                            {
                                val = Convert.ToString(myPropInfo[0].GetValue(item));
                                cboxStock[i].SelectedValue = val;
                            }
                            else
                            {
                                val = Convert.ToString(prop.GetValue(item));
                                cboxStock[i].SelectedValue = val;
                            }
                            // With a `cmbDummy` list, the index is matched on the id's string
                            // form. No match gives `IndexOf(null)`, which is -1, and clears the
                            // selection.
                            List<cmbDummy> d = cboxStock[i].ItemsSource as List<cmbDummy>;
                            if (d != null)
                            {
                                var ty = d.FirstOrDefault(r => r.id.ToString() == val);
                                cboxStock[i].SelectedIndex = d.IndexOf(ty);
                            }
                        }
                    }
                }


                // A date is set only when the item's value is not empty, so a blank date leaves
                // the picker's previous value.
                for (int i = 0; i < countDateStockController; i++)
                {
                    location_number(dpStock[i].Name, i);
                    foreach (PropertyInfo prop in item.GetType().GetProperties())
                    {
                        if (dpStock[i].Name == prop.Name)
                        {
                            if (Convert.ToString(prop.GetValue(item)) != "")
                            {
                                dpStock[i].SelectedDate = Convert.ToDateTime(prop.GetValue(item));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads the line with id `grdId` into the entry controls for editing. It searches saved
        /// rows in the database and pending `cash_sales` rows. Positions are not recorded and the
        /// rate is not looked up, unlike the item fill.
        /// </summary>
        private void fillSingleDataStock(long grdId)
        {
            // Union keeps saved rows ahead of pending ones. If a pending copy with the same id is
            // still present after Union, it is written into the controls last, so its values are
            // the ones shown.
            var fil = new KDEDBContext(PropGetSet.Server).cash_sales_tran_tbl.Where(r => r.id == grdId).ToList()
                .Union(cash_sales).Where(r => r.id == grdId).ToList();

            foreach (cash_sales_tran_tbl item in fil)
            {
                for (int i = 0; i < countTxtStockController; i++)
                {
                    foreach (PropertyInfo prop in item.GetType().GetProperties())
                    {
                        if (txtStock[i].Name == prop.Name)
                        {
                            txtStock[i].Text = Convert.ToString(prop.GetValue(item));
                        }
                    }
                }

                for (int i = 0; i < countCmbStockController; i++)
                {
                    foreach (PropertyInfo prop in item.GetType().GetProperties())
                    {
                        if (cboxStock[i].Name == prop.Name)
                        {
                            string val = "";
                            if (cboxStock[i].Text != "")
                            {
                                cboxStock[i].Text = "";
                                cboxStock[i].SelectedIndex = -1;
                            }
                            // The line stores the item key in `Name`, so both item combos select
                            // it by that key.
                            if (prop.Name == "Name")
                            {
                                val = Convert.ToString(item.Name);
                                cboxStock[i].SelectedValue = val;
                            }
                            else if (prop.Name == "Uid")
                            {
                                val = Convert.ToString(item.Name);
                                cboxStock[i].SelectedValue = val;
                            }
                            else if (Convert.ToString(prop.GetValue(item)) != "")
                            {
                                val = Convert.ToString(prop.GetValue(item));
                                cboxStock[i].SelectedValue = val;
                            }
                            // Other combos are set only when their value is not empty. Even then,
                            // the `cmbDummy` index match runs with `val` = "", which normally
                            // finds nothing and clears the selection.
                            List<cmbDummy> d = cboxStock[i].ItemsSource as List<cmbDummy>;
                            if (d != null)
                            {
                                var ty = d.FirstOrDefault(r => r.id.ToString() == val);
                                cboxStock[i].SelectedIndex = d.IndexOf(ty);
                            }
                        }
                    }
                }

                // As in the item fill, an empty stored date leaves the picker unchanged.
                for (int i = 0; i < countDateStockController; i++)
                {
                    foreach (PropertyInfo prop in item.GetType().GetProperties())
                    {
                        if (dpStock[i].Name == prop.Name)
                        {
                            if (Convert.ToString(prop.GetValue(item)) != "")
                            {
                                dpStock[i].SelectedDate = Convert.ToDateTime(prop.GetValue(item));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Empties each entry control whose name matches a `cash_sales_tran_tbl` property; controls
        /// with other names keep their values.
        /// </summary>
        private void clearStockpage()
        {
            cash_sales_tran_tbl mod = new cash_sales_tran_tbl();
            foreach (PropertyInfo prop in mod.GetType().GetProperties())
            {
                for (int i = 0; i < countTxtStockController; i++)
                {
                    if (txtStock[i].Name == prop.Name)
                    {
                        txtStock[i].Text = "";
                    }
                }
                for (int i = 0; i < countCmbStockController; i++)
                {
                    if (cboxStock[i].Name == prop.Name)
                    {
                        cboxStock[i].SelectedIndex = -1;
                        cboxStock[i].Text = "";
                        // Godown and location go back to their first list entry instead of staying
                        // empty, so the next line has a default.
                        if (cboxStock[i].Name == "godown")
                            cboxStock[i].SelectedIndex = 0;
                        if (cboxStock[i].Name == "location")
                            cboxStock[i].SelectedIndex = 0;
                    }
                }
                for (int i = 0; i < countDateStockController; i++)
                {
                    if (dpStock[i].Name == prop.Name)
                    {
                        dpStock[i].SelectedDate = null;
                    }
                }
            }
            // Clearing the id ends any edit, and the next Add then creates a new line.
            txtitemstockid.Text = "";
        }
    }
}
