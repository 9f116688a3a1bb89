using System;
using Syncfusion.XlsIO;

namespace Syncfusion.UI.Xaml.TreeGrid.Converter
{
    /// <summary>
    /// Represents the method that will handle the CellsExporting event of the <see cref="TreeGridExcelExportingEventHandler"/>.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The event data.</param>
    public delegate void TreeGridExcelExportingEventHandler(object sender, TreeGridExcelExportingEventArgs e);
    /// <summary>
    /// Represents the method that will handle the exporting event of Syncfusion.XlsIO.IWorksheet.
    /// </summary>
    public sealed class TreeGridExcelExportingEventArgs : Syncfusion.UI.Xaml.Grid.GridHandledEventArgs
    {
        /// <summary>
        /// Initializes a new instance class of <see cref="TreeGridExcelExportingEventArgs"/>.
        /// </summary>
        /// <param name="worksheet">Represents the instance of class <see cref="Syncfusion.XlsIO.IWorksheet">Excel Worksheet</see>.</param>
        /// <param name="exportCellType">Represents the enumeration of type <see cref="TreeGridCellType">TreeGridCellType</see>.</param>
        /// <param name="style">Represents the instance of class <see cref="Syncfusion.XlsIO.IStyle">Excel Style</see>.</param>
        /// <param name="treeGrid">Represents the instance of the TreeGrid.</param>
        public TreeGridExcelExportingEventArgs(IWorksheet worksheet, TreeGridCellType exportCellType, IStyle style, object treeGrid)
            : base(treeGrid)
        {
            // WorkSheet is settable, so a handler can swap the target worksheet through the args.
            WorkSheet = worksheet;
            CellType = exportCellType;
            // Style is read-only to handlers but the IStyle object itself can still be modified.
            Style = style;
        }
        /// <summary>
        /// Represents the worksheet ExportCellType of current exporting.
        /// </summary>
        public IWorksheet WorkSheet
        {
            get;
            set;
        }
        /// <summary>
        /// Represents the type of the current ExportCellType of current exporting.
        /// </summary>
        public TreeGridCellType CellType
        {
            get;
            private set;
        }
        /// <summary>
        /// Represents the style of the current style of current exporting.
        /// </summary>
        public IStyle Style
        {
            get;
            private set;
        }
    }
}
