/*
 * Shows a filterable sales report in a Syncfusion grid and opens the source transaction screen for
 * a chosen row. The constructor sets a financial-year date range and reads the column settings
 * table once. On Loaded, each filter combo is filled from a master table with an extra "All" entry
 * of id 0, and the grid gets one column per visible setting in sequence order. btnSearch_Click
 * builds one query from the dates, the text search mode and each combo whose value is not 0, then
 * fills the grid and the totals. Enter or a double click on a row stores the row's ids in
 * PropGetSet and replaces the parent ContentControl's content with the matching entry screen, as
 * Escape does with the home page.
 */
using GalnoTix.Popup;
using GalnoTix.UserSide.UserControlReport;
using GalnoTix.model;
using GalnoTix.model_cs;
using Syncfusion.UI.Xaml.Grid.Converter;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GalnoTix.UserSide.UserControlReport
{
    /// <summary>
    /// Interaction logic for UCSalesReport.xaml
    /// </summary>
    public partial class UCSalesReport : UserControl
    {
        /// <summary>
        /// One data context for the control's lifetime, built for the server in PropGetSet.Server.
        /// The constructor, the Loaded handler, the search and the account popup all query through
        /// it.
        /// </summary>
        KDEDBContext vm = new KDEDBContext(PropGetSet.Server);
        List<vw_stock_report> l_list = new List<vw_stock_report>();
        /// <summary>
        /// Column settings read once in the constructor. GrdItem_Loaded builds columns from them,
        /// and both AutoGeneratingColumn handlers use them to decide which generated columns stay
        /// and what header each gets.
        /// </summary>
        List<sales_report_field_setting_tbl> fieldSetting = new List<sales_report_field_setting_tbl>();
        /// <summary>
        /// Counts the visible configured columns that the AutoGeneratingColumn handlers meet before
        /// the status column. findmid turns true at the status column and stops the counting.
        /// </summary>
        int mid = 0;
        bool findmid = false;
        public UCSalesReport()
        {
            InitializeComponent();
            // The default range is one financial year, 1 April of PropGetSet.CurrentYear to 31
            // March of the following year. For a CurrentYear of N, the range is 1 April N to 31
            // March N+1. The text is in the current culture's short date format, and
            // btnSearch_Click later parses it back with DateTime.TryParse.
            string fst = new DateTime(PropGetSet.CurrentYear, 4, 1).ToShortDateString();
            txt_from.Text = fst.ToString();
            string lst = new DateTime(PropGetSet.CurrentYear + 1, 3, 31).ToShortDateString();
            txt_to.Text = lst.ToString();

            grdItem.SelectionController = new GridSelectionControllerExt(grdItem);
            grdItem.PreviewKeyDown += GrdItem_PreviewKeyDown;
            // Read in the constructor so the list is filled before GrdItem_Loaded or any column
            // generation runs.
            fieldSetting = vm.sales_report_field_setting_tbl.ToList();

            // PreviewKeyDown on the control fires before its children see the key, so Escape
            // anywhere in the report reaches HandleEsc.
            PreviewKeyDown += new KeyEventHandler(HandleEsc);
            Loaded += cmb_Loaded;
            grdItem.Loaded += GrdItem_Loaded;
        }
        #region Methods And Events

        /// <summary>
        /// Fills every filter combo from the master tables, then the account combos. Each list gets
        /// a trailing entry with id 0 labelled All. btnSearch_Click treats a selected value of 0 as
        /// no filter, so choosing All turns that filter off. A null table result leaves that combo
        /// without items.
        /// </summary>
        private void cmb_Loaded(object sender, RoutedEventArgs e)
        {
            txt_search.Focus();
            ObservableCollection<cmbDummy> obj = vm.GetTable("item_master_tbl");

            if (obj != null)
            {
                // The All entry sets uid because this combo displays uid; the other combos display
                // name and set name instead.
                obj.Add(new cmbDummy { id = 0, uid = "All" });
                cmb_itemcode.ItemsSource = obj;
                cmb_itemcode.SelectedValuePath = "id";
                cmb_itemcode.DisplayMemberPath = "uid";
            }

            // Both item combos use id as SelectedValuePath, so either one yields the item id that
            // btnSearch_Click compares with Name_1.
            ObservableCollection<cmbDummy> objname = vm.GetTable("item_master_tbl");

            if (objname != null)
            {
                objname.Add(new cmbDummy { id = 0, name = "All" });
                cmb_itemname.ItemsSource = objname;
                cmb_itemname.SelectedValuePath = "id";
                cmb_itemname.DisplayMemberPath = "name";
            }
            ObservableCollection<cmbDummy> itemtype = vm.GetTable("item_type_master_tbl");

            if (itemtype != null)
            {
                itemtype.Add(new cmbDummy { id = 0, name = "All" });
                cmb_itemtype.ItemsSource = itemtype;
                cmb_itemtype.SelectedValuePath = "id";
                cmb_itemtype.DisplayMemberPath = "name";
            }
            ObservableCollection<cmbDummy> companyname = vm.GetTable("item_of_company_tbl");

            if (companyname != null)
            {
                companyname.Add(new cmbDummy { id = 0, name = "All" });

                cmb_companyname.ItemsSource = companyname;
                cmb_companyname.SelectedValuePath = "id";
                cmb_companyname.DisplayMemberPath = "name";
            }
            ObservableCollection<cmbDummy> godownname = vm.GetTable("godown_master_tbl");

            if (godownname != null)
            {
                godownname.Add(new cmbDummy { id = 0, name = "All" });
                cmb_godown.ItemsSource = godownname;
                cmb_godown.SelectedValuePath = "id";
                cmb_godown.DisplayMemberPath = "name";
            }
            ObservableCollection<cmbDummy> location = vm.GetTable("place_master_tbl");

            if (location != null)
            {
                location.Add(new cmbDummy { id = 0, name = "All" });
                cmb_location.ItemsSource = location;
                cmb_location.SelectedValuePath = "id";
                cmb_location.DisplayMemberPath = "name";
            }

            // Account combos are filled last and get no All entry; leaving them unselected (index
            // -1) is what keeps the account filter off.
            LoadAccount();
        }
        /// <summary>
        /// Binds one list to both account combos: cmb_account shows Name and cmb_account_no shows
        /// ac_supp_cust_id. Because both share the same list, the same SelectedIndex denotes the
        /// same account in each, which the two SelectionChanged handlers rely on.
        /// hypAddNewAccount_Click calls it again so a newly added account appears.
        /// </summary>
        void LoadAccount()
        {
            List<vw_ac_account_master> l_vw_ac_account_master = vm.vw_ac_account_master.ToList();
            cmb_account.ItemsSource = l_vw_ac_account_master;
            cmb_account.DisplayMemberPath = "Name";
            cmb_account.SelectedValuePath = "id";

            cmb_account_no.ItemsSource = l_vw_ac_account_master;
            cmb_account_no.DisplayMemberPath = "ac_supp_cust_id";
            cmb_account_no.SelectedValue = "id";
        }
        /// <summary>
        /// Copies cmb_account_no's index onto cmb_account. Detaching before the assignment and
        /// reattaching after keeps this handler from running again from that index change if it is
        /// attached to cmb_account's SelectionChanged.
        /// </summary>
        private void cmb_account_no_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            cmb_account.SelectionChanged -= cmb_account_no_SelectionChanged;
            cmb_account.SelectedIndex = cmb_account_no.SelectedIndex;
            cmb_account.SelectionChanged += cmb_account_no_SelectionChanged;
        }

        /// <summary>
        /// Mirror of cmb_account_no_SelectionChanged, copying cmb_account's index onto
        /// cmb_account_no with the same detach and reattach around the assignment.
        /// </summary>
        private void cmb_account_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            cmb_account_no.SelectionChanged -= cmb_account_SelectionChanged;
            cmb_account_no.SelectedIndex = cmb_account.SelectedIndex;
            cmb_account_no.SelectionChanged += cmb_account_SelectionChanged;
        }
        /// <summary>
        /// Typed text that matches no list item leaves SelectedIndex at -1. The text is then
        /// cleared and focus returned, and OK on the prompt opens the new account popup. Empty text
        /// passes and leaves the account filter off.
        /// </summary>
        private void cmb_account_no_LostFocus(object sender, RoutedEventArgs e)
        {
            if (cmb_account_no.Text != "" && cmb_account_no.SelectedIndex == -1)
            {
                cmb_account_no.Text = "";
                cmb_account_no.Focus();
                if (MessageBox.Show("Invalid Account No. Do you want to add account?", "Warning", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    hypAddNewAccount_Click(null, null);
                }
                else { return; }
            }
        }

        /// <summary>
        /// Same check as cmb_account_no_LostFocus, for the name combo.
        /// </summary>
        private void cmb_account_LostFocus(object sender, RoutedEventArgs e)
        {
            if (cmb_account.Text != "" && cmb_account.SelectedIndex == -1)
            {
                cmb_account.Text = "";
                cmb_account.Focus();
                if (MessageBox.Show("Invalid Account No. Do you want to add account?", "Warning", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    hypAddNewAccount_Click(null, null);
                }
                else { return; }
            }
        }

        /// <summary>
        /// Opens the customer popup modally and, once it closes, looks up the account whose id is
        /// in PropGetSet.Account_Id. When one is found, the lists are reloaded and that account is
        /// selected by id in cmb_account. Account_Id is reset to 0 in every case so a later call
        /// does not find the same id again. Both LostFocus handlers call this with null arguments.
        /// </summary>
        private void hypAddNewAccount_Click(object sender, RoutedEventArgs e)
        {
            PopupCustomer popup = new PopupCustomer(String.Empty);
            popup.ShowDialog();

            // FirstOrDefault gives null when no account has that id, and the current selection is
            // then left as it was.
            var result = vm.vw_ac_account_master.Where(r => r.id == PropGetSet.Account_Id).FirstOrDefault();
            if (result != null)
            {
                LoadAccount();
                cmb_account.SelectionChanged -= cmb_account_no_SelectionChanged;
                cmb_account.SelectedValue = result.id;
                cmb_account.SelectionChanged += cmb_account_no_SelectionChanged;
            }
            PropGetSet.Account_Id = 0;
        }
        /// <summary>
        /// Leaves only for Escape answered with Yes; the dialog's default button is No. The report
        /// is replaced by a new home page in the parent ContentControl, so the control has to be
        /// hosted as a ContentControl's content.
        /// </summary>
        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if ((e.Key == Key.Escape && MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes))
            {
                (Parent as ContentControl).Content = new UCHomePage();
            }
        }
        /// <summary>
        /// Writes the footer. btnSearch_Click passes the row count and the sums of Qty and Total,
        /// so lblTotalSaleAmount shows quantity and lblTotalSaleAmount1 shows the amount.
        /// </summary>
        void sum(int total, decimal? sal, decimal? sal1)
        {
            lblTotalRecords.Content = total;
            lblTotalSaleAmount.Content = sal;
            lblTotalSaleAmount1.Content = sal1;
        }
        /// <summary>
        /// Enter on the grid opens the selected row's source transaction. A row whose
        /// sales_master_id is null or 0 is ignored. The row's entity holds the transaction type as
        /// text and is converted to a number for OpenEntry's switch.
        /// </summary>
        private void GrdItem_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Return) return;
            var row = grdItem.SelectedItem;
            if (row == null) return;
            vw_sales_report stock_main = row as vw_sales_report;
            long? ID = stock_main.sales_master_id;
            long? entity = 0;
            // Convert.ToString of a null long? gives an empty string, so this returns for a
            // missing id as well as for 0.
            if (Convert.ToString(ID) == "" || ID == 0) return;
            entity = Convert.ToInt32(stock_main.entity);
            PropGetSet.stock_tran_id = Convert.ToInt64(ID);
            this.OpenEntry(stock_main, ID, entity);
        }
        /// <summary>
        /// A second click in quick succession has ClickCount 2. The row opened is whatever is
        /// selected at that moment, with the same checks as the Enter handler.
        /// </summary>
        private void grdItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount >= 2)
            {
                var row = grdItem.SelectedItem;
                if (row == null) return;
                vw_sales_report stock_main = row as vw_sales_report;
                long? ID = stock_main.sales_master_id;
                long? entity = 0;
                if (Convert.ToString(ID) == "" || ID == 0) return;
                entity = Convert.ToInt32(stock_main.entity);
                PropGetSet.stock_tran_id = Convert.ToInt64(ID);
                this.OpenEntry(stock_main, ID, entity);
            }
        }
        /// <summary>
        /// Builds the report query and refreshes the grid and totals. The text, calendar and
        /// checkbox handlers call it with null arguments, so the grid follows each filter change.
        /// Both dates must parse, otherwise the grid is left as it was. Each filter is added as
        /// another Where on the same IQueryable, so one query combining the date range with every
        /// active filter is sent when ToList runs.
        /// </summary>
        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            DateTime from, to;
            if (!DateTime.TryParse(txt_from.Text, out from) || !DateTime.TryParse(txt_to.Text, out to))
                return;

            // Both ends are inclusive. For the default range of 1 April N to 31 March N+1, rows
            // dated on either of those days are included.
            var sales_query = vm.vw_sales_report.Where(r => r.TrDate >= from && r.TrDate <= to);
            // cmb_textnos picks the column the search text is matched against: 0 is the batch
            // number, 1 the serial number, 2 IMEI, 3 the reference number, 4 the transaction
            // number and 5 HSN. Any other index, including -1, ignores the search text.
            if (this.cmb_textnos.SelectedIndex == 0 && sales_query != null)
            {
                sales_query = sales_query.Where(r => r.BatchNo.Contains(txt_search.Text));
            }
            if (this.cmb_textnos.SelectedIndex == 1 && sales_query != null)
            {
                sales_query = sales_query.Where(r => r.serial_no.Contains(txt_search.Text));
            }
            if (this.cmb_textnos.SelectedIndex == 2 && sales_query != null)
            {
                sales_query = sales_query.Where(r => r.imei_no.Contains(txt_search.Text));
            }
            if (this.cmb_textnos.SelectedIndex == 3 && sales_query != null)
            {
                sales_query = sales_query.Where(r => r.RefNo.Contains(txt_search.Text));
            }
            if (this.cmb_textnos.SelectedIndex == 4 && sales_query != null)
            {
                sales_query = sales_query.Where(r => r.TrNo.Contains(txt_search.Text));
            }
            if (this.cmb_textnos.SelectedIndex == 5 && sales_query != null)
            {
                sales_query = sales_query.Where(r => r.HSN_ACS.Contains(txt_search.Text));
            }
            // Each combo filter applies only when something is selected and its value is not the
            // All entry's 0. The value is converted to long and compared with the view's matching
            // id column.
            if (cmb_itemcode.SelectedIndex != -1)
            {
                if (Convert.ToString(cmb_itemcode.SelectedValue) != "0")
                {
                    long id = Convert.ToInt64(cmb_itemcode.SelectedValue);
                    if (sales_query != null)
                    {
                        sales_query = sales_query.Where(r => r.Name_1 == id);
                    }
                }
            }
            if (cmb_itemtype.SelectedIndex != -1)
            {
                if (Convert.ToString(cmb_itemtype.SelectedValue) != "0")
                {
                    long id = Convert.ToInt64(cmb_itemtype.SelectedValue);
                    if (sales_query != null)
                    {
                        sales_query = sales_query.Where(r => r.Item_Type_1 == id);
                    }
                }
            }
            // Item name filters on Name_1, as item code does, so choosing both keeps only rows
            // matching both ids; two different items give no rows.
            if (cmb_itemname.SelectedIndex != -1)
            {
                if (Convert.ToString(cmb_itemname.SelectedValue) != "0")
                {
                    long id = Convert.ToInt64(cmb_itemname.SelectedValue);
                    if (sales_query != null)
                    {
                        sales_query = sales_query.Where(r => r.Name_1 == id);
                    }
                }
            }
            if (cmb_companyname.SelectedIndex != -1)
            {
                if (Convert.ToString(cmb_companyname.SelectedValue) != "0")
                {
                    long id = Convert.ToInt64(cmb_companyname.SelectedValue);
                    if (sales_query != null)
                    {
                        sales_query = sales_query.Where(r => r.Company_Name_1 == id);
                    }
                }
            }
            if (cmb_godown.SelectedIndex != -1)
            {
                if (Convert.ToString(cmb_godown.SelectedValue) != "0")
                {
                    long id = Convert.ToInt64(cmb_godown.SelectedValue);
                    if (sales_query != null)
                    {
                        sales_query = sales_query.Where(r => r.godown_1 == id);
                    }
                }
            }
            if (cmb_location.SelectedIndex != -1)
            {
                if (Convert.ToString(cmb_location.SelectedValue) != "0")
                {
                    long id = Convert.ToInt64(cmb_location.SelectedValue);
                    if (sales_query != null)
                    {
                        sales_query = sales_query.Where(r => r.location_1 == id);
                    }
                }
            }
            // The account filter keeps rows where the chosen id is either the account or the
            // salesman.
            if (cmb_account.SelectedIndex != -1)
            {
                if (Convert.ToString(cmb_account.SelectedValue) != "0")
                {
                    long id = Convert.ToInt64(cmb_account.SelectedValue);
                    if (sales_query != null)
                    {
                        sales_query = sales_query.Where(r => r.Account_Id == id || r.salesman == id);
                    }
                }
            }
            if (sales_query != null)
            {
                // ToList runs the query once, and the grid and the totals then use the same
                // in-memory rows.
                List<vw_sales_report>  sales_rows =sales_query.ToList();
                foreach(var item in sales_rows)
                {
                    // For rows with entity "5", SecondPartyName is replaced by the order number of
                    // the cash sale whose id equals sales_master_id. Each such row costs one extra
                    // query.
                    if (item.entity == "5")
                    {
                        var val = vm.cash_sales_tran_main_tbl.Where(r => r.id == item.sales_master_id).FirstOrDefault();
                        item.SecondPartyName = val.order_no;
                    }
                }
                grdItem.ItemsSource = sales_rows;
                    // Example: three rows with Qty 2, 1 and 5 and Total 100, 50 and 250 show 3
                    // records, 8 and 400.
                    sum(sales_rows.Count(), sales_rows.Sum(r => r.Qty), sales_rows.Sum(r => r.Total));
            }
            else
            {
                grdItem.ItemsSource = null;
            }
        }
        private void grdItem_AutoGeneratingColumn(object sender, Syncfusion.UI.Xaml.Grid.AutoGeneratingColumnArgs e)
        {
            if (e.Column.MappingName.ToString() == "id" || e.Column.MappingName == "item_master_id" || (e.Column.MappingName.ToString() == "pid" || e.Column.MappingName == "item_master_id1" || e.Column.MappingName == "Company_Name" || e.Column.MappingName == "Item_Type"))
            {
                e.Cancel = true;
            }
            else if (e.Column.MappingName.ToString() == "Sr_No" || e.Column.MappingName == "SecondPartyName")
                return;
            else if (e.Column.MappingName == "Uid" || e.Column.MappingName == "Uid1")
            {
                // Replace turns Uid into "Item Id" and Uid1 into "Item Id1".
                e.Column.HeaderText = e.Column.MappingName.Replace("Uid", "Item Id");

            }
            else
            {
                Boolean valid = false;
                foreach (var item in fieldSetting)
                {
                    if (e.Column.MappingName == item.field_name)
                    {
                        if (item.is_visible == 1)
                        {
                            // mid rises once for each matching visible settings row until the
                            // status column is seen, so two visible rows with the same field_name
                            // raise it twice for one column.
                            if (findmid == false)
                            {
                                mid++;
                            }
                            valid = true;
                            e.Column.HeaderText = item.name;
                        }
                    }
                }
                // This check comes after the loop, so a visible status setting is still counted in
                // mid before the column is dropped.
                if (e.Column.MappingName.ToString() == "status")
                {
                    findmid = true;
                    e.Cancel = true;
                    return;
                }
                if (valid == false)
                {
                    e.Cancel = true;
                }

            }
        }

        /// <summary>
        /// Same column rules for a standard WPF DataGrid, with differences. The fixed id columns
        /// are first hidden but, with no return, then go through the settings check like any other
        /// column. SecondPartyName has no special case. A column whose setting has controller_type
        /// date is formatted as dd/MM/yyyy.
        /// </summary>
        private void grdItem_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            if (e.PropertyName.ToString() == "id" || e.PropertyName == "item_master_id" || (e.PropertyName.ToString() == "pid" || e.PropertyName == "item_master_id1" || e.PropertyName == "Company_Name" || e.PropertyName == "Item_Type"))
            {
                e.Column.Visibility = System.Windows.Visibility.Hidden;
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
            }
            else
            {
                Boolean valid = false;
                foreach (var item in fieldSetting)
                {
                    if (e.PropertyName == item.field_name)
                    {
                        if (item.is_visible == 1)
                        {
                            if (findmid == false)
                            {
                                mid++;
                            }
                            valid = true;
                            e.Column.Header = item.name;
                            if (item.controller_type == "date")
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
                if (valid == false)
                {
                    e.Cancel = true;
                }
            }

            // Runs for every column that reaches this point, formatting EntryDate and DueDate as
            // dd/MM/yyyy whatever their setting says.
            if (e.PropertyName == "EntryDate" || e.PropertyName == "DueDate")
            {
                (e.Column as DataGridTextColumn).Binding.StringFormat = "dd/MM/yyyy";
            }
        }

        /// <summary>
        /// Adds one column per visible settings row, ordered by sequence: a date column for
        /// controller_type date and a text column otherwise. MappingName is the setting's
        /// field_name, so it must match a property of the vw_sales_report rows bound in
        /// btnSearch_Click for the column to show values.
        /// </summary>
        private void GrdItem_Loaded(object sender, EventArgs e)
        {
            var result = fieldSetting.Where(r => r.is_visible == 1).OrderBy(r => r.sequence);
            foreach (var item in result)
            {
                if (item.controller_type == "date")
                {
                    var dateinfo = new Syncfusion.UI.Xaml.Grid.GridDateTimeColumn { MappingName = item.field_name, HeaderText = item.name };
                    grdItem.Columns.Add(dateinfo);
                }
                else
                {
                    var textcol = new Syncfusion.UI.Xaml.Grid.GridTextColumn { MappingName = item.field_name, HeaderText = item.name };
                    grdItem.Columns.Add(textcol);
                }
            }
        }

        #endregion
        /// <summary>
        /// Each change to the search text reruns the whole search against the database.
        /// </summary>
        private void txtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            btnSearch_Click(null, null);
        }
        /// <summary>
        /// Closing the calendar of either date box reruns the search with the new range.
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
        /// Same Enter handling as GrdItem_PreviewKeyDown, run when the key is released.
        /// </summary>
        private void grdItem_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                var row = grdItem.SelectedItem;
                if (row == null)
                    return;
                vw_sales_report stock_main = row as vw_sales_report;
                long? ID = stock_main.sales_master_id;
                long? entity = 0;
                if (Convert.ToString(ID) == "" || ID == 0)
                    return;
                entity = Convert.ToInt32(stock_main.entity);
                PropGetSet.stock_tran_id = Convert.ToInt64(ID);
                this.OpenEntry(stock_main, ID, entity);
                
            }
        }
        /// <summary>
        /// Maps the row's entity number to the entry screen for that transaction type. It stores
        /// the id in the PropGetSet field for that type, then puts a new instance of the screen
        /// into the parent ContentControl, replacing this report. Stock transfer and unit convert
        /// each share one id field and one screen, with or without a note. Disposed stock only
        /// shows a message, and an entity value with no case does nothing.
        /// </summary>
        private void OpenEntry(vw_sales_report stock_main, long? ID, long? entity)
        {
            if (stock_main.sales_master_id != null)
            {
                // stock_tran_id is set before the switch, so it is updated for every type,
                // including disposal and values with no case.
                PropGetSet.stock_tran_id = Convert.ToInt64(ID);
                switch (entity)
                {
                    case (long)stock_entity.purchase:
                        PropGetSet.Purchase_tran_main_id = Convert.ToInt64(stock_main.sales_master_id);
                        (Parent as ContentControl).Content = new UCPurchaseTran();
                        break;
                    case (long)stock_entity.sales:
                        PropGetSet.sales_tran_main_id = Convert.ToInt64(stock_main.sales_master_id);
                        (Parent as ContentControl).Content = new UCSalesTran();
                        break;
                    case (long)stock_entity.dc:
                        PropGetSet.DC_tran_main_id = Convert.ToInt64(stock_main.sales_master_id);
                        (Parent as ContentControl).Content = new UCDCTran();
                        break;
                    case (long)stock_entity.sr:
                        PropGetSet.SR_tran_main_id = Convert.ToInt64(stock_main.sales_master_id);
                        (Parent as ContentControl).Content = new UCSRTran();
                        break;
                    case (long)stock_entity.cashsales:
                        PropGetSet.cash_sales_tran_main_id = Convert.ToInt64(stock_main.sales_master_id);
                        (Parent as ContentControl).Content = new UCCash_SalesTran();
                        break;
                    case (long)stock_entity.wholecashsales:
                        PropGetSet.wcash_sales_tran_main_id = Convert.ToInt64(stock_main.sales_master_id);
                        (Parent as ContentControl).Content = new UCWCash_SalesTran();
                        break;
                    case (long)stock_entity.wholesales:
                        PropGetSet.wholesales_tran_main_id = Convert.ToInt64(stock_main.sales_master_id);
                        (Parent as ContentControl).Content = new UCWholeSalesTran();
                        break;
                    case (long)stock_entity.sdc:
                        PropGetSet.SDC_tran_main_id = Convert.ToInt64(stock_main.sales_master_id);
                        (Parent as ContentControl).Content = new UCSDCTran();
                        break;
                    case (long)stock_entity.pr:
                        PropGetSet.PR_tran_main_id = Convert.ToInt64(stock_main.sales_master_id);
                        (Parent as ContentControl).Content = new UCPRTran();
                        break;
                    case (long)stock_entity.stocktransfer:
                        PropGetSet.stock_transfer_tran_main_id = Convert.ToInt64(stock_main.sales_master_id);
                        (Parent as ContentControl).Content = new UCStockTransferTran();
                        break;
                    case (long)stock_entity.stocktransferagainstnote:
                        PropGetSet.stock_transfer_tran_main_id = Convert.ToInt64(stock_main.sales_master_id);
                        (Parent as ContentControl).Content = new UCStockTransferTran();
                        break;
                    case (long)stock_entity.unitconvert:
                        PropGetSet.unit_convert_tran_main_id = Convert.ToInt64(stock_main.sales_master_id);
                        (Parent as ContentControl).Content = new UCUnitConvertTran();
                        break;
                    case (long)stock_entity.unitconvertagainstnote:
                        PropGetSet.unit_convert_tran_main_id = Convert.ToInt64(stock_main.sales_master_id);
                        (Parent as ContentControl).Content = new UCUnitConvertTran();
                        break;
                    case (long)stock_entity.stock_disposal:
                        MessageBox.Show("Can't Open Disposed Item");
                        break;
                }
            }
        }

        /// <summary>
        /// Marks Enter as unhandled so the key keeps routing to later handlers.
        /// </summary>
        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                e.Handled = false;
            }
        }

        /// <summary>
        /// Same as Window_PreviewKeyDown, for the key release.
        /// </summary>
        private void Window_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                e.Handled = false;
            }

        }
        /// <summary>
        /// Clicking the checkbox reruns the search.
        /// </summary>
        private void chk_showInfo_Click(object sender, RoutedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        /// <summary>
        /// Resets every filter by putting a fresh report into the parent, which reads the settings
        /// and the default dates again.
        /// </summary>
        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            (this.Parent as ContentControl).Content = new UCSalesReport();
        }

        /// <summary>
        /// Same Escape confirmation as HandleEsc, run on key release.
        /// </summary>
        private void Grid_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if ((e.Key == Key.Escape && MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes))
            {
                (Parent as ContentControl).Content = new UCHomePage();
            }
        }

        /// <summary>
        /// Clicking the checkbox reruns the search.
        /// </summary>
        private void chk_details_Click(object sender, RoutedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        /// <summary>
        /// Passes the grid, the title and the two date texts, with fixed options, to
        /// PropGetSet.PrintSetting.
        /// </summary>
        private void print_Click(object sender, RoutedEventArgs e)
        {
            PropGetSet.PrintSetting(grdItem, "Sales Report", txt_from.Text, txt_to.Text, true, false, 10, 0);
        }

        /// <summary>
        /// Exports grdItem.View, the grid's current view, so the grid's own sorting and filtering
        /// carry into the workbook, and hands the result to clsExportToExcel.ExportExcel.
        /// </summary>
        private void ExcelExport_Click(object sender, RoutedEventArgs e)
        {
            ExcelExportingOptions excelExport = new ExcelExportingOptions();
            clsExportToExcel.ExportExcel(grdItem.ExportToExcel(grdItem.View, excelExport));
        }
    }

}
