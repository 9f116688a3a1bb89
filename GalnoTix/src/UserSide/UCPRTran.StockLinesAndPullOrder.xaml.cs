/*
 * Handles the stock lines of this form: checks required fields, resolves combo choices to ids, and
 * copies the form controls by reflection into a table row (PR_tran_tbl) and a display row
 * (vw_PR_tran). A new line goes into the pending lists PR and vw_PR. An edit is built on copies
 * and written back to the listed rows only after the stock check passes. Loading, saving and
 * clearing match txtStock, cboxStock and dpStock to entity properties by control Name, so those
 * names must equal property names. clearStockpage empties txtitemstockid, which makes the next add
 * create a new line instead of editing one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using GalnoTix.model;
using System.Data;
using GalnoTix.Popup;

namespace GalnoTix.UserSide
{
    public partial class UCPRTran : UserControl
    {
        /// <summary>
        /// Adds a new stock line or saves an edit to an existing one, chosen by whether
        /// txtitemstockid is empty. Each early return inside leaves the method before the totals
        /// are recalculated at the bottom. These are a failed number check, an unknown item, an
        /// unknown combo value and a failed stock check. A failed valiStock skips only the middle
        /// block.
        /// </summary>
        private void btnadd_Click(object sender, RoutedEventArgs e)
        {
            bool valid = valiStock();
            if (valid == true)
            {
                // When StockEntry.Numbers reports false, nothing on the form or in the lists has
                // been changed yet.
                if (!StockEntry.Numbers(typeof(PR_tran_tbl), txtStock, countTxtStockController))
                    return;
                KDEDBContext kc = new KDEDBContext(PropGetSet.Server);
                // Row i holds combo i's value in column 0 (an id as text) and the combo's Name in
                // column 1, which is later matched against property names.
                string[,] cmbval = new string[countCmbStockController, 2];
                var cmbid = cboxStock[0].SelectedValue;
                PR_tran_tbl PRel;
                vw_PR_tran vw_PRel;
                PR_tran_tbl PRorig = null;
                vw_PR_tran vw_PRorig = null;
                for (int i = 0; i < countCmbStockController; i++)
                {
                    cmbid = cboxStock[i].SelectedValue;
                    // Text typed into a combo that matches no list entry leaves SelectedValue
                    // null; only location and godown may be created from such text.
                    if ((cboxStock[i].Text != "") && (cmbid == null))
                    {
                        if (cboxStock[i].Name == "Name")
                        {
                            // An unknown item aborts the add whatever the answer; OK also opens
                            // the new-item form.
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
                            // The typed text is inserted into the combo's table (cmbtablenameStock
                            // shares cboxStock's index) and the returned value is kept as the id.
                            // The flag makes the combos reload after the line is saved so the new
                            // entry appears in their lists.
                            cmbval[i, 0] = kc.cmbInsertNewEntry
                                (cmbtablenameStock[i], cboxStock[i].Text).ToString();
                            cmbval[i, 1] = cboxStock[i].Name;
                            flag_reloadpage_stock = true;
                        }
                        else if (cboxStock[i].Name == "godown")
                        {
                            cmbval[i, 0] = kc.cmbInsertNewEntry
                                 (cmbtablenameStock[i], cboxStock[i].Text).ToString();
                            cmbval[i, 1] = cboxStock[i].Name;
                            flag_reloadpage_stock = true;
                        }
                        else
                        {
                            MessageBox.Show("Invalid " + cboxStock[i].Name);
                            return;
                        }
                    }
                    else
                    {
                        // Convert.ToString gives "" for a null selection, so an untouched empty
                        // combo yields "" and later becomes 0 for numeric properties.
                        cmbval[i, 0] = Convert.ToString(cmbid);
                        cmbval[i, 1] = cboxStock[i].Name;
                    }
                }
                Int64 itemstockid = 0;
                if (txtitemstockid.Text == "")
                {
                    PRel = new PR_tran_tbl();
                    vw_PRel = new vw_PR_tran();

                    Int64 x = 0;
                    Int64 y = 0;
                    // The new id is the largest saved id plus the largest pending id plus one,
                    // e.g. saved max 10 and pending max 12 give 23; each max counts as 0 when its
                    // list is empty.
                    if (vm.vw_PR_tran.Count() != 0)
                    {
                        x = vm.vw_PR_tran.Max(r => r.id);
                    }
                    if(vw_PR.Count()!=0)
                    {
                        y = vw_PR.Max(r => r.id);
                    }
                    
                    PRel.id = x + y + 1;
                    vw_PRel.id = PRel.id;
                }
                else
                {
                    // Convert.ToInt64 throws if the id text is not a whole number.
                    itemstockid = Convert.ToInt64(txtitemstockid.Text.Trim());
                    // Saved rows are searched first; a line added in this session is found only in
                    // PR and vw_PR.
                    PRel = vm.PR_tran_tbl.FirstOrDefault(u => u.id == itemstockid);
                        if(PRel!=null)
                        {
                            vw_PRel = vm.vw_PR_tran.FirstOrDefault(u => u.id == itemstockid);
                        }
                        else
                        {
                            PRel = PR.FirstOrDefault(r => r.id == itemstockid);
                            vw_PRel = vw_PR.FirstOrDefault(r => r.id == itemstockid);
                        }
                        // The form is written into copies; the listed rows change only after the
                        // stock check passes.
                        PRorig = PRel;
                        vw_PRorig = vw_PRel;
                        // Copies are made only for rows that were found; the found rows themselves
                        // stay untouched until the write-back below.
                        if (PRorig != null)
                        {
                            PRel = new PR_tran_tbl();
                            PropGetSet.CopyPropertyValues(PRorig, PRel);
                        }
                        if (vw_PRorig != null)
                        {
                            vw_PRel = new vw_PR_tran();
                            PropGetSet.CopyPropertyValues(vw_PRorig, vw_PRel);
                        }
                }
                // Existing_Qty starts at 0 and is passed by reference to CheckUpdateStock. For an
                // edit it becomes Qty_1 of the pending view row with that id, when that row has
                // status 1. For a new line itemstockid is still 0 here, so the lookup is by id 0.
                decimal? Existing_Qty;
                Existing_Qty = Convert.ToInt64(0);
                vw_PR_tran vw_existing = vw_PR.FirstOrDefault(r => r.id == itemstockid && r.status ==1);
                if(vw_existing !=null)
                {
                Existing_Qty =   vw_existing.Qty_1;
                } 

                // Pending lines for the item chosen in the first combo, other than the line being
                // edited, have their Qty summed and subtracted; e.g. Existing_Qty 5 with other
                // lines of 2 and 3 gives 0. Sum skips null quantities and gives 0 for no lines,
                // and Convert.ToInt64 of a null selection gives 0.
                var other_stock  = PR.Where(r=> r.Name == Convert.ToInt64(cboxStock[0].SelectedValue) && r.id !=itemstockid);
                if (other_stock != null)
                {
                    decimal? other_item_Qty = other_stock.Where(r => r.id != itemstockid).Sum(r => r.Qty);
                       
                    Existing_Qty = Existing_Qty -other_item_Qty ;
                }
                // Every public property of PR_tran_tbl is matched by name against the textboxes,
                // the combos and the date pickers. A property whose type is not string, Int64,
                // UInt64 or Decimal (nullable or not) gets no textbox or combo value. Each matched
                // name is also looked up on vw_PR_tran, so both rows receive the field.
                Type typePRel = PRel.GetType();
                foreach (var item in typePRel.GetProperties())
                {
                    Type MemberType = item.PropertyType;
                    string str = MemberType.ToString();
                    for (int i = 0; i < countTxtStockController; i++)
                    {
                        if (txtStock[i].Name == item.Name)
                        {
                            if (str == "System.String" || str == "System.Nullable`1[System.String]")
                            {
                                item.SetValue(PRel, txtStock[i].Text);
                                vw_PRel.GetType().GetProperties().FirstOrDefault(r => r.Name == item.Name).SetValue(vw_PRel, txtStock[i].Text);
                            }
                            if (str == "System.Nullable`1[System.UInt64]" || str == "System.UInt64")
                            {
                                // An empty box is stored as 0; any other text must parse as the
                                // target type or Convert throws.
                                item.SetValue(PRel, txtStock[i].Text == "" ? 0 : Convert.ToUInt64(txtStock[i].Text));
                                vw_PRel.GetType().GetProperties().FirstOrDefault(r => r.Name == item.Name).SetValue(vw_PRel, txtStock[i].Text == "" ? 0 : Convert.ToUInt64(txtStock[i].Text));
                            }
                            if (str == "System.Nullable`1[System.Int64]" || str == "System.Int64")
                            {
                                item.SetValue(PRel, txtStock[i].Text == "" ? 0 : Convert.ToInt64(txtStock[i].Text));
                                vw_PRel.GetType().GetProperties().FirstOrDefault(r => r.Name == item.Name).SetValue(vw_PRel, txtStock[i].Text == "" ? 0 : Convert.ToInt64(txtStock[i].Text));

                            }
                            if (str == "System.Nullable`1[System.Decimal]" || str == "System.Decimal")
                            {
                                item.SetValue(PRel, txtStock[i].Text == "" ? Decimal.Zero : Convert.ToDecimal(txtStock[i].Text));
                                vw_PRel.GetType().GetProperties().FirstOrDefault(r => r.Name == item.Name).SetValue(vw_PRel, txtStock[i].Text == "" ? Decimal.Zero : Convert.ToDecimal(txtStock[i].Text));
                            }
                        }
                    }
                    // The table row receives the id from cmbval while the view row receives the
                    // combo's visible Text, so the grid shows names and the stored row keeps ids.
                    for (int i = 0; i < cmbval.GetLength(0); i++)
                    {
                        if (cmbval[i, 1] == item.Name)
                        {
                            if (str == "System.String" || str == "System.Nullable`1[System.String]")
                            {
                                item.SetValue(PRel, cmbval[i, 0]);
                            }
                            if (str == "System.Nullable`1[System.UInt64]" || str == "System.UInt64")
                            {
                                item.SetValue(PRel, cmbval[i, 0] == "" ? 0 : Convert.ToUInt64(cmbval[i, 0]));
                            }
                            if (str == "System.Nullable`1[System.Int64]" || str == "System.Int64")
                            {
                                item.SetValue(PRel, cmbval[i, 0] == "" ? 0 : Convert.ToInt64(cmbval[i, 0]));
                            }
                            if (str == "System.Nullable`1[System.Decimal]" || str == "System.Decimal")
                            {
                                item.SetValue(PRel, cmbval[i, 0] == "" ? Decimal.Zero : Convert.ToDecimal(cmbval[i, 0]));
                            }
                            vw_PRel.GetType().GetProperties().FirstOrDefault(r => r.Name == item.Name).SetValue(vw_PRel, cboxStock[i].Text);
                        }
                    }
                    for (int i = 0; i < countDateStockController; i++)
                    {
                        if (dpStock[i].Name == item.Name)
                        {
                            // A cleared picker writes null into both rows; a picker with a date
                            // writes that date.
                            if (dpStock[i].SelectedDate == null)
                            {
                                dpStock[i].SelectedDate = null;
                                vw_PRel.GetType().GetProperties().FirstOrDefault(r => r.Name == item.Name).SetValue(vw_PRel, dpStock[i].SelectedDate);
                                item.SetValue(PRel, dpStock[i].SelectedDate);
                            }
                            else
                            {
                                vw_PRel.GetType().GetProperties().FirstOrDefault(r => r.Name == item.Name).SetValue(vw_PRel, dpStock[i].SelectedDate.Value);
                                item.SetValue(PRel, (dpStock[i].SelectedDate.Value));
                            }
                        }
                    }
                }

                // Every line saved here is stamped with the current user and status 0, including
                // edits.
                PRel.creater_user_id = PropGetSet.UserId;
                PRel.status = 0;
                // stock_Item_master_id is used only once. It is copied to this line and reset
                // once the stock check passes, so the next line does not inherit it. Without a
                // value, a new line gets stock_tran_id 0 and an edited line keeps its own batch.
                if (PropGetSet.stock_Item_master_id != 0)
                {
                    PRel.stock_tran_id = PropGetSet.stock_Item_master_id;
                }
                else
                {
                    if (PRel.stock_tran_id == null)
                    {
                        PRel.stock_tran_id = 0;
                    }
                }
                // On failure the copies are discarded, so the listed rows and stock_Item_master_id
                // stay as they were and the form keeps its values for correction.
                if (PropGetSet.CheckUpdateStock(PRel.PR_master_id, PRel.Name, PRel.Qty, ref Existing_Qty) == false)
                {
                    MessageBox.Show("No Sufficient Stock To Sale");
                    return;
                }
                PropGetSet.stock_Item_master_id = 0;

                // A new line is added to the context and to both pending lists. An edit copies the
                // values into the rows it was loaded from and the objects already in the lists, so
                // the grid keeps the same row instances.
                if (txtitemstockid.Text == "")
                {
                    kc.PR_tran_tbl.Add(PRel);
                    PR.Add(PRel);
                    vw_PR.Add(vw_PRel);
                }
                else
                {
                    if (vw_PRorig != null)
                    {
                        PropGetSet.CopyPropertyValues(vw_PRel, vw_PRorig);
                    }
                    if (PRorig != null)
                    {
                        PropGetSet.CopyPropertyValues(PRel, PRorig);
                    }
                    // The pending lists are also searched by id. When PRorig came from PR this is
                    // the same object and gets the same values again. When it came from the saved
                    // rows, a pending row with the same id is updated too.
                    vw_PR_tran vw_Prel = vw_PR.FirstOrDefault(r => r.id == itemstockid);
                    if (vw_Prel != null)
                    {
                        PropGetSet.CopyPropertyValues(vw_PRel, vw_Prel);
                    }
                    PR_tran_tbl PRtbl = PR.FirstOrDefault(r => r.id == itemstockid);
                    if (PRtbl != null)
                    {
                        PropGetSet.CopyPropertyValues(PRel, PRtbl);
                    }
                }

                // Combos are reloaded before the form is cleared, so the reset to the first godown
                // and location entry applies to the refreshed lists.
                if (flag_reloadpage_stock == true)
                {
                    ReloadAllCmbForStock();
                    flag_reloadpage_stock = false;
                }
                // Clearing empties txtitemstockid, so the next click adds a new line.
                clearStockpage();
                grdrStockReload();
                // Focus returns to the first combo when it is the Uid box, otherwise to the
                // item-name combo at itemnameboxnumber.
                if (cboxStock[0].Name == "Uid")
                    cboxStock[0].Focus();
                else
                    cboxStock[itemnameboxnumber].Focus();
                
            }
            // These steps run after a successful add and after a failed valiStock, but not after
            // the early returns above. The rate box is cleared only on success and only when
            // rateboxnumber is non-zero.
            calculate();
            original_rate = "";
            if (valid == true && rateboxnumber != 0)
            {
                txtStock[rateboxnumber].Text = "";
            }
            chkIncGST.IsChecked =false;
            Remaining_stock.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Records where certain named controls sit. The position indexes whichever array the
        /// caller is walking (txtStock, cboxStock or dpStock), so a later call from another array
        /// with the same name overwrites the field. Names not listed are ignored.
        /// </summary>
        public void location_number(string Name, int position)
        {
            if (Name == "godown")
            {
                godownnumber = position;
            }
            if (Name == "location")
            {
                locationnumber = position;
            }
            if (Name == "BatchNo")
            {
                batchnumber = position;
            }
            if (Name == "serial_no")
            {
                serial_number = position;
            }
            if (Name == "ExpDate")
            {
                expiry_datenumber = position;
            }
            if (Name == "mfg_date")
            {
                mfg_datenumber = position;
            }
            if (Name == "imei_no")
            {
                imei_number = position;
            }
            if (Name == "warranty_date")
            {
                warranty_date = position;
            }
        }
        /// <summary>
        /// Returns false at the first required field left empty, textboxes before combos, after
        /// naming it in a message. A control is required when the txtnameStock row with its Name in
        /// column 0 has "t" in column 2. The search stops at the first such row.
        /// </summary>
        private bool valiStock()
        {
            for (int i = 0; i < countTxtStockController; i++)
            {
                for (int k = 0; k < txtnameStock.Length; k++)
                {
                    if (txtStock[i].Name == txtnameStock[k, 0])
                    {
                        if (txtnameStock[k, 2] == "t" && txtStock[i].Text == "")
                        {
                            MessageBox.Show("Please fill the value in " + txtStock[i].Name);
                            return false;
                        }
                        break;
                    }
                }
            }
            for (int i = 0; i < countCmbStockController; i++)
            {
                for (int k = 0; k < txtnameStock.Length; k++)
                {
                    if (cboxStock[i].Name == txtnameStock[k, 0])
                    {
                        if (txtnameStock[k, 2] == "t" && cboxStock[i].Text == "")
                        {
                            MessageBox.Show("Please select/fill the value in " + cboxStock[i].Name);
                            return false;
                        }
                        break;
                    }
                }
            }
            return true;
        }


        /// <summary>
        /// Writes a 1-based serial into each row object as the grid creates its row, e.g. the row
        /// at index 0 shows "1"; the number follows grid position, not the line id.
        /// </summary>
        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            int index = e.Row.GetIndex() + 1;
            var custom_item = e.Row.Item as vw_PR_tran;
            if (custom_item != null)
                custom_item.Sr_No = index.ToString();
        }

        /// <summary>
        /// Fills the form from the item master rows whose Uid equals grdId. An empty grdId matches
        /// only items with an empty Uid and never triggers the prompt.
        /// </summary>
        private void fillSingleItemStock(string grdId)
        {
            var data = new KDEDBContext(PropGetSet.Server).item_master_tbl.Where(r => r.Uid == grdId);


            // For an unknown code the loop below runs over no rows, so the form is left as it was
            // apart from the focus.
            if (grdId != "" && data.Count() == 0)
            {
                if (MessageBox.Show("Invalid Item. Do you want to add new item?", "Warning", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    PropGetSet.FromMain = 1;
                    hypAddNewItem_Click(null, null);
                }
                cboxStock[0].Focus();
            }

            int index = 0;
            foreach (item_master_tbl item in data.ToList())
            {
                // Each textbox takes the item's property of the same name as text, and
                // location_number records the positions of special fields along the way.
                for (int i = 0; i < countTxtStockController; i++)
                {
                    Type itemType = item.GetType();
                    foreach (System.Reflection.PropertyInfo Prop in itemType.GetProperties())
                    {
                        location_number(txtStock[i].Name, i);
                        if (txtStock[i].Name == "base_rate")
                            index = i;
                        if (txtStock[i].Name == Prop.Name)
                        {
                            txtStock[i].Text = Convert.ToString(Prop.GetValue(item));                                
                        }
                    }
                }
                // base_rate is then overwritten with Pur_Rate. Because index 0 also means not
                // found, a base_rate box at position 0 keeps the value copied by name.
                if (index != 0)
                {
                    txtStock[index].Text = Convert.ToString(item.Pur_Rate);
                }
                for (int i = 0; i < countCmbStockController; i++)
                {
                    location_number(cboxStock[i].Name, i);
                    Type itemType = item.GetType();
                    var tmpProps = itemType.GetProperties();
                    foreach (System.Reflection.PropertyInfo Prop in itemType.GetProperties())
                    {
                       
                        {
                            if (cboxStock[i].Name == Prop.Name)
                            {
                                string val = "";
                                // Old text is cleared first so a typed value does not survive when
                                // the new value has no list match.
                                if (cboxStock[i].Text != "")
                                {
                                    cboxStock[i].Text = "";
                                    cboxStock[i].SelectedIndex = -1;
                                }
                                // For the Name and Uid combos the value is the item's first
                                // property as returned by GetProperties, not the property named
                                // like the combo.
                                if (Prop.Name == "Name")
                                {
                                    val = Convert.ToString(tmpProps[0].GetValue(item));
                                cboxStock[i].SelectedValue = val;
                                }
                                else if (Prop.Name == "Uid")
                                {
                                    val = Convert.ToString(tmpProps[0].GetValue(item));
                                cboxStock[i].SelectedValue = val;
                                }
                                else
                                {
                                    val = Convert.ToString(Prop.GetValue(item));
                                cboxStock[i].SelectedValue = val;
                                }
                                // When the list holds cmbDummy entries, the selection is set to
                                // the entry whose id text equals the value; IndexOf of a missing
                                // entry gives -1, which leaves the combo unselected.
                                var lst = cboxStock[i].ItemsSource as List<cmbDummy>;
                                if (lst != null)
                                {
                                    var x = lst.FirstOrDefault(r => r.id.ToString() == val);
                                    cboxStock[i].SelectedIndex = lst.IndexOf(x);
                                }
                            }
                        }
                    }
                }
                for (int i = 0; i < countDateStockController; i++)
                {
                    location_number(dpStock[i].Name, i);
                    Type itemType = item.GetType();
                    foreach (System.Reflection.PropertyInfo Prop in itemType.GetProperties())
                    {
                        if (dpStock[i].Name == Prop.Name)
                        {
                            // An empty date leaves the picker's earlier date in place; this is the
                            // same in fillSingleDataStock.
                            if (Convert.ToString(Prop.GetValue(item)) != "")
                                dpStock[i].SelectedDate = Convert.ToDateTime(Prop.GetValue(item));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads one line into the form, either from the database or from the pending list PR,
        /// matched by id. The union with PR lets unsaved lines be edited too.
        /// </summary>
        private void fillSingleDataStock(Int64 grdId)
        {
            foreach (var item in new KDEDBContext(PropGetSet.Server).PR_tran_tbl.Where(r => r.id == grdId).ToList().Union(PR).Where(r=> r.id == grdId))
            {
                for (int i = 0; i < countTxtStockController; i++)
                {
                    Type itemType = item.GetType();
                    foreach (System.Reflection.PropertyInfo Prop in itemType.GetProperties())
                    {
                        if (txtStock[i].Name == Prop.Name)
                        {                           
                                txtStock[i].Text = Convert.ToString(Prop.GetValue(item));
                        }
                    }
                }
                for (int i = 0; i < countCmbStockController; i++)
                {
                    Type itemType = item.GetType();
                    foreach (System.Reflection.PropertyInfo Prop in itemType.GetProperties())
                    {
                        if (cboxStock[i].Name == Prop.Name)
                        {
                            string val = "";
                            if (cboxStock[i].Text != "")
                            {
                                cboxStock[i].Text = "";
                                cboxStock[i].SelectedIndex = -1;
                            }
                            // Both the Name and Uid combos are set from the line's Name property,
                            // the value chosen in the item combo when the line was added.
                            if (Prop.Name == "Name")
                            {
                                val = Convert.ToString(item.Name);
                                cboxStock[i].SelectedValue = val;
                            }
                            else if (Prop.Name == "Uid")
                            {
                                val = Convert.ToString(item.Name);
                                cboxStock[i].SelectedValue = val;
                            }
                            else if (Convert.ToString(Prop.GetValue(item)) != "")
                            {
                                val = Convert.ToString(Prop.GetValue(item));
                                cboxStock[i].SelectedValue = val;
                            }
                            var lst = cboxStock[i].ItemsSource as List<cmbDummy>;
                            if(lst!= null)
                            {
                                var x = lst.FirstOrDefault(r => r.id.ToString() == val);
                                cboxStock[i].SelectedIndex = lst.IndexOf(x);
                            }                               
                        }
                    }
                }
                for (int i = 0; i < countDateStockController; i++)
                {
                    Type itemType = item.GetType();
                    foreach (System.Reflection.PropertyInfo Prop in itemType.GetProperties())
                    {
                        if (dpStock[i].Name == Prop.Name)
                        {
                            if (Convert.ToString(Prop.GetValue(item)) != "")
                                dpStock[i].SelectedDate = Convert.ToDateTime(Prop.GetValue(item));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Empties each control whose Name is a PR_tran_tbl property; controls with other names
        /// keep their values. godown and location go back to their first list entry instead of
        /// blank. Clearing txtitemstockid ends any edit.
        /// </summary>
        private void clearStockpage()
        {
            PR_tran_tbl PRel = new PR_tran_tbl();
            Type typePRel = PRel.GetType();
            foreach (System.Reflection.PropertyInfo Prop in typePRel.GetProperties())
            {
                for (int i = 0; i < countTxtStockController; i++)
                {
                    if (txtStock[i].Name == Prop.Name)
                    {
                        txtStock[i].Text = "";
                    }                    
                }
                for (int i = 0; i < countCmbStockController; i++)
                {
                    if (cboxStock[i].Name == Prop.Name)
                    {
                        cboxStock[i].SelectedIndex = -1;
                        cboxStock[i].Text = "";
                        if(cboxStock[i].Name == "godown")
                        {
                            cboxStock[i].SelectedIndex = 0;
                        }
                        if(cboxStock[i].Name == "location")
                        {
                            cboxStock[i].SelectedIndex = 0;
                        }
                    }                   

                }
                for (int i = 0; i < countDateStockController; i++)
                {
                    if (dpStock[i].Name == Prop.Name)
                        dpStock[i].SelectedDate = null;
                    
                }                
            }
            txtitemstockid.Text = "";
        }

        /// <summary>
        /// Rebinds each combo from its table. j counts the "cmb" rows of controllertypeStock, so
        /// combo j must be the one built for the j-th "cmb" row. When GetTable returns null, j
        /// still advances so later combos stay aligned, and that combo keeps its old list.
        /// </summary>
        private void ReloadAllCmbForStock()
        {
            KDEDBContext kc = new KDEDBContext(PropGetSet.Server);
            int j = 0;
            for (int i = 0; i < controllertypeStock.GetLength(0); i++)
            {
                if (controllertypeStock[i, 0] == "cmb")
                {
                    string tablename = controllertypeStock[i, 1];
                    var data = kc.GetTable(tablename);
                    if (data != null)
                    {
                        cboxStock[j].ItemsSource = data.ToList();
                        if(cboxStock[j].Name == "godown")
                        {
                            cboxStock[j].SelectedIndex = 0;
                        }
                        if(cboxStock[j].Name == "location")
                        {
                            cboxStock[j].SelectedIndex = 0;
                        }
                        j++;
                    }
                    else
                    {
                        j++;
                        continue;
                    }

                }
                                
            }
        }

        /// <summary>
        /// Shows the pull-item popup modally; ShowDialog blocks until it closes, and its result is
        /// not read here.
        /// </summary>
        private void hypPullOrder_Click(object sender, RoutedEventArgs e)
        {
            PullItemPopup pullPopup = new PullItemPopup();
            pullPopup.ShowDialog();
        }
        
        /// <summary>
        /// Keeps only Sr_No and the columns whose property is listed in txtnameStock, titled from
        /// labelnameStock. txtnameStock, labelnameStock and controllertypeStock share the index i,
        /// so their rows must line up.
        /// </summary>
        private void grdstockdetail_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            // The id column is hidden but still goes through the check below, which cancels it
            // unless txtnameStock lists id.
            if (e.PropertyName.ToString() == "id")
            {
                e.Column.Visibility = Visibility.Hidden;
                e.Cancel = false;
            }
            if (e.PropertyName.ToString() == "Sr_No")
            {
                e.Cancel = false;
                return;
            }

            var flag = false;
            for (int i = 0; i < txtnameStock.GetLength(0); i++)
            {
                if (txtnameStock[i, 0] == e.PropertyName)
                {
                    flag = true;
                    e.Column.Header = labelnameStock[i];
                    // Date columns show as day/month/year; the cast expects the generated column
                    // to be a text column bound through a Binding.
                    if (controllertypeStock[i, 0] == "date")
                    {
                        ((e.Column as DataGridTextColumn).Binding as System.Windows.Data.Binding).StringFormat = "dd/MM/yyyy";
                    }
                }
            }
            if (flag == false)
                e.Cancel = true;

        }
    }
}
