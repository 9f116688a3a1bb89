using GalnoTix.UserSide.UserControlReport;
using Syncfusion.Windows.Reports;
using System.Collections.Generic;
using System.Linq;

namespace GalnoTix
{
    /// <summary>
    /// Voucher print: picks the company's copy of the document's template and has PrintReportView
    /// render it to pdf\&lt;ReportSave&gt;expert.pdf, then print, preview or only keep it, as
    /// print_setting_tbl says.
    /// </summary>
    public static class PrintInvoiceSetting
    {
        /// <summary>
        /// layout true picks &lt;template&gt;_half, _full (or purchase_receipt) as the Print Setting
        /// menu does; false picks &lt;template&gt;.rdl. id, balance and words go to the report's
        /// parameters of those names.
        /// </summary>
        public static void PrintReport(string id, string template, bool layout, string balance, string words)
        {
            print_setting_tbl pst = new KDEDBContext(PropGetSet.Server).print_setting_tbl.FirstOrDefault();
            if (layout)
            {
                template += pst?.setting == 1 ? "_half" : pst?.setting == 2 && template == "purchase" ? "_receipt" : "_full";
            }
            company_cs_tbl company = new KDECSDBContext().company_cs_tbl.FirstOrDefault(r => r.company_id == PropGetSet.SetCompanyId);
            string folder = company == null ? "" : company.template + "/" + company.company_id + "/";
            PrintReportView view = new PrintReportView();
            view.ReportPath = "./ReportTemplate/" + folder + template + ".rdl";
            view.parameters = new List<ReportParameter>
            {
                new ReportParameter { Name = "id", Values = new List<string> { id } },
                new ReportParameter { Name = "balance", Values = new List<string> { balance } },
                new ReportParameter { Name = "words", Values = new List<string> { words } },
            };
            view.Show();
        }
    }
}
