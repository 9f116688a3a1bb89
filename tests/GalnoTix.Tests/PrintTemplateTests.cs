/*
 * Checks the report templates two ways: each template's queries must run against a new company
 * database, and each template name that the source code prints or designs must exist as a file.
 * Root is found by walking up from the test binaries to the solution file. DBDir creates one temp
 * copy of the template database, shared by every theory case and made on first use. The theory
 * points each template at that copy, runs every dataset query and compares the columns it returns
 * with the fields it declares. The fact scans the C# sources for template names and expands the
 * layout suffixes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Syncfusion.Reporting.DataExtensions.Sqlite;
using Xunit;

// The print templates in GalnoTix/ReportTemplate: one for every name the code prints or designs, each a report
// whose queries run on a company database through the SQLite data extension once UCCompany has pointed it there.
public class PrintTemplateTests
{
    static readonly string Root = FindRoot();
    static string Templates => Path.Combine(Root, "GalnoTix", "ReportTemplate");

    static string FindRoot()
    {
        var d = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(d, "GalnoTix.sln"))) d = Path.GetDirectoryName(d);
        return d;
    }

    // A new company's database, as UCCompany makes it: a copy of the template database under DBDirPath.
    static readonly Lazy<string> DBDir = new(() =>
    {
        // The trailing separator is needed because the data source is built by joining this
        // directory and the file name directly.
        var dir = Directory.CreateTempSubdirectory("galnotix-print").FullName + Path.DirectorySeparatorChar;
        File.Copy(Path.Combine(Root, "GalnoTix", "Database", "galnotix_db.s3db"), dir + "Demo_Co.s3db");
        return dir;
    });

    /// <summary>
    /// Each template file name becomes one theory case, sorted by name.
    /// </summary>
    public static IEnumerable<object[]> Files() =>
        Directory.GetFiles(Templates, "*.rdl").Select(f => new object[] { Path.GetFileName(f) }).OrderBy(f => f[0]);

    [Theory]
    [MemberData(nameof(Files))]
    public void QueriesRunOnTheCompanyDatabaseByTheVoucherId(string file)
    {
        // UCCompany's rewrite of the copied template
        var rdl = File.ReadAllText(Path.Combine(Templates, file))
            .Replace("data source=micro_co.s3db", string.Format("data source={0}{1}.s3db;", DBDir.Value, "Demo_Co"));
        var report = XDocument.Parse(rdl).Root;
        // Every element is looked up in the root's own namespace, so the lookups work with
        // whatever RDL schema the template declares.
        XNamespace r = report.Name.Namespace;
        // Single fails the case if a template has no ConnectString or more than one.
        var connect = report.Descendants(r + "ConnectString").Single().Value;
        var parameters = report.Descendants(r + "ReportParameter").Select(p => (string)p.Attribute("Name")).ToList();
        // The parameters must be exactly these three, in this order.
        Assert.Equal(new[] { "id", "balance", "words" }, parameters);
        Assert.NotEmpty(report.Descendants(r + "DataSet"));
        foreach (var set in report.Descendants(r + "DataSet"))
        {
            var query = set.Element(r + "Query");
            // Every query parameter is bound to the string "1", so each query runs once with a
            // fixed value.
            var ext = new SQLiteDataExtension
            {
                ConnectionString = connect,
                CommandText = query.Element(r + "CommandText").Value,
                QueryParameters = query.Descendants(r + "QueryParameter").ToDictionary(p => (string)p.Attribute("Name"), p => (object)"1"),
            };
            var table = (DataTable)ext.GetData();
            // Order counts: a query returning (a, b) fails against declared fields (b, a).
            Assert.Equal(set.Descendants(r + "DataField").Select(f => f.Value), table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
        }
    }

    [Fact]
    public void EveryTemplateTheCodeOpensShips()
    {
        var src = string.Join("\n", Directory.GetFiles(Path.Combine(Root, "GalnoTix", "src"), "*.cs", SearchOption.AllDirectories).Select(File.ReadAllText));
        // PrintInvoiceSetting.PrintReport(id, "<name>", layout, ...): layout picks _half/_full (purchase also _receipt)
        var printed = Regex.Matches(src, @"PrintReport\([^;]*?""(\w+)"",\s*(true|false)")
            .SelectMany(m => m.Groups[2].Value == "false" ? new[] { m.Groups[1].Value }
                : new[] { "_half", "_full" }.Concat(m.Groups[1].Value == "purchase" ? new[] { "_receipt" } : new string[0]).Select(l => m.Groups[1].Value + l));
        // the Print Setting menu's designer paths, "./ReportTemplate/<name>[_{0}].rdl"
        var designed = Regex.Matches(src, @"""\./ReportTemplate/(\w+?)(_\{0\})?\.rdl""")
            .SelectMany(m => m.Groups[2].Success ? new[] { m.Groups[1].Value + "_half", m.Groups[1].Value + "_full" } : new[] { m.Groups[1].Value });
        // Matching ignores case, so a file named with different capitals still counts as shipped.
        var shipped = Directory.GetFiles(Templates, "*.rdl").Select(Path.GetFileNameWithoutExtension).ToHashSet(StringComparer.OrdinalIgnoreCase);
        // For example, PrintReport(id, "<name>", true, ...) requires <name>_half and <name>_full,
        // and "purchase" also requires purchase_receipt. A designer path with _{0} requires both
        // layouts, and Distinct lists each name once.
        var missing = printed.Concat(designed).Distinct().Where(n => !shipped.Contains(n)).ToList();
        Assert.Empty(missing);
    }
}
