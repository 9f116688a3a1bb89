/*
 * Two Syncfusion grid row style selectors look up styles in application resources: a row whose
 * vw_account_report Name is "Total" gets "TotalRow", and any other row gets the plain or
 * alternating style, depending on which selector the grid uses.
 */
using Syncfusion.UI.Xaml.Grid;
using System.Windows;
using System.Windows.Controls;

namespace GalnoTix.UserSide
{
    public class CustomRowStyleSelector : StyleSelector
    {
        public override Style SelectStyle(object item, DependencyObject container)
        {
            // The string comparison is exact and case-sensitive, so "total" gets the ordinary row
            // style.
            if (((item as DataRowBase).RowData as vw_account_report).Name == "Total")
            {
                return Application.Current.Resources["TotalRow"] as Style;
            }
            else
            {
                return Application.Current.Resources["customRowStyle"] as Style;
            }
        }
    }

    public class AlternateRowStyleSelector : StyleSelector
    {
        public override Style SelectStyle(object item, DependencyObject container)
        {
            // Runs the same Total test first, so Total rows keep the same look on alternating
            // rows.
            if (((item as DataRowBase).RowData as vw_account_report).Name == "Total")
            {
                return Application.Current.Resources["TotalRow"] as Style;
            }
            else
            {
                return Application.Current.Resources["alternatingRowStyle"] as Style;
            }
        }
    } 
}
