/*
 * Shows a report in the Syncfusion designer, first moving its path into a per-company template
 * folder. Callers set printTitle and printPath before the window loads. The Loaded handler reads
 * both and opens the rewritten path.
 */
using GalnoTix.model;
using Syncfusion.Windows.Tools.Controls;
using System;
using System.Linq;
using System.Windows;

namespace GalnoTix.AdminSide
{
    /// <summary>
    /// Interaction logic for PrintSetting.xaml
    /// </summary>
    public partial class PrintSetting : RibbonWindow
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PrintSetting"/> class.
        /// </summary>
        public PrintSetting()
        {
            this.InitializeComponent();
            this.Loaded += new RoutedEventHandler(PrintSetting_Loaded);
        }

        public String printTitle { get; set; }
        /// <summary>
        /// Must be non-null by the time Loaded fires, because Replace is called on it.
        /// </summary>
        public String printPath { get; set; }
        private void PrintSetting_Loaded(object sender, RoutedEventArgs e)
        {
            KDECSDBContext db = new KDECSDBContext();

            ReportDesignerControl.EnableMDIDesigner = false;
            this.Title = printTitle;
            var reportfile = printPath;
            company_cs_tbl company_cs_tbl1 = db.company_cs_tbl.FirstOrDefault(r => r.company_id == PropGetSet.SetCompanyId);

            String company_cs = "";
            if (company_cs_tbl1 != null)
            {
                company_cs = "" + company_cs_tbl1.template + @"/" + @company_cs_tbl1.company_id + "/";
            }
            // Every "ReportTemplate/" in the path is widened. For example, template "T" and
            // company 7 turn "ReportTemplate/a.rdl" into "ReportTemplate/T/7/a.rdl". If no company
            // row is found, company_cs stays empty and the path is unchanged.
            reportfile = reportfile.Replace("ReportTemplate/", "ReportTemplate/" + company_cs + "");

            this.ReportDesignerControl.OpenReport(reportfile);

        }
    }
}
