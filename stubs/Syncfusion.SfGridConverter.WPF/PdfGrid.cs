// Stand-in for Syncfusion.Pdf.Grid (assembly Syncfusion.Pdf.Base): a table of header rows and rows drawn onto PDF
// pages with PDFsharp, with column widths, column spans, cell styles (font, alignment, borders, text colour),
// wrapped cell text, and pagination that repeats the header rows on each new page when asked.
// Columns wider than the page are scaled down to the page width (no horizontal overflow onto other pages).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using PdfSharp.Drawing;
using Syncfusion.Pdf.Graphics;

namespace Syncfusion.Pdf.Grid
{
    /// <summary>
    /// Draw sizes the columns once from the room to the right of the location. For each row, it
    /// measures the wrapped text through Lines and RowHeight before DrawRow paints the row, and it
    /// opens a new graphics context on a new page when the row would cross the bottom margin.
    /// </summary>
    public enum PdfHorizontalOverflowType { NextPage }

    public class PdfPaddings
    {
        public PdfPaddings(float left, float right, float top, float bottom) { Left = left; Right = right; Top = top; Bottom = bottom; }
        internal float Left, Right, Top, Bottom;
    }

    public class PdfGridStyle
    {
        public PdfHorizontalOverflowType HorizontalOverflowType { get; set; }
        public PdfPaddings CellPadding { get; set; } = new PdfPaddings(2, 2, 2, 2);
        public bool AllowHorizontalOverflow { get; set; }
    }

    public class PdfBorders
    {
        /// <summary>The pen of all four sides.</summary>
        public PdfPen All { get; set; } = new PdfPen(PdfBrushes.Black, 0.5f);
    }

    public class PdfGridCellStyle
    {
        public PdfFont Font { get; set; }
        public PdfStringFormat StringFormat { get; set; }
        public PdfBrush TextBrush { get; set; }
        public PdfBorders Borders { get; set; } = new PdfBorders();

        public object Clone()
        {
            var clone = (PdfGridCellStyle)MemberwiseClone();
            clone.Borders = new PdfBorders { All = Borders.All };
            return clone;
        }
    }

    public class PdfGridLayoutFormat : PdfLayoutFormat { }

    public class PdfGridCell
    {
        public PdfGridCellStyle Style { get; set; } = new PdfGridCellStyle();
        public object Value { get; set; }
        public int ColumnSpan { get; set; } = 1;
    }

    public class PdfGridRow
    {
        internal PdfGridRow(int columns) { Cells = Enumerable.Range(0, columns).Select(i => new PdfGridCell()).ToList(); }
        public IList<PdfGridCell> Cells { get; }
        /// <summary>Row height in points; 0 fits the row to its text.</summary>
        public float Height { get; set; }

        public void ApplyStyle(PdfGridCellStyle style)
        {
            foreach (var cell in Cells)
                cell.Style = style;
        }
    }

    public class PdfGridColumn
    {
        /// <summary>Width in points; 0 shares the room the other columns leave.</summary>
        public float Width { get; set; }
    }

    public class PdfGridColumnCollection
    {
        internal readonly List<PdfGridColumn> List = new List<PdfGridColumn>();
        public PdfGridColumn this[int index] => List[index];
        public void Add(int count)
        {
            for (int i = 0; i < count; i++)
                List.Add(new PdfGridColumn());
        }
    }

    public class PdfGridRowCollection
    {
        readonly PdfGrid grid;
        internal readonly List<PdfGridRow> List = new List<PdfGridRow>();
        internal PdfGridRowCollection(PdfGrid grid) { this.grid = grid; }
        public PdfGridRow this[int index] => List[index];
        public PdfGridRow Add()
        {
            var row = new PdfGridRow(grid.Columns.List.Count);
            List.Add(row);
            return row;
        }
        public void Add(int count)
        {
            for (int i = 0; i < count; i++)
                Add();
        }
    }

    public class PdfGrid
    {
        public PdfGrid()
        {
            Rows = new PdfGridRowCollection(this);
            Headers = new PdfGridRowCollection(this);
        }

        public PdfGridStyle Style { get; set; } = new PdfGridStyle();
        public bool RepeatHeader { get; set; }
        public PdfGridColumnCollection Columns { get; } = new PdfGridColumnCollection();
        public PdfGridRowCollection Headers { get; }
        public PdfGridRowCollection Rows { get; }

        static readonly XFont DefaultFont = new PdfStandardFont(PdfFontFamily.Helvetica, 8).XFont;

        /// <summary>
        /// Draws the grid from location (relative to the page's content area, below the document's top template).
        /// With Paginate, rows that do not fit go on new pages added to the document; otherwise they are dropped.
        /// </summary>
        public void Draw(PdfPage page, PointF location, PdfGridLayoutFormat format)
        {
            // Draw returns nothing in this stub, while Syncfusion's PdfGrid.Draw returns a
            // PdfGridLayoutResult that gives the last page drawn and the bounds used.
            var document = page.Document;
            float templateHeight = document.Template.Top?.Height ?? 0;
            double left = PdfDocument.Margin + location.X, top = PdfDocument.Margin + templateHeight + location.Y;
            double bottom = page.Page.Height.Point - PdfDocument.Margin;
            double[] widths = ColumnWidths(page.GetClientSize().Width - location.X);
            var g = page.Open();
            double y = top;
            foreach (var header in Headers.List)
                y = DrawRow(g, header, widths, left, y);
            foreach (var row in Rows.List)
            {
                if (y + RowHeight(g, row, widths) > bottom && y > top)
                {
                    g.Dispose();
                    if (format == null || format.Layout != PdfLayoutType.Paginate)
                        return;
                    page = document.Pages.Add();
                    g = page.Open();
                    y = PdfDocument.Margin + templateHeight;
                    if (RepeatHeader)
                        foreach (var header in Headers.List)
                            y = DrawRow(g, header, widths, left, y);
                }
                y = DrawRow(g, row, widths, left, y);
            }
            g.Dispose();
        }

        double[] ColumnWidths(double room)
        {
            var widths = Columns.List.Select(c => (double)c.Width).ToArray();
            int open = widths.Count(w => w <= 0);
            double share = open == 0 ? 0 : Math.Max((room - widths.Where(w => w > 0).Sum()) / open, 30);
            widths = widths.Select(w => w > 0 ? w : share).ToArray();
            double total = widths.Sum();
            return total > room ? widths.Select(w => w * room / total).ToArray() : widths;
        }

        // Walks the cells of a row, each with the width of the columns it spans.
        IEnumerable<(PdfGridCell cell, double x, double width)> Spans(PdfGridRow row, double[] widths)
        {
            double x = 0;
            for (int i = 0; i < row.Cells.Count;)
            {
                int span = Math.Max(1, Math.Min(row.Cells[i].ColumnSpan, row.Cells.Count - i));
                double width = widths.Skip(i).Take(span).Sum();
                yield return (row.Cells[i], x, width);
                x += width;
                i += span;
            }
        }

        List<string> Lines(XGraphics g, PdfGridCell cell, double width)
        {
            var font = cell.Style.Font?.XFont ?? DefaultFont;
            var pad = Style.CellPadding;
            var lines = new List<string>();
            foreach (var paragraph in (cell.Value?.ToString() ?? "").Split('\n'))
            {
                string line = "";
                foreach (var word in paragraph.Split(' '))
                {
                    string longer = line.Length == 0 ? word : line + " " + word;
                    if (line.Length > 0 && g.MeasureString(longer, font).Width > width - pad.Left - pad.Right)
                    {
                        lines.Add(line);
                        line = word;
                    }
                    else
                        line = longer;
                }
                lines.Add(line);
            }
            return lines;
        }

        double RowHeight(XGraphics g, PdfGridRow row, double[] widths)
        {
            if (row.Height > 0)
                return row.Height;
            var pad = Style.CellPadding;
            return Spans(row, widths).Max(s => Lines(g, s.cell, s.width).Count * (s.cell.Style.Font?.XFont ?? DefaultFont).GetHeight()) + pad.Top + pad.Bottom;
        }

        double DrawRow(XGraphics g, PdfGridRow row, double[] widths, double left, double y)
        {
            double height = RowHeight(g, row, widths);
            var pad = Style.CellPadding;
            foreach (var (cell, x, width) in Spans(row, widths))
            {
                var style = cell.Style;
                var pen = style.Borders.All;
                if (pen != null && pen.Brush.Color.A != 0)
                    g.DrawRectangle(pen.XPen, left + x, y, width, height);
                var font = style.Font?.XFont ?? DefaultFont;
                var lines = Lines(g, cell, width);
                double lineHeight = font.GetHeight(), textTop = y + pad.Top;
                var vertical = style.StringFormat?.LineAlignment ?? PdfVerticalAlignment.Middle;
                if (vertical != PdfVerticalAlignment.Top)
                    textTop += (height - pad.Top - pad.Bottom - lines.Count * lineHeight) / (vertical == PdfVerticalAlignment.Middle ? 2 : 1);
                var textFormat = new XStringFormat { LineAlignment = XLineAlignment.Near };
                var horizontal = style.StringFormat?.Alignment ?? PdfTextAlignment.Left;
                textFormat.Alignment = horizontal == PdfTextAlignment.Center ? XStringAlignment.Center : horizontal == PdfTextAlignment.Right ? XStringAlignment.Far : XStringAlignment.Near;
                var brush = (style.TextBrush ?? PdfBrushes.Black).XBrush;
                for (int i = 0; i < lines.Count; i++)
                    g.DrawString(lines[i], font, brush, new XRect(left + x + pad.Left, textTop + i * lineHeight, width - pad.Left - pad.Right, lineHeight), textFormat);
            }
            return y + height;
        }
    }
}
