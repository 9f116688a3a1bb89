/*
 * Renders the report at ReportPath with the given parameters to a PDF in a "pdf" folder, then uses
 * the first print_setting_tbl row and PropGetSet.FromPrintButton to decide whether to close at
 * once, show the PDF in the viewer, or print it and close on a timer. Callers must set ReportPath
 * and parameters before the window loads, because the Loaded handler reads them. The window stays
 * visible only when _default is neither 0 nor 1 and FromPrintButton is neither 1 nor 2.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using Syncfusion.Pdf.Parsing;
using Syncfusion.Windows.Reports.Viewer;
using System.Windows.Threading;

namespace GalnoTix.UserSide.UserControlReport
{
    /// <summary>
    /// Interaction logic for PrintReportView.xaml
    /// </summary>
    public partial class PrintReportView : Window
    {
        public string ReportPath { get; set; }
        DispatcherTimer dispatcherTimer = new DispatcherTimer();
        /// <summary>
        /// Print settings are read from the first row of print_setting_tbl, both here and in the
        /// Loaded handler.
        /// </summary>
        private KDEDBContext vm = new KDEDBContext(PropGetSet.Server);
        public List<Syncfusion.Windows.Reports.ReportParameter> parameters = new List<Syncfusion.Windows.Reports.ReportParameter>();
        public PrintReportView()
        {
            InitializeComponent();

            // Hiding in the constructor as well keeps a direct-print window from showing before
            // Loaded runs.
            if (vm.print_setting_tbl.FirstOrDefault()._default == 1)
            {
                this.Width = 0;
                this.Height = 0;
                this.WindowState = WindowState.Minimized;
                this.WindowStartupLocation = WindowStartupLocation.Manual;
                this.Visibility = Visibility.Hidden;
                this.Opacity = 0;
                this.Hide();
            }
            Loaded += PrintReportView_Loaded;
        }

        private void PrintReportView_Loaded(object sender, RoutedEventArgs e)
        {
            var printsetting = vm.print_setting_tbl.FirstOrDefault();
            if (printsetting._default == 1 || printsetting._default == 0 || PropGetSet.FromPrintButton == 1 || PropGetSet.FromPrintButton == 2)
            {
                this.Width = 0;
                this.Height = 0;
                this.WindowState = WindowState.Minimized;
                this.WindowStartupLocation = WindowStartupLocation.Manual;
                this.Visibility = Visibility.Hidden;
                this.Opacity = 0;
                this.Hide();
            }

            // A relative path, so the folder is resolved against the current working directory.
            if (!Directory.Exists("pdf"))
            {
                Directory.CreateDirectory("pdf");
            }

            PropGetSet.ReportSave = System.Guid.NewGuid().ToString();
            Syncfusion.ReportWriter.ReportWriter reportWriter = new Syncfusion.ReportWriter.ReportWriter(ReportPath);
            reportWriter.SetParameters(parameters);
            reportWriter.ReportProcessingMode = Syncfusion.ReportWriter.ProcessingMode.Local;
            // ReportSave holds the file name stem shared by Save and the later load, giving a file
            // such as pdf\<guid>expert.pdf.
            PropGetSet.ReportSave = System.Guid.NewGuid().ToString();
            reportWriter.Save("pdf\\" + PropGetSet.ReportSave + "expert.pdf", Syncfusion.ReportWriter.WriterFormat.Pdf);
            // With _default 0 and FromPrintButton 0 or 2, only the PDF is written and the view closes.
            if (printsetting._default == 0)
            {
                if (PropGetSet.FromPrintButton == 0 || PropGetSet.FromPrintButton == 2)
                {
                    PropGetSet.FromPrintButton = 0;
                    Close();
                    return;
                }
            }

            // Reopens the PDF just written so the viewer can show or print it.
            PdfLoadedDocument doc1 = new PdfLoadedDocument("pdf\\" + PropGetSet.ReportSave + "expert.pdf");
            pdfViewer.Load(doc1);
            if (printsetting._default == 1 || PropGetSet.FromPrintButton == 1)
            {
                pdfViewer.PrinterSettings.PageSize = Syncfusion.Windows.PdfViewer.PdfViewerPrintSize.CustomScale;
                pdfViewer.PrinterSettings.ScalePercentage = 90;
                // The loop runs from 0 through status inclusive, so it prints status + 1 copies;
                // for example, a status of 2 prints 3.
                for (int i = 0; i <= printsetting.status; i++)
                {
                    pdfViewer.Print();
                }
                // Closing waits for a one-second timer after the print calls instead of closing
                // straight away.
                dispatcherTimer.Tick += dispatcherTimer_Tick;
                dispatcherTimer.Interval = new TimeSpan(0, 0, 1);
                dispatcherTimer.Start();
            }
            else if (PropGetSet.FromPrintButton == 2)
            {
                // The e-mail path keeps the view hidden and prints nothing: it closes.
                Close();
            }
            // Resets the flag so the next view starts from 0.
            PropGetSet.FromPrintButton = 0;
        }

        void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            // Stopping the timer first makes Close run only once.
            dispatcherTimer.Stop();
            Close();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
