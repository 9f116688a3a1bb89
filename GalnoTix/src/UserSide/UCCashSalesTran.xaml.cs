/*
 * Drives a WPF cash sales transaction screen: it loads a saved transaction into the form, keeps
 * two editable lists of charge or tax rows, and handles shortcuts, column ordering and closing.
 * The transaction to load comes from PropGetSet.cash_sales_tran_main_id. Status 1 rows go to
 * perticular_tran_list in datagrid_perticular, and status 2 rows go to perticular_tran_list1 in
 * datagrid_perticular_1. One popup panel edits both lists: txt_tax ("1" or "2") picks the list and
 * txt_hid_perticular holds the id of the row being edited. Every change to a list is followed by
 * calculate() so the totals follow the rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GalnoTix.model;
using GalnoTix.model_cs;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCCash_SalesTran.xaml
    /// </summary>
    public partial class UCCash_SalesTran : UserControl
    {
        #region user defined function
        /// <summary>
        /// Fills the whole screen from the stored master id, then resets that id to zero, so each
        /// id set elsewhere is loaded exactly once.
        /// </summary>
        private void view()
        {
            // Zero means no transaction was chosen, so the form is left as it is.
            if (PropGetSet.cash_sales_tran_main_id == 0)
            {
                return;
            }
            // The handler is called directly as well as setting the box, so its work runs even
            // when the box was already checked and WPF raises no Checked event.
            chkAllAccount.IsChecked = true;
            chkAllAccount_Checked(null, null);
            perticular_tran_list.Clear();
            perticular_tran_list1.Clear();
            clearStockpage();
            cash_sales.Clear();
            vw_cash_sales.Clear();
            Remaining_stock.Visibility = System.Windows.Visibility.Hidden;
            txtid.Text = PropGetSet.cash_sales_tran_main_id.ToString();
            // Detail rows come from two sources filtered by the same master id: the table rows and
            // the view rows.
            cash_sales = vm.cash_sales_tran_tbl.Where(r => r.cash_sales_master_id == PropGetSet.cash_sales_tran_main_id).ToList();
            vw_cash_sales=vm.vw_cash_sales_tran.Where(r=>r.cash_sales_master_id==PropGetSet.cash_sales_tran_main_id).ToList();
            grdrStockReload();
            if (txtid.Text == "")
                return;
            cash_sales_tran_main_tbl cpm = vm.cash_sales_tran_main_tbl.Where(x => x.id == PropGetSet.cash_sales_tran_main_id).FirstOrDefault();
            if (cpm != null)
            {
                txt_tr_no.Text = cpm.tr_no;
                txt_ref_no.Text = cpm.ref_no;
                // Convert.ToString turns a null date or number into an empty string, so missing
                // values show as blank fields.
                txt_tran_date.Text = Convert.ToString(cpm.tr_date);
                cmb_account.SelectedValue = cpm.account_id;
                cmb_godown.SelectedValue = cpm.godown_id;
                txt_order_no.Text = cpm.order_no;
                txt_order_date.Text = Convert.ToString(cpm.order_date);
                txt_dc_no.Text = cpm.dc_no;
                txt_dc_date.Text = Convert.ToString(cpm.dc_date);
                txt_quatation_no.Text = cpm.quatation_no;
                txt_quatation_date.Text = Convert.ToString(cpm.quatation_date);
                txt_cash_paid.Text = Convert.ToString(cpm.cash_paid);
                txt_due_date.Text = Convert.ToString(cpm.due_date);
                chk_manual.IsChecked = cpm.is_manual;
                txt_round_off.Text = Convert.ToString(cpm.round_off);
                cmbMainType.SelectedValue = cpm.main_type;
                cmbSalesman.SelectedValue = cpm.salesman;
                // A null incGST converts to false, leaving the GST-inclusive box unchecked.
                chkIncGST.IsChecked = Convert.ToBoolean(cpm.incGST);
            }
            long? id = PropGetSet.cash_sales_tran_main_id;
            // Status 1 rows feed the first grid. Each row is copied into a
            // vw_purchase_taxes_tran_tbl with its numeric id stored as a string, the same type the
            // edit handlers search by.
            var taxes_tran = vm.cash_sales_taxes_tran_tbl.Where(r => r.cash_sales_master_id == id && r.status == 1).ToList();
            foreach (cash_sales_taxes_tran_tbl taxes_tran_tbl in taxes_tran)
            {
                var tax = new vw_purchase_taxes_tran_tbl();
                tax.id = Convert.ToString(taxes_tran_tbl.id);
                tax.percent = taxes_tran_tbl.percent;
                tax.perticular = taxes_tran_tbl.perticular;
                tax.perticular_on = taxes_tran_tbl.perticular_on;
                tax.amount = taxes_tran_tbl.amount;
                tax.plusminus = taxes_tran_tbl.plusminus;
                perticular_tran_list.Add(tax);
            }
            datagrid_perticular.ItemsSource = perticular_tran_list;
            // Status 2 rows are copied the same way into the second list and grid.
            var taxes_tran1 = vm.cash_sales_taxes_tran_tbl.Where(r => r.cash_sales_master_id == id && r.status == 2).ToList();
            foreach (cash_sales_taxes_tran_tbl taxes_tran_tbl in taxes_tran1)
            {
                var tax = new vw_purchase_taxes_tran_tbl();
                tax.id = Convert.ToString(taxes_tran_tbl.id);
                tax.percent = taxes_tran_tbl.percent;
                tax.perticular = taxes_tran_tbl.perticular;
                tax.perticular_on = taxes_tran_tbl.perticular_on;
                tax.amount = taxes_tran_tbl.amount;
                tax.plusminus = taxes_tran_tbl.plusminus;
                perticular_tran_list1.Add(tax);
            }
            datagrid_perticular_1.ItemsSource = perticular_tran_list1;
            // This is null when the transaction has no additional info row.
            cash_sales_additional_info = vm.cash_sales_Additional_info_tbl.Where(r=>r.cash_sales_master_id == id).FirstOrDefault();
            calculate();
            // Clearing the id makes later calls return at the first check until a new id is set.
            PropGetSet.cash_sales_tran_main_id = 0;
        }
        #endregion
        #region Events
        private void Grid_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // Equality means Ctrl alone: Ctrl+Shift+P or Ctrl+Shift+F do not match. The Ctrl+S
            // test below masks the flags, so Ctrl+S still matches with other modifiers held.
            bool isCtrlPressed =
    Keyboard.Modifiers == ModifierKeys.Control;

            // Printing needs a loaded transaction id. The gross amount is converted to words and
            // passed with the balance label to the report.
            if (isCtrlPressed && Key.P == e.Key && txtid.Text != "")
            {
                var numberString = NumberToWord.WordConvert(Convert.ToDecimal(txt_gross_amount.Text));
                PrintInvoiceSetting.PrintReport(txtid.Text, "cashsalesOrder",true, lblBalance.Content.ToString(), numberString);
            }

            if (isCtrlPressed && Key.F == e.Key)
            {
                btn_view_Click(null, null);
                e.Handled = true;
            }
            if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
                if (e.Key == Key.S)
                {
                    btn_save_Click(null, null);
                    e.Handled = true;
                }
            // Escape goes through the same confirmation as the Close button.
            if (e.Key == Key.Escape)
            {
                btnClose_Click(null, null);
            }
        }
        private void txt_round_off_LostFocus(object sender, RoutedEventArgs e)
        {
            // An emptied round-off box is reset to "0" before the totals are recalculated.
            if (txt_round_off.Text == "")
                txt_round_off.Text = "0";
            calculate();
        }
        private void btn_tax_close_Click(object sender, RoutedEventArgs e)
        {
            borderTaxes.Visibility = Visibility.Hidden;
        }
        #endregion
        /// <summary>
        /// Reorders the generated stock columns: Sr_No goes first and each header equal to
        /// labelnameStock[i] goes to position i+1. For example, labels {"Item","Qty"} give Sr_No 0,
        /// Item 1, Qty 2.
        /// </summary>
        private void grdstockdetail_AutoGeneratedColumns(object sender, EventArgs e)
        {
            for (int i = 0; i < labelnameStock.Length; i++)
            {
                foreach (DataGridColumn Column in grdstockdetail.Columns)
                {
                    if (Column.Header.ToString() == "Sr_No")
                    {
                        Column.DisplayIndex = 0;
                    }
                    if (Column.Header.ToString() == labelnameStock[i])
                    {
                        Column.DisplayIndex = (i + 1);
                    }
                }
            }
        }
        /// <summary>
        /// Adds a new row, or replaces the edited one, in the list chosen by txt_tax. It is also
        /// the handler of the panel's Add button.
        /// </summary>
        private void txt_amount_LostFocus(object sender, RoutedEventArgs e)
        {
            // A row needs either a nonzero percent or an amount.
            if ((txt_per.Text.Trim() == "" || txt_per.Text == "0") && txt_amount.Text.Trim() == "")
            {
                MessageBox.Show("Enter Valid Perticular");
                return;
            }
            vw_purchase_taxes_tran_tbl tax = new vw_purchase_taxes_tran_tbl();
            // A new row gets a fresh GUID as its id.
            if (txt_hid_perticular.Text == "")
            {
                tax.id = Guid.NewGuid().ToString();
            }
            else
            {
                // When editing, the old row is removed from its list and a new object with a new
                // GUID replaces it, so the edited row moves to the end of the list.
                string guid = txt_hid_perticular.Text.ToString();
                if (txt_tax.Text == "1")
                {
                    tax = perticular_tran_list.FirstOrDefault(r => r.id == guid);
                    perticular_tran_list.Remove(tax);
                }
                else
                {
                    tax = perticular_tran_list1.FirstOrDefault(r => r.id == guid);
                    perticular_tran_list1.Remove(tax);
                }
                tax = new vw_purchase_taxes_tran_tbl();
                tax.id = Guid.NewGuid().ToString();
            }
            tax.perticular_on = cmb_on.Text;
            // A nonzero percent takes priority: the amount starts at zero and is computed from the
            // chosen base below. Otherwise the typed amount is used and the percent is zero.
            if (!string.IsNullOrEmpty(txt_per.Text) && Convert.ToDecimal(txt_per.Text) != 0)
            {
                tax.amount = 0;
                tax.percent = Convert.ToDecimal(txt_per.Text);
            }
            else
            {
                tax.percent = 0;
                tax.amount = Convert.ToDecimal(txt_amount.Text);
            }
            tax.plusminus = cmb_plusminus.Text;
            tax.perticular = cmb_perticular.Text;
            // For the first list, "on" index 0 uses the total amount as the base and index 1 uses
            // the net amount. For example, total 1000 at 18 percent gives 180. Any other index
            // with a percent leaves the amount at zero.
            if (txt_tax.Text == "1")
            {
                if (cmb_on.SelectedIndex == 0 && tax.percent != 0)
                {
                    // An empty base box is written back as "0" so the conversion does not fail.
                    if (string.IsNullOrWhiteSpace(txt_total_amount.Text))
                        txt_total_amount.Text = "0";
                    tax.amount = Convert.ToDecimal(txt_total_amount.Text) * Convert.ToDecimal(txt_per.Text) / 100;
                }
                else if (cmb_on.SelectedIndex == 1 && tax.percent != 0)
                {
                    if (string.IsNullOrWhiteSpace(txt_net_amount.Text))
                        txt_net_amount.Text = "0";
                    tax.amount = Convert.ToDecimal(txt_net_amount.Text) * Convert.ToDecimal(txt_per.Text) / 100;
                }
                perticular_tran_list.Add(tax);
                Load_Perticular();
            }
            else
            {
                // For the second list the bases move one step further: index 0 uses the net amount
                // and index 1 uses the gross amount.
                if (cmb_on.SelectedIndex == 0 && tax.percent != 0)
                {
                    if (string.IsNullOrWhiteSpace(txt_net_amount.Text))
                        txt_net_amount.Text = "0";
                    tax.amount = Convert.ToDecimal(txt_net_amount.Text) * Convert.ToDecimal(txt_per.Text) / 100;
                }
                else if (cmb_on.SelectedIndex == 1 && tax.percent != 0)
                {
                    if (string.IsNullOrWhiteSpace(txt_gross_amount.Text))
                        txt_gross_amount.Text = "0";
                    tax.amount = Convert.ToDecimal(txt_gross_amount.Text) * Convert.ToDecimal(txt_per.Text) / 100;
                }
                perticular_tran_list1.Add(tax);
                Load_Perticular1();
            }
            // The panel inputs are cleared after recalculating. txt_tax keeps its last value, and
            // the double-click handlers set it again before an edit.
            calculate();
            borderTaxes.Visibility = Visibility.Hidden;
            btn_pertcular_1.Focus();
            txt_amount.Text = "";
            txt_per.Text = "";
            txt_hid_perticular.Text = "";
            cmb_perticular.SelectedIndex = -1;
        }
        /// <summary>
        /// The Add button and leaving the amount box run the same logic.
        /// </summary>
        private void btn_tax_add_Click(object sender, RoutedEventArgs e)
        {
            txt_amount_LostFocus(null, null);
        }
        /// <summary>
        /// A double-click loads the selected row into the panel for editing. The panel is opened
        /// first, then the fields are filled, and txt_tax "1" sends the save back to the first
        /// list.
        /// </summary>
        private void datagrid_perticular_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                object item = datagrid_perticular.SelectedItem;
                if (item == null)
                    return;
                // Rows from this grid are always vw_purchase_taxes_tran_tbl, so the cast gives the
                // string id used as the key.
                string ID = (item as vw_purchase_taxes_tran_tbl).id.ToString();
                if (ID == "")
                    return;
                btn_add_perticular_Click(null, null);
                txt_hid_perticular.Text = ID;
                vw_purchase_taxes_tran_tbl tax = perticular_tran_list.FirstOrDefault(r => r.id == ID);
                if (tax != null)
                {
                    cmb_perticular.Text = tax.perticular;
                    cmb_on.Text = tax.perticular_on;
                    cmb_plusminus.Text = tax.plusminus;
                    txt_per.Text = Convert.ToString(tax.percent);
                    txt_amount.Text = Convert.ToString(tax.amount);
                    txt_tax.Text = "1";
                }
            }
        }
        /// <summary>
        /// The id column is still generated but hidden, so the key stays on the row without being
        /// shown.
        /// </summary>
        private void datagrid_perticular_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            if (e.PropertyName.ToString() == "id")
            {
                e.Column.Visibility = Visibility.Hidden;
                e.Cancel = false;
            }
        }
        /// <summary>
        /// Same as the first grid's double-click, but it reads perticular_tran_list1 and marks
        /// txt_tax "2".
        /// </summary>
        private void datagrid_perticular_1_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                object item = datagrid_perticular_1.SelectedItem;
                if (item == null)
                    return;
                string ID = (item as vw_purchase_taxes_tran_tbl).id.ToString();
                if (ID == "")
                    return;
                btn_add_perticular_Click(null, null);
                txt_hid_perticular.Text = ID;
                vw_purchase_taxes_tran_tbl tax = perticular_tran_list1.FirstOrDefault(r => r.id == ID);
                if (tax != null)
                {
                    cmb_perticular.Text = tax.perticular;
                    cmb_on.Text = tax.perticular_on;
                    cmb_plusminus.Text = tax.plusminus;
                    txt_per.Text = Convert.ToString(tax.percent);
                    txt_amount.Text = Convert.ToString(tax.amount);
                    txt_tax.Text = "2";
                }
            }
        }
        /// <summary>
        /// Hides the id column of the second grid in the same way.
        /// </summary>
        private void datagrid_perticular_1_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            if (e.PropertyName.ToString() == "id")
            {
                e.Column.Visibility = Visibility.Hidden;
                e.Cancel = false;
            }
        }
        /// <summary>
        /// Clearing replaces this control in its host with a new instance, which discards all lists
        /// and field values.
        /// </summary>
        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            (this.Parent as ContentControl).Content = new UCCash_SalesTran();
        }
        /// <summary>
        /// Closing asks first, with No as the default, and on Yes replaces the control with the
        /// home page.
        /// </summary>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show("Are you sure you want to Closed?", "Close", System.Windows.MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                (this.Parent as ContentControl).Content = new UCHomePage();
        }
    }
}
