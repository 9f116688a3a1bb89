using System;
using Syncfusion.XlsIO;

namespace Syncfusion.UI.Xaml.TreeGrid.Converter
{
    /// <summary>
    /// Represents the method that will handle the CellsExporting event of the <see cref="TreeGridCellExcelExportingEventHandler"/>.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The event data.</param>
    public delegate void TreeGridCellExcelExportingEventHandler(object sender, TreeGridCellExcelExportingEventArgs e);

    /// <summary>
    /// Represents the method that will handle the cell exporting event of Excel.
    /// </summary>
    public sealed class TreeGridCellExcelExportingEventArgs : Syncfusion.UI.Xaml.Grid.GridHandledEventArgs
    {
        /// <summary>
        /// Initializes a new instance class of <see cref="TreeGridCellExcelExportingEventArgs"/>.
        /// </summary>
        /// <param name="exportRange">Represents the instance of class <see cref="Syncfusion.XlsIO.IRange">Excel Range</see>.</param>
        /// <param name="exportCellType">Represents the enumeration of type <see cref="TreeGridCellType">TreeGridCellType</see>.</param>
        /// <param name="cellValue">Represents the instance of the CellValue.</param>
        /// <param name="exportNode">Represents the instance of the TreeNode.</param>
        /// <param name="columnName">Represents the instance of the ColumnName.</param>
        /// <param name="treeGrid">Represents the instance of the TreeGrid.</param>
        /// <param name="exportMode">Represents the export mode.</param>
        public TreeGridCellExcelExportingEventArgs(IRange exportRange, TreeGridCellType exportCellType, Object cellValue, object exportNode, string columnName, object treeGrid, TreeGridExportMode exportMode)
            : base(treeGrid)
        {
            // Node is typed as object and has to be cast by the handler.
            CellType = exportCellType;
            Range = exportRange;
            // CellValue has a private setter, so handlers cannot replace the value through it;
            // Range and ExportMode are writable.
            CellValue = cellValue;
            Node = exportNode;
            ColumnName = columnName;
            ExportMode = exportMode;
        }

        /// <summary>
        /// Current exportcell type while exporting.
        /// </summary>
        public TreeGridCellType CellType
        {
            get;
            private set;
        }

        /// <summary>
        /// Current range of excel exporting.
        /// </summary>
        public IRange Range
        {
            get;
            set;
        }

        /// <summary>
        /// Current value(CellValue) of excel exporting.
        /// </summary>
        public Object CellValue
        {
            get;
            private set;
        }
        /// <summary>
        /// Current row of excel exporting.
        /// </summary>
        public object Node
        {
            get;
            private set;
        }

        /// <summary>
        /// Current value(ColumnName) of excel exporting.
        /// </summary>
        public string ColumnName
        {
            get;
            private set;
        }

        /// <summary>
        /// The export mode in effect for this cell; it can be set by the handler.
        /// </summary>
        public TreeGridExportMode ExportMode
        {
            get; set;
        }
    }
}
