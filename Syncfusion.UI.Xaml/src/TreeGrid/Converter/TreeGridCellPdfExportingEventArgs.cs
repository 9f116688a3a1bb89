using System;
using Syncfusion.Pdf.Grid;
using System.Windows;
namespace Syncfusion.UI.Xaml.TreeGrid.Converter
{
    /// <summary>
    /// Represents the method that will handle the CellsExporting event of the <see cref="TreeGridCellPdfExportingEventHandler"/>.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The event data.</param>
    public delegate void TreeGridCellPdfExportingEventHandler(object sender, TreeGridCellPdfExportingEventArgs e);
    /// <summary>
    /// Represents the method that will handle the cell exporting event of Pdf.
    /// </summary>
    public sealed class TreeGridCellPdfExportingEventArgs : Syncfusion.UI.Xaml.Grid.GridHandledEventArgs
    {
        /// <summary>
        /// Initializes a new instance class of <see cref="TreeGridCellPdfExportingEventArgs"/>.
        /// </summary>
        /// <param name="treeGrid">Represents the instance of class <see cref="SfTreeGrid">TreeGrid</see>.</param>
        /// <param name="pdfGridCell">Represents the instance of class <see cref="Syncfusion.Pdf.Grid.PdfGridCell">PdfGridCell</see>.</param>
        /// <param name="exportCellType">Represents the enumeration of type <see cref="TreeGridCellType">TreeGridCellType</see>.</param>
        /// <param name="cellValue">Represents the value of CellValue.</param>
        /// <param name="columnName">Represents the value of ColumnName.</param>
        public TreeGridCellPdfExportingEventArgs(SfTreeGrid treeGrid, PdfGridCell pdfGridCell, TreeGridCellType exportCellType, Object cellValue, string columnName)
            : base(treeGrid)
        {
            // The cell is passed before its value is set, so a handler may change its style or
            // value directly.
            PdfGridCell = pdfGridCell;
            CellType = exportCellType;
            // CellValue is writable: for record cells the converter reads back what the handler
            // leaves here.
            CellValue = cellValue;
            ColumnName = columnName;
        }

        /// <summary>
        /// Current pdfgridcell while exporting.
        /// </summary>
        public PdfGridCell PdfGridCell
        {
            get;
            private set;
        }

        /// <summary>
        /// ExportCellType- HeaderCell or RecordCell.
        /// </summary>
        public TreeGridCellType CellType
        {
            get;
            private set;
        }

        /// <summary>
        /// Value of CellType.
        /// </summary>
        public Object CellValue
        {
            // For header cells this is the header text, falling back to MappingName when
            // HeaderText is null.
            get;
            set;
        }
        /// <summary>
        /// Value of ColumnName.
        /// </summary>
        public string ColumnName
        {
            get;
            private set;
        }
    }
}
