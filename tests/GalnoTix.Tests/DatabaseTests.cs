// The databases: each shipped .s3db is made from its scripts (in order: tables and seed rows, then
// views once a views script exists). GALNOTIX_WRITE_DB=1 makes ShippedFileHoldsWhatItsScriptsMake
// write the files instead of comparing them.
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

public class DatabaseTests
{
    static readonly string Root = FindRoot();
    static string Src => Path.Combine(Root, "GalnoTix", "src");

    static string FindRoot()
    {
        var d = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(d, "GalnoTix.sln"))) d = Path.GetDirectoryName(d);
        return d;
    }

    // The shipped file and the scripts that make it.
    static string[] Scripts(string s3db)
    {
        var dir = Path.GetDirectoryName(Path.Combine(Root, s3db));
        var name = Path.GetFileNameWithoutExtension(s3db);
        var views = Path.Combine(dir, name.Replace("_db", "_views") + ".sql");
        return new[] { Path.Combine(dir, name + ".sql"), views }.Distinct().Where(File.Exists).ToArray();
    }

    static string Build(string s3db)
    {
        var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".s3db");
        using (var c = new SQLiteConnection("Data Source=" + path))
        {
            c.Open();
            foreach (var script in Scripts(s3db))
                using (var cmd = new SQLiteCommand(File.ReadAllText(script), c)) cmd.ExecuteNonQuery();
        }
        SQLiteConnection.ClearAllPools();
        return path;
    }

    static readonly Lazy<string> Company = new(() => Build("GalnoTix/Database/galnotix_db.s3db"));
    static readonly Lazy<string> CompanyList = new(() => Build("GalnoTix/Database/galnotixCS_db.s3db"));

    static List<object[]> Query(string db, string sql)
    {
        var rows = new List<object[]>();
        using var c = new SQLiteConnection("Data Source=" + db + ";Read Only=True");
        c.Open();
        using var r = new SQLiteCommand(sql, c).ExecuteReader();
        while (r.Read()) { var row = new object[r.FieldCount]; r.GetValues(row); rows.Add(row); }
        return rows;
    }

    static string Dump(string db)
    {
        var sb = new StringBuilder();
        foreach (var o in Query(db, "SELECT type, name, sql FROM sqlite_master ORDER BY name"))
        {
            sb.AppendLine(string.Join("|", o));
            if ((string)o[0] == "table")
                foreach (var row in Query(db, "SELECT * FROM \"" + o[1] + "\" ORDER BY rowid"))
                    sb.AppendLine(string.Join("|", row.Select(v => Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture))));
        }
        return sb.ToString();
    }

    [Theory]
    [InlineData("GalnoTix/Database/galnotix_db.s3db")]
    [InlineData("GalnoTix/Database/galnotixCS_db.s3db")]
    [InlineData("stubs/LicenceServer/licence_server.s3db")]
    public void ShippedFileHoldsWhatItsScriptsMake(string s3db)
    {
        var made = Build(s3db);
        var shipped = Path.Combine(Root, s3db);
        if (Environment.GetEnvironmentVariable("GALNOTIX_WRITE_DB") == "1") File.Copy(made, shipped, true);
        Assert.Equal(Dump(made), Dump(shipped));
    }

    // Columns EF6 maps for an entity class, read from its source: public get/set properties, named
    // by [Column("...")] where given, [NotMapped] left out.
    static readonly string AllSource = string.Join("\n", Directory.GetFiles(Src, "*.cs", SearchOption.AllDirectories)
        .Select(f => Regex.Replace(File.ReadAllText(f), @"/\*.*?\*/|//[^\n]*", "", RegexOptions.Singleline)));

    static IEnumerable<string> Columns(string type)
    {
        var m = Regex.Match(AllSource, @"\bclass\s+" + type + @"\b[^{]*\{");
        int i = m.Index + m.Length, depth = 1, j = i;
        for (; depth > 0; j++) depth += AllSource[j] == '{' ? 1 : AllSource[j] == '}' ? -1 : 0;
        return Regex.Matches(AllSource.Substring(i, j - i),
                @"((?:\[[^\]]*\]\s*)*)public\s+(?:virtual\s+)?[\w<>.,]+(?:\?\s*|\s+)(\w+)\s*\{\s*(?:get;\s*(?:\w+\s+)?set;|set;\s*get;)\s*\}")
            .Where(p => !p.Groups[1].Value.Contains("NotMapped"))
            .Select(p => Regex.Match(p.Groups[1].Value, "Column\\(\\s*\"([^\"]+)\"") is { Success: true } c ? c.Groups[1].Value : p.Groups[2].Value);
    }

    [Theory]
    [InlineData("KDEDBContext.cs", "GalnoTix/Database/galnotix_db.s3db")]
    [InlineData("KDECSDBContext.cs", "GalnoTix/Database/galnotixCS_db.s3db")]
    public void EveryMappedSetHasItsTableWithTheColumnsItsClassNames(string context, string s3db)
    {
        var db = context == "KDEDBContext.cs" ? Company.Value : CompanyList.Value;
        bool views = Scripts(s3db).Length > 1;
        var missing = new List<string>();
        foreach (var type in Regex.Matches(File.ReadAllText(Path.Combine(Src, context)), @"DbSet<([\w.]+)>").Select(m => m.Groups[1].Value.Split('.').Last()).Distinct())
        {
            if (type.StartsWith("vw_") && !views) continue;
            var have = Query(db, "SELECT name FROM pragma_table_info('" + type + "')").Select(r => (string)r[0]).ToList();
            missing.AddRange(have.Count == 0 ? new[] { type } : Columns(type).Except(have).Select(c => type + "." + c));
        }
        Assert.Empty(missing);
    }

    // Rows the code reads by a fixed id or name: single-row lookups with a literal, the ledger entry
    // types and system accounts the postings name, the numbering series, the menu names the home
    // page checks.
    [Fact]
    public void RowsTheCodeLooksUpByIdOrNameAreThere()
    {
        var db = Company.Value;
        var tables = Query(db, "SELECT name FROM sqlite_master WHERE type = 'table'").Select(r => (string)r[0]).ToHashSet();
        var wanted = Regex.Matches(AllSource, @"\.(\w+)\.FirstOrDefault\(\s*\(?(\w+)\)?\s*=>\s*\2\.(\w+)\s*==\s*(""[^""]*""|\d+)\s*\)")
            .Where(m => tables.Contains(m.Groups[1].Value) && !m.Groups[1].Value.EndsWith("_tran_tbl"))
            .Select(m => (m.Groups[1].Value, m.Groups[3].Value, m.Groups[4].Value.Replace('"', '\'')))
            .Concat(Regex.Matches(AllSource, @"(?:InsertLedgerList|LedgerEntry)\(\s*(\d+)").Select(m => ("ledger_entity_type_tbl", "id", m.Groups[1].Value)))
            .Concat(Regex.Matches(AllSource, @"InsertLedgerList\(\s*\d+\s*,\s*(\d+)\s*,").Select(m => ("ac_master_tbl", "id", m.Groups[1].Value)))
            .Concat(Regex.Matches(AllSource, @"GetMax\(""(\w+)""").Select(m => ("ref_numbering_setting_tbl", "name", "'" + m.Groups[1].Value + "'")))
            .Distinct().ToList();
        var absent = wanted.Where(w => Query(db, $"SELECT 1 FROM {w.Item1} WHERE \"{w.Item2}\" = {w.Item3}").Count == 0).ToList();
        var menus = Regex.Matches(AllSource, @"checkAccess\(""([^""]+)""").Select(m => m.Groups[1].Value).Distinct()
            .Where(n => Query(CompanyList.Value, "SELECT 1 FROM menu_master_tbl WHERE menu_name = '" + n + "'").Count == 0);

        Assert.Empty(absent.Select(w => w.ToString()).Concat(menus));
        Assert.Single(Query(db, "SELECT 1 FROM working_year_tbl w JOIN transaction_number_tbl t ON t.year = w.working_year AND t.status = 1 WHERE w.status = 1"));
    }

    static readonly string Shipped = Path.Combine(Root, "GalnoTix/Database/galnotix_db.s3db");
    static readonly string[] Gst = { "HSN_ACS", "CGST_in_per", "CGST_in_Amt", "SGST_in_per", "SGST_in_Amt", "IGST_in_per", "IGST_in_Amt", "Cess_in_per", "Cess_in_Amt" };

    // A voucher's line boxes are its field-setting rows (StockEntry.Fill), each named after a
    // column of its line table; the GST boxes are what the line totals and GST postings read.
    // Unit convert and stock transfer carry no tax, so only their names are checked.
    [Fact]
    public void VoucherFieldSettingsNameLineColumnsAndShowEveryGstColumn()
    {
        var taxed = "purchase PO QC DC PR sales SO SQC SDC SR wholesales cash_sales wcash_sales itemwise_debitnote itemwise_creditnote".Split(' ');
        var wrong = new List<string>();
        foreach (var kind in taxed.Concat(new[] { "unit_convert", "stock_transfer" }))
        {
            var columns = Query(Shipped, $"SELECT name FROM pragma_table_info('{kind}_tran_tbl')").Select(r => (string)r[0]).ToList();
            var rows = Query(Shipped, $"SELECT field_name, is_visible FROM {kind}_tran_field_setting_tbl").ToDictionary(r => (string)r[0], r => Convert.ToInt64(r[1]));
            wrong.AddRange(rows.Keys.Except(columns).Select(f => kind + " names " + f));
            if (taxed.Contains(kind))
                wrong.AddRange(Gst.Intersect(columns).Where(c => !rows.TryGetValue(c, out var v) || v != 1).Select(c => kind + " lacks " + c));
        }
        Assert.Empty(wrong);
    }

    // "Add Charges" (status 1) and "Add GST" (status 2) list the "calculate on" names that
    // calculate() sums by, in the order the add code reads by index (charges: 0 total, 1 net);
    // the GST particulars (status 3) are account names Save posts to.
    [Theory]
    [InlineData("purchase_add_taxes_tbl")]
    [InlineData("sales_add_taxes_tbl")]
    public void ChargeListsHoldTheNamesCalculateAndSaveUse(string table)
    {
        string[] Names(int status) => Query(Shipped, $"SELECT name FROM {table} WHERE status = {status} ORDER BY id").Select(r => (string)r[0]).ToArray();
        Assert.Equal(new[] { "Total Amount", "Net Amount" }, Names(1));
        Assert.Equal(new[] { "Net Amount", "Gross Amount" }, Names(2));
        Assert.NotEmpty(Names(3));
        Assert.All(Names(3), n => Assert.Single(Query(Shipped, $"SELECT 1 FROM ac_master_tbl WHERE Name = '{n}'")));
    }
}
