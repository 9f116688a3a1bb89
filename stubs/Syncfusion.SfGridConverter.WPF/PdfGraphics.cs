// Stand-in for Syncfusion.Pdf.Graphics and Syncfusion.Pdf.Interactive (assembly Syncfusion.Pdf.Base): fonts, pens,
// brushes, string format, layout format and the graphics of a page template element, drawn with PDFsharp.
using System;
using System.Collections.Generic;
using System.Drawing;
using PdfSharp.Drawing;

namespace Syncfusion.Pdf.Graphics
{
    public abstract class PdfFont
    {
        // PDFsharp must know where the font files are before the first font is made.
        static PdfFont() { PdfSharp.Fonts.GlobalFontSettings.FontResolver = new WindowsFontResolver(); }
        internal XFont XFont { get; set; }
    }

    public enum PdfFontFamily { Helvetica, TimesRoman }

    public class PdfStandardFont : PdfFont
    {
        public PdfStandardFont(PdfFontFamily family, float size)
        {
            XFont = new XFont(family == PdfFontFamily.TimesRoman ? "Times New Roman" : "Arial", size);
        }
    }

    public class PdfTrueTypeFont : PdfFont
    {
        // PDFsharp embeds the font subset in any case, so the flag changes nothing.
        public PdfTrueTypeFont(Font font, bool embed) : this(font) { }
        public PdfTrueTypeFont(Font font)
        {
            var style = (font.Bold ? XFontStyleEx.Bold : 0) | (font.Italic ? XFontStyleEx.Italic : 0) | (font.Underline ? XFontStyleEx.Underline : 0);
            XFont = new XFont(font.Name, font.SizeInPoints, style);
        }
    }

    public class PdfBrush
    {
        internal PdfBrush(Color color) { Color = color; }
        internal Color Color { get; }
        internal XBrush XBrush => new XSolidBrush(XColor.FromArgb(Color.A, Color.R, Color.G, Color.B));
    }

    public static class PdfBrushes
    {
        public static PdfBrush Black { get; } = new PdfBrush(Color.Black);
        public static PdfBrush Blue { get; } = new PdfBrush(Color.Blue);
        public static PdfBrush DarkGray { get; } = new PdfBrush(Color.DarkGray);
        public static PdfBrush Transparent { get; } = new PdfBrush(Color.Transparent);
    }

    public class PdfPen
    {
        public PdfPen(PdfBrush brush) : this(brush, 1) { }
        public PdfPen(PdfBrush brush, float width) { Brush = brush; Width = width; }
        internal PdfBrush Brush { get; }
        internal float Width { get; }
        internal XPen XPen => new XPen(XColor.FromArgb(Brush.Color.A, Brush.Color.R, Brush.Color.G, Brush.Color.B), Width);
    }

    public static class PdfPens
    {
        public static PdfPen Gray { get; } = new PdfPen(new PdfBrush(Color.Gray));
    }

    public enum PdfTextAlignment { Left, Center, Right }
    public enum PdfVerticalAlignment { Top, Middle, Bottom }

    public class PdfStringFormat
    {
        public PdfStringFormat(PdfTextAlignment alignment, PdfVerticalAlignment lineAlignment)
        {
            Alignment = alignment;
            LineAlignment = lineAlignment;
        }
        internal PdfTextAlignment Alignment { get; }
        internal PdfVerticalAlignment LineAlignment { get; }
    }

    public enum PdfLayoutType { Paginate, OnePage }
    /// <summary>FitPage: what does not fit goes on at the top of the next page's content area.</summary>
    public enum PdfLayoutBreakType { FitPage }

    public class PdfLayoutFormat
    {
        public PdfLayoutType Layout { get; set; }
        public PdfLayoutBreakType Break { get; set; }
    }

    /// <summary>Graphics of a page template element: what is drawn on it is kept and drawn again on each page.</summary>
    public class PdfGraphics
    {
        readonly List<Action<XGraphics, double, double>> drawings = new List<Action<XGraphics, double, double>>();

        /// <summary>Draws the text with the pen's colour, x and y from the element's top left; '\n' starts a line.</summary>
        public void DrawString(string s, PdfFont font, PdfPen pen, float x, float y)
        {
            drawings.Add((g, left, top) =>
            {
                var lines = s.Split('\n');
                for (int i = 0; i < lines.Length; i++)
                    g.DrawString(lines[i], font.XFont, pen.Brush.XBrush, new XRect(left + x, top + y + i * font.XFont.GetHeight(), 10000, font.XFont.GetHeight()), XStringFormats.TopLeft);
            });
        }

        internal void Replay(XGraphics g, double left, double top)
        {
            foreach (var drawing in drawings)
                drawing(g, left, top);
        }
    }
}

namespace Syncfusion.Pdf.Interactive
{
    /// <summary>A web link's text and address; the tree-grid PDF export sets them and draws the cell text itself.</summary>
    public class PdfTextWebLink
    {
        public string Text { get; set; }
        public string Url { get; set; }
    }
}
