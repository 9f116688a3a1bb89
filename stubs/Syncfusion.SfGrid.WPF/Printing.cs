// Stand-in for Syncfusion's grid printing (Syncfusion.SfGrid.WPF): the print settings an SfDataGrid carries and the
// print manager that lays out columns, widths, row heights and header cells. Printing itself is a device: the
// stand-in grid's ShowPrintPreview shows nothing.
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Syncfusion.UI.Xaml.Grid
{
    public enum PrintOrientation { Portrait, Landscape }
    public enum RowType { DefaultRow }

    public class PrintSettings
    {
        public bool AllowColumnWidthFitToPrintPage { get; set; }
        public PrintManagerBase PrintManagerBase { get; set; }
        public PrintOrientation PrintPageOrientation { get; set; }
        public bool AllowPrintByDrawing { get; set; }
        public bool AllowPrintStyles { get; set; }
        public DataTemplate PrintPageHeaderTemplate { get; set; }
        public DataTemplate PrintPageFooterTemplate { get; set; }
        public double PrintPageHeaderHeight { get; set; }
        public double PrintPageFooterHeight { get; set; }
        public bool AllowRepeatHeaders { get; set; }
        public Thickness PrintPageMargin { get; set; }
    }

    public class PrintManagerBase
    {
        protected SfDataGrid dataGrid;

        public PrintManagerBase(SfDataGrid dataGrid) { this.dataGrid = dataGrid; }

        public bool AllowPrintByDrawing { get; set; }

        protected virtual List<string> GetColumnNames() => dataGrid.Columns.Select(c => c.MappingName).ToList();

        protected virtual double GetColumnWidth(string mappingName)
        {
            var width = dataGrid.Columns[mappingName]?.ActualWidth ?? double.NaN;
            return double.IsNaN(width) ? 0 : width;
        }

        protected virtual double GetRowHeight(object record, int rowIndex, RowType type) => dataGrid.RowHeight;

        public virtual ContentControl GetPrintHeaderCell(string mappingName) => new PrintGridCell { Content = dataGrid.Columns[mappingName]?.HeaderText ?? mappingName };
    }

    public class GridPrintManager : PrintManagerBase
    {
        public GridPrintManager(SfDataGrid dataGrid) : base(dataGrid) { }
    }

    public class PrintGridCell : ContentControl { }
}
