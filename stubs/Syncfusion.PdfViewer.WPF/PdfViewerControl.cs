// Stand-in for Syncfusion's PdfViewerControl (Syncfusion.PdfViewer.WPF): a device stand-in that keeps the document it
// is given and its print settings, and shows and prints nothing.
using System.Windows.Controls;

namespace Syncfusion.Windows.PdfViewer
{
    public enum PdfViewerPrintSize { CustomScale }

    public class PrinterSettings
    {
        public PdfViewerPrintSize PageSize { get; set; }
        public int ScalePercentage { get; set; }
    }

    public class PdfViewerControl : Control
    {
        public PrinterSettings PrinterSettings { get; } = new PrinterSettings();

        /// <summary>The document last loaded (a Syncfusion.Pdf.Parsing.PdfLoadedDocument, whose stand-in lives with the PDF types).</summary>
        public object Document { get; private set; }

        public void Load(object document) => Document = document;

        public void Print() { }
    }
}
