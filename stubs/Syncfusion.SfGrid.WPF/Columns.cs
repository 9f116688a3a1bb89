// Stand-in for Syncfusion's grid columns (Syncfusion.SfGrid.WPF): a column names the record property it shows
// (MappingName) and is shown by the hosted WPF DataGrid through a DataGridColumn made from it.
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Syncfusion.UI.Xaml.Grid
{
    public class GridColumnBase : DependencyObject
    {
        BindingBase displayBinding, valueBinding;

        public string MappingName { get; set; }
        public string HeaderText { get; set; }
        public Style CellStyle { get; set; }
        public double MinimumWidth { get; set; } = double.NaN;
        public double MaximumWidth { get; set; } = double.NaN;
        public BindingBase DisplayBinding { get => displayBinding ?? (displayBinding = new Binding(MappingName)); set => displayBinding = value; }
        public BindingBase ValueBinding { get => valueBinding ?? DisplayBinding; set => valueBinding = value; }

        /// <summary>The width on screen; NaN while the column is not shown.</summary>
        public double ActualWidth => Shown?.ActualWidth ?? double.NaN;

        internal DataGridColumn Shown { get; set; }
    }

    public class GridColumn : GridColumnBase
    {
        internal virtual DataGridColumn MakeColumn() => new DataGridTextColumn { Binding = new Binding(MappingName) };

        /// <summary>The DataGridColumn that shows this column, with its header, width limits and cell style.</summary>
        internal DataGridColumn Show()
        {
            var shown = MakeColumn();
            shown.Header = HeaderText ?? MappingName;
            if (!double.IsNaN(MinimumWidth)) shown.MinWidth = MinimumWidth;
            if (!double.IsNaN(MaximumWidth)) shown.MaxWidth = MaximumWidth;
            if (CellStyle != null)
            {
                shown.CellStyle = new Style(typeof(DataGridCell));
                foreach (var setter in CellStyle.Setters.OfType<Setter>())
                    shown.CellStyle.Setters.Add(new Setter(setter.Property, setter.Value));
            }
            return Shown = shown;
        }
    }

    public class GridTextColumn : GridColumn
    {
        public TextWrapping TextWrapping { get; set; }

        internal override DataGridColumn MakeColumn()
        {
            var text = new Style(typeof(TextBlock));
            text.Setters.Add(new Setter(TextBlock.TextWrappingProperty, TextWrapping));
            return new DataGridTextColumn { Binding = new Binding(MappingName), ElementStyle = text };
        }
    }

    public class GridDateTimeColumn : GridColumn
    {
        internal override DataGridColumn MakeColumn() => new DataGridTextColumn { Binding = new Binding(MappingName) { StringFormat = "d" } };
    }

    public class GridTemplateColumn : GridColumn
    {
        public DataTemplate CellTemplate { get; set; }

        internal override DataGridColumn MakeColumn() => new DataGridTemplateColumn { CellTemplate = CellTemplate };
    }

    /// <summary>The columns of an SfDataGrid; also found by mapping name.</summary>
    public class Columns : ObservableCollection<GridColumn>
    {
        public GridColumn this[string mappingName] => this.FirstOrDefault(c => c.MappingName == mappingName);
    }

    /// <summary>A cell of the grid; only its type is used (as a style's target).</summary>
    public class GridCell : ContentControl { }

    public class GridCellInfo
    {
        internal GridCellInfo(GridColumn column) { Column = column; }
        public GridColumn Column { get; }
    }

    /// <summary>A row as a row-style selector is handed it.</summary>
    public class DataRowBase
    {
        public int RowIndex { get; set; }
        public object RowData { get; set; }
    }

    public class AutoGeneratingColumnArgs : System.ComponentModel.CancelEventArgs
    {
        public AutoGeneratingColumnArgs(GridColumn column) { Column = column; }
        public GridColumn Column { get; set; }
    }

    public delegate void AutoGeneratingColumnEventHandler(object sender, AutoGeneratingColumnArgs e);
}
