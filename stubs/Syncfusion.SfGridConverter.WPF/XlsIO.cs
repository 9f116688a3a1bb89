// Stand-in for Syncfusion.XlsIO (assembly Syncfusion.XlsIO.Base): the engine, workbook, worksheet, cell range and
// cell style that the grid and tree-grid Excel export fill and that the program saves. The workbook is a ClosedXML
// workbook. ClosedXML writes only the Office Open XML format, so both versions the program sets (Excel97to2003 for
// a .xls name and Excel2010 for .xlsx) give an .xlsx file; Excel (after a note that the name does not match the
// content) and LibreOffice open either.
// The engine, application, workbook collection and workbook classes are public because the program reaches
// them through `dynamic` (excelEngine.Excel.Workbooks[0].Version / .SaveAs(stream)).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using ClosedXML.Excel;

namespace Syncfusion.XlsIO
{
    public enum ExcelVersion { Excel97to2003, Excel2010 }

    public class ExcelEngine
    {
        public IApplication Excel { get; } = new XlsApplication();
    }

    public interface IApplication { IWorkbooks Workbooks { get; } }

    public interface IWorkbooks
    {
        IWorkbook this[int index] { get; }
        /// <summary>Adds a workbook with one empty worksheet.</summary>
        IWorkbook Create();
    }

    public interface IWorkbook
    {
        ExcelVersion Version { get; set; }
        IReadOnlyList<IWorksheet> Worksheets { get; }
        IStyle CreateStyle();
        void SaveAs(Stream stream);
    }

    public interface IWorksheet
    {
        IWorkbook Workbook { get; }
        IRange this[int row, int column] { get; }
        bool IsGridLinesVisible { get; set; }
        void SetColumnWidthInPixels(int column, double pixels);
        void SetRowHeightInPixels(int row, double pixels);
        /// <summary>Groups the rows one outline level deeper, folded when collapsed is true.</summary>
        void GroupRows(int firstRow, int lastRow, bool collapsed);
    }

    public interface IRange
    {
        object Value { set; }
        IStyle CellStyle { set; }
        int IndentLevel { set; }
        string Hyperlink { set; }
    }

    public interface IStyle
    {
        bool Bold { get; set; }
        /// <summary>Fill colour; Color.Empty leaves the cell unfilled.</summary>
        Color Color { get; set; }
    }

    public class XlsApplication : IApplication
    {
        public IWorkbooks Workbooks { get; } = new XlsWorkbooks();
    }

    public class XlsWorkbooks : IWorkbooks
    {
        readonly List<IWorkbook> books = new List<IWorkbook>();
        public IWorkbook this[int index] => books[index];
        public IWorkbook Create()
        {
            var book = new XlsWorkbook();
            books.Add(book);
            return book;
        }
    }

    public class XlsWorkbook : IWorkbook
    {
        readonly XLWorkbook book = new XLWorkbook();
        readonly List<IWorksheet> sheets = new List<IWorksheet>();

        public XlsWorkbook() { sheets.Add(new XlsWorksheet(this, book.AddWorksheet("Sheet1"))); }
        public ExcelVersion Version { get; set; } = ExcelVersion.Excel2010;
        public IReadOnlyList<IWorksheet> Worksheets => sheets;
        public IStyle CreateStyle() => new XlsStyle();
        public void SaveAs(Stream stream) => book.SaveAs(stream);
    }

    class XlsWorksheet : IWorksheet
    {
        readonly IXLWorksheet sheet;
        public XlsWorksheet(IWorkbook workbook, IXLWorksheet sheet) { Workbook = workbook; this.sheet = sheet; }
        public IWorkbook Workbook { get; }
        public IRange this[int row, int column] => new XlsRange(sheet.Cell(row, column));
        public bool IsGridLinesVisible { get => sheet.ShowGridLines; set => sheet.ShowGridLines = value; }
        // Excel measures column width in characters of about 7 pixels and row height in points (3/4 pixel).
        public void SetColumnWidthInPixels(int column, double pixels) => sheet.Column(column).Width = pixels / 7;
        public void SetRowHeightInPixels(int row, double pixels) => sheet.Row(row).Height = pixels * 0.75;
        public void GroupRows(int firstRow, int lastRow, bool collapsed)
        {
            // A node's row is above its children, so the outline button goes above the group.
            sheet.Outline.SummaryVLocation = XLOutlineSummaryVLocation.Top;
            var rows = sheet.Rows(firstRow, lastRow);
            rows.Group(collapsed);
            if (collapsed)
                rows.Hide();
        }
    }

    class XlsRange : IRange
    {
        readonly IXLCell cell;
        public XlsRange(IXLCell cell) { this.cell = cell; }
        public object Value { set => cell.Value = XLCellValue.FromObject(value); }
        public IStyle CellStyle
        {
            set
            {
                cell.Style.Font.Bold = value.Bold;
                if (!value.Color.IsEmpty)
                    cell.Style.Fill.BackgroundColor = XLColor.FromColor(value.Color);
            }
        }
        public int IndentLevel { set => cell.Style.Alignment.Indent = value; }
        /// <summary>Links the cell to the address when it is an absolute URI; anything else leaves the cell unlinked.</summary>
        public string Hyperlink
        {
            set
            {
                if (Uri.TryCreate(value, UriKind.Absolute, out var uri))
                    cell.SetHyperlink(new XLHyperlink(uri));
            }
        }
    }

    class XlsStyle : IStyle
    {
        public bool Bold { get; set; }
        public Color Color { get; set; }
    }
}

namespace Syncfusion.XlsIO.Implementation
{
    /// <summary>Placeholder: the program only imports this namespace.</summary>
    public static class NamespaceMarker { }
}

namespace Syncfusion.XlsIO.Implementation.XmlSerialization
{
    /// <summary>Placeholder: the program only imports this namespace.</summary>
    public static class NamespaceMarker { }
}
