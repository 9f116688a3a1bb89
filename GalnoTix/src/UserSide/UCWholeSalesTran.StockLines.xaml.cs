/*
 * Handles the stock-line part of a wholesale sale screen: it checks the entry controls, turns
 * their values into a line row (wholesales_tran_tbl) and a paired display row
 * (vw_wholesales_tran), and refills the controls from an item master or from an existing line.
 * Controls are matched to row properties by reflection, using the control's Name and the
 * property's name, across the txtStock, cboxStock and dpStock arrays and their counts. New and
 * edited lines are kept in the pending lists wholesales and vw_wholesales, which the grid reload
 * shows. In btnadd_Click the order is fixed: validation, resolving combo values, copying control
 * values onto the rows, the stock check, storing the rows, and then resetting the form.
 */
using GalnoTix.model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using Syncfusion.UI.Xaml.Grid;

namespace GalnoTix.UserSide
{
    public partial class UCWholeSalesTran : UserControl
    {
        /// <summary>
        /// Saves the line in the entry controls as a new pending line, or applies the controls to
        /// the line whose id is in txtitemstockid. It resolves combo values first, because the
        /// chosen ids are written onto the row later. The closing steps after the main block also
        /// run when validation fails; the early returns inside the block skip them.
        /// </summary>
        private void btnadd_Click(object sender, RoutedEventArgs e)
        {
            bool ResultValidation = valiStock();
            if (ResultValidation)
            {
                // When this check fails, the handler stops before any combo is resolved and before
                // any row is touched.
                if (!StockEntry.Numbers(typeof(wholesales_tran_tbl), txtStock, countTxtStockController))
                    return;
                // A new context for each click; it receives any new location or godown entries
                // and, for a new line, the line itself at the Add below.
                KDEDBContext vmInsert = new KDEDBContext(PropGetSet.Server);
                //***************** Add New Item in masters  *************************
                string[,] ary = new string[countCmbStockController, 2];
                object item_mater_id = cboxStock[0].SelectedValue;

                for (int i = 0; i < countCmbStockController; i++)
                {
                    item_mater_id = cboxStock[i].SelectedValue;
                    // Typed text that matches no list entry leaves SelectedValue null, so this
                    // branch handles free text that is not in the list.
                    if (cboxStock[i].Text != "" && item_mater_id == null)
                    {
                        if (cboxStock[i].Name == "Name")
                        {
                            // For an unknown item, the handler only offers the add-item flow and
                            // then returns, so nothing is saved for this click.
                            if (MessageBox.Show("Invalid Item. Do you want to add new item?", "Warning", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                            {
                                // Set before the add-item handler is called directly with null
                                // arguments.
                                PropGetSet.FromMain = 1;
                                hypAddNewItem_Click(null, null);
                            }
                            cboxStock[i].Focus();
                            return;
                        }
                        else if (cboxStock[i].Name == "location")
                        {
                            // Unknown location text is inserted as a new entry in the combo's
                            // table, and the returned value is stored in place of a selected id.
                            // The flag makes the combos reload once the line is stored.
                            ary[i, 0] = vmInsert.cmbInsertNewEntry(cmbtablenameStock[i], cboxStock[i].Text).ToString();
                            ary[i, 1] = cboxStock[i].Name;
                            flag_reloadpage_stock = true;
                        }
                        else if (cboxStock[i].Name == "godown")
                        {
                            ary[i, 0] = vmInsert.cmbInsertNewEntry(cmbtablenameStock[i], cboxStock[i].Text).ToString();
                            ary[i, 1] = cboxStock[i].Name;
                            flag_reloadpage_stock = true;
                        }
                        else
                        {
                            // Any other combo with text that is not in its list ends the save.
                            MessageBox.Show("Invalid " + cboxStock[i].Name);
                            return;
                        }
                    }
                    else
                    {
                        // An empty combo gives a null SelectedValue, which Convert.ToString turns
                        // into "". Numeric properties later store that as 0.
                        ary[i, 0] = Convert.ToString(item_mater_id);
                        ary[i, 1] = cboxStock[i].Name;
                    }
                }
                //*************** end *************************

                wholesales_tran_tbl m;
                // This local view row hides the class's context of the same name, so the context
                // is reached as this.vm in this method.
                vw_wholesales_tran vm;
                long itemstockid = 0;

                if (txtitemstockid.Text == "")
                {
                    m = new wholesales_tran_tbl();
                    vm = new vw_wholesales_tran();
                    // A new line's id is the largest saved id in the view plus the largest pending
                    // id plus one. For example, saved max 40 and pending max 3 give id 44. The
                    // same id is copied onto the view row so the two stay paired.
                    m.id = (this.vm.vw_wholesales_tran.Max(r => (long?)r.id) ?? 0) + (vw_wholesales.Max(r => (long?)r.id) ?? 0) + 1;
                    vm.id = m.id;
                }
                else
                {
                    // For an edit, the line is first looked up among the saved rows in this.vm and
                    // then among the pending lists. A row found in this.vm is the context's own
                    // entity, so writes to it change that entity directly.
                    itemstockid = Convert.ToInt64(txtitemstockid.Text.Trim());
                    m = this.vm.wholesales_tran_tbl.Where(u => u.id == itemstockid).FirstOrDefault();
                    if (m != null)
                    {
                        vm = this.vm.vw_wholesales_tran.Where(u => u.id == itemstockid).FirstOrDefault();
                    }
                    else
                    {
                        m = wholesales.Where(r => r.id == itemstockid).FirstOrDefault();
                        vm = vw_wholesales.Where(r => r.id == itemstockid).FirstOrDefault();
                    }
                }
                // Kept so that a refused stock check can put back the line's earlier values.
                wholesales_tran_tbl oldItem = null;
                vw_wholesales_tran oldView = null;
                // The snapshots are taken before any control value is written onto m or vm.
                if (m != null) { oldItem = new wholesales_tran_tbl(); PropGetSet.CopyPropertyValues(m, oldItem); }
                if (vm != null) { oldView = new vw_wholesales_tran(); PropGetSet.CopyPropertyValues(vm, oldView); }
                decimal? CheckingQty = 0;

                // CheckingQty starts from Qty_1 of the pending view row with status 1 for this id.
                // Otherwise it stays 0; for a new line itemstockid is 0.
                vw_wholesales_tran TempQtyTable = vw_wholesales.Where(r => r.id == itemstockid && r.status == 1).FirstOrDefault();
                if (TempQtyTable != null)
                {
                    CheckingQty = TempQtyTable.Qty_1;
                }

                // These are the other pending lines for the same item. Name holds the item id
                // taken from combo 0, and Convert.ToInt64 turns a null value into 0.
                IEnumerable<wholesales_tran_tbl> MatchingRecords = wholesales.Where(r => r.Name == Convert.ToInt64(cboxStock[0].SelectedValue) && r.id != itemstockid);


                // Where returns a sequence, and an empty one sums to 0, which leaves CheckingQty
                // unchanged. For example, a Qty_1 of 10 and other pending quantities of 3 and 2
                // give a CheckingQty of 5.
                if (MatchingRecords != null)
                {
                    decimal? QtySum = MatchingRecords.Where(r => r.id != itemstockid).Sum(r => r.Qty);
                    CheckingQty = CheckingQty - QtySum;

                }

                // Each property of the line row is filled from the text box, the resolved combo or
                // the date picker with the same Name. Types are compared by their full name, so
                // only string, UInt64, Int64 and Decimal (plain or nullable) are written from text
                // and combos. Properties of other types keep their values.
                PropertyInfo[] wholesale_model_properties = m.GetType().GetProperties();
                for (int j = 0; j < wholesale_model_properties.Length; j++)
                {
                    PropertyInfo p = wholesale_model_properties[j];
                    string type = p.PropertyType.ToString();

                    for (int k = 0; k < countTxtStockController; k++)
                    {
                        if (txtStock[k].Name == p.Name)
                        {
                            // Text goes onto both rows unchanged. The view row's property is found
                            // by name on each write.
                            if (type == "System.String" || type == "System.Nullable`1[System.String]")
                            {
                                p.SetValue(m, txtStock[k].Text);
                                vm.GetType().GetProperties().Where(r => r.Name == p.Name).FirstOrDefault().SetValue(vm, txtStock[k].Text);
                            }
                            if (type == "System.Nullable`1[System.UInt64]" || type == "System.UInt64")
                            {
                                // An empty box gives 0. For example, Qty "" is stored as 0, while
                                // "12" is stored as 12.
                                p.SetValue(m, ((txtStock[k].Text == "") ? 0 : Convert.ToUInt64(txtStock[k].Text)));
                                vm.GetType().GetProperties().Where(r => r.Name == p.Name).FirstOrDefault().SetValue(vm, ((txtStock[k].Text == "") ? 0 : Convert.ToUInt64(txtStock[k].Text)));
                            }
                            if (type == "System.Nullable`1[System.Int64]" || type == "System.Int64")
                            {
                                p.SetValue(m, ((txtStock[k].Text == "") ? 0 : Convert.ToInt64(txtStock[k].Text)));
                                vm.GetType().GetProperties().Where(r => r.Name == p.Name).FirstOrDefault().SetValue(vm, ((txtStock[k].Text == "") ? 0 : Convert.ToInt64(txtStock[k].Text)));
                            }
                            if (type == "System.Nullable`1[System.Decimal]" || type == "System.Decimal")
                            {
                                p.SetValue(m, ((txtStock[k].Text == "") ? 0 : Convert.ToDecimal(txtStock[k].Text)));
                                vm.GetType().GetProperties().Where(r => r.Name == p.Name).FirstOrDefault().SetValue(vm, ((txtStock[k].Text == "") ? 0 : Convert.ToDecimal(txtStock[k].Text)));
                            }
                        }
                    }

                    // Combo values come from ary, not from the combo itself, so a location or
                    // godown created above gets its new value here.
                    for (int l = 0; l < ary.GetLength(0); l++)
                    {
                        if (ary[l, 1] == p.Name)
                        {
                            if (type == "System.String" || type == "System.Nullable`1[System.String]")
                            {
                                p.SetValue(m, ary[l, 0]);
                            }
                            if (type == "System.Nullable`1[System.UInt64]" || type == "System.UInt64")
                            {
                                p.SetValue(m, ((ary[l, 0] == "") ? 0 : Convert.ToUInt64(ary[l, 0])));
                            }
                            if (type == "System.Nullable`1[System.Int64]" || type == "System.Int64")
                            {
                                p.SetValue(m, ((ary[l, 0] == "") ? 0 : Convert.ToInt64(ary[l, 0])));
                            }
                            if (type == "System.Nullable`1[System.Decimal]" || type == "System.Decimal")
                            {
                                p.SetValue(m, ((ary[l, 0] == "") ? 0 : Convert.ToDecimal(ary[l, 0])));
                            }
                            // The view row gets the combo's visible text while the line row keeps
                            // the resolved id, so the grid shows names and the line stores ids.
                            vm.GetType().GetProperties().Where(r => r.Name == p.Name).FirstOrDefault().SetValue(vm, cboxStock[l].Text);
                        }
                    }

                    for (int n = 0; n < countDateStockController; n++)
                    {
                        if (dpStock[n].Name == p.Name)
                        {
                            // An empty picker writes null to both rows, so an earlier date on an
                            // edited line is cleared.
                            if (dpStock[n].SelectedDate == null)
                            {
                                dpStock[n].SelectedDate = null;
                                vm.GetType().GetProperties().Where(r => r.Name == p.Name).FirstOrDefault().SetValue(vm, dpStock[n].SelectedDate);
                                p.SetValue(m, dpStock[n].SelectedDate);

                            }
                            else
                            {
                                vm.GetType().GetProperties().Where(r => r.Name == p.Name).FirstOrDefault().SetValue(vm, (DateTime)dpStock[n].SelectedDate);
                                p.SetValue(m, (DateTime)dpStock[n].SelectedDate);
                            }
                        }
                    }
                }

                // The creator and a status of 0 are stamped on every save, edits included, and
                // replace earlier values.
                m.creater_user_id = PropGetSet.UserId;
                m.status = 0;
                // stock_Item_master_id is used once and reset to 0 when the line passes the stock
                // check. Without it, an existing link on the line is cleared.
                if (PropGetSet.stock_Item_master_id != 0)
                {
                    m.stock_tran_id = PropGetSet.stock_Item_master_id;
                }
                else if (m.stock_tran_id != 0)
                {
                    m.stock_tran_id = 0;
                }


                // The item, quantity and master id are checked, with CheckingQty passed by
                // reference so the call can change it. This runs after the rows are filled,
                // because it reads m's new values.
                bool result = PropGetSet.CheckUpdateStock(m.wholesales_master_id, m.Name, m.Qty, ref CheckingQty);
                if (!result)
                {
                    // m and vm can be the very objects held in the pending lists or tracked by
                    // this.vm, and they were already overwritten above. Copying the snapshots back
                    // undoes those writes.
                    if (oldItem != null) PropGetSet.CopyPropertyValues(oldItem, m);
                    if (oldView != null) PropGetSet.CopyPropertyValues(oldView, vm);
                    MessageBox.Show("No Sufficient Stock To Sale");
                    return;
                }
                // Cleared only after a passed check, so a refused line keeps the pending
                // stock_tran_id for the next try.
                PropGetSet.stock_Item_master_id = 0;


                // A new line goes into the context and into both pending lists. An edit copies the
                // new values onto the pending entries with that id. A line found only among the
                // saved rows has no pending entry, so its changes stay on the entity from this.vm.
                if (txtitemstockid.Text == "")
                {
                    vmInsert.wholesales_tran_tbl.Add(m);
                    wholesales.Add(m);
                    vw_wholesales.Add(vm);
                }
                else
                {
                    vw_wholesales_tran vw_wholesales_tran_table = vw_wholesales.Where(r => r.id == itemstockid).FirstOrDefault();
                    if (vw_wholesales_tran_table != null)
                    {
                        PropGetSet.CopyPropertyValues(vm, vw_wholesales_tran_table);
                    }

                    wholesales_tran_tbl wholesales_tran_tbl_table = wholesales.Where(r => r.id == itemstockid).FirstOrDefault();
                    if (wholesales_tran_tbl_table != null)
                    {
                        PropGetSet.CopyPropertyValues(m, wholesales_tran_tbl_table);
                    }

                }

                // Reloads the combos so that location or godown entries inserted above appear in
                // their lists.
                if (flag_reloadpage_stock == true)
                {
                    ReloadAllCmbForStock();
                    flag_reloadpage_stock = false;
                }
                clearStockpage();
                grdrStockReload();
                // Focus returns to the Uid combo when it comes first; otherwise it goes to the
                // item combo at itemnameboxnumber.
                if (cboxStock[0].Name == "Uid")
                {
                    cboxStock[0].Focus();
                }
                else
                {
                    cboxStock[itemnameboxnumber].Focus();
                }

            }
            // Reached after a stored line or after failed validation; the early returns above skip
            // these resets.
            calculate();
            original_rate = "";
            // The rate box is cleared only after validation passed and only when its index is not
            // 0.
            if (ResultValidation == true && rateboxnumber != 0)
            {
                txtStock[rateboxnumber].Text = "";
            }
            Remaining_stock.Visibility = System.Windows.Visibility.Hidden;
            chkIncGST.IsChecked = false;
        }


        /// <summary>
        /// Returns false at the first empty control marked required and shows a message naming it.
        /// Text boxes are checked before combos. txtnameStock rows hold a control name in column 0
        /// and "t" in column 2 when the field is required. The inner loop stops at the first row
        /// with a matching name.
        /// </summary>
        private bool valiStock()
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
                        {
                            break;
                        }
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
                        {
                            break;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Numbers each grid row as it loads, from the row's index plus one; row 0 shows "1". Items
        /// that are not view rows are left alone.
        /// </summary>
        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            int rowIndex = e.Row.GetIndex() + 1;
            vw_wholesales_tran tb = e.Row.Item as vw_wholesales_tran;
            if (tb != null)
            {
                tb.Sr_No = rowIndex.ToString();
            }
        }


        /// <summary>
        /// Fills the entry controls from the item master whose Uid equals grdId. The query runs
        /// when Count and ToList are called. An empty grdId shows no warning, and an unknown one
        /// offers the add-item flow; in both cases the loop below has no matches.
        /// </summary>
        private void fillSingleItemStock(string grdId)
        {
            KDEDBContext vmWOR = new KDEDBContext(PropGetSet.Server);
            var grdWOR = vmWOR.item_master_tbl.Where(d => d.Uid == grdId);
            if (grdId != "")
            {
                if (grdWOR.Count() == 0)
                {
                    if (MessageBox.Show("Invalid Item. Do you want to add new item?", "Warning", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                    {
                        PropGetSet.FromMain = 1;
                        hypAddNewItem_Click(null, null);
                    }
                    cboxStock[0].Focus();
                }
            }

            int base_rate_position = 0;
            foreach (var p in grdWOR.ToList())
            {
                for (int i = 0; i < countTxtStockController; i++)
                {
                    foreach (PropertyInfo prop in p.GetType().GetProperties())
                    {
                        // Records where each named field sits in the text box array and also finds
                        // the index of the base_rate box.
                        location_number(txtStock[i].Name, i);

                        if (txtStock[i].Name == "base_rate")
                        {
                            base_rate_position = i;
                        }

                        if (txtStock[i].Name == prop.Name)
                            txtStock[i].Text = Convert.ToString(prop.GetValue(p));
                    }
                }

                // For sales last base rate
                if (base_rate_position != 0)
                {
                    if (cmb_account_no.SelectedIndex != -1)
                    {
                        // The account combo's SelectedValue is the account row itself, and its id
                        // filters the earlier lines.
                        var temp = (cmb_account_no.SelectedValue as vw_ac_account_master).id;
                        // Joins saved lines to their masters and keeps lines for this account
                        // whose Name equals the item id. LastOrDefault takes the last row the
                        // query returns; no ordering is applied. With no earlier line, or no
                        // account chosen, the item's Wolesale_Credit_Sale_Rate is used.
                        var wholesales_tran = vm.wholesales_tran_tbl.Join(vm.wholesales_tran_main_tbl, s => s.wholesales_master_id, m => m.id, (s, m) => new { s, m }).Where(h => h.m.account_id == temp && h.s.Name == p.id).Select(h => h.s).ToList().LastOrDefault();
                        if (wholesales_tran != null)
                        {
                            txtStock[base_rate_position].Text = Convert.ToString(wholesales_tran.base_rate);
                        }
                        else
                        {
                            txtStock[base_rate_position].Text = Convert.ToString(p.Wolesale_Credit_Sale_Rate);
                        }
                    }
                    else
                    {
                        txtStock[base_rate_position].Text = Convert.ToString(p.Wolesale_Credit_Sale_Rate);
                    }
                }

                for (int i = 0; i < countCmbStockController; i++)
                {
                    location_number(cboxStock[i].Name, i);

                    PropertyInfo[] item_master_properites = p.GetType().GetProperties();

                    foreach (PropertyInfo prop in item_master_properites)
                    {
                        if (cboxStock[i].Name == prop.Name)
                        {
                            string val = "";

                            // The combo is cleared first, so a stale selection does not remain
                            // when no entry matches the new value.
                            if (cboxStock[i].Text != "")
                            {
                                cboxStock[i].Text = "";
                                cboxStock[i].SelectedIndex = -1;
                            }

                            if (prop.Name == "Name")
                            {
                                // Both the Name and the Uid combos are set from the item master's
                                // first reflected property, not from the matched property.
                                val = Convert.ToString(item_master_properites[0].GetValue(p));
                                cboxStock[i].SelectedValue = val;
                            }
                            else if (prop.Name == "Uid")
                            {
                                val = Convert.ToString(item_master_properites[0].GetValue(p));
                                cboxStock[i].SelectedValue = val;
                            }
                            else
                            {
                                val = Convert.ToString(prop.GetValue(p));
                                cboxStock[i].SelectedValue = val;
                            }

                            // For combos bound to a cmbDummy list, the index is set to the entry
                            // whose id text equals val. IndexOf(null) gives -1, which leaves the
                            // combo unselected.
                            List<cmbDummy> dataSource_tax = cboxStock[i].ItemsSource as List<cmbDummy>;
                            if (dataSource_tax != null)
                            {
                                cmbDummy x = dataSource_tax.FirstOrDefault(r => r.id.ToString() == val);
                                cboxStock[i].SelectedIndex = dataSource_tax.IndexOf(x);
                            }
                        }
                    }
                }

                for (int i = 0; i < countDateStockController; i++)
                {
                    location_number(dpStock[i].Name, i);

                    foreach (PropertyInfo prop in p.GetType().GetProperties())
                    {
                        // Only non-empty values are written, so a property holding null leaves the
                        // picker unchanged.
                        if (dpStock[i].Name == prop.Name && Convert.ToString(prop.GetValue(p)) != "")
                        {
                            dpStock[i].SelectedDate = Convert.ToDateTime(prop.GetValue(p));
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Records the index, within whichever control array the caller is walking, at which each
        /// named field sits. The same position fields are written from the text, combo and date
        /// loops. Names not listed here are ignored.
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
        /// Fills the entry controls from the line with id grdId. The saved row read through a new
        /// context is combined with the pending list, and the second Where keeps only rows with
        /// that id.
        /// </summary>
        private void fillSingleDataStock(long grdId)
        {
            foreach (var p in new KDEDBContext(PropGetSet.Server).wholesales_tran_tbl.Where(r => r.id == grdId).ToList().Union(wholesales).Where(r => r.id == grdId).ToList())
            {
                for (int i = 0; i < countTxtStockController; i++)
                {
                    foreach (PropertyInfo prop in p.GetType().GetProperties())
                    {
                        if (txtStock[i].Name == prop.Name)
                            txtStock[i].Text = Convert.ToString(prop.GetValue(p));
                    }
                }
                for (int i = 0; i < countCmbStockController; i++)
                {
                    foreach (PropertyInfo prop in p.GetType().GetProperties())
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
                                // Name and Uid combos both receive the line's Name value, which
                                // holds the item id.
                                val = Convert.ToString(p.Name);
                                cboxStock[i].SelectedValue = val;
                            }
                            else if (prop.Name == "Uid")
                            {
                                val = Convert.ToString(p.Name);
                                cboxStock[i].SelectedValue = val;
                            }
                            else
                            {
                                // An empty value leaves val as "". The cmbDummy lookup then finds
                                // no entry, and the index becomes -1.
                                if (Convert.ToString(prop.GetValue(p)) != "")
                                {
                                    val = Convert.ToString(prop.GetValue(p));
                                    cboxStock[i].SelectedValue = val;
                                }
                            }

                            List<cmbDummy> dataSource_tax = cboxStock[i].ItemsSource as List<cmbDummy>;
                            if (dataSource_tax != null)
                            {
                                cmbDummy z = dataSource_tax.FirstOrDefault(r => r.id.ToString() == val);
                                cboxStock[i].SelectedIndex = dataSource_tax.IndexOf(z);
                            }
                        }
                    }
                }
                for (int i = 0; i < countDateStockController; i++)
                {
                    foreach (PropertyInfo prop in p.GetType().GetProperties())
                    {
                        if (dpStock[i].Name == prop.Name && Convert.ToString(prop.GetValue(p)) != "")
                        {
                            dpStock[i].SelectedDate = Convert.ToDateTime(prop.GetValue(p));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses a blank line row only to list the property names. Controls whose Name matches no
        /// property are left as they are.
        /// </summary>
        private void clearStockpage()
        {
            wholesales_tran_tbl cont = new wholesales_tran_tbl();
            foreach (PropertyInfo prop in cont.GetType().GetProperties())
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
                        // godown and location are set back to their first entry instead of being
                        // left empty.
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

            // Clearing the hidden id makes the next add create a new line instead of editing one.
            txtitemstockid.Text = "";

        }

        /// <summary>
        /// Rebinds each combo to a fresh list from its table. controllertypeStock rows hold the
        /// control kind in column 0 and a table name in column 1. The counter j advances only on
        /// "cmb" rows, so the j-th such row feeds cboxStock[j].
        /// </summary>
        private void ReloadAllCmbForStock()
        {
            // This local context hides the class's field of the same name.
            KDEDBContext vm = new KDEDBContext(PropGetSet.Server);
            int j = 0;
            for (int i = 0; i < controllertypeStock.GetLength(0); i++)
            {
                if (controllertypeStock[i, 0] == "cmb")
                {
                    string table_name = controllertypeStock[i, 1];
                    var classType = vm.GetTable(table_name);
                    if (classType != null)
                    {
                        cboxStock[j].ItemsSource = classType.ToList();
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
                    else
                    {
                        // j still advances when a table is not found, so the combos that follow
                        // stay paired with their own rows.
                        j++;
                        continue;
                    }
                }
            }
        }
    }
}
