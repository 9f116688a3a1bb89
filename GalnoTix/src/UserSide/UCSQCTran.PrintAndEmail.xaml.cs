/*
 * Drives the row editing, navigation, salesman check, print and email actions of the UCSQCTran
 * screen. Double-clicking a particulars row opens the particular editor and fills it from the
 * matching entry in perticular_tran_list1. Clear and Close replace the parent ContentControl's
 * content. Salesman checking and printing pass values through static PropGetSet fields. Email
 * prints first when a record id exists, then hands header values and the selected customer to a
 * background worker.
 */
using GalnoTix.model;
using GalnoTix.Popup;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GalnoTix.model_cs;

namespace GalnoTix.UserSide
{
    public partial class UCSQCTran : UserControl
    {
        private void datagrid_perticular_1_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Only a double click acts; single clicks fall through to normal grid selection.
            if (e.ClickCount == 2)
            {

                var val = (datagrid_perticular_1.SelectedItem);
                if (val == null) { return; }
                // The id becomes a string because perticular_tran_list1 entries are matched by
                // string id below.
                string ID = (val as vw_purchase_taxes_tran_tbl).id.ToString();

                if (ID == "") { return; }
                // The add handler runs before the fields are filled, so anything it sets in these
                // controls is then overwritten with the row's values.
                btn_add_perticular_Click(null, null);

                txt_hid_perticular.Text = ID;

                var ptc = perticular_tran_list1.FirstOrDefault(r => r.id == ID);
                if (ptc != null)
                {
                    cmb_perticular.Text = ptc.perticular;
                    cmb_on.Text = ptc.perticular_on;
                    cmb_plusminus.Text = ptc.plusminus;
                    txt_per.Text = Convert.ToString(ptc.percent);
                    txt_amount.Text = Convert.ToString(ptc.amount);
                    txt_tax.Text = "2";

                }
            }
        }

        private void datagrid_perticular_1_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            // Only the id column is hidden. Cancel stays false, so the column is still generated
            // but not shown.
            if (e.PropertyName.ToString() == "id")
            {
                e.Column.Visibility = Visibility.Hidden;
                e.Cancel = false;
            }

        }

        /// <summary>
        /// Swapping in a fresh instance discards every value entered on this screen.
        /// </summary>
        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            (this.Parent as ContentControl).Content = new UCSQCTran();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
            {
                (this.Parent as ContentControl).Content = new UCHomePage();
            }
        }

        private void chkAllAccount_Checked(object sender, RoutedEventArgs e)
        {
            loadAccountandGodown();
        }

        private void cmbSalesman_LostFocus(object sender, RoutedEventArgs e)
        {
            // Typed text that matches no item leaves SelectedIndex at -1. The text is cleared
            // before the user is asked whether to add a salesman.
            if (cmbSalesman.Text != "" && cmbSalesman.SelectedIndex == -1)
            {
                cmbSalesman.Text = "";
                cmbSalesman.Focus();
                if (MessageBox.Show("Invalid Salesman. Do you want to add Salesman?", "Warning", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    // The popup reports the account it created through
                    // PropGetSet.Employee_Account_Id. That field is reset to 0 afterwards so a
                    // later check cannot pick up a stale id.
                    PropGetSet.FromMain = 1;

                    var window = new PopupEmployeeAccount(string.Empty);
                    window.ShowDialog();
                    var vw_emp = vm.vw_ac_account_master.FirstOrDefault(r => r.id == PropGetSet.Employee_Account_Id);
                    if (vw_emp != null)
                    {
                        LoadSalesMan();

                        // The handler is detached while the value is set in code, so
                        // cmb_account_no_SelectionChanged does not run for this selection.
                        cmbSalesman.SelectionChanged -= cmb_account_no_SelectionChanged;
                        cmbSalesman.SelectedValue = vw_emp.id;
                        cmbSalesman.SelectionChanged += cmb_account_no_SelectionChanged;
                    }
                    PropGetSet.Employee_Account_Id = 0;
                }
            }
        }

        void LoadSalesMan()
        {
            // Only accounts of type "employee" in Department 1 are listed. Trim lets padded type
            // values still match.
            cmbSalesman.ItemsSource = vm.vw_ac_account_master.Where(r => r.Is_cust_supp_other.Trim() == "employee" && r.Department == 1).ToList();
            cmbSalesman.DisplayMemberPath = "Name";
            cmbSalesman.SelectedValuePath = "id";
        }

        private void btn_print_Click(object sender, RoutedEventArgs e)
        {
            if (txtid.Text != "")
            {
                PropGetSet.FromPrintButton = 1;
                // The gross amount text is parsed as a decimal and turned into words for the
                // report. If txtid is empty, nothing is printed.
                string wordAmount = GalnoTix.model_cs.NumberToWord.WordConvert(Convert.ToDecimal(txt_gross_amount.Text));

                PrintInvoiceSetting.PrintReport(txtid.Text, "SQCOrder", true, lblBalance.Content.ToString(), wordAmount);
            }
        }

        private void chkIncGST_Click(object sender, RoutedEventArgs e)
        {
            // Every line in both vw_SQC and SQC is re-totalled before the grid reload and the
            // overall calculate, then original_rate is cleared.
            foreach (var tran in vw_SQC)
            {
                populate_item_total(tran);
            }
            foreach (var tran in SQC)
            {
                populate_item_total(tran);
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
                string wordAmount = GalnoTix.model_cs.NumberToWord.WordConvert(Convert.ToDecimal(txt_gross_amount.Text));

                PrintInvoiceSetting.PrintReport(txtid.Text, "SQCOrder", true, lblBalance.Content.ToString(), wordAmount);
            }
            // This part runs even when txtid is empty, so email proceeds without the print step.
            var sales = new sales_tran_main_tbl();
            sales.tr_no = txt_tr_no.Text;
            sales.ref_no = txt_ref_no.Text;
            if (!string.IsNullOrWhiteSpace(txt_tran_date.Text))
                sales.tr_date = Convert.ToDateTime(txt_tran_date.Text);
            // A blank gross amount becomes "0", so the decimal conversion below receives a number.
            if (string.IsNullOrEmpty(txt_gross_amount.Text.Trim())) txt_gross_amount.Text = "0";
            sales.gross_amount = Convert.ToDecimal(txt_gross_amount.Text);

            vw_ac_account_master cust = cmb_account.SelectedItem as vw_ac_account_master;
            var param = new Param();
            param.sales = sales;
            param.cust = cust;
            param.frommain = true;
            // If the worker is already running, the click is dropped rather than queued.
            if (worker.IsBusy) return;
            worker.RunWorkerAsync(param);

        }
    }
}
