// What the alert classes name from WPF and Syncfusion, for their net10 build here: the message box that
// vw_email_model shows a failed send in (kept for the test to read), and the namespace of its unused using.
namespace System.Windows
{
    static class MessageBox
    {
        public static string Last;
        public static void Show(string text) => Last = text;
    }
}
namespace Syncfusion.Windows.Tools.Controls { }
// The namespaces that the stock and ledger parts of PropGetSet (from CreateStock to LedgerEntry, and StockChecks) open and never use.
namespace System.Windows.Controls.Primitives { }
namespace System.Windows.Documents { }
namespace System.Windows.Media.Animation { }
namespace System.Windows.Threading { }
namespace Syncfusion.UI.Xaml.Grid.Converter { }
namespace Syncfusion.XlsIO.Implementation { }
namespace Syncfusion.ReportWriter { }
namespace Syncfusion.Windows.Shared { }
namespace Syncfusion.Windows.PdfViewer { }
namespace Syncfusion.Windows.Reports.Viewer { }
namespace Syncfusion.Pdf { }
namespace Syncfusion.Reporting.Windows { }
// The help viewer that PropGetSet.OpenYoutubeHelp opens; no test opens it.
namespace System.Windows.Forms
{
    enum HelpNavigator { KeywordIndex }
    static class Help { public static void ShowHelp(object parent, string url, HelpNavigator command, object parameter) { } }
}
// Five entity classes that KDEDBContext maps live in a WPF window's file (model/PopupAdditionalInfo.xaml.cs);
// the alerts never read them, so they stand here bare, with their key only.
namespace GalnoTix.model
{
    public class purchase_Additional_info_tbl { public long id { get; set; } }
    public class purchase_add_taxes_tbl { public long id { get; set; } }
    public class purchase_taxes_tran_tbl { public long id { get; set; } }
    public class purchase_tran_field_setting_tbl { public long id { get; set; } }
    public class supplier_field_setting_tbl { public long id { get; set; } }
}
