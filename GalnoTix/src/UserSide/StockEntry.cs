using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Syncfusion.UI.Xaml.Grid;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// The stock-entry pieces the voucher screens share, built like UCStockGrid. The screens keep
    /// their own members and fields and call in here. A purchase-side screen (purchase, PO, QC, DC,
    /// PR) fills its pnlStock; a sales-side screen fills a new panel that Place sets above its grid.
    /// </summary>
    public static class StockEntry
    {
        /// <summary>
        /// Fills the field arrays from the visible field settings in sequence order (rows of one of
        /// the *_tran_field_setting_tbl tables, read as dynamic as they share their columns but no
        /// type) and puts a labelled box for each into panel: "cmb" rows get a drop-down of their
        /// source_table, "date" rows a date picker, text rows a text box. Each box is named after
        /// its field, which is how the rest of the screen finds it. Column 2 of txtname is "t" for
        /// a required field (valiStock), that is one whose "Allow Null" is off.
        /// A purchase-side screen sizes the box arrays to their kind, gives only "txt" rows a text
        /// box and has no read-only boxes; a sales-side screen sizes them to all rows and gives
        /// every other row a text box. A screen that passes fillUid has its Name and Uid drop-downs
        /// fill the line through it (see Pick; vm gives the screen's context as it is at the time)
        /// and its Uid text box too (a Uid typed in full is looked up when the box is left); a line
        /// being edited (its id in the screen's editing box) keeps its own values.
        /// </summary>
        public static void Fill(Panel panel, IEnumerable<dynamic> settings, bool purchase,
            ref string[] labelname, ref string[,] txtname, ref string[,] controllertype, ref string[] cmbtablename,
            ref TextBox[] txt, ref SfMultiColumnDropDownControl[] cbox, ref DatePicker[] dp,
            ref int countTxt, ref int countCmb, ref int countDate, ref int uidbox, ref int itembox,
            TextChangedEventHandler changed, Func<KDEDBContext> vm, Action<string> fillUid, Action<long> open, TextBox editing)
        {
            SelectionChangedEventHandler picked = null;
            picked = (s, e) => { if (editing.Text == "") Pick(s, vm(), picked, fillUid, open); };
            List<dynamic> rows = settings.ToList();
            int count = rows.Count;
            labelname = new string[count];
            txtname = new string[count, 3];
            controllertype = new string[count, 2];
            txt = new TextBox[purchase ? rows.Count(a => (string)a.controller_type == "txt") : count];
            cbox = new SfMultiColumnDropDownControl[purchase ? rows.Count(a => (string)a.controller_type == "cmb") : count];
            dp = new DatePicker[purchase ? rows.Count(a => (string)a.controller_type == "date") : count];
            cmbtablename = new string[cbox.Length];
            panel.Children.Clear();
            int t = 0, m = 0, d = 0;
            for (int i = 0; i < count; i++)
            {
                dynamic c = rows[i];
                string type = c.controller_type, field = c.field_name, name = c.name;
                controllertype[i, 0] = type;
                controllertype[i, 1] = c.source_table;
                labelname[i] = name;
                txtname[i, 0] = field;
                txtname[i, 1] = c.data_type;
                txtname[i, 2] = ((long?)c.allow_null == 0) ? "t" : "f";
                Control box;
                if (type == "cmb")
                {
                    SfMultiColumnDropDownControl cmb = new SfMultiColumnDropDownControl { IsEditable = true, SelectedValuePath = "id", DisplayMemberPath = !purchase && field == "Uid" ? "uid" : "name", Width = purchase ? 150 : 120 };
                    // Choosing an item fills the line from the item master and shows its stock.
                    if (fillUid != null && (field == "Name" || field == "Uid"))
                    {
                        cmb.SelectionChanged += picked;
                    }
                    if (field == "Name")
                    {
                        itembox = m;
                    }
                    cmbtablename[m] = c.source_table;
                    box = cbox[m++] = cmb;
                }
                else if (type == "date")
                {
                    box = dp[d++] = new DatePicker { Width = purchase ? 110 : 120 };
                }
                else if (!purchase || type == "txt")
                {
                    TextBox tb = new TextBox { IsReadOnly = !purchase && (long?)c.is_readonly == 1, Width = purchase ? 90 : 120 };
                    tb.TextChanged += changed;
                    if (field == "Uid")
                    {
                        uidbox = t;
                        if (fillUid != null)
                        {
                            tb.LostFocus += (s, e) => { if (tb.Text != "" && editing.Text == "") fillUid(tb.Text); };
                        }
                    }
                    box = txt[t++] = tb;
                }
                else
                {
                    continue;
                }
                box.Name = field;
                StackPanel cell = new StackPanel { Margin = new Thickness(2) };
                cell.Children.Add(new Label { Content = name });
                cell.Children.Add(box);
                panel.Children.Add(cell);
            }
            countTxt = t;
            countCmb = m;
            countDate = d;
        }

        /// <summary>
        /// Ends a sales-side entry panel with an Add button and sets it in a new top row of tbl,
        /// with the line grid below it.
        /// </summary>
        public static void Place(Grid tbl, UIElement grid, Panel panel, RoutedEventHandler add)
        {
            Button btn = new Button { Content = "Add", Width = 80, Height = 26, Margin = new Thickness(2), VerticalAlignment = VerticalAlignment.Bottom };
            btn.Click += add;
            panel.Children.Add(btn);
            tbl.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            tbl.RowDefinitions.Add(new RowDefinition());
            Grid.SetRow(grid, 1);
            tbl.Children.Add(panel);
        }

        /// <summary>
        /// Shows the pending lines again after one is added, edited, pulled or removed.
        /// </summary>
        public static void Reload(ItemsControl grid, System.Collections.IEnumerable lines)
        {
            grid.ItemsSource = null;
            grid.ItemsSource = lines;
        }

        /// <summary>
        /// An item chosen in a Name or Uid drop-down fills the line (fill) and, where the screen has
        /// one, shows its stock (open). fill sets the item boxes again, so handler is off while it
        /// runs.
        /// </summary>
        private static void Pick(object sender, KDEDBContext vm, SelectionChangedEventHandler handler, Action<string> fill, Action<long> open)
        {
            SfMultiColumnDropDownControl cmb = sender as SfMultiColumnDropDownControl;
            item_master_tbl item = vm.item_master_tbl.Find(Convert.ToInt64(cmb.SelectedValue));
            if (item == null)
            {
                return;
            }
            cmb.SelectionChanged -= handler;
            fill(item.Uid);
            open?.Invoke(item.id);
            cmb.SelectionChanged += handler;
        }

        /// <summary>
        /// Shows the item's stock rows in remaining. Picking a row there leaves its stock id in
        /// PropGetSet.stock_Item_master_id for the next add; with no row to pick, it is cleared.
        /// </summary>
        public static void OpenStockInfo(UCStockGrid remaining, long item_id)
        {
            PropGetSet.stock_Item_master_id = item_id;
            remaining.load();
            if (remaining.grdstockdetail.SelectedItem == null)
            {
                PropGetSet.stock_Item_master_id = 0;
            }
            remaining.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Lets only a number into a box: digits with at most one dot, e.g. "12.5" or ".5", with an
        /// optional leading minus.
        /// </summary>
        public static void NumberOnly(object sender, TextCompositionEventArgs e)
        {
            // A lone "-" typed into an empty box is let through, so a negative number can be
            // started.
            if (e.Text == "-" && (sender as TextBox).Text.Insert((sender as TextBox).SelectionStart, e.Text).Length == 1)
            {
                e.Handled = false;
                return;
            }
            // A leading minus is stripped before the match.
            Regex regex = new Regex(@"[-]?$^[0-9]+$|^[0-9]*[.]{0,1}[0-9]*$");
            var txt = (sender as TextBox).Text.Insert((sender as TextBox).SelectionStart, e.Text);
            if (txt != "" && txt[0] == '-')
            {
                txt = txt.Substring(1, txt.Length - 1);
            }
            e.Handled = !regex.IsMatch(txt);
        }

        /// <summary>
        /// False, after a message and with the box focused, when a box of a number field of the
        /// line type holds text that is no number; Add converts the boxes by the field's type.
        /// </summary>
        public static bool Numbers(Type line, TextBox[] txt, int count)
        {
            for (int i = 0; i < count; i++)
            {
                Type type = line.GetProperty(txt[i].Name)?.PropertyType;
                type = type == null ? null : Nullable.GetUnderlyingType(type) ?? type;
                string t = txt[i].Text;
                ulong u; long l; decimal d;
                if (t != "" && (type == typeof(ulong) && !ulong.TryParse(t, out u)
                    || type == typeof(long) && !long.TryParse(t, out l)
                    || type == typeof(decimal) && !decimal.TryParse(t, out d)))
                {
                    MessageBox.Show("Please enter a valid number in " + txt[i].Name);
                    txt[i].Focus();
                    return false;
                }
            }
            return true;
        }
    }
}
