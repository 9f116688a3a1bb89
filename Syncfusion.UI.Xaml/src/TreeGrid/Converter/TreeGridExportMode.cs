using System;

namespace Syncfusion.UI.Xaml.TreeGrid.Converter
{
    /// <summary>
    /// Defines the formatting of TreeGrid while exporting.
    /// </summary>
    public enum TreeGridExportMode
    {
        /// <summary>
        /// The current DataGrid view data will be exported with its original values.
        /// </summary>
        Text,
        /// <summary>
        /// The current DataGrid view data will be exported with its formatted values.
        /// </summary> 
        Value
    }
}
