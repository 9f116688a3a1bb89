/*
 * Extension methods that find the WPF container objects a DataGrid builds for its rows and cells.
 * GetCell by indices calls GetRow, then searches the row's visual tree for its
 * DataGridCellsPresenter and asks that presenter's generator for the column's cell. Both lookups
 * scroll the grid and retry when a container is missing, because a virtualized grid builds
 * containers only for items in view.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace GalnoTix
{
    public static class DataGridExtensions
    {
        /// <summary>
        /// Searches depth-first in child order, testing each child and then its whole subtree
        /// before the next sibling, so the first match in that order wins; when nothing matches, or
        /// parent has no children, it returns default(T), which is null.
        /// </summary>
        private static T GetVisualChild<T>(Visual parent) where T : Visual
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

        /// <summary>
        /// This does no scrolling, so a selected item whose row has not been built gives null, as
        /// does an empty selection.
        /// </summary>
        public static DataGridRow GetSelectedRow(this DataGrid grid)
        {
            return (DataGridRow)grid.ItemContainerGenerator.ContainerFromItem(grid.SelectedItem);
        }

        public static DataGridRow GetRow(this DataGrid grid, int index)
        {
            var row = (DataGridRow)grid.ItemContainerGenerator.ContainerFromIndex(index);
            if (row == null)
            {
                // May be virtualized, bring into view and try again.
                grid.UpdateLayout();
                // An index outside Items throws here, and the second lookup can still give null if
                // no row is built after scrolling.
                grid.ScrollIntoView(grid.Items[index]);
                row = (DataGridRow)grid.ItemContainerGenerator.ContainerFromIndex(index);
            }
            return row;
        }

        public static DataGridCell GetCell(this DataGrid grid, DataGridRow row, int column)
        {
            if (row != null)
            {
                var presenter = GetVisualChild<DataGridCellsPresenter>(row);

                if (presenter == null)
                {
                    // Scrolling to both the row's item and the column makes the grid build the
                    // cells before the second search.
                    grid.ScrollIntoView(row.Item, grid.Columns[column]);
                    presenter = GetVisualChild<DataGridCellsPresenter>(row);
                }

                var cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(column);
                return cell;
            }
            return null;
        }

        public static DataGridCell GetCell(this DataGrid grid, int row, int column)
        {
            var rowContainer = grid.GetRow(row);
            return grid.GetCell(rowContainer, column);
        }
    }
}
