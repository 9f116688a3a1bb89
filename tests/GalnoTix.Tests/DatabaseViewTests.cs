using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace GalnoTix.Tests
{
    /// <summary>The company database's views (001_GalnoTix/Database/galnotix_views.sql) on a database made from the shipped SQL.</summary>
    public class DatabaseViewTests : IDisposable
    {
        static readonly string Root = FindRoot();
        readonly SQLiteConnection db = new SQLiteConnection("Data Source=:memory:");

        public DatabaseViewTests()
        {
            db.Open();
            Exec(File.ReadAllText(Path.Combine(Root, "001_GalnoTix/Database/galnotix_db.sql")));
            Exec(File.ReadAllText(Path.Combine(Root, "001_GalnoTix/Database/galnotix_views.sql")));
        }

        public void Dispose() => db.Dispose();

        static string FindRoot()
        {
            var d = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(d.FullName, "GalnoTix.sln"))) d = d.Parent;
            return d.FullName;
        }

        void Exec(string sql)
        {
            using (var c = new SQLiteCommand(sql, db)) c.ExecuteNonQuery();
        }

        List<object[]> Rows(string sql)
        {
            var rows = new List<object[]>();
            using (var c = new SQLiteCommand(sql, db))
            using (var r = c.ExecuteReader())
                while (r.Read())
                {
                    var row = new object[r.FieldCount];
                    r.GetValues(row);
                    rows.Add(row);
                }
            return rows;
        }

        object One(string sql) => Rows(sql).Single()[0];

        /// <summary>The columns EF maps for each vw_* set of KDEDBContext, read off the entity classes.</summary>
        public static IEnumerable<object[]> MappedViews()
        {
            var src = Path.Combine(Root, "001_GalnoTix/src");
            var sets = Regex.Matches(File.ReadAllText(Path.Combine(src, "KDEDBContext.cs")), @"DbSet<(vw_\w+)>").Select(m => m.Groups[1].Value).ToHashSet();
            foreach (var file in Directory.GetFiles(src, "*.cs", SearchOption.AllDirectories))
                foreach (var part in Regex.Split(File.ReadAllText(file), @"(?=\bclass\s+vw_\w+)").Skip(1))
                {
                    var name = Regex.Match(part, @"class\s+(vw_\w+)").Groups[1].Value;
                    if (!sets.Contains(name)) continue;
                    var cols = new List<string>();
                    string column = null; bool notMapped = false;
                    foreach (var line in part.Split('\n').Skip(1))
                    {
                        if (Regex.IsMatch(line, @"\bclass\s")) break;
                        var c = Regex.Match(line, @"Column\(""([^""]+)""");
                        if (c.Success) column = c.Groups[1].Value;
                        if (line.Contains("[NotMapped]")) notMapped = true;
                        var p = Regex.Match(line, @"public\s+(?:virtual\s+)?(?:Nullable<[\w.]+>|[\w.]+\??)\s*(\w+)\s*\{\s*get;\s*set;");
                        if (!p.Success) continue;
                        if (!notMapped) cols.Add(column ?? p.Groups[1].Value);
                        column = null; notMapped = false;
                    }
                    yield return new object[] { name, string.Join(",", cols) };
                }
        }

        [Theory]
        [MemberData(nameof(MappedViews))]
        public void EveryMappedViewAnswersEveryColumnItsClassNames(string view, string columns)
        {
            // [..] quoting: a "..." name that matches no column would silently be read as a string.
            Rows($"SELECT {string.Join(", ", columns.Split(',').Select(c => "[" + c + "]"))} FROM {view}");
        }
    }
}
