/*
 * Handles user actions on the purchase DC screen. Double-clicking a particulars row loads that
 * row's values into the entry fields. Clear and Close swap the hosting ContentControl's content
 * for a new control. Toggling the GST checkbox recomputes every item total before the grand
 * totals. Print and help hand off to shared helpers.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GalnoTix;
using GalnoTix.model;
using GalnoTix.model_cs;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCDCTran.xaml
    /// </summary>
    public partial class UCDCTran : UserControl
    {
        private void datagrid_perticular_1_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                // A double-click on an empty area leaves SelectedItem null, so nothing is loaded.
                var t1 = datagrid_perticular_1.SelectedItem;
                if (t1 == null)
                {
                    return;
                }
                var id = (t1 as vw_purchase_taxes_tran_tbl).id.ToString();
                if (id == "")
                {
                    return;
                }
                // The add handler runs first and the fields are filled afterwards, so the values
                // set below are the ones left in place.
                btn_add_perticular_Click(null, null);
                txt_hid_perticular.Text = id;
                // The row is matched by id. If no row matches, only the hidden id field is set.
                vw_purchase_taxes_tran_tbl rpt = perticular_tran_list1.FirstOrDefault(r => r.id == id);
                if (rpt != null)
                {
                    cmb_perticular.Text = rpt.perticular;
                    cmb_on.Text = rpt.perticular_on;
                    cmb_plusminus.Text = rpt.plusminus;
                    txt_per.Text = Convert.ToString(rpt.percent);
                    txt_amount.Text = Convert.ToString(rpt.amount);
                    txt_tax.Text = "2";
                }
            }
        }

        private void datagrid_perticular_1_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            if (e.PropertyName.ToString() == "id")
            {
                // The id column is only hidden, so the id stays readable from SelectedItem on
                // double-click.
                e.Column.Visibility = Visibility.Collapsed;
                e.Cancel = false;
            }
        }

        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            var parent = Parent as ContentControl;
            // Swapping in a fresh instance throws away everything entered on the screen.
            parent.Content = new UCDCTran();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxResult result = MessageBox.Show("Are you sure you want to Closed?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
            if (result == MessageBoxResult.Yes)
            {
                var parent = Parent as ContentControl;
                parent.Content = new UCHomePage();
            }
        }

        private void btn_print_Click(object sender, RoutedEventArgs e)
        {
            // Printing needs a value in txtid. The gross amount must parse as a decimal before it
            // can be turned into words.
            if (txtid.Text != "")
            {
                PropGetSet.FromPrintButton = 1;
                var words = NumberToWord.WordConvert(Convert.ToDecimal(txt_gross_amount.Text));
                PrintInvoiceSetting.PrintReport(txtid.Text, "purchaseDc", true, lblBalance.Content.ToString(),words);
            }
        }

        private void chkIncGST_Click(object sender, RoutedEventArgs e)
        {
            foreach (vw_DC_tran val in this.vw_DC)
            {
                // Item totals are recomputed in both collections so they reflect the new checkbox
                // state.
                this.populate_item_total(val);
            }

            foreach (DC_tran_tbl val in this.DC)
            {
                this.populate_item_total(val);
            }

            this.grdrStockReload();
            // The grand totals are calculated only after every item has been updated.
            this.calculate();
            this.original_rate = "";
        }

        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            PropGetSet.OpenYoutubeHelp("Purchase DC");
        }
    }
}
