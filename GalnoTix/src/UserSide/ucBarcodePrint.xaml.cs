/*
 * Builds a list of barcode labels to print, either from current stock or from items picked one at
 * a time, then writes one table row per label and starts the barcode report. The two combo boxes
 * share one item list so their indices match, and each selection handler copies its index to the
 * other. lstbarcode is the shared state: the stock checkbox and the Add button fill it, grdItem
 * shows it, and the Print button expands it into barcode_genaration_tbl rows before calling
 * PrintInvoiceSetting.PrintReport.
 */
using GalnoTix.model;
using Syncfusion.XlsIO.Implementation.XmlSerialization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// One label entry: the item's Uid, its name and how many labels to print.
    /// </summary>
    class vw_barcode
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public decimal? Qty { get; set; }
    }
    /// <summary>
    /// Interaction logic for ucBarcodePrint.xaml
    /// </summary>
    public partial class UCBarcodePrint : UserControl
    {
        /// <summary>
        /// A single context built from PropGetSet.Server serves every query and save in this
        /// control for its whole lifetime.
        /// </summary>
        private KDEDBContext vm = new KDEDBContext(PropGetSet.Server);
        private List<vw_barcode> lstbarcode = new List<vw_barcode>();
        public UCBarcodePrint()
        {
            InitializeComponent();
            Loaded += UCBarcodePrint_Loaded;
        }

        /// <summary>
        /// Both combos get the same list instance, which is what lets their SelectedIndex values be
        /// copied across directly.
        /// </summary>
        private void UCBarcodePrint_Loaded(object sender, RoutedEventArgs e)
        {
            List<item_master_tbl> lstitem = vm.item_master_tbl.ToList();
            cmbItemId.DisplayMemberPath = "Uid";
            cmbItemId.SelectedValuePath = "id";
            cmbItemId.ItemsSource = lstitem;

            cmbItemName.DisplayMemberPath = "Name";
            cmbItemName.SelectedValuePath = "id";
            cmbItemName.ItemsSource = lstitem;
        }

        private void cmbItemId_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The other handler is detached while its index is set, otherwise each change would
            // fire the opposite handler and bounce back.
            cmbItemName.SelectionChanged -= cmbItemName_SelectionChanged;
            cmbItemName.SelectedIndex = cmbItemId.SelectedIndex;
            cmbItemName.SelectionChanged += cmbItemName_SelectionChanged;
        }

        private void cmbItemName_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            cmbItemId.SelectionChanged -= cmbItemId_SelectionChanged;
            cmbItemId.SelectedIndex = cmbItemName.SelectedIndex;
            cmbItemId.SelectionChanged += cmbItemId_SelectionChanged;
        }

        private void chkItem_Click(object sender, RoutedEventArgs e)
        {
            // Unchecking clears the grid and drops the stock rows from lstbarcode.
            if (chkItem.IsChecked == false)
            {
                lstbarcode.Clear();
                grdItem.ItemsSource = null;
                return;
            }
            lstbarcode.Clear();

            // Zero-quantity rows are dropped before grouping; an item whose stock rows hold 3 and
            // -1 under one Uid becomes a single entry with Qty 2. lststock stays an unexecuted
            // query, so each FirstOrDefault and Sum below runs as its own database query.
            System.Linq.IQueryable<vw_stock_current> lststock = vm.vw_stock_current.Where(r => r.qty != 0);
            foreach (var item in lststock.Select(r => r.Uid).Distinct())
            {
                // Name is taken from whichever row comes first for that Uid.
                vw_stock_current vs = lststock.FirstOrDefault(r => r.Uid == item);
                if (vs != null)
                {
                    vw_barcode ns = new vw_barcode();
                    ns.Id = vs.Uid;
                    ns.Name = vs.Name;
                    ns.Qty = lststock.Where(r => r.Uid == item).Sum(r => r.qty);
                    lstbarcode.Add(ns);
                }
            }

            // ItemsSource is cleared before being reassigned because List<T> raises no change
            // events, and the reset is what makes the grid redraw.
            grdItem.ItemsSource = null;
            grdItem.ItemsSource = lstbarcode;
        }

        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            if (cmbItemName.SelectedIndex == -1)
            {
                MessageBox.Show("Pleaes Select Item");
                return;
            }
            decimal qty;
            if (txtQty.Text == "" || !decimal.TryParse(txtQty.Text, out qty))
            {
                MessageBox.Show("Pleaes Enter Qty");
                return;
            }
            // Setting IsChecked from code does not raise Click, so chkItem_Click does not run; the
            // stock rows are cleared here instead, keeping manual entries from mixing with them.
            if (chkItem.IsChecked == true)
            {
                lstbarcode.Clear();
                chkItem.IsChecked = false;
            }

            // The item is fetched again by the id held in cmbItemId; picking the same item twice
            // adds two separate rows.
            long itemid = Convert.ToInt64(cmbItemId.SelectedValue);
            item_master_tbl im = vm.item_master_tbl.FirstOrDefault(r => r.id == itemid);
            vw_barcode ns = new vw_barcode();
            ns.Id = im.Uid;
            ns.Name = im.Name;
            // The text was parsed above; a bare "-" or "." allowed by the input filter is refused
            // there.
            ns.Qty = qty;

            lstbarcode.Add(ns);
            grdItem.ItemsSource = null;
            grdItem.ItemsSource = lstbarcode;
        }

        private void txtStock_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // A lone minus sign is let through when it would be the whole text, so a negative
            // number can be started.
            if (e.Text == "-" && (sender as TextBox).Text.Insert((sender as TextBox).SelectionStart, e.Text).Length == 1)
            {
                e.Handled = false;
                return;
            }

            var regex = new System.Text.RegularExpressions.Regex("[-]?$^[0-9]+$|^[0-9]*[.]{0,1}[0-9]*$");
            // The candidate is the current text with the typed characters inserted at the caret,
            // and a leading minus is cut off before the regex test. For example, "-1" then "."
            // tests "1." and passes, while "1.2" then "." tests "1.2." and is blocked.
            var text = (sender as TextBox).Text.Insert((sender as TextBox).SelectionStart, e.Text);
            if (text != "" && text[0] == '-')
            {
                text = text.Substring(1, text.Length - 1);
            }

            e.Handled = !regex.IsMatch(text);
        }

        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            // All existing label rows are deleted and saved first, so the table holds only this
            // print run.
            System.Collections.Generic.List<model.barcode_genaration_tbl> lstbar = vm.barcode_genaration_tbl.ToList();
            vm.barcode_genaration_tbl.RemoveRange(lstbar);
            vm.SaveChanges();
            foreach (var item in lstbarcode)
            {
                int i = 1;
                int c = 1;
                // Qty is decimal?: a Qty of 2.5 gives two labels, and a null Qty makes the
                // comparison false, so that entry writes no rows.
                while (i <= item.Qty)
                {
                    model.barcode_genaration_tbl labelRow = new model.barcode_genaration_tbl();
                    labelRow.Uid = item.Id;
                    labelRow.name = item.Name;
                    // no counts this item's labels from 1, and column cycles from 1 to 5 and
                    // restarts for each item, e.g. Qty 7 gives columns 1, 2, 3, 4, 5, 1, 2.
                    labelRow.no = i;
                    i = i + 1;
                    labelRow.column = c;
                    c = c + 1;
                    if (c > 5)
                    {
                        c = 1;
                    }

                    vm.barcode_genaration_tbl.Add(labelRow);
                }
            }
            vm.SaveChanges();

            // Sets the shared FromPrintButton flag before requesting the "Barcode" report.
            PropGetSet.FromPrintButton = 1;
            PrintInvoiceSetting.PrintReport("1", "Barcode", false, "", "");
        }
    }
}
