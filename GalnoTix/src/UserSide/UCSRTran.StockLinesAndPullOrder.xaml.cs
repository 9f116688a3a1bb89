/*
 * Builds and edits the stock lines of a transaction form, moving values between the form's text
 * boxes, combo boxes and date pickers and SR_tran_tbl rows with their vw_SR_tran display rows.
 * Reflection matches each control's Name to a property of the same name. btnadd_Click drives the
 * main path. valiStock checks the required fields, the controls become a row, a stock check
 * accepts or refuses it, and an accepted row is added to or copied into the pending SR and vw_SR
 * lists before the form is cleared and the grid reloaded. fillSingleItemStock and
 * fillSingleDataStock go the other way, loading an item master or an existing line into the same
 * controls. The control arrays and their counts, the txtnameStock, controllertypeStock and
 * labelnameStock tables, and flag_reloadpage_stock are shared state read and written across these
 * methods.
 */
using GalnoTix.model;
using GalnoTix.Popup;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCSRTran.xaml
    /// </summary>
    public partial class UCSRTran : UserControl
    {
        /// <summary>
        /// Adds a new line when txtitemstockid is empty, otherwise updates the line with that id.
        /// Failed validation, a failed number check, an unknown item or combo, or a refused stock
        /// check each return early and change no list. When valiStock fails, the trailing calculate
        /// and GST reset still run, but the rate box is left alone.
        /// </summary>
        private void btnadd_Click(object sender, RoutedEventArgs e)
        {
            bool chk = valiStock();
            if (chk)
            {
                // A false result from StockEntry.Numbers ends the click before any row is built or
                // changed.
                if (!StockEntry.Numbers(typeof(SR_tran_tbl), txtStock, countTxtStockController))
                    return;
                KDEDBContext db = new KDEDBContext(PropGetSet.Server);
                // Row m holds combo m's value in column 0 and its control name in column 1. Every
                // row is filled or the method returns, so the later loop can pair row i with
                // cboxStock[i].
                string[,] txtother = new string[countCmbStockController, 2];
                object itemres = cboxStock[0].SelectedValue;

                for (int m = 0; m < countCmbStockController; m++)
                {
                    itemres = cboxStock[m].SelectedValue;

                    // Text typed into a combo that matches no list entry leaves SelectedValue
                    // null. That case is handled by the combo's name: the item combo aborts,
                    // location and godown create an entry, and any other combo is an error.
                    if (cboxStock[m].Text != "" && itemres == null)
                    {
                        if (cboxStock[m].Name == "Name")
                        {
                            if (System.Windows.MessageBox.Show("Invalid Item. Do you want to add new item?",
                            "Warning", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                            {
                                PropGetSet.FromMain = 1;
                                // The line is not added whichever button is pressed; focus returns
                                // to the item combo and the click ends.
                                hypAddNewItem_Click(null, null);
                            }
                        
                            cboxStock[m].Focus();
                            return;
                        }
                        else if (cboxStock[m].Name == "location")
                        {
                            // Inserts the typed text into the table configured for this combo and
                            // keeps the returned value as the line's value. The flag makes the
                            // combos reload after a successful add so the new entry becomes
                            // selectable.
                            txtother[m, 0] = db.cmbInsertNewEntry(cmbtablenameStock[m], cboxStock[m].Text).ToString();
                            txtother[m, 1] = cboxStock[m].Name;
                            flag_reloadpage_stock = true;
                        }
                        else if (cboxStock[m].Name == "godown")
                        {
                            txtother[m, 0] = db.cmbInsertNewEntry(cmbtablenameStock[m], cboxStock[m].Text).ToString();
                            txtother[m, 1] = cboxStock[m].Name;
                            flag_reloadpage_stock = true;
                        }
                        else
                        {
                            MessageBox.Show("Invalid " + cboxStock[m].Name);
                            return;
                        }
                    }
                    else
                    {
                        // For a normal selection the selected value is stored as text. An empty,
                        // unselected combo gives a null value, which Convert.ToString turns into
                        // "", so a numeric property later receives 0.
                        txtother[m, 0] = Convert.ToString(itemres);
                        txtother[m, 1] = cboxStock[m].Name;
                    }
                }

                long itemstockid = 0;
                SR_tran_tbl line;
                vw_SR_tran lineView;
                // An empty id box means a brand-new line, whose id must not collide with saved or
                // pending ids.
                if (txtitemstockid.Text == "")
                {
                    line = new SR_tran_tbl();
                    lineView = new vw_SR_tran();
                    line.id = vm.vw_SR_tran.Count() + vw_SR.Count() + 1;
                    long main_db_id = 0;
                    long temp_id = 0;
                    if (vm.vw_SR_tran.Count() != 0)
                    {
                        main_db_id = vm.vw_SR_tran.Max(r => r.id);
                    }
                    if (vw_SR.Count() != 0)
                    {
                        temp_id = vw_SR.Max(r => r.id);
                    }
                    // The new id is the largest saved view id plus the largest pending id plus
                    // one. For example, saved max 40 and pending max 3 give id 44.
                    line.id = main_db_id + temp_id + 1;
                    lineView.id = line.id;
                }
                else
                {

                    // The id box must hold a whole number; Convert.ToInt64 throws on other text.
                    itemstockid = Convert.ToInt64(txtitemstockid.Text.Trim());

                    // A line already in vm is filled directly on the object returned by vm, and
                    // its display row comes from vm.vw_SR_tran.
                    line = vm.SR_tran_tbl.Where(u => u.id == itemstockid).FirstOrDefault();
                    if (line != null)
                    {
                        lineView = vm.vw_SR_tran.Where(u => u.id == itemstockid).FirstOrDefault();
                    }
                    else
                    {
                        var pendingLine = SR.Where(r => r.id == itemstockid).FirstOrDefault();
                        var pendingLineView = vw_SR.Where(r => r.id == itemstockid).FirstOrDefault();
                        line = pendingLine;
                        lineView = pendingLineView;
                        // Pending lines are edited on copies so the listed objects change only
                        // after the stock check passes.
                        if (pendingLine != null)
                        {
                            line = new SR_tran_tbl();
                            PropGetSet.CopyPropertyValues(pendingLine, line);
                        }
                        if (pendingLineView != null)
                        {
                            lineView = new vw_SR_tran();
                            PropGetSet.CopyPropertyValues(pendingLineView, lineView);
                        }
                    }
                }
                // Kept so that a refused stock check can put back a saved line's earlier values.
                SR_tran_tbl oldItem = null;
                vw_SR_tran oldView = null;
                // For a new line the snapshots are of blank objects, and for a pending line they
                // are of the copies. Only a saved line, which is edited in place, gets visibly
                // restored.
                if (line != null) { oldItem = new SR_tran_tbl(); PropGetSet.CopyPropertyValues(line, oldItem); }
                if (lineView != null) { oldView = new vw_SR_tran(); PropGetSet.CopyPropertyValues(lineView, oldView); }
                {
                    // Each property of the line is matched by name against every text box, every
                    // combo row in txtother and every date picker. The value is converted by the
                    // property's type name, and property types not listed below are left
                    // untouched.
                    PropertyInfo[] properties = line.GetType().GetProperties();

                    foreach (PropertyInfo p in properties)
                    {
                        // The comparisons use the runtime type name. For example, decimal? appears
                        // as "System.Nullable`1[System.Decimal]" and string as "System.String".
                        string ty = p.PropertyType.ToString();

                        for (int i = 0; i < countTxtStockController; i++)
                        {
                            if (txtStock[i].Name == p.Name)
                            {
                                if (ty == "System.String" || ty == "System.Nullable`1[System.String]")
                                {
                                    p.SetValue(line, txtStock[i].Text);
                                    lineView.GetType().GetProperties().FirstOrDefault(r => r.Name == p.Name).SetValue(lineView, txtStock[i].Text);
                                }
                                if (ty == "System.Nullable`1[System.UInt64]" || ty == "System.UInt64")
                                {
                                    // An empty box stores 0 rather than null, even for nullable
                                    // numeric properties.
                                    p.SetValue(line, txtStock[i].Text == "" ? 0 : Convert.ToUInt64(txtStock[i].Text));
                                    lineView.GetType().GetProperties().FirstOrDefault(r => r.Name == p.Name).SetValue(lineView, txtStock[i].Text == "" ? 0 : Convert.ToUInt64(txtStock[i].Text));
                                }
                                if (ty == "System.Nullable`1[System.Int64]" || ty == "System.Int64")
                                {
                                    p.SetValue(line, txtStock[i].Text == "" ? 0 : Convert.ToInt64(txtStock[i].Text));
                                    lineView.GetType().GetProperties().FirstOrDefault(r => r.Name == p.Name).SetValue(lineView, txtStock[i].Text == "" ? 0 : Convert.ToInt64(txtStock[i].Text));
                                }
                                if (ty == "System.Nullable`1[System.Decimal]" || ty == "System.Decimal")
                                {
                                    p.SetValue(line, txtStock[i].Text == "" ? 0 : Convert.ToDecimal(txtStock[i].Text));
                                    lineView.GetType().GetProperties().FirstOrDefault(r => r.Name == p.Name).SetValue(lineView, txtStock[i].Text == "" ? 0 : Convert.ToDecimal(txtStock[i].Text));
                                }
                            }
                        }
                        // Combo values set the line's property from txtother column 0, which holds
                        // the selected value or the newly inserted entry's value.
                        for (int i = 0; i < txtother.GetLength(0); i++)
                        {
                            if (txtother[i, 1] == p.Name)
                            {
                                if (ty == "System.String" || ty == "System.Nullable`1[System.String]")
                                {
                                    p.SetValue(line, txtother[i, 0]);
                                }
                                if (ty == "System.Nullable`1[System.UInt64]" || ty == "System.UInt64")
                                {
                                    p.SetValue(line, txtother[i, 0] == "" ? 0 : Convert.ToUInt64(txtother[i, 0]));
                                }
                                if (ty == "System.Nullable`1[System.Int64]" || ty == "System.Int64")
                                {
                                    p.SetValue(line, txtother[i, 0] == "" ? 0 : Convert.ToInt64(txtother[i, 0]));
                                }
                                if (ty == "System.Nullable`1[System.Decimal]" || ty == "System.Decimal")
                                {
                                    p.SetValue(line, txtother[i, 0] == "" ? 0 : Convert.ToDecimal(txtother[i, 0]));
                                }
                                // The display row gets the combo's visible text instead of its
                                // value, so the grid shows what the user saw while the line keeps
                                // the value.
                                lineView.GetType().GetProperties().FirstOrDefault(r => r.Name == p.Name).SetValue(lineView, cboxStock[i].Text);
                            }
                        }
                        for (int i = 0; i < countDateStockController; i++)
                        {
                            if (dpStock[i].Name == p.Name)
                            {
                                // A cleared date picker writes null to both rows; otherwise the
                                // picked DateTime value is written.
                                if (dpStock[i].SelectedDate == null)
                                {
                                    dpStock[i].SelectedDate = null;
                                    lineView.GetType().GetProperties().FirstOrDefault(r => r.Name == p.Name).SetValue(lineView, dpStock[i].SelectedDate);
                                    p.SetValue(line, dpStock[i].SelectedDate);
                                }
                                else
                                {
                                    lineView.GetType().GetProperties().FirstOrDefault(r => r.Name == p.Name).SetValue(lineView, dpStock[i].SelectedDate.Value);
                                    p.SetValue(line, dpStock[i].SelectedDate.Value);
                                }
                            }
                        }
                    }
                    // These are set after the control loop, so a control with a matching name
                    // cannot override the creator or the status.
                    line.creater_user_id = PropGetSet.UserId;
                    line.status = 0;


                    // CheckStock fills this out value; on refusal it is the amount shown in the
                    // message.
                    decimal? RetunStockValue = 0;
                    {
                        // Stock check runs after the row is filled because it reads the row's
                        // stock_tran_id, Name and Qty. On failure the line is put back, nothing is
                        // added and the form keeps its values.
                        if (!PropGetSet.CheckStock(1, line.stock_tran_id, line.Name, line.Qty, out RetunStockValue))
                        {
                            if (oldItem != null) PropGetSet.CopyPropertyValues(oldItem, line);
                            if (oldView != null) PropGetSet.CopyPropertyValues(oldView, lineView);
                            MessageBox.Show(string.Format("Can not decrease the amount by {0} as stock might be sold out", RetunStockValue.ToString()));
                            return;
                        }
                        {
                            // New lines go into db's SR_tran_tbl set and into both pending lists.
                            // For an edit, the values are copied onto the listed objects with the
                            // same id, so a pending line changes only here. A saved line not found
                            // in the lists was already edited in place.
                            if (txtitemstockid.Text == "")
                            {
                                db.SR_tran_tbl.Add(line);
                                SR.Add(line);
                                vw_SR.Add(lineView);
                            }
                            else
                            {
                                var Order = vw_SR.Where(r => r.id == itemstockid).FirstOrDefault();
                                if (Order != null)
                                {
                                    PropGetSet.CopyPropertyValues(lineView, Order);
                                }
                                var Order1 = SR.Where(r => r.id == itemstockid).FirstOrDefault();
                                if (Order1 != null)
                                {
                                    PropGetSet.CopyPropertyValues(line, Order1);
                                }
                            }
                            // Combos are rebuilt only after a location or godown entry was
                            // inserted during this click. The flag is cleared so the next add
                            // skips the reload.
                            if (flag_reloadpage_stock == true)
                            {
                                ReloadAllCmbForStock();
                                flag_reloadpage_stock = false;
                            }
                            // clearStockpage also empties txtitemstockid, so the next click starts
                            // a new line. grdrStockReload then shows the updated lists.
                            clearStockpage();
                            grdrStockReload();
                            // Focus goes to the first combo when it is the Uid box; otherwise it
                            // goes to the item name combo at itemnameboxnumber.
                            if (cboxStock[0].Name == "Uid")
                            {
                                ((UIElement)cboxStock[0]).Focus();
                            }
                            else
                            {
                                ((UIElement)cboxStock[itemnameboxnumber]).Focus();
                            }
                        }
                    }
                }
            }
            // This runs after a successful add and after failed validation. The early returns
            // above skip it.
            calculate();
            original_rate = "";
            // The rate box is cleared only after validation passed. An index of 0 counts as no
            // rate box, so box 0 is never cleared.
            if (chk && rateboxnumber != 0)
            {
                txtStock[rateboxnumber].Text = "";
            }
            chkIncGST.IsChecked = false;
        }
        /// <summary>
        /// Finds each text box's and each combo's row in txtnameStock by column 0. When column 2 is
        /// "t", empty text is refused. The first empty required field shows a message and returns
        /// false. Controls with no matching row are not checked.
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
                        // Only the first row naming the control is used.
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
                        break;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Sets each display row's Sr_No to its grid position counted from 1; the first row shows
        /// "1".
        /// </summary>
        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            int index = e.Row.GetIndex();
            index = index + 1;
            vw_SR_tran it = e.Row.Item as vw_SR_tran;
            if (it != null)
                it.Sr_No = index.ToString();
        }
        /// <summary>
        /// Looks up item masters whose Uid equals grdId and copies the values of each match into
        /// the stock controls. A non-empty grdId with no match offers to add a new item and focuses
        /// the first combo. With no match, the loop below does nothing.
        /// </summary>
        private void fillSingleItemStock(string grdId)
        {
            var db_list = new KDEDBContext(PropGetSet.Server);
            var itembind = db_list.item_master_tbl.Where(r => r.Uid == grdId);

            if (grdId != "")
            {
                if (itembind.Count() == 0)
                {
                    if (System.Windows.MessageBox.Show("Invalid Item. Do you want to add new item?",
                                      "Warning", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                    {
                        PropGetSet.FromMain = 1;
                        hypAddNewItem_Click(null, null);
                    }
                    cboxStock[0].Focus();
                }
            }
            foreach (item_master_tbl itemMaster in itembind.ToList())
            {
                // Holds the index of the text box named base_rate. A value of 0 also means not
                // found, so a base_rate box at index 0 is never auto-filled.
                int new_rate = 0;
                for (int i = 0; i < countTxtStockController; i++)
                {
                    PropertyInfo[] properties = itemMaster.GetType().GetProperties();

                    foreach (PropertyInfo p in properties)
                    {
                        if (txtStock[i].Name == "base_rate")
                        {
                            new_rate = i;
                        }
                        if (txtStock[i].Name == p.Name)
                        {
                            // Any text box named like an item master property receives that
                            // property's value as text.
                            txtStock[i].Text = Convert.ToString(p.GetValue(itemMaster));
                        }
                    }
                }
                // With an account selected, the rate comes from base_rate on the last row of that
                // account's sales lines for this item. If there is no such row, or no account is
                // selected, it falls back to Credit_Sale_Rate.
                if (new_rate != 0)
                {
                    if (this.cmb_account_no.SelectedIndex != -1)
                    {
                        long account_id = (cmb_account_no.SelectedValue as vw_ac_account_master).id;
                        // Sales lines are tied to an account through their sales master row,
                        // joined on sales_master_id.
                        var salesHistory = from s in vm.sales_tran_tbl
                                      join m in vm.sales_tran_main_tbl on s.sales_master_id equals m.id
                                      where m.account_id == account_id && s.Name == itemMaster.id
                                      select s;
                        var History_to_auto_fill = salesHistory.ToList().LastOrDefault();

                        if (History_to_auto_fill != null)
                        {
                            txtStock[new_rate].Text = Convert.ToString(History_to_auto_fill.base_rate);
                        }
                        else
                        {
                            txtStock[new_rate].Text = Convert.ToString(itemMaster.Credit_Sale_Rate);
                        }
                    }
                    else
                    {
                        txtStock[new_rate].Text = Convert.ToString(itemMaster.Credit_Sale_Rate);
                    }
                }
                for (int i = 0; i < countCmbStockController; i++)
                {
                    PropertyInfo[] properties = itemMaster.GetType().GetProperties();
                    foreach (PropertyInfo p in properties)
                    {
                        if (cboxStock[i].Name == p.Name)
                        {
                            string v = "";
                            // Clearing first drops any typed text so the new selection is not
                            // mixed with it.
                            if (cboxStock[i].Text != "")
                            {
                                cboxStock[i].Text = "";
                                cboxStock[i].SelectedIndex = -1;
                            }
                            // The Name and Uid combos are both set from the item's first reflected
                            // property rather than from a property of their own name.
                            if (p.Name == "Name")
                            {
                                v = Convert.ToString(properties[0].GetValue(itemMaster));
                                cboxStock[i].SelectedValue = v;
                            }
                            else if (p.Name == "Uid")
                            {
                                v = Convert.ToString(properties[0].GetValue(itemMaster));
                                cboxStock[i].SelectedValue = v;
                            }
                            else
                            {
                                v = Convert.ToString(p.GetValue(itemMaster));
                                cboxStock[i].SelectedValue = v;
                            }

                            // For cmbDummy lists, the index is set to the entry whose id text
                            // equals v. When nothing matches, IndexOf(null) gives -1 and the
                            // selection is cleared.
                            var ik = cboxStock[i].ItemsSource as List<cmbDummy>;
                            if (ik != null)
                            {
                                var gi = ik.FirstOrDefault(r => r.id.ToString() == v);
                                cboxStock[i].SelectedIndex = ik.IndexOf(gi);
                            }
                        }
                    }
                }
                for (int i = 0; i < countDateStockController; i++)
                {
                    foreach (PropertyInfo p in itemMaster.GetType().GetProperties())
                    {
                        // Dates are set only when the property's text form is non-empty; empty
                        // values leave the picker unchanged.
                        if (dpStock[i].Name == p.Name && Convert.ToString(p.GetValue(itemMaster)) != "")
                        {
                            dpStock[i].SelectedDate = Convert.ToDateTime(p.GetValue(itemMaster));
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Loads the line with id grdId from a new context and from the pending SR list into the
        /// controls. This is the reverse of the control-to-row step in btnadd_Click.
        /// </summary>
        private void fillSingleDataStock(long grdId)
        {
            var itembind = new KDEDBContext(PropGetSet.Server).SR_tran_tbl.Where(r => r.id == grdId).ToList();
            // Union removes duplicates by the type's default equality. If both sources still yield
            // a row, each is written to the controls in turn and the later row's values remain.
            itembind = itembind.Union(SR.Where(r => r.id == grdId)).ToList();
            foreach (SR_tran_tbl line in itembind)
            {
                for (int i = 0; i < countTxtStockController; i++)
                {
                    PropertyInfo[] properties = line.GetType().GetProperties();
                    foreach (PropertyInfo p in properties)
                    {
                        if (txtStock[i].Name == p.Name)
                        {
                            txtStock[i].Text = Convert.ToString(p.GetValue(line));
                        }
                    }
                }
                for (int i = 0; i < countCmbStockController; i++)
                {
                    PropertyInfo[] properties = line.GetType().GetProperties();
                    foreach (PropertyInfo p in properties)
                    {
                        if (cboxStock[i].Name == p.Name)
                        {
                            string v = "";
                            if (cboxStock[i].Text != "")
                            {
                                cboxStock[i].Text = "";
                                cboxStock[i].SelectedIndex = -1;
                            }
                            // The Name and Uid combos both take the line's Name value.
                            if (p.Name == "Name")
                            {
                                v = Convert.ToString(line.Name);
                                cboxStock[i].SelectedValue = v;
                            }
                            else if (p.Name == "Uid")
                            {
                                v = Convert.ToString(line.Name);
                                cboxStock[i].SelectedValue = v;
                            }
                            else
                            {
                                // Other combos are set only for a non-empty value. Otherwise v
                                // stays "", and the list lookup below clears the selection unless
                                // some entry's id is "".
                                if (Convert.ToString(p.GetValue(line)) != "")
                                {
                                    v = Convert.ToString(p.GetValue(line));
                                    cboxStock[i].SelectedValue = v;
                                }
                            }

                            var ik = cboxStock[i].ItemsSource as List<cmbDummy>;
                            if (ik != null)
                            {
                                var gi = ik.FirstOrDefault(r => r.id.ToString() == v);
                                cboxStock[i].SelectedIndex = ik.IndexOf(gi);
                            }
                        }
                    }
                }
                for (int i = 0; i < countDateStockController; i++)
                {
                    PropertyInfo[] properties = line.GetType().GetProperties();
                    foreach (PropertyInfo p in properties)
                    {
                        // A date picker is set only when the line's value is non-empty, so a null
                        // date leaves the picker as it was.
                        if (dpStock[i].Name == p.Name && Convert.ToString(p.GetValue(line)) != "")
                        {
                            dpStock[i].SelectedDate = Convert.ToDateTime(p.GetValue(line));
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Resets every control whose name matches an SR_tran_tbl property and empties the edit id,
        /// so the form is ready for a new line.
        /// </summary>
        private void clearStockpage()
        {
            SR_tran_tbl its = new SR_tran_tbl();
            PropertyInfo[] properties = its.GetType().GetProperties();
            foreach (PropertyInfo p in properties)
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
                        // Setting the index to -1 and then the text to "" clears both the
                        // selection and any typed text.
                        cboxStock[i].SelectedIndex = -1;
                        cboxStock[i].Text = "";
                        // godown and location go back to their first entry instead of staying
                        // empty, matching ReloadAllCmbForStock.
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
                    if (dpStock[i].Name == p.Name)
                    {
                        dpStock[i].SelectedDate = null;
                    }
                }
            }
            txtitemstockid.Text = "";
        }
        /// <summary>
        /// Rebuilds every combo's list from a new context. Each "cmb" row of controllertypeStock
        /// maps to the next combo in cboxStock, so the two must be in the same order. A null table
        /// still advances s, which keeps the later combos aligned.
        /// </summary>
        private void ReloadAllCmbForStock()
        {
            var vm = new KDEDBContext(PropGetSet.Server);
            int s = 0;
            for (int i = 0; i < controllertypeStock.GetLength(0); i++)
            {
                if (controllertypeStock[i, 0] == "cmb")
                {
                    string a = controllertypeStock[i, 1];
                    // Column 1 of the row names the table that GetTable loads.
                    var emp_list2 = vm.GetTable(a);
                    if (emp_list2 != null)
                    {
                        cboxStock[s].ItemsSource = emp_list2.ToList();
                        if (cboxStock[s].Name == "godown")
                        {
                            cboxStock[s].SelectedIndex = 0;
                        }
                        if (cboxStock[s].Name == "location")
                        {
                            cboxStock[s].SelectedIndex = 0;
                        }
                        s++;
                    }
                    else
                    {
                        s++;
                    }
                }
            }
        }
        /// <summary>
        /// Opens the pull-item popup modally; ShowDialog blocks until it closes, and its result is
        /// not read.
        /// </summary>
        private void hypPullOrder_Click(object sender, RoutedEventArgs e)
        {
            Popup.PullItemPopup pul = new PullItemPopup();
            pul.ShowDialog();
        }

        /// <summary>
        /// Keeps Sr_No and any column named in txtnameStock column 0, using the label at the same
        /// index as its header. The id column is hidden but still goes through the lookup, so it is
        /// dropped unless txtnameStock lists it. Every other column is cancelled.
        /// </summary>
        private void grdstockdetail_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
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
            bool flag = false;
            for (int i = 0; i < txtnameStock.GetLength(0); i++)
            {
                if (txtnameStock[i, 0] == e.PropertyName)
                {
                    flag = true;
                    e.Column.Header = labelnameStock[i];
                    // txtnameStock and controllertypeStock share row indexes. A "date" row shows
                    // its value as day/month/year, for example 05/03/2024.
                    if (controllertypeStock[i, 0] == "date")
                    {
                        (e.Column as DataGridTextColumn).Binding.StringFormat = "dd/MM/yyyy";
                    }
                }
            }
            if (flag == false)
            {
                e.Cancel = true;
            }
        }
    }
}
