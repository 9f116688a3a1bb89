// Stand-in for Syncfusion's RibbonWindow (Syncfusion.Tools.Wpf): a window, here a plain WPF Window.
namespace Syncfusion.Windows.Tools.Controls
{
    public class RibbonWindow : System.Windows.Window { }
}
