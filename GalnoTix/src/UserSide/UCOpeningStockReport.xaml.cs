/*
 * Builds an opening stock report. For each item it takes stock rows dated before the From date, or
 * with entity 0, and subtracts what was issued against each row before that date. The remainders
 * are shown in grdItem with a total row and valuation per item. The filter combos are filled on
 * Loaded with an extra "All" entry of id 0. The search text, the date pickers and the checkboxes
 * all rerun btnSearch_Click, which rebuilds the whole list through the one context held in vm.
 * Column headers and visibility come from stock_current_field_setting_tbl, read once in the
 * constructor, and picking a row stores its item id in PropGetSet and swaps the parent's content
 * for the stock detail report.
 */
namespace GalnoTix.UserSide
{
    using GalnoTix.model;
    using GalnoTix.model_cs;
    using Syncfusion.UI.Xaml.Grid;
    using Syncfusion.UI.Xaml.Grid.Converter;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// Interaction logic for UCOpeningStockReport.xaml
    /// </summary>
    public partial class UCOpeningStockReport : UserControl
    {
        /// <summary>
        /// Variable declaration
        /// </summary>
        private KDEDBContext vm = new KDEDBContext(PropGetSet.Server);

        /// <summary>
        /// The mid
        /// </summary>
        private int mid;

        /// <summary>
        /// The findmid
        /// </summary>
        private bool findmid;

        /// <summary>
        /// The l_list
        /// </summary>
        private List<vw_stock_report> l_list = new List<vw_stock_report>();

        /// <summary>
        /// The field setting
        /// </summary>
        private List<stock_current_field_setting_tbl> fieldSetting = new List<stock_current_field_setting_tbl>();

        /// <summary>
        /// Initializes a new instance of the <see cref="UCOpeningStockReport" /> class.
        /// </summary>
        public UCOpeningStockReport()
        {
            // The steps after InitializeComponent use the named XAML controls, so they must follow
            // it. The field settings are read only here, so edits to
            // stock_current_field_setting_tbl made while the control is open show only in a new
            // instance, such as the one btnClear_Click creates.
            this.InitializeComponent();

            // The default range is 1 April of CurrentYear to 31 March of the next year, written as
            // current culture short date text, which Convert.ToDateTime in the search reads back.
            string frm_dt = new DateTime(Convert.ToInt32(PropGetSet.CurrentYear), 4, 1).ToShortDateString();
            this.txt_from.Text = frm_dt;
            string to_dt = new DateTime(Convert.ToInt32(PropGetSet.CurrentYear) + 1, 3, 31).ToShortDateString();
            this.txt_to.Text = to_dt;
            this.grdItem.SelectionController = new GridSelectionControllerExt(this.grdItem);
            // Escape is handled on the control's own PreviewKeyDown below. Preview events tunnel
            // from the control down to its children, so HandleEsc sees the key before any child
            // does.
            this.grdItem.PreviewKeyDown += new KeyEventHandler(this.GrdItem_PreviewKeyDown);
            this.fieldSetting = this.vm.stock_current_field_setting_tbl.ToList();
            this.PreviewKeyDown += new KeyEventHandler(this.HandleEsc);
            // Filling the combos and focusing the search box wait for Loaded, when the child
            // controls are in the visual tree.
            this.Loaded += this.cmb_Loaded;
        }

        private void cmb_Loaded(object sender, RoutedEventArgs e)
        {
            this.txt_search.Focus();

            // Item code and item name both list item_master_tbl, fetched by separate calls. The
            // code combo displays uid, the name combo displays name, and both use id as the value.
            var itemsviewdummy = this.vm.GetTable("item_master_tbl");
            if (itemsviewdummy != null)
            {
                // The "All" entry is appended after the table rows with id 0. btnSearch_Click
                // treats a SelectedValue of "0" like no selection and applies no filter. Only uid
                // is set because this combo shows uid.
                itemsviewdummy.Add(new cmbDummy { id = 0, uid = "All" });
                this.cmb_itemcode.ItemsSource = itemsviewdummy;
                this.cmb_itemcode.SelectedValuePath = "id";
                this.cmb_itemcode.DisplayMemberPath = "uid";
            }

            var item_name_dummy = this.vm.GetTable("item_master_tbl");
            if (item_name_dummy != null)
            {
                item_name_dummy.Add(new cmbDummy { id = 0, name = "All" });
                this.cmb_itemname.ItemsSource = item_name_dummy;
                this.cmb_itemname.SelectedValuePath = "id";
                this.cmb_itemname.DisplayMemberPath = "name";
            }

            // The other four combos follow the same pattern and feed the Item_Type, Company_Name,
            // godown and place filters of the search.
            var item_type_name_dummy = this.vm.GetTable("item_type_master_tbl");
            if (item_type_name_dummy != null)
            {
                item_type_name_dummy.Add(new cmbDummy { id = 0, name = "All" });
                this.cmb_itemtype.ItemsSource = item_type_name_dummy;
                this.cmb_itemtype.SelectedValuePath = "id";
                this.cmb_itemtype.DisplayMemberPath = "name";
            }

            var companyNameDummy = this.vm.GetTable("item_of_company_tbl");
            if (companyNameDummy != null)
            {
                companyNameDummy.Add(new cmbDummy { id = 0, name = "All" });
                this.cmb_companyname.ItemsSource = companyNameDummy;
                this.cmb_companyname.SelectedValuePath = "id";
                this.cmb_companyname.DisplayMemberPath = "name";
            }

            var godownNameDummy = this.vm.GetTable("godown_master_tbl");
            if (godownNameDummy != null)
            {
                godownNameDummy.Add(new cmbDummy { id = 0, name = "All" });
                this.cmb_godown.ItemsSource = godownNameDummy;
                this.cmb_godown.SelectedValuePath = "id";
                this.cmb_godown.DisplayMemberPath = "name";
            }

            var locationNameDummy = this.vm.GetTable("place_master_tbl");
            if (locationNameDummy != null)
            {
                locationNameDummy.Add(new cmbDummy { id = 0, name = "All" });
                this.cmb_location.ItemsSource = locationNameDummy;
                this.cmb_location.SelectedValuePath = "id";
                this.cmb_location.DisplayMemberPath = "name";
            }
        }

        /// head which triggers when Escape key presssed
        private void HandleEsc(object sender, KeyEventArgs e)
        {
            // Escape asks for confirmation, with No as the default button. On Yes, this control's
            // Parent must be a ContentControl for the cast, and the home page replaces this whole
            // control.
            if (e.Key == Key.Escape)
            {
                if (MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                {
                    ((ContentControl)this.Parent).Content = new UCHomePage();
                }
            }
        }

        /// This method gets the total count and assign to lable
        private void sum(int total, decimal? qty, decimal? valuation)
        {
            // total counts every grid row, item lines and total lines together, while qty and
            // valuation come from the total lines only. A null qty or valuation leaves its label
            // empty.
            this.lblTotalRecords.Content = total;
            this.lblTotalDebitAmount.Content = qty;
            this.lblValuation_val.Content = valuation;
        }

        /// Event_PreviewKeyDown
        private void GrdItem_PreviewKeyDown(object sender, KeyEventArgs e)
        {
        }

        /// head which opens the for on double click event of grid
        private void grdItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Only a row with a non-zero item_master_id opens the detail view. Convert.ToString of
            // a null long? gives an empty string, so the first test also catches null. Total rows
            // carry their item's id too, so they open the same item.
            object dr = this.grdItem.SelectedItem;
            if (dr == null)
            {
                return;
            }

            vw_opening_stock stock_main = dr as vw_opening_stock;
            var ID = stock_main.item_master_id;
            if (Convert.ToString(ID) == string.Empty || (ID == null || ID == 0))
            {
                return;
            }

            // stock_tran_id and, inside OpenEntry, stock_current_tran_id both get the item id
            // before the view changes.
            PropGetSet.stock_tran_id = Convert.ToInt64(ID);
            this.OpenEntry(stock_main, ID);
        }

        /// <summary>
        /// data to display on data grid based on the selection
        /// </summary>
        /// <param name="sender">The sender.</param>
        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            // Convert.ToDateTime parses with the current culture and throws FormatException on
            // text it can't read, such as an empty box.
            var fromDate = Convert.ToDateTime(this.txt_from.Text);
            DateTime to = Convert.ToDateTime(this.txt_to.Text);
            // The base query keeps rows dated strictly before the From date, so a row on the From
            // date itself is left out. Every row with entity 0 is also kept, whatever its date. vt
            // is an IQueryable, so the filters below only add conditions, and nothing runs against
            // the database until the per-item loop enumerates it.
            var vt = from r in this.vm.vw_opening_stock where r.tran_date < fromDate || r.entity == 0 select r;

            if (this.cmb_textnos.SelectedIndex == 0 && vt != null && this.txt_search.Text != string.Empty)
            {
                // Contains on an empty search text matches any non-null value. The Batch No filter
                // is on by default, so it is skipped for empty search text to keep null batch rows.
                vt = from r in vt where r.batch_no.Contains(this.txt_search.Text) select r;
            }

            // Indexes 1 to 4 of cmb_textnos pick serial, IMEI, ref and tr number. Unlike the batch
            // case, these run even on empty text, so they drop rows where that field is null.
            if (this.cmb_textnos.SelectedIndex == 1 && vt != null)
            {
                vt = from r in vt where r.serial_no.Contains(this.txt_search.Text) select r;
            }

            if (this.cmb_textnos.SelectedIndex == 2 && vt != null)
            {
                vt = from r in vt where r.imei_no.Contains(this.txt_search.Text) select r;
            }

            if (this.cmb_textnos.SelectedIndex == 3 && vt != null)
            {
                vt = from r in vt where r.ref_no.Contains(this.txt_search.Text) select r;
            }

            if (this.cmb_textnos.SelectedIndex == 4 && vt != null)
            {
                vt = from r in vt where r.tr_no.Contains(this.txt_search.Text) select r;
            }

            // Both SelectedIndex -1 (nothing picked) and the "All" entry, whose value 0 converts
            // to "0", skip the filter.
            if (this.cmb_itemcode.SelectedIndex != -1 && Convert.ToString(this.cmb_itemcode.SelectedValue) != "0")
            {
                long cmbval = Convert.ToInt64(this.cmb_itemcode.SelectedValue);

                if (vt != null)
                {
                    vt = from r in vt where r.item_master_id == cmbval select r;
                }
            }

            if (this.cmb_itemtype.SelectedIndex != -1 && Convert.ToString(this.cmb_itemtype.SelectedValue) != "0")
            {
                long cmbval = Convert.ToInt64(this.cmb_itemtype.SelectedValue);

                if (vt != null)
                {
                    vt = from r in vt where r.Item_Type == cmbval select r;
                }
            }

            // Item name filters the same item_master_id column as item code. Choosing two
            // different items in the two combos therefore leaves no rows.
            if (this.cmb_itemname.SelectedIndex != -1 && Convert.ToString(this.cmb_itemname.SelectedValue) != "0")
            {
                long cmbval = Convert.ToInt64(this.cmb_itemname.SelectedValue);

                if (vt != null)
                {
                    vt = from r in vt where r.item_master_id == cmbval select r;
                }
            }

            if (this.cmb_companyname.SelectedIndex != -1 && Convert.ToString(this.cmb_companyname.SelectedValue) != "0")
            {
                long cmbval = Convert.ToInt64(this.cmb_companyname.SelectedValue);

                if (vt != null)
                {
                    vt = from r in vt where r.Company_Name == cmbval select r;
                }
            }

            if (this.cmb_godown.SelectedIndex != -1 && Convert.ToString(this.cmb_godown.SelectedValue) != "0")
            {
                long cmbval = Convert.ToInt64(this.cmb_godown.SelectedValue);

                if (vt != null)
                {
                    vt = from r in vt where r.godown == cmbval select r;
                }
            }

            if (this.cmb_location.SelectedIndex != -1 && Convert.ToString(this.cmb_location.SelectedValue) != "0")
            {
                long cmbval = Convert.ToInt64(this.cmb_location.SelectedValue);

                if (vt != null)
                {
                    vt = from r in vt where r.place == cmbval select r;
                }
            }

            if (vt != null)
            {
                List<vw_opening_stock> lstCurStock = new List<vw_opening_stock>();
                IQueryable<long?> distinct_item = null;

                // IsChecked is cast to bool, so the checkbox must not be in its indeterminate
                // state. With zero entries shown, the item ids come from stock_tran_tbl, otherwise
                // from vw_stock_tran. These ids ignore the filters above, which act only inside
                // the loop, so an item with no matching rows adds nothing.
                if ((bool)this.chk_zero_entry.IsChecked)
                {
                    distinct_item = (from r in this.vm.stock_tran_tbl select r.item_master_id).Distinct();
                }
                else
                {
                    distinct_item = (from r in this.vm.vw_stock_tran select r.item_master_id).Distinct();
                }

                // ss collects the list index of each item's total row.
                List<int> ss = new List<int>();

                int lst_count = 0;
                // The grand totals add up only the per-item total rows, so the item lines are not
                // counted twice.
                decimal? Total_qty = 0;
                decimal? Total_valuation = 0;

                // Each item runs its own queries: its filtered rows, their count, and one issue
                // sum per row. The database work therefore grows with the number of items and
                // rows.
                foreach (var v in distinct_item)
                {
                    decimal? total_qty = 0;
                    decimal? total_valuation = 0;
                    decimal? closing_rate = 0;
                    decimal? total_valuation_inc = 0;
                    string itemname = string.Empty;
                    string uid = string.Empty;
                    long? ID = 0;
                    vw_opening_stock stock_main = new vw_opening_stock();
                    // Only rows of this item with status 1 or 3 count as stock rows.
                    var q = from r in vt
                            where
                            r.item_master_id == v &&
                            (r.status == 1 || r.status == 3)
                            select r;

                    if (q != null)
                    {
                        // With zero entries hidden, rows whose own qty is 0 are dropped. A row
                        // whose remainder after issues is 0 still appears.
                        if ((bool)this.chk_zero_entry.IsChecked == false)
                        {
                            q = from r in q
                                where r.qty != 0
                                select r;
                        }

                        // Ordering by date means stock_main, ID, uid and itemname end up holding
                        // the latest row once the loop finishes, and the total row takes its item
                        // fields from that row.
                        q = q.OrderBy(r => r.tran_date);

                        foreach (var v2 in q)
                        {
                            // Issues are the stock_tran_tbl rows with status 2 or 3, dated before
                            // the From date, that point back to this row through self_id. Sum over
                            // no rows gives null, which ?? turns into 0.
                            decimal? totalissue = this.vm.stock_tran_tbl.Where(r => r.tran_date < fromDate && (r.status == 2 || r.status == 3) && r.self_id == v2.id).Sum(r => r.qty) ?? 0;

                            stock_main = v2;
                            ID = v2.item_master_id;

                            uid = v2.Uid;
                            itemname = v2.Name;
                            // In summary mode each row is copied into a fresh object, and the
                            // copy's qty is reduced by the issues. The grid then shows the
                            // remaining quantity per line while v2 itself stays unchanged.
                            if ((bool)this.chk_details.IsChecked == false)
                            {
                                vw_opening_stock objS = new vw_opening_stock();
                                PropGetSet.CopyPropertyValuesForReport(v2, objS, "");
                                objS.qty = objS.qty - totalissue;
                                lstCurStock.Add(objS);
                            }

                            // totalissue is reused here to hold the remainder. Example: qty 10 at
                            // rate 5 with 3 issued leaves 7 and adds 35 to the valuation. A second
                            // row of 4 at rate 6 with nothing issued brings the item to 11 and 59.
                            // A null qty or rate makes the running sums null for the rest of the
                            // item, because lifted decimal? arithmetic carries null through.
                            totalissue = v2.qty - totalissue;
                            total_qty = total_qty + totalissue;

                            closing_rate = closing_rate + v2.rate;
                            total_valuation = total_valuation + (totalissue * (v2.rate));
                            total_valuation_inc = total_valuation_inc + v2.rate_inc;
                        }
                    }

                    // Count() runs q again as a separate query. An item with no rows left after
                    // filtering gets no total row.
                    if (q != null && q.Count() > 0)
                    {
                        vw_opening_stock print_objS = new vw_opening_stock();
                        print_objS.item_master_id = Convert.ToInt64(ID);
                        print_objS.Uid = uid;
                        // In summary mode the total row is labelled "Total" and follows its item's
                        // lines. In detail mode the item lines are never added, so this row stands
                        // alone under the item's name and copies its descriptive fields from the
                        // latest row. In both modes it takes the From date as its date.
                        print_objS.Name = (bool)this.chk_details.IsChecked == false ? "Total" : itemname;
                        print_objS.qty = total_qty;
                        print_objS.tran_date = fromDate;
                        if ((bool)this.chk_details.IsChecked == true)
                        {
                            print_objS.ItemType = stock_main.ItemType;
                            print_objS.Item_Code = stock_main.Item_Code;
                            print_objS.BrandName = stock_main.BrandName;
                            print_objS.Item_Description = stock_main.Item_Description;
                            print_objS.CompanyName = stock_main.CompanyName;
                            print_objS.Packing_Size = stock_main.Packing_Size;
                            print_objS.Colour = stock_main.Colour;
                            print_objS.ItemSize = stock_main.ItemSize;
                        }

                        print_objS.Valuation = Convert.ToDecimal(Math.Round(Convert.ToDouble(total_valuation), 2));
                        lstCurStock.Add(print_objS);
                        lst_count = lstCurStock.Count;
                        Total_qty = Total_qty + print_objS.qty;
                        Total_valuation = Total_valuation + print_objS.Valuation;
                        // ss gets the index of the row just added. In summary mode, an item with
                        // two lines fills indexes 0 and 1 and its total lands at 2. The next
                        // item's single line is 3 and its total is 4, giving ss = [2, 4].
                        ss.Add(lst_count - 1);
                    }
                }

                this.grdItem.ItemsSource = lstCurStock;
                if ((bool)this.chk_details.IsChecked == false)
                {
                    // PropGetSet.Close gets the total-row indexes only in summary mode. In detail
                    // mode it keeps whatever was stored there before.
                    PropGetSet.Close = ss;
                }

                this.sum(lstCurStock.Count, Total_qty, Total_valuation);
            }
            else
            {
                this.grdItem.ItemsSource = null;
            }
        }

        /// Event_AutoGeneratingColumn
        private void grdItem_AutoGeneratingColumn(object sender, AutoGeneratingColumnArgs e)
        {
            // Each generated column of the row type passes through here. Id columns are cancelled
            // but still go through the checks below, and nothing later sets Cancel back to false.
            if (e.Column is GridTextColumn)
            {
                (e.Column as GridTextColumn).TextWrapping = TextWrapping.Wrap;
            }

            if (e.Column.MappingName.ToString() == "id" || e.Column.MappingName == "item_master_id" || e.Column.MappingName.ToString() == "id1" || e.Column.MappingName == "item_master_id1")
            {
                e.Cancel = true;
            }

            // Sr_No and Valuation are kept with their property names as headers, before the
            // field-setting check can remove them.
            if (e.Column.MappingName.ToString() == "Sr_No")
            {
                return;
            }

            if (e.Column.MappingName == "Valuation")
            {
                return;
            }

            // Uid becomes "Item Id" and Uid1 becomes "Item Id1".
            if (e.Column.MappingName == "Uid" || e.Column.MappingName == "Uid1")
            {
                e.Column.HeaderText = e.Column.MappingName.Replace("Uid", "Item Id");
                return;
            }

            // The raw godown and place ids are removed, while the godown_11 and place_11 columns
            // are kept with readable headers.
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

            // Any other column stays only if a setting row with the same field_name has is_visible
            // 1, and it takes that row's name as its header. If several visible rows match, the
            // last one sets the header.
            bool flg = false;
            foreach (var v in this.fieldSetting)
            {
                if (e.Column.MappingName == v.field_name)
                {
                    if (v.is_visible == 1)
                    {
                        // mid counts the visible configured columns generated before the first
                        // status column. After that, findmid stays true for the life of the
                        // control, so later generations add nothing. A visible setting for status
                        // itself is counted before findmid flips.
                        if (this.findmid == false)
                        {
                            this.mid++;
                        }

                        flg = true;
                        e.Column.HeaderText = v.name;
                    }
                }
            }

            // The status column is always removed, visible setting or not.
            if (e.Column.MappingName.ToString() == "status")
            {
                this.findmid = true;
                e.Cancel = true;
                return;
            }

            if (flg == false)
            {
                e.Cancel = true;
            }
        }

        /// Event_AutoGeneratingColumn
        private void grdItem_AutoGeneratingColumn(object sender, System.Windows.Controls.DataGridAutoGeneratingColumnEventArgs e)
        {
            // The same rules apply for a WPF DataGrid, except that id, godown and place columns
            // are hidden rather than cancelled. This branch has no return, so id columns still
            // reach the field-setting check below, which cancels them unless a visible setting
            // names them. This handler shares mid and findmid with the one above.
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

            bool flg = false;
            foreach (var v in this.fieldSetting)
            {
                if (e.PropertyName == v.field_name)
                {
                    if (v.is_visible == 1)
                    {
                        if (this.findmid == false)
                        {
                            this.mid++;
                        }

                        flg = true;
                        e.Column.Header = v.name;
                        // Fields configured as date get a dd/MM/yyyy format on the column binding.
                        // The cast relies on the WPF grid generating a DataGridTextColumn for such
                        // properties.
                        if (v.controller_type == "date")
                        {
                            (e.Column as DataGridTextColumn).Binding.StringFormat = "dd/MM/yyyy";
                        }
                    }
                }
            }

            if (e.PropertyName.ToString() == "status")
            {
                this.findmid = true;
                e.Cancel = true;
                return;
            }

            if (flg == false)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// search text value changed event
        /// </summary>
        /// <param name="sender">The sender.</param>
        private void txtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The full search reruns on every keystroke. btnSearch_Click reads neither of its
            // arguments, so null is passed.
            this.btnSearch_Click(null, null);
        }

        /// <summary>
        /// Handles the CalendarClosed event of the txt_from control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void txt_from_CalendarClosed(object sender, RoutedEventArgs e)
        {
            // Closing either calendar reruns the search with the new date range.
            this.btnSearch_Click(null, null);
        }

        /// <summary>
        /// Handles the CalendarClosed event of the txt_to control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void txt_to_CalendarClosed(object sender, RoutedEventArgs e)
        {
            this.btnSearch_Click(null, null);
        }

        /// <summary>
        /// Handles the KeyUp event of the grdItem control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="KeyEventArgs"/> instance containing the event data.</param>
        private void grdItem_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter opens the selected row the same way a mouse click does. Nothing happens when
            // no row is selected or its item id is null or 0.
            if (e.Key == Key.Return)
            {
                object dr = this.grdItem.SelectedItem;
                if (dr == null)
                {
                    return;
                }

                vw_opening_stock stock_main = dr as vw_opening_stock;
                var ID = stock_main.item_master_id;

                if (Convert.ToString(ID) == string.Empty || ID == null || ID == 0)
                {
                    return;
                }

                PropGetSet.stock_tran_id = Convert.ToInt64(ID);
                this.OpenEntry(stock_main, ID);
            }
        }

        /// <summary>
        /// Opens the entry.
        /// </summary>
        /// <param name="ID">The identifier.</param>
        private void OpenEntry(vw_opening_stock stock_main, long? ID)
        {
            // The new UCStockDetailReport replaces this control inside the parent ContentControl,
            // so this instance and its search state are dropped.
            PropGetSet.stock_current_tran_id = Convert.ToInt64(ID);

            ((ContentControl)this.Parent).Content = new UCStockDetailReport();
        }

        /// <summary>
        /// Event_PreviewKeyDown
        /// </summary>
        /// <param name="sender">The sender.</param>
        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Clearing Handled for Enter keeps the event routing, even if an earlier handler had
            // marked it handled.
            if (e.Key == Key.Return)
            {
                e.Handled = false;
            }
        }

        /// <summary>
        /// Event_PreviewKeyUp
        /// </summary>
        /// <param name="sender">The sender.</param>
        private void Window_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                e.Handled = false;
            }
        }

        /// <summary>
        /// Handles the Click event of the chk_showInfo control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void chk_showInfo_Click(object sender, RoutedEventArgs e)
        {
            // Each checkbox click rebuilds the list, since the checkboxes change both which rows
            // appear and how the totals are laid out.
            this.btnSearch_Click(null, null);
        }

        /// <summary>
        /// Event for clear filter.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            ((ContentControl)this.Parent).Content = new UCOpeningStockReport();
        }

        /// <summary>
        /// Grids the preview key up.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="KeyEventArgs" /> instance containing the event data.</param>
        private void Grid_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // Escape on key up asks the same question as HandleEsc and, on Yes, swaps in the home
            // page.
            if (e.Key == Key.Escape)
            {
                if (MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                {
                    ((ContentControl)this.Parent).Content = new UCHomePage();
                }
            }
        }

        /// <summary>
        /// Handles the Click event of the chk_details control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void chk_details_Click(object sender, RoutedEventArgs e)
        {
            this.btnSearch_Click(null, null);
        }

        /// <summary>
        /// Handles the Click event of the chk_zero_entry control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void chk_zero_entry_Click(object sender, RoutedEventArgs e)
        {
            this.btnSearch_Click(null, null);
        }

        /// <summary>
        /// Handles the Click event of the print control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void print_Click(object sender, RoutedEventArgs e)
        {
            // The grid, the report title and the raw From and To texts go to PrintSetting, printed
            // in landscape.
            PropGetSet.PrintSetting(this.grdItem, "Opening Stock Report", this.txt_from.Text, this.txt_to.Text, true, true, 50, 0, PrintOrientation.Landscape);
        }

        /// <summary>
        /// Handles the Click event of the ExcelExport control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void ExcelExport_Click(object sender, RoutedEventArgs e)
        {
            ExcelExportingOptions excelOptions = new ExcelExportingOptions();
            // ExportToExcel writes the grid's current View, so sorting and filtering applied in
            // the grid carry into the workbook. The result is passed to
            // clsExportToExcel.ExportExcel.
            clsExportToExcel.ExportExcel(this.grdItem.ExportToExcel(this.grdItem.View, excelOptions));
        }
    }
}
