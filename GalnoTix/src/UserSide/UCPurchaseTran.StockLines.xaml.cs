/*
 * Handles the stock-line part of a purchase entry screen. Each control for a line is matched by
 * its Name to a property of purchase_tran_tbl and vw_purchase_tran, so reflection moves values
 * between the form and those two objects. btnadd_Click checks the input with valiStock and
 * resolves or creates combo entries. It then builds or finds the line, checks stock or DC
 * quantities, stores new lines in the pending lists purchase and vw_purchase, and resets the form
 * through clearStockpage before reloading the grid. fillSingleItemStock fills the form from an
 * item master row, and fillSingleDataStock from a saved or pending line; an empty txtitemstockid
 * means the next add creates a line, a filled one means it edits that id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using GalnoTix.model;
using System.Reflection;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCPurchaseTran.xaml
    /// </summary>
    public partial class UCPurchaseTran : UserControl
    {
        #region STOCK
        /// <summary>
        /// Adds a new line, or applies edits to the line whose id is in txtitemstockid. The steps
        /// run in a fixed order: required fields, numeric check, combo resolution, finding the
        /// target objects, copying form values, the quantity check, then list updates and form
        /// reset. If valiStock fails, the block is skipped but the totals and rate reset at the end
        /// still run; every other early return leaves the method before them.
        /// </summary>
        private void btnadd_Click(object sender, RoutedEventArgs e)
        {
            Boolean valistock= valiStock();
            if (valistock)
            {
                // StockEntry.Numbers receives the line's table type, the text boxes and their
                // count; a false result stops the add before anything is changed.
                if (!StockEntry.Numbers(typeof(purchase_tran_tbl), txtStock, countTxtStockController))
                    return;
                purchase_tran_tbl itemStock;
                vw_purchase_tran stkmasterNew;
                KDEDBContext db = new KDEDBContext(PropGetSet.Server);
                // One row per combo box: column 0 holds the id to store (the selected value, or
                // the id returned for a newly inserted entry) and column 1 holds the box's Name,
                // which is later matched to a property name.
                String[,] cmbval = new String[countCmbStockController, 2];
                var cmbid = cboxStock[0].SelectedValue;

                //combobox
                for (int i = 0; i < countCmbStockController; i++)
                {
                    cmbid = cboxStock[i].SelectedValue;

                    // Typed text with no selection means the entry is not in the list. An unknown
                    // item aborts and offers to create it. Unknown location or godown text is
                    // inserted as a new lookup entry and flags a combo reload. Any other box
                    // aborts.
                    if (cboxStock[i].Text != "" && cmbid == null)
                    {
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

                        if (cboxStock[i].Name == "location")
                        {
                            // The lookup table is picked by position in cmbtablenameStock, so that
                            // array is read in the same order as cboxStock.
                            cmbval[i, 0] = (db.cmbInsertNewEntry(cmbtablenameStock[i], cboxStock[i].Text)).ToString();
                            cmbval[i, 1] = cboxStock[i].Name;
                            flag_reloadpage_stock = true;
                        }
                        else if (cboxStock[i].Name == "godown")
                        {
                            cmbval[i, 0] = (db.cmbInsertNewEntry(cmbtablenameStock[i], cboxStock[i].Text)).ToString();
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
                        // Also reached when the box is empty: Convert.ToString of a null value
                        // gives an empty string, which the numeric branches below turn into 0.
                        cmbval[i, 0] = Convert.ToString(cmbid);
                        cmbval[i, 1] = cboxStock[i].Name;
                    }
                }

                #region CHECK TRANC.


                long itemstockid = 0;
                if (txtitemstockid.Text == "")
                {
                    itemStock = new purchase_tran_tbl();
                    stkmasterNew = new vw_purchase_tran();
                    long maxSaved = 0,maxPending=0;
                    if (vm.vw_purchase_tran.Count() != 0)
                    {
                        maxSaved = vm.vw_purchase_tran.Max(r => r.id);
                    }
                    if(vw_purchase.Count()!=0)
                    {
                        maxPending = vw_purchase.Max(r => r.id);
                    }
                    // The new id is the highest saved id plus the highest pending id plus one. For
                    // example, a saved maximum of 40 and a pending maximum of 3 give 44; with both
                    // lists empty the first id is 1.
                    itemStock.id = maxSaved + maxPending + 1;
                    stkmasterNew.id = itemStock.id;
                }
                else
                {
                    // For an edit, the table row is looked up first among the saved rows in vm. If
                    // it is not there, the line is still pending: both objects then come from
                    // purchase and vw_purchase, so the writes below change those list entries in
                    // place.
                    itemstockid = Convert.ToInt64(txtitemstockid.Text.Trim());
                    itemStock = vm.purchase_tran_tbl.FirstOrDefault(u => u.id == itemstockid);
                    stkmasterNew = new vw_purchase_tran();
                    if (itemStock != null)
                    {
                        stkmasterNew = vm.vw_purchase_tran.FirstOrDefault(u => u.id == itemstockid);
                    }
                    else
                    {
                        itemStock = purchase.FirstOrDefault(r => r.id == itemstockid);
                        stkmasterNew = vw_purchase.FirstOrDefault(r => r.id == itemstockid);
                    }
                }
                // Kept so that a refused stock check can put back the line's earlier values.
                purchase_tran_tbl oldItem = null;
                vw_purchase_tran oldView = null;
                if (itemStock != null) { oldItem = new purchase_tran_tbl(); PropGetSet.CopyPropertyValues(itemStock, oldItem); }
                if (stkmasterNew != null) { oldView = new vw_purchase_tran(); PropGetSet.CopyPropertyValues(stkmasterNew, oldView); }

                // Each property of the table row is filled from the control with the same Name,
                // and the view row gets the property of the same name. From text boxes, only
                // string, Int64, UInt64 and Decimal properties (nullable or not) are written;
                // other property types are skipped.
                foreach (PropertyInfo propertyItem in itemStock.GetType().GetProperties())
                {
                    string type = propertyItem.PropertyType.ToString();

                    //Textbox
                    for (int i = 0; i < countTxtStockController; i++)
                    {
                        if (txtStock[i].Name == propertyItem.Name)
                        {
                            // Type.ToString gives names such as System.Nullable`1[System.Int64]
                            // for nullable types, so both the plain and the nullable form are
                            // compared.
                            if (type == "System.String" || type == "System.Nullable`1[System.String]")
                            {
                                propertyItem.SetValue(itemStock, txtStock[i].Text);
                                stkmasterNew.GetType().GetProperties().FirstOrDefault(r => r.Name == propertyItem.Name).SetValue(stkmasterNew, txtStock[i].Text);
                            }
                            if (type == "System.Nullable`1[System.UInt64]" || type == "System.UInt64")
                            {
                                // This branch and the Int64 one below write the table property
                                // first and then the view property, looked up by the same name,
                                // so both objects end up with the number. A non-numeric text
                                // is turned away before this point.
                                propertyItem.SetValue(itemStock, txtStock[i].Text == "" ? 0 : Convert.ToUInt64(txtStock[i].Text));
                                stkmasterNew.GetType().GetProperties().FirstOrDefault(r => r.Name == propertyItem.Name).SetValue(stkmasterNew, txtStock[i].Text == "" ? 0 : Convert.ToUInt64(txtStock[i].Text));
                            }
                            if (type == "System.Nullable`1[System.Int64]" || type == "System.Int64")
                            {
                                // An empty box stores 0 rather than null, even for a nullable
                                // column.
                                propertyItem.SetValue(itemStock, txtStock[i].Text == "" ? 0 : Convert.ToInt64(txtStock[i].Text));
                                stkmasterNew.GetType().GetProperties().FirstOrDefault(r => r.Name == propertyItem.Name).SetValue(stkmasterNew, txtStock[i].Text == "" ? 0 : Convert.ToInt64(txtStock[i].Text));
                            }
                            if (type == "System.Nullable`1[System.Decimal]" || type == "System.Decimal")
                            {
                                propertyItem.SetValue(itemStock, txtStock[i].Text == "" ? 0 : Convert.ToDecimal(txtStock[i].Text));
                                stkmasterNew.GetType().GetProperties().FirstOrDefault(r => r.Name == propertyItem.Name).SetValue(stkmasterNew, txtStock[i].Text == "" ? 0 : Convert.ToDecimal(txtStock[i].Text));
                            }
                        }
                    }

                    //Combobox
                    for (int i = 0; i < cmbval.GetLength(0); i++)
                    {
                        // The table row gets the id held in cmbval, while the view row gets the
                        // box's display text, so the grid shows names rather than ids.
                        if (cmbval[i, 1] == propertyItem.Name)
                        {
                            if (type == "System.String" || type == "System.Nullable`1[System.String]")
                            {
                                propertyItem.SetValue(itemStock, cmbval[i, 0]);
                            }
                            if (type == "System.Nullable`1[System.UInt64]" || type == "System.UInt64")
                            {
                                propertyItem.SetValue(itemStock, cmbval[i, 0] == "" ? 0 : Convert.ToUInt64(cmbval[i, 0]));
                            }
                            if (type == "System.Nullable`1[System.Int64]" || type == "System.Int64")
                            {
                                propertyItem.SetValue(itemStock, cmbval[i, 0] == "" ? 0 : Convert.ToInt64(cmbval[i, 0]));
                            }
                            if (type == "System.Nullable`1[System.Decimal]" || type == "System.Decimal")
                            {
                                propertyItem.SetValue(itemStock, cmbval[i, 0] == "" ? 0 : Convert.ToDecimal(cmbval[i, 0]));
                            }
                            stkmasterNew.GetType().GetProperties().FirstOrDefault(r => r.Name == propertyItem.Name).SetValue(stkmasterNew, cboxStock[i].Text);
                        }
                    }

                    //Date
                    for (int i = 0; i < countDateStockController; i++)
                    {
                        if (dpStock[i].Name == propertyItem.Name)
                        {
                            // A cleared date picker stores null in both objects; otherwise the
                            // picked DateTime is stored in both.
                            if (dpStock[i].SelectedDate == null)
                            {
                                dpStock[i].SelectedDate = null;
                                stkmasterNew.GetType().GetProperties().FirstOrDefault(r => r.Name == propertyItem.Name).SetValue(stkmasterNew, dpStock[i].SelectedDate);
                                propertyItem.SetValue(itemStock, dpStock[i].SelectedDate);
                            }
                            else
                            {
                                stkmasterNew.GetType().GetProperties().FirstOrDefault(r => r.Name == propertyItem.Name).SetValue(stkmasterNew, dpStock[i].SelectedDate.Value);
                                propertyItem.SetValue(itemStock, dpStock[i].SelectedDate.Value);
                            }
                        }
                    }
                }

                // A line not tied to a DC transaction is stamped with the current user and status
                // 0, then checked with CheckStock, which also fills remainqty for the refusal
                // message. On refusal the snapshots are written back, because the form values were
                // already written into itemStock and stkmasterNew.
                if (itemStock.DC_tran_id == null || itemStock.DC_tran_id == 0)
                {
                    
                    itemStock.creater_user_id = PropGetSet.UserId;
                    itemStock.status = 0;
                    decimal? remainqty = 0;
                    if (PropGetSet.CheckStock(1, itemStock.stock_tran_id, itemStock.Name, itemStock.Qty, out remainqty) == false)
                    {
                        if (oldItem != null) PropGetSet.CopyPropertyValues(oldItem, itemStock);
                        if (oldView != null) PropGetSet.CopyPropertyValues(oldView, stkmasterNew);
                        MessageBox.Show(string.Format("Can not decrease the amount by {0} as stock might be sold out", remainqty.ToString()));
                        return;
                    }
                }

                // A line tied to a DC transaction may not exceed that transaction's remaining_qty.
                // For example, remaining 10 with Qty 12 is refused. The CheckStock call above is
                // skipped for such a line.
                var dc_tran = vm.DC_tran_tbl.FirstOrDefault(r => r.id == itemStock.DC_tran_id);
                if (dc_tran != null)
                {
                    if (itemStock.Qty > dc_tran.remaining_qty)
                    {
                        MessageBox.Show(string.Format("Can not increase the qty by {0}", dc_tran.remaining_qty.ToString()));
                        return;
                    }
                }

                // Only new lines are added, both to the context's purchase_tran_tbl set and to the
                // two pending lists.
                if (txtitemstockid.Text == "")
                {                  
                    db.purchase_tran_tbl.Add(itemStock);
                    purchase.Add(itemStock);                       
                    vw_purchase.Add(stkmasterNew);
                }

                // When new lookup entries were inserted, every combo list is reloaded so that they
                // appear. Otherwise the values are copied onto the pending-list entries with the
                // same id. For a new line, itemstockid is still 0, so these lookups only find an
                // entry whose id is 0.
                if (flag_reloadpage_stock == true)
                {
                    ReloadAllCmbForStock();
                    flag_reloadpage_stock = false;
                }
                else
                {
                    var stkview = vw_purchase.FirstOrDefault(r => r.id == itemstockid);
                    if (stkview != null)
                    {
                        PropGetSet.CopyPropertyValues(stkmasterNew,stkview);
                    }

                    var stkpurchase = purchase.FirstOrDefault(r => r.id == itemstockid);
                    if (stkpurchase != null)
                    {
                        PropGetSet.CopyPropertyValues(itemStock,stkpurchase);
                    }
                }

                // Clearing also empties txtitemstockid, so the next click adds a new line.
                clearStockpage();
                grdrStockReload();
                
                // Focus goes back to the Uid box when it is the first combo, and otherwise to the
                // item name box at itemnameboxnumber.
                if (cboxStock[0].Name == "Uid")
                {
                    cboxStock[0].Focus();    
                }
                else
                {
                    cboxStock[itemnameboxnumber].Focus();
                }

                #endregion
            }
            // rateboxnumber 0 counts as no rate box, so a rate box at position 0 is never cleared
            // here.
            calculate();
            original_rate = "";
            if (valistock && rateboxnumber != 0)
            {
                txtStock[rateboxnumber].Text = "";
            }
            chkIncGST.IsChecked = false;
        }
        /// <summary>
        /// Returns false at the first required text box or combo left empty, after a message naming
        /// it. Rows of txtnameStock hold a control name in column 0, and "t" in column 2 marks a
        /// required field. The first row whose name matches decides; a control with no matching row
        /// is not checked.
        /// </summary>
        private Boolean valiStock()
        {
            for (int i = 0; i < countTxtStockController; i++)
            {

                for (int j = 0; j < txtnameStock.Length; j++)
                {
                    if (txtStock[i].Name == txtnameStock[j, 0])
                    {
                        if (txtnameStock[j, 2] == "t" && txtStock[i].Text == "")
                        {
                            MessageBox.Show("Please fill the value in " + txtStock[i].Name);
                            return false;
                        }
                        else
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
                        if (txtnameStock[j, 2] == "t" && cboxStock[i].Text == "")
                        {
                            MessageBox.Show("Please select/fill the value in " + cboxStock[i].Name);
                            return false;
                        }
                        else
                            break;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Writes the row's 1-based position into Sr_No of its vw_purchase_tran each time the grid
        /// loads a row, so the numbers follow the displayed order. Items of any other type are left
        /// alone.
        /// </summary>
        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            int rowNumber = e.Row.GetIndex() + 1;
            var ss=e.Row.Item as vw_purchase_tran;
            if(ss!=null)
            {
                ss.Sr_No = rowNumber.ToString();
            }
        }
        /// <summary>
        /// Fills the line form from the item master row whose Uid equals grdId. An unknown,
        /// non-empty Uid offers the new item form and focuses the first combo; the loop then finds
        /// nothing, so the form keeps its values. Text boxes and dates are matched to item
        /// properties by Name.
        /// </summary>
        private void fillSingleItemStock(string grdId)
        {
           
            // The query only runs at Count and again at ToList, so the database is read twice.
            var itemL = new KDEDBContext(PropGetSet.Server).item_master_tbl.Where(d => d.Uid == grdId);
            if (grdId != "" && itemL.Count() == 0)
            {
                if (MessageBox.Show("Invalid Item. Do you want to add new item?", "Warning", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    PropGetSet.FromMain = 1;
                    hypAddNewItem_Click(null, null);
                }
                cboxStock[0].Focus();
            }
            int ccnt = 0;
            foreach (var itemlist in itemL.ToList())
            {
                #region NEW
                for (int i = 0; i < countTxtStockController; i++)
                {
                    foreach (PropertyInfo propertyItem in itemlist.GetType().GetProperties())
                    {
                        // ccnt records the position of the base_rate box, which is then
                        // overwritten with the item's Pur_Rate. Because 0 also means not found, a
                        // base_rate box at position 0 keeps whatever the name match put there.
                        if (txtStock[i].Name == "base_rate")
                        {
                            ccnt = i;
                        }
                        if (txtStock[i].Name == propertyItem.Name)
                        {
                            txtStock[i].Text = Convert.ToString(propertyItem.GetValue(itemlist));
                        }
                    }
                }
                if (ccnt != 0)
                {
                    txtStock[ccnt].Text = Convert.ToString(itemlist.Pur_Rate);
                }
                #endregion

                for (int i = 0; i < countCmbStockController; i++)
                {
                    PropertyInfo[] properties = itemlist.GetType().GetProperties();
                    foreach (PropertyInfo propertyItem in properties)
                    {
                        if (cboxStock[i].Name == propertyItem.Name)
                        {
                            string val = "";
                            // The box is emptied first, so a value that is not found below leaves
                            // it blank instead of showing the previous choice.
                            if (cboxStock[i].Text != "")
                            {
                                cboxStock[i].Text = "";
                                cboxStock[i].SelectedIndex = -1;
                            }
                            // For the Name and Uid boxes, the value is the first property returned
                            // by GetProperties on the item type, not the property with that name.
                            if (propertyItem.Name == "Name")
                            {
                                val = Convert.ToString(properties[0].GetValue(itemlist));
                                cboxStock[i].SelectedValue = val;
                            }
                            else if (propertyItem.Name == "Uid")
                            {
                                val = Convert.ToString(properties[0].GetValue(itemlist));
                                cboxStock[i].SelectedValue = val;
                            }
                            else
                            {
                                val = Convert.ToString(propertyItem.GetValue(itemlist));
                                cboxStock[i].SelectedValue = val;
                            }
                            // When the box is bound to a List<cmbDummy>, the index is found by
                            // comparing each entry's id as a string. A missing entry gives
                            // IndexOf(null), which is -1 and clears the selection.
                            var blSourceLocation = cboxStock[i].ItemsSource as List<cmbDummy>;
                            if (blSourceLocation != null)
                            {
                                var selectLocation = blSourceLocation.FirstOrDefault(r => r.id.ToString() == val);
                                cboxStock[i].SelectedIndex = blSourceLocation.IndexOf(selectLocation);
                            }
                        }
                    }
                }

                for (int i = 0; i < countDateStockController; i++)
                {
                    foreach (PropertyInfo propertyItem in itemlist.GetType().GetProperties())
                    {
                        if (dpStock[i].Name == propertyItem.Name)
                        {
                            // Only non-empty values are converted to dates, so a null date leaves
                            // the picker unchanged.
                            if (Convert.ToString(propertyItem.GetValue(itemlist)) != "")
                                dpStock[i].SelectedDate = Convert.ToDateTime(propertyItem.GetValue(itemlist));
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Fills the form from line grdId, read from the database if it is saved or from the
        /// pending purchase list if it is not. The Union followed by the second filter keeps only
        /// rows with that id. Both the Name and Uid boxes take the line's Name, and other combos
        /// are set only when the property has a value.
        /// </summary>
        private void fillSingleDataStock(long grdId)
        {
            //To Get Single structure into view
            var itemL1 = new KDEDBContext(PropGetSet.Server).purchase_tran_tbl.Where(r => r.id == grdId).ToList().Union(purchase).Where(r => r.id == grdId);

            //Listview into Controller
            foreach (var itemlist in itemL1.ToList())
            {
                #region NEW
                for (int i = 0; i < countTxtStockController; i++)
                {
                    foreach (PropertyInfo propertyItem in itemlist.GetType().GetProperties())
                    {
                        if (txtStock[i].Name == propertyItem.Name)
                        {
                            txtStock[i].Text = Convert.ToString(propertyItem.GetValue(itemlist));
                        }
                    }
                }
                #endregion

                for (int i = 0; i < countCmbStockController; i++)
                {
                    foreach (PropertyInfo propertyItem in itemlist.GetType().GetProperties())
                    {
                        if (cboxStock[i].Name == propertyItem.Name)
                        {
                            string val = "";
                            if (cboxStock[i].Text != "")
                            {
                                cboxStock[i].Text = "";
                                cboxStock[i].SelectedIndex = -1;
                            }
                            if (propertyItem.Name == "Name")
                            {
                                val = Convert.ToString(itemlist.Name);
                                cboxStock[i].SelectedValue = val;
                            }
                            else if (propertyItem.Name == "Uid")
                            {
                                val = Convert.ToString(itemlist.Name);
                                cboxStock[i].SelectedValue = val;
                            }
                            else
                            {
                                if (Convert.ToString(propertyItem.GetValue(itemlist)) != "")
                                {
                                    val = Convert.ToString(propertyItem.GetValue(itemlist));
                                    cboxStock[i].SelectedValue = val;
                                }
                            }
                            var blSourceLocation = cboxStock[i].ItemsSource as List<cmbDummy>;
                            if (blSourceLocation != null)
                            {
                                var selectLocation = blSourceLocation.FirstOrDefault(r => r.id.ToString() == val);

                                cboxStock[i].SelectedIndex = blSourceLocation.IndexOf(selectLocation);
                            }
                        }
                    }
                }

                for (int i = 0; i < countDateStockController; i++)
                {
                    foreach (PropertyInfo propertyItem in itemlist.GetType().GetProperties())
                    {
                        if (dpStock[i].Name == propertyItem.Name)
                        {
                            if (Convert.ToString(propertyItem.GetValue(itemlist)) != "")
                                dpStock[i].SelectedDate = Convert.ToDateTime(propertyItem.GetValue(itemlist));
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Resets every control that matches a purchase_tran_tbl property; the new object is used
        /// only for its property list. Godown and location go back to their first entry rather than
        /// blank.
        /// </summary>
        private void clearStockpage()
        {
            purchase_tran_tbl itemStock = new purchase_tran_tbl();
            foreach (PropertyInfo propertyItem in itemStock.GetType().GetProperties())
            {
                //Textbox
                for (int i = 0; i < countTxtStockController; i++)
                {
                    if (txtStock[i].Name == propertyItem.Name)
                    {
                        txtStock[i].Text = "";
                    }
                }

                //Combobox
                for (int i = 0; i < countCmbStockController; i++)
                {
                    if (cboxStock[i].Name == propertyItem.Name)
                    {
                        cboxStock[i].SelectedIndex = -1;
                        cboxStock[i].Text = "";
                        if (cboxStock[i].Name == "godown")
                        {
                            cboxStock[i].SelectedIndex = 0;
                        }
                        if (cboxStock[i].Name == "location")
                        {
                            cboxStock[i].SelectedIndex = 0;
                        }
                    }
                }

                //Calendar
                for (int i = 0; i < countDateStockController; i++)
                {
                    if (dpStock[i].Name == propertyItem.Name)
                    {
                        dpStock[i].SelectedDate = null;
                    }
                }
            }

            txtitemstockid.Text = "";
        }
        /// <summary>
        /// Rebinds each combo to a fresh list from its lookup table. Rows of controllertypeStock
        /// marked "cmb" map in order onto cboxStock, so consCmb advances even when GetTable returns
        /// null. This keeps every later box on its own table, and the skipped box keeps its old
        /// list.
        /// </summary>
        private void ReloadAllCmbForStock()
        {
            KDEDBContext db = new KDEDBContext(PropGetSet.Server);
            int consCmb = 0;
            for (int t = 0; t < controllertypeStock.GetLength(0); t++)
            {
                if (controllertypeStock[t, 0] == "cmb")
                {
                    string tbName = controllertypeStock[t, 1];
                    System.Collections.ObjectModel.ObservableCollection<cmbDummy> cmbsl = db.GetTable(tbName);
                    if (cmbsl == null)
                    {
                        consCmb++;
                        continue;
                    }

                    cboxStock[consCmb].ItemsSource = null;
                    cboxStock[consCmb].ItemsSource = cmbsl.ToList();

                    // Godown and location default to their first entry, as in clearStockpage.
                    if (cboxStock[consCmb].Name == "godown")
                    {
                        cboxStock[consCmb].SelectedIndex = 0;
                    }
                    if (cboxStock[consCmb].Name == "location")
                    {
                        cboxStock[consCmb].SelectedIndex = 0;
                    }
                    consCmb++;
                }
            }
        }
        #endregion
    }
}
