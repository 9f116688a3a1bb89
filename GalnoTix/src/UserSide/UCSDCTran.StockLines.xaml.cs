/*
 * Adds or edits one stock line of a transaction and moves line data between the entry controls and
 * the entities. Controls are matched to entity properties purely by name through reflection:
 * txtStock, cboxStock and dpStock hold the controls, with their counts in the
 * countXxxStockController fields. btnadd_Click validates the controls, resolves combo selections,
 * fills an SDC_tran_tbl row and its vw_SDC_tran twin, and asks PropGetSet.CheckUpdateStock for
 * stock. Only then does it store the pair in the in-memory SDC and vw_SDC lists and refresh the
 * grid. fillSingleItemStock and fillSingleDataStock copy values the other way, and clearStockpage
 * empties the controls. txtitemstockid decides between creating a new line and editing an existing
 * one.
 */
using GalnoTix.model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCSDCTran.xaml
    /// </summary>
    public partial class UCSDCTran : UserControl
    {
        /// <summary>
        /// Runs in a fixed order: validate, resolve combos, pick or create the row, snapshot it,
        /// copy the controls in, check stock, then store and reset. Any early return leaves the
        /// pending lists untouched.
        /// </summary>
        private void btnadd_Click(object sender, RoutedEventArgs e)
        {
            // If required fields are missing, the block below is skipped, but calculate() and the
            // resets after it still run. Only the rate box is left alone, because it is cleared
            // only when istrue holds.
            bool istrue = valiStock();
            if (istrue)
            {
                // A false result returns at once, so calculate() and the trailing resets are also
                // skipped on this path.
                if (!StockEntry.Numbers(typeof(SDC_tran_tbl), txtStock, countTxtStockController))
                    return;
                // A fresh context used to insert new combo entries and to receive new rows. It is
                // separate from the vm field that is queried below.
                KDEDBContext vmm = new KDEDBContext(PropGetSet.Server);
                // One row per combo, in the same index order as cboxStock: column 0 holds the
                // selected id as a string, column 1 the combo's name. The name is later compared
                // with property names.
                string[,] cmbvalName = new string[countCmbStockController, 2];
                dynamic cmbid = cboxStock[0].SelectedValue;
                for (int i = 0; i < countCmbStockController; i++)
                {
                    cmbid = cboxStock[i].SelectedValue;
                    // Text typed into a combo that matches no list entry. Only location and godown
                    // may turn such text into a new master entry.
                    if (cboxStock[i].Text != "" && cmbid == null)
                    {
                        // An unknown item name is never added here; the user may open the add-item
                        // screen, and the line is abandoned either way.
                        if (cboxStock[i].Name == "Name")
                        {
                            if (MessageBox.Show("Invalid Item. Do you want to add new item?", "Warning", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                            {

                                PropGetSet.FromMain = 1;
                                hypAddNewItem_Click(null, null);
                            }
                            cboxStock[i].Focus();
                            return;
                        }
                        else if (cboxStock[i].Name == "location")
                        {
                            // cmbInsertNewEntry creates the entry in the combo's table and returns
                            // its id, which is then used like a selected value. The reload flag
                            // makes the combos refetch their lists once the line is stored.
                            cmbvalName[i, 0] = vmm.cmbInsertNewEntry(cmbtablenameStock[i], cboxStock[i].Text).ToString();
                            cmbvalName[i, 1] = cboxStock[i].Name;
                            flag_reloadpage_stock = true;
                        }
                        else if (cboxStock[i].Name == "godown")
                        {
                            cmbvalName[i, 0] = vmm.cmbInsertNewEntry(cmbtablenameStock[i], cboxStock[i].Text).ToString();
                            cmbvalName[i, 1] = cboxStock[i].Name;
                            flag_reloadpage_stock = true;
                        }
                        else
                        {
                            // Any other combo with unmatched text stops the save, so only the two
                            // master tables above can grow from typed text.
                            MessageBox.Show("Invalid " + cboxStock[i].Name);
                            return;
                        }
                    }
                    else
                    {
                        // Covers a real selection and also an empty combo with no selection, whose
                        // converted null value is stored as the id.
                        cmbvalName[i, 0] = Convert.ToString(cmbid);
                        cmbvalName[i, 1] = cboxStock[i].Name;
                    }
                }
                long itemstockid = 0;
                SDC_tran_tbl itemstockTbl;
                vw_SDC_tran _itemstockvw;
                // An empty id box means a new line; fillSingleDataStock sets it when a row is
                // being edited.
                if (txtitemstockid.Text == "")
                {
                    itemstockTbl = new SDC_tran_tbl();
                    _itemstockvw = new vw_SDC_tran();

                    long maxid1 = 0;
                    long maxid2 = 0;
                    if (vm.vw_SDC_tran.Count() != 0)
                    {
                        maxid1 = vm.vw_SDC_tran.Max(r => r.id);
                    }
                    if (this.vw_SDC.Count() != 0)
                    {
                        maxid2 = this.vw_SDC.Max(r => r.id);
                    }
                    // The new id is the database maximum plus the pending maximum plus one. For
                    // example, a maximum of 40 in vw_SDC_tran and 3 among pending lines gives 44.
                    itemstockTbl.id = maxid1 + maxid2 + 1;
                    _itemstockvw.id = itemstockTbl.id;
                }
                else
                {
                    itemstockid = Convert.ToInt64(txtitemstockid.Text.Trim());


                    // A saved row is looked up in the database context first; otherwise the id
                    // must belong to a line added earlier in this session and held in SDC/vw_SDC.
                    itemstockTbl = vm.SDC_tran_tbl.FirstOrDefault(u => u.id == itemstockid);
                    if (itemstockTbl != null)
                    {
                        _itemstockvw = vm.vw_SDC_tran.FirstOrDefault(u => u.id == itemstockid);
                    }
                    else
                    {
                        itemstockTbl = SDC.FirstOrDefault(r => r.id == itemstockid);
                        _itemstockvw = vw_SDC.FirstOrDefault(r => r.id == itemstockid);
                    }


                }
                // Kept so that a refused stock check can put back the line's earlier values.
                SDC_tran_tbl oldItem = null;
                vw_SDC_tran oldView = null;
                if (itemstockTbl != null) { oldItem = new SDC_tran_tbl(); PropGetSet.CopyPropertyValues(itemstockTbl, oldItem); }
                if (_itemstockvw != null) { oldView = new vw_SDC_tran(); PropGetSet.CopyPropertyValues(_itemstockvw, oldView); }
                // cc is the available quantity handed by ref to CheckUpdateStock. It starts at
                // Qty_1 of the pending view row with this id and status 1, and stays 0 when no
                // such row exists.
                decimal? cc = new decimal();
                cc = 0;
                {
                    vw_SDC_tran v = vw_SDC.FirstOrDefault(r => r.id == itemstockid && r.status == 1);
                    if (v != null)
                    {
                        cc = v.Qty_1;
                    }
                }
                // Quantities of other pending lines for the same item, taken from combo 0, are
                // subtracted. For example, Qty_1 of 10 with two other lines of 3 and 2 leaves cc
                // at 5.
                var ddd = SDC.Where(r => r.Name == Convert.ToInt64(cboxStock[0].SelectedValue) && r.id != itemstockid);
                if (ddd != null)
                {
                    cc = cc - (decimal)ddd.Where(r=>r.id!=itemstockid).Sum(r => r.Qty);

                }


                // Each table property is filled from the text box, combo or date picker carrying
                // the same name. Properties with no control of that name keep their current value.
                foreach (PropertyInfo p in itemstockTbl.GetType().GetProperties())
                {


                    String ptypr = p.PropertyType.ToString();
                    for (int i = 0; i < countTxtStockController; i++)
                    {
                        if (txtStock[i].Name == p.Name)
                        {
                            if (ptypr == "System.String" || ptypr == "System.Nullable`1[System.String]")
                            {
                                p.SetValue(itemstockTbl, txtStock[i].Text);
                                _itemstockvw.GetType().GetProperties().FirstOrDefault(r => r.Name == p.Name).SetValue(_itemstockvw, txtStock[i].Text);
                            }
                            if (ptypr.ToString() == "System.Nullable`1[System.UInt64]" || ptypr == "System.UInt64")
                            {
                                // Only string, UInt64, Int64 and Decimal properties (plain or
                                // nullable) are written from text boxes. An empty box becomes 0,
                                // and a property of any other type is skipped.
                                p.SetValue(itemstockTbl, txtStock[i].Text == "" ? 0 : Convert.ToUInt64(txtStock[i].Text));
                                _itemstockvw.GetType().GetProperties().FirstOrDefault(r => r.Name == p.Name).SetValue(_itemstockvw, txtStock[i].Text == "" ? 0 : Convert.ToUInt64(txtStock[i].Text));
                            }
                            if (ptypr == "System.Nullable`1[System.Int64]" || ptypr == "System.Int64")
                            {
                                p.SetValue(itemstockTbl, txtStock[i].Text == "" ? 0 : Convert.ToInt64(txtStock[i].Text));
                                _itemstockvw.GetType().GetProperties().FirstOrDefault(r => r.Name == p.Name).SetValue(_itemstockvw, txtStock[i].Text == "" ? 0 : Convert.ToInt64(txtStock[i].Text));
                            }
                            if (ptypr == "System.Nullable`1[System.Decimal]" || ptypr == "System.Decimal")
                            {
                                p.SetValue(itemstockTbl, txtStock[i].Text == "" ? 0 : Convert.ToDecimal(txtStock[i].Text));
                                _itemstockvw.GetType().GetProperties().FirstOrDefault(r => r.Name == p.Name).SetValue(_itemstockvw, txtStock[i].Text == "" ? 0 : Convert.ToDecimal(txtStock[i].Text));
                            }


                        }
                    }
                    // Combo values go into the table as ids converted to the property's type,
                    // taken from cmbvalName.
                    for (int i = 0; i < cmbvalName.GetLength(0); i++)
                    {
                        if (cmbvalName[i, 1] == p.Name)
                        {
                            if (ptypr == "System.String" || ptypr == "System.Nullable`1[System.String]")
                            {
                                p.SetValue(itemstockTbl, cmbvalName[i, 0]);
                            }
                            if (ptypr == "System.Nullable`1[System.UInt64]" || ptypr == "System.UInt64")
                            {
                                p.SetValue(itemstockTbl, cmbvalName[i, 0] == "" ? 0 : Convert.ToUInt64(cmbvalName[i, 0]));
                            }
                            if (ptypr == "System.Nullable`1[System.Int64]" || ptypr == "System.Int64")
                            {
                                p.SetValue(itemstockTbl, cmbvalName[i, 0] == "" ? 0 : Convert.ToInt64(cmbvalName[i, 0]));
                            }
                            if (ptypr == "System.Nullable`1[System.Decimal]" || ptypr == "System.Decimal")
                            {
                                p.SetValue(itemstockTbl, cmbvalName[i, 0] == "" ? 0 : Convert.ToDecimal(cmbvalName[i, 0]));
                            }
                            // The view row receives the combo's display text instead of the id, so
                            // the grid shows names while the table keeps keys.
                            _itemstockvw.GetType().GetProperties().FirstOrDefault(r => r.Name == p.Name).SetValue(_itemstockvw, cboxStock[i].Text);

                        }
                    }
                    // A cleared date picker writes null to both objects; otherwise the date value
                    // is copied.
                    for (int i = 0; i < countDateStockController; i++)
                    {
                        if (dpStock[i].Name == p.Name)
                        {
                            if (dpStock[i].SelectedDate == null)
                            {
                                dpStock[i].SelectedDate = null;
                                _itemstockvw.GetType().GetProperties().FirstOrDefault(r => r.Name == p.Name).SetValue(_itemstockvw, dpStock[i].SelectedDate);
                                p.SetValue(itemstockTbl, dpStock[i].SelectedDate);
                            }
                            else
                            {
                                _itemstockvw.GetType().GetProperties().FirstOrDefault(r => r.Name == p.Name).SetValue(_itemstockvw, dpStock[i].SelectedDate.Value);
                                p.SetValue(itemstockTbl, dpStock[i].SelectedDate.Value);
                            }
                        }
                    }



                }
                // Every stored line is stamped with the current user and status 0, whether it is
                // new or edited.
                itemstockTbl.creater_user_id = PropGetSet.UserId;
                itemstockTbl.status = 0;
                // A pending stock_tran_id from PropGetSet is used by one line only and reset to 0
                // once the line passes the stock check, so the next line does not inherit it.
                if (PropGetSet.stock_Item_master_id != 0)
                {
                    itemstockTbl.stock_tran_id = PropGetSet.stock_Item_master_id;

                }
                else
                {
                    if (itemstockTbl.stock_tran_id != 0)
                    {
                        itemstockTbl.stock_tran_id = 0;
                    }
                }
                // CheckUpdateStock decides whether the quantity can be issued, using the master
                // id, item id, Qty and the cc computed above. On refusal the snapshots are copied
                // back, because for an edit the objects just changed may be the ones already held
                // in the pending lists or the context.
                if (!PropGetSet.CheckUpdateStock(itemstockTbl.SDC_master_id, itemstockTbl.Name, itemstockTbl.Qty, ref cc))
                {
                    if (oldItem != null) PropGetSet.CopyPropertyValues(oldItem, itemstockTbl);
                    if (oldView != null) PropGetSet.CopyPropertyValues(oldView, _itemstockvw);
                    MessageBox.Show("No Sufficient Stock To Sale");
                    return;
                }
                // Reached only after the stock check passes, so a refused line keeps the pending
                // master id for the next attempt.
                PropGetSet.stock_Item_master_id = 0;


                if (txtitemstockid.Text == "")
                {
                    // New lines are registered with the vmm context and appended to both pending
                    // lists. No save is issued here.
                    vmm.SDC_tran_tbl.Add(itemstockTbl);
                    this.SDC.Add(itemstockTbl);
                    this.vw_SDC.Add(_itemstockvw);
                }
                else
                {
                    // For an edit, the pending entries with the same id take over the new values
                    // by property copy. Rows found only in the database have no pending entry, so
                    // nothing here changes for them.
                    vw_SDC_tran u = vw_SDC.FirstOrDefault(r => r.id == itemstockid);
                    if (u != null)
                    {
                        PropGetSet.CopyPropertyValues(_itemstockvw, u); ;
                    }

                    SDC_tran_tbl n = this.SDC.FirstOrDefault(r => r.id == itemstockid);
                    if (n != null)
                    {
                        PropGetSet.CopyPropertyValues(itemstockTbl, n);
                    }

                }
                
                // Combos are refetched only when a location or godown entry was inserted above, so
                // their lists include the new entry.
                if (flag_reloadpage_stock)
                {
                    ReloadAllCmbForStock();
                    flag_reloadpage_stock = false;
                }

                // Clearing also empties txtitemstockid, so the next click creates a new line
                // instead of editing this one.
                clearStockpage();
                grdrStockReload();
                // Focus returns to combo 0 when it is the Uid combo; otherwise it goes to the
                // combo whose index is in itemnameboxnumber.
                if (cboxStock[0].Name == "Uid")
                {
                    cboxStock[0].Focus();
                }
                else
                {
                    cboxStock[itemnameboxnumber].Focus();
                }
            }
            // Runs on every path that passes the number check, including a failed validation and a
            // return from inside the block.
            calculate();
            original_rate = "";
            if (istrue && rateboxnumber != 0)
            {
                txtStock[rateboxnumber].Text = "";

            }
            Remaining_stock.Visibility = Visibility.Hidden;
            chkIncGST.IsChecked = false;
        }
        /// <summary>
        /// Records the index within its own control array (text, combo or date) of a few known
        /// field names. Other names are ignored, and a later call with the same name overwrites the
        /// earlier index.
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
        /// Each row of txtnameStock is read as column 0 the control name and column 2 the required
        /// flag, where "t" means required. A control with no matching row is never checked. The
        /// first empty required control shows a message and returns false.
        /// </summary>
        private bool valiStock()
        {
            for (int i = 0; i < countTxtStockController; i++)
            {
                for (int j = 0; j < txtnameStock.GetLength(0); j++)
                {
                    if (txtStock[i].Name == txtnameStock[j, 0])
                    {
                        if (txtnameStock[j, 2] == "t")
                        {
                            if (txtStock[i].Text == "")
                            {
                                MessageBox.Show("Please fill the value in " + txtStock[i].Name);
                                return false;
                            }

                        }
                        // Only the first row with a matching name is checked; any later duplicate
                        // row is ignored.
                        break;
                    }
                }
            }
            // Combos are checked on their text, so typed but unmatched text passes here and is
            // dealt with in btnadd_Click.
            for (int i = 0; i < countCmbStockController; i++)
            {
                for (int j = 0; j < txtnameStock.GetLength(0); j++)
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
        /// Sr_No is set to the row's index plus one each time the grid loads a row, so the first
        /// row shows "1".
        /// </summary>
        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            int Index = e.Row.GetIndex() + 1;
            var _vw = e.Row.Item as vw_SDC_tran;
            if (_vw != null)
            {
                _vw.Sr_No = Index.ToString();
            }
        }

        /// <summary>
        /// Fills the controls from item_master_tbl rows whose Uid equals the argument. Normally
        /// there is one such row; with several, each is written in turn and the last one stays on
        /// screen.
        /// </summary>
        private void fillSingleItemStock(string grdId)
        {
            var _vms = vm.item_master_tbl.Where(r => r.Uid == grdId);

            // An unknown non-empty Uid offers the add-item screen. The loop below then runs over
            // no rows, so no control changes.
            if (grdId != "" && _vms.Count() == 0)
            {
                if (MessageBox.Show("Invalid Item. Do you want to add new item?", "Warning", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    PropGetSet.FromMain = 1;
                    hypAddNewItem_Click(null, null);
                }
                cboxStock[itemnameboxnumber].Focus();
            }


            // Local to this method: it keeps the index of the base_rate text box while this item
            // is being filled.
            int rateboxnumber = 0;
            foreach (item_master_tbl _item in _vms.ToList())
            {
                for (int j = 0; j < countTxtStockController; j++)
                {
                    PropertyInfo[] pppp = _item.GetType().GetProperties();
                    foreach (PropertyInfo p in pppp)
                    {
                        // location_number is called for every property of the item, so the same
                        // index is recorded repeatedly. The result does not change.
                        location_number(txtStock[j].Name, j);
                        if (txtStock[j].Name == "base_rate")
                        {
                            rateboxnumber = j;
                        }
                        if (txtStock[j].Name == p.Name)
                        {
                            txtStock[j].Text = Convert.ToString(p.GetValue(_item));
                        }

                    }

                }
                // Index 0 counts as no base_rate box. The rate is taken from the latest sale of
                // this item to the selected account, or from Credit_Sale_Rate when no account is
                // chosen or no such sale exists.
                if (rateboxnumber != 0)
                {
                    if (cmb_account_no.SelectedIndex != -1)
                    {
                        long account_id = (cmb_account_no.SelectedValue as vw_ac_account_master).id;
                        // Sale lines are joined to their headers to filter by account.
                        // LastOrDefault takes the last row the query returns, since no ordering is
                        // applied.
                        sales_tran_tbl _s = vm.sales_tran_tbl.Join(vm.sales_tran_main_tbl,
                        s => s.sales_master_id,
                        m => m.id,
                        (s, m) => new { s, m })
                        .Where(c => c.m.account_id == account_id && c.s.Name == _item.id)
                        .Select(c => c.s).ToList().LastOrDefault();
                        if (_s != null)
                        {
                            txtStock[rateboxnumber].Text =Convert.ToString( _s.base_rate);
                        }
                        else
                        {
                            txtStock[rateboxnumber].Text = Convert.ToString(_item.Credit_Sale_Rate);
                        }
                    }
                    else
                    {
                        txtStock[rateboxnumber].Text = Convert.ToString(_item.Credit_Sale_Rate);
                    }

                }
                for (int j = 0; j < countCmbStockController; j++)
                {
                    location_number(cboxStock[j].Name, j);
                    PropertyInfo[] pppp = _item.GetType().GetProperties();
                    foreach (PropertyInfo p in pppp)
                    {
                        if (cboxStock[j].Name == p.Name)
                        {
                            string val = "";

                            // Existing text and selection are cleared before the new value is set,
                            // so no stale text stays behind when the value is not found.
                            if (cboxStock[j].Text != "")
                            {
                                cboxStock[j].Text = "";
                                cboxStock[j].SelectedIndex = -1;
                            }



                            // For Name and Uid, the value comes from the first property
                            // GetProperties returns rather than from p, so both combos select by
                            // the same value.
                            if (p.Name == "Name")
                            {
                                val = Convert.ToString(pppp[0].GetValue(_item));
                                cboxStock[j].SelectedValue = val;
                            }
                            else if (p.Name == "Uid")
                            {
                                val = Convert.ToString(pppp[0].GetValue(_item));
                                cboxStock[j].SelectedValue = val;
                            }
                            else
                            {
                                val = Convert.ToString(p.GetValue(_item));
                                cboxStock[j].SelectedValue = val;
                            }
                            // When the list is a List<cmbDummy>, the index is set by matching the
                            // id's text. A missing match gives IndexOf(null), which is -1 and
                            // clears the selection.
                            List<cmbDummy> _d = cboxStock[j].ItemsSource as List<cmbDummy>;
                            if (_d != null)
                            {
                                cmbDummy sd = _d.FirstOrDefault(r => r.id.ToString() == val);
                                cboxStock[j].SelectedIndex = _d.IndexOf(sd);
                            }

                        }

                    }
                }
                for (int j = 0; j < countDateStockController; j++)
                {
                    location_number(dpStock[j].Name, j);
                    foreach (PropertyInfo p in _item.GetType().GetProperties())
                    {

                        if (dpStock[j].Name == p.Name)
                        {
                            // An empty date value leaves the picker as it was, because no null is
                            // written here.
                            if (Convert.ToString(p.GetValue(_item)) != "")
                            {
                                dpStock[j].SelectedDate = Convert.ToDateTime(p.GetValue(_item));
                            }

                        }

                    }
                }
            }
        }


        /// <summary>
        /// Loads the saved row with this id together with all pending lines, keeping only
        /// the rows with this id. Every kept row is written to the controls in turn, so the last one
        /// processed stays on screen.
        /// </summary>
        private void fillSingleDataStock(long grdId)
        {
            // Rows are taken first from the database and then from the pending SDC list, and both
            // are filtered to grdId.
            foreach (SDC_tran_tbl _item in vm.SDC_tran_tbl.Where(r => r.id == grdId).ToList().Union(this.SDC).Where(r=>r.id==grdId).ToList())
            {
                for (int j = 0; j < countTxtStockController; j++)
                {
                    foreach (PropertyInfo p in _item.GetType().GetProperties())
                    {
                        if (txtStock[j].Name == p.Name)
                        {
                            txtStock[j].Text = Convert.ToString(p.GetValue(_item));

                        }

                    }

                }
                for (int j = 0; j < countCmbStockController; j++)
                {
                    foreach (PropertyInfo p in _item.GetType().GetProperties())
                    {
                        if (cboxStock[j].Name == p.Name)
                        {
                            string val = "";
                            if (cboxStock[j].Text != "")
                            {
                                cboxStock[j].Text = "";
                                cboxStock[j].SelectedIndex = -1;
                            }
                            // Both the Name and Uid combos are given _item.Name, the stored item
                            // key, so either kind of item combo selects the same item.
                            if (p.Name == "Name")
                            {
                                val = Convert.ToString(_item.Name);
                                cboxStock[j].SelectedValue = val;
                            }
                            else if (p.Name == "Uid")
                            {
                                val = Convert.ToString(_item.Name);
                                cboxStock[j].SelectedValue = val;
                            }
                            else
                            {
                                // An empty value for any other combo leaves val as "". The
                                // matching step below then clears the selection unless an entry's
                                // id text is empty.
                                if (Convert.ToString(p.GetValue(_item)) != "")
                                {
                                    val = Convert.ToString(p.GetValue(_item));
                                    cboxStock[j].SelectedValue = val;
                                }
                            }
                            // Same index lookup as in fillSingleItemStock: a value that is not
                            // found leaves SelectedIndex at -1.
                            List<cmbDummy> _d = cboxStock[j].ItemsSource as List<cmbDummy>;
                            if (_d != null)
                            {
                                cmbDummy sd = _d.FirstOrDefault(r => r.id.ToString() == val);
                                cboxStock[j].SelectedIndex = _d.IndexOf(sd);
                            }

                        }

                    }
                }
                for (int j = 0; j < countDateStockController; j++)
                {
                    foreach (PropertyInfo p in _item.GetType().GetProperties())
                    {

                        if (dpStock[j].Name == p.Name)
                        {
                            // Empty dates are skipped, so the picker keeps whatever date it showed
                            // before this fill.
                            if (Convert.ToString(p.GetValue(_item)) != "")
                            {
                                dpStock[j].SelectedDate = Convert.ToDateTime(p.GetValue(_item));
                            }

                        }

                    }
                }
            }
        }
        /// <summary>
        /// Only controls whose names match SDC_tran_tbl properties are cleared; any other control
        /// keeps its value.
        /// </summary>
        private void clearStockpage()
        {
            SDC_tran_tbl _tm1 = new SDC_tran_tbl();
            foreach (PropertyInfo p in _tm1.GetType().GetProperties())
            {
                for (int j = 0; j < countTxtStockController; j++)
                {
                    if (txtStock[j].Name == p.Name)
                    {
                        txtStock[j].Text = "";
                    }
                }
                for (int j = 0; j < countCmbStockController; j++)
                {
                    if (cboxStock[j].Name == p.Name)
                    {
                        cboxStock[j].SelectedIndex = -1;
                        cboxStock[j].Text = "";
                        // godown and location are reset to their first list entry rather than left
                        // empty, so a default stays selected for the next line.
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
                    if (dpStock[j].Name == p.Name)
                    {
                        dpStock[j].SelectedDate = null;
                    }
                }
            }
            // Emptying the id box switches btnadd_Click back to creating a new line.
            txtitemstockid.Text = "";
        }

        /// <summary>
        /// Uses a fresh context so the lists include entries just inserted through
        /// cmbInsertNewEntry.
        /// </summary>
        private void ReloadAllCmbForStock()
        {
            KDEDBContext vmm = new KDEDBContext(PropGetSet.Server);
            int j = 0;
            // cboxStock is filled in the order of the "cmb" rows in controllertypeStock, so the
            // j-th combo row feeds the j-th combo.
            for (int i = 0; i < controllertypeStock.GetLength(0); i++)
            {
                if (controllertypeStock[i, 0] == "cmb")
                {
                    string name = controllertypeStock[i, 1];
                    var _t = vmm.GetTable(name);
                    if (_t == null)
                    {
                        // A table that cannot be loaded still advances j, so the following combos
                        // stay paired with their own rows.
                        j = j + 1;
                        continue;
                    }

                    // godown and location select their first entry after each reload, matching
                    // what clearStockpage does.
                    cboxStock[j].ItemsSource = _t.ToList();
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
