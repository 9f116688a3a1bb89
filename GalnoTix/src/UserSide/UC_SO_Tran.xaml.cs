/*
 * Adds and edits line items on a transaction screen whose inputs sit in the arrays txtStock,
 * cboxStock and dpStock. Reflection matches each control's Name to a property of SO_tran_tbl and
 * vw_SO_tran. btnadd_Click calls valiStock first, then fills an SO_tran_tbl row and a matching
 * vw_SO_tran display row and adds new rows to the pending lists SO and vw_SO. It then resets the
 * inputs through clearStockpage and refreshes the grid. fillSingleItemStock and
 * fillSingleDataStock copy an item-master row or a saved or pending line back into the same
 * controls. txtitemstockid decides between add and edit, and flag_reloadpage_stock tells
 * btnadd_Click to rebind the combo boxes before the inputs are cleared.
 */
using GalnoTix.Popup;
using GalnoTix.model;
using Syncfusion.ReportWriter;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Linq;
using System.Reflection.Emit;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Runtime.CompilerServices;

namespace GalnoTix.UserSide


{
    public partial class UCSOTran : UserControl
    {
        /// <summary>
        /// Saves the entry inputs as a line. When txtitemstockid is empty it builds a new line with
        /// a fresh id; otherwise it updates the line with that id. Every early return exits before
        /// calculate() and the resets at the end run.
        /// </summary>
        private void btnadd_Click(object sender, RoutedEventArgs e)
        {
            var valid = valiStock();
            if (valid)
            {
                // StockEntry.Numbers gets the text-box array and its count, and a false result
                // stops the add before any combo entries are inserted.
                if (!StockEntry.Numbers(typeof(SO_tran_tbl), txtStock, countTxtStockController))
                    return;
                // This local context is used only to insert new combo entries and to track the new
                // line.
                KDEDBContext db = new KDEDBContext(PropGetSet.Server);
                // Each row holds the value to store (an id as text) in column 0 and the combo's
                // Name in column 1, at the same index as the combo in cboxStock.
                string[,] cmbsubmit = new string[countCmbStockController, 2];
                object cmbi = cboxStock[0].SelectedValue;
                for (int i = 0; i < countCmbStockController; i++)
                {
                    cmbi = cboxStock[i].SelectedValue;
                    // Text with no SelectedValue means the user typed something that is not in the
                    // list.
                    if (cboxStock[i].Text != "" && cmbi == null)
                    {
                        // An unknown item cannot be created inline, so the user is offered the
                        // add-item screen and nothing is saved.
                        if (cboxStock[i].Name == "Name")
                        {
                            if (System.Windows.MessageBox.Show("Invalid Item. Do you want to add new item?", "Warning", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                            {
                                PropGetSet.FromMain = 1;
                                hypAddNewItem_Click(null, null);
                            }
                            cboxStock[i].Focus();
                            return;
                        }
                        else if (cboxStock[i].Name == "location")
                        {
                            // An unknown location is inserted into its lookup table, and the id
                            // that comes back is stored in place of the typed text. The reload
                            // flag makes the combos rebind later so the new entry appears.
                            cmbsubmit[i, 0] = db.cmbInsertNewEntry(cmbtablenameStock[i], cboxStock[i].Text).ToString();
                            cmbsubmit[i, 1] = cboxStock[i].Name;
                            flag_reloadpage_stock = true;
                        }
                        else if (cboxStock[i].Name == "godown")
                        {
                            cmbsubmit[i, 0] = db.cmbInsertNewEntry(cmbtablenameStock[i], cboxStock[i].Text).ToString();
                            cmbsubmit[i, 1] = cboxStock[i].Name;
                            flag_reloadpage_stock = true;
                        }
                        else
                        {
                            // Any other combo that does not accept new entries rejects the typed
                            // text and stops the add.
                            MessageBox.Show("Invalid " + cboxStock[i].Name);
                            return;
                        }
                    }
                    else
                    {
                        // Convert.ToString of a null SelectedValue gives "", which the numeric
                        // branches below turn into 0.
                        cmbsubmit[i, 0] = Convert.ToString(cmbi);
                        cmbsubmit[i, 1] = cboxStock[i].Name;
                    }
                }

                long itemstockid = 0;
                SO_tran_tbl line;
                vw_SO_tran lineView;
                if (txtitemstockid.Text == "")
                {
                    line = new SO_tran_tbl();
                    lineView = new vw_SO_tran();
                    long maxcnt_tbl = 0, maxcnt_local = 0;



                    // The new id adds the largest id in the database view to the largest id among
                    // pending lines, plus one. For example, maxima 40 and 3 give 44. Max is
                    // skipped on an empty source because Max throws on an empty sequence.
                    if (vm.vw_SO_tran.Count() != 0)
                    {
                        maxcnt_tbl = vm.vw_SO_tran.Max(r => r.id);
                    }
                    if (vw_SO.Count() != 0)
                    {
                        maxcnt_local = vw_SO.Max(r => r.id);
                    }
                    line.id = maxcnt_tbl + maxcnt_local + 1;
                    lineView.id = line.id;
                }
                else
                {
                    // On edit, the hidden box holds the id of the line being changed, and
                    // Convert.ToInt64 throws if that text is not a number.
                    itemstockid = Convert.ToInt64(txtitemstockid.Text.Trim());
                    // On edit, the line is looked up in the database table first and then in the
                    // unsaved local lists SO and vw_SO. lineView comes from the same source as
                    // line.
                    line = (from r in vm.SO_tran_tbl where r.id == itemstockid select r).FirstOrDefault();
                    if (line != null)
                    {
                        lineView = (from r in vm.vw_SO_tran where r.id == itemstockid select r).FirstOrDefault();
                    }
                    else
                    {
                        line = (from r in SO where r.id == itemstockid select r).FirstOrDefault();
                        lineView = (from r in vw_SO where r.id == itemstockid select r).FirstOrDefault();
                    }
                }


                {

                    // Each property of the line is filled from the text box, combo or date picker
                    // that has the same Name. Properties whose names match no control keep their
                    // current values.
                    var PropList_tbl = line.GetType().GetProperties();
                    foreach (var item in PropList_tbl)
                    {
                        string type = item.PropertyType.ToString();
                        for (var i = 0; i < countTxtStockController; i++)
                        {

                            if (txtStock[i].Name == item.Name)
                            {
                                // Only string, UInt64, Int64 and Decimal properties (nullable or
                                // not) are filled from text boxes. A text box bound to any other
                                // type leaves its property unchanged.
                                if (type == "System.String" || type == "System.Nullable`1[System.String]")
                                {
                                    item.SetValue(line, txtStock[i].Text);
                                    // Every property filled here must also exist on vw_SO_tran
                                    // under the same name and with a compatible type. Otherwise
                                    // the lookup returns null and SetValue throws.
                                    lineView.GetType().GetProperties().FirstOrDefault(r => r.Name == item.Name).SetValue(lineView, txtStock[i].Text);
                                }
                                if (type == "System.Nullable`1[System.UInt64]" || type == "System.UInt64")
                                {
                                    // An empty box stores 0, not null. Text that is not a number
                                    // is rejected before this point.
                                    lineView.GetType().GetProperties().FirstOrDefault(r => r.Name == item.Name).SetValue(lineView, txtStock[i].Text == "" ? 0 : Convert.ToUInt64(txtStock[i].Text));
                                    item.SetValue(line, txtStock[i].Text == "" ? 0 : Convert.ToUInt64(txtStock[i].Text));
                                }
                                if (type == "System.Nullable`1[System.Int64]" || type == "System.Int64")
                                {
                                    lineView.GetType().GetProperties().FirstOrDefault(r => r.Name == item.Name).SetValue(lineView, txtStock[i].Text == "" ? 0 : Convert.ToInt64(txtStock[i].Text));
                                    item.SetValue(line, txtStock[i].Text == "" ? 0 : Convert.ToInt64(txtStock[i].Text));
                                }
                                if (type == "System.Nullable`1[System.Decimal]" || type == "System.Decimal")
                                {
                                    item.SetValue(line, txtStock[i].Text == "" ? 0 : Convert.ToDecimal(txtStock[i].Text));
                                    lineView.GetType().GetProperties().FirstOrDefault(r => r.Name == item.Name).SetValue(lineView, txtStock[i].Text == "" ? 0 : Convert.ToDecimal(txtStock[i].Text));
                                }
                            }
                        }
                        // Index i in cmbsubmit is the same index i in cboxStock, because both were
                        // filled in the same loop.
                        for (var i = 0; i < cmbsubmit.GetLength(0); i++)
                        {
                            if (cmbsubmit[i, 1] == item.Name)
                            {
                                if (type == "System.String" || type == "System.Nullable`1[System.String]")
                                {
                                    item.SetValue(line, cmbsubmit[i, 0]);
                                }
                                if (type == "System.Nullable`1[System.UInt64]" || type == "System.UInt64")
                                {
                                    // An empty combo value, such as an unselected optional combo,
                                    // is stored as 0.
                                    item.SetValue(line, cmbsubmit[i, 0] == "" ? 0 : Convert.ToUInt64(cmbsubmit[i, 0]));
                                }
                                if (type == "System.Nullable`1[System.Int64]" || type == "System.Int64")
                                {
                                    item.SetValue(line, cmbsubmit[i, 0] == "" ? 0 : Convert.ToInt64(cmbsubmit[i, 0]));
                                }
                                if (type == "System.Nullable`1[System.Decimal]" || type == "System.Decimal")
                                {
                                    item.SetValue(line, cmbsubmit[i, 0] == "" ? 0 : Convert.ToDecimal(cmbsubmit[i, 0]));
                                }
                                // lineView gets the combo's visible text and line gets the id. This
                                // way the grid, which shows lineView, displays names while the
                                // stored row keeps ids.
                                lineView.GetType().GetProperties().FirstOrDefault(r => r.Name == item.Name).SetValue(lineView, cboxStock[i].Text);
                            }
                        }
                        // An empty picker stores null on both objects; otherwise the chosen date
                        // is stored.
                        for (var i = 0; i < countDateStockController; i++)
                        {
                            if (dpStock[i].Name == item.Name)
                            {
                                if (dpStock[i].SelectedDate == null)
                                {
                                    dpStock[i].SelectedDate = null;
                                    lineView.GetType().GetProperties().FirstOrDefault(r => r.Name == item.Name).SetValue(lineView, dpStock[i].SelectedDate);
                                    item.SetValue(line, dpStock[i].SelectedDate);
                                }
                                else
                                {
                                    lineView.GetType().GetProperties().FirstOrDefault(r => r.Name == item.Name).SetValue(lineView, dpStock[i].SelectedDate.Value);
                                    item.SetValue(line, dpStock[i].SelectedDate.Value);
                                }
                            }
                        }
                    }

                    {
                        // Every add or edit stamps the current user and sets status back to 0.
                        line.creater_user_id = PropGetSet.UserId;
                        line.status = 0;
                        if (txtitemstockid.Text == "")
                        {
                            // A new line goes into three places: the local context, the pending
                            // list SO, and vw_SO, which is what the grid shows.
                            db.SO_tran_tbl.Add(line);
                            SO.Add(line);
                            vw_SO.Add(lineView);
                        }
                        else
                        {
                            // When the edited line is one of the pending entries, the new values
                            // are copied onto the entries stored in vw_SO and SO by id. A line
                            // taken from vm was already changed in place above.
                            var pending_view = vw_SO.Where(r => r.id == itemstockid).FirstOrDefault();
                            if (pending_view != null)
                            {
                                PropGetSet.CopyPropertyValues(lineView, pending_view);
                            }
                            var pending_line = SO.Where(r => r.id == itemstockid).FirstOrDefault();
                            if (pending_line != null)
                            {
                                PropGetSet.CopyPropertyValues(line, pending_line);
                            }
                        }
                        if (flag_reloadpage_stock == true)
                        {
                            // The combos are rebound before clearStockpage so that godown and
                            // location default to the first entry of the fresh lists, new entries
                            // included.
                            ReloadAllCmbForStock();
                            flag_reloadpage_stock = false;
                        }
                        clearStockpage();
                        grdrStockReload();
                        // Focus returns to the item-code combo when it comes first; otherwise it
                        // goes to the item-name combo at itemnameboxnumber.
                        if (cboxStock[0].Name == "Uid")
                        {
                            cboxStock[0].Focus();
                        }
                        else
                        {
                            cboxStock[itemnameboxnumber].Focus();
                        }
                    }
                }
            }

            // This part runs even when validation failed, so totals are recalculated and the GST
            // box is unchecked after a rejected add as well.
            calculate();
            original_rate = "";
            if (valid)
            {
                // Index 0 is treated as "no rate box", so the rate text is cleared only when the
                // rate box is at a later position.
                if (rateboxnumber != 0)
                {
                    txtStock[rateboxnumber].Text = "";

                }
            }
            chkIncGST.IsChecked = false;
        }

        /// <summary>
        /// Returns false at the first required control that is empty and shows which one it is. A
        /// control is required when its row in txtnameStock, found by Name in column 0, has "t" in
        /// column 2. For example, a row {"qty", …, "t"} and an empty qty box show "Please fill the
        /// value in qty".
        /// </summary>
        private bool valiStock()
        {
            for (var i = 0; i < countTxtStockController; i++)
            {
                for (var j = 0; j < txtnameStock.GetLength(0); j++)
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
                        // Only the first row that matches the Name is checked, and controls with
                        // no row are never required.
                        break;
                    }
                }
            }
            // Combos are checked against the same txtnameStock table, so it must list combo names
            // as well as text-box names.
            for (var i = 0; i < countCmbStockController; i++)
            {
                for (var j = 0; j < txtnameStock.GetLength(0); j++)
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
        /// Gives each grid row a serial number from its current position. For example, the third
        /// row has index 2 and gets "3". The value is set again whenever a row container is loaded.
        /// </summary>
        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            int rowIndex = e.Row.GetIndex() + 1;
            vw_SO_tran dataRow = e.Row.Item as vw_SO_tran;
            if (dataRow != null)
            {
                dataRow.Sr_No = rowIndex.ToString();
            }
        }
        /// <summary>
        /// Copies an item-master row, found by its Uid, into the entry controls and picks a
        /// starting rate for the selected account. An unknown non-empty code offers the add-item
        /// screen. No row is found then, so the rest of the method changes nothing.
        /// </summary>
        private void fillSingleItemStock(string grdId)
        {

            KDEDBContext vmm = new KDEDBContext(PropGetSet.Server);
            // The query is deferred, so Count() and ToList() below each run it against the
            // database.
            var first = (from r in vmm.item_master_tbl where r.Uid == grdId select r);
            if (grdId != "" && first.Count() == 0){
                if (System.Windows.MessageBox.Show("Invalid Item. Do you want to add new item?", "Warning", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    PropGetSet.FromMain = 1;
                    hypAddNewItem_Click(null, null);
                }
                cboxStock[0].Focus();
            }
            // controllernumber ends as the index of the text box named base_rate. It stays 0 when
            // there is no such box or when that box is first.
            int controllernumber = 0;
            foreach (var dataitem in first.ToList())
            {
                for (var i = 0; i < countTxtStockController; i++)
                {
                        foreach (var pr in dataitem.GetType().GetProperties())
                        {
                            if (txtStock[i].Name == "base_rate")
                            {
                                controllernumber = i;
                            }
                            if (txtStock[i].Name == pr.Name)
                            {
                                // Each matching property is copied as text, and a null property
                                // gives "".
                                txtStock[i].Text = Convert.ToString(pr.GetValue(dataitem));
                            }
                        }
                    
                }
                if (controllernumber != 0)
                {
                    //for checking whether item is present in transaction or not and if yes bring that rate
                    if (cmb_account_no.SelectedIndex != -1)
                    {
                        long account_id = ((vw_ac_account_master)cmb_account_no.SelectedValue).id;
                        // Looks for earlier sales lines of this item for the selected account by
                        // joining each line to its main record. The Name column of the line is
                        // compared with the item's id. The last row in the order the query returns
                        // is used.
                        var result = vm.sales_tran_tbl.Join(vm.sales_tran_main_tbl, s => s.sales_master_id, m => m.id,
                   (s, m) => new { s, m }).Where(r => r.m.account_id == account_id && r.s.Name == dataitem.id).Select(r => r.s).ToList().LastOrDefault();
                        if (result != null)
                        {
                            // A rate from an earlier sale takes precedence; otherwise, or when no
                            // account is selected, the item's Credit_Sale_Rate fills the base_rate
                            // box.
                            txtStock[controllernumber].Text = Convert.ToString(result.base_rate);
                        }
                        else
                        {
                            txtStock[controllernumber].Text = Convert.ToString(dataitem.Credit_Sale_Rate);
                        }
                    }
                    else
                    {
                        txtStock[controllernumber].Text = Convert.ToString(dataitem.Credit_Sale_Rate);
                    }
                }
                for (var i = 0; i < countCmbStockController; i++)
                {
                    var Properties = dataitem.GetType().GetProperties();
                    foreach (var pr in Properties)
                    {

                        if (cboxStock[i].Name == pr.Name)
                        {
                            string valuep = "";
                            // Any earlier selection is cleared first so an old value does not stay
                            // when the new value matches no entry.
                            if (cboxStock[i].Text != "")
                            {
                                cboxStock[i].Text = "";
                                cboxStock[i].SelectedIndex = -1;
                            }

                            if (pr.Name == "Name")
                            {
                                // The Name and Uid combos both select the value of the first
                                // property GetProperties returns for the item row, so they point
                                // to the same entry.
                                valuep = Convert.ToString(Properties[0].GetValue(dataitem));
                                cboxStock[i].SelectedValue = valuep;

                            }
                            else if (pr.Name == "Uid")
                            {
                                valuep = Convert.ToString(Properties[0].GetValue(dataitem));
                                cboxStock[i].SelectedValue = valuep;
                            }
                            else
                            {
                                valuep = Convert.ToString(pr.GetValue(dataitem));
                                cboxStock[i].SelectedValue = valuep;
                            }
                            // The index is also set from the bound List<cmbDummy> by matching ids
                            // as text. A value with no match gives IndexOf(null) = -1, which
                            // leaves the combo empty.
                            var list = cboxStock[i].ItemsSource as List<cmbDummy>;
                            if (list != null)
                            {
                                var result = list.FirstOrDefault(r => (r.id.ToString() == valuep));
                                cboxStock[i].SelectedIndex = list.IndexOf(result);
                            }
                        }
                    }
                }
                // A null date becomes "" and is skipped, so the picker keeps whatever date it
                // already showed.
                for (var i = 0; i < countDateStockController; i++)
                {
                    var Properties = dataitem.GetType().GetProperties();
                    foreach (var pr in Properties)
                    {
                        if (dpStock[i].Name == pr.Name)
                            if (Convert.ToString(pr.GetValue(dataitem)) != "")
                            {
                                dpStock[i].SelectedDate = Convert.ToDateTime(pr.GetValue(dataitem));
                            }
                    }
                }
            }
        }
        /// <summary>
        /// Loads the line with the given id back into the entry controls for editing. It may come
        /// from the database, from the pending list SO, or from both.
        /// </summary>
        private void fillSingleDataStock(long grdId)
        {

            KDEDBContext vmm = new KDEDBContext(PropGetSet.Server);
            // The saved row comes first and matching pending rows after it. When both are
            // returned, each is written in turn, so the pending row's values are the ones left in
            // the controls.
            var first = vmm.SO_tran_tbl.Where(r => r.id == grdId).ToList().Union(SO).Where(r => r.id == grdId).ToList();
            foreach (var dataitem in first)
            {
                {
                    for (var i = 0; i < countTxtStockController; i++)
                    {
                        var Properties = dataitem.GetType().GetProperties();
                        foreach (var pr in Properties)
                        {
                            if (txtStock[i].Name == pr.Name)
                            {
                                txtStock[i].Text = Convert.ToString(pr.GetValue(dataitem));
                            }
                        }
                    }
                    for (var i = 0; i < countCmbStockController; i++)
                    {
                        var Properties = dataitem.GetType().GetProperties();
                        foreach (var pr in Properties)
                        {
                            if (cboxStock[i].Name == pr.Name)
                            {
                                string valuep = "";
                                if (cboxStock[i].Text != "")
                                {
                                    cboxStock[i].Text = "";
                                    cboxStock[i].SelectedIndex = -1;
                                }
                                if (pr.Name == "Name")
                                {
                                    // The Name and Uid combos both select the value stored in the
                                    // line's Name property.
                                    valuep = Convert.ToString(dataitem.Name);
                                    cboxStock[i].SelectedValue = valuep;

                                }
                                else if (pr.Name == "Uid")
                                {
                                    valuep = Convert.ToString(dataitem.Name);
                                    cboxStock[i].SelectedValue = valuep;
                                }
                                else
                                {
                                    // An empty property value leaves valuep empty, so the index
                                    // lookup below finds no entry and the combo stays cleared.
                                    if (Convert.ToString(pr.GetValue(dataitem)) != "")
                                    {
                                        valuep = Convert.ToString(pr.GetValue(dataitem));
                                        cboxStock[i].SelectedValue = valuep;
                                    }
                                }
                                // The bound list must be a List<cmbDummy>, which
                                // ReloadAllCmbForStock produces with ToList, for the index to be
                                // set here.
                                var list = cboxStock[i].ItemsSource as List<cmbDummy>;
                                if (list != null)
                                {
                                    var result = list.FirstOrDefault(r => (r.id.ToString() == valuep));
                                    cboxStock[i].SelectedIndex = list.IndexOf(result);
                                }
                            }
                        }
                    }
                    for (var i = 0; i < countDateStockController; i++)
                    {
                        var Properties = dataitem.GetType().GetProperties();
                        foreach (var pr in Properties)
                        {
                            if (dpStock[i].Name == pr.Name)
                                if (Convert.ToString(pr.GetValue(dataitem)) != "")
                                {
                                    dpStock[i].SelectedDate = Convert.ToDateTime(pr.GetValue(dataitem));
                                }
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Resets only the controls whose Name matches a property of SO_tran_tbl. Text boxes and
        /// date pickers are emptied; combos are cleared, except godown and location, which go back
        /// to their first entry.
        /// </summary>
        private void clearStockpage()
        {
            var transtable = new SO_tran_tbl();

            var Properties = transtable.GetType().GetProperties();
            foreach (var pr in Properties)
            {
                for (var j = 0; j < countTxtStockController; j++)
                {
                    if (txtStock[j].Name == pr.Name)
                    {
                        txtStock[j].Text = "";
                    }
                }
                for (var i = 0; i < countCmbStockController; i++)
                {
                    if (cboxStock[i].Name == pr.Name)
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
                for (var i = 0; i < countDateStockController; i++)
                {
                    if (dpStock[i].Name == pr.Name)
                    {
                        dpStock[i].SelectedDate = null;
                    }
                }
            }



            // Emptying the id box puts the page back in add mode for the next btnadd_Click.
            txtitemstockid.Text = "";
        }



        /// <summary>
        /// Rebinds every combo from its lookup table. Rows of controllertypeStock marked "cmb" are
        /// taken in order, and the n-th such row is assumed to belong to cboxStock[n].
        /// </summary>
        private void ReloadAllCmbForStock()
        {
            KDEDBContext db = new KDEDBContext(PropGetSet.Server);
            int j = 0;
            for (int i = 0; i < controllertypeStock.GetLength(0); i++)

            {
                if (controllertypeStock[i, 0] == "cmb")
                {
                    var cmbtable = controllertypeStock[i, 1];

                    ObservableCollection<cmbDummy> cmbsource = db.GetTable(cmbtable);

                    if (cmbsource == null)
                    {
                        // j still advances when a table returns nothing, so later combos stay
                        // paired with their own rows and this combo keeps its old list.
                        j = j + 1;
                    }
                    else
                    {
                        // ToList makes the source a List<cmbDummy>, the type the fill methods cast
                        // ItemsSource to when they set SelectedIndex.
                        cboxStock[j].ItemsSource = cmbsource.ToList();
                        if (cboxStock[j].Name == "godown")
                        {
                            cboxStock[j].SelectedIndex = 0;
                        }
                        if (cboxStock[j].Name == "location")
                        {
                            cboxStock[j].SelectedIndex = 0;
                        }
                        j = j + 1;
                    }
                }
            }
        }

        private void hypPullOrder_Click(object sender, RoutedEventArgs e)
        {
            PullItemPopup pull = new PullItemPopup();
            // ShowDialog blocks until the popup closes, and its result is not read here.
            pull.ShowDialog();
        }

        /// <summary>
        /// Keeps only the grid columns whose property names are listed in txtnameStock, plus Sr_No.
        /// Each kept column takes its header from labelnameStock at the same index.
        /// </summary>
        private void grdstockdetail_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            // id is hidden but checking continues, so it is still dropped below unless
            // txtnameStock lists id.
            if (e.PropertyName.ToString() == "id")
            {
                e.Column.Visibility = System.Windows.Visibility.Hidden;
                e.Cancel = false;
            }
            // Sr_No keeps its generated header and is exempt from the txtnameStock check.
            if (e.PropertyName.ToString() == "Sr_No")
            {
                e.Cancel = false;
                return;
            }
            bool flag = false;
            for (int i = 0; i < txtnameStock.GetLength(0); i++)
            {

                // txtnameStock, labelnameStock and controllertypeStock are parallel by index. If
                // more than one row matches, the last one sets the header.
                if (txtnameStock[i, 0] == e.PropertyName)
                {
                    flag = true;
                    e.Column.Header = labelnameStock[i];
                    // Date columns are assumed to be generated as DataGridTextColumn, and the cast
                    // throws otherwise.
                    if (controllertypeStock[i, 0] == "date")
                    {
                        ((DataGridTextColumn)e.Column).Binding.StringFormat = "dd/MM/yyyy";
                    }
                }
            }

            // Properties of vw_SO_tran with no entry in txtnameStock get no column.
            if (flag == false)
            {
                e.Cancel = true;
            }
        }
    }
}
