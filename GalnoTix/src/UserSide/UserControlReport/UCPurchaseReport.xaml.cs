/*
 * Shows a purchase report as a filterable grid with record and amount totals. The constructor sets
 * a default date range and loads the field settings. On Loaded, the filter combos are filled from
 * master tables, each with an "All" entry of id 0. btnSearch_Click filters vw_purchase_report by
 * date, by a text field chosen in cmb_textnos and by each combo not set to "All", then fills the
 * grid and the totals. Text edits, calendar closes and checkbox clicks also run btnSearch_Click.
 * Field settings decide which columns appear, their headers and their date formats. Opening a row
 * stores an id in PropGetSet and replaces the parent ContentControl's content with a transaction
 * view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GalnoTix.model;
using GalnoTix.model_cs;
using Syncfusion.UI.Xaml.Grid;
using Syncfusion.UI.Xaml.Grid.Converter;
using GalnoTix.Popup;


namespace GalnoTix.UserSide.UserControlReport
{
    public partial class UCPurchaseReport : UserControl
    {
        /// <summary>
        /// One context, built from PropGetSet.Server, serves every query this control makes during
        /// its lifetime.
        /// </summary>
        KDEDBContext vm = new KDEDBContext(PropGetSet.Server);     
        List<vw_stock_report> l_list = new List<vw_stock_report>();
        /// <summary>
        /// Filled once in the constructor. It drives which grid columns exist, their headers, their
        /// order and whether they are formatted as dates.
        /// </summary>
        List<purchase_report_field_setting_tbl> fieldSetting = new List<purchase_report_field_setting_tbl>();
        /// <summary>
        /// Counts the visible, matched columns generated before the "status" column. Both
        /// AutoGeneratingColumn handlers share it.
        /// </summary>
        int mid = 0;
        /// <summary>
        /// Becomes true once the "status" column has been generated. After that, mid stops growing,
        /// and it is never reset for this instance.
        /// </summary>
        bool findmid = false;
        public UCPurchaseReport()
        {
            InitializeComponent();

            // The default range is a financial year: 1 April of CurrentYear through 31 March of
            // the next year. For example, a CurrentYear of Y gives 1 April Y to 31 March (Y+1).
            string fd1 = new DateTime(PropGetSet.CurrentYear, 4, 1).ToShortDateString();
            // The text is in the current culture's short date format, which btnSearch_Click parses
            // back with DateTime.TryParse.
            txt_from.Text = fd1;

            string ld1 = new DateTime(PropGetSet.CurrentYear + 1, 3, 31).ToShortDateString();
            txt_to.Text = ld1;

            // Replaces the grid's default selection handling with the custom controller from
            // model_cs.
            grdItem.SelectionController = new model_cs.GridSelectionControllerExt(grdItem);
            grdItem.PreviewKeyDown += new KeyEventHandler(GrdItem_PreviewKeyDown);
            // Loaded here, before the Loaded and column-generation events that read it, so those
            // handlers see a filled list.
            fieldSetting = vm.purchase_report_field_setting_tbl.ToList();
            this.PreviewKeyDown += new KeyEventHandler(HandleEsc);
            // The filter combos are filled on Loaded, not in the constructor, so all queries
            // except the field settings wait until the control is shown.
            this.Loaded += new RoutedEventHandler(cmb_Loaded);
            grdItem.Loaded += new RoutedEventHandler(GrdItem_Loaded);
        }

        /// <summary>
        /// Each master list gets an extra cmbDummy with id 0 appended at its end, labelled "All".
        /// btnSearch_Click skips a combo's filter when its selected value is "0". Item code and
        /// item name each get their own query of item_master_tbl, so each list holds its own "All"
        /// entry, shown through uid or name as its display member.
        /// </summary>
        private void cmb_Loaded(object sender, RoutedEventArgs e)
        {
            // Puts the cursor in the search box as soon as the control is shown.
            txt_search.Focus();
            var list = vm.GetTable("item_master_tbl");
            if (list != null)
            {
                list.Add(new cmbDummy() { id = 0, uid = "All" });
                cmb_itemcode.ItemsSource = list;
                cmb_itemcode.SelectedValuePath = "id";
                cmb_itemcode.DisplayMemberPath = "uid";
            }
            var list1 = vm.GetTable("item_master_tbl");
            if (list1 != null)
            {
                list1.Add(new cmbDummy() { id = 0, name = "All" });
                cmb_itemname.ItemsSource = list1;
                cmb_itemname.SelectedValuePath = "id";
                cmb_itemname.DisplayMemberPath = "name";
            }
            var list2 = vm.GetTable("item_type_master_tbl");
            if (list2 != null)
            {
                list2.Add(new cmbDummy() { id = 0, name = "All" });
                cmb_itemtype.ItemsSource = list2;
                cmb_itemtype.SelectedValuePath = "id";
                cmb_itemtype.DisplayMemberPath = "name";
            }
            var list5 = vm.GetTable("item_of_company_tbl");
            if (list5 != null)
            {
                list5.Add(new cmbDummy() { id = 0, name = "All" });
                cmb_companyname.ItemsSource = list5;
                cmb_companyname.SelectedValuePath = "id";
                cmb_companyname.DisplayMemberPath = "name";
            }
            var list6 = vm.GetTable("godown_master_tbl");
            if (list6 != null)
            {
                list6.Add(new cmbDummy() { id = 0, name = "All" });
                cmb_godown.ItemsSource = list6;
                cmb_godown.SelectedValuePath = "id";
                cmb_godown.DisplayMemberPath = "name";
            }
            var list7 = vm.GetTable("place_master_tbl");
            if (list7 != null)
            {
                list7.Add(new cmbDummy() { id = 0, name = "All" });
                cmb_location.ItemsSource = list7;
                cmb_location.SelectedValuePath = "id";
                cmb_location.DisplayMemberPath = "name";
            }
            // Account lists are loaded last and get no "All" entry, so with no account chosen the
            // account filter is skipped through SelectedIndex -1.
            LoadAccount();
        }

        /// <summary>
        /// Both account combos get the same list, so a given index names the same account in each.
        /// The SelectionChanged handlers rely on this to keep the two boxes in step.
        /// </summary>
        private void LoadAccount()
        {
            var ac_list = vm.vw_ac_account_master.ToList();
            cmb_account.ItemsSource = ac_list;
            cmb_account.DisplayMemberPath = "Name";
            cmb_account.SelectedValuePath = "id";
            cmb_account_no.ItemsSource = ac_list;
            cmb_account_no.DisplayMemberPath = "ac_supp_cust_id";
            cmb_account_no.SelectedValue = "id";
        }

        /// <summary>
        /// Copies the account-number box's index onto the account-name box. Because both share one
        /// list, this selects the same account, and index -1 clears both.
        /// </summary>
        private void cmb_account_no_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            cmb_account.SelectionChanged -= cmb_account_no_SelectionChanged;
            cmb_account.SelectedIndex = cmb_account_no.SelectedIndex;
            cmb_account.SelectionChanged += cmb_account_no_SelectionChanged;
        }

        /// <summary>
        /// Mirrors the account-name selection onto the account-number box by index, the reverse of
        /// the handler above.
        /// </summary>
        private void cmb_account_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            cmb_account_no.SelectionChanged -= cmb_account_SelectionChanged;
            cmb_account_no.SelectedIndex = cmb_account.SelectedIndex;
            cmb_account_no.SelectionChanged += cmb_account_SelectionChanged;
        }

        /// <summary>
        /// Text typed into the editable combo that matches no item leaves SelectedIndex at -1. The
        /// text is then cleared, focus is returned and the user is offered to create an account.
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
            }
        }

        /// <summary>
        /// Same check as the account-number box, applied to the account-name box.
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
            }
        }

        /// <summary>
        /// After the modal customer popup closes, looks up the account whose id equals
        /// PropGetSet.Account_Id. If it exists, the lists are reloaded so it appears and it is
        /// selected in the name box. Account_Id is reset to 0 in every case, so a later call does
        /// not pick up an old id.
        /// </summary>
        private void hypAddNewAccount_Click(object sender, RoutedEventArgs e)
        {

            PopupCustomer popup = new PopupCustomer(string.Empty);
            popup.ShowDialog();
            var ac = vm.vw_ac_account_master.FirstOrDefault(r => r.id == PropGetSet.Account_Id);
            if (ac != null)
            {
                LoadAccount();
                cmb_account.SelectionChanged -= cmb_account_no_SelectionChanged;
                cmb_account.SelectedValue = ac.id;
                cmb_account.SelectionChanged += cmb_account_no_SelectionChanged;
            }
            PropGetSet.Account_Id = 0;

        }

        /// <summary>
        /// Escape, confirmed with Yes (No is the default button), replaces this control with the
        /// home page. This needs the parent to be a ContentControl.
        /// </summary>
        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape && MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
            {
                (this.Parent as ContentControl).Content = new UCHomePage();
            }
        }

        /// <summary>
        /// Shows the row count and the summed Total in the footer labels. A null sum is shown as an
        /// empty label.
        /// </summary>
        void sum(int total,  decimal? sal)
        {
            lblTotalRecords.Content = total;
            lblTotalSaleAmount.Content = sal;
        }

        private void GrdItem_PreviewKeyDown(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// A double-click opens the selected row's purchase only when the row is a
        /// vw_purchase_report with a non-zero purchase_master_id. The id is stored in PropGetSet
        /// before UCPurchaseTran is created, so it is already set when that control is constructed.
        /// </summary>
        private void grdItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount >= 2)
            {
                var stock_main = grdItem.SelectedItem;
                if (stock_main == null)
                    return;
                var main = stock_main as vw_purchase_report;
                if (main == null)
                    return;
                var ID = main.purchase_master_id;
                if (Convert.ToString(ID) != "" && ID != 0)
                {
                    PropGetSet.Purchase_tran_main_id = Convert.ToInt64(ID);
                    (this.Parent as ContentControl).Content = new UCPurchaseTran();
                }
            }
        }

        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            // An empty or unparsable date text leaves the grid as it is, before any query runs.
            DateTime from, to;
            if (!DateTime.TryParse(txt_from.Text, out from) || !DateTime.TryParse(txt_to.Text, out to))
                return;
            // Both ends of the range are inclusive. Each filter below narrows the same query, so
            // all active filters combine with AND.
            var list = vm.vw_purchase_report.Where(r => r.TrDate >= from && r.TrDate <= to);
            // cmb_textnos picks which column the search text is matched against: 0 batch, 1
            // serial, 2 IMEI, 3 reference, 4 transaction number, 5 HSN. Any other index, including
            // -1, applies no text filter.
            if (cmb_textnos.SelectedIndex == 0 && list != null)
            {
                list = list.Where(r => r.BatchNo.Contains(txt_search.Text));
            }
            if (cmb_textnos.SelectedIndex == 1 && list != null)
            {
                list = list.Where(r => r.serial_no.Contains(txt_search.Text));
            }
            if (cmb_textnos.SelectedIndex == 2 && list != null)
            {
                list = list.Where(r => r.imei_no.Contains(txt_search.Text));
            }
            if (cmb_textnos.SelectedIndex == 3 && list != null)
            {
                list = list.Where(r => r.RefNo.Contains(txt_search.Text));
            }
            if (cmb_textnos.SelectedIndex == 4 && list != null)
            {
                list = list.Where(r => r.TrNo.Contains(txt_search.Text));
            }
            if (cmb_textnos.SelectedIndex == 5 && list != null)
            {
                list = list.Where(r => r.HSN_ACS.Contains(txt_search.Text));
            }
            // A combo filter applies only when something is selected and the value is not the
            // "All" entry's 0. Item code filters Name_1, the same column as item name below,
            // because both combos hold item_master_tbl ids.
            if (cmb_itemcode.SelectedIndex != -1 && Convert.ToString(cmb_itemcode.SelectedValue) != "0")
            {
                var id = Convert.ToInt64(cmb_itemcode.SelectedValue);
                if (list != null)
                {
                    list = list.Where(r => r.Name_1 == id);
                }
            }
            if (cmb_itemtype.SelectedIndex != -1 && Convert.ToString(cmb_itemtype.SelectedValue) != "0")
            {
                var id = Convert.ToInt64(cmb_itemtype.SelectedValue);
                if (list != null)
                {
                    list = list.Where(r => r.Item_Type_1 == id);
                }
            }

            if (cmb_itemname.SelectedIndex != -1 && Convert.ToString(cmb_itemname.SelectedValue) != "0")
            {
                var id = Convert.ToInt64(cmb_itemname.SelectedValue);
                if (list != null)
                {
                    list = list.Where(r => r.Name_1 == id);
                }
            }
            if (cmb_companyname.SelectedIndex != -1 && Convert.ToString(cmb_companyname.SelectedValue) != "0")
            {
                var id = Convert.ToInt64(cmb_companyname.SelectedValue);
                if (list != null)
                {
                    list = list.Where(r => r.Company_Name_1 == id);
                }
            }
            if (cmb_godown.SelectedIndex != -1 && Convert.ToString(cmb_godown.SelectedValue) != "0")
            {
                var id = Convert.ToInt64(cmb_godown.SelectedValue);
                if (list != null)
                {
                    list = list.Where(r => r.godown_1 == id);
                }
            }
            if (cmb_location.SelectedIndex != -1 && Convert.ToString(cmb_location.SelectedValue) != "0")
            {
                var id = Convert.ToInt64(cmb_location.SelectedValue);
                if (list != null)
                {
                    list = list.Where(r => r.location_1 == id);
                }
            }
            if (cmb_account.SelectedIndex != -1 && Convert.ToString(cmb_account.SelectedValue) != "0")
            {
                var id = Convert.ToInt64(cmb_account.SelectedValue);
                if (list != null)
                {
                    list = list.Where(r => r.Account_Id == id);
                }
            }
            // The query runs once, here, through ToList. Sum over a nullable decimal skips nulls
            // and gives 0 for no rows. For example, Totals of 100, null and 50 show 3 records and
            // 150.
            if (list != null)
            {
                var l1 = list.ToList();
                grdItem.ItemsSource = l1;
                sum(l1.Count(), l1.Sum(r => r.Total));
            }
            else
            {
               
               grdItem.ItemsSource = null;
            }
        }

        private void grdItem_AutoGeneratingColumn(object sender, AutoGeneratingColumnArgs e)
        {
            if (e.Column.MappingName.ToString() == "id" || e.Column.MappingName == "item_master_id" || e.Column.MappingName.ToString() == "pid" || e.Column.MappingName == "item_master_id1" || e.Column.MappingName == "Company_Name" || e.Column.MappingName == "Item_Type")
            {
                e.Cancel = true;
            }
            else if (e.Column.MappingName.ToString() == "Sr_No")
            {
                return;
            }
            else if (e.Column.MappingName == "Uid" || e.Column.MappingName == "Uid1")
            {
                e.Column.HeaderText = e.Column.MappingName.Replace("Uid", "Item Id");
            }
                
            else
            {
                bool show = false;
                // Every matching visible row is applied. If two settings share a field_name, the
                // last one's header wins and mid is increased once for each.
                foreach (purchase_report_field_setting_tbl row in fieldSetting)
                {
                    if (e.Column.MappingName == row.field_name && row.is_visible == 1)
                    {
                        if (!findmid)
                        {
                            mid++;
                        }
                        show = true;
                        e.Column.HeaderText = row.name;
                    }
                }
                // "status" is always removed, even when a visible setting matched it. It also ends
                // mid counting for later columns.
                if (e.Column.MappingName.ToString() == "status")
                {
                    findmid = true;
                    e.Cancel = true;
                    return;
                }
                if (!show)
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Same rules for the standard WPF DataGrid, with two differences. Id and lookup columns
        /// are hidden instead of removed. Date-type settings, EntryDate and DueDate are shown as
        /// day/month/year.
        /// </summary>
        private void grdItem_AutoGeneratingColumn(object sender, System.Windows.Controls.DataGridAutoGeneratingColumnEventArgs e)
        {
            // These checks are separate ifs, so an id column still goes on to the field-setting
            // branch below. There it is cancelled unless a visible setting names it.
            if (e.PropertyName.ToString() == "id" || e.PropertyName == "item_master_id" || e.PropertyName.ToString() == "pid" || e.PropertyName == "item_master_id1" || e.PropertyName == "Company_Name" || e.PropertyName =="Item_Type")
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
            }
            else
            {
                bool show = false;
                foreach (purchase_report_field_setting_tbl row in fieldSetting)
                {
                    if (e.PropertyName == row.field_name && row.is_visible == 1)
                    {
                        if (!findmid)
                        {
                            mid++;
                        }
                        show = true;
                        e.Column.Header = row.name;
                        if(row.controller_type == "date")
                        {
                            ((e.Column as DataGridTextColumn).Binding as System.Windows.Data.Binding).StringFormat = "dd/MM/yyyy";
                        }
                    }
                }
                if (e.PropertyName.ToString() == "status")
                {
                    findmid = true;
                    e.Cancel = true;
                    return;
                }
                if (!show)
                {
                    e.Cancel = true;
                }

                // This runs after the cancel decision, so the format is also set on an EntryDate
                // or DueDate column that was just cancelled.
                if (e.PropertyName == "EntryDate" || e.PropertyName == "DueDate")
                {
                    ((e.Column as DataGridTextColumn).Binding as System.Windows.Data.Binding).StringFormat = "dd/MM/yyyy";
                }
            }
        }

        /// <summary>
        /// Adds one column per visible field setting, ordered by sequence. Date-type settings get a
        /// date-time column and all others a text column. Headers come from the setting's name.
        /// </summary>
        private void GrdItem_Loaded(object sender, EventArgs e)
        {
            foreach (var row in fieldSetting.Where(r => r.is_visible == 1).OrderBy(r => r.sequence))
            {
                if (row.controller_type == "date")
                    grdItem.Columns.Add(new GridDateTimeColumn() { MappingName = row.field_name, HeaderText = row.name});

                else
                    grdItem.Columns.Add(new GridTextColumn() { MappingName = row.field_name, HeaderText = row.name });
            }
        }

        /// <summary>
        /// Every keystroke in the search box runs the full query again.
        /// </summary>
        private void txtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        /// <summary>
        /// Closing either date picker's calendar runs the search again with the new range. If the
        /// text does not parse, btnSearch_Click returns early.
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
        /// Enter works like a double-click: it opens the selected purchase row under the same type
        /// and non-zero id checks.
        /// </summary>
        private void grdItem_KeyUp(object sender, KeyEventArgs e)
        {
            if (e != null && e.Key == Key.Return)
            {
                var stock_main = grdItem.SelectedItem;
                if (stock_main == null)
                    return;
                var main = stock_main as vw_purchase_report;
                if (main == null)
                    return;
                var ID = main.purchase_master_id;
                if (Convert.ToString(ID) != "" && ID != 0)
                {
                    PropGetSet.Purchase_tran_main_id = Convert.ToInt64(ID);
                    (this.Parent as ContentControl).Content = new UCPurchaseTran();
                }
            }
        }

        /// <summary>
        /// Routes a sales-report row to the transaction view that matches entity. It does nothing
        /// unless sales_master_id has a value. stock_tran_id is set from ID before the switch, so
        /// it is set even when entity is null or matches no case. Every case stores
        /// sales_master_id, not ID, in that view's PropGetSet field.
        /// </summary>
        void OpenEntry(vw_sales_report stock_main, long? ID, long? entity)
        {
            if (stock_main.sales_master_id != null)
            {
                PropGetSet.stock_tran_id = Convert.ToInt64(ID);
                if (entity != null)
                {
                    switch (entity)
                    {
                        case (long)EntityEnum.stock_tran_main_tbl:
                            PropGetSet.Purchase_tran_main_id = Convert.ToInt64(stock_main.sales_master_id);
                            (this.Parent as ContentControl).Content = new UCPurchaseTran();
                            break;
                        case (long)EntityEnum.sales_tran_main_tbl:
                            PropGetSet.sales_tran_main_id = Convert.ToInt64(stock_main.sales_master_id);
                            (this.Parent as ContentControl).Content = new UCSalesTran();
                            break;
                        case (long)EntityEnum.DC_tran_main_tbl:
                            PropGetSet.DC_tran_main_id = Convert.ToInt64(stock_main.sales_master_id);
                            (this.Parent as ContentControl).Content = new UCDCTran();
                            break;
                        case (long)EntityEnum.SR_tran_main_tbl:
                            PropGetSet.SR_tran_main_id = Convert.ToInt64(stock_main.sales_master_id);
                            (this.Parent as ContentControl).Content = new UCSRTran();
                            break;
                        case (long)EntityEnum.cash_sales_tran_main_tbl:
                            PropGetSet.cash_sales_tran_main_id = Convert.ToInt64(stock_main.sales_master_id);
                            (this.Parent as ContentControl).Content = new UCCash_SalesTran();
                            break;
                        case (long)EntityEnum.wholesales_tran_main_tbl:
                            PropGetSet.wcash_sales_tran_main_id = Convert.ToInt64(stock_main.sales_master_id);
                            (this.Parent as ContentControl).Content = new UCWCash_SalesTran();
                            break;
                        case (long)EntityEnum.wholesales1_tran_main_tbl:
                            PropGetSet.wholesales_tran_main_id = Convert.ToInt64(stock_main.sales_master_id);
                            (this.Parent as ContentControl).Content = new UCWholeSalesTran();
                            break;
                        case (long)EntityEnum.SDC_tran_main_tbl:
                            PropGetSet.SDC_tran_main_id = Convert.ToInt64(stock_main.sales_master_id);
                            (this.Parent as ContentControl).Content = new UCSDCTran();
                            break;
                        case (long)EntityEnum.PR_tran_main_tbl:
                            PropGetSet.PR_tran_main_id = Convert.ToInt64(stock_main.sales_master_id);
                            (this.Parent as ContentControl).Content = new UCPRTran();
                            break;
                        case (long)EntityEnum.stock_transfer_tran_main_tbl:
                            PropGetSet.stock_transfer_tran_main_id = Convert.ToInt64(stock_main.sales_master_id);
                            (this.Parent as ContentControl).Content = new UCStockTransferTran();
                            break;
                        // The for-print stock transfer entity opens the same view, and sets the
                        // same id field, as the plain stock transfer entity.
                        case (long)EntityEnum.stock_transfer_tran_main_forprint_tbl:
                            PropGetSet.stock_transfer_tran_main_id = Convert.ToInt64(stock_main.sales_master_id);
                            (this.Parent as ContentControl).Content = new UCStockTransferTran();
                            break;
                        case (long)EntityEnum.unit_convert_tran_main_tbl:
                            PropGetSet.unit_convert_tran_main_id = Convert.ToInt64(stock_main.sales_master_id);
                            (this.Parent as ContentControl).Content = new UCUnitConvertTran();
                            break;
                        // The for-print unit conversion entity likewise shares the plain unit
                        // conversion view and id field.
                        case (long)EntityEnum.unit_convert_tran_main_forprint_tbl:
                            PropGetSet.unit_convert_tran_main_id = Convert.ToInt64(stock_main.sales_master_id);
                            (this.Parent as ContentControl).Content = new UCUnitConvertTran();
                            break;
                        // Disposed items only show a message and change no view. stock_tran_id has
                        // already been set by this point.
                        case (long)EntityEnum.dispose_tran_main_tbl:
                            MessageBox.Show("Can't Open Disposed Item");
                            break;

                    }
                }
            }
        }

        /// <summary>
        /// Leaves Enter unmarked on the way down, so later handlers such as the grid's KeyUp still
        /// receive it.
        /// </summary>
        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                e.Handled = false;
            }

        }

        /// <summary>
        /// Same as the PreviewKeyDown handler, for key-up events.
        /// </summary>
        private void Window_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                e.Handled = false;
            }
        }

        /// <summary>
        /// Toggling the checkbox runs the search again.
        /// </summary>
        private void chk_showInfo_Click(object sender, RoutedEventArgs e)
        {
            btnSearch_Click(null, null);
        }
      

        /// <summary>
        /// Replacing this control with a fresh instance resets every filter to the constructor
        /// defaults: the 1 April to 31 March range, empty search and unselected combos. It also
        /// reloads the field settings.
        /// </summary>
        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            (this.Parent as ContentControl).Content = new UCPurchaseReport();
        }

        /// <summary>
        /// Same confirmed Escape-to-home behaviour as HandleEsc, but on key release within the
        /// grid.
        /// </summary>
        private void Grid_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape && MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
            {
                (this.Parent as ContentControl).Content = new UCHomePage();
            }
        }

        /// <summary>
        /// Toggling this checkbox also runs the search again.
        /// </summary>
        private void chk_details_Click(object sender, RoutedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        /// <summary>
        /// Passes the grid, a fixed title and the raw from/to date text to the shared print
        /// routine.
        /// </summary>
        private void print_Click(object sender, RoutedEventArgs e)
        {
            PropGetSet.PrintSetting(grdItem, "Purchase Report", txt_from.Text, txt_to.Text);
        }

        /// <summary>
        /// Exports grdItem.View with default options, so the export follows the grid's current
        /// view, and hands the result to clsExportToExcel.
        /// </summary>
        private void ExcelExport_Click(object sender, RoutedEventArgs e)
        {

            ExcelExportingOptions excelOptions = new ExcelExportingOptions();
          
            clsExportToExcel.ExportExcel(grdItem.ExportToExcel(grdItem.View, excelOptions));
        }


    }
}
