/*
 * Tests a SQLite report data extension against a throwaway database. The constructor creates a
 * temporary directory holding an item table with three rows, and Dispose removes the directory.
 * Each test points the extension at that file and checks one behaviour: query results with named
 * parameters, connection validation, how the security settings extend the connection string, and
 * empty versus null command text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using Syncfusion.Reporting.DataExtensions.Sqlite;
using Xunit;

public class SQLiteDataExtensionTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test gets its own directory and
    /// database.
    /// </summary>
    readonly string dir = Directory.CreateTempSubdirectory("galnotix-rdl").FullName;
    readonly string db;

    public SQLiteDataExtensionTests()
    {
        db = Path.Combine(dir, "company.s3db");
        using var c = new SQLiteConnection("Data Source=" + db);
        c.Open();
        // The rows are Rice 5, Dal 1 and Tea 3, which the query tests rely on.
        new SQLiteCommand("create table item(name text, qty int, rate real); insert into item values ('Rice', 5, 40.5), ('Dal', 1, 90), ('Tea', 3, 250)", c).ExecuteNonQuery();
    }

    /// <summary>
    /// The recursive delete removes the database file together with its directory.
    /// </summary>
    public void Dispose() => Directory.Delete(dir, true);

    [Fact]
    public void GetDataRunsTheQueryWithItsParameters()
    {
        var ext = new SQLiteDataExtension
        {
            ConnectionString = "Data Source=" + db,
            CommandText = "select name, qty from item where qty >= @minQty order by name",
            QueryParameters = new Dictionary<string, object> { ["@minQty"] = 2 }
        };

        var table = (DataTable)ext.GetData();

        Assert.Equal(new[] { "name", "qty" }, table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
        // With @minQty = 2, Dal (1) drops out, and ordering by name gives Rice before Tea.
        Assert.Equal(new[] { "Rice:5", "Tea:3" }, table.Rows.Cast<DataRow>().Select(r => r["name"] + ":" + r["qty"]));
    }

    [Theory]
    [InlineData("company.s3db", true)]
    [InlineData("no-such-folder/company.s3db", false)]
    [InlineData("", false)] // the folder itself: not a database file
    public void ValidateConnectionOpensTheDatabase(string file, bool expected)
    {
        // An empty file name leaves only the directory path, which must not open as a database.
        Assert.Equal(expected, new SQLiteDataExtension().ValidateConnection("Data Source=" + Path.Combine(dir, file)));
    }

    [Theory]
    [InlineData(true, "admin", "secret", ";Integrated Security=SSPI;")]
    [InlineData(false, "admin", "secret", "; User ID=admin; Password=secret")]
    [InlineData(false, "admin", "", "")]
    [InlineData(false, null, null, "")]
    public void ConnectionStringFollowsTheSecuritySettings(bool integrated, string user, string password, string added)
    {
        string opened = null;
        // Records the connection string at the moment of opening, but only for connections to this
        // test's database.
        SQLiteConnectionEventHandler seen = (s, e) =>
        {
            if (e.EventType != SQLiteConnectionEventType.Opening || !(s is SQLiteConnection c)) return;
            if (c.ConnectionString.Contains(db)) opened = c.ConnectionString;
        };
        // Changed is a static event, so the finally block unhooks it to keep it from seeing other
        // tests' connections.
        SQLiteConnection.Changed += seen;
        try
        {
            new SQLiteDataExtension { IntegratedSecurity = integrated, Username = user, Password = password }.ValidateConnection("Data Source=" + db);
        }
        finally { SQLiteConnection.Changed -= seen; }

        // If no matching open happened, opened stays null and the assertion fails.
        Assert.Equal("Data Source=" + db + added, opened);
    }

    [Fact]
    public void GetDataWithoutCommandText()
    {
        var ext = new SQLiteDataExtension { ConnectionString = "Data Source=" + db, CommandText = "" };
        var table = (DataTable)ext.GetData();
        // A zero sum means there are neither columns nor rows.
        Assert.Equal(0, table.Columns.Count + table.Rows.Count);

        ext.CommandText = null;
        Assert.ThrowsAny<Exception>(() => ext.GetData());
    }
}
