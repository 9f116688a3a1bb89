using System;

namespace Syncfusion.UI.Xaml.Grid.Converter
{
    /// <summary>
    /// Defines the formatting of the grid while exporting.
    /// </summary>
    public enum ExportMode
    {
        /// <summary>
        /// The data will be exported as text.
        /// </summary>
        Text = 0,
        /// <summary>
        /// The data will be exported as value.
        /// </summary>
        Value = 1,
    }

    /// <summary>
    /// Defines how the pages of the grid are exported to Excel.
    /// </summary>
    public enum ExportPageOptions
    {
        /// <summary>
        /// All pages are exported to a single worksheet.
        /// </summary>
        ExportToSingleSheet = 0,
        /// <summary>
        /// Each page is exported to a different worksheet.
        /// </summary>
        ExportToDifferentSheets = 1,
    }
}
