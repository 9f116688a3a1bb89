using System;

namespace Syncfusion.UI.Xaml.TreeGrid.Converter
{
    /// <summary>
    /// Type of Cell
    /// </summary>
    public enum TreeGridCellType
    {
        /// <summary>
        /// Column header cell.
        /// </summary>
        HeaderCell = 0,
       /// <summary>
        /// Collection of rows containing data.
        /// </summary>
        RecordCell = 1,
    }
}
