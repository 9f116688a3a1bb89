/*
 * Edits one quotation-style transaction: its item lines, its header fields and two separate lists
 * of extra charges, all read through the database context held in vm. view() reads the record id
 * from PropGetSet.QC_tran_main_id, fills the form from the tables that share that id, then sets
 * the id back to 0. Charges are typed into the borderTaxes panel and added to the first or second
 * list, as txt_tax holds "1" or "2"; calculate() runs after each change to a list. The grid's key
 * handler routes Ctrl+F, Ctrl+S, Ctrl+P and Escape to the same handlers as the view, save, print
 * and close buttons.
 */
using GalnoTix.model;
using GalnoTix.model_cs;
using GalnoTix.Popup;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCQCTran.xaml
    /// </summary>
    public partial class UCQCTran : UserControl
    {
        /// <summary>
        /// The new KDEDBContext for PropGetSet.Server is made before the popup opens, and
        /// ShowDialog blocks, so view() runs only after the dialog closes and then reads through
        /// that fresh context.
        /// </summary>
        private void btn_view_Click(object sender, RoutedEventArgs e)
        {
            var uc = new PopupQC_master_view_grid();

            vm = new KDEDBContext(PropGetSet.Server);
            uc.ShowDialog();
            view();
        }

        /// <summary>Loads the quotation whose id PropGetSet.QC_tran_main_id holds (the list's choice, or a report's).</summary>
        private void view()
        {
            // Zero means no record is chosen, so the form is left exactly as it is.
            if (PropGetSet.QC_tran_main_id == 0)
                return;
            // The charge lists, item lists and stock page are emptied before refilling, so rows
            // from a record shown earlier can't mix with the new one.
            perticular_tran_list.Clear();
            perticular_tran_list1.Clear();

            clearStockpage();
            QC.Clear();
            vw_QC.Clear();

            // txtid keeps the loaded id; the print paths later test it for "" and pass it to the
            // report.
            txtid.Text = PropGetSet.QC_tran_main_id.ToString();
            // Both the item table and its view are filtered on the same master id, so QC and vw_QC
            // describe the same lines.
            QC = (vm.QC_tran_tbl.Where(r => r.QC_master_id == PropGetSet.QC_tran_main_id)).ToList();
            vw_QC = (vm.vw_QC_tran.Where(r => r.QC_master_id == PropGetSet.QC_tran_main_id)).ToList();
            grdrStockReload();

            if (txtid.Text == "")
                return;

            // FirstOrDefault gives null when no header row matches, and then the header fields are
            // left untouched.
            var QC_main = vm.QC_tran_main_tbl.Where(r => r.id == PropGetSet.QC_tran_main_id).FirstOrDefault();
            if (QC_main != null)
            {
                txt_tr_no.Text = QC_main.tr_no;
                txt_ref_no.Text = QC_main.ref_no;
                // Convert.ToString turns a null value into "" and formats a date with the current
                // culture.
                txt_tran_date.Text = Convert.ToString(QC_main.tr_date);
                cmb_account.SelectedValue = QC_main.account_id;
                cmb_godown.SelectedValue = QC_main.godown_id;
                txt_order_no.Text = QC_main.order_no;
                txt_order_date.Text = Convert.ToString(QC_main.order_date);
                txt_dc_no.Text = QC_main.dc_no;
                txt_dc_date.Text = Convert.ToString(QC_main.dc_date);

                txt_quatation_no.Text = QC_main.quatation_no;
                txt_quatation_date.Text = Convert.ToString(QC_main.quatation_date);

                txt_cash_paid.Text = Convert.ToString(QC_main.cash_paid);
                txt_due_date.Text = Convert.ToString(QC_main.due_date);
                chk_manual.IsChecked = QC_main.is_manual;
                txt_round_off.Text = Convert.ToString(QC_main.round_off);
                // Convert.ToBoolean turns a null value into false, so a missing flag leaves the
                // box unchecked.
                chkIncGST.IsChecked = Convert.ToBoolean(QC_main.incGST);
            }

            vw_purchase_taxes_tran_tbl obj;

            // Charge rows with status 1 go to the first list and grid, and rows with status 2 go
            // to the second. The id is turned into a string because entries added in the panel
            // carry Guid strings in the same field.
            foreach (var r in vm.QC_taxes_tran_tbl.Where(r => r.QC_master_id == PropGetSet.QC_tran_main_id && r.status == 1).ToList())
            {
                obj = new vw_purchase_taxes_tran_tbl();
                obj.id = r.id.ToString();
                obj.percent = r.percent;
                obj.perticular = r.perticular;
                obj.perticular_on = r.perticular_on;
                obj.amount = r.amount;
                obj.plusminus = r.plusminus;
                perticular_tran_list.Add(obj);
            }
            datagrid_perticular.ItemsSource = perticular_tran_list;
            foreach (var r in vm.QC_taxes_tran_tbl.Where(r => r.QC_master_id == PropGetSet.QC_tran_main_id && r.status == 2).ToList())
            {
                obj = new vw_purchase_taxes_tran_tbl();
                obj.id = r.id.ToString();
                obj.percent = r.percent;
                obj.perticular = r.perticular;
                obj.perticular_on = r.perticular_on;
                obj.amount = r.amount;
                obj.plusminus = r.plusminus;
                perticular_tran_list1.Add(obj);
            }
            datagrid_perticular_1.ItemsSource = perticular_tran_list1;



            // This can be null when the record has no additional-info row.
            QC_additional_info = vm.QC_Additional_info_tbl.Where(r => r.QC_master_id == PropGetSet.QC_tran_main_id).FirstOrDefault();

            calculate();
            // The id is reset so the next call returns at once unless a new id has been set.
            PropGetSet.QC_tran_main_id = 0;
        }
        private void Grid_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // Ctrl+P needs Control as the only modifier, while Ctrl+S below only needs Control to
            // be among the held modifiers. Unlike the print button, this path doesn't set
            // PropGetSet.FromPrintButton.
            if ((Keyboard.Modifiers == ModifierKeys.Control) && e.Key == Key.P)
            {
                if (txtid.Text != "")
                {
                    // Convert.ToDecimal throws when txt_gross_amount holds text that isn't a
                    // number.
                    string amount_word = NumberToWord.WordConvert(Convert.ToDecimal(txt_gross_amount.Text));
                    PrintInvoiceSetting.PrintReport(txtid.Text, "QCOrder", true, lblBalance.Content.ToString(), amount_word);
                }
            }
            if (Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.F)
            {
                btn_view_Click(null, null);
                e.Handled = true;
            }

            if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control && e.Key == Key.S)
            {
                btn_save_Click(null, null);
                e.Handled = true;
            }

            if (e.Key == Key.Escape)
            {
                btnClose_Click(null, null);
            }
        }
        private void txt_round_off_LostFocus(object sender, RoutedEventArgs e)
        {
            // An empty box is written back as "0" before calculate() runs.
            if (txt_round_off.Text == "")
            {
                txt_round_off.Text = "0";
            }
            calculate();
        }
        private void btn_tax_close_Click(object sender, RoutedEventArgs e)
        {
            borderTaxes.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// Each pass over labelnameStock gives the column whose header equals label i the position
        /// i + 1, and keeps Sr_No first. For example, with labels "Item" and "Qty", Sr_No goes to
        /// 0, Item to 1 and Qty to 2.
        /// </summary>
        private void grdstockdetail_AutoGeneratedColumns(object sender, EventArgs e)
        {
            for (int i = 0; i < labelnameStock.Length; i++)
            {
                foreach (DataGridColumn column in grdstockdetail.Columns)
                {
                    if (column.Header.ToString() == "Sr_No")
                    {
                        column.DisplayIndex = 0;
                    }
                    if (column.Header.ToString() == labelnameStock[i])
                    {
                        column.DisplayIndex = i + 1;
                    }
                }
            }
        }

        private void txt_amount_LostFocus(object sender, RoutedEventArgs e)
        {
            // The entry is refused only when the percent is blank or exactly "0" and the amount is
            // blank as well.
            if ((txt_per.Text.Trim() == "" || txt_per.Text == "0") && txt_amount.Text.Trim() == "")
            {
                MessageBox.Show("Enter Valid Perticular");
                return;
            }

            vw_purchase_taxes_tran_tbl obj = new vw_purchase_taxes_tran_tbl();

            // An empty hidden id means a new charge. Otherwise the edited entry is taken out of
            // the list that txt_tax names, and a replacement with a fresh Guid is built, so an
            // edited charge gets a new id.
            if (txt_hid_perticular.Text == "")
            {
                obj.id = Guid.NewGuid().ToString();
            }
            else
            {
                string guid = txt_hid_perticular.Text.ToString();

                if (txt_tax.Text == "1")
                {
                    obj = perticular_tran_list.FirstOrDefault(r => r.id == guid);
                    if (obj != null)
                        perticular_tran_list.Remove(obj);
                }
                else
                {
                    obj = perticular_tran_list1.FirstOrDefault(r => r.id == guid);
                    if (obj != null)
                        perticular_tran_list1.Remove(obj);
                }

                obj = new vw_purchase_taxes_tran_tbl();
                obj.id = Guid.NewGuid().ToString();
            }
            obj.perticular_on = cmb_on.Text;

            // A non-zero percent wins: the amount is set to zero here and worked out below.
            // Without a percent, the typed amount is used as it stands. Non-numeric text makes
            // Convert.ToDecimal throw.
            if (!string.IsNullOrEmpty(txt_per.Text) && Convert.ToDecimal(txt_per.Text) != 0)
            {
                obj.amount = 0;
                obj.percent = Convert.ToDecimal(txt_per.Text);
            }

            else
            {
                obj.percent = 0;
                obj.amount = Convert.ToDecimal(txt_amount.Text);

            }
            obj.plusminus = cmb_plusminus.Text;
            obj.perticular = cmb_perticular.Text;

            // In the first list, cmb_on index 0 takes the percent of the total amount and index 1
            // takes it of the net amount; in the second list, index 0 uses the net amount and
            // index 1 the gross amount. For example, a total of 1000 at 5 percent gives 50. Any
            // other index keeps the amount at 0.
            if (txt_tax.Text == "1")
            {
                if (cmb_on.SelectedIndex == 0 && obj.percent != 0)
                {
                    // A blank base box is set to "0" so the conversion gives 0 rather than
                    // throwing.
                    if (string.IsNullOrWhiteSpace(txt_total_amount.Text))
                    {
                        txt_total_amount.Text = "0";
                    }
                    obj.amount = Convert.ToDecimal(txt_total_amount.Text) * Convert.ToDecimal(txt_per.Text) / 100;
                }
                else if (cmb_on.SelectedIndex == 1 && obj.percent != 0)
                {
                    if (string.IsNullOrWhiteSpace(txt_net_amount.Text))
                    {
                        txt_net_amount.Text = "0";
                    }
                    obj.amount = Convert.ToDecimal(txt_net_amount.Text) * Convert.ToDecimal(txt_per.Text) / 100;
                }

                perticular_tran_list.Add(obj);
                Load_Perticular();

                datagrid_perticular.PreviewKeyDown += Datagrid_perticular_PreviewKeyDown;
            }
            else
            {
                if (cmb_on.SelectedIndex == 0 && obj.percent != 0)
                {
                    if (string.IsNullOrWhiteSpace(txt_net_amount.Text))
                    {
                        txt_net_amount.Text = "0";
                    }
                    obj.amount = Convert.ToDecimal(txt_net_amount.Text) * Convert.ToDecimal(txt_per.Text) / 100;
                }
                else if (cmb_on.SelectedIndex == 1 && obj.percent != 0)
                {
                    if (string.IsNullOrWhiteSpace(txt_gross_amount.Text))
                    {
                        txt_gross_amount.Text = "0";
                    }
                    obj.amount = Convert.ToDecimal(txt_gross_amount.Text) * Convert.ToDecimal(txt_per.Text) / 100;
                }

                perticular_tran_list1.Add(obj);
                Load_Perticular1();

                datagrid_perticular_1.PreviewKeyDown += Datagrid_perticular_1_PreviewKeyDown;
            }
            // After the list changes, the panel is hidden and its inputs are emptied. Clearing
            // txt_hid_perticular makes the next add a new charge, not a replacement.
            calculate();


            borderTaxes.Visibility = Visibility.Hidden;
            btn_pertcular_1.Focus();
            txt_amount.Text = "";
            txt_per.Text = "";
            txt_hid_perticular.Text = "";
            cmb_perticular.SelectedIndex = -1;

        }

        private void btn_tax_add_Click(object sender, RoutedEventArgs e)
        {
            // The Add button runs the same path as leaving the amount box.
            txt_amount_LostFocus(null, null);
        }

        private void datagrid_perticular_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // A double-click loads the selected charge into the panel. Setting txt_hid_perticular
            // makes the next add replace that entry, and txt_tax "1" points the replacement at the
            // first list. The fields are filled after btn_add_perticular_Click returns.
            if (e.ClickCount == 2)
            {
                var row = datagrid_perticular.SelectedItem;

                if (row == null) return;
                string ID = (row as vw_purchase_taxes_tran_tbl).id.ToString();
                if (ID == "")
                    return;
                btn_add_perticular_Click(null, null);
                txt_hid_perticular.Text = ID;

                vw_purchase_taxes_tran_tbl obj = perticular_tran_list.FirstOrDefault(r => r.id == ID);
                if (obj != null)
                {
                    cmb_perticular.Text = obj.perticular;
                    cmb_on.Text = obj.perticular_on;
                    cmb_plusminus.Text = obj.plusminus;
                    txt_per.Text = Convert.ToString(obj.percent);
                    txt_amount.Text = Convert.ToString(obj.amount);
                    txt_tax.Text = "1";
                }
            }
        }

        private void datagrid_perticular_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            // The id column of the charge grid is hidden, since it holds only the internal key.
            if (e.PropertyName.ToString() == "id")
            {
                e.Column.Visibility = Visibility.Hidden;
                e.Cancel = false;
            }
        }

        private void datagrid_perticular_1_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Same as the first grid's double-click, except it looks up the second list and sets
            // txt_tax to "2".
            if (e.ClickCount == 2)
            {
                var row = datagrid_perticular_1.SelectedItem;

                if (row == null) return;
                string ID = (row as vw_purchase_taxes_tran_tbl).id.ToString();
                if (ID == "")
                    return;
                btn_add_perticular_Click(null, null);
                txt_hid_perticular.Text = ID;

                vw_purchase_taxes_tran_tbl obj = perticular_tran_list1.FirstOrDefault(r => r.id == ID);
                if (obj != null)
                {
                    cmb_perticular.Text = obj.perticular;
                    cmb_on.Text = obj.perticular_on;
                    cmb_plusminus.Text = obj.plusminus;
                    txt_per.Text = Convert.ToString(obj.percent);
                    txt_amount.Text = Convert.ToString(obj.amount);
                    txt_tax.Text = "2";
                }
            }
        }

        private void datagrid_perticular_1_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            if (e.PropertyName.ToString() == "id")
            {
                e.Column.Visibility = Visibility.Hidden;
                e.Cancel = false;
            }
        }

        /// <summary>
        /// Clearing swaps in a brand-new instance of this control, so all fields and lists start
        /// empty.
        /// </summary>
        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            (this.Parent as ContentControl).Content = new UCQCTran();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // MessageBoxResult.No is the default answer, so pressing Enter in the prompt keeps the
            // form open.
            if (MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
            {
                (this.Parent as ContentControl).Content = new UCHomePage();
            }

        }

        private void btn_print_Click(object sender, RoutedEventArgs e)
        {
            if (txtid.Text != "")
            {
                // FromPrintButton is set to 1 before the report is printed; the Ctrl+P shortcut
                // leaves it as it is.
                PropGetSet.FromPrintButton = 1;
                string amount_word = NumberToWord.WordConvert(Convert.ToDecimal(txt_gross_amount.Text));
                PrintInvoiceSetting.PrintReport(txtid.Text, "QCOrder", true, lblBalance.Content.ToString(), amount_word);
            }
        }

        private void chkIncGST_Click(object sender, RoutedEventArgs e)
        {
            // Each line in both item lists goes through populate_item_total again after the GST
            // box changes. The grid is then reloaded, calculate() runs, and original_rate is
            // cleared.
            foreach (var i in vw_QC)
            {
                populate_item_total(i);
            }

            foreach (var i in QC)
            {
                populate_item_total(i);
            }

            grdrStockReload();

            calculate();

            original_rate = "";
        }
    }
}
