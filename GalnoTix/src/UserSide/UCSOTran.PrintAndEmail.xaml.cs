/*
 * These handlers make up the sales-order form's editing, navigation, printing and email actions.
 * Double-clicking a row in the particulars grid copies that row back into the entry controls.
 * Clear and Close swap the host ContentControl's content for a new form or the home page. Leaving
 * the salesman box with unmatched text can open a popup to add an employee, then select the new
 * one. Print renders the saved order. Email also renders it, then passes header data to a
 * background worker.
 */
using System;
using System.Data.Entity;
using System.Data.Entity.Validation;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GalnoTix.model;
using GalnoTix.model_cs;
using System.Windows.Threading;
using GalnoTix.Popup;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCSOTran.xaml
    /// </summary>
    public partial class UCSOTran : UserControl
    {
        private void datagrid_perticular_1_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Only a double-click acts. A single click falls through so normal row selection still
            // works.
            if (e.ClickCount == 2)
            {
                Object selectedItem = datagrid_perticular_1.SelectedItem;
                if (selectedItem == null)
                {
                    return;
                }
                String ID = (selectedItem as vw_purchase_taxes_tran_tbl).id.ToString();
                if (ID == "")
                {
                    return;
                }
                // The add-particular handler runs first. The hidden id and field values are
                // written after it, so they are what the controls end up holding.
                btn_add_perticular_Click(null, null);
                txt_hid_perticular.Text = ID;
                vw_purchase_taxes_tran_tbl Row = perticular_tran_list1.FirstOrDefault(r => r.id == ID);
                if (Row != null)
                {
                    cmb_perticular.Text = Row.perticular;
                    cmb_on.Text = Row.perticular_on;
                    cmb_plusminus.Text = Row.plusminus;
                    txt_per.Text = Convert.ToString(Row.percent);
                    txt_amount.Text = Convert.ToString(Row.amount);
                    txt_tax.Text = "2";
                }
            }
        }

        private void datagrid_perticular_1_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            // The id column is still generated but hidden, so the row keeps its id for the
            // double-click lookup.
            if (e.PropertyName.ToString() == "id") { e.Column.Visibility = System.Windows.Visibility.Hidden; e.Cancel = false; }
        }

        /// <summary>
        /// The host must be a ContentControl. Replacing its content with a new instance discards
        /// every value entered on this form.
        /// </summary>
        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            (this.Parent as ContentControl).Content = new UCSOTran();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxResult result = System.Windows.MessageBox.Show("Are you sure you want to Closed?", "Close", System.Windows.MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
            if (result == MessageBoxResult.Yes)
                (this.Parent as ContentControl).Content = new UCHomePage();
        }

        private void chkAllAccount_Checked(object sender, RoutedEventArgs e)
        {
            loadAccountandGodown();
        }

        private void cmbSalesman_LostFocus(object sender, RoutedEventArgs e)
        {
            // SelectedIndex -1 with non-empty text means the typed name matched no salesman. The
            // text is cleared before the prompt.
            if (cmbSalesman.Text != "" && cmbSalesman.SelectedIndex == -1)
            {
                cmbSalesman.Text = "";
                cmbSalesman.Focus();
                if (System.Windows.MessageBox.Show("Invalid Salesman. Do you want to add Salesman?", "Warning", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    PropGetSet.FromMain = 1;
                    PopupEmployeeAccount account = new PopupEmployeeAccount(string.Empty);
                    account.ShowDialog();
                    // The popup reports the new employee's id through
                    // PropGetSet.Employee_Account_Id. If no account has that id, nothing is
                    // selected.
                    vw_ac_account_master acc = vm.vw_ac_account_master.FirstOrDefault(r => r.id == PropGetSet.Employee_Account_Id);
                    if (acc != null)
                    {
                        LoadSalesMan();
                        // The selection handler is detached while the value is set in code, so
                        // cmb_account_no_SelectionChanged does not fire for it.
                        cmbSalesman.SelectionChanged -= new SelectionChangedEventHandler(this.cmb_account_no_SelectionChanged);
                        cmbSalesman.SelectedValue = acc.id;
                        cmbSalesman.SelectionChanged += new SelectionChangedEventHandler(this.cmb_account_no_SelectionChanged);
                    }
                    // The id is reset to 0 so a later popup lookup cannot reuse it.
                    PropGetSet.Employee_Account_Id = 0;
                }
            }
        }
        //To load the Sales Man
        private void LoadSalesMan()
        {
            // Only accounts whose trimmed type is exactly "employee" and whose Department is 1 are
            // listed. Each shows its Name and has its id as the selected value.
            cmbSalesman.ItemsSource = vm.vw_ac_account_master.Where(r => r.Is_cust_supp_other.Trim() == "employee" && r.Department == 1).ToList();
            cmbSalesman.DisplayMemberPath = "Name";
            cmbSalesman.SelectedValuePath = "id";
        }
        private void btn_print_Click(object sender, RoutedEventArgs e)
        {
            // An empty txtid means no saved order, so nothing is printed.
            if (txtid.Text != "")
            {
                PropGetSet.FromPrintButton = 1;
                #region Original Code

                // Convert.ToDecimal throws if the gross amount box holds non-numeric text.
                String AmountInWord = NumberToWord.WordConvert(Convert.ToDecimal(txt_gross_amount.Text));
                PrintInvoiceSetting.PrintReport((txtid.Text), "SalesOrder", true, lblBalance.Content.ToString(), AmountInWord);

                #endregion
            }

        }

        private void chkIncGST_Click(object sender, RoutedEventArgs e)
        {
            // Item totals are recomputed in both item collections before the grid is reloaded and
            // the order totals are recalculated.
            foreach (vw_SO_tran tr in vw_SO)
            {
                populate_item_total(tr);
            }
            foreach (SO_tran_tbl tr in SO)
            {
                populate_item_total(tr);
            }
            grdrStockReload();
            calculate();
            original_rate = "";
        }

        private void btn_email_Click(object sender, RoutedEventArgs e)
        {
            if (txtid.Text != "")
            {
                PropGetSet.FromPrintButton = 1;
                #region Original Code

                String AmountInWord = NumberToWord.WordConvert(Convert.ToDecimal(txt_gross_amount.Text));
                PrintInvoiceSetting.PrintReport((txtid.Text), "SalesOrder", true, lblBalance.Content.ToString(), AmountInWord);

                #endregion
            }


            // The header is built even when txtid is empty, so the worker still starts without a
            // printed report.
            sales_tran_main_tbl stm = new sales_tran_main_tbl();
            stm.tr_no = txt_tr_no.Text;
            stm.ref_no = txt_ref_no.Text;
            if (!string.IsNullOrWhiteSpace(txt_tran_date.Text))
            {
                stm.tr_date = Convert.ToDateTime(txt_tran_date.Text);
            }
            // A blank gross amount is written back as "0", so the conversion below succeeds.
            if (string.IsNullOrEmpty(txt_gross_amount.Text.Trim()))
                txt_gross_amount.Text = "0";
            stm.gross_amount = Convert.ToDecimal(txt_gross_amount.Text);
            // cust is null when the selected item is not an account row.
            vw_ac_account_master cust = cmb_account.SelectedItem as vw_ac_account_master;
            Param p = new Param();
            p.sales = stm;
            p.cust = cust;
            p.frommain = true;
            // A click made while the worker is busy does not queue the request.
            if (!worker.IsBusy)
                worker.RunWorkerAsync(p);
        }

        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            PropGetSet.OpenYoutubeHelp("Sale Order");     
        }
    }
}
