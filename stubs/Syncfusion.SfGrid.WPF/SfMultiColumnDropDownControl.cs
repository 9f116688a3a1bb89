// Stand-in for Syncfusion's SfMultiColumnDropDownControl (Syncfusion.SfGrid.WPF): a drop-down list, here a ComboBox.
using System.Windows.Controls;

namespace Syncfusion.UI.Xaml.Grid
{
    public class SfMultiColumnDropDownControl : ComboBox { }
}
