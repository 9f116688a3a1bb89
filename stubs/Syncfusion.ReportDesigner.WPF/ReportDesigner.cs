// Stand-in for Syncfusion's ReportDesigner control (Syncfusion.ReportDesigner.WPF): it opens the report template it is
// given and keeps its text; designing is left out, so it shows nothing.
using System.IO;
using System.Windows.Controls;

namespace Syncfusion.Windows.Reports.Designer
{
    public class ReportDesigner : Control
    {
        public bool EnableMDIDesigner { get; set; }

        /// <summary>The text of the template last opened.</summary>
        public string ReportDefinition { get; private set; }

        public void OpenReport(string reportPath) => ReportDefinition = File.ReadAllText(reportPath);
    }
}

namespace Syncfusion.ReportDesigner.XlsIO.Native
{
    /// <summary>Placeholder: the program only imports this namespace.</summary>
    public static class NamespaceMarker { }
}
