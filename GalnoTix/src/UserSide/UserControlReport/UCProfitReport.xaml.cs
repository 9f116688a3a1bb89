/*
 * Profit report screen: on load it fills the filter combos and the account pickers from the
 * database context. A search reads vw_profit_report rows in the chosen date range, narrows them by
 * the text and combo filters, binds the result to grdItem and writes count, sale, purchase and
 * profit totals into labels. Column auto-generation, in both the Syncfusion and the WPF DataGrid
 * overloads, reads the field settings loaded in the constructor to choose headers and visible
 * columns. A double-click or Enter on a row stores ids in PropGetSet and swaps the parent
 * ContentControl to the matching transaction screen. Clear and Escape work the same way, by
 * replacing this control in its parent.
 */
using GalnoTix.model;
using GalnoTix.model_cs;
using Syncfusion.UI.Xaml.Grid.Converter;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GalnoTix.UserSide.UserControlReport
{
    /// <summary>
    /// Interaction logic for UCProfitReport.xaml
    /// </summary>
    public partial class UCProfitReport : UserControl
    {
        /// <summary>
        /// One context, built from PropGetSet.Server, serves every query on this screen for the
        /// control's lifetime; a new control from btnClear_Click gets a new one.
        /// </summary>
        KDEDBContext vm = new KDEDBContext(PropGetSet.Server);
        /// <summary>
        /// Incremented by both column handlers for each visible setting row that matches a
        /// generated column, but only until a column named "status" appears.
        /// </summary>
        private int mid;
        /// <summary>
        /// Set to true by the column handlers when the "status" column is generated; from then on
        /// mid stops counting.
        /// </summary>
        private bool findmid = false;
        List<vw_stock_report> l_list = new List<vw_stock_report>();
        /// <summary>
        /// Rows from profit_report_field_setting_tbl; a configured column is shown only when its
        /// field_name matches and is_visible is 1, and its header comes from the row's name.
        /// </summary>
        List<profit_report_field_setting_tbl> fieldSetting = new List<profit_report_field_setting_tbl>();
        public UCProfitReport()
        {
            InitializeComponent();

            // The default range is the financial year, from 1 April of CurrentYear to 31 March of
            // the year after. With CurrentYear = Y, the range is 1 April Y to 31 March (Y+1),
            // written in the current culture's short date format.
            string From = new DateTime(PropGetSet.CurrentYear, 4, 1).ToShortDateString();
            txt_from.Text = From;
            string To = new DateTime(PropGetSet.CurrentYear + 1, 3, 31).ToShortDateString();
            txt_to.Text = To;
            // grdItem is the Syncfusion grid; the later search, Excel export and CurrentCellInfo
            // lookups all act on it.
            grdItem.SelectionController = new GridSelectionControllerExt(this.grdItem);
            grdItem.PreviewKeyDown += new KeyEventHandler(GrdItem_PreviewKeyDown);



            // Read in the constructor, before any search sets ItemsSource, so the settings are
            // already in place when columns are first generated.
            fieldSetting = vm.profit_report_field_setting_tbl.ToList();


            // Attached to the whole control's PreviewKeyDown, so Escape pressed in any child
            // control reaches the close prompt.
            this.PreviewKeyDown += new KeyEventHandler(HandleEsc);

            // The combos are filled on Loaded and not in the constructor.
            this.Loaded += cmb_Loaded;
        }
        /// <summary>
        /// Runs on each Loaded event and fills every filter combo with its table plus one extra
        /// "All" entry whose id is 0. btnSearch_Click treats id 0, like no selection (index -1), as
        /// no filter for that combo. A combo whose GetTable call returns null is left without
        /// items.
        /// </summary>
        void cmb_Loaded(object sender, RoutedEventArgs e)
        {
            // Any exception from the PropGetSet cleanup calls is swallowed, so a failure there
            // never stops the combos from loading.
            try
            {
                PropGetSet.CleanUp();
                PropGetSet.StockCleanup();
            }
            catch (Exception)
            {

            }


            txt_search.Focus();
            var myitem = vm.GetTable("item_master_tbl");
            if (myitem != null)
            {
                // The item-code combo displays uid, so the "All" entry sets uid and not name; the
                // other combos display name.
                myitem.Add(new cmbDummy()
                {
                    id = 0,
                    uid = "All"
                });

                cmb_itemcode.ItemsSource = myitem;
                cmb_itemcode.SelectedValuePath = "id";
                cmb_itemcode.DisplayMemberPath = "uid";

            }
            var myitemname = vm.GetTable("item_master_tbl");
            if (myitemname != null)
            {
                myitemname.Add(new cmbDummy()
                {
                    id = 0,
                    name = "All"
                });

                cmb_itemname.ItemsSource = myitemname;
                cmb_itemname.SelectedValuePath = "id";
                cmb_itemname.DisplayMemberPath = "name";

            }
            var myitemtype = vm.GetTable("item_type_master_tbl");
            if (myitemtype != null)
            {
                myitemtype.Add(new cmbDummy()
                {
                    id = 0,
                    name = "All"
                });


                cmb_itemtype.ItemsSource = myitemtype;
                cmb_itemtype.SelectedValuePath = "id";
                cmb_itemtype.DisplayMemberPath = "name";

            }

            var mycompany = vm.GetTable("item_of_company_tbl");
            if (mycompany != null)
            {
                mycompany.Add(new cmbDummy()
                {
                    id = 0,
                    name = "All"
                });


                cmb_companyname.ItemsSource = mycompany;
                cmb_companyname.SelectedValuePath = "id";
                cmb_companyname.DisplayMemberPath = "name";

            }


            var mygodownlist = vm.GetTable("godown_master_tbl");
            if (mygodownlist != null)
            {
                mygodownlist.Add(new cmbDummy()
                {
                    id = 0,
                    name = "All"
                });

                cmb_godown.ItemsSource = mygodownlist;
                cmb_godown.SelectedValuePath = "id";
                cmb_godown.DisplayMemberPath = "name";

            }
            var myplacelist = vm.GetTable("place_master_tbl");
            if (myplacelist != null)
            {
                myplacelist.Add(new cmbDummy()
                {
                    id = 0,
                    name = "All"
                });

                cmb_location.ItemsSource = myplacelist;
                cmb_location.SelectedValuePath = "id";
                cmb_location.DisplayMemberPath = "name";

            }
            // The account pickers load last, after every filter combo is bound.
            LoadAccount();
        }
        /// <summary>
        /// Both account combos get the same list object, so an index in one names the same account
        /// in the other; the selection handlers below rely on that when they copy SelectedIndex
        /// across.
        /// </summary>
        private void LoadAccount()
        {
            var myaccount = vm.vw_ac_account_master.ToList();
            cmb_account.ItemsSource = myaccount;
            cmb_account.DisplayMemberPath = "Name";
            cmb_account.SelectedValuePath = "id";

            cmb_account_no.ItemsSource = myaccount;
            cmb_account_no.DisplayMemberPath = "ac_supp_cust_id";
            cmb_account_no.SelectedValue = "id";
        }
        /// <summary>
        /// Copies the account-number selection's index onto the account-name combo. Because both
        /// share one list, index 3 here selects the same account there.
        /// </summary>
        private void cmb_account_no_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The handler is taken off cmb_account's SelectionChanged while its index is set and
            // is attached again right after.
            cmb_account.SelectionChanged -= new SelectionChangedEventHandler(cmb_account_no_SelectionChanged);
            cmb_account.SelectedIndex = cmb_account_no.SelectedIndex;
            cmb_account.SelectionChanged += new SelectionChangedEventHandler(cmb_account_no_SelectionChanged);
        }
        /// <summary>
        /// Mirror of the handler above, copying the name combo's index onto the account-number
        /// combo.
        /// </summary>
        private void cmb_account_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            cmb_account_no.SelectionChanged -= new SelectionChangedEventHandler(cmb_account_SelectionChanged);
            cmb_account_no.SelectedIndex = cmb_account.SelectedIndex;
            cmb_account_no.SelectionChanged += new SelectionChangedEventHandler(cmb_account_SelectionChanged);
        }
        /// <summary>
        /// Typed text that matches no list item leaves SelectedIndex at -1. In that case the text
        /// is cleared, focus returns to the combo, and OK opens the add-account popup.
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
        /// Same check as cmb_account_no_LostFocus, but for the account-name combo.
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
        /// Opens the customer popup as a modal dialog, then reads PropGetSet.Account_Id to find the
        /// account it saved. If that id is in the account view, the lists are reloaded so the new
        /// row appears, and it is selected by id. Account_Id is reset to 0 either way, so a later
        /// call does not find the same id again.
        /// </summary>
        private void hypAddNewAccount_Click(object sender, RoutedEventArgs e)
        {
            Popup.PopupCustomer pc = new Popup.PopupCustomer(string.Empty);
            pc.ShowDialog();
            var ss = vm.vw_ac_account_master.FirstOrDefault(r => r.id == PropGetSet.Account_Id);
            if (ss != null)
            {
                LoadAccount();
                cmb_account.SelectionChanged -= new SelectionChangedEventHandler(cmb_account_no_SelectionChanged);
                cmb_account.SelectedValue = ss.id;
                cmb_account.SelectionChanged += new SelectionChangedEventHandler(cmb_account_no_SelectionChanged);
            }
            PropGetSet.Account_Id = 0;
        }

        /// <summary>
        /// Escape asks for confirmation; Yes replaces this control in its parent ContentControl
        /// with the home page. The No button is the default answer.
        /// </summary>
        void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                if (MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                {
                    (this.Parent as ContentControl).Content = new UCHomePage();
                }
            }
        }
        /// <summary>
        /// Writes the search totals into the labels, each rounded to 2 places. With sal = 1000 and
        /// pur = 800, profit is 200 and the percentage is 200 / 1000 * 100 = 20.00.
        /// </summary>
        private void sum(int total, decimal? sal, decimal? pur)
        {
            int val = 100;
            lblTotalRecords.Content = Math.Round(Convert.ToDecimal(total), 2);
            lblTotalSaleAmount.Content = Math.Round(Convert.ToDecimal(sal), 2);
            lblpur_val.Content = Math.Round(Convert.ToDecimal(pur), 2);
            lblprofit_val.Content = Math.Round(Convert.ToDecimal(sal - pur), 2);

            // When the sale total is 0, the division is skipped and the percentage label is left
            // as it was.
            if (sal != 0 || sal == null)
            {
                lblprofit_val_per.Content = Math.Round(Convert.ToDecimal((sal - pur) / sal * val), 2);
            }

        }
        private void GrdItem_PreviewKeyDown(object sender, KeyEventArgs e)
        {

        }

        /// <summary>
        /// A double-click (ClickCount of 2 or more) opens the entry behind the selected row. A row
        /// whose id is null or 0 opens nothing. Null passes the test because Convert.ToString of a
        /// null long? returns an empty string.
        /// </summary>
        private void grdItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount >= 2)
            {
                var SelectedRow = grdItem.SelectedItem;
                if (SelectedRow == null)
                    return;

                var stock_main = SelectedRow as vw_profit_report;
                long? ID = stock_main.id;
                long? entity = 0;
                if (Convert.ToString(ID) == "" || ID == 0)
                {
                    return;
                }
                // The clicked column decides which set of fields is used. Columns 0 to 9 use id,
                // entity and entity_master_id; column 10 and later use pid, entity1 and
                // entity_master_id1. For example, a click in column 12 opens the row's pid.
                if (grdItem.Columns.IndexOf(grdItem.CurrentCellInfo.Column) < 10)
                {
                    entity = stock_main.entity;
                    PropGetSet.stock_tran_id = Convert.ToInt64(ID);
                }
                else
                {
                    ID = stock_main.pid;
                    entity = stock_main.entity1;
                    if (Convert.ToString(ID) == "" || ID == 0)
                    {
                        return;
                    }
                    // OpenEntry reads entity_master_id only, so a row of the purchase side's master id goes
                    // to it and the grid's row is left as it is.
                    stock_main = new vw_profit_report { entity_master_id = stock_main.entity_master_id1 };
                    PropGetSet.stock_tran_id = Convert.ToInt64(ID);
                }

                OpenEntry(stock_main, ID, entity);
            }
        }


        /// <summary>
        /// Builds one query on the view and adds a Where for each active filter. The query runs
        /// once, at ToList. Rows whose entity is pr are dropped here, so the pr case in OpenEntry
        /// is reached only through entity1.
        /// </summary>
        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            // The dates are parsed from the DatePicker text. Text that cannot be read as a date
            // leaves the grid as it is.
            DateTime from, to;
            if (!DateTime.TryParse(txt_from.Text, out from) || !DateTime.TryParse(txt_to.Text, out to))
                return;

            var sitem = vm.vw_profit_report.Where(r => r.EntryDate >= from && r.EntryDate <= to && r.entity != (long)stock_entity.pr);

            // cmb_textnos chooses which column txt_search is matched against: index 0 batch_no, 1
            // serial_no, 2 imei_no, 3 ref_no, 4 tr_no. Any other index adds no text filter.
            if (cmb_textnos.SelectedIndex == 0)
            {
                if (sitem != null)
                {
                    sitem = sitem.Where(r => r.batch_no.Contains(txt_search.Text));
                }
            }
            if (cmb_textnos.SelectedIndex == 1)
            {
                if (sitem != null)
                {
                    sitem = sitem.Where(r => r.serial_no.Contains(txt_search.Text));
                }
            }

            if (cmb_textnos.SelectedIndex == 2)
            {
                if (sitem != null)
                {
                    sitem = sitem.Where(r => r.imei_no.Contains(txt_search.Text));
                }
            }

            if (cmb_textnos.SelectedIndex == 3)
            {
                if (sitem != null)
                {
                    sitem = sitem.Where(r => r.ref_no.Contains(txt_search.Text));
                }
            }
            if (cmb_textnos.SelectedIndex == 4)
            {
                if (sitem != null)
                {
                    sitem = sitem.Where(r => r.tr_no.Contains(txt_search.Text));
                }
            }
            // A combo filters only when something is selected and its value is not the "All" id 0.
            if (cmb_itemcode.SelectedIndex != -1 && Convert.ToString(cmb_itemcode.SelectedValue) != "0")
            {
                var itemid = Convert.ToInt64(cmb_itemcode.SelectedValue);
                if (sitem != null)
                {
                    sitem = sitem.Where(r => r.item_master_id == itemid);
                }
            }
            if (cmb_itemtype.SelectedIndex != -1 && Convert.ToString(cmb_itemtype.SelectedValue) != "0")
            {
                var itemtypeid = Convert.ToInt64(cmb_itemtype.SelectedValue);
                if (sitem != null)
                {
                    sitem = sitem.Where(r => r.Item_Type == itemtypeid);
                }
            }
            // Item name filters on the same item_master_id as item code. Choosing two different
            // items in the two combos therefore yields no rows.
            if (cmb_itemname.SelectedIndex != -1 && Convert.ToString(cmb_itemname.SelectedValue) != "0")
            {
                var itemnameid = Convert.ToInt64(cmb_itemname.SelectedValue);
                if (sitem != null)
                {
                    sitem = sitem.Where(r => r.item_master_id == itemnameid);
                }
            }
            if (cmb_companyname.SelectedIndex != -1 && Convert.ToString(cmb_companyname.SelectedValue) != "0")
            {
                var companyitem = Convert.ToInt64(cmb_companyname.SelectedValue);
                if (sitem != null)
                {
                    sitem = sitem.Where(r => r.Company_Name == companyitem);
                }
            }
            if (cmb_godown.SelectedIndex != -1 && Convert.ToString(cmb_godown.SelectedValue) != "0")
            {
                var godownitem = Convert.ToInt64(cmb_godown.SelectedValue);
                if (sitem != null)
                {
                    sitem = sitem.Where(r => r.godown == godownitem);
                }
            }
            if (cmb_location.SelectedIndex != -1 && Convert.ToString(cmb_location.SelectedValue) != "0")
            {
                var placeitem = Convert.ToInt64(cmb_location.SelectedValue);
                if (sitem != null)
                {
                    sitem = sitem.Where(r => r.place == placeitem);
                }
            }

            if (sitem != null)
            {
                // Rows are sorted by entity, then by entity_master_id, before they are bound. The
                // totals are taken from the same list, so they always match the rows shown.
                var profitList = sitem.OrderBy(r => r.entity).ThenBy(r => r.entity_master_id).ToList();
                grdItem.ItemsSource = profitList;
                sum(profitList.Count(), profitList.Sum(r => r.sales_amount), profitList.Sum(r => r.pur_amount));
            }
            else
                grdItem.ItemsSource = null;
        }

        /// <summary>
        /// Syncfusion column handler: cancelling a column keeps it out of the grid. In the first
        /// check, the id-like columns are cancelled, and nothing later sets Cancel back to false.
        /// So they stay out even if a setting row names them.
        /// </summary>
        private void grdItem_AutoGeneratingColumn(object sender, Syncfusion.UI.Xaml.Grid.AutoGeneratingColumnArgs e)
        {
            if (e.Column.MappingName.ToString() == "id" || e.Column.MappingName == "item_master_id" || e.Column.MappingName.ToString() == "pid" || e.Column.MappingName == "item_master_id1" || e.Column.MappingName == "Company_Name" || e.Column.MappingName == "Item_Type")
            {
                e.Cancel = true;
            }
            // Sr_No is kept as generated, with no setting row needed.
            if (e.Column.MappingName.ToString() == "Sr_No")
            {
                
            }
            else if (e.Column.MappingName == "Uid" || e.Column.MappingName =="Uid1")
            {
                // Renames by replacement: "Uid" becomes "Item Id" and "Uid1" becomes "Item Id1".
                e.Column.HeaderText = e.Column.MappingName.Replace("Uid", "Item Id");
            }
            else if (e.Column.MappingName == "godown" || e.Column.MappingName == "place")
            {
                e.Cancel = true;
            }
            else if (e.Column.MappingName.ToString() == "godown_11")
            {
                e.Column.HeaderText = "Godown";
            }
            else if (e.Column.MappingName.ToString() == "place_11")
            {
                e.Column.HeaderText = "Location";
            }
            else
            {
                // Every other column is shown only if a setting row with the same field_name has
                // is_visible 1. If several rows match, the last visible one's name becomes the
                // header.
                bool found = false;

                foreach (var ss in fieldSetting)
                {
                    if (e.Column.MappingName == ss.field_name)
                    {
                        if (ss.is_visible == 1)
                        {
                            if (findmid == false)
                            {
                                mid += 1;
                            }

                            found = true;
                            e.Column.HeaderText = ss.name;
                        }

                    }
                }

                // The "status" column is always cancelled and stops the mid count, whether or not
                // a setting row names it.
                if (e.Column.MappingName.ToString() == "status")
                {
                    findmid = true;
                    e.Cancel = true;
                }
                else if (!found)
                    e.Cancel = true;
            }
        }
        /// <summary>
        /// WPF DataGrid column handler, with the same rules as the Syncfusion one. The difference
        /// is that id-like, godown and place columns are hidden through Visibility instead of
        /// removed. For id-like columns, the later settings branch still runs, so they end up
        /// cancelled unless a visible setting row names them.
        /// </summary>
        private void grdItem_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            if (e.PropertyName.ToString() == "id" || e.PropertyName == "item_master_id" || e.PropertyName.ToString() == "pid" || e.PropertyName == "item_master_id1" || e.PropertyName == "Company_Name" || e.PropertyName == "Item_Type")
            {
                e.Column.Visibility = System.Windows.Visibility.Hidden;
                e.Cancel = false;
            }
            if (e.PropertyName.ToString() == "Sr_No")
            {
                e.Cancel = false;
            }
            else if (e.PropertyName == "Uid" || e.PropertyName == "Uid1")
            {
                e.Column.Header = e.PropertyName.Replace("Uid", "Item Id");
                e.Cancel = false;
            }
            else if (e.PropertyName == "godown" || e.PropertyName == "place")
            {
                e.Column.Visibility = System.Windows.Visibility.Hidden;
                e.Cancel = false;
            }
            else if (e.PropertyName.ToString() == "godown_11")
            {
                e.Column.Header = "Godown";
                e.Column.Visibility = System.Windows.Visibility.Visible;
                e.Cancel = false;
            }
            else if (e.PropertyName.ToString() == "place_11")
            {
                e.Column.Header = "Location";
                e.Column.Visibility = System.Windows.Visibility.Visible;
                e.Cancel = false;
            }
            else
            {
                bool found = false;

                foreach (var ss in fieldSetting)
                {
                    if (e.PropertyName == ss.field_name)
                    {
                        if (ss.is_visible == 1)
                        {
                            if (findmid == false)
                            {
                                mid += 1;
                            }

                            found = true;
                            e.Column.Header = ss.name;
                            // Setting rows whose controller_type is "date" get a day/month/year
                            // string format on their text column binding.
                            if (ss.controller_type == "date")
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
                }
                else if(!found)
                    e.Cancel = true;
            }

            // EntryDate and DueDate always get the day/month/year format, whatever their setting
            // row says.
            if (e.PropertyName == "EntryDate" || e.PropertyName == "DueDate")
            {
                (e.Column as DataGridTextColumn).Binding.StringFormat = "dd/MM/yyyy";
            }


        }
        /// <summary>
        /// Each keystroke in the search box reruns the whole search.
        /// </summary>
        private void txtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        /// <summary>
        /// Closing either date picker's calendar reruns the search with the new range.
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
        /// Enter on the grid opens the row's entry. It uses the same column-10 rule and checks as
        /// the double-click handler, so a change to that rule has to be made in both.
        /// </summary>
        private void grdItem_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                var SelectedRow = grdItem.SelectedItem;
                if (SelectedRow == null)
                    return;

                var stock_main = SelectedRow as vw_profit_report;
                long? ID = stock_main.id;
                long? entity = 0;
                if (Convert.ToString(ID) == "" || ID == 0)
                {
                    return;
                }
                if (grdItem.Columns.IndexOf(grdItem.CurrentCellInfo.Column) < 10)
                {
                    entity = stock_main.entity;
                    PropGetSet.stock_tran_id = Convert.ToInt64(ID);
                }
                else
                {
                    ID = stock_main.pid;
                    entity = stock_main.entity1;
                    if (Convert.ToString(ID) == "" || ID == 0)
                    {
                        return;
                    }
                    // OpenEntry reads entity_master_id only, so a row of the purchase side's master id goes
                    // to it and the grid's row is left as it is.
                    stock_main = new vw_profit_report { entity_master_id = stock_main.entity_master_id1 };
                    PropGetSet.stock_tran_id = Convert.ToInt64(ID);
                }

                OpenEntry(stock_main, ID,entity);
            }
        }
        /// <summary>
        /// Opens the transaction screen for one entry. It needs entity_master_id to have a value
        /// and uses entity to choose the screen. Each case first stores the master id in that
        /// screen's PropGetSet field, then replaces this control in the parent ContentControl.
        /// Stock transfer and its against-note variant share one screen and one field, as do the
        /// two unit-convert kinds. A disposal entry shows a message, and an entity with no case
        /// does nothing.
        /// </summary>
        private void OpenEntry(vw_profit_report stock_main, long? ID, long? entity)
        {
            if (stock_main.entity_master_id.HasValue)
            {
                PropGetSet.stock_tran_id = Convert.ToInt64(ID);
                if (entity.HasValue)
                {
                    switch (entity)
                    {
                        case (long)stock_entity.purchase:
                            PropGetSet.Purchase_tran_main_id = Convert.ToInt64(stock_main.entity_master_id);
                            (this.Parent as ContentControl).Content = new UCPurchaseTran();
                            break;
                        case (long)stock_entity.sales:
                            PropGetSet.sales_tran_main_id = Convert.ToInt64(stock_main.entity_master_id);
                            (this.Parent as ContentControl).Content = new UCSalesTran();
                            break;
                        case (long)stock_entity.dc:
                            PropGetSet.DC_tran_main_id = Convert.ToInt64(stock_main.entity_master_id);
                            (this.Parent as ContentControl).Content = new UCDCTran();
                            break;
                        case (long)stock_entity.sr:
                            PropGetSet.SR_tran_main_id = Convert.ToInt64(stock_main.entity_master_id);
                            (this.Parent as ContentControl).Content = new UCSRTran();
                            break;
                        case (long)stock_entity.cashsales:
                            PropGetSet.cash_sales_tran_main_id = Convert.ToInt64(stock_main.entity_master_id);
                            (this.Parent as ContentControl).Content = new UCCash_SalesTran();
                            break;
                        case (long)stock_entity.wholecashsales:
                            PropGetSet.wcash_sales_tran_main_id = Convert.ToInt64(stock_main.entity_master_id);
                            (this.Parent as ContentControl).Content = new UCWCash_SalesTran();
                            break;
                        case (long)stock_entity.wholesales:
                            PropGetSet.wholesales_tran_main_id = Convert.ToInt64(stock_main.entity_master_id);
                            (this.Parent as ContentControl).Content = new UCWholeSalesTran();
                            break;
                        case (long)stock_entity.sdc:
                            PropGetSet.SDC_tran_main_id = Convert.ToInt64(stock_main.entity_master_id);
                            (this.Parent as ContentControl).Content = new UCSDCTran();
                            break;
                        case (long)stock_entity.pr:
                            PropGetSet.PR_tran_main_id = Convert.ToInt64(stock_main.entity_master_id);
                            (this.Parent as ContentControl).Content = new UCPRTran();
                            break;
                        case (long)stock_entity.stocktransfer:
                            PropGetSet.stock_transfer_tran_main_id = Convert.ToInt64(stock_main.entity_master_id);
                            (this.Parent as ContentControl).Content = new UCStockTransferTran();
                            break;
                        case (long)stock_entity.stocktransferagainstnote:
                            PropGetSet.stock_transfer_tran_main_id = Convert.ToInt64(stock_main.entity_master_id);
                            (this.Parent as ContentControl).Content = new UCStockTransferTran();
                            break;
                        case (long)stock_entity.unitconvert:
                            PropGetSet.unit_convert_tran_main_id = Convert.ToInt64(stock_main.entity_master_id);
                            (this.Parent as ContentControl).Content = new UCUnitConvertTran();
                            break;
                        case (long)stock_entity.unitconvertagainstnote:
                            PropGetSet.unit_convert_tran_main_id = Convert.ToInt64(stock_main.entity_master_id);
                            (this.Parent as ContentControl).Content = new UCUnitConvertTran();
                            break;
                        case (long)stock_entity.stock_disposal:
                            MessageBox.Show("Can't Open Disposed Item");
                            break;


                    }
                }
            }
        }

        /// <summary>
        /// For Enter, Handled is reset to false, so the key-down keeps routing as unhandled from
        /// this point.
        /// </summary>
        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                e.Handled = false;
            }

        }

        /// <summary>
        /// Same reset for Enter on key-up.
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
        /// Clears every filter by putting a fresh instance in the parent. That instance runs the
        /// constructor and Loaded again, which reloads the field settings, the combos and the
        /// default date range.
        /// </summary>
        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            (this.Parent as ContentControl).Content = new UCProfitReport();
        }

        /// <summary>
        /// Same confirmation as HandleEsc, but raised on key-up.
        /// </summary>
        private void Grid_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                if (MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                {
                    (this.Parent as ContentControl).Content = new UCHomePage();
                }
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
        /// Passes the grid, the report title and the date-picker text to the shared print routine.
        /// </summary>
        private void print_Click(object sender, RoutedEventArgs e)
        {
            PropGetSet.PrintSetting(grdItem, "Profit Report", txt_from.Text, txt_to.Text, true, false);
        }

        /// <summary>
        /// Exports grid.View, the grid's current view, with default Excel options, then hands the
        /// result to clsExportToExcel.ExportExcel.
        /// </summary>
        private void ExcelExport_Click(object sender, RoutedEventArgs e)
        {
            Syncfusion.UI.Xaml.Grid.Converter.ExcelExportingOptions excelOptions = new Syncfusion.UI.Xaml.Grid.Converter.ExcelExportingOptions();
            clsExportToExcel.ExportExcel(grdItem.ExportToExcel(grdItem.View, excelOptions));
        }
    }
}
