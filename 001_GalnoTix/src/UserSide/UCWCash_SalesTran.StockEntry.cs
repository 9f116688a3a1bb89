using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Syncfusion.UI.Xaml.Grid;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// The stock-entry row, built like UCStockGrid: one box per visible wcash_sales_tran_field_setting_tbl row.
    /// </summary>
    public partial class UCWCash_SalesTran
    {
        /// <summary>
        /// Fills the field arrays from the visible field settings in sequence order and puts a
        /// labelled box for each above the line grid: "cmb" rows get a drop-down of their
        /// source_table, "date" rows a date picker, any other row a text box. Each box is named
        /// after its field, which is how the rest of the screen finds it. Column 2 of txtnameStock
        /// is "t" for a required field (valiStock), that is one whose "Allow Null" is off.
        /// </summary>
        public void loadGridStock()
        {
            var settings = vm.wcash_sales_tran_field_setting_tbl.Where(a => a.is_visible == 1).OrderBy(a => a.sequence).ToList();
            int count = settings.Count;
            labelnameStock = new string[count];
            txtnameStock = new string[count, 3];
            controllertypeStock = new string[count, 2];
            cmbtablenameStock = new string[count];
            txtStock = new TextBox[count];
            cboxStock = new SfMultiColumnDropDownControl[count];
            dpStock = new DatePicker[count];
            countTxtStockController = 0;
            countCmbStockController = 0;
            countDateStockController = 0;
            WrapPanel panel = new WrapPanel();
            for (int i = 0; i < count; i++)
            {
                var c = settings[i];
                controllertypeStock[i, 0] = c.controller_type;
                controllertypeStock[i, 1] = c.source_table;
                labelnameStock[i] = c.name;
                txtnameStock[i, 0] = c.field_name;
                txtnameStock[i, 1] = c.data_type;
                txtnameStock[i, 2] = (c.allow_null == 0) ? "t" : "f";
                Control box;
                if (c.controller_type == "cmb")
                {
                    SfMultiColumnDropDownControl cmb = new SfMultiColumnDropDownControl { IsEditable = true, SelectedValuePath = "id", DisplayMemberPath = c.field_name == "Uid" ? "uid" : "name" };
                    // Choosing an item fills the line from the item master and shows its stock.
                    if (c.field_name == "Name" || c.field_name == "Uid")
                    {
                        cmb.SelectionChanged += cboxItem_SelectionChanged;
                    }
                    if (c.field_name == "Name")
                    {
                        itemnameboxnumber = countCmbStockController;
                    }
                    cmbtablenameStock[countCmbStockController] = c.source_table;
                    cboxStock[countCmbStockController++] = cmb;
                    box = cmb;
                }
                else if (c.controller_type == "date")
                {
                    box = dpStock[countDateStockController++] = new DatePicker();
                }
                else
                {
                    TextBox txt = new TextBox { IsReadOnly = c.is_readonly == 1 };
                    txt.TextChanged += txtStock_TextChanged;
                    // A Uid typed in full is looked up when the box is left.
                    if (c.field_name == "Uid")
                    {
                        uidboxnumber = countTxtStockController;
                        txt.LostFocus += (s, e) => { if (txt.Text != "") fillSingleItemStock(txt.Text); };
                    }
                    box = txtStock[countTxtStockController++] = txt;
                }
                box.Name = c.field_name;
                box.Width = 120;
                StackPanel cell = new StackPanel { Margin = new Thickness(2) };
                cell.Children.Add(new Label { Content = c.name });
                cell.Children.Add(box);
                panel.Children.Add(cell);
            }
            Button add = new Button { Content = "Add", Width = 80, Height = 26, Margin = new Thickness(2), VerticalAlignment = VerticalAlignment.Bottom };
            add.Click += btnadd_Click;
            panel.Children.Add(add);
            tblstock.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            tblstock.RowDefinitions.Add(new RowDefinition());
            Grid.SetRow(grdstockdetail, 1);
            tblstock.Children.Add(panel);
            ReloadAllCmbForStock();
        }

        /// <summary>
        /// Shows the pending lines again after one is added, edited, pulled or removed.
        /// </summary>
        public void grdrStockReload()
        {
            grdstockdetail.ItemsSource = null;
            grdstockdetail.ItemsSource = vw_wcash_sales;
        }

        private void LoadStock()
        {
            grdrStockReload();
        }

        /// <summary>
        /// fillSingleItemStock sets the item boxes again, so this handler is off while it runs.
        /// </summary>
        private void cboxItem_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SfMultiColumnDropDownControl cmb = sender as SfMultiColumnDropDownControl;
            item_master_tbl item = vm.item_master_tbl.Find(Convert.ToInt64(cmb.SelectedValue));
            if (item == null)
            {
                return;
            }
            cmb.SelectionChanged -= cboxItem_SelectionChanged;
            fillSingleItemStock(item.Uid);
            OpenStockInfo(item.id);
            cmb.SelectionChanged += cboxItem_SelectionChanged;
        }

        /// <summary>
        /// Any typed quantity, rate, discount or tax works out the line again.
        /// </summary>
        private void txtStock_TextChanged(object sender, TextChangedEventArgs e)
        {
            populate_item_total();
        }

        /// <summary>
        /// Shows the item's stock rows in Remaining_stock. Picking a row there leaves its stock id
        /// in PropGetSet.stock_Item_master_id for the next add; with no row to pick, it is cleared.
        /// </summary>
        private void OpenStockInfo(long item_id)
        {
            PropGetSet.stock_Item_master_id = item_id;
            Remaining_stock.load();
            if (Remaining_stock.grdstockdetail.SelectedItem == null)
            {
                PropGetSet.stock_Item_master_id = 0;
            }
            Remaining_stock.Visibility = Visibility.Visible;
        }

        private void txtStock_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // A lone "-" typed into an empty box is let through, so a negative number can be
            // started.
            if (e.Text == "-" && (sender as TextBox).Text.Insert((sender as TextBox).SelectionStart, e.Text).Length == 1)
            {
                e.Handled = false;
                return;
            }
            // Digits with at most one dot, e.g. "12.5" or ".5"; a leading minus is stripped first.
            Regex regex = new Regex(@"[-]?$^[0-9]+$|^[0-9]*[.]{0,1}[0-9]*$");
            var txt = (sender as TextBox).Text.Insert((sender as TextBox).SelectionStart, e.Text);
            if (txt != "" && txt[0] == '-')
            {
                txt = txt.Substring(1, txt.Length - 1);
            }
            e.Handled = !regex.IsMatch(txt);
        }
    }
}
