using Syncfusion.UI.Xaml.Grid;
using Syncfusion.XlsIO;
using System;
using System.Linq;

namespace Syncfusion.UI.Xaml.TreeGrid.Converter
{
    /// <summary>
    /// TreeGrid To Excel Conversion
    /// </summary>
    public class TreeGridToExcelConverter
    {
        /// <summary>
        /// Whether the exporting event left the header and record styles to be applied.
        /// </summary>
        bool styleHeaders, styleRecords;
        protected Syncfusion.Data.IPropertyAccessProvider PropertyAccessProvider;

        /// <summary>
        /// Exports the TreeGrid data to the first worksheet of a new workbook of the version the options name.
        /// </summary>
        /// <param name="treeGrid">Data will be exported from <see cref="SfTreeGrid"/>.</param>
        /// <param name="excelExportingOptions">Options used for converting.</param>
        /// <returns>ExcelEngine that holds the workbook.</returns>
        public virtual ExcelEngine ExportToExcel(SfTreeGrid treeGrid, TreeGridExcelExportingOptions excelExportingOptions)
        {
            var excelEngine = new ExcelEngine();
            IWorkbook workbook = excelEngine.Excel.Workbooks.Create();
            workbook.Version = excelExportingOptions.ExcelVersion;
            ExportToExcel(treeGrid, workbook, excelExportingOptions);
            return excelEngine;
        }

        /// <summary>
        /// Exports the TreeGrid data to the first worksheet of the given workbook.
        /// </summary>
        public virtual void ExportToExcel(SfTreeGrid treeGrid, IWorkbook workbook, TreeGridExcelExportingOptions excelExportingOptions)
        {
            ExportToExcel(treeGrid, workbook.Worksheets[0], excelExportingOptions);
        }

        /// <summary>
        /// Exports the TreeGrid data to the given worksheet: a header row, then one row per node in tree order
        /// (parents before their children), starting at ExcelStartRowIndex / ExcelStartColumnIndex.
        /// </summary>
        /// <remarks>
        /// Columns are rebuilt from the grid's columns minus ExcludeColumns, and the header and record styles are made
        /// anew, on every export.
        /// </remarks>
        public virtual void ExportToExcel(SfTreeGrid treeGrid, IWorksheet worksheet, TreeGridExcelExportingOptions excelExportingOptions)
        {
            PropertyAccessProvider = treeGrid.View.GetPropertyAccessProvider();
            excelExportingOptions.Columns = treeGrid.Columns.Where(column => !excelExportingOptions.ExcludeColumns.Contains(column.MappingName)).Select(column => column.MappingName).ToList();
            worksheet.IsGridLinesVisible = excelExportingOptions.IsGridLinesVisible;
            excelExportingOptions.HeaderCellStyle = worksheet.Workbook.CreateStyle();
            excelExportingOptions.HeaderCellStyle.Bold = true;
            excelExportingOptions.HeaderCellStyle.Color = System.Drawing.Color.LightGray;
            excelExportingOptions.RecordCellStyle = worksheet.Workbook.CreateStyle();
            if (excelExportingOptions.Columns.Count <= 0)
                return;
            // The exporting event may change a style before it is used, or mark it handled to leave those cells
            // unstyled.
            styleHeaders = RaiseExporting(treeGrid, worksheet, TreeGridCellType.HeaderCell, excelExportingOptions.HeaderCellStyle, excelExportingOptions);
            styleRecords = RaiseExporting(treeGrid, worksheet, TreeGridCellType.RecordCell, excelExportingOptions.RecordCellStyle, excelExportingOptions);
            ExportHeadersToExcel(treeGrid, worksheet, excelExportingOptions);
            int rowIndex = excelExportingOptions.ExcelStartRowIndex + 1;
            ExportNodesToExcel(treeGrid, treeGrid.View.Nodes.RootNodes, worksheet, excelExportingOptions, ref rowIndex);
        }

        /// <summary>
        /// Writes the header text of each exported column and sets the column widths.
        /// </summary>
        protected virtual void ExportHeadersToExcel(SfTreeGrid treeGrid, IWorksheet worksheet, TreeGridExcelExportingOptions excelExportingOptions)
        {
            int rowIndex = excelExportingOptions.ExcelStartRowIndex;
            int columnIndex = excelExportingOptions.ExcelStartColumnIndex;
            worksheet.SetRowHeightInPixels(rowIndex, excelExportingOptions.DefaultRowHeight);
            foreach (string mappingName in excelExportingOptions.Columns)
            {
                var column = treeGrid.Columns[mappingName];
                var args = RaiseCellExporting(treeGrid, worksheet[rowIndex, columnIndex], TreeGridCellType.HeaderCell, column.HeaderText ?? column.MappingName, null, mappingName, excelExportingOptions);
                if (!args.Handled)
                {
                    args.Range.Value = args.CellValue;
                    if (styleHeaders)
                        args.Range.CellStyle = excelExportingOptions.HeaderCellStyle;
                }

                // The on-screen width is used only while the column is shown; otherwise the default width applies.
                bool gridWidth = excelExportingOptions.ExportColumnWidth && !double.IsNaN(column.ActualWidth);
                worksheet.SetColumnWidthInPixels(columnIndex, gridWidth ? column.ActualWidth : excelExportingOptions.DefaultColumnWidth);
                columnIndex++;
            }
        }

        /// <summary>
        /// Writes the nodes and, below each, its children. With NodeExpandMode.Default only the children of nodes
        /// expanded in the tree are written; with outlining, each node's descendants form one row group, folded for
        /// NodeExpandMode.CollapseAll.
        /// </summary>
        protected virtual void ExportNodesToExcel(SfTreeGrid treeGrid, TreeNodes nodes, IWorksheet worksheet, TreeGridExcelExportingOptions excelExportingOptions, ref int rowIndex)
        {
            foreach (var node in nodes)
            {
                ExportNodeToExcel(treeGrid, node, worksheet, excelExportingOptions, rowIndex++);
                if (excelExportingOptions.NodeExpandMode == NodeExpandMode.Default && !node.IsExpanded)
                    continue;
                node.PopulateChildNodes();
                if (!node.HasChildNodes)
                    continue;
                int firstChildRow = rowIndex;
                ExportNodesToExcel(treeGrid, node.ChildNodes, worksheet, excelExportingOptions, ref rowIndex);
                if (excelExportingOptions.AllowOutliningGroups)
                    worksheet.GroupRows(firstChildRow, rowIndex - 1, excelExportingOptions.NodeExpandMode == NodeExpandMode.CollapseAll);
            }
        }

        /// <summary>
        /// Writes one node as a row. With AllowIndentColumn the first column is indented by the node's level.
        /// </summary>
        protected virtual void ExportNodeToExcel(SfTreeGrid treeGrid, TreeNode node, IWorksheet worksheet, TreeGridExcelExportingOptions excelExportingOptions, int rowIndex)
        {
            int columnIndex = excelExportingOptions.ExcelStartColumnIndex;
            worksheet.SetRowHeightInPixels(rowIndex, excelExportingOptions.DefaultRowHeight);
            foreach (string mappingName in excelExportingOptions.Columns)
            {
                var column = treeGrid.Columns[mappingName];
                var args = RaiseCellExporting(treeGrid, worksheet[rowIndex, columnIndex], TreeGridCellType.RecordCell, GetCellValue(node, mappingName, excelExportingOptions.TreeGridExportMode), node, mappingName, excelExportingOptions);
                if (!args.Handled)
                {
                    // The handler may have switched the export mode, so the value is read again in that mode.
                    var cellValue = GetCellValue(node, mappingName, args.ExportMode);
                    args.Range.Value = cellValue;
                    if (styleRecords)
                        args.Range.CellStyle = excelExportingOptions.RecordCellStyle;
                    if (excelExportingOptions.AllowIndentColumn && columnIndex == excelExportingOptions.ExcelStartColumnIndex)
                        args.Range.IndentLevel = node.Level;
                    if (column is TreeGridHyperlinkColumn && excelExportingOptions.CanExportHyperLink && cellValue != null)
                        args.Range.Hyperlink = cellValue.ToString();
                }

                columnIndex++;
            }
        }

        /// <summary>
        /// Value mode gives the property's own value (numbers stay numbers in Excel); Text mode gives its display text.
        /// </summary>
        object GetCellValue(TreeNode node, string mappingName, TreeGridExportMode exportMode)
        {
            return exportMode == TreeGridExportMode.Text
                ? PropertyAccessProvider.GetFormattedValue(node.Item, mappingName)
                : PropertyAccessProvider.GetValue(node.Item, mappingName);
        }

        /// <summary>
        /// Raises ExportingEventHandler for the header or record cells; returns false when the handler handled it.
        /// </summary>
        bool RaiseExporting(SfTreeGrid treeGrid, IWorksheet worksheet, TreeGridCellType cellType, IStyle style, TreeGridExcelExportingOptions excelExportingOptions)
        {
            var handler = excelExportingOptions.ExportingEventHandler;
            if (handler == null)
                return true;
            var args = new TreeGridExcelExportingEventArgs(worksheet, cellType, style, treeGrid);
            handler(treeGrid, args);
            return !args.Handled;
        }

        /// <summary>
        /// Raises CellsExportingEventHandler for one cell; the returned args carry the range and mode to use.
        /// </summary>
        TreeGridCellExcelExportingEventArgs RaiseCellExporting(SfTreeGrid treeGrid, IRange range, TreeGridCellType cellType, object cellValue, TreeNode node, string mappingName, TreeGridExcelExportingOptions excelExportingOptions)
        {
            var args = new TreeGridCellExcelExportingEventArgs(range, cellType, cellValue, node, mappingName, treeGrid, excelExportingOptions.TreeGridExportMode);
            excelExportingOptions.CellsExportingEventHandler?.Invoke(treeGrid, args);
            return args;
        }
    }
}
