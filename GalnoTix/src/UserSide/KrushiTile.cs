using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// A home-page shortcut tile: a coloured block that shows its Content as the caption. The home
    /// page wires each tile's MouseLeftButtonDown to the handler that opens the tile's screen.
    /// </summary>
    public class KrushiTile : Label
    {
        public KrushiTile()
        {
            Width = 140;
            Height = 90;
            Margin = new Thickness(5);
            Background = Brushes.SteelBlue;
            Foreground = Brushes.White;
            FontSize = 14;
            HorizontalContentAlignment = HorizontalAlignment.Center;
            VerticalContentAlignment = VerticalAlignment.Center;
            Cursor = Cursors.Hand;
        }
    }
}
