/*
 * Adds, edits, shows and clears the stock lines of a UCDCTran transaction through parallel control
 * arrays (txtStock, cboxStock, dpStock). Each control is matched by its Name to a property of
 * DC_tran_tbl, vw_DC_tran or item_master_tbl through reflection. Lines not yet in the database
 * live in the DC and vw_DC lists, while saved lines are read from the vm context. btnadd_Click
 * validates the form, resolves the combo values, builds the entity and view pair, runs a stock
 * check, then stores the pair and resets the form. The fillSingle methods load an item or a line
 * back into the controls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using GalnoTix.model;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCDCTran.xaml
    /// </summary>
    public partial class UCDCTran : UserControl
    {
        /// <summary>
        /// Builds one line from the form and stores it as a new line, or merges it into an existing
        /// one when txtitemstockid holds an id. Any early return skips the trailing calculate and
        /// reset steps. When valiStock fails, those trailing steps still run.
        /// </summary>
        private void btnadd_Click(object sender, RoutedEventArgs e)
        {

            bool valid = valiStock();
            if (valid)
            {
                // A false result stops the add before any context is created or any combo entry is
                // inserted.
                if (!StockEntry.Numbers(typeof(DC_tran_tbl), txtStock, countTxtStockController))
                    return;
                KDEDBContext dbmm = new KDEDBContext(PropGetSet.Server);
                // Row i pairs with cboxStock[i]. Column 0 holds the resolved id as a string and
                // column 1 the combo's Name, which is later matched to property names.
                string[,] cmbmaxid = new string[countCmbStockController, 2];
                object valcmb = cboxStock[0].SelectedValue;

                for (int i = 0; i < countCmbStockController; i++)
                {
                    valcmb = cboxStock[i].SelectedValue;

                    // Text was typed that matches no list entry. An empty combo with no selection
                    // goes to the else branch instead.
                    if (((cboxStock[i].Text != "") && (valcmb == null)))
                    {
                        // An unknown item cannot be created here. The user may open the add-item
                        // form, and the add is abandoned either way.
                        if (cboxStock[i].Name == "Name")
                        {
                            if (MessageBox.Show("Invalid Item. Do you want to add new item?", "Warning",  MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                            {
                                PropGetSet.FromMain = 1;
                                hypAddNewItem_Click(null, null);
                            }
                            cboxStock[i].Focus();
                            return;
                        }
                        else if (cboxStock[i].Name == "location")
                        {
                            // A typed location is inserted as a new table row at once, and the id
                            // it returns is what the line stores. The flag makes the combos reload
                            // after the line is stored, so the new entry shows up.
                            cmbmaxid[i, 0] = dbmm.cmbInsertNewEntry(cmbtablenameStock[i], cboxStock[i].Text).ToString();
                            cmbmaxid[i, 1] = cboxStock[i].Name;
                            flag_reloadpage_stock = true;
                        }
                        else if (cboxStock[i].Name == "godown")
                        {
                            // Godown gets the same immediate insert as location.
                            cmbmaxid[i, 0] = dbmm.cmbInsertNewEntry(cmbtablenameStock[i], cboxStock[i].Text).ToString();
                            cmbmaxid[i, 1] = cboxStock[i].Name;
                            flag_reloadpage_stock = true;
                        }
                        else
                        {
                            // Unmatched text in any other combo rejects the whole add.
                            MessageBox.Show("Invalid " + cboxStock[i].Name);
                            return;
                        }
                    }
                    
                    else 
                    {
                        // Convert.ToString of a null selection gives "", which the typed
                        // conversions below turn into 0 for numeric properties.
                        cmbmaxid[i, 0] = Convert.ToString(valcmb);
                        cmbmaxid[i, 1] = cboxStock[i].Name;
                    } 
                }

                  

                long itemstockid = 0;
             
                DC_tran_tbl line = new DC_tran_tbl();
                vw_DC_tran vw_line = new vw_DC_tran();
                if (txtitemstockid.Text == "")
                {
                    // The id is the largest saved id plus the largest unsaved id plus one. For
                    // example, saved max 40 and pending max 3 give id 44. The id is assigned in
                    // memory only, and the lines are told apart by it.
                    line.id = (vm.vw_DC_tran.Max(r => (long?)r.id) ?? 0) + (vw_DC.Max(r => (long?)r.id) ?? 0) + 1;
                    vw_line.id = line.id;
                }
                else
                {
                    // Convert.ToInt64 throws on text that is not a whole number, before anything
                    // is changed.
                    itemstockid = Convert.ToInt64(txtitemstockid.Text.Trim());
                    // An edit looks in the context first and then in the in-memory lists, so it
                    // works for a saved line and for one added earlier in this session. If the id
                    // is in neither, line is null and the reflection loop below throws.
                    line = vm.DC_tran_tbl.FirstOrDefault(u => u.id == itemstockid);
                    if (line != null)
                    {
                        vw_line = vm.vw_DC_tran.FirstOrDefault(u => u.id == itemstockid);
                    }
                    else
                    {
                        line = DC.FirstOrDefault(r => r.id == itemstockid);
                        vw_line = vw_DC.FirstOrDefault(r => r.id == itemstockid);
                    }       
                }
                // Kept so that a refused stock check can put back the line's earlier values.
                DC_tran_tbl oldItem = null;
                vw_DC_tran oldView = null;
                if (line != null) { oldItem = new DC_tran_tbl(); PropGetSet.CopyPropertyValues(line, oldItem); }
                if (vw_line != null) { oldView = new vw_DC_tran(); PropGetSet.CopyPropertyValues(vw_line, oldView); }


                    // Every property name is checked against all three control arrays. vw_DC_tran
                    // must expose a property with the same name for each matched control, because
                    // its setter is looked up by name and used directly.
                    PropertyInfo[] properties = line.GetType().GetProperties();
                    foreach (PropertyInfo p in properties)
                    {
                        string type = p.PropertyType.ToString();
                        for (int j = 0; j < countTxtStockController; j++)
                        {
                            if (txtStock[j].Name == p.Name)
                            {
                                // Types are compared by their full name, with the nullable and
                                // plain forms handled alike. An empty box stores 0, not null, for
                                // the numeric types. For example, a blank Qty saves 0. Text boxes
                                // bound to any other type are skipped.
                                if (type == "System.String" || type == "System.Nullable`1[System.String]")
                                {
                                    p.SetValue(line, txtStock[j].Text);
                                    vw_line.GetType().GetProperties().FirstOrDefault(r => r.Name == p.Name).SetValue(vw_line, txtStock[j].Text);
                                }
                                if (type == "System.Nullable`1[System.UInt64]" || type == "System.UInt64")
                                {
                                    p.SetValue(line, (txtStock[j].Text == "") ? Convert.ToUInt64(0) : Convert.ToUInt64(txtStock[j].Text));
                                    vw_line.GetType().GetProperties().FirstOrDefault(r => r.Name == p.Name).SetValue(vw_line, (txtStock[j].Text == "") ? Convert.ToUInt64(0) : Convert.ToUInt64(txtStock[j].Text));
                                }
                                if (type == "System.Nullable`1[System.Int64]" || type == "System.Int64")
                                {
                                    p.SetValue(line, (txtStock[j].Text == "") ? Convert.ToInt64(0) : Convert.ToInt64(txtStock[j].Text));
                                    vw_line.GetType().GetProperties().FirstOrDefault(r => r.Name == p.Name).SetValue(vw_line, (txtStock[j].Text == "") ? Convert.ToInt64(0) : Convert.ToInt64(txtStock[j].Text));
                                }
                                if (type == "System.Nullable`1[System.Decimal]" || type == "System.Decimal")
                                {
                                    p.SetValue(line, (txtStock[j].Text == "") ? Convert.ToDecimal(0) : Convert.ToDecimal(txtStock[j].Text));
                                    vw_line.GetType().GetProperties().FirstOrDefault(r => r.Name == p.Name).SetValue(vw_line, (txtStock[j].Text == "") ? Convert.ToDecimal(0) : Convert.ToDecimal(txtStock[j].Text));
                                }
                            }
                        }
                        // The entity gets the id from cmbmaxid, while the view gets the combo's
                        // visible text. A godown therefore shows by its name in the grid but is
                        // stored by its id.
                        for (int j = 0; j < cmbmaxid.GetLength(0); j++)
                        {
                            if (cmbmaxid[j, 1] == p.Name)
                            {
                                if (type == "System.String" || type == "System.Nullable`1[System.String]")
                                {
                                    p.SetValue(line, cmbmaxid[j, 0]);
                                }
                                if (type == "System.Nullable`1[System.UInt64]" || type == "System.UInt64")
                                {
                                    p.SetValue(line, (cmbmaxid[j, 0] == "") ? Convert.ToUInt64(0) : Convert.ToUInt64(cmbmaxid[j, 0]));
                                }
                                if (type == "System.Nullable`1[System.Int64]" || type == "System.Int64")
                                {
                                    p.SetValue(line, (cmbmaxid[j, 0] == "") ? Convert.ToInt64(0) : Convert.ToInt64(cmbmaxid[j, 0]));
                                }
                                if (type == "System.Nullable`1[System.Decimal]" || type == "System.Decimal")
                                {
                                    p.SetValue(line, (cmbmaxid[j, 0] == "") ? Convert.ToDecimal(0) : Convert.ToDecimal(cmbmaxid[j, 0]));
                                }
                                // The view value is the combo text whatever the property type, so
                                // vw_DC_tran's matching properties must accept a string.
                                vw_line.GetType().GetProperties().FirstOrDefault(r => r.Name == p.Name).SetValue(vw_line, cboxStock[j].Text);
                            }
                        }
                        for (int j = 0; j < countDateStockController; j++)
                        {
                            if (dpStock[j].Name == p.Name)
                            {
                                // A cleared picker writes null to both objects, so date properties
                                // bound to pickers must be nullable.
                                if (dpStock[j].SelectedDate == null)
                                {
                                    dpStock[j].SelectedDate = null;
                                    vw_line.GetType().GetProperties().FirstOrDefault(r => r.Name == p.Name).SetValue(vw_line, dpStock[j].SelectedDate);
                                    p.SetValue(line, dpStock[j].SelectedDate);
                                }
                                else
                                {



                                    vw_line.GetType().GetProperties().FirstOrDefault(r => r.Name == p.Name).SetValue(vw_line, dpStock[j].SelectedDate.Value);
                                    p.SetValue(line, dpStock[j].SelectedDate.Value);
                                }

                            }
                        }
                    }

                    // These overwrite the creator and reset status to 0 on edits as well as on new
                    // lines.
                    line.creater_user_id = Convert.ToInt64(PropGetSet.UserId);
                    line.status = Convert.ToInt64(0);

                    decimal? remaining = 0;
                    // The stock check runs after the entity is fully built because it needs the
                    // item, quantity and stock_tran_id. When it fails, remaining carries the amount
                    // that is reported.
                    if (!PropGetSet.CheckStock(Convert.ToInt64(1), line.stock_tran_id,line.Name, line.Qty, out remaining))
                    {
                        // For a new line, the snapshot was taken when only id was set, so the
                        // restore brings it back to that state. It has not been added to any list
                        // yet, so it is simply dropped.
                        if (oldItem != null) PropGetSet.CopyPropertyValues(oldItem, line);
                        if (oldView != null) PropGetSet.CopyPropertyValues(oldView, vw_line);
                        MessageBox.Show(string.Format("Can not decrease the amount by {0} as stock might be sold out", remaining.ToString()));
                        return;
                    }


                    // A new line goes to three places: the dbmm context, DC and vw_DC. The same
                    // object is shared by dbmm and DC.
                    if (txtitemstockid.Text == "")
                    {
                        dbmm.DC_tran_tbl.Add(line);
                        DC.Add(line);
                        vw_DC.Add(vw_line);
                    }
                    else
                    {

                        // If the edited line came from DC, these lookups return the same objects
                        // and each copy lands on itself. If it came from the vm context, both
                        // lookups return null and the changes stay only on the entity tracked by
                        // vm.
                        vw_DC_tran pending_view = vw_DC.FirstOrDefault(r => r.id == itemstockid);
                        if (pending_view != null)
                        {
                            PropGetSet.CopyPropertyValues(vw_line, pending_view);
                        }

                        DC_tran_tbl pending_line = DC.FirstOrDefault(r => r.id == itemstockid);
                        if (pending_line != null)
                        {
                            PropGetSet.CopyPropertyValues(line, pending_line);
                        }
                        
                    }



                    // The reload runs after storing and before clearing, so clearStockpage selects
                    // the first godown and location entry in the refreshed lists.
                    if (flag_reloadpage_stock)
                    {
                        ReloadAllCmbForStock();
                        flag_reloadpage_stock = false;
                    }

                    // Clearing the form also empties txtitemstockid, so the next click adds a new
                    // line.
                    clearStockpage();
                    grdrStockReload();
                    // Focus returns to the Uid combo when it is first, and otherwise to the item
                    // name combo.
                    if (cboxStock[0].Name == "Uid")
                    {
                        cboxStock[0].Focus();
                    }
                    else
                    {
                        cboxStock[itemnameboxnumber].Focus();
                    } 
            }
            // These run whether or not validation passed.
            calculate();
            original_rate = "";
            // rateboxnumber 0 is treated as "no rate box", so the box at index 0 is never cleared
            // here.
            if (valid && rateboxnumber != 0)
            {
                txtStock[rateboxnumber].Text = "";
            }
            chkIncGST.IsChecked = false;
        }

        /// <summary>
        /// Rows of txtnameStock give a control name in column 0 and "t" in column 2 for required
        /// fields. Only the first row with a matching name counts, because of the break. Controls
        /// with no row are never checked. Checking stops at the first empty required field and
        /// shows one message.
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
                        break;
                    }
                }
            }

            // Combos follow the same rule. A required combo passes on any text, even text that
            // matches no list entry.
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
        /// Numbers the grid rows from 1 on the view object itself. For example, the row at index 0
        /// gets Sr_No "1". Nothing is written to the database.
        /// </summary>
        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            int rowIndex = (e.Row.GetIndex() + 1);
            vw_DC_tran bk = e.Row.Item as vw_DC_tran;
            if (bk != null) { bk.Sr_No = rowIndex.ToString(); }
        }

        /// <summary>
        /// Fills the controls from the item master row whose Uid equals grdId, using a fresh
        /// context. An empty grdId matches nothing, so nothing is filled and no prompt appears.
        /// </summary>
        private void fillSingleItemStock(string grdId)
        {
            KDEDBContext vm = new KDEDBContext(PropGetSet.Server);
            var t = vm.item_master_tbl.Where(d => d.Uid == grdId);
            // Count and the ToList below each run the query.
            if ((grdId != "") && (t.Count() == 0))
            {
                if (MessageBox.Show("Invalid Item. Do you want to add new item?", "Warning",  MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    PropGetSet.FromMain = 1;
                    hypAddNewItem_Click(null, null);
                }
                cboxStock[0].Focus();
            }
            int numflag = 0;
            foreach (item_master_tbl o1 in t.ToList())
            {

                for (int i = 0; i < countTxtStockController; i++)
                {
                    foreach (PropertyInfo p in o1.GetType().GetProperties())
                    {
                        // numflag remembers the base_rate box so that, after the general copy, it
                        // is overwritten with the item's Pur_Rate. Because 0 also means not found,
                        // a base_rate box at index 0 keeps the copied value.
                        if (txtStock[i].Name == "base_rate")
                        {
                            numflag = i;
                        }
                        if (txtStock[i].Name == p.Name)
                        {
                            txtStock[i].Text = Convert.ToString(p.GetValue(o1));
                        }
                    }
                }

                if (numflag != 0)
                {
                    txtStock[numflag].Text = Convert.ToString(o1.Pur_Rate);
                }



                for (int i = 0; i < countCmbStockController; i++)
                {
                    PropertyInfo[] properties = o1.GetType().GetProperties();
                    foreach (PropertyInfo p in properties)
                    {
                        if (cboxStock[i].Name == p.Name)
                        {
                            // The combo is cleared first so that an earlier selection does not
                            // stay when the new value is not in the list.
                            string val = "";
                            if (cboxStock[i].Text != "")
                            {
                                cboxStock[i].Text = "";
                                cboxStock[i].SelectedIndex = -1;  
                            }
                            if (p.Name == "Name")
                            {
                                // Name and Uid both select by properties[0], the first property
                                // reflection returns for item_master_tbl, and not by the Name or
                                // Uid field.
                                val = Convert.ToString(properties[0].GetValue(o1));
                                cboxStock[i].SelectedValue = val;
                            }
                            else if (p.Name == "Uid")
                            {
                                val = Convert.ToString(properties[0].GetValue(o1));
                                cboxStock[i].SelectedValue = val;
                            }
                            else
                            {
                                val = Convert.ToString(p.GetValue(o1));
                                cboxStock[i].SelectedValue = val;
                            }
                            // When the source is a cmbDummy list, the index is set from the entry
                            // whose id text equals val. IndexOf returns -1 when no entry matches,
                            // which clears the selection.
                            var r = cboxStock[i].ItemsSource as List<cmbDummy>;
                            if (r != null)
                            {
                                var t1 = r.FirstOrDefault(r1 => r1.id.ToString() == val);
                                cboxStock[i].SelectedIndex = r.IndexOf(t1);
                            }
                        }
                    }
                }







                for (int i = 0; i < countDateStockController; i++)
                {
                    foreach (PropertyInfo p in o1.GetType().GetProperties())
                    {
                        if (dpStock[i].Name == p.Name)
                        {
                            // A null date converts to "", so the picker is left as it was, and an
                            // earlier date can remain.
                            if (Convert.ToString(p.GetValue(o1)) != "")
                            {                               
                                dpStock[i].SelectedDate = Convert.ToDateTime(p.GetValue(o1));                 
                            }
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Loads one line into the controls for editing. A pending line in DC wins over a saved one
        /// with the same id, because saved lines are kept only when DC lacks their id. For example,
        /// id 44 present only in DC loads from DC. Id 12 present in both loads only once, from DC.
        /// </summary>
        private void fillSingleDataStock(long grdId)
        {
            foreach (DC_tran_tbl o1 in DC.Where(r => r.id == grdId).ToList().Union(vm.DC_tran_tbl.Where(r => r.id == grdId).ToList().Where(r => DC.All(r1 => r.id != r1.id))).ToList())
            {

                
                for (int i = 0; i < countTxtStockController; i++)
                {
                    foreach (PropertyInfo p in o1.GetType().GetProperties())
                    {
                        if (txtStock[i].Name == p.Name)
                        {
                            txtStock[i].Text = Convert.ToString(p.GetValue(o1));
                        }

                    }
                }
                for (int i = 0; i < countCmbStockController; i++)
                {
                    PropertyInfo[] properties = o1.GetType().GetProperties();
                    foreach (PropertyInfo p in properties)
                    {
                        if (cboxStock[i].Name == p.Name)
                        {
                            string val = "";
                            if (cboxStock[i].Text != "")
                            {
                                cboxStock[i].Text = "";
                                cboxStock[i].SelectedIndex = -1;
                            }
                            if (p.Name == "Name")
                            {
                                // A stored line holds the item's id in Name, taken from the combo
                                // value, so both the Name and Uid combos select by it.
                                val = Convert.ToString(o1.Name);
                                cboxStock[i].SelectedValue = val;
                            }
                            else if (p.Name == "Uid")
                            {
                                val = Convert.ToString(o1.Name);
                                cboxStock[i].SelectedValue = val;
                            }
                            else if (Convert.ToString(p.GetValue(o1)) != "")
                            {
                                val = Convert.ToString(p.GetValue(o1));
                                cboxStock[i].SelectedValue = val;
                            }
                            if (cboxStock[i].ItemsSource is List<cmbDummy> obj1)
                            {
                                var t = obj1.FirstOrDefault(r => r.id.ToString() == val);
                                cboxStock[i].SelectedIndex = obj1.IndexOf(t);
                            }
                        }
                    }
                }





                for (int i = 0; i < countDateStockController; i++)
                {
                    foreach (PropertyInfo p in o1.GetType().GetProperties())
                    {
                        if (dpStock[i].Name == p.Name)
                        {
                            if (Convert.ToString(p.GetValue(o1)) != "")
                            {
                                dpStock[i].SelectedDate = Convert.ToDateTime(p.GetValue(o1));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Walks DC_tran_tbl's properties, so a control whose name matches none of them keeps its
        /// content.
        /// </summary>
        private void clearStockpage()
        {
            DC_tran_tbl o1 = new DC_tran_tbl();
            foreach (PropertyInfo p in o1.GetType().GetProperties())
            {

                for (int i = 0; i < countTxtStockController; i++)
                {
                    if (txtStock[i].Name == p.Name)
                    {
                        txtStock[i].Text = "";
                    }
                }
                for (int i = 0; i < countCmbStockController; i++)
                {
                    if (cboxStock[i].Name == p.Name)
                    {
                        cboxStock[i].SelectedIndex = -1;
                        cboxStock[i].Text = "";
                        // Godown and location reset to their first entry rather than empty, so a
                        // fresh line starts with a default.
                        if (cboxStock[i].Name == "godown")
                        {
                            cboxStock[i].SelectedIndex =0;
                        }
                        if (cboxStock[i].Name == "location")
                        {
                            cboxStock[i].SelectedIndex = 0;
                        }
                        
                    }
                }


                for (int i = 0; i < countDateStockController; i++)
                {
                    if (dpStock[i].Name == p.Name)
                    {
                        dpStock[i].SelectedDate = null;
                    }
                }
            }
            // An empty id tells btnadd_Click that the next line is new.
            txtitemstockid.Text = "";
        }

        /// <summary>
        /// Refills the combos from a fresh context so that entries inserted during an add appear.
        /// The "cmb" rows of controllertypeStock map in order onto cboxStock, with column 1 naming
        /// the table.
        /// </summary>
        private void ReloadAllCmbForStock()
        {
            KDEDBContext vm = new KDEDBContext(PropGetSet.Server);

            int j = 0;
            for (int i = 0; i < controllertypeStock.GetLength(0); i++)
            {
                if (controllertypeStock[i, 0] == "cmb")
                {
                    string txtCmbController = controllertypeStock[i, 1];
                    var cmbData = vm.GetTable(txtCmbController);
                    if (cmbData == null)
                    {
                        // j still advances when a table returns null, so later rows stay aligned
                        // with their combos.
                        j++;
                        continue;
                    }
                    else
                    {
                        cboxStock[j].ItemsSource = cmbData.ToList();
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
