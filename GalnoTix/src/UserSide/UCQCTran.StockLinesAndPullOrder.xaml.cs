/*
 * Handles the stock-line part of a QC transaction screen: it validates the line's input controls,
 * copies their values by reflection into a QC_tran_tbl record and a matching vw_QC_tran grid row,
 * and keeps both in the pending QC and vw_QC lists. Controls are matched to model properties by
 * control Name, using the parallel arrays txtStock, cboxStock and dpStock, together with the
 * txtnameStock and controllertypeStock metadata. A save runs valiStock, resolves combo box ids,
 * builds or finds the record, then calls clearStockpage, ReloadAllCmbForStock when needed, and
 * grdrStockReload. The fill methods push an item master or an existing line back into the same
 * controls. The grid column handler shows only the columns named in the metadata.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using GalnoTix.model;
using System.Windows.Threading;
using GalnoTix.Popup;
using Syncfusion.UI.Xaml.Grid;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCQCTran.xaml
    /// </summary>
    public partial class UCQCTran:UserControl
    {
        /// <summary>
        /// Saves the line typed into the stock controls, either as a new pending line or onto the
        /// line whose id is in txtitemstockid.
        /// </summary>
        private void btnadd_Click(object sender, RoutedEventArgs e)
        {

            bool valid = valiStock();
            if (valid)
            {
                // Stops without saving when StockEntry.Numbers returns false for the text boxes.
                if (!StockEntry.Numbers(typeof(QC_tran_tbl), txtStock, countTxtStockController))
                    return;
                KDEDBContext context = new KDEDBContext(PropGetSet.Server);
                // One row per combo box: column 0 holds the resolved id as a string and column 1
                // holds the control name, so the reflection loop below can match it to a property.
                string[,] comboBoxForeignKeyId = new string[countCmbStockController, 2];
                var selectedValue = cboxStock[0].SelectedValue;

                for (int i = 0; i < countCmbStockController; i++)
                {
                    selectedValue = cboxStock[i].SelectedValue;
                    // Text with no SelectedValue means the user typed a value that is not in the
                    // list.
                    if (cboxStock[i].Text != "" && selectedValue == null)
                    {
                        // An unknown item is never created here; the user may open the add-item
                        // form, and the save stops either way.
                        if (cboxStock[i].Name == "Name")
                        {
                            if (System.Windows.MessageBox.Show("Invalid Item. Do you want to add new item?", "Warning", System.Windows.MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                            {
                                PropGetSet.FromMain = 1;
                                hypAddNewItem_Click(null, null);
                            }
                            cboxStock[i].Focus();
                            return;
                        }
                        else if (cboxStock[i].Name == "location")
                        {
                            // For a new location, cmbInsertNewEntry adds the typed text to the
                            // lookup table, and its return value becomes the foreign key. The flag
                            // makes the combo lists reload after the save so the new entry
                            // appears.
                            comboBoxForeignKeyId[i, 0] = context.cmbInsertNewEntry(cmbtablenameStock[i], cboxStock[i].Text).ToString();
                            comboBoxForeignKeyId[i, 1] = cboxStock[i].Name;
                            flag_reloadpage_stock = true;
                        }
                        else if (cboxStock[i].Name == "godown")
                        {
                            comboBoxForeignKeyId[i, 0] = context.cmbInsertNewEntry(cmbtablenameStock[i], cboxStock[i].Text).ToString();
                            comboBoxForeignKeyId[i, 1] = cboxStock[i].Name;
                            flag_reloadpage_stock = true;
                        }
                        else
                        {
                            // Any other combo box with typed but unmatched text blocks the save.
                            MessageBox.Show("Invalid " + cboxStock[i].Name);
                            return;
                        }
                    }
                    else
                    {
                        comboBoxForeignKeyId[i, 0] = Convert.ToString(selectedValue);
                        comboBoxForeignKeyId[i, 1] = cboxStock[i].Name;
                    }
                }

                long itemstockid = 0;
                QC_tran_tbl stock;
                vw_QC_tran stock_v;
                // An empty hidden id means a new line, and a non-empty one means an edit.
                if (txtitemstockid.Text == "")
                {
                    stock = new QC_tran_tbl();
                    stock_v = new vw_QC_tran();
                    long v1 = 0;
                    long v2 = 0;
                    // The new id adds the saved maximum and the pending maximum, plus one. With a
                    // saved maximum of 40 and a pending maximum of 3, the new id is 44.
                    if (vm.vw_QC_tran.Count() != 0) v1 = vm.vw_QC_tran.Max(r => r.id);
                    if (vw_QC.Count() != 0) v2 = vw_QC.Max(r => r.id);

                    stock.id = v1 + v2 + 1;
                    stock_v.id = stock.id;
                }
                else
                {
                    itemstockid = Convert.ToInt64(txtitemstockid.Text.Trim());
                    // The edit target is looked for among the view model's saved lines first, and
                    // then among the pending lines in QC and vw_QC.
                    stock = vm.QC_tran_tbl.FirstOrDefault(u => u.id == itemstockid);
                    if (stock != null)
                    {
                        stock_v = vm.vw_QC_tran.FirstOrDefault(u => u.id == itemstockid);
                    }
                    else
                    {
                        stock = QC.FirstOrDefault(r => r.id == itemstockid);
                        stock_v = vw_QC.FirstOrDefault(r => r.id == itemstockid);
                    }
                }
                PropertyInfo[] propertyInfo1 = stock.GetType().GetProperties();
                foreach (PropertyInfo pi1 in propertyInfo1)
                {
                    // The type is compared as its full name string, so a property whose type is
                    // not string, UInt64, Int64 or Decimal (or the nullable forms) gets no value
                    // from a text box.
                    String type = pi1.PropertyType.ToString();
                    for (int i = 0; i < countTxtStockController; i++)
                    {
                        if (txtStock[i].Name == pi1.Name)
                        {

                            // Each text value goes into both the record and the grid row, on the
                            // property of the same name.
                            if (type == "System.String" || type == "System.Nullable`1[System.String]")
                            {
                                pi1.SetValue(stock, txtStock[i].Text);
                                stock_v.GetType().GetProperties().FirstOrDefault(r => r.Name == pi1.Name).SetValue(stock_v, txtStock[i].Text);
                            }
                            if (type == "System.Nullable`1[System.UInt64]" || type == "System.UInt64")
                            {
                                // An empty text box is stored as 0, not null. Text that is not a
                                // number makes Convert throw here.
                                pi1.SetValue(stock, txtStock[i].Text == "" ? 0 : Convert.ToUInt64(txtStock[i].Text));
                                stock_v.GetType().GetProperties().FirstOrDefault(r => r.Name == pi1.Name).SetValue(stock_v, txtStock[i].Text == "" ? 0 : Convert.ToUInt64(txtStock[i].Text));
                            }
                            if (type == "System.Nullable`1[System.Int64]" || type == "System.Int64")
                            {
                                pi1.SetValue(stock, txtStock[i].Text == "" ? 0 : Convert.ToInt64(txtStock[i].Text));
                                stock_v.GetType().GetProperties().FirstOrDefault(r => r.Name == pi1.Name).SetValue(stock_v, txtStock[i].Text == "" ? 0 : Convert.ToInt64(txtStock[i].Text));
                            }
                            if (type == "System.Nullable`1[System.Decimal]" || type == "System.Decimal")
                            {
                                pi1.SetValue(stock, txtStock[i].Text == "" ? 0 : Convert.ToDecimal(txtStock[i].Text));
                                stock_v.GetType().GetProperties().FirstOrDefault(r => r.Name == pi1.Name).SetValue(stock_v, txtStock[i].Text == "" ? 0 : Convert.ToDecimal(txtStock[i].Text));
                            }

                        }



                    }
                    for (int i = 0; i < comboBoxForeignKeyId.GetLength(0); i++)
                    {
                        if (comboBoxForeignKeyId[i, 1] == pi1.Name)
                        {
                            if (type == "System.String" || type == "System.Nullable`1[System.String]")
                            {
                                // The record gets the resolved id, converted to the property's
                                // type, with an empty id stored as 0.
                                pi1.SetValue(stock, comboBoxForeignKeyId[i, 0]);
                            }
                            if (type == "System.Nullable`1[System.UInt64]" || type == "System.UInt64")
                            {
                                pi1.SetValue(stock, comboBoxForeignKeyId[i, 0] == "" ? 0 : Convert.ToUInt64(comboBoxForeignKeyId[i, 0]));
                            }
                            if (type == "System.Nullable`1[System.Int64]" || type == "System.Int64")
                            {
                                pi1.SetValue(stock, comboBoxForeignKeyId[i, 0] == "" ? 0 : Convert.ToInt64(comboBoxForeignKeyId[i, 0]));
                            }
                            if (type == "System.Nullable`1[System.Decimal]" || type == "System.Decimal")
                            {
                                pi1.SetValue(stock, comboBoxForeignKeyId[i, 0] == "" ? 0 : Convert.ToDecimal(comboBoxForeignKeyId[i, 0]));
                            }
                            // The grid row gets the combo box's display text, not the id, so the
                            // grid shows names while the record keeps keys.
                            stock_v.GetType().GetProperties().FirstOrDefault(r => r.Name == pi1.Name).SetValue(stock_v, cboxStock[i].Text);
                        }

                    }
                    for (int i = 0; i < countDateStockController; i++)
                    {
                        if (dpStock[i].Name == pi1.Name)
                        {
                            // A cleared date picker stores null in both objects, and a chosen date
                            // stores its value.
                            if (dpStock[i].SelectedDate == null)
                            {
                                dpStock[i].SelectedDate = null;
                                stock_v.GetType().GetProperties().FirstOrDefault(r => r.Name == pi1.Name).SetValue(stock_v, dpStock[i].SelectedDate);
                                pi1.SetValue(stock, dpStock[i].SelectedDate);
                            }
                            else
                            {
                                stock_v.GetType().GetProperties().FirstOrDefault(r => r.Name == pi1.Name).SetValue(stock_v, dpStock[i].SelectedDate.Value);
                                pi1.SetValue(stock, dpStock[i].SelectedDate.Value);

                            }
                        }
                    }
                }
                // The creating user and a status of 0 are set on every save, whether new or
                // edited.
                stock.creater_user_id = PropGetSet.UserId;
                stock.status = 0;
                if (txtitemstockid.Text == "")
                {

                    // A new line is added to this method's local context and also to the pending
                    // QC and vw_QC lists that feed the grid.
                    context.QC_tran_tbl.Add(stock);
                    QC.Add(stock);
                    vw_QC.Add(stock_v);
                }
                else
                {

                    // On edit, the new values are copied onto the pending objects, if any, so the
                    // grid's instances are updated in place rather than replaced.
                    var pending_view = vw_QC.FirstOrDefault(r => r.id == itemstockid);
                    if (pending_view != null)
                    {
                        PropGetSet.CopyPropertyValues(stock_v, pending_view);
                    }
                    var pending_line = QC.FirstOrDefault(r => r.id == itemstockid);
                    if (pending_line != null)
                    {
                        PropGetSet.CopyPropertyValues(stock, pending_line);
                    }
                }

                // Combo sources are reloaded only when a location or godown entry was inserted
                // during this save.
                if (flag_reloadpage_stock)
                {
                    ReloadAllCmbForStock();
                    flag_reloadpage_stock = false;
                }
                // Clearing also empties txtitemstockid, so the next save is treated as a new line.
                clearStockpage();

                grdrStockReload();

                // Focus returns to the first combo box when it is the Uid box, and otherwise to
                // the box at itemnameboxnumber.
                if (cboxStock[0].Name == "Uid")
                {
                    cboxStock[0].Focus();
                }
                else
                {
                    cboxStock[itemnameboxnumber].Focus();
                }

            }
            // These steps run even when validation failed: totals are recalculated, the original
            // rate is reset and the GST tick box is cleared. The rate box is emptied only after a
            // valid save, and not when it is box 0.
            calculate();
            original_rate = "";
            if (valid && rateboxnumber != 0)
            {
                txtStock[rateboxnumber].Text = "";
            }
            chkIncGST.IsChecked = false;
        }

        /// <summary>
        /// Returns false and shows a message at the first required control left empty. Text boxes
        /// are checked before combo boxes.
        /// </summary>
        private bool valiStock()
        {
            for (int i = 0; i < countTxtStockController; i++)
            {
                for (int j = 0; j < txtnameStock.Length; j++)
                {
                    // A metadata row is found by control name in column 0. The value "t" in column
                    // 2 marks the field as required. The inner loop stops at the first matching
                    // row.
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

        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Shows a 1-based serial number, so the first row loaded displays "1". The number
            // comes from the row's current position as it loads.
            int rowIndex = e.Row.GetIndex() + 1;
            vw_QC_tran item = e.Row.Item as vw_QC_tran;
            if (item != null)
                item.Sr_No = rowIndex.ToString();
        }

        /// <summary>
        /// Fills the stock controls from the item master row whose Uid equals grdId, for example
        /// after an item is picked.
        /// </summary>
        private void fillSingleItemStock(string grdId)
        {
            var ress = new KDEDBContext(PropGetSet.Server).item_master_tbl.Where(r => r.Uid == grdId);
            // An empty id does not prompt. An unknown id offers to open the add-item form, and the
            // loop below then has no rows to copy.
            if (grdId != "" && ress.Count() == 0)
            {
                if (System.Windows.MessageBox.Show("Invalid Item. Do you want to add new item?", "Warning", System.Windows.MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    PropGetSet.FromMain = 1;
                    hypAddNewItem_Click(null, null);
                }
                cboxStock[0].Focus();
            }
            int baserate_box = 0;
            foreach (item_master_tbl item in ress.ToList())
            {
                for (int i = 0; i < countTxtStockController; i++)
                {
                    foreach (PropertyInfo pro in item.GetType().GetProperties())
                    {
                        // Records the position of the base_rate text box. Position 0 counts as not
                        // found, so a base_rate box at index 0 is never given Pur_Rate.
                        if (txtStock[i].Name == "base_rate")
                        {
                            baserate_box = i;
                        }
                        if (txtStock[i].Name == pro.Name)
                        {
                            txtStock[i].Text = Convert.ToString(pro.GetValue(item));
                        }
                    }
                }
                if (baserate_box != 0)
                {
                    // Overwrites whatever the property copy put into base_rate with the item's
                    // purchase rate.
                    txtStock[baserate_box].Text = Convert.ToString(item.Pur_Rate);
                }
                for (int i = 0; i < countCmbStockController; i++)
                {
                    PropertyInfo[] propertyInfo = item.GetType().GetProperties();
                    foreach (PropertyInfo pro in propertyInfo)
                    {
                        if (cboxStock[i].Name == pro.Name)
                        {
                            String val = "";
                            if (cboxStock[i].Text != "")
                            {
                                // The combo box is reset before a new value is set, so text from
                                // the previous item does not stay.
                                cboxStock[i].Text = "";
                                cboxStock[i].SelectedIndex = -1;
                            }
                            if (pro.Name == "Name")
                            {
                                // For the Name and Uid boxes, the value used is the first property
                                // that GetProperties returns on the item, not the property of the
                                // same name.
                                val = Convert.ToString(propertyInfo[0].GetValue(item));
                                cboxStock[i].SelectedValue = (val);
                            }
                            else if (pro.Name == "Uid")
                            {
                                val = Convert.ToString(propertyInfo[0].GetValue(item));
                                cboxStock[i].SelectedValue = (val);
                            }
                            else
                            {
                                val = Convert.ToString(pro.GetValue(item));
                                cboxStock[i].SelectedValue = (val);
                            }
                            // When the source is a cmbDummy list, the selected index is also set
                            // by matching the id's string form. With no match, IndexOf returns -1
                            // and the selection is cleared.
                            var itemSource = cboxStock[i].ItemsSource as List<cmbDummy>;
                            if (itemSource != null)
                            {
                                var selecteditem = itemSource.FirstOrDefault(r => r.id.ToString() == val);
                                cboxStock[i].SelectedIndex = itemSource.IndexOf(selecteditem);
                            }

                        }
                    }

                }

                for (int i = 0; i < countDateStockController; i++)
                {
                    foreach (PropertyInfo pro in item.GetType().GetProperties())
                    {
                        if (dpStock[i].Name == pro.Name)
                        {
                            // A null date gives an empty string here, so the picker keeps its
                            // current date instead of being cleared.
                            if (Convert.ToString(pro.GetValue(item)) != "")
                            {
                                dpStock[i].SelectedDate = Convert.ToDateTime(pro.GetValue(item));
                            }
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Loads one line, found by id, from both the database and the pending QC list, and fills
        /// the stock controls with it.
        /// </summary>
        private void fillSingleDataStock(Int64 grdId)
        {
            // The saved and pending results are merged with Union, so a line can come from either
            // source. Each matching line is written to the controls in turn, and the last one
            // wins.
            var result = new KDEDBContext(PropGetSet.Server).QC_tran_tbl.Where(r => r.id == grdId).ToList().Union(QC.ToList().Where(r => r.id == grdId));
            foreach (QC_tran_tbl line in result.ToList())
            {



                for (int i = 0; i < countTxtStockController; i++)
                {
                    foreach (PropertyInfo pro in line.GetType().GetProperties())
                    {
                        if (txtStock[i].Name == pro.Name)
                        {
                            txtStock[i].Text = Convert.ToString(pro.GetValue(line));
                        }

                    }
                }


                for (int i = 0; i < countCmbStockController; i++)
                {
                    foreach (PropertyInfo pro in line.GetType().GetProperties())
                    {
                        if (cboxStock[i].Name == pro.Name)
                        {
                            String val = "";
                            if (cboxStock[i].Text != "")
                            {
                                cboxStock[i].Text = "";
                                cboxStock[i].SelectedIndex = -1;
                            }
                            if (pro.Name == "Name")
                            {
                                // Both the Name and the Uid boxes are given the line's Name value
                                // as their SelectedValue.
                                val = Convert.ToString(line.Name);
                                cboxStock[i].SelectedValue = (val);
                            }
                            else if (pro.Name == "Uid")
                            {
                                val = Convert.ToString(line.Name);
                                cboxStock[i].SelectedValue = (val);
                            }
                            else if (Convert.ToString(pro.GetValue(line)) != "")
                            {
                                val = Convert.ToString(pro.GetValue(line));
                                cboxStock[i].SelectedValue = (val);
                            }
                            // Matches the value to a cmbDummy id to set the index as well. With no
                            // match, the index is -1.
                            var itemSource = cboxStock[i].ItemsSource as List<cmbDummy>;
                            if (itemSource != null)
                            {
                                var selecteditem = itemSource.FirstOrDefault(r => r.id.ToString() == val);
                                cboxStock[i].SelectedIndex = itemSource.IndexOf(selecteditem);
                            }
                        }
                    }
                }
                for (int i = 0; i < countDateStockController; i++)
                {
                    foreach (PropertyInfo pro in line.GetType().GetProperties())
                    {
                        if (dpStock[i].Name == pro.Name)
                        {
                            // Dates are only set when the value is not empty, so the picker is not
                            // cleared for a null date.
                            if (Convert.ToString(pro.GetValue(line)) != "")
                            {
                                dpStock[i].SelectedDate = Convert.ToDateTime(pro.GetValue(line));
                            }
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Empties every stock control whose name matches a QC_tran_tbl property.
        /// </summary>
        private void clearStockpage()
        {
            QC_tran_tbl post = new QC_tran_tbl();

            foreach (PropertyInfo pro in post.GetType().GetProperties())
            {

                for (int i = 0; i < countTxtStockController; i++)
                {
                    if (txtStock[i].Name == pro.Name)
                    {
                        txtStock[i].Text = "";
                    }
                }
                for (int i = 0; i < countCmbStockController; i++)
                {
                    if (cboxStock[i].Name == pro.Name)
                    {
                        cboxStock[i].SelectedIndex = -1;
                        cboxStock[i].Text = "";
                        // Godown and location go back to their first list entry instead of staying
                        // empty, so they always have a default.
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
                    if (dpStock[i].Name == pro.Name)
                    {
                        dpStock[i].SelectedDate = null;

                    }
                }
            }
            // Clearing the hidden id puts the form back into new-line mode.
            txtitemstockid.Text = "";

        }

        /// <summary>
        /// Rebinds each stock combo box to its lookup table, in the order the boxes appear in
        /// controllertypeStock.
        /// </summary>
        private void ReloadAllCmbForStock()
        {
            KDEDBContext context = new KDEDBContext(PropGetSet.Server);
            // k counts only the "cmb" rows, so it is the index into cboxStock. The controls must
            // be in the same order as the combo rows in the metadata.
            int k = 0;
            for (int i = 0; i < controllertypeStock.GetLength(0); i++)
            {
                if (controllertypeStock[i, 0] == "cmb")
                {
                    string tablename = controllertypeStock[i, 1];

                    var ress = context.GetTable(tablename);
                    if (ress == null)
                    {
                        // When GetTable returns null, k still moves on, so the later boxes stay
                        // lined up with their tables, and that box keeps its old source.
                        k++;
                    }
                    else
                    {
                        cboxStock[k].ItemsSource = ress.ToList();
                        // After a reload, godown and location select their first entry, as
                        // clearStockpage does.
                        if (cboxStock[k].Name == "godown")
                        {
                            cboxStock[k].SelectedIndex = 0;
                        }
                        if (cboxStock[k].Name == "location")
                        {
                            cboxStock[k].SelectedIndex = 0;
                        }
                        k++;
                    }

                }
            }
        }



        private void hypPullOrder_Click(object sender, RoutedEventArgs e)
        {
            // ShowDialog shows the pull-order popup as a modal window and waits until it is
            // closed.
            PullItemPopup popup = new PullItemPopup();
            popup.ShowDialog();
        }

        /// <summary>
        /// Keeps only the generated grid columns listed in the stock metadata, and gives them the
        /// headers from labelnameStock.
        /// </summary>
        private void grdstockdetail_AutoGeneratingColumn(object sender, System.Windows.Controls.DataGridAutoGeneratingColumnEventArgs e)
        {
            if (e.PropertyName.ToString() == "id")
            {
                // The id column is hidden, but it still goes through the metadata lookup below, so
                // it is kept only if txtnameStock lists it.
                e.Column.Visibility = System.Windows.Visibility.Hidden;
                e.Cancel = false;
            }
            if (e.PropertyName.ToString() == "Sr_No")
            {
                // The serial number column is always kept and skips the lookup.
                e.Cancel = false;
                return;
            }

            Boolean isFound = false;
            for (int i = 0; i < txtnameStock.GetLength(0); i++)
            {
                if (txtnameStock[i, 0] == e.PropertyName)
                {
                    isFound = true;
                    // The header comes from the label array at the same row index as the name
                    // metadata.
                    e.Column.Header = labelnameStock[i];
                    // Date columns show day/month/year. The cast assumes the generated column is a
                    // DataGridTextColumn.
                    if (controllertypeStock[i, 0] == "date")
                    {
                        ((e.Column as System.Windows.Controls.DataGridTextColumn)).Binding.StringFormat = "dd/MM/yyyy";
                    }
                }
            }
            if (!isFound)
            {
                // Properties that are not in the metadata get no column.
                e.Cancel = true;
            }
        }
    }
}
