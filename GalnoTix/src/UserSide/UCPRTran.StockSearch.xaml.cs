using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// The line-entry members the other pieces call (see StockEntry): the entry boxes are built
    /// in pnlStock from the visible rows of PR_tran_field_setting_tbl, and the grid shows the pending
    /// lines in vw_PR.
    /// </summary>
    public partial class UCPRTran : UserControl
    {
        public void loadGridStock()
        {
            StockEntry.Fill(pnlStock, vm.PR_tran_field_setting_tbl.Where(a => a.is_visible == 1).OrderBy(a => a.sequence), true,
                ref labelnameStock, ref txtnameStock, ref controllertypeStock, ref cmbtablenameStock, ref txtStock, ref cboxStock, ref dpStock,
                ref countTxtStockController, ref countCmbStockController, ref countDateStockController, ref uidboxnumber, ref itemnameboxnumber,
                txtStock_TextChanged, () => vm, fillSingleItemStock, id => StockEntry.OpenStockInfo(Remaining_stock, id), txtitemstockid);
            ReloadAllCmbForStock();
        }

        public void grdrStockReload()
        {
            StockEntry.Reload(grdstockdetail, vw_PR.ToList());
        }

        public void LoadStock()
        {
            grdrStockReload();
        }

        // Any entry box that changes works the line out again; populate_item_total detaches this
        // handler around its own writes.
        private void txtStock_TextChanged(object sender, TextChangedEventArgs e)
        {
            populate_item_total();
        }

        // Lets only a number into the amount boxes; as UCExpenseTran does.
        private void txtStock_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            StockEntry.NumberOnly(sender, e);
        }
    }
}
