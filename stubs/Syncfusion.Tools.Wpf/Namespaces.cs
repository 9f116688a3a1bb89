// Placeholders for Syncfusion namespaces (tools, shared, input, skin and old-grid assemblies) that the program only
// names in `using` directives: one empty marker type each, so that those directives resolve.
namespace Syncfusion.Windows.Shared { public static class NamespaceMarker { } }
namespace Syncfusion.Windows.Controls { public static class NamespaceMarker { } }
namespace Syncfusion.Windows.Controls.Input { public static class NamespaceMarker { } }
namespace Syncfusion.Windows.Controls.Grid { public static class NamespaceMarker { } }
namespace Syncfusion.Windows.Controls.Grid.Converter { public static class NamespaceMarker { } }
namespace Syncfusion.Windows.Controls.Notification { public static class NamespaceMarker { } }
namespace Syncfusion.Windows.ToolBar { public static class NamespaceMarker { } }
namespace Syncfusion.Windows.Forms.Tools.Device { public static class NamespaceMarker { } }
namespace Syncfusion.TreeView.Engine { public static class NamespaceMarker { } }
namespace Syncfusion.SfSkinManager { public static class NamespaceMarker { } }
namespace Syncfusion.GridExcelConverter { public static class NamespaceMarker { } }
namespace Syncfusion.ExcelExport { public static class NamespaceMarker { } }
