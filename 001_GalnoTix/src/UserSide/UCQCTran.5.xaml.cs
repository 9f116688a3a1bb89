using GalnoTix.model;
using Syncfusion.UI.Xaml.Grid;
using System.Linq;
using System.Windows.Controls;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// The line-entry members the other pieces call: the entry boxes are built from the visible
    /// rows of QC_tran_field_setting_tbl (as UCStockGrid.loadGridStock reads its field settings), and the
    /// grid shows the pending lines in vw_PO (as UCStockGrid.grdrStockReload fills its grid).
    /// </summary>
    public partial class UCQCTran : UserControl
    {
        public void loadGridStock()
        {
            var settings = vm.QC_tran_field_setting_tbl.Where(a => a.is_visible == 1).OrderBy(a => a.sequence).ToList();
            labelnameStock = new string[settings.Count];
            txtnameStock = new string[settings.Count, 3];
            controllertypeStock = new string[settings.Count, 2];
            countTxtStockController = settings.Count(a => a.controller_type == "txt");
            countCmbStockController = settings.Count(a => a.controller_type == "cmb");
            countDateStockController = settings.Count(a => a.controller_type == "date");
            txtStock = new TextBox[countTxtStockController];
            cboxStock = new SfMultiColumnDropDownControl[countCmbStockController];
            dpStock = new DatePicker[countDateStockController];
            cmbtablenameStock = new string[countCmbStockController];
            pnlStock.Children.Clear();
            int t = 0, c = 0, d = 0;
            for (int i = 0; i < settings.Count; i++)
            {
                var s = settings[i];
                controllertypeStock[i, 0] = s.controller_type;
                controllertypeStock[i, 1] = s.source_table;
                labelnameStock[i] = s.name;
                txtnameStock[i, 0] = s.field_name;
                txtnameStock[i, 1] = s.data_type;
                // valiStock asks for a value where this flag is "t", so "t" marks a field that
                // does not allow null.
                txtnameStock[i, 2] = (s.allow_null == 0) ? "t" : "f";
                Control box;
                if (s.controller_type == "txt")
                {
                    if (s.field_name == "Uid") uidboxnumber = t;
                    box = txtStock[t] = new TextBox { Name = s.field_name, Width = 90 };
                    txtStock[t++].TextChanged += txtStock_TextChanged;
                }
                else if (s.controller_type == "cmb")
                {
                    if (s.field_name == "Name") itemnameboxnumber = c;
                    cmbtablenameStock[c] = s.source_table;
                    box = cboxStock[c++] = new SfMultiColumnDropDownControl { Name = s.field_name, Width = 150, IsEditable = true, DisplayMemberPath = "name", SelectedValuePath = "id" };
                }
                else if (s.controller_type == "date")
                {
                    box = dpStock[d++] = new DatePicker { Name = s.field_name, Width = 110 };
                }
                else
                {
                    continue;
                }
                var field = new StackPanel { Margin = new System.Windows.Thickness(2) };
                field.Children.Add(new Label { Content = s.name });
                field.Children.Add(box);
                pnlStock.Children.Add(field);
            }
            ReloadAllCmbForStock();
        }

        public void grdrStockReload()
        {
            grdstockdetail.ItemsSource = null;
            grdstockdetail.ItemsSource = vw_PO.ToList();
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
    }
}
