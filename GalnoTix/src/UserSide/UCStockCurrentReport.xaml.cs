using GalnoTix.model;
using GalnoTix.model_cs;
using Syncfusion.UI.Xaml.Grid;
using Syncfusion.UI.Xaml.Grid.Converter;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCStockCurrentReport.xaml
    /// </summary>
    public partial class UCStockCurrentReport : UserControl
    {
        /// <summary>
        /// One database context serves the control for its whole life: the combo tables, the field
        /// settings and every search query go through it.
        /// </summary>
        KDEDBContext vm = new KDEDBContext(PropGetSet.Server);
        List<vw_stock_report> l_list = new List<vw_stock_report>();
        /// <summary>
        /// mid counts the visible configured columns generated before the "status" column. findmid
        /// turns true once "status" has been generated, which stops that counting for good,
        /// including across later column regenerations.
        /// </summary>
        int mid; bool findmid = false;
        /// <summary>
        /// Both column handlers look up each generated column's mapping name here to decide whether
        /// it stays and what header it gets.
        /// </summary>
        List<stock_current_field_setting_tbl> fieldSetting = new List<stock_current_field_setting_tbl>();
        public UCStockCurrentReport()
        {
            InitializeComponent();

            // The default range is the financial year from 1 April of CurrentYear to 31 March of
            // the next year, written in the current culture's short date format.
            string fs_startdate = new DateTime(PropGetSet.CurrentYear, 4, 1).ToShortDateString();
            txt_from.Text = fs_startdate;
            string fs_enddate = new DateTime(PropGetSet.CurrentYear + 1, 3, 31).ToShortDateString();
            txt_to.Text = fs_enddate;

            grdItem.SelectionController = new GridSelectionControllerExt(grdItem);

            grdItem.PreviewKeyDown += GrdItem_PreviewKeyDown;
            // Read before any search, so the columns generated by the first ItemsSource assignment
            // can already consult the settings.
            fieldSetting = vm.stock_current_field_setting_tbl.ToList();

            // Esc is caught on the tunnelling preview pass, so it prompts wherever focus is inside
            // the control. The combos are filled only once the control has loaded.
            PreviewKeyDown += HandleEsc;
            Loaded += cmb_Loaded;
        }

        private void cmb_Loaded(object sender, RoutedEventArgs e)
        {
           txt_search.Focus();
            try
            {
                // The cleanup calls are wrapped so a failure is swallowed and the combos still get
                // filled. If the first call throws, the second is skipped.
                PropGetSet.CleanUp();
                PropGetSet.StockCleanup();
            }
            catch (Exception)
            {

            }

            // Each combo gets the table from GetTable plus an extra entry with id 0 labelled
            // "All". btnSearch_Click treats a selected value of "0" as no filter. A null table
            // leaves that combo without items.
            var fs_item = vm.GetTable("item_master_tbl");
            if (fs_item != null)
            {
                // The item code combo displays uid, so its "All" entry fills uid rather than name.
                fs_item.Add(new cmbDummy { id = 0, uid = "All" });
                cmb_itemcode.ItemsSource = fs_item;
                this.cmb_itemcode.SelectedValuePath = "id";
                this.cmb_itemcode.DisplayMemberPath = "uid";
            }

            // Item code and item name list the same table and both filter on item_master_id.
            var fs_itemname = vm.GetTable("item_master_tbl");
            if (fs_itemname != null)
            {
                fs_itemname.Add(new cmbDummy { id = 0, name = "All" });
                cmb_itemname.ItemsSource = fs_itemname;
                this.cmb_itemname.SelectedValuePath = "id";
                this.cmb_itemname.DisplayMemberPath = "name"; //display Name
            }

            var fs_itemtype = vm.GetTable("item_type_master_tbl");
            if (fs_itemtype != null)
            {
                fs_itemtype.Add(new cmbDummy { id = 0, name = "All" });
                cmb_itemtype.ItemsSource = fs_itemtype;
                this.cmb_itemtype.SelectedValuePath = "id";
                this.cmb_itemtype.DisplayMemberPath = "name"; //display Name
            }

            var fs_item_of_company = vm.GetTable("item_of_company_tbl");
            if (fs_item_of_company != null)
            {
                fs_item_of_company.Add(new cmbDummy { id = 0, name = "All" });
                cmb_companyname.ItemsSource = fs_item_of_company;
                this.cmb_companyname.SelectedValuePath = "id";
                this.cmb_companyname.DisplayMemberPath = "name"; //display Name
            }

            var fs_godown = vm.GetTable("godown_master_tbl");
            if (fs_godown != null)
            {
                fs_godown.Add(new cmbDummy { id = 0, name = "All" });
                cmb_godown.ItemsSource = fs_godown;
                this.cmb_godown.SelectedValuePath = "id";
                this.cmb_godown.DisplayMemberPath = "name"; //display Name
            }

            var place_master_tbl = vm.GetTable("place_master_tbl");
            if (place_master_tbl != null)
            {
                place_master_tbl.Add(new cmbDummy { id = 0, name = "All" });
                cmb_location.ItemsSource = place_master_tbl;
                this.cmb_location.SelectedValuePath = "id";
                this.cmb_location.DisplayMemberPath = "name"; //display Name
            }
        }

        /// <summary>
        /// Asks with a Yes/No box that defaults to No. On Yes, the parent ContentControl's content
        /// is replaced by a new home page, which discards this control and all its state.
        /// </summary>
        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                if (MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                {
                    var corporateWindow = (Parent as ContentControl);
                    corporateWindow.Content = new UCHomePage();
                }
            }
        }

        /// <summary>
        /// The count includes the summary rows. The quantity and valuation are the sums over
        /// summary rows only, as accumulated in btnSearch_Click.
        /// </summary>
        private void sum(int total, decimal? qty, decimal? valuation)
        {
            lblTotalRecords.Content = total;
            lblTotalDebitAmount.Content = qty;
            lblValuation_val.Content = valuation;
        }

        private void GrdItem_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {

        }

        /// <summary>
        /// The selected item is read as vw_stock_current. A null or zero item_master_id opens
        /// nothing, since Convert.ToString of a null nullable gives an empty string. Summary rows
        /// carry the item's id, so they open the same detail as that item's transaction rows.
        /// </summary>
        private void grdItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            object objDSelectedItems = grdItem.SelectedItem;
            if (objDSelectedItems == null)
                return;

            var stock_main = objDSelectedItems as vw_stock_current;
            long? ID = stock_main.item_master_id;

            if (Convert.ToString(ID) != "" && ID != 0)
            {
                // stock_tran_id gets the id here, and OpenEntry also stores it in
                // stock_current_tran_id.
                PropGetSet.stock_tran_id = Convert.ToInt64(ID);
                OpenEntry(stock_main, ID);
            }
        }

        /// <summary>
        /// Returns without touching the grid if the To text is not a date. Otherwise the grid and
        /// labels are replaced on every run, even when no item produces rows.
        /// </summary>
        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            int fs_calc_roundoffrate;
            int fs_in_to_out;
            // Scale factor: 100 when is_calc_roundoffrate is 1, otherwise 1. Each rate term
            // multiplies its quantity share by it and divides it back out after applying the rate.
            // The factor therefore cancels, apart from decimal rounding of the intermediate
            // values.
            if (PropGetSet.is_calc_roundoffrate == 1)
            {
                fs_calc_roundoffrate = 100;
            }
            else
            {
                fs_calc_roundoffrate = 1;
            }

            // The sign is used only for the PR_tran terms below. When is_in_to_out is 1, those
            // terms are subtracted from the rate.
            if (PropGetSet.is_in_to_out == 1)
            {
                fs_in_to_out = -1;
            }
            else
            {
                fs_in_to_out = 1;
            }

            // The lower bound is fixed, so txt_from never narrows the results; only the To date
            // does.
            var from_date = Convert.ToDateTime("2000-01-01");
            // DateTime.TryParse parses with the current culture, in which the default is written.
            // Text that is no date leaves the grid as it is.
            DateTime to_date;
            if (!DateTime.TryParse(txt_to.Text, out to_date))
                return;

            // Deferred query: each Where below only extends it, and nothing runs until result3 is
            // enumerated per item.
            var result1 = vm.vw_stock_current.Where(r => r.tran_date >= from_date && r.tran_date <= to_date);

            // Selected index 0 to 4 picks batch, serial, IMEI, ref or tr number for a Contains
            // match with the search text. Any other index, including -1, applies no text filter.
            if (cmb_textnos.SelectedIndex == 0)
            {
                if (result1 != null)
                    result1 = result1.Where(r => r.batch_no.Contains(txt_search.Text));
            }
            if (cmb_textnos.SelectedIndex == 1)
            {
                if (result1 != null)
                    result1 = result1.Where(r => r.serial_no.Contains(txt_search.Text));
            }
            if (cmb_textnos.SelectedIndex == 2)
            {
                if (result1 != null)
                    result1 = result1.Where(r => r.imei_no.Contains(txt_search.Text));
            }
            if (cmb_textnos.SelectedIndex == 3)
            {
                if (result1 != null)
                    result1 = result1.Where(r => r.ref_no.Contains(txt_search.Text));
            }
            if (cmb_textnos.SelectedIndex == 4)
            {
                if (result1 != null)
                    result1 = result1.Where(r => r.tr_no.Contains(txt_search.Text));
            }

            // Each combo filter is skipped when nothing is selected (index -1) or "All" (value
            // "0") is chosen. Otherwise the selected value is converted to long and matched
            // against its column.
            if (cmb_itemcode.SelectedIndex != -1)
            {
                if (Convert.ToString(cmb_itemcode.SelectedValue) != "0")
                {
                    long ItemCode = Convert.ToInt64(cmb_itemcode.SelectedValue);
                    if (result1 != null)
                        result1 = result1.Where(r => r.item_master_id == ItemCode);
                }
            }

            if (cmb_itemtype.SelectedIndex != -1)
            {
                if (Convert.ToString(cmb_itemtype.SelectedValue) != "0")
                {
                    long ItemType = Convert.ToInt64(cmb_itemtype.SelectedValue);
                    if (result1 != null)
                        result1 = result1.Where(r => r.Item_Type == ItemType);
                }
            }

            // This matches the same column as the item code filter, so two different items chosen
            // in the two combos leave no rows.
            if (cmb_itemname.SelectedIndex != -1)
            {
                if (Convert.ToString(cmb_itemname.SelectedValue) != "0")
                {
                    long ItemName = Convert.ToInt64(cmb_itemname.SelectedValue);
                    if (result1 != null)
                        result1 = result1.Where(r => r.item_master_id == ItemName);
                }
            }

            if (cmb_companyname.SelectedIndex != -1)
            {
                if (Convert.ToString(cmb_companyname.SelectedValue) != "0")
                {
                    long company_info = Convert.ToInt64(cmb_companyname.SelectedValue);
                    if (result1 != null)
                        result1 = result1.Where(r => r.Company_Name == company_info);
                }
            }

            if (cmb_godown.SelectedIndex != -1)
            {
                if (Convert.ToString(cmb_godown.SelectedValue) != "0")
                {
                    long godown_cmb = Convert.ToInt64(cmb_godown.SelectedValue);
                    if (result1 != null)
                        result1 = result1.Where(r => r.godown == godown_cmb);
                }
            }

            if (cmb_location.SelectedIndex != -1)
            {
                if (Convert.ToString(cmb_location.SelectedValue) != "0")
                {
                    long location_cmb = Convert.ToInt64(cmb_location.SelectedValue);
                    if (result1 != null)
                        result1 = result1.Where(r => r.place == location_cmb);
                }
            }

            if (result1 != null)
            {
                List<vw_stock_current> l = new List<vw_stock_current>();
                // indx collects the list position of each summary row.
                List<int> indx = new List<int>();

                IQueryable<long?> result2 = null;
                // The item ids come from stock_tran_tbl when zero entries are shown, and from
                // vw_stock_tran otherwise. The filters above do not narrow them, so an item with
                // no filtered rows still has its rate queries run but adds nothing to the list.
                if (chk_zero_entry.IsChecked == true)
                {
                    result2 = vm.stock_tran_tbl
                   .Select(r => r.item_master_id).Distinct();
                }
                else
                {
                    result2 = vm.vw_stock_tran
                   .Select(r => r.item_master_id).Distinct();
                }

                int index = 0;
                // total_rate sums the summary quantities and total_rate2 sums the valuations. Both
                // are nullable, so a null summary quantity makes total_rate null for the rest of
                // the loop.
                decimal? total_rate = 0;
                decimal? total_rate2 = 0;
                foreach (long? distinct_item in result2)
                {
                    decimal? cStock = 0;
                    decimal? tran_rate_inc = 0;
                    string uid = "";
                    string name = "";
                    long? item_id = 0;

                    vw_stock_current l_copy = new vw_stock_current();
                    // The item's rows from the filtered query with status 1 or 3. These feed both
                    // the listed rows and the stock total.
                    var result3 = result1.Where(r => (r.status == 1 || r.status == 3) && r.item_master_id == distinct_item);

                    // tar_ent is the total qty of this item's status 1 stock_tran_tbl rows up to
                    // the To date. It divides every quantity below; when it is 0 the rate stays 0,
                    // so the item's valuation is 0.
                    decimal tar_ent = vm.stock_tran_tbl.Where(r => r.status == 1 && r.tran_date <= to_date && r.item_master_id == distinct_item).Sum(r => r.qty) ?? 0;

                    // The weighted rate is built as rate × qty / tar_ent summed over several
                    // sources. Example with factor 100 and tar_ent 10: qty 4 at rate 50 gives 4/10
                    // = 0.4, then ×100 = 40, ×50 = 2000, /100 = 20. Adding qty 6 at 60 gives a
                    // further 36, so the rate is 56.
                    if (tar_ent != 0)
                    {
                        // Entity 0 rows with any non-zero status count here, while tar_ent sums
                        // status 1 rows only.
                        foreach (var mr in vm.stock_tran_tbl.Where(r => r.tran_date <= to_date && r.item_master_id == distinct_item && r.entity == 0 && r.status != 0))
                        {
                            decimal rate_1 = 0;
                            if (tar_ent != 0)
                            {
                                var req_qty_1 = (mr.qty ?? 0) / (tar_ent);
                                rate_1 = req_qty_1 * fs_calc_roundoffrate;
                            }
                            decimal rate_inc_1 = (mr.rate_inc ?? 0) * rate_1;
                            decimal fs_rate_inc_1 = rate_inc_1 / fs_calc_roundoffrate;
                            tran_rate_inc = tran_rate_inc + fs_rate_inc_1;
                        }

                        // Purchase report lines are matched to the item through Name_1 and add
                        // Pur_Rate weighted by Qty.
                        foreach (var pr in vm.vw_purchase_report.Where(r => r.TrDate <= to_date && r.Name_1 == distinct_item))
                        {
                            decimal req_qty = 0;
                            if (tar_ent != 0)
                            {
                                var req_qty_1 = (pr.Qty ?? 0) / (tar_ent);
                                req_qty = req_qty_1 * fs_calc_roundoffrate;
                            }
                            decimal rate_inc = (pr.Pur_Rate ?? 0) * req_qty;
                            decimal fs_rate_inc = rate_inc / fs_calc_roundoffrate;
                            tran_rate_inc = tran_rate_inc + fs_rate_inc;
                        }

                        // Each main row up to the To date runs its own query for this item's
                        // lines. Those lines scale remaining_qty but multiply it by rate_1, which
                        // is 0, so each adds 0.
                        foreach (var main in vm.DC_tran_main_tbl.Where(r => r.tr_date <= to_date))
                        {
                            foreach (var dd in vm.DC_tran_tbl.Where(r => r.DC_master_id == main.id && r.Name == distinct_item))
                            {
                                decimal req_qty_1 = 0;
                                if (tar_ent != 0)
                                {
                                    var req_qty_11 = (dd.remaining_qty ?? 0) / (tar_ent);
                                    req_qty_1 = req_qty_11 * fs_calc_roundoffrate;
                                }
                                int rate_1 = 0;
                                decimal rate_1_2 = req_qty_1 * rate_1;
                                decimal fs_rate_inc_1 = rate_1_2 / fs_calc_roundoffrate;
                                tran_rate_inc = tran_rate_inc + fs_rate_inc_1;
                            }
                        }

                        // PR lines add Pur_Rate weighted by Qty, times the sign. For example, qty
                        // 2 of tar_ent 10 at rate 30 with sign -1 takes 6 off the rate.
                        foreach (var pr_main in vm.PR_tran_main_tbl.Where(r => r.tr_date <= to_date))
                        {
                            foreach (var pr in vm.PR_tran_tbl.Where(r => r.PR_master_id == pr_main.id && r.Name == distinct_item))
                            {
                                decimal req_qty2 = 0;
                                if (tar_ent != 0)
                                {
                                    var req_qty3 = (pr.Qty ?? 0) / (tar_ent);
                                    req_qty2 = req_qty3 * fs_calc_roundoffrate;
                                }
                                req_qty2 = req_qty2 * fs_in_to_out;
                                var purrate = pr.Pur_Rate ?? 0;
                                decimal rate_2 = purrate * req_qty2;
                                decimal fs_rate_inc_2 = rate_2 / fs_calc_roundoffrate;
                                tran_rate_inc = tran_rate_inc + fs_rate_inc_2;
                            }
                        }

                        // Entity 13 rows with status 1 add rate_inc weighted by qty, on top of the
                        // entity 0 terms added above.
                        foreach (var opn in vm.stock_tran_tbl.Where(r => r.tran_date <= to_date && r.item_master_id == distinct_item && r.entity == 13 && r.status == 1))
                        {
                            decimal req_qty4 = 0;
                            if (tar_ent != 0)
                            {
                                var req_qty5 = (opn.qty ?? 0) / (tar_ent);
                                req_qty4 = req_qty5 * fs_calc_roundoffrate;
                            }
                            var oprate = opn.rate_inc ?? 0;
                            decimal rate_3 = oprate * req_qty4;
                            decimal fs_rate_inc_3 = rate_3 / fs_calc_roundoffrate;
                            tran_rate_inc = tran_rate_inc + fs_rate_inc_3;
                        }
                    }

                    if (result3 != null)
                    {
                        // Unchecked drops rows whose qty is 0. Checked, or an indeterminate null,
                        // keeps them.
                        if (chk_zero_entry.IsChecked == false)
                        {
                            result3 = result3.Where(r => r.qty != 0);
                        }
                        result3 = result3.OrderBy(r => r.tran_date);

                        // Enumerating runs the query. l_copy ends as the latest row by date, and
                        // its descriptive fields fill the summary in detail mode. Without details,
                        // each row is passed with a new object to CopyPropertyValuesForReport, and
                        // the new object is listed.
                        foreach (vw_stock_current a in result3)
                        {
                            l_copy = a;
                            item_id = a.item_master_id;
                            uid = a.Uid;
                            name = a.Name;
                            if (chk_details.IsChecked == false)
                            {
                                vw_stock_current d = new vw_stock_current();
                                PropGetSet.CopyPropertyValuesForReport(a, d, "");
                                l.Add(d);
                            }
                            // A row with a null qty makes cStock null for the rest of this item.
                            cStock = cStock + a.qty;
                        }
                    }

                    // Count() issues another query. An item left with no rows gets no summary row.
                    if (result3 != null && result3.Count() > 0)
                    {
                        vw_stock_current u = new vw_stock_current();
                        u.item_master_id = Convert.ToInt64(item_id);
                        u.Uid = uid;
                        // Without details, the summary is a "Total" line under the item's rows.
                        // With details, it is the item's only row and carries the item name.
                        u.Name = chk_details.IsChecked == false ? "Total" : name;
                        u.qty = cStock;
                        u.rate_inc = tran_rate_inc;
                        // The summary is stamped with the current time, not with any transaction
                        // date.
                        u.tran_date = DateTime.Now;
                        if (chk_details.IsChecked == true)
                        {
                            u.ItemType = l_copy.ItemType;
                            u.Item_Code = l_copy.Item_Code;
                            u.BrandName = l_copy.BrandName;
                            u.Item_Description = l_copy.Item_Description;
                            u.CompanyName = l_copy.CompanyName;
                            u.Packing_Size = l_copy.Packing_Size;
                            u.Colour = l_copy.Colour;
                            u.ItemSize = l_copy.ItemSize;
                        }
                        // Stock × rate, rounded to 2 places through double. For example, 12 × 56
                        // gives 672.00. A null stock or rate converts to 0.
                        u.Valuation = Convert.ToDecimal(Math.Round(Convert.ToDouble(cStock * tran_rate_inc), 2));
                        l.Add(u);
                        index = l.Count();
                        total_rate = total_rate + u.qty;
                        total_rate2 = total_rate2 + u.Valuation;
                        // index - 1 is the position of the summary row just added.
                        indx.Add(index - 1);
                    }
                }

                // Assigning ItemsSource regenerates the columns, which fires the
                // AutoGeneratingColumn handler for each property.
                grdItem.ItemsSource = l;
                if (chk_details.IsChecked == false)
                {
                    // Without details, the summary row positions are published. With details,
                    // PropGetSet.Close keeps whatever value it had before.
                    PropGetSet.Close = indx;
                }

                sum(l.Count, total_rate, total_rate2);
            }
            else
            {
                grdItem.ItemsSource = null;
            }
        }

        /// <summary>
        /// Setting Cancel removes a column. Id, godown, place and status columns are removed.
        /// Sr_No, Valuation, Uid, godown_11 and place_11 always stay. Any other column stays only
        /// when a field setting with its mapping name has is_visible 1, and it then takes that
        /// setting's name as its header.
        /// </summary>
        private void grdItem_AutoGeneratingColumn(object sender, Syncfusion.UI.Xaml.Grid.AutoGeneratingColumnArgs e)
        {
            if (e.Column is GridTextColumn)
            {
                (e.Column as GridTextColumn).TextWrapping = System.Windows.TextWrapping.Wrap;
                e.Column.HeaderText = e.Column.HeaderText.Replace("_", " ");
            }

            // This cancels without returning, so the settings loop still runs. That loop can
            // rename the column but never clears Cancel.
            if (e.Column.MappingName.ToString() == "id" || e.Column.MappingName == "item_master_id" || e.Column.MappingName.ToString() == "id1" || e.Column.MappingName == "item_master_id1")
            {
                e.Cancel = true;
            }
            if (e.Column.MappingName.ToString() == "Sr_No")
            {
                return;
            }
            if (e.Column.MappingName == "Valuation")
            {
                return;
            }
            if (e.Column.MappingName == "Uid" || e.Column.MappingName == "Uid1")
            {
                // "Uid" becomes "Item Id" and "Uid1" becomes "Item Id1".
                e.Column.HeaderText = e.Column.MappingName.Replace("Uid", "Item Id");
                return;
            }
            if (e.Column.MappingName == "godown" || e.Column.MappingName == "place")
            {
                e.Cancel = true;
                return;
            }
            if (e.Column.MappingName.ToString() == "godown_11")
            {
                e.Column.HeaderText = "Godown";
                return;
            }

            if (e.Column.MappingName.ToString() == "place_11")
            {
                e.Column.HeaderText = "Location";
                return;
            }

            bool fs_is_col_avail = false;
            // There is no break, so duplicate field_name settings each add to mid, and the last
            // visible one sets the header.
            foreach (var v in fieldSetting)
            {
                if (e.Column.MappingName == v.field_name)
                {
                    if (v.is_visible == 1)
                    {
                        if (findmid == false)
                        {
                            mid = mid + 1;
                        }
                        fs_is_col_avail = true;
                        e.Column.HeaderText = v.name;
                    }

                }


            }
            // Checked after the loop, so a visible setting named status still adds to mid before
            // findmid is set.
            if (e.Column.MappingName.ToString() == "status")
            {
                findmid = true;
                e.Cancel = true;
                return;
            }
            if (fs_is_col_avail == false)
            {
                e.Cancel = true;
            }
        }
        /// <summary>
        /// Same rules for a WPF DataGrid. Id, godown and place columns are hidden through
        /// Visibility instead of removed, and columns whose setting has controller_type "date" get
        /// a date format.
        /// </summary>
        private void grdItem_AutoGeneratingColumn(object sender, System.Windows.Controls.DataGridAutoGeneratingColumnEventArgs e)
        {
            if (e.PropertyName.ToString() == "id" || e.PropertyName == "item_master_id" || e.PropertyName.ToString() == "id1" || e.PropertyName == "item_master_id1")
            {
                e.Column.Visibility = Visibility.Hidden;
                e.Cancel = false;
            }
            if (e.PropertyName.ToString() == "Sr_No")
            {
                e.Cancel = false;
                return;
            }

            if (e.PropertyName == "Valuation")
            {
                e.Column.Visibility = Visibility.Visible;
                e.Cancel = false;
                return;
            }
            if (e.PropertyName == "Uid" || e.PropertyName == "Uid1")
            {
                e.Column.Header = e.PropertyName.Replace("Uid", "Item Id");
                e.Cancel = false;
                return;
            }
            if (e.PropertyName == "godown" || e.PropertyName == "place")
            {
                e.Column.Visibility = Visibility.Hidden;
                e.Cancel = false;
                return;
            }
            if (e.PropertyName.ToString() == "godown_11")
            {
                e.Column.Header = "Godown";
                e.Column.Visibility = Visibility.Visible;
                e.Cancel = false;
                return;
            }

            if (e.PropertyName.ToString() == "place_11")
            {
                e.Column.Header = "Location";
                e.Column.Visibility = Visibility.Visible;
                e.Cancel = false;
                return;
            }

            bool fs_is_col_avail = false;
            foreach (var v in fieldSetting)
            {
                if (e.PropertyName == v.field_name)
                {
                    if (v.is_visible == 1)
                    {
                        if (findmid == false)
                        {
                            mid = mid + 1;
                        }
                        fs_is_col_avail = true;
                        e.Column.Header = v.name;
                        // The cast expects a text column. Its binding gets a fixed day/month/year
                        // format whatever the culture.
                        if (v.controller_type == "date")
                        {
                            (e.Column as DataGridTextColumn).Binding.StringFormat = "dd/MM/yyyy";
                        }
                    }

                }


            }
            if (e.PropertyName.ToString() == "status")
            {
                findmid = true;
                e.Cancel = true;
                return;
            }
            if (fs_is_col_avail == false)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Every keystroke reruns the whole search, including all the per-item rate queries.
        /// </summary>
        private void txtSearch_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        /// <summary>
        /// Reruns the search, although the From date does not enter the query.
        /// </summary>
        private void txt_from_CalendarClosed(object sender, System.Windows.RoutedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        /// <summary>
        /// Picking a new To date reruns the search with that date as the upper bound of the rows
        /// and of every rate query.
        /// </summary>
        private void txt_to_CalendarClosed(object sender, System.Windows.RoutedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        /// <summary>
        /// Enter opens the selected row on key up, with the same checks as the mouse handler.
        /// </summary>
        private void grdItem_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                object objDSelectedItems = grdItem.SelectedItem;
                if (objDSelectedItems == null)
                    return;

                var stock_main = objDSelectedItems as vw_stock_current;
                long? ID = stock_main.item_master_id;

                if (Convert.ToString(ID) != "" && ID != 0)
                {
                    PropGetSet.stock_tran_id = Convert.ToInt64(ID);
                    OpenEntry(stock_main, ID);
                }

            }
        }

        /// <summary>
        /// Stores the id for the detail report and replaces the parent's content with a new
        /// UCStockDetailReport, discarding this control.
        /// </summary>
        private void OpenEntry(vw_stock_current stock_main, long? ID)
        {
            PropGetSet.stock_current_tran_id = Convert.ToInt64(ID);
            {
                var corporateWindow = (Parent as ContentControl);
                corporateWindow.Content = new UCStockDetailReport();
            }
        }

        /// <summary>
        /// Resets Handled for Return on the tunnelling pass, so the key press is not left marked as
        /// handled at this point.
        /// </summary>
        private void Window_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                e.Handled = false;
            }
        }

        /// <summary>
        /// The same reset for the key up of Return, on which grdItem_KeyUp opens the selected row.
        /// </summary>
        private void Window_PreviewKeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                e.Handled = false;
            }
        }

        /// <summary>
        /// Toggling this box only reruns the search.
        /// </summary>
        private void chk_showInfo_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        /// <summary>
        /// A new instance resets every filter, both dates and the grid through its constructor and
        /// Loaded handler.
        /// </summary>
        private void btnClear_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var corporateWindow = (Parent as ContentControl);
            corporateWindow.Content = new UCStockCurrentReport();
        }

        /// <summary>
        /// Esc on key up asks the same question as HandleEsc and, on Yes, also returns to the home
        /// page.
        /// </summary>
        private void Grid_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                if (MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                {
                    var corporateWindow = (Parent as ContentControl);
                    corporateWindow.Content = new UCHomePage();
                }
            }
        }

        /// <summary>
        /// Switches between per-row listing with Total lines and one row per item, then reruns the
        /// search.
        /// </summary>
        private void chk_details_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            btnSearch_Click(null, null);
        }
        /// <summary>
        /// Reruns the search so the zero-quantity rule and the source of item ids both change.
        /// </summary>
        private void chk_zero_entry_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            btnSearch_Click(null, null);
        }


        /// <summary>
        /// Prints the grid in landscape, titled with the report name and the raw From and To texts.
        /// </summary>
        private void print_Click(object sender, RoutedEventArgs e)
        {
            PropGetSet.PrintSetting(grdItem, "Stock Current Report", txt_from.Text, txt_to.Text, true, true, 50, 0, Syncfusion.UI.Xaml.Grid.PrintOrientation.Landscape);
        }

        /// <summary>
        /// Exports the grid's current view with default export options and passes the result to
        /// clsExportToExcel.ExportExcel.
        /// </summary>
        private void ExcelExport_Click(object sender, RoutedEventArgs e)
        {
            var excelEngine = new Syncfusion.UI.Xaml.Grid.Converter.ExcelExportingOptions();
            clsExportToExcel.ExportExcel(grdItem.ExportToExcel(grdItem.View, excelEngine));
        }
    }
}
