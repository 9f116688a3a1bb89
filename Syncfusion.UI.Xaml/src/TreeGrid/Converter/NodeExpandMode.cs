namespace Syncfusion.UI.Xaml.TreeGrid.Converter
{
    /// <summary>
    /// Determines, whether all nodes are expanded or collapsed while exporting.
    /// </summary>
    public enum NodeExpandMode
    {
        /// <summary>
        /// All nodes will be taken as it is for export.
        /// </summary>
        Default,
        /// <summary>
        /// All nodes will be expanded for export.
        /// </summary>
        ExpandAll,
        /// <summary>
        /// All nodes will be collapsed for export.
        /// </summary>
        CollapseAll,
    }
}
