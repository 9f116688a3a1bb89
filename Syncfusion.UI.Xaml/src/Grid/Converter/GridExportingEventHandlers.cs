using System;

namespace Syncfusion.UI.Xaml.Grid.Converter
{
    /// <summary>
    /// Represents the method that will handle the child grid exporting event of Pdf.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The event data.</param>
    public delegate void ChildGridPdfExportingEventhandler(object sender, ChildGridPdfExportingEventArgs e);

    /// <summary>
    /// Represents the method that will handle the cell exporting event of Excel.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The event data.</param>
    public delegate void GridCellExcelExportingEventHandler(object sender, GridCellExcelExportingEventArgs e);

    /// <summary>
    /// Represents the method that will handle the cell exporting event of Pdf.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The event data.</param>
    public delegate void GridCellPdfExportingEventhandler(object sender, GridCellPdfExportingEventArgs e);

    /// <summary>
    /// Represents the method that will handle the child grid exporting event.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The event data.</param>
    public delegate void GridChildExportingEventHandler(object sender, GridChildExportingEventArgs e);

    /// <summary>
    /// Represents the method that will handle the exporting event of Excel.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The event data.</param>
    public delegate void GridExcelExportingEventhandler(object sender, GridExcelExportingEventArgs e);

    /// <summary>
    /// Represents the method that will handle the exporting event of Pdf.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The event data.</param>
    public delegate void GridPdfExportingEventhandler(object sender, GridPdfExportingEventArgs e);
}
