// Stand-in for Syncfusion's report viewer, report parameters and report writer (Syncfusion.ReportViewer.Wpf,
// Syncfusion.ReportWriter.Base). The writer is a renderer stand-in: it opens the .rdl template it is given and saves a
// PDF with one blank page (through PDFsharp), so that the file it writes opens as a PDF; the viewer shows nothing.
using System.Collections.Generic;
using System.IO;
using System.Windows.Controls;
using Syncfusion.Windows.Reports;

namespace Syncfusion.Windows.Reports.Viewer
{
    public class ReportViewer : Control { }
}

namespace Syncfusion.Windows.Reports
{
    public class ReportParameter
    {
        public string Name { get; set; }
        public List<string> Values { get; set; } = new List<string>();
    }
}

namespace Syncfusion.ReportWriter
{
    public enum ProcessingMode { Local }
    public enum WriterFormat { Pdf }

    public class ReportWriter
    {
        public ReportWriter(string reportPath) { File.ReadAllBytes(reportPath); }

        public ProcessingMode ReportProcessingMode { get; set; }

        /// <summary>The stand-in renders nothing, so the parameters are not used.</summary>
        public void SetParameters(List<ReportParameter> parameters) { }

        public void Save(string fileName, WriterFormat format)
        {
            var document = new PdfSharp.Pdf.PdfDocument();
            document.AddPage();
            document.Save(fileName);
        }
    }
}

namespace Syncfusion.ReportViewer.Wpf
{
    /// <summary>Placeholder: the program only imports this namespace.</summary>
    public static class NamespaceMarker { }
}

namespace Syncfusion.Reporting.Windows
{
    /// <summary>Placeholder: the program only imports this namespace.</summary>
    public static class NamespaceMarker { }
}
