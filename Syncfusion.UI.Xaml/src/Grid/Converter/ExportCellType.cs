using System;

namespace Syncfusion.UI.Xaml.Grid.Converter
{
    /// <summary>
    /// Type of the cell being exported.
    /// </summary>
    public enum ExportCellType
    {
        /// <summary>
        /// Column header cell.
        /// </summary>
        HeaderCell = 0,
        /// <summary>
        /// Cell of a data record.
        /// </summary>
        RecordCell = 1,
        /// <summary>
        /// Group caption cell.
        /// </summary>
        GroupCaptionCell = 2,
        /// <summary>
        /// Group summary cell.
        /// </summary>
        GroupSummaryCell = 3,
        /// <summary>
        /// Table summary cell.
        /// </summary>
        TableSummaryCell = 4,
        /// <summary>
        /// Table summary cell at the top.
        /// </summary>
        TopTableSummaryCell = 5,
        /// <summary>
        /// Indent cell.
        /// </summary>
        IndentCell = 6,
        /// <summary>
        /// Stacked header cell.
        /// </summary>
        StackedHeaderCell = 7,
        /// <summary>
        /// Frozen unbound row cell.
        /// </summary>
        FrozenUnBoundCell = 8,
        /// <summary>
        /// Top unbound row cell.
        /// </summary>
        TopUnBoundCell = 9,
        /// <summary>
        /// Footer unbound row cell.
        /// </summary>
        FooterUnBoundCell = 10,
        /// <summary>
        /// Bottom unbound row cell.
        /// </summary>
        BottomUnBoundCell = 11,
    }
}
