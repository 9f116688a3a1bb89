/*
 * Supplies row styles for a Syncfusion grid, taking them from application resources. Each selector
 * returns "TotalRow" for particular row indices and the normal or alternating style for every
 * other row. The expiry selectors mark each row whose RowIndex is one more than any entry in
 * PropGetSet.Close. The other two selectors mark the row at PropGetSet.Mid + 1.
 */
using Syncfusion.UI.Xaml.Grid;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace GalnoTix.UserSide.UserControlReport
{
    public class CustomRowStyleExpirySelector : StyleSelector
    {
        public override Style SelectStyle(object item, DependencyObject container)
        {
            // When Close is null, every row gets the default style.
            if (PropGetSet.Close != null)
            {
                int row = (item as DataRowBase).RowIndex;
                // Any matching entry is enough; for example, if Close contains 4, row 5 gets
                // TotalRow.
                if (PropGetSet.Close.Where(r => r + 1 == row).Count() > 0)
                {
                    return Application.Current.Resources["TotalRow"] as Style;
                }
            }
            return Application.Current.Resources["customRowStyle"] as Style;
        }
    }

    public class AlternateRowStyleExpirySelector : StyleSelector
    {
        public override Style SelectStyle(object item, DependencyObject container)
        {
            if (PropGetSet.Close != null)
            {
                int row = (item as DataRowBase).RowIndex;
                // This uses the same Close rule as the normal-row expiry selector, but falls back
                // to the alternating style.
                if (PropGetSet.Close.Where(r => r + 1 == row).Count() > 0)
                {
                    return Application.Current.Resources["TotalRow"] as Style;
                }
            }
            return Application.Current.Resources["alternatingRowStyle"] as Style;
        }
    }

    public class CustomRowStyleSelector : StyleSelector
    {
        public override Style SelectStyle(object item, DependencyObject container)
        {
            int rowIndex = (item as DataRowBase).RowIndex;
            // For example, with Mid 10, rows 1 and 11 get TotalRow.
            if (rowIndex == 1 || rowIndex == PropGetSet.Mid + 1)
            {
                return Application.Current.Resources["TotalRow"] as Style;
            }
            return Application.Current.Resources["customRowStyle"] as Style;
        }
    }

    public class AlternateRowStyleSelector : StyleSelector
    {
        public override Style SelectStyle(object item, DependencyObject container)
        {
            // Unlike the normal-row selector, this one does not mark row 1; it checks only Mid +
            // 1.
            if ((item as DataRowBase).RowIndex == PropGetSet.Mid + 1)
            {
                return Application.Current.Resources["TotalRow"] as Style;
            }
            return Application.Current.Resources["alternatingRowStyle"] as Style;
        }
    }
}
