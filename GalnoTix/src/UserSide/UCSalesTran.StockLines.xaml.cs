/*
 * Adds, edits, checks and reloads sales lines on the sales screen. Entry controls held in
 * txtStock, cboxStock and dpStock are matched by their Name to same-named properties of
 * sales_tran_tbl and vw_sales_tran through reflection. btnadd_Click first runs valiStock, then
 * builds or updates a line and checks it against stock. It then pushes the line into the sales and
 * vw_sales lists, clears the form with clearStockpage and refreshes the grid. fillSingleItemStock
 * and fillSingleDataStock do the reverse: they copy an item or an existing line back into the same
 * controls. An empty txtitemstockid means insert mode, and flag_reloadpage_stock asks for the
 * combos to be reloaded after a save.
 */
using GalnoTix.AdminSide;
using GalnoTix.model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCSalesTran.xaml
    /// </summary>
    public partial class UCSalesTran : UserControl
    {
        /*for inserting*/
        private void btnadd_Click(object sender, RoutedEventArgs e)
        {
            // When validation fails, the body is skipped, but calculate() and the resets from the
            // end of the method still run.
            bool isValid = valiStock();
            if (isValid == true)
            {
                // Every early return inside this block skips the calculate() call and the field
                // resets at the end of the handler.
                if (!StockEntry.Numbers(typeof(sales_tran_tbl), txtStock, countTxtStockController))
                    return;
                KDEDBContext em = new KDEDBContext(PropGetSet.Server);
                // Row j holds combo j's value in column 0 and its Name in column 1. The rows stay
                // in cboxStock order, so the property loop below can use the same index for both
                // arrays.
                string[,] SltedItem = new string[countCmbStockController, 2];//0-id,1-name
                object ss = cboxStock[0].SelectedValue;

                for (int j = 0; j < countCmbStockController; j++)
                {
                    ss = cboxStock[j].SelectedValue;
                    // Typed text with no SelectedValue means the text matches no list entry.
                    if (cboxStock[j].Text != "" && ss == null)
                    {
                        // An unknown item always refuses the line. If the user accepts, the
                        // add-item handler is opened, and focus returns to the combo either way.
                        if (cboxStock[j].Name == "Name")
                        {
                            var item = System.Windows.MessageBox.Show("Invalid Item. Do you want to add new item?", "Warning", MessageBoxButton.OKCancel);
                            if (item == MessageBoxResult.OK)
                            {
                                PropGetSet.FromMain = 1;
                                this.hypAddNewItem_Click(null, null);
                            }
                            cboxStock[j].Focus();
                            return;
                        }
                        else if (cboxStock[j].Name == "location")
                        {
                            // A new location or godown typed by the user is inserted into that
                            // combo's table. The returned id is stored, and the reload flag is set
                            // so the combos show the new entry after saving.
                            SltedItem[j, 0] = (em.cmbInsertNewEntry((cmbtablenameStock[j]), (cboxStock[j].Text))).ToString();
                            SltedItem[j, 1] = cboxStock[j].Name;
                            flag_reloadpage_stock = true;
                        }
                        else if (cboxStock[j].Name == "godown")
                        {
                            SltedItem[j, 0] = (em.cmbInsertNewEntry((cmbtablenameStock[j]), (cboxStock[j].Text))).ToString();
                            SltedItem[j, 1] = cboxStock[j].Name;
                            flag_reloadpage_stock = true;
                        }
                        else
                        {
                            // Any other combo with unmatched text stops the save.
                            System.Windows.MessageBox.Show("Invalid " + cboxStock[j].Name);
                            return;
                        }
                    }
                    else
                    {
                        // An empty combo gives a null SelectedValue, which becomes "" here and
                        // later 0 for numeric properties.
                        SltedItem[j, 0] = Convert.ToString(ss);
                        SltedItem[j, 1] = cboxStock[j].Name;
                    }

                }
                long itemstockid = 0;
                sales_tran_tbl sale;
                vw_sales_tran sale_tran_view;

                if (txtitemstockid.Text == "")
                {
                    sale = new sales_tran_tbl();
                    sale_tran_view = new vw_sales_tran();
                    long max1 = 0, max2 = 0;
                    // The new id is the sum of the two maxima plus one. For example, a database
                    // maximum of 40 and a local maximum of 42 give 83.
                    if (vm.vw_sales_tran.Count() != 0)
                    {
                        max1 = vm.vw_sales_tran.Max(r=>r.id);
                    }
                    if (vw_sales.Count() != 0)
                    {
                        max2 = vw_sales.Max(r=>r.id);
                    }
                    sale.id = max1 + max2+ 1;
                    sale_tran_view.id = sale.id;
                }
                else
                {
                    // Throws if the hidden id box holds non-numeric text.
                    itemstockid = Convert.ToInt64(txtitemstockid.Text.Trim());
                    sale = vm.sales_tran_tbl.Where(u => u.id == itemstockid).FirstOrDefault();
                    if (sale != null)
                    {
                       // When the line already exists in vm, sale is that stored object itself, so
                       // the assignments below change it directly.
                       sale_tran_view= vm.vw_sales_tran.Where(u => u.id == itemstockid).FirstOrDefault();
                    }
                    else
                    {
                        // A line that exists only in the local lists is copied into fresh objects.
                        // The list items are touched only once the stock check passes.
                        sale = new sales_tran_tbl();
                        PropGetSet.CopyPropertyValues(sales.FirstOrDefault(r => r.id == itemstockid), sale);
                        sale_tran_view = new vw_sales_tran();
                        PropGetSet.CopyPropertyValues(vw_sales.FirstOrDefault(r => r.id == itemstockid), sale_tran_view);
                    }
                }
                // Kept so that a refused stock check can put back the line's earlier values.
                sales_tran_tbl oldItem = null;
                vw_sales_tran oldView = null;
                if (sale != null) { oldItem = new sales_tran_tbl(); PropGetSet.CopyPropertyValues(sale, oldItem); }
                if (sale_tran_view != null) { oldView = new vw_sales_tran(); PropGetSet.CopyPropertyValues(sale_tran_view, oldView); }

                // c carries the stock figure passed by ref to CheckUpdateStock.
                decimal? c = decimal.Zero;
                // When editing a saved line, its own Qty_1 is the starting figure. For a new line
                // itemstockid is 0, so normally nothing matches and c stays 0.
                var sale_inview = vw_sales.FirstOrDefault(r => r.id == itemstockid && r.status == (long)MyCustomStatus.BillData.Save);
                if (sale_inview != null)
                {
                    c = sale_inview.Qty_1;
                }
                // The quantities of other local lines for the same item, read from the first
                // combo, are subtracted. For example, Qty_1 10 with other lines of 3 and 2 gives c
                // = 5. The Sum is 0 when no such line exists.
                var ItemSale = sales.Where(r => r.Name == Convert.ToInt64(cboxStock[0].SelectedValue) && r.id != itemstockid);
                if (ItemSale != null)
                {
                    var deductQty = ItemSale.Where(r => r.id != itemstockid).Sum(r => r.Qty);
                    c = c - deductQty;
                }
                //insert
                PropertyInfo[] cc = sale.GetType().GetProperties();
                // Properties are set only for types whose name matches one of the four string
                // comparisons, so other types such as int or bool are never filled from a control.
                foreach (PropertyInfo x in cc)
                {
                    string datatype = x.PropertyType.ToString();
                    for (int i = 0; i < countTxtStockController; i++)
                    {
                        if (txtStock[i].Name == x.Name)
                        {
                            if (datatype == "System.String" || datatype == "System.Nullable`1[System.String]")
                            {
                                // The view type must have a property with the same name. Otherwise
                                // FirstOrDefault yields null and SetValue throws.
                                x.SetValue(sale, txtStock[i].Text);
                                sale_tran_view.GetType().GetProperties().FirstOrDefault(r => r.Name == x.Name).SetValue(sale_tran_view, txtStock[i].Text);
                            }
                            if (datatype == "System.Nullable`1[System.UInt64]" || datatype == "System.UInt64")
                            {
                                // The literal 0 takes the conditional's type, ulong here or long
                                // and decimal below, so the boxed value matches the property type.
                                // An empty box therefore stores 0, not null.
                                x.SetValue(sale, txtStock[i].Text == "" ? 0 : Convert.ToUInt64(txtStock[i].Text));
                                sale_tran_view.GetType().GetProperties().FirstOrDefault(r => r.Name == x.Name).SetValue(sale_tran_view, txtStock[i].Text == "" ? 0 : Convert.ToUInt64(txtStock[i].Text));
                            }
                            if (datatype == "System.Nullable`1[System.Int64]" || datatype == "System.Int64")
                            {
                                x.SetValue(sale, txtStock[i].Text == "" ? 0 : Convert.ToInt64(txtStock[i].Text));
                                sale_tran_view.GetType().GetProperties().FirstOrDefault(r => r.Name == x.Name).SetValue(sale_tran_view, txtStock[i].Text == "" ? 0 : Convert.ToInt64(txtStock[i].Text));
                            }
                            if (datatype == "System.Nullable`1[System.Decimal]" || datatype == "System.Decimal")
                            {

                                x.SetValue(sale, txtStock[i].Text == "" ? 0 : Convert.ToDecimal(txtStock[i].Text));
                                sale_tran_view.GetType().GetProperties().FirstOrDefault(r => r.Name == x.Name).SetValue(sale_tran_view, txtStock[i].Text == "" ? 0 : Convert.ToDecimal(txtStock[i].Text));
                            }
                        }
                    }

                    // The table row gets the combo's id, while the view row gets the combo's
                    // display text (cboxStock[i].Text). This lets the grid show names.
                    for (int i = 0; i < SltedItem.GetLength(0); i++)
                    {
                        if (SltedItem[i, 1] == x.Name)
                        {
                            if (datatype == "System.String" || datatype == "System.Nullable`1[System.String]")
                            {
                                x.SetValue(sale, SltedItem[i, 0]);
                            }
                            if (datatype == "System.Nullable`1[System.UInt64]" || datatype == "System.UInt64")
                            {
                                x.SetValue(sale, SltedItem[i, 0] == "" ? 0 : Convert.ToUInt64(SltedItem[i, 0]));
                            }
                            if (datatype == "System.Nullable`1[System.Int64]" || datatype == "System.Int64")
                            {
                                x.SetValue(sale, SltedItem[i, 0] == "" ? 0 : Convert.ToInt64(SltedItem[i, 0]));
                            }
                            if (datatype == "System.Nullable`1[System.Decimal]" || datatype == "System.Decimal")
                            {
                                x.SetValue(sale, SltedItem[i, 0] == "" ? 0 : Convert.ToDecimal(SltedItem[i, 0]));
                            }
                            sale_tran_view.GetType().GetProperties().FirstOrDefault(r => r.Name == x.Name).SetValue(sale_tran_view, cboxStock[i].Text);
                        }
                    }
                    //date
                    for (int i = 0; i < countDateStockController; i++)
                    {
                        if (dpStock[i].Name == x.Name)
                        {
                            // A cleared date picker writes null to both objects.
                            if (dpStock[i].SelectedDate == null)
                            {
                                dpStock[i].SelectedDate = null;
                                sale_tran_view.GetType().GetProperties().FirstOrDefault(r => r.Name == x.Name).SetValue(sale_tran_view, dpStock[i].SelectedDate);

                                x.SetValue(sale, dpStock[i].SelectedDate);
                            }
                            else
                            {
                                sale_tran_view.GetType().GetProperties().FirstOrDefault(r => r.Name == x.Name).SetValue(sale_tran_view, dpStock[i].SelectedDate.Value);
                                x.SetValue(sale, dpStock[i].SelectedDate.Value);
                            }
                        }
                    }
                }
                // The creator and status are stamped on every save, including edits.
                sale.creater_user_id = PropGetSet.UserId;
                sale.status = 0;
                // A pending stock link from PropGetSet is attached. When none is pending, any
                // earlier link on the line is removed.
                if (PropGetSet.stock_Item_master_id != 0)
                {
                    sale.stock_tran_id = PropGetSet.stock_Item_master_id;
                }
                else
                {
                    if (sale.stock_tran_id != 0)
                    {
                        sale.stock_tran_id = 0;
                    }
                }
               
                // On refusal, the snapshot taken earlier is copied back. This is needed because
                // sale may be the stored object already overwritten above. The pending stock link
                // is kept for the next try.
                if (!PropGetSet.CheckUpdateStock(sale.sales_master_id, sale.Name, sale.Qty, ref c))
                {
                    if (oldItem != null) PropGetSet.CopyPropertyValues(oldItem, sale);
                    if (oldView != null) PropGetSet.CopyPropertyValues(oldView, sale_tran_view);
                    System.Windows.MessageBox.Show("No Sufficient Stock To Sale");
                    return;
                }
                // The pending link is reset only after the stock check has passed.
                PropGetSet.stock_Item_master_id = 0;
                
                // A new line is added to the context and to both local lists. An edit instead
                // copies onto the existing list items, so the objects shown in the grid keep their
                // identity.
                if (txtitemstockid.Text == "")
                {
                    em.sales_tran_tbl.Add(sale);
                    sales.Add(sale);
                    vw_sales.Add(sale_tran_view);
                }
                else
                {
                    var data = vw_sales.FirstOrDefault(r => r.id == itemstockid);
                    // A line that came from vm and is absent from the local lists has no list item
                    // to update, and only the stored object keeps the changes.
                    if (data != null)
                    {
                        PropGetSet.CopyPropertyValues(sale_tran_view, data);
                    }
                    var data1 = sales.FirstOrDefault(r => r.id == itemstockid);
                    if (data1 != null)
                    {
                        PropGetSet.CopyPropertyValues(sale, data1);
                    }
                }               
                // The reload makes newly inserted locations or godowns selectable.
                if (flag_reloadpage_stock == true)
                {
                    ReloadAllCmbForStock();
                    flag_reloadpage_stock = false;
                }
                // clearStockpage also empties txtitemstockid, which returns the form to insert
                // mode.
                clearStockpage();
                grdrStockReload();
                // Focus goes back to the first combo if it is the Uid box, otherwise to the
                // item-name combo.
                if (cboxStock[0].Name == "Uid")
                {
                    cboxStock[0].Focus();
                }
                else
                {
                    cboxStock[itemnameboxnumber].Focus();
                }
            }
            calculate();
            original_rate = "";
            if (isValid == true)
            {
                // A rateboxnumber of 0 is treated as having no rate box, so box 0 is never cleared
                // here.
                if (rateboxnumber != 0)
                {
                    txtStock[rateboxnumber].Text = "";
                }
            }
            Remaining_stock.Visibility = System.Windows.Visibility.Collapsed;
            chkIncGST.IsChecked = false;
        }

        /*validation*/
        private bool valiStock()
        {
            // Each control's Name is looked up in txtnameStock, where column 0 is the column name
            // and a "t" in column 2 marks it as required. The first matching row decides, and
            // break stops the search.
            for (int j = 0; j < countTxtStockController; j++)
            {
                for (int i = 0; i < txtnameStock.Length; i++)//columnname
                {
                    if (txtStock[j].Name == txtnameStock[i, 0])
                    {
                        if (txtnameStock[i, 2] == "t")
                        {
                            if (txtStock[j].Text == "")
                            {
                                // The check stops at the first empty required field after showing
                                // its name. Text boxes are checked before combos.
                                System.Windows.MessageBox.Show("Please fill the value in " + txtStock[j].Name);
                                return false;
                            }
                        }
                        break;
                    }
                }
            }
            // A combo counts as empty only when its Text is "", whether or not a value is
            // selected.
            for (int j = 0; j < countCmbStockController; j++)
            {
                for (int i = 0; i < txtnameStock.Length; i++)//columnname
                {
                    if (cboxStock[j].Name == txtnameStock[i, 0])
                    {
                        if (txtnameStock[i, 2] == "t")
                        {
                            if (cboxStock[j].Text == "")
                            {
                                System.Windows.MessageBox.Show("Please select/fill the value in " + cboxStock[j].Name);
                                return false;
                            }
                        }
                        break;
                    }
                }
            }
            return true;
        }

        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // GetIndex is zero-based, so the first row gets serial "1". This is written into the
            // row's own Sr_No.
            int index = e.Row.GetIndex() + 1;
            var row = e.Row.Item as vw_sales_tran;
            if (row != null)
                row.Sr_No = index.ToString();
        }
        /// <summary>
        /// Records the index of a control with one of eight known Names in its position field.
        /// Other Names are ignored. The index refers to whichever array the caller is walking: text
        /// boxes, combos or date pickers.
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
        /*
         * to get total data in form
         * param1- master stock grid's selected item
         */
        private void fillSingleItemStock(string grdId)
        {
            // A new context is used, and the item is matched on Uid. Count() and the later
            // ToList() each run the query.
            var ss = new KDEDBContext(PropGetSet.Server).item_master_tbl.Where(d => d.Uid == grdId);
            // An empty grdId with no match shows no prompt. In both cases the loop below then
            // fills nothing.
            if (grdId != "" && ss.Count() == 0)
            {
                var item = System.Windows.MessageBox.Show("Invalid Item. Do you want to add new item?", "Warning", MessageBoxButton.OKCancel);
                if (item == MessageBoxResult.OK)
                {
                    PropGetSet.FromMain = 1;
                    this.hypAddNewItem_Click(null, null);
                }
                cboxStock[0].Focus();
            }
            int base_rate_number = 0;
            foreach (var cc in ss.ToList())
            {
                for (int i = 0; i < countTxtStockController; i++)
                {
                    foreach (PropertyInfo c in cc.GetType().GetProperties())
                    {
                        location_number(txtStock[i].Name, i);
                        if (txtStock[i].Name == "base_rate")
                        {
                            // An index of 0 doubles as "not found", so the rate below is
                            // overridden only when base_rate is not the first text box.
                            base_rate_number = i;
                        }
                        if (txtStock[i].Name == c.Name)
                        {
                            txtStock[i].Text = Convert.ToString(c.GetValue(cc));
                        }
                    }
                }
                if (base_rate_number != 0)
                {
                    if (cmb_account_no.SelectedIndex != -1)
                    {
                        var account_id = (cmb_account_no.SelectedValue as vw_ac_account_master).id;
                        // Finds this account's earlier lines for the item. With no ordering,
                        // LastOrDefault takes the last row in the order the query returned it.
                        var lastSale = vm.sales_tran_tbl.Join(vm.sales_tran_main_tbl, s => s.sales_master_id, m => m.id, (s, m) => new { s, m }).Where(g => g.m.account_id == account_id && g.s.Name == cc.id).ToList().LastOrDefault()?.s;
                        if (lastSale != null)
                        {
                            txtStock[base_rate_number].Text = Convert.ToString(lastSale.base_rate);
                        }
                        else
                        {
                            // The rate falls back to the item's Credit_Sale_Rate when the account
                            // has no earlier sale of it or no account is chosen.
                            txtStock[base_rate_number].Text = Convert.ToString(cc.Credit_Sale_Rate);
                        }
                    }
                    else
                    {
                        txtStock[base_rate_number].Text = Convert.ToString(cc.Credit_Sale_Rate);
                    }
                }
                for (int j = 0; j < countCmbStockController; j++)
                {
                    location_number(cboxStock[j].Name, j);
                    PropertyInfo[] dd = cc.GetType().GetProperties();
                    foreach (PropertyInfo c in dd)
                    {
                        if (cboxStock[j].Name == c.Name)
                        {
                            string val = "";
                            // Clears any typed text first so that the new selection is not mixed
                            // with it.
                            if (cboxStock[j].Text != "")
                            {
                                cboxStock[j].Text = "";
                                cboxStock[j].SelectedIndex = -1;
                            }
                            if (c.Name == "Name")
                            {
                                // For the Name and Uid combos the value comes from dd[0], the
                                // first property returned by GetProperties, not from the matched
                                // property.
                                val = Convert.ToString(dd[0].GetValue(cc));
                                cboxStock[j].SelectedValue = val;
                            }
                            else if (c.Name == "Uid")
                            {
                                val = Convert.ToString(dd[0].GetValue(cc));
                                cboxStock[j].SelectedValue = val;
                            }
                            else
                            {
                                val = Convert.ToString(c.GetValue(cc));
                                cboxStock[j].SelectedValue = val;
                            }
                            List<cmbDummy> list = cboxStock[j].ItemsSource as List<cmbDummy>;
                            if (list != null)
                            {
                                // The selection is re-matched by id string. When nothing matches,
                                // IndexOf(null) is -1 and the combo ends up with no selection.
                                cmbDummy cmb_item = list.FirstOrDefault(r => r.id.ToString() == val);//or
                                cboxStock[j].SelectedIndex = list.IndexOf(cmb_item);
                            }
                        }
                    }
                }
                for (int j = 0; j < countDateStockController; j++)
                {
                    location_number(dpStock[j].Name, j);
                    PropertyInfo[] dd = cc.GetType().GetProperties();
                    foreach (PropertyInfo c in dd)
                    {
                        if (dpStock[j].Name == c.Name)
                        {
                            // Empty values leave the picker's previous date in place.
                            if (Convert.ToString(c.GetValue(cc)) != "")
                            {
                                dpStock[j].SelectedDate = Convert.ToDateTime(c.GetValue(cc));
                            }
                        }
                    }
                }
            }
        }
        /*
         * to get total data in form
         * param1- selected sale line's id
         */
        private void fillSingleDataStock(long grdId)
        {

            // The stored line and any local line in sales with this id are both considered. When
            // both are yielded, the later one fills the controls last.
            var sales1 = new KDEDBContext(PropGetSet.Server).sales_tran_tbl.Where(r => r.id == grdId).ToList().Union(sales);
            var ss = sales1.Where(d => d.id == grdId);
            long item_id = 0;
            foreach (var cc in ss.ToList())
            {
                // Name holds the item id. It stays 0 when no line is found and is passed to
                // OpenStockInfo after the loop.
                item_id = Convert.ToInt64(cc.Name);
                for (int i = 0; i < countTxtStockController; i++)
                {
                    foreach (PropertyInfo c in cc.GetType().GetProperties())
                    {
                        if (txtStock[i].Name == c.Name)
                        {
                            txtStock[i].Text = Convert.ToString(c.GetValue(cc));
                        }
                    }
                }
                for (int j = 0; j < countCmbStockController; j++)
                {
                    PropertyInfo[] dd = cc.GetType().GetProperties();
                    foreach (PropertyInfo c in dd)
                    {
                        if (cboxStock[j].Name == c.Name)
                        {
                            string val = "";
                            if (cboxStock[j].Text != "")
                            {
                                cboxStock[j].Text = "";
                                cboxStock[j].SelectedIndex = -1;
                            }
                            if (c.Name == "Name")
                            {
                                // Unlike fillSingleItemStock, the Name and Uid combos here take
                                // the line's Name, its item id.
                                val = Convert.ToString(cc.Name);
                                cboxStock[j].SelectedValue = val;
                            }
                            else if (c.Name == "Uid")
                            {
                                val = Convert.ToString(cc.Name);
                                cboxStock[j].SelectedValue = val;
                            }
                            else
                            {
                                // When the value is empty, val stays "", the list lookup finds
                                // nothing, and the selection is cleared to -1.
                                if (Convert.ToString(c.GetValue(cc)) != "")
                                {
                                    val = Convert.ToString(c.GetValue(cc));
                                    cboxStock[j].SelectedValue = val;
                                }
                            }
                            List<cmbDummy> list = cboxStock[j].ItemsSource as List<cmbDummy>;
                            if (list != null)
                            {
                                cmbDummy cmb_item = list.FirstOrDefault(r => r.id.ToString() == val);//or
                                cboxStock[j].SelectedIndex = list.IndexOf(cmb_item);
                            }
                        }
                    }
                }
                for (int j = 0; j < countDateStockController; j++)
                {
                    PropertyInfo[] dd = cc.GetType().GetProperties();
                    foreach (PropertyInfo c in dd)
                    {
                        if (dpStock[j].Name == c.Name)
                        {
                            if (Convert.ToString(c.GetValue(cc)) != "")
                            {
                                dpStock[j].SelectedDate = Convert.ToDateTime(c.GetValue(cc));
                            }
                        }
                    }
                }
            }
            OpenStockInfo(item_id);
        }
        /*Clears all page*/
        private void clearStockpage()
        {
            var ss = new sales_tran_tbl();
            PropertyInfo[] dd = ss.GetType().GetProperties();
            // Only controls whose Name matches a sales_tran_tbl property are cleared. Any other
            // control keeps its value.
            foreach (PropertyInfo c in dd)
            {
                for (int i = 0; i < countTxtStockController; i++)
                {
                    if (txtStock[i].Name == c.Name)
                    {
                        txtStock[i].Text = "";
                    }
                }
                for (int j = 0; j < countCmbStockController; j++)
                {
                    if (cboxStock[j].Name == c.Name)
                    {
                        cboxStock[j].SelectedIndex = -1;
                        cboxStock[j].Text = "";
                        // Godown and location go back to their first entry instead of staying
                        // empty.
                        if (cboxStock[j].Name == "godown")
                        {
                            cboxStock[j].SelectedIndex = 0;
                        }
                        if (cboxStock[j].Name == "location")
                        {
                            cboxStock[j].SelectedIndex = 0;
                        }
                    }
                }
                for (int j = 0; j < countDateStockController; j++)
                {
                    if (dpStock[j].Name == c.Name)
                    {
                        dpStock[j].SelectedDate = null;
                    }
                }
            }
            // Emptying the id puts the next btnadd_Click into insert mode.
            txtitemstockid.Text = "";
        }

        private void ReloadAllCmbForStock()
        {
            KDEDBContext db = new KDEDBContext(PropGetSet.Server);
            int j = 0;
            // j counts only the "cmb" rows, so cboxStock must be in the same order as those rows.
            // A null table still advances j, which keeps that alignment.
            for (int i = 0; i < controllertypeStock.GetLength(0); i++)
            {
                if (controllertypeStock[i, 0] == "cmb")//controller type
                {
                    var table = controllertypeStock[i, 1]; //name of table
                    ObservableCollection<cmbDummy> someClass = db.GetTable(table);
                    if (someClass == null)
                        j++;
                    else
                    {
                        // A List copy is assigned because the fill methods read ItemsSource back
                        // as List<cmbDummy>.
                        cboxStock[j].ItemsSource = someClass.ToList();
                        if (cboxStock[j].Name == "godown")
                        {
                            cboxStock[j].SelectedIndex = 0;
                        }
                        if (cboxStock[j].Name == "location")
                        {
                            cboxStock[j].SelectedIndex = 0;
                        }
                        j++;
                    }
                }
            }
        }
    }

}
