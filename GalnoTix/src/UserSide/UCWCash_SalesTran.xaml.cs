/*
 * Handles entering, editing and stock-checking the line items of a sale on this screen.
 * btnadd_Click validates the entry controls, resolves combo box values, copies the controls into a
 * wcash_sales_tran_tbl row and a matching vw_wcash_sales_tran row by reflection, and checks stock
 * through PropGetSet.CheckUpdateStock. Lines that pass go into the pending wcash_sales and
 * vw_wcash_sales collections. fillSingleItemStock fills the controls from an item master found by
 * Uid, and fillSingleDataStock refills them from an existing line for editing. Controls are tied
 * to entity properties only by control Name, so the txtStock, cboxStock and dpStock arrays and
 * their count fields are state shared by every method here.
 */
using GalnoTix.model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using Syncfusion.UI.Xaml.Grid;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCWCash_SalesTran.xaml
    /// </summary>
    public partial class UCWCash_SalesTran : UserControl
    {
        /// <summary>
        /// Adds a new line when txtitemstockid is empty and otherwise edits the line with that id.
        /// The entry controls are cleared only after the line passes the stock check.
        /// </summary>
        private void btnadd_Click(object sender, RoutedEventArgs e)
        {
            // A false result skips the whole add, but calculate and the resets after the if block
            // still run. The returns inside the block skip them.
            Boolean k = valiStock();
            if (k)
            {
                // A false result from StockEntry.Numbers stops the add before any combo entry is
                // created or any row is built.
                if (!StockEntry.Numbers(typeof(wcash_sales_tran_tbl), txtStock, countTxtStockController))
                    return;
                KDEDBContext vm = new KDEDBContext(PropGetSet.Server);
                // Row i holds the resolved value and the control Name for cboxStock[i], so row
                // indexes line up with the combo array. The Name column is later matched against
                // entity property names.
                string[,] cboxItems = new string[countCmbStockController, 2];
                object SelectedValue = cboxStock[0].SelectedValue;
                for (int i = 0; i < countCmbStockController; i++)
                {
                    SelectedValue = cboxStock[i].SelectedValue;
                    // Typed text with no SelectedValue means the text matches no list entry.
                    if (cboxStock[i].Text != "" && SelectedValue == null)
                    {
                        // An unknown item is never created here. The user may open the add-item
                        // form, but the add stops either way and focus returns to the combo.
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
                            // A new entry is inserted into the combo's table and its returned id
                            // is used as the value. The flag makes the combos reload once the line
                            // is added, so the new entry appears in the list.
                            cboxItems[i, 0] = vm.cmbInsertNewEntry(cmbtablenameStock[i], cboxStock[i].Text).ToString();
                            cboxItems[i, 1] = cboxStock[i].Name;
                            flag_reloadpage_stock = true;
                        }
                        else if (cboxStock[i].Name == "godown")
                        {
                            cboxItems[i, 0] = vm.cmbInsertNewEntry(cmbtablenameStock[i], cboxStock[i].Text).ToString();
                            cboxItems[i, 1] = cboxStock[i].Name;
                            flag_reloadpage_stock = true;
                        }
                        else { MessageBox.Show("Invalid " + cboxStock[i].Name); return; }
                    }
                    else
                    {
                        // Convert.ToString turns a null SelectedValue into an empty string, which
                        // the numeric branches below turn into 0.
                        cboxItems[i, 0] = Convert.ToString(SelectedValue);
                        cboxItems[i, 1] = cboxStock[i].Name;
                    }
                }

                // Stays 0 for a new line. The EditQty lookup and stockCheck below then compare
                // against id 0.
                Int64 itemstockid = 0;
                wcash_sales_tran_tbl oldStockItem = null;
                vw_wcash_sales_tran oldStockView = null;

                wcash_sales_tran_tbl entrystockitem;
                vw_wcash_sales_tran entrystockview;
                // An empty hidden id means a new line.
                if (txtitemstockid.Text == "")
                {
                    entrystockitem = new wcash_sales_tran_tbl();
                    entrystockview = new vw_wcash_sales_tran();
                    // New ids continue past the largest saved id plus the largest id held in this
                    // session, so a line added before saving gets a distinct id. Example: saved
                    // max 40 and pending max 3 give id 44.
                    entrystockitem.id = (this.vm.vw_wcash_sales_tran.Max(r => (long?)r.id) ?? 0) + (vw_wcash_sales.Max(r => (long?)r.id) ?? 0) + 1;
                    // The view row shares the entity id, so the later lookups by id find both
                    // rows.
                    entrystockview.id = entrystockitem.id;
                }
                else
                {
                    itemstockid = Convert.ToInt64(txtitemstockid.Text.Trim());
                    // Searches the form's own context first. If the id is not in the database, it
                    // falls back to the pending lists.
                    entrystockitem = this.vm.wcash_sales_tran_tbl.FirstOrDefault(u => u.id == itemstockid);
                    if (entrystockitem != null)
                    {
                        entrystockview = this.vm.vw_wcash_sales_tran.FirstOrDefault(u => u.id == itemstockid);
                    }
                    else
                    {
                        entrystockitem = wcash_sales.FirstOrDefault(r => r.id == itemstockid);
                        entrystockview = vw_wcash_sales.FirstOrDefault(r => r.id == itemstockid);
                    }
                    if (entrystockitem != null)
                    {
                        // Snapshots of the rows before the controls are written into them. If the
                        // stock check fails, they are copied back, because the edit changes the
                        // same objects the grid and context hold.
                        oldStockItem = new wcash_sales_tran_tbl();
                        PropGetSet.CopyPropertyValues(entrystockitem, oldStockItem);
                    }
                    if (entrystockview != null)
                    {
                        oldStockView = new vw_wcash_sales_tran();
                        PropGetSet.CopyPropertyValues(entrystockview, oldStockView);
                    }
                }


                // For a pending line with status 1 that is being edited, EditQty starts at that
                // line's Qty_1. It is then passed by ref to CheckUpdateStock.
                decimal? EditQty = 0m;
                vw_wcash_sales_tran editTranQty = vw_wcash_sales.FirstOrDefault(r => r.id == itemstockid && r.status == 1);
                if (editTranQty != null)
                {
                    EditQty = editTranQty.Qty_1;
                }
                // Finds the other pending lines for the same item id, taken from the first combo,
                // and leaves out the line being edited. Example: editing a line with Qty_1 5 while
                // two other pending lines for that item hold 3 and 2 gives EditQty 5 − 5 = 0. With
                // no other lines the sum is 0 and EditQty is unchanged.
                IEnumerable<wcash_sales_tran_tbl> stockCheck = wcash_sales.Where(r => r.Name == Convert.ToInt64(cboxStock[0].SelectedValue) && r.id != itemstockid);
                if (stockCheck != null)
                {
                    var query = stockCheck.Where(r => r.id != itemstockid).Sum(r => r.Qty);
                    EditQty = EditQty - query;
                }


                // Each entity property is filled from the controls whose Name equals the property
                // name. The branch is chosen by the text of the property type. A property of any
                // other type is not set from a text box.
                PropertyInfo[] info = entrystockitem.GetType().GetProperties();
                foreach (PropertyInfo item in info)
                {
                    string typename = item.PropertyType.ToString();
                    for (int i = 0; i < countTxtStockController; i++)
                    {
                        if (txtStock[i].Name == item.Name)
                        {
                            // Text boxes write the same text to the entity and to the view
                            // property of the same name.
                            if (typename == "System.String"
                                || typename == "System.Nullable`1[System.String]")
                            {
                                item.SetValue(entrystockitem, txtStock[i].Text);
                                entrystockview.GetType().GetProperties().FirstOrDefault(r => r.Name == item.Name).SetValue(entrystockview, txtStock[i].Text);
                            }
                            if (typename == "System.Nullable`1[System.UInt64]"
                                || typename == "System.UInt64")
                            {

                                // Empty text becomes 0 in the numeric branches, so a cleared box
                                // saves zero rather than null.
                                item.SetValue(entrystockitem, txtStock[i].Text == "" ? 0 : Convert.ToUInt64(txtStock[i].Text));
                                entrystockview.GetType().GetProperties().FirstOrDefault(r => r.Name == item.Name).SetValue(entrystockview, txtStock[i].Text == "" ? 0 : Convert.ToUInt64(txtStock[i].Text));

                            }
                            if (typename == "System.Nullable`1[System.Int64]"
                                || typename == "System.Int64")
                            {
                                item.SetValue(entrystockitem, txtStock[i].Text == "" ? 0 : Convert.ToInt64(txtStock[i].Text));
                                entrystockview.GetType().GetProperties().FirstOrDefault(r => r.Name == item.Name).SetValue(entrystockview, txtStock[i].Text == "" ? 0 : Convert.ToInt64(txtStock[i].Text));
                            }
                            if (typename == "System.Nullable`1[System.Decimal]"
                                || typename == "System.Decimal")
                            {
                                item.SetValue(entrystockitem, txtStock[i].Text == "" ? decimal.Zero : Convert.ToDecimal(txtStock[i].Text));
                                entrystockview.GetType().GetProperties().FirstOrDefault(r => r.Name == item.Name).SetValue(entrystockview, txtStock[i].Text == "" ? decimal.Zero : Convert.ToDecimal(txtStock[i].Text));
                            }
                        }
                    }


                    // Combo values come from cboxItems, so the entity receives the resolved id
                    // while the view receives the visible combo text.
                    for (int i = 0; i < cboxItems.GetLength(0); i++)
                    {
                        if (cboxItems[i, 1] == item.Name)
                        {
                            if (typename == "System.String"
                                || typename == "System.Nullable`1[System.String]")
                            {
                                item.SetValue(entrystockitem, cboxItems[i, 0]);
                            }
                            if (typename == "System.Nullable`1[System.UInt64]"
                                || typename == "System.UInt64")
                            {
                                item.SetValue(entrystockitem, cboxItems[i, 0] == "" ? 0 : Convert.ToUInt64(cboxItems[i, 0]));
                            }
                            if (typename == "System.Nullable`1[System.Int64]"
                                || typename == "System.Int64")
                            {
                                item.SetValue(entrystockitem, cboxItems[i, 0] == "" ? 0 : Convert.ToInt64(cboxItems[i, 0]));
                            }
                            if (typename == "System.Nullable`1[System.Decimal]"
                                || typename == "System.Decimal")
                            {
                                item.SetValue(entrystockitem, cboxItems[i, 0] == "" ? decimal.Zero : Convert.ToDecimal(cboxItems[i, 0]));
                            }
                            // The view takes the display text rather than the id, so the grid
                            // shows names.
                            entrystockview.GetType().GetProperties().FirstOrDefault(r => r.Name == item.Name).SetValue(entrystockview, cboxStock[i].Text);
                        }
                    }
                    // Date pickers copy their date to both rows. A null date is written as null.
                    for (int i = 0; i < countDateStockController; i++)
                    {
                        if (dpStock[i].Name == item.Name)
                        {
                            if (dpStock[i].SelectedDate == null)
                            {
                                dpStock[i].SelectedDate = null;
                                entrystockview.GetType().GetProperties().FirstOrDefault(r => r.Name == item.Name).SetValue(entrystockview, dpStock[i].SelectedDate);
                                item.SetValue(entrystockitem, dpStock[i].SelectedDate);
                            }
                            else
                            {
                                entrystockview.GetType().GetProperties().FirstOrDefault(r => r.Name == item.Name).SetValue(entrystockview, dpStock[i].SelectedDate.Value);
                                item.SetValue(entrystockitem, dpStock[i].SelectedDate.Value);
                            }
                        }
                    }
                }


                // Set after the control copy, so a control with the same name cannot override the
                // creating user or status.
                entrystockitem.creater_user_id = PropGetSet.UserId;
                entrystockitem.status = 0;

                // The carried item master id is used once and reset to 0 when the line passes the
                // stock check, so the next line does not inherit it.
                if (PropGetSet.stock_Item_master_id != 0)
                {
                    entrystockitem.stock_tran_id = PropGetSet.stock_Item_master_id;
                }
                else
                {
                    // This branch always leaves stock_tran_id at 0, whether it was null, 0 or
                    // another value.
                    if (entrystockitem.stock_tran_id != 0 || entrystockitem.stock_tran_id == null)
                    {
                        entrystockitem.stock_tran_id = 0;
                    }
                }

               
                // If the check fails, both rows are restored from the snapshots and nothing is
                // added. PropGetSet.stock_Item_master_id is not reset on this path, so a retry
                // still carries it.
                if (!PropGetSet.CheckUpdateStock(entrystockitem.wcash_sales_master_id, entrystockitem.Name, entrystockitem.Qty, ref EditQty))
                {
                    if (oldStockItem != null)
                        PropGetSet.CopyPropertyValues(oldStockItem, entrystockitem);
                    if (oldStockView != null)
                        PropGetSet.CopyPropertyValues(oldStockView, entrystockview);
                    MessageBox.Show("No Sufficient Stock To Sale");
                    return;
                }
                PropGetSet.stock_Item_master_id = 0;

                // A new row is added to the context created at the start of this method and to
                // both pending lists, and the grid then reloads from those lists.
                if (txtitemstockid.Text == "")
                {
                    vm.wcash_sales_tran_tbl.Add(entrystockitem);
                    wcash_sales.Add(entrystockitem);
                    vw_wcash_sales.Add(entrystockview); 

                }
                else
                {
                    // An edit copies the new values into the pending objects with the same id. A
                    // row found only in the database has already been changed in place in the
                    // form's context.
                    vw_wcash_sales_tran myObject = vw_wcash_sales.FirstOrDefault(r => r.id == itemstockid);
                    if (myObject != null)
                        PropGetSet.CopyPropertyValues(entrystockview, myObject);
                    wcash_sales_tran_tbl myItem = wcash_sales.FirstOrDefault(r => r.id == itemstockid);
                    if (myItem != null)
                        PropGetSet.CopyPropertyValues(entrystockitem, myItem);
                }

                // Reloads the combo lists only when a location or godown entry was inserted above.
                if (flag_reloadpage_stock)
                {
                    ReloadAllCmbForStock();
                    flag_reloadpage_stock = false;
                }

                // Clearing also empties txtitemstockid, so the next add starts a new line.
                clearStockpage();
                grdrStockReload();
                // Focus goes to the first combo when it is the Uid combo, and otherwise to the
                // item name combo whose index is held in itemnameboxnumber.
                if (cboxStock[0].Name == "Uid")
                    cboxStock[0].Focus();
                else cboxStock[itemnameboxnumber].Focus();
            }
            calculate();
            original_rate = "";
            // The rate box is cleared only after validation passed and only when its recorded
            // index is not 0.
            if (k && rateboxnumber != 0)
                txtStock[rateboxnumber].Text = "";
            Remaining_stock.Visibility = Visibility.Hidden;
            chkIncGST.IsChecked = false;
        }

        /// <summary>
        /// Records the array index of specially named controls in the matching fields. An unknown
        /// name leaves every field unchanged. fillSingleItemStock calls it for every text box,
        /// combo and date picker.
        /// </summary>
        public void location_number(string Name, int position)
        {
            if (Name == "godown") { godownnumber = position; }
            else if (Name == "location") { locationnumber = position; }
            //For Batch
            else if (Name == "BatchNo") { batchnumber = position; }
            else if (Name == "serial_no") { serial_number = position; }
            else if (Name == "ExpDate") { expiry_datenumber = position; }
            else if (Name == "mfg_date") { mfg_datenumber = position; }
            else if (Name == "imei_no") { imei_number = position; }
            else if (Name == "warranty_date") { warranty_date = position; }
        }

        /// <summary>
        /// In each txtnameStock row, column 0 holds a control name and column 2 holds the value "t"
        /// for a required field. The method stops at the first required control that is empty,
        /// shows a message and returns false.
        /// </summary>
        Boolean valiStock()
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
                        // Only the first row whose name matches a control is checked, and controls
                        // with no matching row always pass.
                        break;
                    }
                }
            }
            // Combos follow the same rule, using their Text, so typed text that matches no entry
            // still passes here and is resolved in btnadd_Click.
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
                        break;
                    }
                }
            }
            return true;
        }

        

        /// <summary>
        /// Writes the 1-based position into Sr_No each time a row is loaded. The number follows the
        /// row's place in the grid, not its id.
        /// </summary>
        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            int rowIndex = (e.Row.GetIndex() + 1);
            vw_wcash_sales_tran item = e.Row.Item as vw_wcash_sales_tran;
            if (item != null)
            {
                item.Sr_No = rowIndex.ToString();
            }
        }

       

        #region stock page function
        /// <summary>
        /// Fills the entry controls from the item master whose Uid equals grdId. This includes a
        /// suggested rate, taken from the selected account's earlier line for this item when one
        /// exists.
        /// </summary>
        private void fillSingleItemStock(String grdId) //for stock page
        {
            KDEDBContext vm = new KDEDBContext(PropGetSet.Server);
            IQueryable<item_master_tbl> Singlecmbtble = (from r in vm.item_master_tbl where r.Uid == grdId select r);
            // For an unknown non-empty Uid the user is offered the add-item form. The method still
            // runs, but the empty result leaves the loops below with nothing to do.
            if (grdId != "" && Singlecmbtble.Count() == 0)
            {
                if (MessageBox.Show("Invalid Item. Do you want to add new item?", "Warning", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    PropGetSet.FromMain = 1;
                    hypAddNewItem_Click(null, null);
                }
                cboxStock[0].Focus();
            }
            // Index of the base_rate text box. It stays 0 when that box is absent, and a box at
            // index 0 cannot be told apart from no box, so no rate is filled in that case.
            int controllerPositionNumber = 0;
            foreach (item_master_tbl account in Singlecmbtble.ToList<item_master_tbl>())
            {
                for (int i1 = 0; i1 < countTxtStockController; i1++)
                {
                    foreach (PropertyInfo prop in account.GetType().GetProperties())
                    {
                        location_number(txtStock[i1].Name, i1);
                        if (txtStock[i1].Name == "base_rate")
                        {
                            controllerPositionNumber = i1;
                        }

                        if (txtStock[i1].Name == prop.Name)
                        {
                            // Each text box whose Name equals an item master property shows that
                            // property's value.
                            txtStock[i1].Text = Convert.ToString(prop.GetValue(account));
                        }
                    }
                }
                //To Get Rate
                if (controllerPositionNumber != 0)
                {
                    // With an account selected, the rate comes from the last row that the join of
                    // lines and masters returns for this account and item. The item's
                    // Wolesale_Cash_Sale_Rate is used when no such row exists or no account is
                    // selected.
                    if (cmb_account_no.SelectedIndex != -1)
                    {
                        // The selected value is read as a vw_ac_account_master, and its id is
                        // matched against the master's account_id.
                        long account_id = (cmb_account_no.SelectedValue as vw_ac_account_master).id;
                        
                        wcash_sales_tran_tbl getOldRate = this.vm.wcash_sales_tran_tbl.Join(this.vm.wcash_sales_tran_main_tbl, s => s.wcash_sales_master_id, m => m.id, (s, m) => new { s, m }).Where(h => h.m.account_id == account_id && h.s.Name == account.id).Select(h => h.s).ToList().LastOrDefault();
                        if (getOldRate != null)
                            txtStock[controllerPositionNumber].Text = Convert.ToString(getOldRate.base_rate);
                        else
                            txtStock[controllerPositionNumber].Text = Convert.ToString(account.Wolesale_Cash_Sale_Rate);

                    }
                    else
                    {
                        txtStock[controllerPositionNumber].Text = Convert.ToString(account.Wolesale_Cash_Sale_Rate); 
                    }
                    
                }

                for (int i1 = 0; i1 < countCmbStockController; i1++)
                {
                    location_number(cboxStock[i1].Name, i1);
                    PropertyInfo[] info = account.GetType().GetProperties();
                    foreach (PropertyInfo prop in info)
                    {
                        if (cboxStock[i1].Name == prop.Name)
                        {

                            // Any existing text and selection are cleared before the new value is
                            // set, so an old value cannot remain when no match is found.
                            string val = "";
                            if (cboxStock[i1].Text != "")
                            {
                                cboxStock[i1].Text = "";
                                cboxStock[i1].SelectedIndex = -1;
                            }
                            // The Name and Uid combos both take the value of the first property
                            // returned by reflection on item_master_tbl, and the other combos take
                            // their own property.
                            if (prop.Name == "Name")
                            {
                                val = Convert.ToString(info[0].GetValue(account));
                                cboxStock[i1].SelectedValue = val;
                            }
                            else if (prop.Name == "Uid")
                            {
                                val = Convert.ToString(info[0].GetValue(account));
                                cboxStock[i1].SelectedValue = val;
                            }
                            else
                            {
                                val = Convert.ToString(prop.GetValue(account));
                                cboxStock[i1].SelectedValue = val;
                            }
                            // When the list is a List<cmbDummy>, the index is set by matching the
                            // id text. With no match IndexOf returns -1, which clears the
                            // selection.
                            List<cmbDummy> cmbserchitemlist = cboxStock[i1].ItemsSource as List<cmbDummy>;
                            if (cmbserchitemlist != null)
                            {
                                cmbDummy cmbsearchitemsingle = cmbserchitemlist.FirstOrDefault(r => r.id.ToString() == val);
                                cboxStock[i1].SelectedIndex = cmbserchitemlist.IndexOf(cmbsearchitemsingle);
                            }
                        }
                    }
                }
                // Only non-empty values are copied to date pickers. An empty value leaves the
                // picker's current date in place.
                for (int i1 = 0; i1 < countDateStockController; i1++)
                {
                    location_number(dpStock[i1].Name, i1);
                    foreach (PropertyInfo prop in account.GetType().GetProperties())
                    {
                        if (dpStock[i1].Name == prop.Name && Convert.ToString(prop.GetValue(account)) != "")
                        {
                            dpStock[i1].SelectedDate = Convert.ToDateTime(prop.GetValue(account));
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Loads the line with this id into the controls for editing, taking it from a new
        /// context's query combined with the pending wcash_sales list. This lets both saved and
        /// not-yet-saved lines be edited.
        /// </summary>
        private void fillSingleDataStock(Int64 grdId)
        {
            KDEDBContext vm = new KDEDBContext(PropGetSet.Server);
            foreach (wcash_sales_tran_tbl user in ((from r in vm.wcash_sales_tran_tbl where r.id == grdId select r).ToList().Union(wcash_sales)).Where(r => r.id == grdId).ToList())
            {
                for (int i = 0; i < countTxtStockController; i++)
                {
                    foreach (PropertyInfo prop in user.GetType().GetProperties())
                    {
                        if (txtStock[i].Name == prop.Name)
                        {
                            txtStock[i].Text = Convert.ToString(prop.GetValue(user));
                        }
                    }
                }
                for (int i = 0; i < countCmbStockController; i++)
                {
                    foreach (PropertyInfo prop in user.GetType().GetProperties())
                    {
                        if (cboxStock[i].Name == prop.Name)
                        {
                            string val = "";
                            if (cboxStock[i].Text != "")
                            {
                                cboxStock[i].Text = "";
                                cboxStock[i].SelectedIndex = -1;
                            }
                            if (prop.Name == "Name")
                            {
                                // Both the Name and Uid combos are set from user.Name, because
                                // Name holds the item id that btnadd_Click stored from the combo.
                                val = Convert.ToString(user.Name);
                                cboxStock[i].SelectedValue = val;
                            }
                            else if (prop.Name == "Uid")
                            {
                                val = Convert.ToString(user.Name);
                                cboxStock[i].SelectedValue = val;
                            }
                            else if (Convert.ToString(prop.GetValue(user)) != "")
                            {
                                val = Convert.ToString(prop.GetValue(user));
                                cboxStock[i].SelectedValue = val;
                            }
                            List<cmbDummy> cmbserchitemlist = cboxStock[i].ItemsSource as List<cmbDummy>;
                            if (cmbserchitemlist != null)
                            {
                                cmbDummy cmbsearchitemsingle = cmbserchitemlist.FirstOrDefault(r => r.id.ToString() == val);
                                cboxStock[i].SelectedIndex = cmbserchitemlist.IndexOf(cmbsearchitemsingle);
                            }
                        }
                    }
                }
                for (int i = 0; i < countDateStockController; i++)
                {
                    foreach (PropertyInfo prop in user.GetType().GetProperties())
                    {
                        if (dpStock[i].Name == prop.Name && Convert.ToString(prop.GetValue(user)) != "")
                        {
                            dpStock[i].SelectedDate = Convert.ToDateTime(prop.GetValue(user));
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Clears only the controls whose Name matches a wcash_sales_tran_tbl property. Godown and
        /// location combos go back to their first entry instead of being left empty.
        /// </summary>
        private void clearStockpage()
        {
            wcash_sales_tran_tbl entityUser = new wcash_sales_tran_tbl();
            foreach (PropertyInfo prop in entityUser.GetType().GetProperties())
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
                for (int i = 0; i < countDateStockController; i++)
                {
                    if (dpStock[i].Name == prop.Name)
                    {
                        dpStock[i].SelectedDate = null;
                    }
                }
            }
            txtitemstockid.Text = "";
        }
        /// <summary>
        /// Walks controllertypeStock in order, advancing i1 for each "cmb" row, so i1 tracks the
        /// position in cboxStock. A table that returns null is skipped but still advances i1,
        /// keeping later combos aligned.
        /// </summary>
        private void ReloadAllCmbForStock()
        {
            KDEDBContext vm = new KDEDBContext(PropGetSet.Server);
            int i1 = 0;
            for (int i = 0; i < controllertypeStock.GetLength(0); i++)
            {
                if (controllertypeStock[i, 0] == "cmb")
                {
                    string tablename = controllertypeStock[i, 1];
                    ObservableCollection<cmbDummy> cmbitems = vm.GetTable(tablename);
                    if (cmbitems == null)
                        i1++;
                    else
                    {
                        // The items are copied into a List, which fillSingleItemStock and
                        // fillSingleDataStock expect when they set the index by id.
                        cboxStock[i1].ItemsSource = cmbitems.ToList<cmbDummy>();

                        if (cboxStock[i1].Name == "godown")
                        {
                            cboxStock[i1].SelectedIndex = 0;
                        }
                        if (cboxStock[i1].Name == "location")
                        {
                            cboxStock[i1].SelectedIndex = 0;
                        }
                        i1++;
                    }
                }
            }
        }
        #endregion
    }
}
