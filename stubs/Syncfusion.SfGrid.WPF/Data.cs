// Stand-in for Syncfusion.Data (Syncfusion.Data.WPF): the grid's view of its records and reading a record's
// properties by name.
using System.Collections;
using System.Windows.Controls;

namespace Syncfusion.Data
{
    /// <summary>The records a grid shows, in the order it shows them (sorted as on screen).</summary>
    public interface ICollectionViewAdv : IEnumerable
    {
        IPropertyAccessProvider GetPropertyAccessProvider();
    }

    public interface IPropertyAccessProvider
    {
        object GetValue(object record, string propertyName);
        object GetFormattedValue(object record, string propertyName);
    }

    /// <summary>A record as the print manager is handed it.</summary>
    public class RecordEntry
    {
        public RecordEntry(object data) { Data = data; }
        public object Data { get; }
    }

    /// <summary>Reads a record's public property by name.</summary>
    internal class PropertyAccess : IPropertyAccessProvider
    {
        internal static readonly PropertyAccess Instance = new PropertyAccess();
        public object GetValue(object record, string propertyName) => record?.GetType().GetProperty(propertyName)?.GetValue(record);
        public object GetFormattedValue(object record, string propertyName) => GetValue(record, propertyName)?.ToString();
    }

    /// <summary>The items of a hosted DataGrid (its own sorted view).</summary>
    internal class RecordsView : ICollectionViewAdv
    {
        readonly DataGrid grid;
        internal RecordsView(DataGrid grid) { this.grid = grid; }
        public IEnumerator GetEnumerator() => ((IEnumerable)grid.Items).GetEnumerator();
        public IPropertyAccessProvider GetPropertyAccessProvider() => PropertyAccess.Instance;
    }
}

namespace Syncfusion.Data.Extensions
{
    /// <summary>Placeholder: the program only imports this namespace.</summary>
    public static class NamespaceMarker { }
}
