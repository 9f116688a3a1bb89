using System;
using System.Collections.Generic;
using Syncfusion.Pdf.Grid;
using Syncfusion.Pdf.Graphics;
using System.Drawing;
using Syncfusion.UI.Xaml.Grid;
using Syncfusion.Pdf.Interactive;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Tables;
using System.Windows.Media;
using Syncfusion.Data;
namespace Syncfusion.UI.Xaml.TreeGrid.Converter
{
    /// <summary>
    /// Represents the pdfExporting options. Pdf exporting options used at export time.
    /// </summary>
    public class TreeGridPdfExportingOptions
    {
        private bool autoColumnWidth;
        private bool fitAllColumnsInSinglePage;
        private PdfGridStyle _pdfGridStyle;
        private PdfGridCellStyle _headerCellStyle;
        private PdfGridCellStyle _recordCellStyle;
        private PdfGridLayoutFormat _pdfGridLayoutFormat;

        List<string> excludeColumns = new List<string>();
        bool repeatHeaders = true;
        bool autoRowHeight = true;
        bool treeGridExportFormat = true;
        List<string> columns = new List<string>();
        bool allowIndentColumn = true;

        bool exportLink = true;
        /// <summary>
        /// Initializes a new instance class of <see cref="TreeGridPdfExportingOptions"/>.
        /// </summary>
        public TreeGridPdfExportingOptions()
        {
            // Paginate with a FitPage break lets a grid longer than one page continue on following
            // pages rather than being cut off.
            _pdfGridLayoutFormat = new PdfGridLayoutFormat();
            _pdfGridLayoutFormat.Layout = PdfLayoutType.Paginate;
            _pdfGridLayoutFormat.Break = PdfLayoutBreakType.FitPage;
            // NextPage overflow moves columns that do not fit the page width onto extra pages; the
            // paddings are in PDF points.
            _pdfGridStyle = new PdfGridStyle()
            {
                HorizontalOverflowType = PdfHorizontalOverflowType.NextPage,
                CellPadding = new PdfPaddings(3, 3, 2, 2),
            };

            // The header font is 10 pt and the record font is 9 pt; the true-type flag embeds the
            // font so the PDF renders the same on machines without it.
            Font headerFont = new Font("Segoe UI", 10, System.Drawing.FontStyle.Regular);
            _headerCellStyle = new PdfGridCellStyle()
            {
                Font = new PdfTrueTypeFont(headerFont, true),
                StringFormat = new PdfStringFormat(PdfTextAlignment.Center, PdfVerticalAlignment.Middle),
            };

            // Thin dark-gray borders at 0.2 points are given to every side of header and record
            // cells.
            _headerCellStyle.Borders.All = new PdfPen(PdfBrushes.DarkGray, 0.2f);
            Font recordFont = new Font("Segoe UI", 9, System.Drawing.FontStyle.Regular);

            _recordCellStyle = new PdfGridCellStyle()
            {
                Font = new PdfTrueTypeFont(recordFont, true),
            };

            _recordCellStyle.Borders.All = new PdfPen(PdfBrushes.DarkGray, 0.2f);
        }


        /// <summary>
        /// Internal, so only this assembly can swap the layout format used when the grid is drawn
        /// into a document.
        /// </summary>
        internal PdfGridLayoutFormat PdfGridLayoutFormat
        {
            get
            {
                return _pdfGridLayoutFormat;
            }
            set
            {
                _pdfGridLayoutFormat = value;
            }
        }

        /// <summary>
        /// Gets or sets the provide the style information which applies to the grid.
        /// </summary>
        public PdfGridStyle PdfGridStyle
        {
            get
            {
                return _pdfGridStyle;
            }
            set
            {
                _pdfGridStyle = value;
            }
        }

        /// <summary>
        /// Gets or sets the style information for the grid header.
        /// </summary>
        public PdfGridCellStyle HeaderCellStyle
        {
            get
            {
                return _headerCellStyle;
            }
            set
            {
                _headerCellStyle = value;
            }
        }

        /// <summary>
        /// Gets or sets the style information for the grid cells.
        /// </summary>
        public PdfGridCellStyle RecordCellStyle
        {
            get
            {
                return _recordCellStyle;
            }
            set
            {
                _recordCellStyle = value;
            }
        }
        /// <summary>
        /// Gets or sets the column names which want to export.Which automatically binds columns using GridColumn.Columns.
        /// </summary>
        /// <remarks>
        /// This <see cref="Columns"/> supports limited number of columns in Syncfusion WPF DataGrid control.
        /// </remarks>
        /// <example>
        /// This code example shows how to set the <see cref="Columns"/> property.
        /// <code language="c#">
        ///    grid.Columns.Add(new GridTextColumn() { MappingName = "OrderID", HeaderText = "OrderID" });
        ///    gridPdfExportingOptions.Columns.Add("OrderID");
        /// </code>
        /// <code language="VB">
        ///    grid.Columns.Add(new GridTextColumn() { MappingName = "OrderID", HeaderText = "OrderID" })
        ///    gridPdfExportingOptions.Columns.Add("OrderID")
        /// </code>
        /// </example>

        public List<string> Columns
        {
            get { return columns; }
            // The PDF converter rebuilds this list from the grid's columns minus ExcludeColumns on
            // every export, so edits made beforehand are lost.
            internal set { columns = value; }
        }
        /// <summary>
        /// Gets or sets a boolean value indicating whether pdfgrids has to contain the repeated headers.
        /// </summary>
        public bool RepeatHeaders
        {
            get { return repeatHeaders; }
            set { repeatHeaders = value; }
        }
        /// <summary>
        /// Gets or sets a boolean value indicating whether pdfgrids has to contain the Indent header.
        /// </summary>
        public bool AllowIndentColumn
        {
            get { return allowIndentColumn; }
            set { allowIndentColumn = value; }
        }
        /// <summary>
        /// Gets or sets the column names which want to exclude while exporting.
        /// </summary>
        /// <remarks>
        /// This <see cref="ExcludeColumns"/> supports limited number of columns in Syncfusion WPF DataGrid control.
        /// </remarks>
        /// <example>
        /// This code example shows how to set the <see cref="ExcludeColumns"/> property.
        /// <code language="c#">
        ///    grid.Columns.Add(new GridTextColumn() { MappingName = "OrderID", HeaderText = "OrderID" });
        ///    gridPdfExportingOptions.ExcludeColumns.Add("OrderID");
        /// </code>
        /// <code language="VB">
        ///    grid.Columns.Add(new GridTextColumn() { MappingName = "OrderID", HeaderText = "OrderID" })
        ///    gridPdfExportingOptions.ExcludeColumns.Add("OrderID")
        /// </code>
        /// </example>
        public List<string> ExcludeColumns
        {
            get { return excludeColumns; }
            set { excludeColumns = value; }
        }
        /// <summary>
        /// Gets or sets a boolean value indicating whether Pdfgrid cells columnwidth to be adjusted automatically.in case of <b>False</b> gridcell width will be executed to pdf export.
        /// </summary>
        public bool AutoColumnWidth
        {
            get { return autoColumnWidth; }
            set { autoColumnWidth = value; }
        }
        /// <summary>
        /// Gets or sets a boolean value indicating whether Pdfgrid cells rowheight to be adjusted automatically.in case of <b>False</b> gridcell width will be executed to pdf export.
        /// </summary>
        public bool AutoRowHeight
        {
            get { return autoRowHeight; }
            set { autoRowHeight = value; }
        }
        /// <summary>
        /// Gets or sets a boolean value indicating whether the TreeGrid records has to export with formatted-value.
        /// </summary>
        public bool ExportFormat
        {
            get { return treeGridExportFormat; }
            set { treeGridExportFormat = value; }
        }
        /// <summary>
        /// Gets or sets a boolean value indicating whether to export all the columns in one PDF page.In this case, columns will be minimized to get adjusted in one page.
        /// Column width defines in <see cref="Syncfusion.UI.Xaml.Grid.GridColumnBase"/> will be ignored.
        /// </summary>
        public bool FitAllColumnsInOnePage
        {
            get { return fitAllColumnsInSinglePage; }
            set { fitAllColumnsInSinglePage = value; }
        }
        /// <summary>
        /// Gets or sets the property that indicates whether grid should export the hyperlinks.By default CanExportHyperLink is true.
        /// </summary>
        /// <value>The default value is <b>True</b>.</value>
        public bool CanExportHyperLink
        {
            get { return exportLink; }
            set { exportLink = value; }
        }
        /// <summary>
        /// An event that will be raised before a single cell is exported to the pdf.
        /// </summary>
        public TreeGridCellPdfExportingEventHandler CellsExportingEventHandler
        {
            get;
            set;
        }
        /// <summary>
        /// An event that will be raised before the exported pdfpage is saved.
        /// </summary>
        public TreeGridPdfHeaderFooterEventHandler PageHeaderFooterEventHandler
        {
            get;
            set;
        }
    }

}
