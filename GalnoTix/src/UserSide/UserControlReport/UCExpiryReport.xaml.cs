/*
 * Shows rows from the current-stock view whose expiry or warranty date falls in a chosen range,
 * with totals, and lets the user open a row's detail report or record a disposal. On load, the
 * filter combos are filled from master tables with an extra id-0 "All" entry, which every filter
 * treats as no filter. btnSearch_Click is the one path that builds the query, and text changes,
 * calendar closes, check-box clicks and a saved disposal all call it again with null arguments. It
 * fills the grid with copied rows, writes count, quantity and valuation labels through sum, and
 * stores in PropGetSet.Close the zero-based positions of rows whose exp_days or warr_days is zero
 * or less. Column generation hides or renames columns using field settings read once in the
 * constructor, and navigation swaps the parent ContentControl's content for another control.
 */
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

namespace GalnoTix.UserSide.UserControlReport
{
    /// <summary>
    /// Interaction logic for UCExpiryReport.xaml
    /// </summary>
    public partial class UCExpiryReport : UserControl
    {
        /// <summary>
        /// Database context opened on PropGetSet.Server and used for the control's whole life by
        /// the constructor, the combo loader, the search and the disposal save.
        /// </summary>
        KDEDBContext vm = new KDEDBContext(PropGetSet.Server);
        System.Collections.Generic.List<vw_stock_report> l_list = new System.Collections.Generic.List<vw_stock_report>();
        /// <summary>
        /// mid counts visible configured columns generated before the status column, and findmid
        /// becomes true once status is seen, which stops the count. Neither is ever reset, so the
        /// count only grows until status first appears.
        /// </summary>
        int mid;
        bool findmid;

        /// <summary>
        /// Per-field display rules (field_name, name, is_visible, controller_type) that both column
        /// handlers match generated columns against.
        /// </summary>
        List<expiry_report_field_setting_tbl> fieldSetting = new List<expiry_report_field_setting_tbl>();

        public UCExpiryReport()
        {
            InitializeComponent();

            // The dates are 1 April of the current year to 31 March of the next, written in the
            // current culture's short date format.
            string t_from = new DateTime(PropGetSet.CurrentYear, 4, 1).ToShortDateString();
            txt_from.Text = t_from;
            string t_to = new DateTime(PropGetSet.CurrentYear + 1, 3, 31).ToShortDateString();
            txt_to.Text = t_to;

            // Replaces the grid's default selection controller with GridSelectionControllerExt;
            // the grid key hook added next goes to an empty handler.
            grdItem.SelectionController = new GridSelectionControllerExt(grdItem);
            grdItem.PreviewKeyDown += GrdItem_PreviewKeyDown;
            // Settings are read once here, so later changes to the table are seen only when the
            // control is rebuilt, as btnClear_Click does.
            fieldSetting = vm.expiry_report_field_setting_tbl.ToList();

            // Escape anywhere inside the control reaches HandleEsc in the tunnelling preview
            // phase, before child controls see the key.
            this.PreviewKeyDown += HandleEsc;
            this.Loaded += cmb_Loaded;
        }
        /// <summary>
        /// Runs on Loaded, once the XAML combos exist. Each lookup list gets a dummy entry with id
        /// 0 and display text "All", and the search treats a selected value of "0" as no filter. A
        /// null list leaves that combo without items.
        /// </summary>
        private void cmb_Loaded(object sender, RoutedEventArgs e)
        {
            txt_search.Focus();
            // Item code and item name read the same table separately, so each combo gets its own
            // list and its own "All" entry; the code combo shows uid and the name combo shows
            // name.
            var item_code = vm.GetTable("item_master_tbl");
            if (item_code != null)
            {item_code.Add(new GalnoTix.model.cmbDummy() { id = 0, uid = "All" });
                cmb_itemcode.ItemsSource = item_code;
                cmb_itemcode.SelectedValuePath = "id";
                cmb_itemcode.DisplayMemberPath = "uid";}
            var item_name = vm.GetTable("item_master_tbl");
            if (item_name != null)
            {item_name.Add(new GalnoTix.model.cmbDummy() { id = 0, name = "All" });
                cmb_itemname.ItemsSource = item_name;
                cmb_itemname.SelectedValuePath = "id";
                cmb_itemname.DisplayMemberPath = "name";}
            var item_type = vm.GetTable("item_type_master_tbl");
            if (item_type != null)
            {item_type.Add(new GalnoTix.model.cmbDummy() { id = 0, name = "All" });
                cmb_itemtype.ItemsSource = item_type;
                cmb_itemtype.SelectedValuePath = "id";
                cmb_itemtype.DisplayMemberPath = "name";}
            var company_name = vm.GetTable("item_of_company_tbl");
            if (company_name != null)
            {company_name.Add(new GalnoTix.model.cmbDummy() { id = 0, name = "All" });
                cmb_companyname.ItemsSource = company_name;
                cmb_companyname.SelectedValuePath = "id";
                cmb_companyname.DisplayMemberPath = "name"; }
            var godown = vm.GetTable("godown_master_tbl");
            if (godown != null)
            {godown.Add(new GalnoTix.model.cmbDummy() { id = 0, name = "All" });
                cmb_godown.ItemsSource = godown;
                cmb_godown.SelectedValuePath = "id";
                cmb_godown.DisplayMemberPath = "name";}
            var place = vm.GetTable("place_master_tbl");
            if (place != null)
            {place.Add(new GalnoTix.model.cmbDummy() { id = 0, name = "All" });
                cmb_location.ItemsSource = place;
                cmb_location.SelectedValuePath = "id";
                cmb_location.DisplayMemberPath = "name";
            }
            // Index 5 selects the days-ahead mode, so the first search filters by expiry or
            // warranty within the number of days typed in txt_search.
            cmb_textnos.SelectedIndex = 5;
        }
        /// <summary>
        /// Only Escape is acted on. The question defaults to No, and on Yes the home page replaces
        /// this control in its parent, which must be a ContentControl.
        /// </summary>
        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)

                if (MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                {
                    (this.Parent as ContentControl).Content = new UCHomePage();
                }
        }
        /// <summary>
        /// Writes the footer labels: row count, summed qty and summed valuation. A null qty total
        /// leaves its label empty.
        /// </summary>
        private void sum(int total, decimal? qty, decimal? valuation)
        {
            lblTotalRecords.Content = total;
            lblTotalDebitAmount.Content = qty;
            lblValuation_val.Content = valuation;
        }

        private void GrdItem_PreviewKeyDown(object sender, KeyEventArgs e)
        {

        }

        /// <summary>
        /// Double-click opens the selected row's detail. A null item_master_id converts to an empty
        /// string, and a zero id fails the second check, so both are ignored. Otherwise the id is
        /// stored in PropGetSet.stock_tran_id and OpenEntry navigates.
        /// </summary>
        private void grdItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount >= 2)
            {
                var selected_item = grdItem.SelectedItem;
                if (selected_item == null)
                {
                    return;
                }
                var stock_main = selected_item as vw_stock_current;
                var ID = stock_main.item_master_id;
                if (Convert.ToString(ID) != "" && ID != 0)
                {
                    PropGetSet.stock_tran_id = Convert.ToInt64(ID);
                    OpenEntry(stock_main, ID);
                }
            }
        }
        /// <summary>
        /// Builds one deferred query over vw_stock_current, adding a Where for each active filter
        /// so all filters combine with AND, then runs it once in the foreach. Event handlers call
        /// it with null sender and args, which it never reads.
        /// </summary>
        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            // With no picked date, from falls back to 1 Jan 2000 and to falls back to 1 Jan 9999.
            // A picked to day D is stretched to D at 23:59:59.9999999, so rows dated later that
            // day still match.
            var from = txt_from.SelectedDate?.Date ?? Convert.ToDateTime("2000-01-01");
            var to = txt_to.SelectedDate?.Date.AddDays(1).AddTicks(-1) ?? Convert.ToDateTime("9999-01-01");
            IQueryable<vw_stock_current> query = vm.vw_stock_current;
            // cmb_textnos picks where the search text applies: 0 batch_no, 1 serial_no, 2 imei_no,
            // 3 ref_no and 4 tr_no, each as a substring match, while 5 reads the text as a number
            // of days.
            if (cmb_textnos.SelectedIndex == 0)
            {
                if (query != null)
                {
                    query = query.Where(r => r.batch_no.Contains(txt_search.Text));
                }
            }
            if (cmb_textnos.SelectedIndex == 1)
            {
                if (query != null)
                {
                    query = query.Where(r => r.serial_no.Contains(txt_search.Text));
                }
            }
            if (cmb_textnos.SelectedIndex == 2)
            {
                if (query != null)
                {
                    query = query.Where(r => r.imei_no.Contains(txt_search.Text));
                }
            }
            if (cmb_textnos.SelectedIndex == 3)
            {
                if (query != null)
                {
                    query = query.Where(r => r.ref_no.Contains(txt_search.Text));
                }
            }
            if (cmb_textnos.SelectedIndex == 4)
            {
                if (query != null)
                {
                    query = query.Where(r => r.tr_no.Contains(txt_search.Text));
                }
            }
            if (cmb_textnos.SelectedIndex == 5)
            {
                try
                {
                    // For example, "30" keeps rows dated between now and 30 days from now, and a
                    // negative number gives an empty window. Text that does not parse, including
                    // an empty box, throws here, and the empty catch then leaves the query without
                    // a days window.
                    var days = Convert.ToDouble(txt_search.Text);
                    var dt = DateTime.Now.AddDays(days);
                    // cmb_Expiry index 0 means expiry_date and any other index means
                    // warranty_date, here and in the date range below.
                    if (cmb_Expiry.SelectedIndex == 0)
                    {
                        if (query != null)
                        {
                            query = query.Where(r => r.expiry_date >= DateTime.Now && r.expiry_date <= dt);
                        }
                    }
                    else
                    {
                        if (query != null)
                        {
                            query = query.Where(r => r.warranty_date >= DateTime.Now && r.warranty_date <= dt);
                        }
                    }
                }
                catch (Exception)
                {
                }
            }


            // A selected value of "0" is the "All" entry added on load. Item code and item name
            // both filter item_master_id, so choosing two different items yields no rows.
            if (cmb_itemcode.SelectedIndex != -1 && Convert.ToString(cmb_itemcode.SelectedValue) != "0")
            {
                var item_id = Convert.ToInt64(cmb_itemcode.SelectedValue);
                if (query != null)
                {
                    query = query.Where(r => r.item_master_id == item_id);
                }
            }
            // Item_Type, Company_Name, godown and place are compared with the numeric ids from
            // their combos.
            if (cmb_itemtype.SelectedIndex != -1 && Convert.ToString(cmb_itemtype.SelectedValue) != "0")
            {
                var type_id = Convert.ToInt64(cmb_itemtype.SelectedValue);
                if (query != null)
                {
                    query = query.Where(r => r.Item_Type == type_id);
                }
            }
            if (cmb_itemname.SelectedIndex != -1 && Convert.ToString(cmb_itemname.SelectedValue) != "0")
            {
                var item_id = Convert.ToInt64(cmb_itemname.SelectedValue);
                if (query != null)
                {
                    query = query.Where(r => r.item_master_id == item_id);
                }
            }
            if (cmb_companyname.SelectedIndex != -1 && Convert.ToString(cmb_companyname.SelectedValue) != "0")
            {
                var company_id = Convert.ToInt64(cmb_companyname.SelectedValue);
                if (query != null)
                {
                    query = query.Where(r => r.Company_Name == company_id);
                }
            }
            if (cmb_godown.SelectedIndex != -1 && Convert.ToString(cmb_godown.SelectedValue) != "0")
            {
                var godown_id = Convert.ToInt64(cmb_godown.SelectedValue);
                if (query != null)
                {
                    query = query.Where(r => r.godown == godown_id);
                }
            }
            if (cmb_location.SelectedIndex != -1 && Convert.ToString(cmb_location.SelectedValue) != "0")
            {
                var place_id = Convert.ToInt64(cmb_location.SelectedValue);
                if (query != null)
                {
                    query = query.Where(r => r.place == place_id);
                }
            }
            if (query != null)
            {
                List<vw_stock_current> tb_list = new List<vw_stock_current>();
                List<int> index = new List<int>();
                decimal? qty, valuation_sum, rate_sum, rate_inc_sum;
                qty = new decimal?(0);
                valuation_sum = new decimal?(0);
                rate_sum = new decimal?(0);
                rate_inc_sum = new decimal?(0);
                int row_index = 0;

                // Only rows with status 1 or 3 and a non-zero qty are listed, so the status-2 row
                // written by a disposal is not listed itself.
                var query1 = query.Where(r => (r.status == 1 || r.status == 3) && r.qty != 0);
                if (query1 != null)
                {
                    if (cmb_Expiry.SelectedIndex == 0)
                    {
                        // The from/to range comes from the DatePicker values and also drops rows
                        // with no date.
                        query1 = query1.Where(r => r.expiry_date >= from && r.expiry_date <= to && r.expiry_date != null);
                        query1 = query1.OrderBy(r => r.expiry_date);
                    }
                    else
                    {
                        query1 = query1.Where(r => r.warranty_date >= from && r.warranty_date <= to && r.warranty_date != null);
                        query1 = query1.OrderBy(r => r.warranty_date);
                    }

                    // Enumerating query1 runs the query. Each row is copied into a new
                    // vw_stock_current before it is listed, and the running totals are summed from
                    // the source row.
                    foreach (var item in query1)
                    {
                        vw_stock_current row = (new vw_stock_current());
                        PropGetSet.CopyPropertyValuesForReport(item, row, "");
                        tb_list.Add(row);
                        // Sums use nullable arithmetic, so one null qty makes the qty total null
                        // for the rest of the loop, while a null Valuation is counted as 0.
                        qty = qty + item.qty;
                        rate_sum = rate_sum + item.rate;
                        valuation_sum = valuation_sum + (item.Valuation == null ? 0 : item.Valuation);
                        rate_inc_sum = rate_inc_sum + item.rate_inc;
                        row_index = row_index + 1;
                        // row_index has already been incremented, so row_index - 1 is the
                        // zero-based grid position. With rows A, B and C where only C has exp_days
                        // 0 in expiry mode, index ends as [2].
                        if (item.exp_days <= 0 && cmb_Expiry.SelectedIndex == 0)
                        {
                            index.Add(row_index - 1);
                        }
                        if (item.warr_days <= 0 && cmb_Expiry.SelectedIndex == 1)
                        {
                            index.Add(row_index - 1);
                        }
                    }
                }
                // The position list replaces PropGetSet.Close on every search, and it is an empty
                // list when nothing matched.
                PropGetSet.Close = index;
                grdItem.ItemsSource = tb_list;
                sum(tb_list.Count, qty, valuation_sum);
                return;
            }
            // Reached only when the query is null, and the footer labels then keep their previous
            // values.
            grdItem.ItemsSource = null;
        }

        /// <summary>
        /// Handles Syncfusion grid column generation. The id and item_master_id columns and their
        /// "1" variants are cancelled first, then fall into the settings branch, which never clears
        /// Cancel, so they stay out. Sr_No and Valuation are always kept, Uid and Uid1 become "Item
        /// Id" and "Item Id1", and the godown and place ids are dropped while godown_11 and
        /// place_11 show under Godown and Location.
        /// </summary>
        private void grdItem_AutoGeneratingColumn(object sender, AutoGeneratingColumnArgs e)
        {
            if (e.Column.MappingName.ToString() == "id" || e.Column.MappingName == "item_master_id" || e.Column.MappingName.ToString() == "id1" || e.Column.MappingName == "item_master_id1")
            {
                e.Cancel = true;
            }
            if (e.Column.MappingName.ToString() == "Sr_No")
            {
                e.Cancel = false;
            }
            else if (e.Column.MappingName == "Valuation")
            {
                e.Cancel = false;
            }
            else if (e.Column.MappingName == "Uid" || e.Column.MappingName == "Uid1")
            {
                e.Column.HeaderText = e.Column.MappingName.Replace("Uid", "Item Id");
                e.Cancel = false;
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
                // Any other column is kept only if a field setting with is_visible 1 names it, and
                // that setting supplies the header. Until status has been generated, each such
                // match adds one to mid.
                var findId = false;
                foreach (var item in fieldSetting)
                {
                    if (e.Column.MappingName == item.field_name)
                    {
                        if (item.is_visible == 1)
                        {
                            if (!findmid)
                            {
                                mid = mid + 1;
                            }
                            findId = true;
                            e.Column.HeaderText = item.name;
                        }
                    }
                }
                // status is always dropped, even when a setting marks it visible, and it ends the
                // mid count.
                if (e.Column.MappingName.ToString() == "status")
                {
                    findmid = true;
                    e.Cancel = true;
                }
                else if (e.Column.MappingName == "modify_date_2")
                {
                    // modify_date_2 is kept whatever the settings say and replaced by a template
                    // column headed "Disposed", built from the btnDisposed resource.
                    GridTemplateColumn templateColumn = new GridTemplateColumn() { HeaderText = "Disposed", CellTemplate = (DataTemplate)this.Resources["btnDisposed"] };
                   
                    e.Column = templateColumn;
                    e.Cancel = false;
                }
                else {
                    if (!findId)
                    {
                        e.Cancel = true;  }
                }
            }
        }
        /// <summary>
        /// Applies the same rules to a standard WPF DataGrid, except that id, item_master_id,
        /// godown and place columns are kept but hidden. The godown and place columns stop there,
        /// but the id columns still reach the settings branch and are cancelled unless a visible
        /// setting names them.
        /// </summary>
        private void grdItem_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            if (e.PropertyName.ToString() == "id" || e.PropertyName == "item_master_id" || e.PropertyName.ToString() == "id1" || e.PropertyName == "item_master_id1")
            {
                e.Column.Visibility = Visibility.Hidden;
                e.Cancel = false;
            }
            if (e.PropertyName.ToString() == "Sr_No")
            {
                e.Cancel = false;
            }
            else if (e.PropertyName == "Valuation")
            {
                e.Column.Visibility = Visibility.Visible;
                e.Cancel = false;
            }
            else if (e.PropertyName == "Uid" || e.PropertyName == "Uid1")
            {
                e.Column.Header = e.PropertyName.Replace("Uid", "Item Id");
                e.Cancel = false;
            }
            else if (e.PropertyName == "godown" || e.PropertyName == "place")
            {
                e.Column.Visibility = Visibility.Hidden;  
                e.Cancel = false;
            }
            else if (e.PropertyName.ToString() == "godown_11")
            {
                e.Column.Header = "Godown" ;
                e.Column.Visibility = Visibility.Visible;
                e.Cancel = false;
            }
            else if (e.PropertyName.ToString() == "place_11")
            {
                e.Column.Header = "Location" ;
                e.Column.Visibility = Visibility.Visible;
                e.Cancel = false;
            }
            else
            {
                var findId = false; 
                foreach (var item in fieldSetting)
                {
                    if (e.PropertyName == item.field_name)
                    {
                        if (item.is_visible == 1)
                        {
                            if (!findmid)
                            {
                                mid = mid + 1;
                            }
                            findId = true;
                            e.Column.Header = item.name;
                            // Settings with controller_type "date" make the column's binding show
                            // dd/MM/yyyy. The cast assumes the generated column is a
                            // DataGridTextColumn with a Binding.
                            if (item.controller_type == "date")
                            {
                                ((e.Column as DataGridTextColumn).Binding as System.Windows.Data.Binding).StringFormat = "dd/MM/yyyy";
                            }
                        }
                    }
                }
                if (e.PropertyName.ToString() == "status")
                {
                    findmid = true;
                    e.Cancel = true;
                }
                else if (e.PropertyName == "modify_date_2")
                {
                    DataGridTemplateColumn templateColumn = new DataGridTemplateColumn() { Header = "Disposed", CellTemplate = (DataTemplate)this.Resources["btnDisposed"] };
                    e.Column = templateColumn;
                    e.Cancel = false;
                }
                else {
                    if (!findId)
                    {
                        e.Cancel = true; }
                }
            }
        }


        /// <summary>
        /// Every keystroke reruns the full search and reloads the grid. In days mode, text that
        /// does not yet parse, such as a lone minus sign, just removes the days window.
        /// </summary>
        private void txtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        private void txt_from_CalendarClosed(object sender, RoutedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        private void txt_to_CalendarClosed(object sender, RoutedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        /// <summary>
        /// Enter on a selected row acts like a double-click: it stores the row's item_master_id and
        /// opens the stock detail report.
        /// </summary>
        private void grdItem_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                var selected_item = grdItem.SelectedItem;
                if (selected_item == null)
                {
                    return;
                }
                var stock_main = selected_item as vw_stock_current;
                var ID = stock_main.item_master_id;
                if (Convert.ToString(ID) != "" && ID != 0)
                {
                    PropGetSet.stock_tran_id = Convert.ToInt64(ID);
                    OpenEntry(stock_main, ID);
                }
            }
        }

        /// <summary>
        /// Also stores the id in PropGetSet.stock_current_tran_id, then swaps this control for
        /// UCStockDetailReport in the parent ContentControl. stock_main is not read.
        /// </summary>
        private void OpenEntry(vw_stock_current stock_main, long? ID)
        {
            PropGetSet.stock_current_tran_id = Convert.ToInt64(ID);

            (this.Parent as ContentControl).Content = new UCStockDetailReport();
        }

        /// <summary>
        /// Enter is explicitly left unhandled in both preview phases, so its routing continues to
        /// inner elements.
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
        /// Clearing builds a new instance, so filters, grid, totals, field settings and the mid
        /// count all start over.
        /// </summary>
        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            (this.Parent as ContentControl).Content = new UCExpiryReport();
           
        }

        /// <summary>
        /// Same Escape confirmation and navigation as HandleEsc, here on key up.
        /// </summary>
        private void Grid_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)

                if (MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                {
                    (this.Parent as ContentControl).Content = new UCHomePage();
                }
        }
        /// <summary>
        /// Clicking either check box reruns the search.
        /// </summary>
        private void chk_details_Click(object sender, RoutedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        private void chk_zero_entry_Click(object sender, RoutedEventArgs e)
        {
            btnSearch_Click(null, null);
        }

        /// <summary>
        /// Records a disposal for the selected row after a confirmation that defaults to No. The
        /// stock_tran_tbl row with the same id is copied into a new row rather than edited, so the
        /// source transaction stays as it was.
        /// </summary>
        private void btn_Disposed_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show("Are you sure you want to Disposed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
            {
                var selected_item = grdItem.SelectedItem;
                if (selected_item == null)
                {
                    return;
                }
                var stock_main = selected_item as vw_stock_current;
                var tn = vm.stock_tran_tbl.Where(r => r.id == stock_main.id).FirstOrDefault();
                if (tn != null)
                {
                    stock_tran_tbl tn_new = new stock_tran_tbl();
                    PropGetSet.CopyPropertyValues(tn, tn_new);
                    // Setting id to 0 keeps the source key off the copy. self_id points back to
                    // the source row, qty comes from the grid row, and status 2 with entity
                    // stock_disposal marks the copy as a disposal.
                    tn_new.id = 0;
                    tn_new.insert_date = DateTime.Now;
                    tn_new.modify_date = DateTime.Now;
                    tn_new.narration = "Disposed";
                    tn_new.self_id = stock_main.id;
                    tn_new.qty = stock_main.qty;
                    tn_new.status = 2;
                    tn_new.entity = (long)stock_entity.stock_disposal;
                    vm.stock_tran_tbl.Add(tn_new);
                    // After the save, the search runs again so the grid and totals show the new
                    // transaction.
                    vm.SaveChanges();
                    btnSearch_Click(null, null);
                }

            }
        }

        /// <summary>
        /// Prints the grid in landscape through PropGetSet.PrintSetting, passing the report title
        /// and the raw from/to box texts.
        /// </summary>
        private void print_Click(object sender, RoutedEventArgs e)
        {
            PropGetSet.PrintSetting(grdItem, "Expiry Report", txt_from.Text, txt_to.Text, true,false, 10, 0, PrintOrientation.Landscape);
        }

        /// <summary>
        /// Exports grdItem.View, the grid's current view, to a Syncfusion Excel engine, which
        /// clsExportToExcel.ExportExcel then handles.
        /// </summary>
        private void ExcelExport_Click(object sender, RoutedEventArgs e)
        {
            var excelEngine = grdItem.ExportToExcel(grdItem.View, new ExcelExportingOptions());

            clsExportToExcel.ExportExcel(excelEngine);
        }

    }
}
