/*
 * Provides export and print helpers for Syncfusion grids, plus a company data holder. ExportExcel
 * takes the first workbook of a dynamically typed engine, asks for a path and saves it as .xls or
 * .xlsx. ExcelOptionsConverter builds ExcelExportingOptions from three bound booleans and stores
 * two of them in static flags that are shared by all instances. CustomPrintManager reshapes
 * printed grids by dropping some columns, widening two others and adding row height based on text
 * length for each row data type.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Markup;
using System.Windows.Controls;
using Syncfusion.Data;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.UI.Xaml.Grid;
using Syncfusion.XlsIO;
using Syncfusion.UI.Xaml.Grid.Converter;
using System.Windows.Data;
using Syncfusion.XlsIO.Implementation;
using Syncfusion.Pdf.Tables;

namespace GalnoTix.model_cs
{
    class clsExportToExcel
    {

        /// <summary>
        /// The engine is dynamic, so Excel.Workbooks[0] is resolved at runtime; a missing member or
        /// an empty workbook list throws inside the try and shows up in the message box.
        /// </summary>
        public static void ExportExcel(dynamic excelEngine)
        {
            try
            {
                var workbook = excelEngine.Excel.Workbooks[0];

                // FilterIndex is 1-based, so 2 preselects the .xlsx entry of the two filters.
                Microsoft.Win32.SaveFileDialog sfd = new Microsoft.Win32.SaveFileDialog()
                {
                    FilterIndex = 2,
                    Filter = "Excel 97 to 2003 Files(*.xls)|*.xls|Excel 2007 to 2010 Files(*.xlsx)|*.xlsx",
                    FileName = "Book1"
                };

                // ShowDialog returns bool?; cancelling or closing the dialog gives false, and
                // nothing is saved.
                if (sfd.ShowDialog() == true)
                {
                    // The using block closes the stream before Process.Start, so the file is no
                    // longer held open when Excel opens it.
                    using (Stream stream = sfd.OpenFile())
                    {
                        // Filter 1 writes Excel 97-2003 format, and any other choice writes Excel
                        // 2010 format. The version is set before SaveAs, so the bytes match the
                        // extension that was picked.
                        if (sfd.FilterIndex == 1)
                            workbook.Version = ExcelVersion.Excel97to2003;
                        else
                            workbook.Version = ExcelVersion.Excel2010;

                        workbook.SaveAs(stream);
                    }

                    //Message box confirmation to view the created workbook.
                    if (MessageBox.Show("Do you want to view the workbook?", "Workbook has been created", System.Windows.MessageBoxButton.YesNo, MessageBoxImage.Asterisk) == MessageBoxResult.Yes)
                    {
                        //Launching the Excel file using the default Application.[MS Excel Or Free ExcelViewer]
                        System.Diagnostics.Process.Start(sfd.FileName);
                    }
                }
            }
            catch (Exception Ex)
            {
              // Any failure is shown as its message with the stack trace appended, and it is not
              // rethrown.
              MessageBox.Show(Ex.Message+Ex.StackTrace);
            }
        }
    }

    public class ExcelOptionsConverter : IMultiValueConverter
    {
        #region Properties

        /// <summary>
        /// The backing field is static, so setting isCustomized on one converter changes the value
        /// that every instance reads.
        /// </summary>
        private static bool _isCustomize = false;
        public bool isCustomized
        {
            get { return _isCustomize; }
            set { _isCustomize = value; }
        }


        /// <summary>
        /// Static like _isCustomize, so the most recent Convert call on any instance decides the
        /// value.
        /// </summary>
        private static bool _isCustomizeRow = false;
        public bool IsCustomizeRow
        {
            get { return _isCustomizeRow; }
            set { _isCustomizeRow = value; }
        }

    #endregion

    #region Implementation

    #region Convert

    /// <summary>
    /// values must hold at least three booleans: outlining, customize and customize-row. Fewer
    /// values throw IndexOutOfRangeException, and a null or non-bool entry fails to unbox.
    /// </summary>
    public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            ExcelExportingOptions options = new ExcelExportingOptions();

            // Only a false value sets outlining; true leaves the option as ExcelExportingOptions
            // created it.
            if (!((bool)values[0]))
            {
                options.AllowOutlining = false;
            }

            // These flags do not go into the returned options, so callers read isCustomized and
            // IsCustomizeRow after conversion.
            if ((bool)values[1])
            {
                this.isCustomized = true;
            }
            else
            {
                this.isCustomized = false;
            }

            if ((bool)values[2])
            {
                this.IsCustomizeRow = true;
            }
            else
            {
                this.IsCustomizeRow = false;
            }

            return options;

        }



        #endregion

        #region ConvertBack
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // Returns null, so the binding can only run one way.
            return null;
        }
        #endregion

        #endregion

    }
    public class CustomPrintManager : GridPrintManager
    {
        #region Constructor

        public CustomPrintManager(SfDataGrid grid)
            : base(grid)
        {
        }
        #endregion

        #region Overrides

        /// <summary>
        /// Starts from every grid column's MappingName in grid order. List.Remove drops only the
        /// first match and ignores names that are absent, so grids without these columns print
        /// unchanged.
        /// </summary>
        protected override List<string> GetColumnNames()
        {

            List<string> mappingNames = this.dataGrid.Columns.Select(x => x.MappingName).ToList();
            mappingNames.Remove("Days");
            mappingNames.Remove("Phone");
            mappingNames.Remove("godown_11");
            mappingNames.Remove("place_11");
            return mappingNames;
           
        }

        /// <summary>
        /// Perticular1 gains 18 and Name gains 15; for example, a base width of 100 gives 118 and
        /// 115. Other columns keep their base width.
        /// </summary>
        protected override double GetColumnWidth(string mappingName)
        {
            int extraWidth = 0;
            if (mappingName == "Perticular1")
            {
                extraWidth = 3 * 6;
            }
            if (mappingName == "Name")
            {
                extraWidth = 3 * 5;
            }
            return base.GetColumnWidth(mappingName) + extraWidth;
          
        }
        protected override double GetRowHeight(object record, int rowIndex, RowType type)
        {
            GridRowSizingOptions options = new GridRowSizingOptions();
            // Extra height uses integer division, so text lengths are halved and truncated: 25
            // characters add 12.
            var rowHeight = 0;
            // Rows at index -1 and rows that are not record entries get only the base height.
            if (rowIndex != -1 && record is RecordEntry)
            {
                // A null Name on these rows throws.
                var accountRow = (record as RecordEntry).Data as vw_account_report;
                if (accountRow != null)
                {
                   // AllowPrintByDrawing is set as a side effect of measuring and is never reset
                   // here, so it stays true for later rows.
                   this.AllowPrintByDrawing = true;
                    if (accountRow.Detailed_Address != null)
                    {
                        // Uses the longer of the two texts: a 30-character Name and a 50-character
                        // address add 25.
                        if (accountRow.Name.Length > accountRow.Detailed_Address.Length)
                        {
                            rowHeight = accountRow.Name.Length / 2;
                        }
                        else
                        { rowHeight = accountRow.Detailed_Address.Length / 2; }

                    }
                    else { rowHeight = accountRow.Name.Length / 2; }
                }

                var stockRow = (record as RecordEntry).Data as vw_stock_current;
                if (stockRow != null)
                {
                   this.AllowPrintByDrawing = true;
                    double contentHeight;
                    // The success result is ignored, and contentHeight is added on top of half the
                    // name length; content 40 and a 20-character name add 50 to the base.
                    dataGrid.GridColumnSizer.GetAutoRowHeight(record, options, out contentHeight);
                    rowHeight = stockRow.Name.Length / 2;
                    // Convert.ToInt32(double) rounds to the nearest integer, with ties going to
                    // the even value.
                    rowHeight = Convert.ToInt32(contentHeight) + rowHeight;
                }
                var gstRow = (record as RecordEntry).Data as vw_gst_r3_report;
                if (gstRow != null)
                {
                    // The extra height comes from Description alone, so a null Description throws
                    // here.
                    rowHeight = gstRow.Description.Length / 2;
                }
                var ledgerRow = (record as RecordEntry).Data as vw_ledger_tran;
                if (ledgerRow != null)
                {
                    if (ledgerRow.Perticular1 != null)
                    {
                        // A null Perticular counts as empty here.
                        if ((ledgerRow.Perticular ?? "").Length > ledgerRow.Perticular1.Length)
                        {
                            rowHeight = ledgerRow.Perticular.Length / 2;
                        }
                        else
                        {
                            rowHeight = ledgerRow.Perticular1.Length / 2;
                        }

                        double contentHeight1;
                        // The row keeps the longer half-length of the two texts. Only when auto
                        // sizing succeeds above 24 does it return content plus that half-length
                        // directly, skipping the base height; content 30 and a 40-character
                        // Perticular1 give 50. Otherwise the code falls through to the base
                        // height.
                        if (dataGrid.GridColumnSizer.GetAutoRowHeight(record, options, out contentHeight1) && contentHeight1 > 24)
                        {
                            return contentHeight1 + rowHeight;
                        }
                        this.AllowPrintByDrawing = true;
                    }
                    else if (ledgerRow.Perticular != null)
                    {
                        // When only Perticular is set, the row gets the same
                        // content-plus-half-length rule as stock rows.
                        this.AllowPrintByDrawing = true;
                        double contentHeight;
                        dataGrid.GridColumnSizer.GetAutoRowHeight(record, options, out contentHeight);
                        rowHeight = ledgerRow.Perticular.Length / 2;
                        rowHeight = Convert.ToInt32(contentHeight) + rowHeight;

                    }
                }
                var pettyCashRow = (record as RecordEntry).Data as GalnoTix.model.vw_petty_cash_tran_main;
                if (pettyCashRow != null)
                {
                    // A null Perticular leaves rowHeight at 0, so the row keeps only the base
                    // height.
                    if (pettyCashRow.Perticular != null)
                    {
                        rowHeight = pettyCashRow.Perticular.Length / 2;
                    }
                }

            }


            // Rows that match none of the types, including index -1, add 0 to the base height.
            return base.GetRowHeight(record, rowIndex, type)
                + rowHeight;
           
        }

        /// <summary>
        /// mappingName is not used, so every header cell is the same empty white PrintGridCell, and
        /// the base header is never built.
        /// </summary>
        public override ContentControl GetPrintHeaderCell(string mappingName)
        {
            return new PrintGridCell()
            {
                Background = new SolidColorBrush(Colors.White)
            };
        }
        #endregion
      

    }
    /// <summary>
    /// Plain holder for company details and license counters, with an empty default constructor.
    /// </summary>
    class viewmodelcompany
    {
        public viewmodelcompany()
        { }
        public long company_id { get; set; }
        public string company_name { get; set; }
        public string company_name_for_db { get; set; }
        public string company_owner { get; set; }
        public Nullable<long> licen_type { get; set; }
        public Nullable<long> total_hits { get; set; }
        public Nullable<long> period_days { get; set; }
        public Nullable<long> status { get; set; }
        public Nullable<System.DateTime> insert_date { get; set; }

    }
}
