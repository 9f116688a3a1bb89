// Stand-in for the Syncfusion.UI.Xaml.Grid.Converter types of Syncfusion.SfGridConverter.WPF that 004 does not hold:
// the Excel and PDF exporting options of SfDataGrid, the exporting event-args classes that 004's delegates name, and
// the ExportToExcel / ExportToPdf extensions. Export writes the grid's columns (header text, then one row per record
// of the view, in the view's order) into an XlsIO workbook or a PDF grid.
using System;
using System.Drawing;
using System.Linq;
using Syncfusion.Data;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf.Grid;
using Syncfusion.XlsIO;

namespace Syncfusion.UI.Xaml.Grid.Converter
{
    public class ExcelExportingOptions
    {
        /// <summary>Outline grouped rows. The stand-in grid does not group its rows, so there is nothing to outline.</summary>
        public bool AllowOutlining { get; set; } = true;
    }

    public class PdfExportingOptions
    {
        /// <summary>True: the grid's on-screen column widths are not used; the columns share the page width.</summary>
        public bool FitAllColumnsInOnePage { get; set; }
        /// <summary>Called once, before the grid is drawn, to set the document's page header or footer.</summary>
        public PdfHeaderFooterEventHandler PageHeaderFooterEventHandler { get; set; }
    }

    public class PdfHeaderFooterEventArgs : GridEventArgs
    {
        public PdfHeaderFooterEventArgs(object originalSource, PdfPage pdfPage, PdfDocumentTemplate pdfDocumentTemplate) : base(originalSource)
        {
            PdfPage = pdfPage;
            PdfDocumentTemplate = pdfDocumentTemplate;
        }
        public PdfPage PdfPage { get; }
        public PdfDocumentTemplate PdfDocumentTemplate { get; }
    }

    // Named by 004's delegates only; the stand-in export raises no cell or child-grid events.
    public class GridExcelExportingEventArgs : EventArgs { }
    public class GridCellExcelExportingEventArgs : EventArgs { }
    public class GridPdfExportingEventArgs : EventArgs { }
    public class GridCellPdfExportingEventArgs : EventArgs { }
    public class GridChildExportingEventArgs : EventArgs { }
    public class ChildGridPdfExportingEventArgs : EventArgs { }

    public static class GridExcelExportExtension
    {
        /// <summary>A new workbook whose first worksheet holds a bold header row and the view's records, one per row.</summary>
        public static ExcelEngine ExportToExcel(this SfDataGrid grid, ICollectionViewAdv view, ExcelExportingOptions excelExportingOptions)
        {
            var engine = new ExcelEngine();
            var sheet = engine.Excel.Workbooks.Create().Worksheets[0];
            var header = sheet.Workbook.CreateStyle();
            header.Bold = true;
            var columns = grid.Columns.ToList();
            var access = view.GetPropertyAccessProvider();
            for (int c = 0; c < columns.Count; c++)
            {
                sheet[1, c + 1].Value = columns[c].HeaderText ?? columns[c].MappingName;
                sheet[1, c + 1].CellStyle = header;
                if (!double.IsNaN(columns[c].ActualWidth))
                    sheet.SetColumnWidthInPixels(c + 1, columns[c].ActualWidth);
            }
            int row = 2;
            foreach (var record in view)
            {
                for (int c = 0; c < columns.Count; c++)
                    sheet[row, c + 1].Value = access.GetValue(record, columns[c].MappingName);
                row++;
            }
            return engine;
        }
    }

    public static class GridPdfExportExtension
    {
        /// <summary>A new PDF document holding the grid's columns and records as a table, paged with the header repeated.</summary>
        public static PdfDocument ExportToPdf(this SfDataGrid grid, PdfExportingOptions pdfExportingOptions)
        {
            var document = new PdfDocument();
            var page = document.Pages.Add();
            pdfExportingOptions.PageHeaderFooterEventHandler?.Invoke(document, new PdfHeaderFooterEventArgs(grid, page, document.Template));
            var columns = grid.Columns.ToList();
            var access = grid.View.GetPropertyAccessProvider();
            var pdfGrid = new PdfGrid { RepeatHeader = true };
            pdfGrid.Columns.Add(columns.Count);
            pdfGrid.Headers.Add(1);
            pdfGrid.Headers[0].ApplyStyle(new PdfGridCellStyle { StringFormat = new PdfStringFormat(PdfTextAlignment.Center, PdfVerticalAlignment.Middle) });
            for (int c = 0; c < columns.Count; c++)
            {
                pdfGrid.Headers[0].Cells[c].Value = columns[c].HeaderText ?? columns[c].MappingName;
                // On-screen pixels to points (3/4).
                if (!pdfExportingOptions.FitAllColumnsInOnePage && !double.IsNaN(columns[c].ActualWidth))
                    pdfGrid.Columns[c].Width = (float)(columns[c].ActualWidth * 0.75);
            }
            foreach (var record in grid.View)
            {
                var row = pdfGrid.Rows.Add();
                for (int c = 0; c < columns.Count; c++)
                    row.Cells[c].Value = access.GetFormattedValue(record, columns[c].MappingName);
            }
            pdfGrid.Draw(page, new PointF(), new PdfGridLayoutFormat { Layout = PdfLayoutType.Paginate });
            return document;
        }
    }
}
