using System;
using Syncfusion.XlsIO;
using Syncfusion.UI.Xaml.Grid;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Grid;
namespace Syncfusion.UI.Xaml.TreeGrid.Converter
{
    /// <summary>
    /// Provides extensions methods for exporting TreeGrid dats to PDF/Excel documents.
    /// </summary>
    public static class TreeGridPdfExportExtension
    {
        /// <summary>
        /// Provides extension method for exporting TreeGrid data to pdf document.
        /// </summary>
        /// <param name="treeGrid">exports the TreeGrid data to an PDF document..</param>
        /// <param name="pdfExportingOptions">Pdf exporting options..</param>
        /// <returns>Pdf Document</returns>
        public static PdfDocument ExportToPdf(this SfTreeGrid treeGrid, TreeGridPdfExportingOptions pdfExportingOptions)
        {
            // A fresh converter is made per call, so the maxlevel and PropertyAccessProvider state
            // it holds never carries over between exports.
            var pdfConverter = new TreeGridToPdfConverter();
            PdfDocument pdfDocument = pdfConverter.ExportToPdf(treeGrid, pdfExportingOptions);
            return pdfDocument;
        }

        /// <summary>
        /// Provides extension method for exporting TreeGrid data to pdf grid.
        /// </summary>
        /// <param name="treeGrid">exports the TreeGrid data to an PDF Grid.
        /// </param>
        /// <param name="pdfExportingOptions">Pdf exporting options.
        /// </param>
        /// <returns>Pdf Grid</returns>
        public static PdfGrid ExportToPdfGrid(this SfTreeGrid treeGrid, TreeGridPdfExportingOptions pdfExportingOptions)
        {
            // Each call uses its own converter, because maxlevel is kept as instance state and
            // grows across calls on one instance.
            var pdfConverter = new TreeGridToPdfConverter();
            PdfGrid pdfGrid = pdfConverter.ExportToPdfGrid(treeGrid, pdfExportingOptions);
            return pdfGrid;
        }
    }

    /// <summary>
    /// Provides extensions methods for exporting TreeGrid dats to Excel/Excel worksheet.
    /// </summary>
    public static class TreeGridExcelExportExtension
    {
        /// <summary>
        /// Provides extension method for exporting TreeGrid data to Excel document.
        /// </summary>
        /// <param name="treeGrid">it exports the TreeGrid data to an Excel document.</param>
        /// <param name="excelExportingOptions">options for data exporting Excel Export..</param>
        /// <returns>Excel Engine.</returns>
        /// <remarks>
        /// <para>This is an extension method which converts the passed TreeGrid data to Excel workbook. And returns ExcelEngine that contains the Workbook.</para>
        /// </remarks>
        public static ExcelEngine ExportToExcel(this SfTreeGrid treeGrid, TreeGridExcelExportingOptions excelExportingOptions)
        {
            // A fresh converter per call keeps per-export state apart; the returned ExcelEngine
            // belongs to the caller.
            var exportExcel = new TreeGridToExcelConverter();
            ExcelEngine excelApp = exportExcel.ExportToExcel(treeGrid, excelExportingOptions);
            return excelApp;
        }

        /// <summary>
        /// Provides extension method for exporting TreeGrid data to Excel worksheet.
        /// </summary>
        /// <param name="treeGrid">it exports the TreeGrid data to an Excel document.</param>
        /// <param name="excelExportingOptions">options for data exporting Excel Export..</param>
        /// <param name="worksheet">exports the TreeGrid data to an Excel worksheet.</param>
        public static void ExportToExcel(this SfTreeGrid treeGrid, TreeGridExcelExportingOptions excelExportingOptions, IWorksheet worksheet)
        {
            // The caller owns the worksheet; data is written into it rather than into a new
            // workbook.
            var exportExcel = new TreeGridToExcelConverter();
            exportExcel.ExportToExcel(treeGrid, worksheet, excelExportingOptions);
        }

        /// <summary>
        /// Provides extension method for exporting TreeGrid data to Excel document.
        /// </summary>
        /// <param name="treeGrid">it exports the TreeGrid data to an Excel document.</param>
        /// <param name="workbook">it exports the TreeGrid data to an Excel workbook.</param>
        /// <param name="excelExportingOptions">options for data exporting Excel Export..</param>
        public static void ExportToExcel(this SfTreeGrid treeGrid, IWorkbook workbook, TreeGridExcelExportingOptions excelExportingOptions)
        {
            var exportExcel = new TreeGridToExcelConverter();
            // The workbook version is set from the options before export, so anything written
            // afterwards follows the chosen Excel format.
            workbook.Version = excelExportingOptions.ExcelVersion;
            exportExcel.ExportToExcel(treeGrid, workbook, excelExportingOptions);
        }
    }
}
