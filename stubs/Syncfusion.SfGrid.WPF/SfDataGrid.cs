// Stand-in for Syncfusion's SfDataGrid (Syncfusion.SfGrid.WPF): a Control that hosts a WPF DataGrid, makes its
// columns from the items' properties (raising AutoGeneratingColumn for each), and passes on selection, sorting,
// editing, key handling (through its SelectionController), row heights (QueryRowHeight) and cell edits.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using Syncfusion.Data;

namespace Syncfusion.UI.Xaml.Grid
{
    public enum GridSelectionMode { Single, Multiple }
    public enum GridSelectionUnit { Row, Cell }
    public enum GridLengthUnitType { None, Auto, Star }

    public class SfDataGrid : SfGridBase
    {
        readonly DataGrid grid = new DataGrid { AutoGenerateColumns = false, IsReadOnly = true, CanUserAddRows = false, CanUserDeleteRows = false, SelectionMode = DataGridSelectionMode.Single };
        readonly List<GridColumn> generated = new List<GridColumn>();
        bool generating;
        GridSelectionMode selectionMode;
        GridSelectionUnit selectionUnit;
        GridLengthUnitType columnSizer;

        public SfDataGrid()
        {
            Columns.CollectionChanged += (s, e) => { if (!generating) ShowColumns(); };
            grid.SetBinding(Selector.SelectedItemProperty, new Binding(nameof(SelectedItem)) { Source = this, Mode = BindingMode.TwoWay });
            grid.SetBinding(Selector.SelectedIndexProperty, new Binding(nameof(SelectedIndex)) { Source = this, Mode = BindingMode.TwoWay });
            grid.PreviewKeyDown += (s, e) => SelectionController?.HandleKeyDown(e);
            grid.LoadingRow += (s, e) =>
            {
                var args = new QueryRowHeightEventArgs(this, e.Row.GetIndex() + 1);
                QueryRowHeight?.Invoke(this, args);
                // Raised only for record rows, as the DataGrid loads each row's container, with
                // RowIndex counted from 1. The header row is never queried, unlike Syncfusion,
                // which raises QueryRowHeight for the header too. When no handler sets Handled,
                // the height is NaN, which leaves it to the DataGrid.
                e.Row.Height = args.Handled ? args.Height : double.NaN;
            };
            grid.CellEditEnding += (s, e) =>
            {
                if (e.EditAction == DataGridEditAction.Commit)
                    Dispatcher.BeginInvoke(new Action(() => CurrentCellValueChanged?.Invoke(this, new CurrentCellValueChangedEventArgs(this))));
            };
            View = new RecordsView(grid);
            GridColumnSizer = new GridColumnSizer(this);
            Host(grid);
        }

        public Columns Columns { get; } = new Columns();
        public ICollectionViewAdv View { get; }
        public GridColumnSizer GridColumnSizer { get; }
        public GridSelectionController SelectionController { get; set; }
        public PrintSettings PrintSettings { get; } = new PrintSettings();
        /// <summary>
        /// Only stored: the hosted DataGrid shows no filter UI, unlike Syncfusion, where this turns
        /// on column filtering.
        /// </summary>
        public bool AllowFiltering { get; set; }
        public bool AllowSorting { get => grid.CanUserSortColumns; set => grid.CanUserSortColumns = value; }

        public GridSelectionMode SelectionMode
        {
            get => selectionMode;
            // Multiple is mapped to the DataGrid's Extended mode, so adding rows needs Ctrl or
            // Shift. In Syncfusion's Multiple mode, a plain click toggles a row's selection.
            set => grid.SelectionMode = (selectionMode = value) == GridSelectionMode.Single ? DataGridSelectionMode.Single : DataGridSelectionMode.Extended;
        }

        public GridSelectionUnit SelectionUnit
        {
            get => selectionUnit;
            set => grid.SelectionUnit = (selectionUnit = value) == GridSelectionUnit.Row ? DataGridSelectionUnit.FullRow : DataGridSelectionUnit.Cell;
        }

        public GridLengthUnitType ColumnSizer
        {
            get => columnSizer;
            set => grid.ColumnWidth = (columnSizer = value) == GridLengthUnitType.Auto ? DataGridLength.Auto
                : value == GridLengthUnitType.Star ? new DataGridLength(1, DataGridLengthUnitType.Star) : DataGridLength.SizeToHeader;
        }

        public GridColumn CurrentColumn => Columns.FirstOrDefault(c => c.Shown != null && c.Shown == grid.CurrentColumn);
        public GridCellInfo CurrentCellInfo => CurrentColumn == null ? null : new GridCellInfo(CurrentColumn);

        public event AutoGeneratingColumnEventHandler AutoGeneratingColumn;
        public event QueryRowHeightEventHandler QueryRowHeight;
        public event CurrentCellValueChangedEventHandler CurrentCellValueChanged;

        /// <summary>Print preview is a device: this stand-in shows nothing.</summary>
        public void ShowPrintPreview() { }

        internal DataGrid Shown => grid;

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == AllowEditingProperty)
                grid.IsReadOnly = !AllowEditing;
            if (e.Property != ItemsSourceProperty)
                return;
            grid.ItemsSource = ItemsSource as IEnumerable;
            if (AutoGenerateColumns)
                GenerateColumns();
        }

        /// <summary>Replaces the generated columns by one per item property that no column maps yet.</summary>
        void GenerateColumns()
        {
            generating = true;
            generated.ForEach(c => Columns.Remove(c));
            generated.Clear();
            foreach (var property in ItemProperties(ItemsSource).Where(p => Columns[p.Name] == null))
            {
                // Only DateTime and DateTime? get a date column, and every other property type
                // gets a text column. Syncfusion picks typed columns, such as check-box columns
                // for bool and numeric columns for numbers.
                GridColumn column = property.PropertyType == typeof(DateTime) || property.PropertyType == typeof(DateTime?) ? new GridDateTimeColumn() : new GridTextColumn();
                column.MappingName = column.HeaderText = property.Name;
                var args = new AutoGeneratingColumnArgs(column);
                AutoGeneratingColumn?.Invoke(this, args);
                if (args.Cancel || args.Column == null)
                    continue;
                args.Column.MappingName = args.Column.MappingName ?? property.Name;
                generated.Add(args.Column);
                Columns.Add(args.Column);
            }
            generating = false;
            ShowColumns();
        }

        void ShowColumns()
        {
            grid.Columns.Clear();
            foreach (var column in Columns)
                grid.Columns.Add(column.Show());
        }
    }

    public class QueryRowHeightEventArgs : GridHandledEventArgs
    {
        public QueryRowHeightEventArgs(object originalSource, int rowIndex) : base(originalSource) { RowIndex = rowIndex; }
        /// <summary>1 for the first record (0 is the header row).</summary>
        public int RowIndex { get; }
        public double Height { get; set; }
    }

    public class CurrentCellValueChangedEventArgs : GridEventArgs
    {
        public CurrentCellValueChangedEventArgs(object originalSource) : base(originalSource) { }
    }

    public delegate void QueryRowHeightEventHandler(object sender, QueryRowHeightEventArgs e);
    public delegate void CurrentCellValueChangedEventHandler(object sender, CurrentCellValueChangedEventArgs e);

    /// <summary>Handles the keys pressed in the grid; the base hands each key to the hosted DataGrid.</summary>
    public class GridSelectionController
    {
        public GridSelectionController(SfDataGrid dataGrid) { }

        internal void HandleKeyDown(KeyEventArgs args)
        {
            args.Handled = true;
            ProcessKeyDown(args);
        }

        protected virtual void ProcessKeyDown(KeyEventArgs args) => args.Handled = false;
    }

    public class GridRowSizingOptions { }

    /// <summary>Measures the height a record's texts need, wrapped in their columns' widths.</summary>
    public class GridColumnSizer
    {
        readonly SfDataGrid dataGrid;
        internal GridColumnSizer(SfDataGrid dataGrid) { this.dataGrid = dataGrid; }

        /// <summary>rowIndex 1 is the first record shown.</summary>
        public bool GetAutoRowHeight(int rowIndex, GridRowSizingOptions options, out double autoHeight)
        {
            var items = dataGrid.Shown.Items;
            autoHeight = 0;
            return rowIndex > 0 && rowIndex <= items.Count && GetAutoRowHeight(items[rowIndex - 1], options, out autoHeight);
        }

        public bool GetAutoRowHeight(object record, GridRowSizingOptions options, out double autoHeight)
        {
            var data = (record as RecordEntry)?.Data ?? record;
            autoHeight = 0;
            // The sizing options are not read, so every column is measured with a plain wrapping
            // TextBlock. Cell templates, cell styles and cell padding add nothing to the height. A
            // column that is not shown is measured at infinite width, so its text does not wrap.
            foreach (var column in dataGrid.Columns)
            {
                var text = new TextBlock { Text = Convert.ToString(PropertyAccess.Instance.GetValue(data, column.MappingName)), TextWrapping = TextWrapping.Wrap };
                text.Measure(new Size(double.IsNaN(column.ActualWidth) || column.ActualWidth <= 0 ? double.PositiveInfinity : column.ActualWidth, double.PositiveInfinity));
                autoHeight = Math.Max(autoHeight, text.DesiredSize.Height);
            }
            return autoHeight > 0;
        }
    }
}
