/*
 * Builds the SR line-entry row as the other stock screens do: each visible
 * SR_tran_field_setting_tbl row, in sequence order, becomes a box in a new WrapPanel, placed with
 * grdstockdetail in tblstock, and the grid is refilled from vw_SR. Fill gets null where the SDC
 * and sales screens pass a stock-info callback, and changed boxes work out the line through
 * populate_item_total.
 */
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// The stock-entry row (see StockEntry): one box per visible SR_tran_field_setting_tbl row.
    /// </summary>
    public partial class UCSRTran
    {
        public void loadGridStock()
        {
            WrapPanel panel = new WrapPanel();
            StockEntry.Fill(panel, vm.SR_tran_field_setting_tbl.Where(a => a.is_visible == 1).OrderBy(a => a.sequence), false,
                ref labelnameStock, ref txtnameStock, ref controllertypeStock, ref cmbtablenameStock, ref txtStock, ref cboxStock, ref dpStock,
                ref countTxtStockController, ref countCmbStockController, ref countDateStockController, ref uidboxnumber, ref itemnameboxnumber,
                txtStock_TextChanged, () => vm, fillSingleItemStock, null, txtitemstockid);
            StockEntry.Place(tblstock, grdstockdetail, panel, btnadd_Click);
            // After Fill has set the combo boxes passed to it by ref.
            ReloadAllCmbForStock();
        }

        public void grdrStockReload()
        {
            StockEntry.Reload(grdstockdetail, vw_SR);
        }

        private void LoadStock()
        {
            grdrStockReload();
        }

        /// <summary>
        /// Any typed quantity, rate, discount or tax works out the line again.
        /// </summary>
        private void txtStock_TextChanged(object sender, TextChangedEventArgs e)
        {
            populate_item_total();
        }

        private void txtStock_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Lets only numeric input reach the box, as StockEntry.NumberOnly decides.
            StockEntry.NumberOnly(sender, e);
        }
    }
}
