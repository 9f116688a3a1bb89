// Stand-in for Syncfusion.Pdf (assembly Syncfusion.Pdf.Base): the PDF document, its pages and the document template
// whose top element is repeated on every page (the ledger report's page header), and Syncfusion.Pdf.Parsing's loaded
// document. PDFsharp 6.2.4 builds and reads the files.
using System.Collections.Generic;
using System.Drawing;
using PdfSharp.Drawing;
using Syncfusion.Pdf.Graphics;

namespace Syncfusion.Pdf
{
    public class PdfDocument
    {
        /// <summary>Page margin on every side, in points.</summary>
        internal const float Margin = 40;
        internal readonly PdfSharp.Pdf.PdfDocument Document = new PdfSharp.Pdf.PdfDocument();
        bool templateDrawn;

        public PdfDocument() { Pages = new PdfPageCollection(this); }

        public PdfPageCollection Pages { get; }
        public PdfDocumentTemplate Template { get; } = new PdfDocumentTemplate();

        public void Save(string path)
        {
            // The top template is drawn once on every page, when the pages are final.
            if (Template.Top != null && !templateDrawn)
                foreach (var page in Pages.List)
                    using (var g = page.Open())
                        Template.Top.Graphics.Replay(g, Margin, Margin);
            templateDrawn = true;
            Document.Save(path);
        }
    }

    public class PdfPageCollection
    {
        readonly PdfDocument document;
        internal readonly List<PdfPage> List = new List<PdfPage>();
        internal PdfPageCollection(PdfDocument document) { this.document = document; }

        public PdfPage Add()
        {
            var page = new PdfPage(document, document.Document.AddPage());
            page.Page.Size = PdfSharp.PageSize.A4;
            List.Add(page);
            return page;
        }
    }

    public class PdfPage
    {
        internal readonly PdfDocument Document;
        internal readonly PdfSharp.Pdf.PdfPage Page;
        internal PdfPage(PdfDocument document, PdfSharp.Pdf.PdfPage page) { Document = document; Page = page; }

        /// <summary>The page less its margins, in points.</summary>
        public SizeF GetClientSize() =>
            new SizeF((float)Page.Width.Point - 2 * PdfDocument.Margin, (float)Page.Height.Point - 2 * PdfDocument.Margin);

        internal XGraphics Open() => XGraphics.FromPdfPage(Page, XGraphicsPdfPageOptions.Append);
    }

    public class PdfDocumentTemplate
    {
        /// <summary>Drawn at the top of every page; page content starts below it.</summary>
        public PdfPageTemplateElement Top { get; set; }
    }

    public class PdfPageTemplateElement
    {
        public PdfPageTemplateElement(float width, float height) { Width = width; Height = height; }
        internal float Width { get; }
        internal float Height { get; }
        public PdfGraphics Graphics { get; } = new PdfGraphics();
    }
}

namespace Syncfusion.Pdf.Parsing
{
    /// <summary>An existing PDF file, read by PDFsharp (the PDF viewer stand-in is given it to show and print).</summary>
    public class PdfLoadedDocument
    {
        public PdfLoadedDocument(string path) { Document = PdfSharp.Pdf.IO.PdfReader.Open(path, PdfSharp.Pdf.IO.PdfDocumentOpenMode.Import); }
        internal PdfSharp.Pdf.PdfDocument Document { get; }
    }
}

namespace Syncfusion.Pdf.Tables
{
    /// <summary>Placeholder: the program and 004 only import this namespace.</summary>
    public static class NamespaceMarker { }
}
