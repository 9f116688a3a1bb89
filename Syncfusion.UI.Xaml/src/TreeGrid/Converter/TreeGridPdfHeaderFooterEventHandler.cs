using System;

namespace Syncfusion.UI.Xaml.TreeGrid.Converter
{
    /// <summary>
    /// Represents the method that will handle the Header and footer templating for the exported pdfdocument.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The event data.</param>
    public delegate void TreeGridPdfHeaderFooterEventHandler(object sender, TreeGridPdfHeaderFooterEventArgs e);
}
