// The master screens (UCMasterForm) build their forms from the field-setting rows of the shipped
// company database: a field_name that is no column of the row is dropped from the form, and a combo's
// source_table must be one that KDEDBContext.GetTable lists.
using System;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class MasterSettingsTests
{
    [Theory]
    [InlineData("customer_field_setting_tbl", "ac_master_tbl")]
    [InlineData("supplier_field_setting_tbl", "ac_master_tbl")]
    [InlineData("bank_field_setting_tbl", "ac_master_tbl")]
    [InlineData("bank_loan_field_setting_tbl", "ac_master_tbl")]
    [InlineData("ac_account_field_setting_tbl", "ac_master_tbl")]
    [InlineData("employee_field_setting_tbl", "ac_master_tbl")]
    [InlineData("ac_expense_master_field_setting_tbl", "ac_master_tbl")]
    [InlineData("unsecured_loan_field_setting_tbl", "ac_master_tbl")]
    [InlineData("item_master_field_setting_tbl", "item_master_tbl")]
    [InlineData("asset_master_field_setting_tbl", "asset_master_tbl")]
    [InlineData("stock_field_setting_tbl", "stock_tran_tbl")]
    public void VisibleFieldsAreColumnsOfTheRowAndCombosHaveAKnownSource(string settings, string table)
    {
        var root = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(root, "GalnoTix.sln"))) root = Path.GetDirectoryName(root);
        var known = Regex.Matches(File.ReadAllText(Path.Combine(root, "GalnoTix", "src", "KDEDBContext.cs")), @"tableName == ""(\w+)""")
            .Select(m => m.Groups[1].Value).ToHashSet();
        using var c = new SQLiteConnection("Data Source=" + Path.Combine(root, "GalnoTix", "Database", "galnotix_db.s3db") + ";Read Only=True");
        c.Open();
        var columns = Rows(c, $"SELECT name FROM pragma_table_info('{table}')").Select(r => (string)r[0]).ToHashSet();
        var wrong = Rows(c, $"SELECT field_name, controller_type, source_table FROM {settings} WHERE is_visible = 1")
            .Where(r => !columns.Contains((string)r[0]) && !((string)r[0]).EndsWith("_1") || (string)r[1] == "cmb" && !known.Contains(r[2] as string ?? ""))
            .Select(r => string.Join("|", r));
        Assert.Empty(wrong);
    }

    // UCCompany's save logs its error through ClsStream; with no log folder the write fails, and the retry into
    // LogFile fails the same way, which must end there rather than recurse until the process dies.
    [Fact]
    public void CompanySaveErrorWithNoLogFolderIsDropped()
    {
        GalnoTix.PropGetSet.ErrLogPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()) + Path.DirectorySeparatorChar;
        new GalnoTix.ClsStream().WriteLog("btnadd_Click", "System.Exception: disk full", "frmCompany");
        Assert.False(Directory.Exists(GalnoTix.PropGetSet.ErrLogPath));
    }

    static System.Collections.Generic.List<object[]> Rows(SQLiteConnection c, string sql)
    {
        var rows = new System.Collections.Generic.List<object[]>();
        using var r = new SQLiteCommand(sql, c).ExecuteReader();
        while (r.Read()) { var row = new object[r.FieldCount]; r.GetValues(row); rows.Add(row); }
        return rows;
    }
}
