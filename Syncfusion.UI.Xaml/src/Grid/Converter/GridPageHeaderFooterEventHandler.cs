using System;

namespace Syncfusion.UI.Xaml.Grid.Converter
{
    /// <summary>
    /// Represents the method that will handle the Header and footer templating for the exported pdfdocument.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The event data.</param>
    public delegate void PdfHeaderFooterEventHandler(object sender, PdfHeaderFooterEventArgs e);
}
