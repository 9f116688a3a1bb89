/*
 * Handles the stock-line part of a purchase order screen, where text boxes, combo boxes and date
 * pickers are held in arrays and matched by control Name to properties of PO_tran_tbl and
 * vw_PO_tran through reflection. Adding a line validates required fields, resolves or inserts
 * combo lookups, builds or updates the entity and its display twin, then clears the inputs and
 * refreshes the grid. The fill methods go the other way, loading an item master record or an
 * existing line into the same controls. txtitemstockid is shared state: empty means the next add
 * creates a line, and otherwise it holds the id being edited. The parallel arrays txtnameStock,
 * controllertypeStock and labelnameStock describe each field by row index.
 */
#region NameSpaces

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using GalnoTix.model;
using CollectionView = System.Windows.Data.CollectionView;
using Control = System.Windows.Controls.Control;
using GalnoTix.Popup;
using Syncfusion;
using Syncfusion.XlsIO;
using System.Data;
using Microsoft.Win32;
using System.Windows.Data;
using Syncfusion.UI.Xaml.Grid;

#endregion

namespace GalnoTix.UserSide
{
    public partial class UCPOTran
    {
        #region Events

        /// <summary>
        /// Adds or updates one stock line. The line goes in the in-memory PO and vw_PO lists and,
        /// if new, in a fresh context's PO_tran_tbl set. The totals, original_rate and GST checkbox
        /// are reset after the validity block, so they also reset when validation fails, but not on
        /// the early returns inside it.
        /// </summary>
        private void btnadd_Click(object sender, RoutedEventArgs e)
        {            
            var valid = valiStock();
            if (valid)
            {
                // Numeric format check on the text boxes; a false result aborts without the
                // calculate and reset steps at the end.
                if (!StockEntry.Numbers(typeof(PO_tran_tbl), txtStock, countTxtStockController))
                    return;
                KDEDBContext vmm = new KDEDBContext(PropGetSet.Server);

                // Each row i mirrors cboxStock[i]: column 0 holds the chosen id as text, column 1
                // the property name it is written to.
                var temparr = new string[countCmbStockController, 2];
                var SVal = cboxStock[0].SelectedValue;
                for (var i = 0; i < countCmbStockController; i++)
                {
                    SVal = cboxStock[i].SelectedValue;
                    // Typed text with no matching list entry means the user entered a value that
                    // is not in the lookup.
                    if (cboxStock[i].Text != "" && SVal == null)
                    {
                        // An unknown item is never inserted here; the user is offered the add-item
                        // dialog and the whole add is abandoned.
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
                            // Location and godown text is inserted as a new lookup row, and the
                            // returned id is kept as the selected value.
                            temparr[i, 0] = vmm.cmbInsertNewEntry(cmbtablenameStock[i], cboxStock[i].Text) + "";
                            temparr[i, 1] = cboxStock[i].Name;

                                // Marks that lookup tables changed so every stock combo is
                                // reloaded after the line is stored.
                                flag_reloadpage_stock = true;
                            
                        }
                        else if ((cboxStock[i].Name == "godown"))
                        {
                            temparr[i, 0] = vmm.cmbInsertNewEntry(cmbtablenameStock[i], cboxStock[i].Text) + "";
                            temparr[i, 1] = cboxStock[i].Name;
          
                                flag_reloadpage_stock = true;
                            
                        }
                        else
                        {
                            // Any other combo with free text is rejected, stopping the add.
                            MessageBox.Show("Invalid " + cboxStock[i].Name);
                            return;
                        }
                    }
                    else
                    {
                        // A null SelectedValue with empty text becomes an empty string, which the
                        // numeric branches below turn into 0.
                        temparr[i, 0] = SVal + "";
                        temparr[i, 1] = cboxStock[i].Name;
                    }
                }

                var itemstockid = Convert.ToInt64(0);
                PO_tran_tbl p;
                vw_PO_tran vp;
                if (txtitemstockid.Text == "")
                {
                    p = new PO_tran_tbl();
                    vp = new vw_PO_tran();

                    // New ids must be unique across saved view rows and unsaved lines. Example:
                    // saved max 40 and pending max 3 give 40 + 3 + 1 = 44, above both maxima when
                    // ids are non-negative.
                    var cnt1 = Convert.ToInt64(0);
                    var cnt2 = Convert.ToInt64(0);
                    if (vm.vw_PO_tran.Count() != 0)
                        cnt1 = vm.vw_PO_tran.Max(r => r.id);

                    if (vw_PO.Count() != 0)
                        cnt2 = vw_PO.Max(r => r.id);

                    p.id = cnt1 + cnt2 + 1;
                    vp.id = p.id;
                }
                else
                {
                    // Editing: the line is looked up first in the database context, then among
                    // pending lines in PO and vw_PO.
                    itemstockid = Convert.ToInt64(txtitemstockid.Text.Trim());

                    p = vm.PO_tran_tbl.FirstOrDefault(u => u.id == itemstockid);
                    if (p != null)
                    {
                        vp = vm.vw_PO_tran.FirstOrDefault(u => u.id == itemstockid);
                    }
                    else
                    {
                        p = PO.FirstOrDefault(r => r.id == itemstockid);
                        vp = vw_PO.FirstOrDefault(r => r.id == itemstockid);
                    }
                }

                // Each entity property is filled from whichever control shares its name; types are
                // compared by their full type string, so only string, UInt64, Int64 and Decimal
                // text fields (and their nullable forms) are copied.
                PropertyInfo[] propertyInfos = p.GetType().GetProperties();

                foreach (PropertyInfo pi in propertyInfos)
                {
                    var type = pi.PropertyType.ToString();

                    for (var i = 0; i < countTxtStockController; i++)
                    {
                        if (txtStock[i].Name == pi.Name)
                        {
                            if (type == "System.String" || type == "System.Nullable`1[System.String]")
                            {
                                pi.SetValue(p, txtStock[i].Text);
                                vp.GetType().GetProperties().FirstOrDefault(r => r.Name == pi.Name).SetValue(vp, txtStock[i].Text);
                            }
                            if (type == "System.Nullable`1[System.UInt64]" || type == "System.UInt64")
                            {
                                // An empty text box is stored as 0 for numeric properties instead
                                // of null.
                                pi.SetValue(p, txtStock[i].Text == "" ? 0 : Convert.ToUInt64(txtStock[i].Text));
                                vp.GetType().GetProperties().FirstOrDefault(r => r.Name == pi.Name).SetValue(vp, txtStock[i].Text == "" ? 0 : Convert.ToUInt64(txtStock[i].Text));
                            }
                            if (type == "System.Nullable`1[System.Int64]" || type == "System.Int64")
                            {
                                pi.SetValue(p, txtStock[i].Text == "" ? 0 : Convert.ToInt64(txtStock[i].Text));
                                vp.GetType().GetProperties().FirstOrDefault(r => r.Name == pi.Name).SetValue(vp, txtStock[i].Text == "" ? 0 : Convert.ToInt64(txtStock[i].Text));
                            }
                            if (type == "System.Nullable`1[System.Decimal]" || type == "System.Decimal")
                            {
                                pi.SetValue(p, txtStock[i].Text == "" ? 0 : Convert.ToDecimal(txtStock[i].Text));
                                vp.GetType().GetProperties().FirstOrDefault(r => r.Name == pi.Name).SetValue(vp, txtStock[i].Text == "" ? 0 : Convert.ToDecimal(txtStock[i].Text));
                            }
                        }
                    }
                    // Combo values are written as ids to the entity, converted by the same type
                    // rules as the text boxes.
                    for (var i = 0; i < temparr.GetLength(0); i++)
                    {
                        if (temparr[i, 1] == pi.Name)
                        {
                            if (type == "System.String" || type == "System.Nullable`1[System.String]")
                            {
                                pi.SetValue(p, temparr[i, 0]);
                            }
                            if (type == "System.Nullable`1[System.UInt64]" || type == "System.UInt64")
                            {
                                pi.SetValue(p, temparr[i, 0] == "" ? 0 : Convert.ToUInt64(temparr[i, 0]));
                            }
                            if (type == "System.Nullable`1[System.Int64]" || type == "System.Int64")
                            {
                                pi.SetValue(p, temparr[i, 0] == "" ? 0 : Convert.ToInt64(temparr[i, 0]));
                            }
                            if (type == "System.Nullable`1[System.Decimal]" || type == "System.Decimal")
                            {
                                pi.SetValue(p, temparr[i, 0] == "" ? 0 : Convert.ToDecimal(temparr[i, 0]));
                            }
                            // The view row gets the combo's display text rather than the id, so
                            // the grid shows names; index i works for cboxStock because temparr
                            // rows follow its order.
                            vp.GetType().GetProperties().FirstOrDefault(r => r.Name == pi.Name).SetValue(vp, cboxStock[i].Text);
                        }
                    }
                    for (var i = 0; i < countDateStockController; i++)
                    {
                        if (dpStock[i].Name == pi.Name)
                        {
                            // A cleared date picker writes null to both objects; otherwise the
                            // picked DateTime is copied.
                            if (dpStock[i].SelectedDate == null)
                            {
                                dpStock[i].SelectedDate = null;

                                vp.GetType().GetProperties().FirstOrDefault(r => r.Name == pi.Name).SetValue(vp, dpStock[i].SelectedDate);
                                pi.SetValue(p, dpStock[i].SelectedDate);
                            }
                            else
                            {
                                vp.GetType().GetProperties().FirstOrDefault(r => r.Name == pi.Name).SetValue
                                    (vp, dpStock[i].SelectedDate.Value);
                                pi.SetValue(p, dpStock[i].SelectedDate.Value);
                            }
                        }
                    }
                }
                // Creator and status are set on every save, including edits, overwriting earlier
                // values.
                p.creater_user_id = PropGetSet.UserId;
                p.status = 0;
                // Only new lines are added to the collections; an edited line is changed in place,
                // so the list entries already hold the new values.
                if (txtitemstockid.Text == "") //new
                {
                    vmm.PO_tran_tbl.Add(p);
                    PO.Add(p);
                    vw_PO.Add(vp);
                }

                // Reloading happens before clearing so the cleared page shows the updated lookup
                // lists and defaults.
                if (flag_reloadpage_stock)
                {
                    ReloadAllCmbForStock();
                    flag_reloadpage_stock = false;
                }

                clearStockpage();
                grdrStockReload();
                // Focus returns to the Uid combo when it is first, otherwise to the item name
                // combo, ready for the next line.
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
            // The rate box is cleared only after a successful add, and never when its index is 0.
            if (valid && rateboxnumber != 0)
                txtStock[rateboxnumber].Text = "";
            chkIncGST.IsChecked = false;
        }

        /// <summary>
        /// Returns false at the first required field left empty, after showing a message. A row of
        /// txtnameStock marks a field required with "t" in column 2; controls with no matching row
        /// are never required.
        /// </summary>
        private bool valiStock()
        {
            var retvalue = true;
            for (var i = 0; i < countTxtStockController; i++)
            {
                for (var j = 0; j < txtnameStock.GetLength(0); j++)
                {
                    if (txtStock[i].Name == txtnameStock[j, 0])
                    {
                        if (txtnameStock[j, 2] == "t" && txtStock[i].Text == "")
                        {
                            MessageBox.Show("Please fill the value in " + txtStock[i].Name);
                            return false;
                        }
                        // Only the first configuration row with a matching name is checked.
                        break;
                    }
                }
            }
            for (var i = 0; i < countCmbStockController; i++)
            {
                for (var j = 0; j < txtnameStock.GetLength(0); j++)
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
            return retvalue;
        }

        #endregion

        #region Autogenerated Columns

        /// <summary>
        /// Numbers rows from 1 by their current grid index, writing the number into the bound view
        /// row's Sr_No.
        /// </summary>
        void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            var rowNumber = e.Row.GetIndex() + 1;
            var v = e.Row.Item as vw_PO_tran;
            if (v != null) v.Sr_No = rowNumber + "";
        }

        #endregion

        #region Others

        /// <summary>
        /// Loads an item master record chosen by Uid into the stock controls. An unknown non-empty
        /// Uid offers the add-item dialog; with no matches the loop below does nothing.
        /// </summary>
        private void fillSingleItemStock(string grdId)
        {
            var vm = new KDEDBContext(PropGetSet.Server);
            var matches = vm.item_master_tbl.Where(d => d.Uid == grdId);

            if (grdId != "" && matches.Count() == 0)
            {
                if (MessageBox.Show("Invalid Item. Do you want to add new item?", "Warning", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    PropGetSet.FromMain = 1;
                    hypAddNewItem_Click(null, null);
                }
                cboxStock[0].Focus();
            }

            // Index 0 doubles as "no base_rate box", so a base_rate box at position 0 keeps the
            // value copied by name.
            var b_rate_Index = 0;
            foreach (var r in matches.ToList())
            {

                for (var i = 0; i < countTxtStockController; i++)
                    foreach (var pi in r.GetType().GetProperties())
                    {
                        if (txtStock[i].Name == "base_rate")
                            b_rate_Index = i;
                        if (txtStock[i].Name == pi.Name)
                            txtStock[i].Text = pi.GetValue(r) + "";
                    }

                // The base rate box is overwritten with the item's purchase rate.
                if (b_rate_Index != 0)
                    txtStock[b_rate_Index].Text = r.Pur_Rate + "";

                for (var i = 0; i < countCmbStockController; i++)
                {
                    var propertyInfos = r.GetType().GetProperties();

                    foreach (var pi in propertyInfos)
                    {
                        if (cboxStock[i].Name == pi.Name)
                        {
                            var val = "";
                            // Existing text is cleared first so a stale entry does not remain when
                            // the new value is not in the list.
                            if (cboxStock[i].Text != "")
                            {
                                cboxStock[i].Text = "";
                                cboxStock[i].SelectedIndex = -1;
                            }
                            // For the Name and Uid combos the value is the record's first
                            // reflected property, not the property that matched.
                            if (pi.Name == "Name")
                            {
                                val = propertyInfos[0].GetValue(r) + "";
                                cboxStock[i].SelectedValue = val;
                            }
                            else if (pi.Name == "Uid")
                            {
                                val = propertyInfos[0].GetValue(r) + "";
                                cboxStock[i].SelectedValue = val;
                            }
                            else
                            {
                                val = "" + pi.GetValue(r);
                                cboxStock[i].SelectedValue = val;
                            }

                            // Selection is re-applied by index by matching the value against
                            // cmbDummy ids; no match gives IndexOf(null) = -1, which clears the
                            // combo.
                            var items = cboxStock[i].ItemsSource as List<cmbDummy>;
                            if (items != null)
                            {
                                var dummy = items.FirstOrDefault(r1 => r1.id + "" == val);
                                cboxStock[i].SelectedIndex = items.IndexOf(dummy);
                            }
                        }
                    }
                }

                for (var i = 0; i < countDateStockController; i++)
                {
                    foreach (var pi in r.GetType().GetProperties())
                    {
                        if (dpStock[i].Name == pi.Name)
                        {
                            // Null date values convert to an empty string and leave the picker
                            // unchanged.
                            if (Convert.ToString(pi.GetValue(r)) != "")
                                dpStock[i].SelectedDate = Convert.ToDateTime(pi.GetValue(r));
                        }
                    }
                }

            }
        }
        /// <summary>
        /// Loads one existing line into the controls for editing. Candidates come from the database
        /// and from the pending PO list, so a line not yet in the database can still be loaded.
        /// </summary>
        private void fillSingleDataStock(long grdId)
        {
            var vm = new KDEDBContext(PropGetSet.Server);

            bool clt(PO_tran_tbl r) => r.id == grdId;

            // Both sources are merged with Union and filtered by the local predicate, keeping only
            // rows with this id.
            foreach (var r in vm.PO_tran_tbl.Where(r => r.id == grdId).ToList().Union(PO).Where(clt).ToList())
            {
                for (var i = 0; i < countTxtStockController; i++)
                    foreach (var pi in r.GetType().GetProperties())
                    {
                        if (txtStock[i].Name == pi.Name)
                            txtStock[i].Text = pi.GetValue(r) + "";
                    }

                for (var i = 0; i < countCmbStockController; i++)
                {
                    foreach (var pi in r.GetType().GetProperties())
                    {
                        if (cboxStock[i].Name == pi.Name)
                        {
                            var val = "";
                            if (cboxStock[i].Text != "")
                            {
                                cboxStock[i].Text = "";
                                cboxStock[i].SelectedIndex = -1;
                            }
                            // The Name and Uid combos are both set from the line's Name value.
                            if (pi.Name == "Name")
                            {
                                val = r.Name + "";
                                cboxStock[i].SelectedValue = val;
                            }
                            else if (pi.Name == "Uid")
                            {
                                val = r.Name + "";
                                cboxStock[i].SelectedValue = val;
                            }
                            else if (pi.GetValue(r) + "" != "")
                            {
                                // Other combos are set only when the stored value is non-empty;
                                // otherwise val stays "" and the index lookup below normally
                                // clears the selection.
                                val = "" + pi.GetValue(r);
                                cboxStock[i].SelectedValue = val;
                            }

                            var items = cboxStock[i].ItemsSource as List<cmbDummy>;
                            if (items != null)
                            {
                                var dummy = items.FirstOrDefault(r1 => r1.id + "" == val);
                                cboxStock[i].SelectedIndex = items.IndexOf(dummy);
                            }
                        }
                    }
                }

                for (var i = 0; i < countDateStockController; i++)
                {
                    foreach (var pi in r.GetType().GetProperties())
                    {
                        if (dpStock[i].Name == pi.Name)
                        {
                            // Dates are assigned only when present, so a null stored date leaves
                            // the picker as it was.
                            if (pi.GetValue(r) + "" != "")
                                dpStock[i].SelectedDate = Convert.ToDateTime(pi.GetValue(r));
                        }
                    }
                }

            }
        }

        #endregion

        /// <summary>
        /// Clears every control whose name is a PO_tran_tbl property, then drops the edit id so the
        /// next add creates a line.
        /// </summary>
        private void clearStockpage()
        {
            var mi = new PO_tran_tbl();
            foreach (var pi in mi.GetType().GetProperties())
            {
                for (var i = 0; i < countTxtStockController; i++)
                {
                    if (txtStock[i].Name == pi.Name)
                        txtStock[i].Text = "";
                }
                for (var i = 0; i < countCmbStockController; i++)
                {
                    if (cboxStock[i].Name == pi.Name)
                    {
                        cboxStock[i].SelectedIndex = -1;
                        cboxStock[i].Text = "";

                        // Godown and location reset to their first list entry rather than blank,
                        // giving a default for the next line.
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
                for (var i = 0; i < countDateStockController; i++)
                {
                    if (dpStock[i].Name == pi.Name)
                        dpStock[i].SelectedDate = null;
                }
            }
            txtitemstockid.Text = "";
        }

        /// <summary>
        /// Rebinds each stock combo to its lookup table, in the order of the "cmb" rows of
        /// controllertypeStock.
        /// </summary>
        private void ReloadAllCmbForStock()
        {
            var vm1 = new KDEDBContext(PropGetSet.Server);
            // x counts combos only, so the i-th "cmb" configuration row maps to cboxStock[x].
            int x = 0;
            for (int i = 0; i < controllertypeStock.GetLength(0); i++)
            {
                if (controllertypeStock[i, 0] == "cmb")
                {
                    string tablename = controllertypeStock[i, 1];
                    var Get_ItemSource = vm1.GetTable(tablename);

                    // A missing table still advances x so later combos keep their positions.
                    if (Get_ItemSource == null)
                    {
                        x = x + 1;
                        continue;
                    }

                    cboxStock[x].ItemsSource = Get_ItemSource.ToList();
                    // As in clearStockpage, godown and location default to their first entry.
                    if (cboxStock[x].Name == "godown")
                    {
                        cboxStock[x].SelectedIndex = 0;
                    }
                    if (cboxStock[x].Name == "location")
                    {
                        cboxStock[x].SelectedIndex = 0;
                    }
                    x = x + 1;
                }
            }
        }

        /// <summary>
        /// Opens the pull-order popup modally; ShowDialog blocks this handler until it closes.
        /// </summary>
        private void hypPullOrder_Click(object sender, RoutedEventArgs e)
        {
            PullItemPopup popup = new PullItemPopup();
            popup.ShowDialog();
        }
        /// <summary>
        /// Keeps only grid columns listed in txtnameStock, titled from labelnameStock, plus Sr_No.
        /// </summary>
        private void grdstockdetail_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            // id is hidden but still goes through the check below, so it is cancelled unless
            // listed in txtnameStock.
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

            // ret records whether the property is configured; every matching row sets the header,
            // so a later duplicate wins.
            bool ret = false;
            for (int i = 0; i < txtnameStock.GetLength(0); i++)
            {
                if (txtnameStock[i, 0] == e.PropertyName)
                {
                    ret = true;
                    e.Column.Header = labelnameStock[i];
                    // Date fields, found through the same row index, are shown as day/month/year;
                    // the cast expects a bound column.
                    if (controllertypeStock[i, 0] == "date")
                        ((System.Windows.Controls.DataGridBoundColumn)e.Column).Binding.StringFormat = "dd/MM/yyyy";
                }
            }
            if (ret == false)
            {
                e.Cancel = true;
            }
        }

    }
}
