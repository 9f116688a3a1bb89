/*
 * Builds a WPF stock detail report in which each item gets a block of rows: an opening-stock row,
 * then status 1 movements in the left half, then status 2 movements placed in the right half of
 * the same rows, then a Total and a Closing Stock row. The constructor sets a financial-year date
 * range and loads field settings. On Loaded, cmb_Loaded fills the filter combos, each with an All
 * entry of id 0, and may start a search for an item passed through PropGetSet. btnSearch_Click,
 * rerun by most controls, builds two filtered queries over vw_stock_report and assembles the rows.
 * The column-generation handlers count visible columns before the status divider into mid, which
 * the click and Enter handlers use to pick a half before OpenEntry switches the parent
 * ContentControl to the matching transaction screen.
 */
using Syncfusion.UI.Xaml.Grid;
using Syncfusion.UI.Xaml.Grid.Converter;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Data.SqlClient;


using System.Collections.ObjectModel;
using GalnoTix.model;
using GalnoTix.model_cs;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCStockDetailReport.xaml
    /// </summary>
    public partial class UCStockDetailReport : UserControl
    {
        /// <summary>
        /// A single context for the life of the control, built from PropGetSet.Server; the combo
        /// loading, the field settings and every search query go through it.
        /// </summary>
        KDEDBContext vm = new KDEDBContext(PropGetSet.Server);
        /// <summary>
        /// Receives the in-range rows with a nonzero entity from the latest search.
        /// </summary>
        List<vw_stock_report> l_list = new List<vw_stock_report>();
        /// <summary>
        /// Count of configured visible columns generated before the status column. The click and
        /// Enter handlers treat column indexes below it as the left half of a row and the rest as
        /// the right half. It is never reset; findmid stops it growing once the status column has
        /// appeared.
        /// </summary>
        private Int32 mid;
        /// <summary>
        /// Per-field header text, visibility and controller type, read once in the constructor and
        /// consulted by both column-generation handlers.
        /// </summary>
        List<stock_detail_report_field_setting_tbl> fieldSetting = new List<stock_detail_report_field_setting_tbl>();
        /// <summary>
        /// Set when the status column is generated; from then on mid is frozen.
        /// </summary>
        private bool findmid = false;
        public UCStockDetailReport()
        {
            InitializeComponent();
            // The default range covers the financial year, from 1 April of CurrentYear to 31 March
            // of the next year, in the current culture's short date format.
            String from = new DateTime(PropGetSet.CurrentYear, 4, 1).ToShortDateString();
            txt_from.Text = from;
            String to = new DateTime(PropGetSet.CurrentYear + 1, 3, 31).ToShortDateString();
            txt_to.Text = to;
            grdItem.SelectionController = new GridSelectionControllerExt(grdItem);
            this.grdItem.PreviewKeyDown += new KeyEventHandler(GrdItem_PreviewKeyDown);
            // Field settings must be loaded before any column is generated, because both
            // AutoGeneratingColumn handlers decide from this list which columns to keep and what
            // to call them.
            fieldSetting = vm.stock_detail_report_field_setting_tbl.ToList();
            // Escape anywhere in the control, the grid included, reaches HandleEsc through the
            // tunnelling PreviewKeyDown.
            PreviewKeyDown += new KeyEventHandler(HandleEsc);
            // Checked by default, so the item loop starts from the distinct items in
            // stock_tran_tbl. Setting it in code raises no Click, so no search runs here.
            chk_zero_entry.IsChecked = true;
            this.Loaded += new RoutedEventHandler(cmb_Loaded);
        }
        /// <summary>
        /// Runs on Loaded: clears PropGetSet state, fills the six filter combos, and may run an
        /// immediate search for an item handed over by another screen.
        /// </summary>
        void cmb_Loaded(object sender, RoutedEventArgs e)
        {
            txt_search.Focus();
            try
            {
                // Cleanup failures are swallowed so the report still loads.
                PropGetSet.CleanUp();
                PropGetSet.StockCleanup();
            }
            catch (Exception)
            {
            }
            // Each combo gets an extra entry with id 0 labelled All, appended after the table
            // rows. btnSearch_Click skips a filter whose selected value is "0", so All and no
            // selection both mean no filter.
            ObservableCollection<cmbDummy> ItemCodeList = vm.GetTable("item_master_tbl");
            if (ItemCodeList != null)
            {
                ItemCodeList.Add(new cmbDummy
                {
                    id = 0,
                    uid = "All"
                });
                cmb_itemcode.ItemsSource = ItemCodeList;
                cmb_itemcode.SelectedValuePath = "id";
                cmb_itemcode.DisplayMemberPath = "uid";
            }
            // Same table as the item code combo but shown by name. Both combos filter
            // item_master_id, so choosing two different items in them yields no rows.
            ObservableCollection<cmbDummy> ItemNameList = vm.GetTable("item_master_tbl");
            if (ItemNameList != null)
            {
                ItemNameList.Add(new cmbDummy
                {
                    id = 0,
                    name = "All"
                });
                cmb_itemname.ItemsSource = ItemNameList;
                cmb_itemname.SelectedValuePath = "id";
                cmb_itemname.DisplayMemberPath = "name";
            }
            ObservableCollection<cmbDummy> TypeList = vm.GetTable("item_type_master_tbl");
            if (TypeList != null)
            {
                TypeList.Add(new cmbDummy
                {
                    id = 0,
                    name = "All"
                });
                cmb_itemtype.ItemsSource = TypeList;
                cmb_itemtype.SelectedValuePath = "id";
                cmb_itemtype.DisplayMemberPath = "name";
            }
            ObservableCollection<cmbDummy> companyList = vm.GetTable("item_of_company_tbl");
            if (companyList != null)
            {
                companyList.Add(new cmbDummy
                {
                    id = 0,
                    name = "All"
                });
                cmb_companyname.ItemsSource = companyList;
                cmb_companyname.SelectedValuePath = "id";
                cmb_companyname.DisplayMemberPath = "name";
            }
            ObservableCollection<cmbDummy> GodownList = vm.GetTable("godown_master_tbl");
            if (GodownList != null)
            {
                GodownList.Add(new cmbDummy
                {
                    id = 0,
                    name = "All"
                });
                cmb_godown.ItemsSource = GodownList;
                cmb_godown.SelectedValuePath = "id";
                cmb_godown.DisplayMemberPath = "name";
            }
            ObservableCollection<cmbDummy> PlaceList = vm.GetTable("place_master_tbl");
            if (PlaceList != null)
            {
                PlaceList.Add(new cmbDummy
                {
                    id = 0,
                    name = "All"
                });
                cmb_location.ItemsSource = PlaceList;
                cmb_location.SelectedValuePath = "id";
                cmb_location.DisplayMemberPath = "name";
            }
            // A nonzero stock_current_tran_id is used as an item id and selected in the item-name
            // combo. It is then cleared so the jump happens only once, and the report runs right
            // away.
            if (PropGetSet.stock_current_tran_id != 0)
            {
                chk_zero_entry.IsChecked = true;
                cmb_itemname.SelectedValue = PropGetSet.stock_current_tran_id;
                PropGetSet.stock_current_tran_id = 0;
                btnSearch_Click(null, null);
            }
        }
        /// <summary>
        /// On Escape, asks for confirmation and on Yes replaces this control with the home page.
        /// The cast means the parent has to be a ContentControl.
        /// </summary>
        void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                if (System.Windows.MessageBox.Show("Are you sure you want to Closed?", "Close", System.Windows.MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                {
                    (this.Parent as ContentControl).Content = new UCHomePage();
                }
            }
        }
        /// <summary>
        /// Shows the row count and the two grand totals. qty, the sum of the left-hand Total
        /// quantities, goes to the debit label, and qty1, the sum of the right-hand Total
        /// quantities, goes to the amount label. The row count includes the Total and Closing Stock
        /// rows.
        /// </summary>
        void sum(int total, decimal? qty, decimal? qty1)
        {
            lblTotalRecords.Content = total;
            lblTotalAmount.Content = qty1;
            lblTotalDebitAmount.Content = qty;
        }

        private void GrdItem_PreviewKeyDown(object sender, KeyEventArgs e)
        {
        }
        /// <summary>
        /// Opens the transaction behind the clicked cell. Columns with an index below mid belong to
        /// the left half and use id and entity; the rest use id1, entity1 and entity_master_id1.
        /// </summary>
        private void grdItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var list = grdItem.SelectedItem;

            if (list == null)
                return;
            vw_stock_detail_report cmd = list as vw_stock_detail_report;
            long? ID = cmd.id;
            long? entity = cmd.entity;

            // A left-half click on a row with no id, such as a Total or Closing Stock row, does
            // nothing. Convert.ToString of a null long? gives an empty string, so null and 0 both
            // count as missing.
            if ((Convert.ToString(ID) == "" || ID == 0) && (grdItem.CurrentCellInfo != null) && grdItem.Columns.IndexOf(grdItem.CurrentCellInfo.Column) < mid)
            {
                return;
            }

            if ((grdItem.CurrentCellInfo != null) && grdItem.Columns.IndexOf(grdItem.CurrentCellInfo.Column) < mid)
            {
                PropGetSet.stock_tran_id = Convert.ToInt64(ID);
            }
            else
            {
                ID = cmd.id1;
                if (Convert.ToString(ID) == "" || ID == 0)
                {
                    return;
                }

                entity = cmd.entity1;
                // The right-half master id is copied into entity_master_id on the row object
                // itself, because OpenEntry reads only entity_master_id.
                cmd.entity_master_id = cmd.entity_master_id1;

                PropGetSet.stock_tran_id = Convert.ToInt64(ID);
            }


            OpenEntry(cmd, ID, entity);
        }

        /// <summary>
        /// Rebuilds the whole report from the filters. balanceQry holds in-range rows with a
        /// nonzero entity. otherEntryQry holds in-range rows with entity 0 plus rows dated before
        /// the range, and feeds the opening stock. Both get the same filters, then each distinct
        /// item is turned into a block of rows.
        /// </summary>
        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            DateTime from, to;
            // An unparsable date returns at once and leaves the grid as it was.
            if (!DateTime.TryParse(txt_from.Text, out from) || !DateTime.TryParse(txt_to.Text, out to))
                return;
            var balanceQry = from r in vm.vw_stock_report
                             where (r.EntryDate >= @from && r.EntryDate <= to) && (r.entity != 0)
                             select r;

            // && binds tighter than ||, so this reads (in range and entity 0) or (before from); a
            // row dated before the range passes whatever its entity.
            var otherEntryQry = from r in vm.vw_stock_report
                                where (r.EntryDate >= @from && r.EntryDate <= to) && r.entity == 0 || (r.EntryDate < @from)
                                select r;

            // Only one number field is searched, chosen by cmb_textnos. Contains on an empty search
            // text matches any non-null value. The Batch No filter is on by default, so it is
            // skipped for empty search text to keep null batch rows.
            if (cmb_textnos.SelectedIndex == 0 && txt_search.Text != string.Empty)
            {
                if (balanceQry != null)
                    balanceQry = balanceQry.Where(r => r.batch_no.Contains(txt_search.Text));
                if (otherEntryQry != null)
                    otherEntryQry = otherEntryQry.Where(r => r.batch_no.Contains(txt_search.Text));
            }

            if (cmb_textnos.SelectedIndex == 1)
            {
                if (balanceQry != null)
                    balanceQry = balanceQry.Where(r => r.serial_no.Contains(txt_search.Text));
                if (otherEntryQry != null)
                    otherEntryQry = otherEntryQry.Where(r => r.serial_no.Contains(txt_search.Text));
            }
            if (cmb_textnos.SelectedIndex == 2)
            {
                if (balanceQry != null)
                    balanceQry = balanceQry.Where(r => r.imei_no.Contains(txt_search.Text));
                if (otherEntryQry != null)
                    otherEntryQry = otherEntryQry.Where(r => r.imei_no.Contains(txt_search.Text));
            }
            if (cmb_textnos.SelectedIndex == 3)
            {
                if (balanceQry != null)
                    balanceQry = balanceQry.Where(r => r.ref_no.Contains(txt_search.Text));
                if (otherEntryQry != null)
                    otherEntryQry = otherEntryQry.Where(r => r.ref_no.Contains(txt_search.Text));
            }
            if (cmb_textnos.SelectedIndex == 4)
            {
                if (balanceQry != null)
                    balanceQry = balanceQry.Where(r => r.tr_no.Contains(txt_search.Text));
                if (otherEntryQry != null)
                    otherEntryQry = otherEntryQry.Where(r => r.tr_no.Contains(txt_search.Text));
            }

            // A filter applies only when something other than the All entry is chosen. The
            // selected id is parsed into a local so the query compares against a plain long.
            if (cmb_itemcode.SelectedIndex != -1 && Convert.ToString(cmb_itemcode.SelectedValue) != "0")
            {
                var userCode = Convert.ToInt64(cmb_itemcode.SelectedValue);
                if (balanceQry != null)
                    balanceQry = balanceQry.Where(r => r.item_master_id == userCode);
                if (otherEntryQry != null)
                    otherEntryQry = otherEntryQry.Where(r => r.item_master_id == userCode);
            }

            if (cmb_itemtype.SelectedIndex != -1 && Convert.ToString(cmb_itemtype.SelectedValue) != "0")
            {
                var itemType = Convert.ToInt64(cmb_itemtype.SelectedValue);
                if (balanceQry != null)
                    balanceQry = balanceQry.Where(r => r.Item_Type == itemType);
                if (otherEntryQry != null)
                    otherEntryQry = otherEntryQry.Where(r => r.Item_Type == itemType);
            }
            if (cmb_itemname.SelectedIndex != -1 && Convert.ToString(cmb_itemname.SelectedValue) != "0")
            {
                var item = Convert.ToInt64(cmb_itemname.SelectedValue);
                if (balanceQry != null)
                    balanceQry = balanceQry.Where(r => r.item_master_id == item);
                if (otherEntryQry != null)
                    otherEntryQry = otherEntryQry.Where(r => r.item_master_id == item);
            }

            if (cmb_companyname.SelectedIndex != -1 && Convert.ToString(cmb_companyname.SelectedValue) != "0")
            {
                var item = Convert.ToInt64(cmb_companyname.SelectedValue);
                if (balanceQry != null)
                    balanceQry = balanceQry.Where(r => r.Company_Name == item);
                if (otherEntryQry != null)
                    otherEntryQry = otherEntryQry.Where(r => r.Company_Name == item);
            }
            if (cmb_godown.SelectedIndex != -1 && Convert.ToString(cmb_godown.SelectedValue) != "0")
            {
                var item = Convert.ToInt64(cmb_godown.SelectedValue);
                if (balanceQry != null)
                    balanceQry = balanceQry.Where(r => r.godown == item);
                if (otherEntryQry != null)
                    otherEntryQry = otherEntryQry.Where(r => r.godown == item);
            }

            if (cmb_location.SelectedIndex != -1 && Convert.ToString(cmb_location.SelectedValue) != "0")
            {
                var item = Convert.ToInt64(cmb_location.SelectedValue);
                if (balanceQry != null)
                    balanceQry = balanceQry.Where(r => r.place == item);
                if (otherEntryQry != null)
                    otherEntryQry = otherEntryQry.Where(r => r.place == item);
            }

            // The queries stay deferred after this, so each Count, Sum and foreach in the item
            // loop below runs them again with the item condition added.
            if (balanceQry != null)
                l_list = balanceQry.ToList();
            otherEntryQry.ToList();

            List<vw_stock_detail_report> AL = new List<vw_stock_detail_report>();
            IQueryable<long?> frmnames = default(IQueryable<long?>);

            // With chk_zero_entry checked the item list comes from stock_tran_tbl, otherwise from
            // vw_stock_tran. This list decides which items get a block, while the filters above
            // decide which rows each block holds.
            if (chk_zero_entry.IsChecked == true)
            {
                frmnames = vm.stock_tran_tbl.Select(r => r.item_master_id).Distinct();
            }
            else
            {
                frmnames = vm.vw_stock_tran.Select(r => r.item_master_id).Distinct();
            }
            // c is the index in AL where the current item's block starts, and right-half rows are
            // written from there so they sit beside the item's left-half rows. AC collects the
            // index of each Closing Stock row.
            var c = 0;
            List<int> AC = new List<int>();
            decimal? totalQty = 0;
            decimal? totalQty1 = 0;
            foreach (long? distinct_item in frmnames)
            {
                decimal? total = 0;
                decimal? other_location_qty = 0;

                // Opening stock is the status 1 quantity from otherEntryQry minus the status 2
                // quantity dated before from. For example, 40 and 15 give an opening quantity of
                // 25, which also seeds total.
                var opening_balance_qty =
                    (from r in otherEntryQry
                     where r.status == 1 && r.item_master_id == distinct_item
                     select r);

                var balance_qty =
                    (from r in balanceQry
                     where r.status == 1 && r.item_master_id == distinct_item
                     orderby r.EntryDate
                     select r);

                var other_location_opening_qty =
                    (from r in otherEntryQry
                     where r.status == 2 && r.item_master_id == distinct_item && (r.EntryDate < @from)
                     select r);

                if (opening_balance_qty.Count() > 0)
                {
                    var vm_stock_detail_report = new vw_stock_detail_report();
                    vm_stock_detail_report.EntryType = "Opening Stock";
                    var issueQty = opening_balance_qty.Sum(r => r.qty);
                    if (issueQty == null)
                        issueQty = 0;
                    var receiptQty = other_location_opening_qty.Sum(r => r.qty);
                    if (receiptQty == null) receiptQty = 0;



                    vm_stock_detail_report.qty = issueQty - receiptQty;
                    total = (issueQty - receiptQty);


                    // Descriptive fields end up from the last row enumerated, since every pass
                    // overwrites them; the date is set to the range start.
                    foreach (var stock_main in opening_balance_qty)
                    {
                        vm_stock_detail_report.Name = stock_main.Name;
                        vm_stock_detail_report.id = stock_main.id;
                        vm_stock_detail_report.Uid = stock_main.Uid;
                        vm_stock_detail_report.EntryDate = from;
                        vm_stock_detail_report.batch_no = stock_main.batch_no;
                        vm_stock_detail_report.expiry_date = stock_main.expiry_date;
                        vm_stock_detail_report.Rate = stock_main.Rate;
                    }
                    AL.Add(vm_stock_detail_report);
                }
                // Status 1 rows in range become left-half rows in date order and are added to
                // total.
                if (balance_qty != null)
                {
                    foreach (var stock_main in balance_qty)
                    {
                        var vm_stock_detail_report = new vw_stock_detail_report();
                        PropGetSet.CopyPropertyValuesForReport(stock_main, vm_stock_detail_report, "");
                        AL.Add(vm_stock_detail_report);
                        total = total + stock_main.qty;
                    }
                }

                // Status 2 rows in range form the right half. They are ordered by date and then by
                // master entry, so rows of one entry on one date are adjacent.
                var other_location_stock_tran =
                    (from r in balanceQry
                     where r.entity != 0 && r.status == 2 && r.item_master_id == distinct_item
                     orderby r.EntryDate
                     select r)
                    .ThenBy(r => r.entity_master_id);

                if (other_location_stock_tran != null)
                {
                    Int64? lastOtherLocation = null;
                    Int64? lastOtherLocationEntity = null;

                    foreach (var stock_main in other_location_stock_tran)
                    {
                        // With chk_details checked, a row from the same master entry and entity as
                        // the previous one gets no line of its own; its quantity is added to the
                        // right-half cell at c - 1. For example, two lines of 3 and 2 from one
                        // entry show as one line of 5.
                        if (lastOtherLocation == stock_main.entity_master_id && lastOtherLocationEntity == stock_main.entity && chk_details.IsChecked == true)
                        {
                            AL[c - 1].qty1 = AL[c - 1].qty1 + stock_main.qty;
                            other_location_qty = other_location_qty + stock_main.qty;
                        }
                        else
                        {
                            lastOtherLocation = stock_main.entity_master_id;
                            lastOtherLocationEntity = stock_main.entity;
                            // The right half first fills rows already in the block, starting with
                            // the opening row at index c. New rows are appended only when the
                            // right half outnumbers them, and c advances past each row used.
                            if (c < AL.Count())
                            {
                                PropGetSet.CopyPropertyValuesForReport(stock_main, AL[c], "1");
                            }
                            else
                            {
                                var vm_stock_detail_report = new vw_stock_detail_report();
                                PropGetSet.CopyPropertyValuesForReport(stock_main, vm_stock_detail_report, "1");
                                AL.Add(vm_stock_detail_report);
                            }
                            other_location_qty = other_location_qty + stock_main.qty;
                            c++;
                        }
                    }
                }
                // An item with no rows in range is dropped when its opening total is zero or
                // negative. Its block from c is removed and c stays put, which again equals
                // AL.Count.
                if (balance_qty == null || other_location_stock_tran == null || (balance_qty.Count() <= 0 && other_location_stock_tran.Count() <= 0))
                {
                    if (!(total > 0))
                    {
                        AL.RemoveRange(c, AL.Count - c);
                        continue;
                    }
                }

                // The Total row shows the left total in qty and the right total in qty1, and
                // Closing Stock is their difference. For example, opening 25 plus left rows 10 and
                // 5 gives 40; a right row of 12 gives 12; closing is 28.
                vw_stock_detail_report vm_stock_detail_report1 = new vw_stock_detail_report();
                vm_stock_detail_report1.EntryType = "Total";
                vm_stock_detail_report1.qty = total;
                vm_stock_detail_report1.EntryDate1 = to;
                vm_stock_detail_report1.EntryType1 = "Total";
                vm_stock_detail_report1.qty1 = other_location_qty;

                total -= (other_location_qty);
                AL.Add(vm_stock_detail_report1);

                AL.Add(new vw_stock_detail_report()
                {

                    EntryType = "Closing Stock",
                    qty1 = total
                });
                // The next item's block starts after this Closing Stock row, whose index c - 1 is
                // recorded in AC.
                c = (AL.Count);

                totalQty = totalQty + vm_stock_detail_report1.qty;
                totalQty1 = totalQty1 + vm_stock_detail_report1.qty1;

                AC.Add(c - 1);
            }
            // PropGetSet.Close receives the Closing Stock row indexes together with the new grid
            // data.
            grdItem.ItemsSource = AL;
            PropGetSet.Close = AC;
            sum(AL.Count, totalQty, totalQty1);
        }

        /// <summary>
        /// Syncfusion column generation keeps Sr_No, the Name and Uid columns (renamed Item Name
        /// and Item Id), the status column and any column whose field setting is visible. It
        /// cancels the rest.
        /// </summary>
        private void grdItem_AutoGeneratingColumn(object sender, AutoGeneratingColumnArgs e)
        {
            // The id columns are cancelled here, and no later branch of this handler sets Cancel
            // back to false for them.
            if (e.Column.MappingName.ToString() == "id" || e.Column.MappingName == "item_master_id" ||
                e.Column.MappingName.ToString() == "id1" || e.Column.MappingName == "item_master_id1")
            {
                e.Cancel = true;
            }
            // Sr_No keeps its default, so it is shown with its generated header.
            if (e.Column.MappingName.ToString() == "Sr_No")
            {
                return;
            }

            if (e.Column.MappingName == "Name" || e.Column.MappingName == "Name1")
            {
                e.Column.HeaderText = e.Column.MappingName.Replace("Name", "Item Name");
                e.Cancel = false;
                return;
            }
            if (e.Column.MappingName == "Uid" || e.Column.MappingName == "Uid1")
            {
                e.Column.HeaderText = e.Column.MappingName.Replace("Uid", "Item Id");
                e.Cancel = false;
                return;
            }
            bool temp = false;
            // Until the status column has been seen, each visible configured column raises mid, so
            // mid ends up as the number of such columns to the left of the divider.
            foreach (var field in fieldSetting)
            {
                if(e.Column.MappingName == field.field_name)
                {
                    if(field.is_visible == 1)
                    {
                        if(!findmid)
                        {
                            mid++;
                        }
                        temp = true;
                        e.Column.HeaderText = field.name;
                    }
                }
            }
            // The status column becomes a blank, narrow, dark gray divider between the halves, and
            // generating it freezes mid.
            if (e.Column.MappingName.ToString() == "status")
            {
                findmid = true;
                e.Cancel = false;
                e.Column.HeaderText = "";
                e.Column.CellStyle = new Style(typeof(GridCell));
                e.Column.MaximumWidth = 8;
                e.Column.CellStyle.Setters.Add(new Setter(Control.BackgroundProperty, new SolidColorBrush(Colors.DarkGray)));
                return;
            }
            if (!temp)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Same rules for a standard WPF DataGrid, with differences. The id columns are marked
        /// hidden, but the final check still cancels them unless a visible field setting names
        /// them. Name and Name1 get no special header. Columns whose setting has controller_type
        /// "date" are formatted as day/month/year.
        /// </summary>
        private void grdItem_AutoGeneratingColumn(object sender, System.Windows.Controls.DataGridAutoGeneratingColumnEventArgs e)
        {
            if (e.PropertyName.ToString() == "id" || e.PropertyName == "item_master_id" ||
                e.PropertyName.ToString() == "id1" || e.PropertyName == "item_master_id1")
            {
                e.Column.Visibility = Visibility.Hidden;
                e.Cancel = false;
            }
            if (e.PropertyName.ToString() == "Sr_No")
            {
                e.Cancel = false;
                return;
            }
            if (e.PropertyName == "Uid" || e.PropertyName == "Uid1")
            {
                e.Column.Header = e.PropertyName.Replace("Uid", "Item Id");
                e.Cancel = false;
                return;
            }

            bool temp = false;
            foreach (var field in fieldSetting)
            {
                if(e.PropertyName == field.field_name)
                {
                    if(field.is_visible == 1)
                    {
                        if(!findmid)
                        {
                            mid++;
                        }
                        temp = true;
                        e.Column.Header = field.name;
                        if(field.controller_type == "date")
                        {
                            (e.Column as DataGridTextColumn).Binding.StringFormat = "dd/MM/yyyy";   
                        }
                    }
                }
            }
            if (e.PropertyName.ToString() == "status")
            {
                findmid = true;
                e.Cancel = false;
                e.Column.Header = "";
                e.Column.CellStyle = new Style(typeof(DataGridCell));
                e.Column.MaxWidth = 8;
                e.Column.CellStyle.Setters.Add(new Setter(Control.BackgroundProperty, new SolidColorBrush(Colors.DarkGray)));
                return;
            }
            if (!temp)
            {
                e.Cancel = true;
            }
        }
        /// <summary>
        /// Every keystroke in the search box reruns the full search.
        /// </summary>
        private void txtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        /// <summary>
        /// Closing either date picker reruns the search with the new range.
        /// </summary>
        private void txt_from_CalendarClosed(object sender, RoutedEventArgs e)
        {
            btnSearch_Click(null, null);
        }
        private void txt_to_CalendarClosed(object sender, RoutedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        /// <summary>
        /// Enter opens the selected row's transaction the way a click does, with one difference: it
        /// returns when the left id is missing whatever column is current, so a row whose left half
        /// is empty opens nothing.
        /// </summary>
        private void grdItem_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                var list = grdItem.SelectedItem;
                if (list == null)
                    return;

                vw_stock_detail_report cmd = list as vw_stock_detail_report;

                long? ID = cmd.id;
                long? entity = cmd.entity;

                if (Convert.ToString(ID) == "" || ID == 0)
                {
                    return;
                }

                if ((grdItem.CurrentCellInfo != null) && grdItem.Columns.IndexOf(grdItem.CurrentCellInfo.Column) < mid)
                {
                    PropGetSet.stock_tran_id = Convert.ToInt64(ID);
                }
                else
                {
                    ID = cmd.id1;
                    if (Convert.ToString(ID) == "" || ID == 0)
                    {
                        return;
                    }

                    entity = cmd.entity1;
                    cmd.entity_master_id = cmd.entity_master_id1;

                    PropGetSet.stock_tran_id = Convert.ToInt64(ID);
                }


                OpenEntry(cmd, ID, entity);
            }
            
        }

        /// <summary>
        /// Opens the screen for the transaction a row came from. Nothing happens when the row has
        /// no master id or no entity. Otherwise the master id goes into the PropGetSet field that
        /// the chosen screen reads, and the parent ContentControl's content is replaced with that
        /// screen. An entity that matches no case does nothing.
        /// </summary>
        void OpenEntry(vw_stock_detail_report stock_main, long? ID, long? entity)
        {

            if (stock_main.entity_master_id != null)
            {
                // stock_tran_id is set again here, so every path into this method leaves it equal
                // to the id being opened.
                PropGetSet.stock_tran_id = Convert.ToInt64(ID);
                if (entity != null)
                {
                    switch (entity)
                    {
                        case (long)ControlEntities.EntryCode.Purchase:
                            PropGetSet.Purchase_tran_main_id = Convert.ToInt64(stock_main.entity_master_id);
                            (this.Parent as ContentControl).Content = new UCPurchaseTran();
                            break;
                        case (long)ControlEntities.EntryCode.Sales:
                            PropGetSet.sales_tran_main_id = Convert.ToInt64(stock_main.entity_master_id);
                            (this.Parent as ContentControl).Content = new UCSalesTran();
                            break;
                        case (long)ControlEntities.EntryCode.DeliveryChallan:
                            PropGetSet.DC_tran_main_id = Convert.ToInt64(stock_main.entity_master_id);
                            (this.Parent as ContentControl).Content = new UCDCTran();
                            break;
                        case (long)ControlEntities.EntryCode.SalesReturn:
                            PropGetSet.SR_tran_main_id = Convert.ToInt64(stock_main.entity_master_id);
                            (this.Parent as ContentControl).Content = new UCSRTran();
                            break;
                        case (long)ControlEntities.EntryCode.CashSales:
                            PropGetSet.cash_sales_tran_main_id = Convert.ToInt64(stock_main.entity_master_id);
                            (this.Parent as ContentControl).Content = new UCCash_SalesTran();
                            break;
                        case (long)ControlEntities.EntryCode.WholeSalersCashSales:
                            PropGetSet.wcash_sales_tran_main_id = Convert.ToInt64(stock_main.entity_master_id);
                            (this.Parent as ContentControl).Content = new UCWCash_SalesTran();
                            break;
                        case (long)ControlEntities.EntryCode.WholeSales:
                            PropGetSet.wholesales_tran_main_id = Convert.ToInt64(stock_main.entity_master_id);
                            (this.Parent as ContentControl).Content = new UCWholeSalesTran();
                            break;
                        case (long)ControlEntities.EntryCode.ServiceDeliveryChallan:
                            PropGetSet.SDC_tran_main_id = Convert.ToInt64(stock_main.entity_master_id);
                            (this.Parent as ContentControl).Content = new UCSDCTran();
                            break;
                        case (long)ControlEntities.EntryCode.PurchaseReturn:
                            PropGetSet.PR_tran_main_id = Convert.ToInt64(stock_main.entity_master_id);
                            (this.Parent as ContentControl).Content = new UCPRTran();
                            break;
                        // Transfer and receive both open the stock transfer screen, and stock
                        // issue and receipt both open the unit conversion screen; each pair shares
                        // one main id field.
                        case (long)ControlEntities.EntryCode.StockTransferByDefault:
                            PropGetSet.stock_transfer_tran_main_id = Convert.ToInt64(stock_main.entity_master_id);
                            (this.Parent as ContentControl).Content = new UCStockTransferTran();
                            break;
                        case (long)ControlEntities.EntryCode.StockRecieveByDefault:
                            PropGetSet.stock_transfer_tran_main_id = Convert.ToInt64(stock_main.entity_master_id);
                            (this.Parent as ContentControl).Content = new UCStockTransferTran();
                            break;
                        case (long)ControlEntities.EntryCode.StockIssueByDefault:
                            PropGetSet.unit_convert_tran_main_id = Convert.ToInt64(stock_main.entity_master_id);
                            (this.Parent as ContentControl).Content = new UCUnitConvertTran();
                            break;
                        case (long)ControlEntities.EntryCode.StockReceiptByDefault:
                            PropGetSet.unit_convert_tran_main_id = Convert.ToInt64(stock_main.entity_master_id);
                            (this.Parent as ContentControl).Content = new UCUnitConvertTran();
                            break;
                        // Disposed items have no screen to open, so a message is shown instead.
                        case (long)ControlEntities.EntryCode.Disposal:
                            MessageBox.Show("Can't Open Disposed Item");
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Clears Handled for Enter so later handlers along the route still receive the key.
        /// </summary>
        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {

            if (e.Key == Key.Return)
            {
                e.Handled = false;
            }
        }

        private void Window_PreviewKeyUp(object sender, KeyEventArgs e)
        {

            if (e.Key == Key.Return)
            {
                e.Handled = false;
            }
        }

        private void chk_showInfo_Click(object sender, RoutedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        /// <summary>
        /// Replacing the control with a new instance resets every filter along with mid and
        /// findmid, and runs cmb_Loaded again.
        /// </summary>
        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            (this.Parent as ContentControl).Content = new UCStockDetailReport();
        }

        /// <summary>
        /// Same Escape confirmation as HandleEsc, on key release.
        /// </summary>
        private void Grid_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                if (System.Windows.MessageBox.Show("Are you sure you want to Closed?", "Close", System.Windows.MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                {
                    (this.Parent as ContentControl).Content = new UCHomePage();
                }
            }
        }

        /// <summary>
        /// chk_details changes whether right-half rows from one entry are merged, so the report is
        /// rebuilt.
        /// </summary>
        private void chk_details_Click(object sender, RoutedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        /// <summary>
        /// chk_zero_entry changes where the item list comes from, so the report is rebuilt.
        /// </summary>
        private void chk_zero_entry_Click(object sender, RoutedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        private void print_Click(object sender, RoutedEventArgs e)
        {
            // Prints the grid as currently shown, with the report title and the raw from and to
            // texts.
            PropGetSet.PrintSetting(grdItem, "Stock Detail Report", txt_from.Text, txt_to.Text, true, false,10, 0, PrintOrientation.Portrait);
        }

        private void ExcelExport_Click(object sender, RoutedEventArgs e)
        {
            // Exports the grid's current view with default options and hands the export result to
            // clsExportToExcel.ExportExcel.
            ExcelExportingOptions excelOption = new ExcelExportingOptions();
            clsExportToExcel.ExportExcel(grdItem.ExportToExcel(grdItem.View, excelOption));
        }


    }
}
