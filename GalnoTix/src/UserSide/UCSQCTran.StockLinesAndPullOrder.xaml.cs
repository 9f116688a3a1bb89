/*
 * Handles the stock-line part of an entry screen: validating and saving lines typed into arrays of
 * text boxes, combo boxes and date pickers, loading an item or an existing line back into those
 * controls, clearing them, and setting up the grid that lists the lines. Controls are tied to
 * entity properties only by matching each control's Name to a property name through reflection, so
 * renaming a control or a property drops that field without any error. New lines are added to the
 * SQC and vw_SQC lists, and edits are copied onto their entries, after which grdrStockReload is
 * called. Saving clears the form and refocuses the item box. The grid's columns are filtered and
 * labelled from txtnameStock, labelnameStock and controllertypeStock, whose rows line up by index.
 */
using GalnoTix.model;
using GalnoTix.Popup;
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
    /// <summary>
    /// Interaction logic for UCSQCTran.xaml
    /// </summary>
    public partial class UCSQCTran : UserControl
    {
      #region Stock

        /// <summary>
        /// Saves the form as a stock line. After the required-field check and StockEntry.Numbers,
        /// each combo is turned into a value, the line object is created or found, and reflection
        /// copies text, combo and date values into both the table row and its view row before the
        /// form is reset. An empty txtitemstockid means a new line; otherwise it holds the id of
        /// the line being edited. The closing steps after the main block run even when the
        /// required-field check fails, but the early returns inside it skip them.
        /// </summary>
        private void btnadd_Click(object sender, RoutedEventArgs e)
        {
            bool flag_sales = valiStock();
            if (flag_sales)
            {
                // If this check returns false the click ends before any combo is read or any line
                // is built, so nothing is added or changed.
                if (!StockEntry.Numbers(typeof(SQC_tran_tbl), txtStock, countTxtStockController))
                    return;
                KDEDBContext context = new KDEDBContext(PropGetSet.Server);
                //extra code for combo insert
                string[,] obj = new string[countCmbStockController, 2];
                object cbovalue = cboxStock[0].SelectedValue;
                // Row i of obj mirrors combo i: column 0 holds the value to store and column 1 the
                // combo's Name, which is later matched against property names.
                for (int i = 0; i < countCmbStockController; i++)
                {
                    cbovalue = cboxStock[i].SelectedValue;
                    // Typed text with no selected value is treated as an entry that is not in the
                    // list; a combo with an intact selection takes the else branch below.
                    if (cboxStock[i].Text != "" && cbovalue == null)
                    {
                        // An unknown item is never created here. The user may open the add-item
                        // screen, and the click ends either way, so the line is not saved
                        // half-filled.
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
                            // For location and godown the typed text is inserted into the table
                            // listed for this combo, and whatever cmbInsertNewEntry returns is
                            // stored as text in place of a picked value. The flag makes the combos
                            // reload after saving so the new entry can appear in them.
                            obj[i, 0] = context.cmbInsertNewEntry(cmbtablenameStock[i], cboxStock[i].Text).ToString();
                            obj[i, 1] = cboxStock[i].Name;
                            flag_reloadpage_stock = true;
                        }
                        else if (cboxStock[i].Name == "godown")
                        {
                            obj[i, 0] = context.cmbInsertNewEntry(cmbtablenameStock[i], cboxStock[i].Text).ToString();
                            obj[i, 1] = cboxStock[i].Name;
                            flag_reloadpage_stock = true;
                        }


                        else // any other unmatched entry is not valid
                        {
                            MessageBox.Show("Invalid " + cboxStock[i].Name);
                            return;
                        }

                    }
                    else //for cmb column like id and unit_id
                    {
                        // A selected value is stored as text. With no text and no selection,
                        // Convert.ToString of null gives an empty string, which the numeric
                        // branches below turn into 0.
                        obj[i, 0] = Convert.ToString(cbovalue);
                        obj[i, 1] = cboxStock[i].Name;
                    }
                }
                //end of extra code for combo insert
                long itemstockid = 0;
                SQC_tran_tbl vatStock;
                vw_SQC_tran vat_vw_Stock;
                if (txtitemstockid.Text == "")
                {

                    vatStock = new SQC_tran_tbl();
                    vat_vw_Stock = new vw_SQC_tran();
                    // The new id is the highest id in vm.vw_SQC_tran plus the highest in vw_SQC
                    // plus one, each maximum counting as 0 when its list is empty. For example,
                    // maxima of 40 and 42 give 83, and two empty lists give 1.
                    long max_id = 0;
                    long max_id_from_col = 0;
                    if (vm.vw_SQC_tran.Count() != 0)
                    {
                        max_id = vm.vw_SQC_tran.Max(r => r.id);
                    }
                    if (vw_SQC.Count() != 0)
                    {
                        max_id_from_col = vw_SQC.Max(r => r.id);
                    }
                    vatStock.id = max_id + max_id_from_col + 1;
                    vat_vw_Stock.id = vatStock.id;

                }
                else
                {
                    // The edited line is looked up in vm.SQC_tran_tbl first and, if it is absent
                    // there, in the SQC and vw_SQC lists that earlier clicks added to.
                    itemstockid = Convert.ToInt64(txtitemstockid.Text.Trim());
                    vatStock = vm.SQC_tran_tbl.FirstOrDefault(u => u.id == itemstockid);
                    if (vatStock != null)
                    {
                        vat_vw_Stock = vm.vw_SQC_tran.FirstOrDefault(u => u.id == itemstockid);
                    }
                    else
                    {
                        vatStock = SQC.FirstOrDefault(r => r.id == itemstockid);
                        vat_vw_Stock = vw_SQC.FirstOrDefault(r => r.id == itemstockid);
                    }
                }

                // Each property of the table row is matched by name against every text box, combo
                // row and date picker, and the view row's property of the same name gets the same
                // value. The type name picks the conversion, so a property whose type is none of
                // those listed gets nothing from a text box.
                PropertyInfo[] properties = vatStock.GetType().GetProperties();
                foreach (PropertyInfo prop in properties)
                {
                    string propertytype = prop.PropertyType.ToString();
                    for (int i = 0; i < countTxtStockController; i++)
                    {
                        if (txtStock[i].Name == prop.Name)
                        {
                           
                            // Both plain and nullable spellings are compared because
                            // PropertyType.ToString() gives "System.Int64" for long but
                            // "System.Nullable`1[System.Int64]" for long?.
                            if (propertytype == "System.String" || propertytype == "System.Nullable`1[System.String]")
                            {
                                prop.SetValue(vatStock, txtStock[i].Text);
                                vat_vw_Stock.GetType().GetProperties().FirstOrDefault(r => r.Name == prop.Name).SetValue(vat_vw_Stock, txtStock[i].Text);

                            }
                            //this concept to convert string to 'unit64' value and set into object if it's datatype uint64
                            if (propertytype == "System.Nullable`1[System.UInt64]" || propertytype == "System.UInt64")
                            {
                                
                                // Empty text becomes 0 rather than null. Text that is not a number
                                // is turned away before this point.
                                prop.SetValue(vatStock, txtStock[i].Text == "" ? Convert.ToUInt64(0) : Convert.ToUInt64(txtStock[i].Text));
                                vat_vw_Stock.GetType().GetProperties().FirstOrDefault(r => r.Name == prop.Name).SetValue(vat_vw_Stock, txtStock[i].Text == "" ? Convert.ToUInt64(0) : Convert.ToUInt64(txtStock[i].Text));

                            }
                            // For example, "12" becomes 12 and empty text becomes 0.
                            if (propertytype == "System.Nullable`1[System.Int64]" || propertytype == "System.Int64")
                            {
                                prop.SetValue(vatStock, txtStock[i].Text == "" ? Convert.ToInt64(0) : Convert.ToInt64(txtStock[i].Text));
                                vat_vw_Stock.GetType().GetProperties().FirstOrDefault(r => r.Name == prop.Name).SetValue(vat_vw_Stock, txtStock[i].Text == "" ? Convert.ToInt64(0) : Convert.ToInt64(txtStock[i].Text));

                            }
                            // Convert.ToDecimal parses with the current culture, so "12.5" reads
                            // as twelve and a half only where the decimal separator is a dot.
                            if (propertytype == "System.Nullable`1[System.Decimal]" || propertytype == "System.Decimal")
                            {
                                prop.SetValue(vatStock, txtStock[i].Text == "" ? Convert.ToDecimal(0) : Convert.ToDecimal(txtStock[i].Text));
                                vat_vw_Stock.GetType().GetProperties().FirstOrDefault(r => r.Name == prop.Name).SetValue(vat_vw_Stock, txtStock[i].Text == "" ? Convert.ToDecimal(0) : Convert.ToDecimal(txtStock[i].Text));

                            }
                        }


                    }
                    //this concept  used to pull cmb value from "obj" and value assign to vatStock based on object vatStock and obj index value comparison 
                    for (int i = 0; i < obj.GetLength(0); i++)
                    {   //object obj rows store value 
                        // The match is made on the combo Name saved in column 1, not on position,
                        // so the order of the combos need not follow the order of the properties.
                        if (obj[i, 1] == prop.Name)
                        {
                            if (propertytype == "System.String" || propertytype == "System.Nullable`1[System.String]")
                            {
                                prop.SetValue(vatStock, obj[i, 0]);

                            }
                            if (propertytype == "System.Nullable`1[System.UInt64]" || propertytype == "System.UInt64")
                            {
                                prop.SetValue(vatStock, obj[i, 0] == "" ? Convert.ToUInt64(0) : Convert.ToUInt64(obj[i, 0]));

                            }
                            if (propertytype == "System.Nullable`1[System.Int64]" || propertytype == "System.Int64")
                            {
                                prop.SetValue(vatStock, obj[i, 0] == "" ? Convert.ToInt64(0) : Convert.ToInt64(obj[i, 0]));

                            }
                            if (propertytype == "System.Nullable`1[System.Decimal]" || propertytype == "System.Decimal")
                            {
                                prop.SetValue(vatStock, obj[i, 0] == "" ? Convert.ToDecimal(0) : Convert.ToDecimal(obj[i, 0]));

                            }
                            // The view row receives the combo's visible text while the table row
                            // above receives the stored value, so the grid shows what the user saw
                            // in the combo. This uses cboxStock[i] with the same i as the obj row.
                            vat_vw_Stock.GetType().GetProperties().FirstOrDefault(r => r.Name == prop.Name).SetValue(vat_vw_Stock, cboxStock[i].Text);
                        }

                    }
                    //this concept  used to pull to date value from "dpStock" and value assign to vatStock based on object vatStock and obj index value comparison
                    for (int i = 0; i < countDateStockController; i++)
                    {
                        if (dpStock[i].Name == prop.Name)
                        {
                            // An empty picker writes null to both rows, so editing a line clears
                            // any date it had for that field.
                            if (dpStock[i].SelectedDate == null)
                            {
                                dpStock[i].SelectedDate = null;
                                vat_vw_Stock.GetType().GetProperties().FirstOrDefault(r => r.Name == prop.Name).SetValue(vat_vw_Stock, dpStock[i].SelectedDate);
                                prop.SetValue(vatStock, dpStock[i].SelectedDate);
                            }
                            else
                            {
                                vat_vw_Stock.GetType().GetProperties().FirstOrDefault(r => r.Name == prop.Name).SetValue(vat_vw_Stock, dpStock[i].SelectedDate.Value);
                                prop.SetValue(vatStock, dpStock[i].SelectedDate.Value);
                            }
                        }
                    }

                }
                // Every save, new or edited, stamps the user from PropGetSet.UserId and sets
                // status to 0.
                vatStock.creater_user_id = PropGetSet.UserId;
                vatStock.status = 0;
                if (txtitemstockid.Text == "")
                {
                    // A new line is added to the context and to both lists. The edit branch
                    // instead passes the updated objects to PropGetSet.CopyPropertyValues together
                    // with the matching list entries, and skips any list that has no entry with
                    // this id.
                    context.SQC_tran_tbl.Add(vatStock);
                    SQC.Add(vatStock);
                    vw_SQC.Add(vat_vw_Stock);
                }
                else
                {
                    var res1 = vw_SQC.FirstOrDefault(r => r.id == itemstockid);
                    if (res1 != null)
                    {
                        PropGetSet.CopyPropertyValues(vat_vw_Stock, res1);
                    }
                    var res = SQC.FirstOrDefault(r => r.id == itemstockid);
                    if (res != null)
                    {
                        PropGetSet.CopyPropertyValues(vatStock, res);
                    }
                }
                // Reloading happens once after saving rather than once per inserted entry.
                // Resetting the flag stops the next save from reloading when nothing new was
                // inserted.
                if (flag_reloadpage_stock)
                {
                    ReloadAllCmbForStock();
                    flag_reloadpage_stock = false;
                }
                // The form is cleared before the grid reload, and clearing empties txtitemstockid,
                // so the next click adds a new line.
                clearStockpage();
                grdrStockReload();
               // Focus returns to the first combo when it is the Uid box, and otherwise to the
               // combo at itemnameboxnumber, ready for the next item.
               if (cboxStock[0].Name == "Uid")
                { cboxStock[0].Focus(); }
                else
                cboxStock[itemnameboxnumber].Focus();
            }
            // This runs whether or not the check passed. Clearing the rate box, however, happens
            // only after a passed check and only when rateboxnumber is not 0.
            calculate();
            original_rate = "";
            if ((flag_sales) && rateboxnumber!=0)
            {
                txtStock[rateboxnumber].Text = "";
            }
            chkIncGST.IsChecked = false;
        }

        /// <summary>
        /// Returns false at the first required control left empty, naming it in the message. A
        /// txtnameStock row whose third column is "t" marks the field named in its first column as
        /// required. Text boxes are checked before combos, and a control with no matching row is
        /// never required.
        /// </summary>
        private bool valiStock()
        {
            for (int i = 0; i < countTxtStockController; i++)
            {
                for (int j = 0; j < txtnameStock.Length; j++)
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
                        // Only the first row naming this control counts; later rows with the same
                        // name are never checked.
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
        /// Gives each grid row a 1-based serial number when it loads, so row index 0 shows "1" and
        /// index 4 shows "5". Rows whose item is not a vw_SQC_tran are left as they are.
        /// </summary>
        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            int index = e.Row.GetIndex() + 1;
            vw_SQC_tran v = (e.Row.Item as vw_SQC_tran);
            if (v != null)
            {
                v.Sr_No = index.ToString();
            }


        }

        /// <summary>
        /// Fills the form from the item whose Uid equals grdId, read through a fresh database
        /// context. A non-empty code with no match offers the add-item screen, and with no match
        /// the loop below runs zero times, so the form keeps its contents. An empty grdId skips the
        /// prompt but still runs the query.
        /// </summary>
        private void fillSingleItemStock(string grdId)
        {
            // The query is not run here; Count() and ToList() below each send it to the database.
            var res = new KDEDBContext(PropGetSet.Server).item_master_tbl.Where(u => u.Uid == grdId);

            if (grdId != "")
            {
                if (res.Count() == 0)
                {
                    if (System.Windows.MessageBox.Show("Invalid Item. Do you want to add new item?", "Warning", System.Windows.MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                    {
                        PropGetSet.FromMain = 1;
                        hypAddNewItem_Click(null, null);
                    }

                    cboxStock[0].Focus();
                }
            }

            // When a text box named base_rate sits at a non-zero index, the item's own value
            // copied into it is then replaced below by a rate chosen from the account's history.
            int baserateindex = 0;
            foreach (var ob1 in res.ToList())
            {
                for (int i = 0; i < countTxtStockController; i++)
                {
                    foreach (PropertyInfo prop in ob1.GetType().GetProperties())
                    {
                        if (txtStock[i].Name == "base_rate")
                        {
                            baserateindex = i;
                        }


                        if (txtStock[i].Name == prop.Name)
                        {

                            txtStock[i].Text = Convert.ToString(prop.GetValue(ob1));
                        }
                    }
                }

                if (baserateindex != 0)
                {
                    // With an account chosen, the rate comes from the last sales line for this
                    // item whose main record, joined through sales_master_id, has that account id.
                    // With no such line, or no account chosen, Credit_Sale_Rate is used. For
                    // example, an item sold to the account twice shows the base_rate of the later
                    // of the two lines in the order the list returns them.
                    if (cmb_account_no.SelectedIndex != -1)
                    {
                        var account_id = (cmb_account_no.SelectedValue as vw_ac_account_master).id;
                        var st = vm.sales_tran_tbl.Join(vm.sales_tran_main_tbl, s => s.sales_master_id, m => m.id, (s, m) => new { s, m }).Where(h => h.m.account_id == account_id && h.s.Name == ob1.id).Select(h => h.s).ToList().LastOrDefault();
                        if (st != null)
                        {
                            txtStock[baserateindex].Text = Convert.ToString(st.base_rate);
                        }
                        else
                        {
                            txtStock[baserateindex].Text = Convert.ToString(ob1.Credit_Sale_Rate);
                        }
                    }
                    else
                    {
                        txtStock[baserateindex].Text = Convert.ToString(ob1.Credit_Sale_Rate);
                    }
                }
                for (int i = 0; i < countCmbStockController; i++)
                {
                    PropertyInfo[] tableFetch = ob1.GetType().GetProperties();
                    foreach (PropertyInfo prop in tableFetch)
                    {
                        if (cboxStock[i].Name == prop.Name)
                        {
                            // The combo is cleared first so leftover typed text or an old
                            // selection does not remain when the item gives it no value.
                            string value = "";
                            if (cboxStock[i].Text != "")
                            {
                                cboxStock[i].Text = "";
                                cboxStock[i].SelectedIndex = -1;
                            }
                            // For the Name and Uid combos the value is read from the first
                            // property in the reflected list of the item type, not from the Name
                            // or Uid property itself.
                            if (prop.Name == "Name")
                            {
                                value = Convert.ToString(tableFetch[0].GetValue(ob1));
                                cboxStock[i].SelectedValue = value;
                            }
                            else if (prop.Name == "Uid")
                            {
                                value = Convert.ToString(tableFetch[0].GetValue(ob1));
                                cboxStock[i].SelectedValue = value;
                            }
                            else
                            {
                                value = Convert.ToString(prop.GetValue(ob1));
                                cboxStock[i].SelectedValue = value;
                            }
                            // When the items are cmbDummy entries, the index is set from the entry
                            // whose id text equals value. With no match, IndexOf(null) returns -1
                            // and the combo stays unselected.
                            var source = cboxStock[i].ItemsSource as List<cmbDummy>;
                            if (source != null)
                            {
                                var v = source.FirstOrDefault(r => r.id.ToString() == value);
                                cboxStock[i].SelectedIndex = source.IndexOf(v);
                            }
                        }
                    }
                }
                for (int i = 0; i < countDateStockController; i++)
                {
                    foreach (PropertyInfo prop in ob1.GetType().GetProperties())
                    {
                        if (dpStock[i].Name == prop.Name)
                        {
                            // A null date converts to an empty string and is skipped, so the
                            // picker keeps whatever date it already held.
                            if (Convert.ToString(prop.GetValue(ob1)) != "")
                            {
                                dpStock[i].SelectedDate = Convert.ToDateTime(prop.GetValue(ob1));
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Loads a line for editing from the in-memory list, or from the database when the list
        /// lacks it, so unsaved lines and unsaved edits can be edited as well.
        /// </summary>
        private void fillSingleDataStock(long grdId)
        {
            // The local list wins whenever it holds a line with this id, so a fresh context is
            // created and queried only for ids absent from it.
            var localLines = SQC.Where(r => r.id == grdId).ToList();
            foreach (var ob1 in localLines.Count != 0 ? localLines : new KDEDBContext(PropGetSet.Server).SQC_tran_tbl.Where(r => r.id == grdId).ToList())
            {
                for (int i = 0; i < countTxtStockController; i++)
                {
                    foreach (PropertyInfo prop in ob1.GetType().GetProperties())
                    {
                        if (txtStock[i].Name == prop.Name)
                        {
                            txtStock[i].Text = Convert.ToString(prop.GetValue(ob1));
                        }
                    }
                }
                for (int i = 0; i < countCmbStockController; i++)
                {
                    foreach (PropertyInfo prop in ob1.GetType().GetProperties())
                    {
                        if (cboxStock[i].Name == prop.Name)
                        {
                            string value = "";
                            if (cboxStock[i].Text != "")
                            {
                                cboxStock[i].Text = "";
                                cboxStock[i].SelectedIndex = -1;
                            }
                            // Both the Name combo and the Uid combo take the line's Name value.
                            if (prop.Name == "Name")
                            {
                                value = Convert.ToString(ob1.Name);
                                cboxStock[i].SelectedValue = value;
                            }
                            else if (prop.Name == "Uid")
                            {
                                value = Convert.ToString(ob1.Name);
                                cboxStock[i].SelectedValue = value;
                            }
                            else if (Convert.ToString(prop.GetValue(ob1)) != "")
                            {
                                // An empty property value leaves value as "", so the lookup below
                                // finds no entry and the combo stays cleared.
                                value = Convert.ToString(prop.GetValue(ob1));
                                cboxStock[i].SelectedValue = value;
                            }
                            var source = cboxStock[i].ItemsSource as List<cmbDummy>;
                            if (source != null)
                            {
                                var v = source.FirstOrDefault(r => r.id.ToString() == value);
                                cboxStock[i].SelectedIndex = source.IndexOf(v);
                            }

                        }
                    }
                }
                for (int i = 0; i < countDateStockController; i++)
                {
                    foreach (PropertyInfo prop in ob1.GetType().GetProperties())
                    {
                        if (dpStock[i].Name == prop.Name)
                        {
                            if (Convert.ToString(prop.GetValue(ob1)) != "")
                            {
                                dpStock[i].SelectedDate = Convert.ToDateTime(prop.GetValue(ob1));
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Resets every control whose Name matches a property of SQC_tran_tbl; controls with other
        /// names keep their contents.
        /// </summary>
        private void clearStockpage()
        {
            SQC_tran_tbl claear = new SQC_tran_tbl();
            PropertyInfo[] tableFetch = claear.GetType().GetProperties();
            foreach (PropertyInfo prop in tableFetch)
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
                        // godown and location return to their first entry instead of staying
                        // empty, so each new line starts with a default for them.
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
            // Emptying the id box makes the next save create a new line rather than edit one.
            txtitemstockid.Text = "";
        }
        /// <summary>
        /// Re-reads the item lists of the combos through a fresh context, which hides the vm field
        /// inside this method. The cmb rows of controllertypeStock are taken in order and the j-th
        /// such row feeds cboxStock[j], so the combos must be in the same order as those rows.
        /// </summary>
        private void ReloadAllCmbForStock()
        {
            int j = 0;
            KDEDBContext vm = new KDEDBContext(PropGetSet.Server);
            for (int i = 0; i < controllertypeStock.GetLength(0); i++)
            {
                if (controllertypeStock[i, 0] == "cmb")
                {
                    var tableName = controllertypeStock[i, 1];

                    var obj = vm.GetTable(tableName);
                    // When no table is found, j still advances, so the following combos stay
                    // paired with their own rows and this combo keeps its old items.
                    if (obj == null)
                    { j++; }
                    else
                    {
                        cboxStock[j].ItemsSource = obj.ToList();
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
        /// <summary>
        /// Opens the pull-item popup modally. ShowDialog blocks until it closes, and nothing is
        /// read back from it here.
        /// </summary>
        private void hypPullOrder_Click(object sender, RoutedEventArgs e)
        {
            PullItemPopup pullitem = new PullItemPopup();
            pullitem.ShowDialog();
        }

        

        /// <summary>
        /// Keeps only the grid columns whose property has a txtnameStock row, labelling each from
        /// labelnameStock at the same index. Sr_No is always kept under its own name.
        /// </summary>
        private void grdstockdetail_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            // The id column is made hidden rather than dropped, and it still goes through the name
            // check below.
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
                    // controllertypeStock is read with the same row index as txtnameStock. A
                    // "date" row shows its values as a two-digit day, a two-digit month and a
                    // four-digit year separated by slashes.
                    if (controllertypeStock[i, 0] == "date")
                    {
                        (e.Column as DataGridTextColumn).Binding.StringFormat = "dd/MM/yyyy";
                    }
                }
            }
            if (!flag)
            {
                e.Cancel = true;
            }
        }
        #endregion Stock
    }
}
