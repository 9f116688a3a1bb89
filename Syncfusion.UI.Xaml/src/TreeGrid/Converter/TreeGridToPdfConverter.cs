using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf.Grid;
using Syncfusion.Pdf.Interactive;
using Syncfusion.UI.Xaml.Grid;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Syncfusion.UI.Xaml.TreeGrid.Converter
{
    /// <summary>
    /// TreeGrid To Pdf Conversion
    /// </summary>
    public class TreeGridToPdfConverter
    {
        /// <summary>
        /// Deepest child level found by GetMaxLevel. It is never reset, so reusing one converter
        /// can keep a larger value from an earlier export.
        /// </summary>
        int maxlevel;
        protected Syncfusion.Data.IPropertyAccessProvider PropertyAccessProvider;

        /// <summary>
        /// Exports the TreeGrid data to a new PDF document with the specified <see cref="TreeGridPdfExportingOptions"/>.
        /// </summary>
        /// <example>
        /// This example demonstrates how to export the TreeGrid data to a new PDF document.
        /// <code language="c#">
        ///        <![CDATA[ 
        /// TreeGridPdfExportingOptions exportingOptions = new TreeGridPdfExportingOptions();
        /// TreeGridToPdfConverter pdfConverter = new TreeGridToPdfConverter();
        /// 
        /// PdfDocument pdfDocument = new PdfDocument();
        /// // Add a page to the document.
        /// PdfPage pdfPage = pdfDocument.Pages.Add();
        /// // Create a PdfGrid.
        /// PdfGrid pdfGrid = pdfConverter.ExportToPdfGrid(treeGrid, exportingOptions);
        /// // Draw the PDF grid and get the result.
        /// pdfGrid.Draw(pdfPage, new System.Drawing.PointF());
        /// pdfConverter = null;
        ///        ]]>
        /// </code>
        /// </example>
        /// <param name="treeGrid">Data will be exported from <see cref="SfTreeGrid"/>.</param>
        /// <param name="pdfExportingOptions">Options used for converting.</param>
        /// <returns>Pdf Document that contains exported data <see cref="PdfDocument"/>.</returns>
        public virtual PdfDocument ExportToPdf(SfTreeGrid treeGrid, TreeGridPdfExportingOptions pdfExportingOptions)
        {
            PdfDocument pdfDoc = new PdfDocument();
            // A page is added before the grid is built, so the header/footer handler gets a real
            // page and document template to draw on.
            PdfPage pdfPage = pdfDoc.Pages.Add();
            PdfGrid pdfGrid = ExportToPdfGrid(treeGrid, pdfExportingOptions);
            var pdfPageHeaderFooterEventHandler = pdfExportingOptions.PageHeaderFooterEventHandler;
            if (pdfPageHeaderFooterEventHandler != null)
            {
                TreeGridPdfHeaderFooterEventArgs pageHeaderFooterEventArgs = new TreeGridPdfHeaderFooterEventArgs(treeGrid, pdfPage, pdfDoc.Template);
                // The handler runs before Draw, so any header or footer it sets on the template
                // already applies to the pages pagination creates.
                pdfPageHeaderFooterEventHandler(pdfDoc, pageHeaderFooterEventArgs);
            }

            pdfGrid.Draw(pdfPage, new System.Drawing.PointF(), pdfExportingOptions.PdfGridLayoutFormat);
            return pdfDoc;
        }
        /// <summary>
        /// Used to get maximumlevel
        /// </summary>
        /// <param name="nodes">RowGeneratorItem values.</param>
        protected virtual void GetMaxLevel(TreeNodes nodes)
        {
            foreach (var node in nodes)
            {
                if (node.HasChildNodes)
                {
                    // Children are populated before recursing; otherwise ChildNodes may be empty
                    // and the depth would be undercounted.
                    node.PopulateChildNodes();
                    // A node at level L with children yields depth L+1; e.g. one root with a child
                    // and grandchild gives maxlevel 2.
                    if (maxlevel < node.Level + 1)
                        maxlevel = node.Level + 1;
                    this.GetMaxLevel(node.ChildNodes);
                }
            }
        }
        /// <summary>
        /// Exports the TreeGrid data to a PdfGrid with given <see cref="TreeGridPdfExportingOptions"/>.
        /// </summary>
        /// <example>
        /// This example demonstrates how to export the TreeGrid data to a PdfGrid.
        /// <code language="c#">
        ///        <![CDATA[ 
        /// TreeGridPdfExportingOptions exportingOptions = new TreeGridPdfExportingOptions();
        /// TreeGridToPdfConverter pdfConverter = new TreeGridToPdfConverter();
        /// 
        /// PdfDocument pdfDocument = new PdfDocument();
        /// // Add a page to the document.
        /// PdfPage pdfPage = pdfDocument.Pages.Add();
        /// // Create a PdfGrid.
        /// PdfGrid pdfGrid = pdfConverter.ExportToPdfGrid(treeGrid, exportingOptions);
        /// // Draw the PDF grid and get the result.
        /// pdfGrid.Draw(pdfPage, new System.Drawing.PointF());
        /// pdfConverter = null;
        ///        ]]>
        /// </code>
        /// </example>
        /// <param name="treeGrid">Data will be exported from <see cref="SfTreeGrid"/>.</param>
        /// <param name="pdfExportingOptions">Options used for converting.<see cref="TreeGridPdfExportingOptions"/>.</param>
        /// <returns>PdfGrid with exported data <see cref="PdfGrid"/>.</returns>
        /// <remarks>
        /// <para>The TreeGridControl.View.Nodes is a <see cref="TreeNodes"/> will be exported by passing TreeGridControl. The data will be exported from TreeGridControl <see cref="SfTreeGrid"/>to Pdf Grid that contains all the columns and rows present in the view.</para>
        /// </remarks>
        public virtual PdfGrid ExportToPdfGrid(SfTreeGrid treeGrid, TreeGridPdfExportingOptions pdfExportingOptions)
        {
            PdfGrid pdfGrid = new PdfGrid();
            PropertyAccessProvider = treeGrid.View.GetPropertyAccessProvider();
            // AllowHorizontalOverflow is set on the options' style object itself, so the change
            // persists on the options after export. If PdfGridStyle is null this line throws
            // before the null check below.
            if (!pdfExportingOptions.FitAllColumnsInOnePage)
                pdfExportingOptions.PdfGridStyle.AllowHorizontalOverflow = true;

            if (pdfExportingOptions.PdfGridStyle != null)
                pdfGrid.Style = pdfExportingOptions.PdfGridStyle;

           
            var nodes = treeGrid.View.Nodes.RootNodes;
            // Columns keep grid order and are identified by MappingName; with nothing left after
            // exclusions an empty grid is returned with no headers.
            pdfExportingOptions.Columns = treeGrid.Columns.Where(column => !pdfExportingOptions.ExcludeColumns.Contains(column.MappingName)).Select(column => column.MappingName).ToList();
            if (pdfExportingOptions.Columns.Count <= 0)
                return pdfGrid;
            if (pdfExportingOptions.RepeatHeaders)
                pdfGrid.RepeatHeader = true;
            // Columns must exist before headers and rows are added, because those index into
            // pdfGrid.Columns.
            CreateColumnsForPdfGrid(treeGrid, nodes, pdfGrid, pdfExportingOptions);
            ExportHeadersToPdf(treeGrid, pdfGrid, pdfExportingOptions);
            ExportNodesToPdf(treeGrid, nodes, pdfGrid, pdfExportingOptions);
            return pdfGrid;
        }
        /// <summary>
        /// To create columns for PdfGrid
        /// </summary>
        /// <param name="treeGrid">The instance of <see cref="SfTreeGrid"/></param>
        /// <param name="nodes">TreeNodes to be exported</param>
        /// <param name="pdfGrid">The instance of <see cref="PdfGrid"/></param>
        /// <param name="pdfExportingOptions">Options used for converting<see cref="TreeGridPdfExportingOptions"/></param>
        private void CreateColumnsForPdfGrid(SfTreeGrid treeGrid, TreeNodes nodes, PdfGrid pdfGrid, TreeGridPdfExportingOptions pdfExportingOptions)
        {
            if (pdfExportingOptions.AllowIndentColumn)
            {
                GetMaxLevel(nodes);
                // One narrow column per indent level comes before the data columns; e.g. 3 data
                // columns and maxlevel 2 give 5 columns, the first two 14 points wide.
                pdfGrid.Columns.Add(pdfExportingOptions.Columns.Count + maxlevel);
                for (int i = maxlevel, colCount = 0; colCount < i; colCount++)
                    pdfGrid.Columns[colCount].Width = 14;
            }
            else
            {
                pdfGrid.Columns.Add(pdfExportingOptions.Columns.Count);
            }

            // Widths copied from the grid apply only when neither automatic sizing nor
            // fit-to-one-page is requested.
            if (!pdfExportingOptions.AutoColumnWidth && !pdfExportingOptions.FitAllColumnsInOnePage)
                SetColumnWidth(treeGrid, pdfGrid, pdfExportingOptions);
        }
        /// <summary>
        /// Export the indentcolumn to PDfGrid.
        /// </summary>
        /// <param name="node">The instance of <see cref="TreeNode"/></param>
        /// <param name="row">The instance of <see cref="PdfGridRow"/></param>
        /// <param name="pdfGrid">The instance of <see cref="PdfGrid"/></param>
        /// <param name="pdfExportingOptions">Options used for converting<see cref="TreeGridPdfExportingOptions"/></param>
        private void ExportIndentColumns(TreeNode node, PdfGridRow row, PdfGrid pdfGrid, TreeGridPdfExportingOptions pdfExportingOptions)
        {
            // The value cell moves left to the node's level and spans the rest of the indent area
            // plus the first data column; e.g. maxlevel 2, level 1 spans 2 - 1 + 1 = 2 columns,
            // level 0 spans 3.
            if (node.Level > 0)
                row.Cells[node.Level].ColumnSpan = maxlevel - (node.Level) + 1;
            else
                row.Cells[node.Level].ColumnSpan = maxlevel + 1;
            if (pdfExportingOptions.RecordCellStyle != null)
                row.Cells[node.Level].Style = pdfExportingOptions.RecordCellStyle;
            // The first data column always sits at index maxlevel; its value is copied into the
            // spanning cell so it shows at the node's indent.
            row.Cells[node.Level].Value = row.Cells[maxlevel].Value;
        }
        /// <summary>
        /// Set Row height
        /// </summary>
        /// <param name="treeGrid">The instance of <see cref="SfTreeGrid"/></param>
        /// <param name="row">The instance of <see cref="PdfGridRow"/></param>
        /// <param name="pdfExportingOptions">Options used for converting<see cref="TreeGridPdfExportingOptions"/></param>
        protected virtual void ExportRowHeight(SfTreeGrid treeGrid, PdfGridRow row, TreeGridPdfExportingOptions pdfExportingOptions)
        {
            if (!pdfExportingOptions.AutoRowHeight)
                row.Height = (float)(treeGrid.RowHeight / 1.4);
        }
        /// <summary>
        /// Set column Width.
        /// </summary>
        /// <param name="treeGrid">The instance of <see cref="SfTreeGrid"/></param>
        /// <param name="pdfGrid">The instance of <see cref="PdfGrid"/></param>
        /// <param name="pdfExportingOptions">Options used for converting<see cref="TreeGridPdfExportingOptions"/></param>
        protected virtual void SetColumnWidth(SfTreeGrid treeGrid, PdfGrid pdfGrid, TreeGridPdfExportingOptions pdfExportingOptions)
        {
            // Data columns start after the indent columns, so the index is offset by maxlevel when
            // indenting.
            int colIndex = pdfExportingOptions.AllowIndentColumn ? maxlevel : 0;
            foreach (string columnName in pdfExportingOptions.Columns)
            {
                if (!double.IsNaN(treeGrid.Columns[columnName].ActualWidth))
                {
                    var col = treeGrid.Columns[columnName];
                    // Grid width is divided by 1.5 to get points; e.g. 150 becomes 100. A NaN
                    // width leaves the PDF column at its default.
                    float width = (float)(col.ActualWidth / 1.5);
                    pdfGrid.Columns[colIndex].Width = width;
                }

                // The index advances even when no width was set, keeping the remaining columns
                // lined up.
                colIndex++;
            }
        }
        /// <summary>
        /// Used to export Nodes.
        /// </summary>
        /// <param name="nodes">RowGeneratorItem values.</param>
        /// <param name="treeGrid">The instance of <see cref="SfTreeGrid"/></param>
        /// <param name="pdfGrid">The instance of <see cref="PdfGrid"/></param>
        /// <param name="pdfExportingOptions">Options used for converting<see cref="TreeGridPdfExportingOptions"/></param>
        protected virtual void ExportNodesToPdf(SfTreeGrid treeGrid, TreeNodes nodes, PdfGrid pdfGrid, TreeGridPdfExportingOptions pdfExportingOptions)
        {
            int count = nodes.Count;
            for (int rowIndex = 0; rowIndex < count; rowIndex++)
            {
                var node = nodes[rowIndex];
                // Each parent is written before its children, so rows come out depth-first in tree
                // order.
                if (node.HasChildNodes)
                    node.PopulateChildNodes();
                this.ExportNodeToPdf(treeGrid, node, pdfGrid, pdfExportingOptions);
                if (node.HasChildNodes)
                    this.ExportNodesToPdf(treeGrid, node.ChildNodes, pdfGrid, pdfExportingOptions);
            }
        }
        /// <summary>
        /// Used to export a node as a row to PDF.
        /// </summary>
        /// <param name="node">An object of RowGeneratorItem.</param>
        /// <param name="treeGrid">The instance of <see cref="SfTreeGrid"/></param>
        /// <param name="pdfGrid">The instance of <see cref="PdfGrid"/></param>
        /// <param name="pdfExportingOptions">Options used for converting<see cref="TreeGridPdfExportingOptions"/></param>
        protected void ExportNodeToPdf(SfTreeGrid treeGrid, TreeNode node, PdfGrid pdfGrid, TreeGridPdfExportingOptions pdfExportingOptions)
        {
            var exportColumns = pdfExportingOptions.Columns;
            int pdfGridColumnIndex;
            var currentRow = pdfGrid.Rows.Add();
            ExportRowHeight(treeGrid, currentRow, pdfExportingOptions);
            if (pdfExportingOptions.AllowIndentColumn)
            {
                if (node.Level != 0)
                {
                    // Leading indent cells for child rows get transparent borders and are merged
                    // into one span of node.Level columns.
                    currentRow.Cells[0].Style.Borders.All = new PdfPen(PdfBrushes.Transparent);
                    currentRow.Cells[0].ColumnSpan = node.Level;
                }

                pdfGridColumnIndex = maxlevel;
            }
            else
            {
                pdfGridColumnIndex = 0;
            }

            foreach (string column in exportColumns)
            {
                TreeGridColumn gridColumn = treeGrid.Columns[column];
                PdfGridCell pdfGridCell = currentRow.Cells[pdfGridColumnIndex];
                ExportCellToPdf(treeGrid, node, gridColumn, pdfGridCell, pdfExportingOptions);
                pdfGridColumnIndex++;
            }

            // Runs after the data cells are filled, since it copies the first data cell's value
            // into the indent span.
            if (pdfExportingOptions.AllowIndentColumn)
                ExportIndentColumns(node, currentRow, pdfGrid, pdfExportingOptions);
        }
        /// <summary>
        /// Used to export the pdf cell.
        /// </summary>
        /// <param name="node">The instance of <see cref="TreeNode"/></param>
        /// <param name="column">The instance of <see cref="TreeGridColumn"/></param>
        /// <param name="treeGrid">The instance of <see cref="SfTreeGrid"/></param>
        /// <param name="pdfGridCell">The instance of <see cref="PdfGridCell"/></param>
        /// <param name="pdfExportingOptions">Options used for converting<see cref="TreeGridPdfExportingOptions"/></param>
        protected void ExportCellToPdf(SfTreeGrid treeGrid, TreeNode node, TreeGridColumn column, PdfGridCell pdfGridCell, TreeGridPdfExportingOptions pdfExportingOptions)
        {
            // Each cell gets the shared record style object; the hyperlink branch clones it before
            // changing it so other cells stay untouched.
            if (pdfExportingOptions.RecordCellStyle != null)
                pdfGridCell.Style = pdfExportingOptions.RecordCellStyle;

            Object cellValue = null;
            if (pdfExportingOptions.ExportFormat)
                cellValue = PropertyAccessProvider.GetFormattedValue(node.Item, column.MappingName);
            else
                cellValue = PropertyAccessProvider.GetValue(node.Item, column.MappingName);
            TreeGridCellPdfExportingEventHandler handler = pdfExportingOptions.CellsExportingEventHandler;
            if (handler != null)
            {
                var args = new TreeGridCellPdfExportingEventArgs(treeGrid, pdfGridCell, TreeGridCellType.RecordCell, cellValue, column.MappingName);
                handler(treeGrid, args);
                // A handled event leaves the cell as the handler set it; the value and any
                // hyperlink styling are skipped.
                if (args.Handled)
                    return;
                cellValue = args.CellValue;
            }
            if (column is TreeGridHyperlinkColumn && pdfExportingOptions.CanExportHyperLink)
            {
                var pdfTextWebLink = new PdfTextWebLink();
                var displayBinding = column.DisplayBinding as System.Windows.Data.Binding;
                var valueBinding = column.ValueBinding as System.Windows.Data.Binding;
                // With different display and value paths, the text comes from the cell value and
                // the URL from the formatted value of MappingName.
                if (displayBinding.Path != valueBinding.Path)
                {
                    pdfTextWebLink.Text = cellValue != null ? cellValue.ToString() : string.Empty;
                    var bindingValue = PropertyAccessProvider.GetFormattedValue(node.Item, column.MappingName);
                    if (bindingValue != null)
                        pdfTextWebLink.Url = bindingValue.ToString();
                }
                else
                {
                    pdfTextWebLink.Text = cellValue != null ? cellValue.ToString() : string.Empty;
                    pdfTextWebLink.Url = cellValue != null ? cellValue.ToString() : string.Empty;
                }

                // Cloning keeps the blue underlined link styling off the shared record style.
                pdfGridCell.Style = pdfGridCell.Style != null ? pdfGridCell.Style.Clone() as PdfGridCellStyle : new PdfGridCellStyle();
                pdfGridCell.Style.TextBrush = PdfBrushes.Blue;
                var font = new System.Drawing.Font("Segoe UI", 9, System.Drawing.FontStyle.Underline);
                pdfGridCell.Style.Font = new PdfTrueTypeFont(font);
                pdfGridCell.Value = cellValue != null ? cellValue.ToString() : string.Empty;
            }
            else
            {
                pdfGridCell.Value = cellValue != null ? cellValue.ToString() : string.Empty;
            }
        }
        /// <summary>
        /// Used to export the column header to pdf.
        /// </summary>
        /// <param name="treeGrid">The instance of <see cref="SfTreeGrid"/></param>
        /// <param name="pdfGrid">The instance of <see cref="PdfGrid"/></param>
        /// <param name="pdfExportingOptions">Options used for converting<see cref="TreeGridPdfExportingOptions"/></param>
        protected virtual void ExportHeadersToPdf(SfTreeGrid treeGrid, PdfGrid pdfGrid, TreeGridPdfExportingOptions pdfExportingOptions)
        {
            List<string> visibleColumns = pdfExportingOptions.Columns;
            int rows = 1;
            int colIndex = -1;
            if (pdfExportingOptions.AllowIndentColumn)
                colIndex = maxlevel;
            else
                colIndex = 0;
            int columnIndex = colIndex;
            pdfGrid.Headers.Add(rows);
            for (int index = 0; index < rows; index++)
            {
                PdfGridRow headerrow = pdfGrid.Headers[index];
                if (!pdfExportingOptions.AutoRowHeight)
                    headerrow.Height = (float)(treeGrid.RowHeight / 1.38);

                // With indent columns, the first header cell spans the indent area plus the first
                // data column, e.g. maxlevel 2 spans 3.
                if (columnIndex != 0)
                {
                    headerrow.Cells[0].ColumnSpan = columnIndex + 1;
                }

                if (pdfExportingOptions.HeaderCellStyle != null)
                    headerrow.ApplyStyle(pdfExportingOptions.HeaderCellStyle);
                foreach (string column in visibleColumns)
                {
                    TreeGridColumn visibleColumn = treeGrid.Columns[column];
                    // The first header goes to cell 0 so it sits in the spanning cell; the rest
                    // use their own index.
                    int cellIndex = columnIndex == colIndex ? 0 : columnIndex;
                    PdfGridCell pdfGridCell = pdfGrid.Headers[index].Cells[cellIndex];
                    string headerText = visibleColumn.HeaderText ?? visibleColumn.MappingName;
                    var handler = pdfExportingOptions.CellsExportingEventHandler;
                    if (handler != null)
                    {
                        var args = new TreeGridCellPdfExportingEventArgs(treeGrid, pdfGridCell, TreeGridCellType.HeaderCell, headerText, visibleColumn.MappingName);
                        handler(treeGrid, args);
                        // CellValue is read before Handled is checked; a null value leaves the
                        // header text null.
                        headerText = args.CellValue != null ? args.CellValue.ToString() : null;
                        if (args.Handled)
                        {
                            // A handled header still advances the index, so the next header goes
                            // to its own cell.
                            columnIndex++;
                            continue;
                        }
                    }

                    pdfGridCell.Value = headerText != null ? headerText : string.Empty;
                    columnIndex++;
                }
            }
        }
    }
}
