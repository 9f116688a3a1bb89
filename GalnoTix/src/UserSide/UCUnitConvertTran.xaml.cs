using GalnoTix.model;
using GalnoTix.model_cs;
using GalnoTix.Popup;
using Syncfusion.UI.Xaml.Grid;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Unit convert: takes a quantity of one item out of a godown and brings a quantity of another
    /// item (the same goods in another unit, e.g. boxes into pieces) in. The out line (isFrom 1)
    /// draws the godown's oldest stock rows with stock_tran_tbl rows of entity 12, status 2; the in
    /// line (isFrom 0) adds one row of entity 13, status 1, valued at the cost drawn. Each line's
    /// boxes come from unit_convert_tran_field_setting_tbl (see StockEntry), named after
    /// unit_convert_tran_tbl's columns. It opens the conversion in
    /// PropGetSet.unit_convert_tran_main_id when a report or the list popup sets it.
    /// </summary>
    public partial class UCUnitConvertTran : UserControl
    {
        KDEDBContext vm = new KDEDBContext(PropGetSet.Server);
        List<item_master_tbl> items;

        public UCUnitConvertTran()
        {
            InitializeComponent();
            items = vm.item_master_tbl.ToList();
            loadGridStock(pnlFrom);
            loadGridStock(pnlTo);
            cmb_godown.ItemsSource = vm.godown_master_tbl.ToList();
            txt_tr_no.Text = Convert.ToString(vm.transaction_number_tbl.FirstOrDefault(r => r.status == 1).unit_convert_tran_no);
            txt_tran_date.SelectedDate = DateTime.Now;
            view();
        }

        /// <summary>
        /// Loads the conversion whose id the popup or a report drill-down left in PropGetSet, then
        /// resets that id.
        /// </summary>
        private void view()
        {
            long id = PropGetSet.unit_convert_tran_main_id;
            PropGetSet.unit_convert_tran_main_id = 0;
            unit_convert_tran_main_tbl main = vm.unit_convert_tran_main_tbl.FirstOrDefault(r => r.id == id);
            if (main == null)
            {
                return;
            }
            txtid.Text = Convert.ToString(main.id);
            txt_tr_no.Text = main.tr_no;
            txt_ref_no.Text = main.ref_no;
            txt_tran_date.SelectedDate = main.tr_date;
            cmb_godown.SelectedValue = main.godown_id;
            unit_convert_tran_tbl from = vm.unit_convert_tran_tbl.FirstOrDefault(r => r.unit_convert_master_id == id && r.isFrom == 1);
            unit_convert_tran_tbl to = vm.unit_convert_tran_tbl.FirstOrDefault(r => r.unit_convert_master_id == id && r.isFrom == 0);
            show(pnlFrom, from);
            show(pnlTo, to);
        }

        /// <summary>
        /// Puts in panel a box for each visible field setting, each drop-down filled from its
        /// source table.
        /// </summary>
        private void loadGridStock(Panel panel)
        {
            string[] labels = null, tables = null;
            string[,] fields = null, types = null;
            TextBox[] txt = null;
            SfMultiColumnDropDownControl[] cbox = null;
            DatePicker[] dp = null;
            int countTxt = 0, countCmb = 0, countDate = 0, uid = 0, item = 0;
            StockEntry.Fill(panel, vm.unit_convert_tran_field_setting_tbl.Where(a => a.is_visible == 1).OrderBy(a => a.sequence), true,
                ref labels, ref fields, ref types, ref tables, ref txt, ref cbox, ref dp,
                ref countTxt, ref countCmb, ref countDate, ref uid, ref item, delegate { }, null, null, null, null);
            for (int i = 0; i < countCmb; i++)
            {
                cbox[i].ItemsSource = vm.GetTable(tables[i])?.ToList();
            }
        }

        /// <summary>
        /// The boxes StockEntry.Fill put in panel, each the second child of its cell.
        /// </summary>
        private static IEnumerable<Control> boxes(Panel panel)
        {
            return panel.Children.OfType<StackPanel>().Select(c => (Control)c.Children[1]);
        }

        /// <summary>
        /// Shows a saved line in the boxes of panel.
        /// </summary>
        private void show(Panel panel, unit_convert_tran_tbl line)
        {
            foreach (Control box in boxes(panel))
            {
                object value = typeof(unit_convert_tran_tbl).GetProperty(box.Name)?.GetValue(line);
                if (box is TextBox)
                    ((TextBox)box).Text = Convert.ToString(value);
                else if (box is DatePicker)
                    ((DatePicker)box).SelectedDate = (DateTime?)value;
                else
                    ((SfMultiColumnDropDownControl)box).SelectedItem = (((SfMultiColumnDropDownControl)box).ItemsSource as List<cmbDummy>)?.FirstOrDefault(r => Convert.ToString(r.id) == Convert.ToString(value));
            }
        }

        private void btn_view_Click(object sender, RoutedEventArgs e)
        {
            new Popupunit_convert_master_view_grid().ShowDialog();
            view();
        }

        /// <summary>
        /// Saves in one database transaction, so a refusal part-way leaves nothing written: the
        /// header (a new conversion takes the next unit_convert_tran_no), then the stock it moved
        /// before is taken back (refused when items were sold from it), then both lines and their
        /// stock rows are written again. A quantity out the godown cannot cover refuses the save.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            unit_convert_tran_tbl from = line(pnlFrom, 1), to = line(pnlTo, 0);
            if (cmb_godown.SelectedIndex == -1 || from == null || to == null)
            {
                MessageBox.Show("Please Enter Valid Godown, Items and Quantities");
                return;
            }
            decimal from_qty = from.Qty.Value, to_qty = to.Qty.Value;

            using (DbContextTransaction tran = vm.Database.BeginTransaction())
            {
                unit_convert_tran_main_tbl main = null;
                if (txtid.Text != "")
                {
                    long old_id = Convert.ToInt64(txtid.Text);
                    main = vm.unit_convert_tran_main_tbl.FirstOrDefault(r => r.id == old_id);
                }
                if (main == null)
                {
                    main = vm.unit_convert_tran_main_tbl.Add(new unit_convert_tran_main_tbl());
                    transaction_number_tbl cmd = vm.transaction_number_tbl.FirstOrDefault(r => r.status == 1);
                    cmd.unit_convert_tran_no = cmd.unit_convert_tran_no + 1;
                }
                main.tr_no = txt_tr_no.Text;
                main.ref_no = string.IsNullOrWhiteSpace(txt_ref_no.Text) ? txt_tr_no.Text : txt_ref_no.Text;
                main.tr_date = txt_tran_date.SelectedDate;
                main.godown_id = Convert.ToInt64(cmb_godown.SelectedValue);
                main.status = 1;
                vm.SaveChanges();

                List<stock_tran_tbl> old = vm.stock_tran_tbl.Where(r => (r.entity == 12 || r.entity == 13) && r.entity_master_id == main.id).ToList();
                if (old.Any(o => o.entity == 13 && vm.stock_tran_tbl.Any(r => r.self_id == o.id && r.status == 2)))
                {
                    MessageBox.Show("Can not change this record as might be items sales from this stock");
                    // Leaving the using rolls the transaction back; a fresh context forgets what it wrote.
                    vm = new KDEDBContext(PropGetSet.Server);
                    return;
                }
                vm.stock_tran_tbl.RemoveRange(old);
                vm.unit_convert_tran_tbl.RemoveRange(vm.unit_convert_tran_tbl.Where(r => r.unit_convert_master_id == main.id));
                vm.SaveChanges();

                from.unit_convert_master_id = to.unit_convert_master_id = main.id;
                // Both lines are in the voucher's godown, whatever their own godown box holds.
                from.godown = to.godown = main.godown_id;
                vm.unit_convert_tran_tbl.Add(from);
                vm.unit_convert_tran_tbl.Add(to);
                decimal? qty = from_qty, value = 0;
                // Oldest stock first, as PropGetSet.UpdateStock draws, but only from this godown.
                foreach (vw_stock_tran available in vm.vw_stock_tran.Where(r => r.item_master_id == from.Name && r.godown == main.godown_id && r.qty > 0).OrderBy(r => r.tran_date).ToList())
                {
                    if (qty == 0)
                    {
                        break;
                    }
                    decimal? take = available.qty < qty ? available.qty : qty;
                    // Valued at the drawn row's tax-inclusive rate (its base rate where it has none).
                    decimal? cost = available.rate_inc ?? available.rate;
                    qty = qty - take;
                    value = value + take * cost;
                    vm.stock_tran_tbl.Add(new stock_tran_tbl
                    {
                        item_master_id = from.Name, tran_date = main.tr_date, narration = "Unit Convert ", qty = take, total_qty = take,
                        rate = available.rate, rate_inc = cost, total_amount = take * cost, godown = main.godown_id,
                        place = available.place, batch_no = available.batch_no, expiry_date = available.expiry_date, mfg_date = available.mfg_date,
                        serial_no = available.serial_no, imei_no = available.imei_no, warranty_date = available.warranty_date, entity = 12,
                        entity_master_id = main.id, self_id = available.id, status = 2, ref_no = main.ref_no, tr_no = main.tr_no,
                        insert_date = DateTime.Now, modify_date = DateTime.Now
                    });
                }
                if (qty > 0)
                {
                    MessageBox.Show("Stock not available for " + items.First(r => r.id == from.Name).Name);
                    vm = new KDEDBContext(PropGetSet.Server);
                    return;
                }
                // Both lines carry the cost drawn; the in line's rate spreads it over the quantity in.
                from.Total = to.Total = main.total_amount = main.net_amount = main.gross_amount = value;
                from.Pur_Rate = from.base_rate = Math.Round(Convert.ToDecimal(value / from_qty), 2);
                to.Pur_Rate = to.base_rate = Math.Round(Convert.ToDecimal(value / to_qty), 2);
                stock_tran_tbl stock_in = vm.stock_tran_tbl.Add(new stock_tran_tbl
                {
                    item_master_id = to.Name, tran_date = main.tr_date, narration = "Unit Convert ", qty = to.Qty, total_qty = to.Qty,
                    rate = to.Pur_Rate, rate_inc = to.Pur_Rate, total_amount = value, godown = main.godown_id, batch_no = to.BatchNo,
                    expiry_date = to.ExpDate, mfg_date = to.mfg_date, serial_no = to.serial_no, imei_no = to.imei_no, warranty_date = to.warranty_date, entity = 13,
                    entity_master_id = main.id, status = 1, ref_no = main.ref_no, tr_no = main.tr_no, insert_date = DateTime.Now, modify_date = DateTime.Now
                });
                vm.SaveChanges();
                to.stock_tran_id = stock_in.id;
                vm.SaveChanges();
                tran.Commit();

                MessageBox.Show("Transaction Saved Successfully");
                PrintInvoiceSetting.PrintReport(Convert.ToString(main.id), "UnitConvert", false, "", NumberToWord.WordConvert(Convert.ToDecimal(value)));
            }
            btnClear_Click(null, null);
        }

        /// <summary>
        /// A conversion line from the boxes of panel (each set on the column it is named after), in
        /// the item's own unit; null without an item and a quantity above 0, when a box the field
        /// settings require is empty, or when a box holds what its column cannot take.
        /// </summary>
        private unit_convert_tran_tbl line(Panel panel, long isFrom)
        {
            List<string> required = vm.unit_convert_tran_field_setting_tbl.Where(a => a.allow_null == 0).Select(a => a.field_name).ToList();
            unit_convert_tran_tbl line = new unit_convert_tran_tbl { isFrom = isFrom, status = 1 };
            foreach (Control box in boxes(panel))
            {
                object value = box is TextBox ? ((TextBox)box).Text : box is DatePicker ? ((DatePicker)box).SelectedDate : ((SfMultiColumnDropDownControl)box).SelectedValue;
                PropertyInfo column = typeof(unit_convert_tran_tbl).GetProperty(box.Name);
                if (Convert.ToString(value) == "")
                {
                    if (required.Contains(box.Name))
                        return null;
                    continue;
                }
                try
                {
                    column?.SetValue(line, Convert.ChangeType(value, Nullable.GetUnderlyingType(column.PropertyType) ?? column.PropertyType));
                }
                catch (Exception)
                {
                    return null;
                }
            }
            item_master_tbl item = items.FirstOrDefault(r => r.id == line.Name);
            if (item == null || !(line.Qty > 0))
                return null;
            line.Uid = item.Uid;
            line.Item_Code = item.Item_Code;
            line.Unit = item.Unit;
            line.HSN_ACS = item.HSN_ACS;
            return line;
        }

        private void btn_print_Click(object sender, RoutedEventArgs e)
        {
            if (txtid.Text != "")
            {
                PropGetSet.FromPrintButton = 1;
                PrintInvoiceSetting.PrintReport(txtid.Text, "UnitConvert", false, "", NumberToWord.WordConvert(Convert.ToDecimal(vm.unit_convert_tran_main_tbl.Find(Convert.ToInt64(txtid.Text)).gross_amount)));
            }
        }

        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            (this.Parent as ContentControl).Content = new UCUnitConvertTran();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
            {
                (this.Parent as ContentControl).Content = new UCHomePage();
            }
        }
    }
}
