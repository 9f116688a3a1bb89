using Syncfusion.UI.Xaml.Grid;
using Syncfusion.XlsIO;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Syncfusion.UI.Xaml.TreeGrid.Converter
{
    /// <summary>
    /// Represents the exporting options. Exporting options used at export time.
    /// </summary>
    public class TreeGridExcelExportingOptions
    {
        /// <summary>
        /// Excel2010 is the default unless the caller picks another version.
        /// </summary>
        private ExcelVersion excelVersion = ExcelVersion.Excel2010;
        /// <summary>
        /// Specifies whether you can format your Excel worksheet using outlining for grouped column.
        /// You can assign boolean value to specify the property.(true/false)
        /// </summary>
        /// <value>
        /// The default value is <b>true</b>.
        /// </value>
        /// <example>
        /// This code example shows how to set the <see cref="TreeGridExcelExportingOptions.AllowOutliningGroups"/> property.
        /// <code language="c#">
        ///        <![CDATA[             
        /// void ExcelExport()
        /// {
        ///     TreeGridExcelExportingOptions options = new TreeGridExcelExportingOptions();
        ///     options.AllowOutliningGroups = true;
        ///     grid.ExportToExcel(options);
        /// }
        ///          ]]>
        /// </code>
        /// </example>
        public bool AllowOutliningGroups { get; set; } = true;
        private bool allowIndent = false;
        /// <summary>
        /// Specifies whether you can format your Excel worksheet using indentation for TreeGridColumn.
        /// You can assign boolean value to specify the property.(true/false)
        /// </summary>
        /// <value>
        /// The default value is <b>False</b>.
        /// </value>
        /// <example>
        /// This code example shows how to set the <see cref="TreeGridExcelExportingOptions.AllowIndentColumn"/> property.
        /// <code language="c#">
        ///        <![CDATA[             
        /// void ExcelExport()
        /// {
        ///     TreeGridExcelExportingOptions options = new TreeGridExcelExportingOptions();
        ///     options.AllowIndentColumn = true;
        ///     grid.ExportToExcel(options);
        /// }
        ///          ]]>
        /// </code>
        /// </example>
        public bool AllowIndentColumn
        {
            get { return allowIndent; }
            set { allowIndent = value; }
        }
        /// <summary>
        /// Start indexes are 1-based, matching worksheet row and column numbering.
        /// </summary>
        private int excelColumnIndex = 1;
        private int excelRowIndex = 1;
        /// <summary>
        /// Gets IStyle of header cell style.
        /// </summary>
        internal IStyle HeaderCellStyle { get; set; }

        /// <summary>
        /// Gets IStyle of record cell style.
        /// </summary>
        internal IStyle RecordCellStyle { get; set; }
        /// <summary>
        /// Columns is replaced through its internal setter, so what a caller adds here may be
        /// overwritten at export time.
        /// </summary>
        List<string> columns = new List<string>();
        bool exportlink = true;
        private TreeGridExportMode exportMode = TreeGridExportMode.Value;
        private TreeGridCellExcelExportingEventHandler cellsExportingEventHandler;
        private TreeGridExcelExportingEventHandler exportingEventHandler;
        private NodeExpandMode nodeExpandMode = NodeExpandMode.ExpandAll;
        private bool exportColumnWidth = true;
        /// <summary>
        /// Default column width is 80 and default row height is 25, used where no other size
        /// applies.
        /// </summary>
        private double defaultColumnWidth = 80;
        private double defaultRowHeight = 25;

        /// <summary>
        /// Initializes a new instance class of <see cref="TreeGridExcelExportingOptions"/>.
        /// </summary>
        public TreeGridExcelExportingOptions()
        {
            // Grid lines are shown unless the caller turns them off after construction.
            IsGridLinesVisible = true;
        }

        /// <summary>
        /// Gets or sets a value indicating whether you can specify the properties of the Excel worksheet used in exporting.
        /// </summary>
        public bool IsGridLinesVisible
        {
            get;
            set;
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
        ///    gridExcelExportingOptions.Columns.Add("OrderID");
        /// </code>
        /// <code language="VB">
        ///    grid.Columns.Add(new GridTextColumn() { MappingName = "OrderID", HeaderText = "OrderID" })
        ///    gridExcelExportingOptions.Columns.Add("OrderID")
        /// </code>
        /// </example>

        public List<string> Columns
        {
            get { return columns; }
            internal set { columns = value; }
        }
        /// <summary>
        /// Gets a boolean value indicating whether DataGrid must be exported to the cell's style width in Excel.
        /// </summary>
        public bool ExportColumnWidth
        {
            get { return exportColumnWidth; }
            set { exportColumnWidth = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating default column width.
        /// </summary>
        public double DefaultColumnWidth
        {
            get { return defaultColumnWidth; }
            set { defaultColumnWidth = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating the columns which want to hide while exporting.Which automatically binds columns using GridColumn.Columns.
        /// </summary>
        public List<string> ExcludeColumns = new List<string>();
        /// <summary>  
        /// Gets or sets a value the row height while exporting.
        /// </summary>  
        /// <value>
        /// The value must be bigger than 0.
        /// </value>
        /// <example>
        /// This code example shows how to set the <see cref="TreeGridExcelExportingOptions.DefaultRowHeight"/> property.
        /// <code language="c#">
        ///        <![CDATA[             
        /// void ExcelExport()
        /// {
        ///     TreeGridExcelExportingOptions excelExportingOptions = new TreeGridExcelExportingOptions();
        ///     excelExportingOptions.DefaultRowHeight = 30;
        ///     treeGrid.ExportToExcel(excelExportingOptions);
        /// }
        ///          ]]>
        /// </code>
        /// </example>
        public double DefaultRowHeight
        {
            get { return defaultRowHeight; }
            set { defaultRowHeight = value; }
        }
        /// <summary>
        /// Gets or sets the Export Mode.It returns <see cref="TreeGridExportMode"/>
        /// </summary>
        public TreeGridExportMode TreeGridExportMode
        {
            get { return exportMode; }
            set { exportMode = value; }
        }
        /// <summary>
        /// Specifies the version of the Excel to be saved as.
        /// </summary> 
        /// <value>
        /// The default value is <b>ExcelVersion.Excel2010</b>.
        /// </value>
        /// <example>
        /// This code example shows how to set the <see cref="TreeGridExcelExportingOptions.ExcelVersion"/> property.
        /// <code language="c#">
        ///        <![CDATA[             
        /// void ExcelExport()
        /// {
        ///     TreeGridExcelExportingOptions excelOptions = new TreeGridExcelExportingOptions();
        ///     excelOptions.ExcelVersion = ExcelVersion.Excel2013;
        ///     treeGrid.ExportToExcel(excelOptions);
        /// }
        ///          ]]>
        /// </code>
        /// </example>  
        public ExcelVersion ExcelVersion
        {
            get { return excelVersion; }
            set { excelVersion = value; }
        }
        /// <summary>
        /// Gets or sets the column index from which the grid should be exported. 
        /// </summary>
        /// <remarks> The column indexes start from 1 and must always be Start Column Index &lt; Total Grid Columns.</remarks>
        public int ExcelStartColumnIndex
        {
            get { return excelColumnIndex; }
            set { excelColumnIndex = value; }
        }
        /// <summary>
        /// Gets or sets the row index from which the grid should be exported.
        /// </summary>
        /// <remarks>The row indexes start from 1 and must always be Start Row Index &lt; Total Grid Rows.</remarks>
        public int ExcelStartRowIndex
        {
            get { return excelRowIndex; }
            set { excelRowIndex = value; }
        }
        /// <summary>
        /// Gets or sets the property that indicates whether grid should export the hyperlinks.
        /// </summary>
        public bool CanExportHyperLink
        {
            get { return exportlink; }
            set { exportlink = value; }
        }
        /// <summary>
        /// Gets or sets the node expand mode for export the TreeGrid.
        /// </summary>
        public NodeExpandMode NodeExpandMode
        {
            get
            {
                return nodeExpandMode;
            }
            set
            {
                nodeExpandMode = value;
            }
        }
        /// <summary>
        /// An event that will be raised when the worksheet is exported to the Excel.
        /// </summary>
        public TreeGridExcelExportingEventHandler ExportingEventHandler
        {
            get { return exportingEventHandler; }
            set { exportingEventHandler = value; }
        }

        /// <summary>
        /// An event that will be raised before a single cell is exported to the Excel.
        /// </summary>
        public TreeGridCellExcelExportingEventHandler CellsExportingEventHandler
        {
            get { return cellsExportingEventHandler; }
            set { cellsExportingEventHandler = value; }
        }
    }
}
