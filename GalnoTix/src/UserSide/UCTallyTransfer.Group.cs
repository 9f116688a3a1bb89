using System.Linq;
using System.Xml;
using GalnoTix.model;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Members the Export Daybook path (UCTallyTransfer.LedgersAndDaybook) calls.
    /// </summary>
    public partial class UCTallyTransfer
    {
        /// <summary>
        /// A list of the exported requests that the Export Daybook path builds up and never reads.
        /// </summary>
        string xmlDataFirst;

        /// <summary>
        /// One account group as a Tally GROUP master inside an ENVELOPE, under its ac_under
        /// name; the GST text ("#4; Applicable") is set when given. The balance, Dr/Cr, count
        /// and last-account arguments are not part of a Tally group.
        /// </summary>
        private XmlDocument Group(XmlDocument doc, ac_group_master_tbl group, decimal balance, string drCr, string gstApplicable, int count, bool noAccounts, vw_Tally_Account last)
        {
            XmlDocument x = new XmlDocument();
            x.LoadXml("<ENVELOPE><TALLYMESSAGE><GROUP ACTION=\"Create\"><PARENT/><GSTAPPLICABLE/></GROUP></TALLYMESSAGE></ENVELOPE>");
            XmlElement g = (XmlElement)x.SelectSingleNode("//GROUP");
            g.SetAttribute("NAME", group.name);
            var under = vm.ac_under_tbl.FirstOrDefault(r => r.id == group.ac_under);
            g.SelectSingleNode("PARENT").InnerText = under == null ? "" : under.name;
            g.SelectSingleNode("GSTAPPLICABLE").InnerText = gstApplicable == "" ? "" : "#4;" + gstApplicable;
            return x;
        }
    }
}
