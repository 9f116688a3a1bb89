/*
 * Shows every include_tax_setting row in a grid and writes edited names and include flags back to
 * the database on save. The constructor loads the rows and turns off user-added rows, so the save
 * loop can walk every grid item. On save, values are read from the rendered cells rather than from
 * the bound objects. GetCell finds a row container through GetRow, which scrolls a virtualized row
 * into view, and then uses GetVisualChild to find the cells presenter that holds the cell.
 */
using GalnoTix.model;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace GalnoTix.AdminSide
{
    /// <summary>
    /// Interaction logic for UCInclude_Tax_Setting.xaml
    /// </summary>
    public partial class UCInclude_Tax_Setting : UserControl
    {
        int totalrowsOfitem_master_field_setting_tbl;
        long[] reserveSeq;
        public UCInclude_Tax_Setting()
        {
            InitializeComponent();
            // The query is not run here; each ToList below runs it against the database
            // separately.
            var taxSettings = from a in new KDEDBContext(PropGetSet.Server).include_tax_setting select a;
            totalrowsOfitem_master_field_setting_tbl = (taxSettings).ToList().Count;
            grditemfield.ItemsSource = (taxSettings).ToList();
            grditemfield.CanUserAddRows = false;
        }

        /// <summary>
        /// Reads column 0 as the record id, column 1 as the name and column 2 as the include check
        /// box, and calls SaveChanges once per row, so rows already processed stay saved if a later
        /// one throws.
        /// </summary>
        private void btnsave_Click(object sender, RoutedEventArgs e)
        {
            var db = new KDEDBContext(PropGetSet.Server);

            for (int j = 0; j < grditemfield.Items.Count; j++)
            {
                var selectedcell = grditemfield.GetCell(j, 0);
                var selectedcellname = grditemfield.GetCell(j, 1);
                var cellInclude = grditemfield.GetCell(j, 2);

                var txtfrom_tbl_id = selectedcell.Content as TextBlock;
                var txtname = selectedcellname.Content as TextBlock;
                var chkInclude = cellInclude.Content as CheckBox;

                // The id cell text must parse as a long or Convert throws.
                long Fromtblid = Convert.ToInt64(txtfrom_tbl_id.Text);
                var include = chkInclude.IsChecked == true ? "t" : "f";
                
                var r = (from a in db.include_tax_setting where a.id == Fromtblid select a).FirstOrDefault();
                r.Name = txtname.Text;
                // A checked box becomes "t", then 1, then true; an unchecked one ends as false.
                r.include = Convert.ToBoolean(include == "t" ? 1 : 0);
                db.SaveChanges();
            }
            MessageBox.Show("Setting Saved Successfully");
        }

        /// <summary>
        /// Returns null when the row can't be realized or when any step throws, since the catch
        /// swallows every exception.
        /// </summary>
        public DataGridCell GetCell(int row, int column)
        {
            try
            {
                DataGridRow rowContainer = GetRow(row);
                if (rowContainer != null)
                {
                    System.Windows.Controls.Primitives.DataGridCellsPresenter presenter = GetVisualChild<System.Windows.Controls.Primitives.DataGridCellsPresenter>(rowContainer);
                    // try to get the cell but it may possibly be virtualized
                    DataGridCell cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(column);
                    if (cell == null)
                    {
                        // now try to bring into view and retreive the cell
                        grditemfield.ScrollIntoView(rowContainer, grditemfield.Columns[column]);
                        cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(column);
                    }
                    return cell;
                }
            }
            catch (Exception){}
            return null;
        }
        public DataGridRow GetRow(int index)
        {
            DataGridRow row = (DataGridRow)grditemfield.ItemContainerGenerator.ContainerFromIndex(index);
            if (row == null)
            {
                // may be virtualized, bring into view and try again
                grditemfield.UpdateLayout();
                grditemfield.ScrollIntoView(grditemfield.Items[index]);
                row = (DataGridRow)grditemfield.ItemContainerGenerator.ContainerFromIndex(index);
            }
            return row;
        }
        /// <summary>
        /// Searches depth-first, testing each child before descending into it, and returns the
        /// first T found, or null when the subtree holds none.
        /// </summary>
        public static T GetVisualChild<T>(Visual parent) where T : Visual
        {
            T child = default(T);

            int numVisuals = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < numVisuals; i++)
            {
                Visual v = (Visual)VisualTreeHelper.GetChild(parent, i);
                child = v as T;

                if (child == null)
                {
                    child = GetVisualChild<T>(v);
                }

                if (child != null)
                {
                    break;
                }
            }
            return child;
        }
    }
}
