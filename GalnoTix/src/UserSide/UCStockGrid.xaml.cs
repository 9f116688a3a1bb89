/*
 * Shows the stock transactions of one item in a read-only DataGrid and reports the row the user
 * picks. load first reads the visible rows of stock_field_setting_tbl into parallel arrays, then
 * grdrStockReload fills the grid from vw_stock_tran for the id held in
 * PropGetSet.stock_Item_master_id. Column generation reads those arrays, so loadGridStock must run
 * before the grid gets its items. Selecting, double-clicking or releasing a key on a row writes
 * that row's id back into the same shared PropGetSet value and raises MyEvent with null.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCStockGrid.xaml
    /// </summary>
    public partial class UCStockGrid : UserControl
    {
        /// <summary>
        /// One row per visible field: column 0 is field_name, 1 is data_type, 2 is "f" when
        /// allow_null is 0 and "t" otherwise; row order matches labelnameStock and
        /// controllertypeStock.
        /// </summary>
        private string[,] txtnameStock;
        /// <summary>
        /// Sized to the number of "cmb" fields in loadGridStock; nothing in this class fills it.
        /// </summary>
        private string[] cmbtablenameStock;
        /// <summary>
        /// Column 0 is controller_type, column 1 is source_table, indexed like txtnameStock.
        /// </summary>
        private string[,] controllertypeStock;
        private string[] labelnameStock;
        private int countTxtStockController;
        private int countCmbStockController;
        private int countDateStockController;

        public event CallBack MyEvent;
        /// <summary>
        /// Used for the field settings; grdrStockReload builds a fresh context for each reload.
        /// </summary>
        private KDEDBContext vm = new KDEDBContext(PropGetSet.Server);
        public UCStockGrid()
        {
            this.InitializeComponent();
        }
        
        public void load()
        {
            // Settings must load first, because columns generated when grdrStockReload sets
            // ItemsSource look up txtnameStock and labelnameStock.
            loadGridStock();
            grdrStockReload();
        }

        public void loadGridStock()
        {
            int count = vm.stock_field_setting_tbl.Where(a => a.is_visible == 1).ToList().Count;


            labelnameStock = new string[count];
            txtnameStock = new string[count, 3];
            controllertypeStock = new string[count, 2];

            int i = 0;
            // Repeats the filter used for count, so the loop expects the same rows that sized the
            // arrays.
            foreach (var c in vm.stock_field_setting_tbl.Where(a => a.is_visible == 1).ToList())
            {
                controllertypeStock[i, 0] = c.controller_type;
                controllertypeStock[i, 1] = c.source_table;
                labelnameStock[i] = c.name;
                txtnameStock[i, 0] = c.field_name;
                txtnameStock[i, 1] = c.data_type;
                // For example allow_null 0 gives "f", while 1 or any other value gives "t".
                txtnameStock[i, 2] = (c.allow_null == 0) ? "f" : "t";
                i = i + 1;
            }
            for (int j = 0; j < controllertypeStock.GetLength(0); j++)
            {
                if (controllertypeStock[j, 0] == "txt")
                {
                    countTxtStockController++;
                }
                else if (controllertypeStock[j, 0] == "cmb")
                {
                    countCmbStockController++;
                }
                else if (controllertypeStock[j, 0] == "date")
                {
                    countDateStockController++;
                }
            }
            cmbtablenameStock = new string[countCmbStockController];
        }

        public void grdrStockReload()
        {
            // Zero means no item is chosen; the grid then keeps whatever items it already had.
            if (PropGetSet.stock_Item_master_id == 0)
                return;


            long itemmasterid = PropGetSet.stock_Item_master_id;
            // The query is deferred: ToList runs it to fill the grid and Count() below runs it
            // again.
            var result = new KDEDBContext(PropGetSet.Server).vw_stock_tran.Where(a => a.item_master_id == itemmasterid);
            grdstockdetail.ItemsSource = result.ToList();

            if (result.Count() > 0)
            {
                // This raises SelectionChanged, which overwrites the shared id with the first
                // row's id and raises MyEvent.
                grdstockdetail.SelectedIndex = 0;
            }
        }

        private void grdstockdetail_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            object item = grdstockdetail.SelectedItem;
            if (item == null)
            {
                return;
            }

            string selectedOption = Convert.ToString((item as vw_stock_tran).id);
            if (selectedOption == "")
            {
                return;
            }
            // Overwrites the value grdrStockReload filtered on, so the next reload queries with
            // this row's id.
            PropGetSet.stock_Item_master_id = Convert.ToInt64(selectedOption);
            MyEvent?.Invoke(null);

        }

        private void grdstockdetail_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            // Runs for every generated column but makes the whole grid read-only.
            grdstockdetail.IsReadOnly = true;
            

            // id is never shown, though the selection handlers read it from the row object.
            if (e.PropertyName.ToString() == "id")
            {
                e.Cancel = true;
                return;
            }
            if (e.PropertyName.ToString() == "tran_date")
            {
                e.Column.Header = "Tr. Date";
                var dateColumn = e.Column as DataGridTextColumn;
                if (dateColumn != null && dateColumn.Binding != null)
                {
                    dateColumn.Binding.StringFormat = "dd/MM/yyyy";
                }
                return;
            }
            if (e.PropertyName.ToString() == "narration")
            {
                e.Column.Header = "Narration";
                return;
            }
            // godown and place stay as hidden columns while godown_1 and place_1 are shown under
            // the headers "Godown" and "Location".
            if (e.PropertyName.ToString() == "godown")
            {
                e.Column.Visibility = System.Windows.Visibility.Hidden;
                e.Cancel = false;
                return;
            }
            if (e.PropertyName.ToString() == "place")
            {
                e.Column.Visibility = System.Windows.Visibility.Hidden;
                e.Cancel = false;
                return;
            }
            if (e.PropertyName.ToString() == "godown_1")
            {
                e.Column.Header = "Godown";
                e.Column.Visibility = System.Windows.Visibility.Visible;
                e.Cancel = false;
                return;
            }
            if (e.PropertyName.ToString() == "place_1")
            {
                e.Column.Header = "Location";
                e.Column.Visibility = System.Windows.Visibility.Visible;
                e.Cancel = false;
                return;
            }

            bool isfinded = false;


            // Any other property is shown only if it matches a visible field_name: a match takes
            // the setting's label as header and, for controller type "date", the dd/MM/yyyy
            // format; with no match the column is cancelled.
            for (int a = 0; a < txtnameStock.GetLength(0); a++)
            {
                if (txtnameStock[a, 0] == e.PropertyName)
                {
                    isfinded = true;
                    e.Column.Header = labelnameStock[a];
                    if (controllertypeStock[a, 0] == "date")
                    {
                        (e.Column as DataGridTextColumn).Binding.StringFormat = "dd/MM/yyyy";
                    }
                }

            }
            if (!isfinded)
            {
                e.Cancel = true;
            }
           
            
        }

        
        /// <summary>
        /// Same steps as the selection handler, so double-clicking the already selected row raises
        /// MyEvent again.
        /// </summary>
        private void grdstockdetail_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            object item = grdstockdetail.SelectedItem;
            if (item == null)
            {
                return;
            }

            string selectedOption = Convert.ToString((item as vw_stock_tran).id);
            if (selectedOption == "")
            {
                return;
            }
            PropGetSet.stock_Item_master_id = Convert.ToInt64(selectedOption);
            MyEvent?.Invoke(null);
        }

        /// <summary>
        /// Fires for any released key, including arrow keys that already changed the selection, so
        /// MyEvent can be raised twice for one row.
        /// </summary>
        private void grdstockdetail_KeyUp(object sender, KeyEventArgs e)
        {
            object item = grdstockdetail.SelectedItem;
            if (item == null)
            {
                return;
            }

            string selectedOption = Convert.ToString((item as vw_stock_tran).id);
            if (selectedOption == "")
            {
                return;
            }
            PropGetSet.stock_Item_master_id = Convert.ToInt64(selectedOption);
            MyEvent?.Invoke(null);

        }
        
    }
}
