/*
 * Each test runs against a fresh in-memory SQLite database built from the shipped schema script
 * and then the views script. The test seeds a few rows with high ids (9001, 901) and reads the
 * views back through the Rows, One and Dec helpers. xUnit makes a new instance per test, so the
 * constructor and Dispose keep every test's data apart. One fact copies the database to a
 * temporary file so KDEDBContext's LINQ queries can run on it. The theory reads the entity
 * classes' source to learn each mapped view's columns, then checks that the view answers them with
 * a compatible declared type.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace GalnoTix.Tests
{
    /// <summary>The company database's views (GalnoTix/Database/galnotix_views.sql) on a database made from the shipped SQL.</summary>
    public class DatabaseViewTests : IDisposable
    {
        /// <summary>
        /// Resolved once for the type. FindRoot walks up from the test output folder to the folder
        /// holding GalnoTix.sln. If no ancestor has it, d becomes null and the loop throws.
        /// </summary>
        static readonly string Root = FindRoot();
        /// <summary>
        /// A ":memory:" database lives only as long as this connection, so Dispose discards
        /// everything the test wrote.
        /// </summary>
        readonly SQLiteConnection db = new SQLiteConnection("Data Source=:memory:");

        public DatabaseViewTests()
        {
            db.Open();
            // The schema script must run first, because the views script refers to its tables.
            Exec(File.ReadAllText(Path.Combine(Root, "GalnoTix/Database/galnotix_db.sql")));
            Exec(File.ReadAllText(Path.Combine(Root, "GalnoTix/Database/galnotix_views.sql")));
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
            // One call runs a whole multi-statement script, which is how the tests seed several
            // tables at once.
            using (var c = new SQLiteCommand(sql, db)) c.ExecuteNonQuery();
        }

        /// <summary>
        /// Buffers every row as the provider's raw values: DBNull for NULL, and long for integers,
        /// which is why the asserts compare with 2L and 9001L.
        /// </summary>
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

        /// <summary>
        /// Single throws unless the query returns exactly one row, so each use also checks the row
        /// count.
        /// </summary>
        object One(string sql) => Rows(sql).Single()[0];

        /// <summary>
        /// A NULL sum or amount counts as 0. Any other value (long, double, string) is converted so
        /// that expected decimals like 300m compare equal.
        /// </summary>
        decimal Dec(object v) => v is DBNull ? 0 : Convert.ToDecimal(v);

        // Masters, item vouchers, entries (rows written as the save code writes them).
        [Fact]
        public void MastersShowGroupAndAreaNamesAndFilterByKind()
        {
            // The customer and supplier share group 901. Area is stored as the text '901' yet must
            // resolve to the area row with id 901.
            Exec(@"INSERT INTO ac_group_master_tbl(id, name) VALUES (901, 'Debtors X');
                   INSERT INTO area_or_branch_master_tbl(id, name) VALUES (901, 'North X');
                   INSERT INTO ac_master_tbl(id, Name, Is_cust_supp_other, ac_group_master, Area) VALUES
                     (9001, 'Cust X', 'customer', 901, '901'), (9002, 'Supp X', 'supplier', 901, '901');");
            // Single also proves that the supplier 9002 is kept out of the customer view.
            var c = Rows("SELECT Name, ac_group_master_1, area_1 FROM vw_customer_master WHERE id >= 9001").Single();
            Assert.Equal(new object[] { "Cust X", "Debtors X", "North X" }, c);
            // The account view lists both kinds, so its count over the two seeded ids is 2.
            Assert.Equal(2L, One("SELECT COUNT(*) FROM vw_ac_account_master WHERE id >= 9001"));
            // A loan saved with its group left blank takes the group marked for loans (UCAccountMaster), so the trial balance lists it
            Exec("INSERT INTO ac_master_tbl(id, Name, Is_cust_supp_other, ac_group_master) VALUES (9003, 'Loan X', 'loan', (SELECT id FROM ac_group_master_tbl WHERE Is_cust_supp_other = 'loan'))");
            // The loan's group comes from the seeded group whose Is_cust_supp_other is 'loan', the
            // same lookup the comment above describes.
            Assert.Equal(1L, One("SELECT COUNT(*) FROM vw_trailbalance_report WHERE id = 9003"));
        }

        [Fact]
        public void VoucherLinesAndHeaderShowNamesAndInterest()
        {
            // One credit sale of 300 made of two lines (2 × 100 and 1 × 100). Its ledger row
            // carries entity_type 4 with 12.5 interest, and the due date is 2024-04-20.
            Exec(@"INSERT INTO item_master_tbl(id, Name, Uid) VALUES (9001, 'Soap X', 'U1');
                   INSERT INTO company_for_item_brand_tbl(id, name) VALUES (901, 'Brand X');
                   INSERT INTO unit_1_tbl(id, name) VALUES (901, 'Box X');
                   INSERT INTO godown_master_tbl(id, name) VALUES (901, 'Main X');
                   INSERT INTO ac_master_tbl(id, Name) VALUES (9001, 'Cust X');
                   INSERT INTO cs_billing_configration_tbl(id, name, type) VALUES (901, 'Retail X', 1);
                   INSERT INTO sales_tran_main_tbl(id, tr_no, tr_date, account_id, main_type, gross_amount, due_date, isPaid)
                     VALUES (901, '7', '2024-04-10 00:00:00', 9001, 901, 300, '2024-04-20 00:00:00', 0);
                   INSERT INTO sales_tran_tbl(id, sales_master_id, Name, Brand_Name, Unit, godown, Qty, Credit_Sale_Rate, Total)
                     VALUES (9001, 901, 9001, 901, 901, 901, 2, 100, 200), (9002, 901, 9001, 901, 901, 901, 1, 100, 100);
                   INSERT INTO ledger_tran_tbl(account_id, entity_type_id, tran_main_id, debit_amount, interest) VALUES (9001, 4, 901, 300, 12.5);");
            // Name is the item's name joined in, while [Name:1] is the raw item id the line stores
            // under the same column name.
            var lines = Rows("SELECT Sr_No, Name, [Name:1], Brand_Name, Unit, godown, Qty FROM vw_sales_tran WHERE sales_master_id = 901 ORDER BY id");
            // Sr_No is text counted per bill in id order: "1" here and "2" for the next line.
            // Take(6) leaves Qty unchecked.
            Assert.Equal(new object[] { "1", "Soap X", 9001L, "Brand X", "Box X", "Main X" }, lines[0].Take(6));
            Assert.Equal("2", lines[1][0]);
            // Type comes from the billing configuration row that main_type 901 points to, and
            // Interest from the ledger row of this bill.
            var head = Rows("SELECT Type, Name, GrossAmount, Interest, Days FROM vw_sales_tran_main WHERE Id = 901").Single();
            // Strings pass through and numbers go through Dec, so the check is independent of how
            // SQLite stored 300 and 12.5.
            Assert.Equal(new object[] { "Retail X", "Cust X", 300m, 12.5m }, head.Take(4).Select(v => v is string ? v : Dec(v)));
            // Only the sign of Days is checked: the due date lies before the run date.
            Assert.True(Convert.ToInt64(head[4]) > 0);
        }

        [Fact]
        public void EntriesShowAccountBankAndJournalSides()
        {
            // Receipt 901 and payment 901 are pending (status 0). Receipt 902 is cleared (1) and
            // payment 902 bounced (2). The journal debits Bank X (status 1) and credits Cust X
            // (status 2).
            Exec(@"INSERT INTO ac_master_tbl(id, Name) VALUES (9001, 'Cust X'), (9002, 'Bank X');
                   INSERT INTO receipt_entry_tbl(id, tr_no, tr_date, iscash, account_id, amount, bank_account_id, status)
                     VALUES (901, 5, '2024-04-10 00:00:00', 1, 9001, 500, 9002, 0), (902, 6, '2024-04-10 00:00:00', 1, 9001, 80, 9002, 1);
                   INSERT INTO payment_entry_tbl(id, tr_date, iscash, account_id, amount, status)
                     VALUES (901, '2024-04-10 00:00:00', 1, 9001, 40, 0), (902, '2024-04-10 00:00:00', 1, 9001, 40, 2);
                   INSERT INTO journal_main_tbl(id, tr_no, debit_total) VALUES (901, '3', 70);
                   INSERT INTO journal_tran_tbl(journal_master_id, ac_id, amount, status) VALUES (901, 9002, 70, 1), (901, 9001, 70, 2);");
            // Bank is the name of bank_account_id 9002, and Status is the raw 0.
            Assert.Equal(new object[] { "Cust X", "Bank X", 0L }, Rows("SELECT Name, Bank, Status FROM vw_receipt_entry WHERE Id = 901").Single());
            // The pending cheques (status 0) are listed, the cleared (1) and bounced (2) are not.
            Assert.Equal(new[] { "Receipt 901", "Payment 901" }, Rows("SELECT EntryType || ' ' || Id FROM vw_bank_reconcilation UNION ALL SELECT EntryType || ' ' || Id FROM vw_bank_reconcilation_payment").Select(r => r[0]));
            // The side is taken from each journal line's status: 1 gives the debit account and 2
            // the credit account.
            Assert.Equal(new object[] { "Bank X", "Cust X" }, Rows("SELECT DebitAccountName, CreditAccountName FROM vw_journal_main WHERE Id = 901").Single());
        }

        // Stock, profit, GST (the stock and ledger posting itself: PostingTests).
        [Fact]
        public void CurrentStockPerBatchAndProfitOfTheSale()
        {
            // Two purchased batches (status 1), a sale drawing 4 from A (status 2, self_id = A), a voided draw
            // (status 0), a purchase DC of 8 fully pulled into a purchase (status 3, self_id = the DC row).
            Exec(@"INSERT INTO item_master_tbl(id, Name) VALUES (9001, 'Soap X');
                   INSERT INTO stock_tran_tbl(id, item_master_id, tran_date, qty, rate, rate_inc, batch_no, status, entity, entity_master_id, self_id) VALUES
                     (9001, 9001, '2024-04-01 00:00:00', 10, 100, 100, 'A', 1, 1, 1, NULL),
                     (9002, 9001, '2024-04-02 00:00:00', 5, 120, 120, 'B', 1, 1, 1, NULL),
                     (9003, 9001, '2024-04-05 00:00:00', 4, 150, 150, 'A', 2, 2, 7, 9001),
                     (9004, 9001, '2024-04-05 00:00:00', 3, 150, 150, 'A', 0, 2, 8, 9001),
                     (9005, 9001, '2024-04-03 00:00:00', 8, 90, 90, 'C', 1, 3, 2, NULL),
                     (9006, 9001, '2024-04-04 00:00:00', 8, 90, 90, 'C', 3, 1, 3, 9005),
                     (9007, 9001, '2024-04-06 00:00:00', 1, 120, 120, 'B', 2, 10, 1, 9002),
                     (9008, 9001, '2024-04-06 00:00:00', 1, 120, 120, 'B', 2, 12, 1, 9002),
                     (9009, 9001, '2024-04-06 00:00:00', 1, 120, 120, 'B', 2, 14, 1, 9002);");
            // Worked quantities: A is 10 − 4 = 6, since the voided draw 9004 is not subtracted. B
            // is 5 − 1 − 1 − 1 = 2. The DC row 9005 is 8 − 8 = 0, and purchase row 9006 keeps its
            // 8.
            var cur = Rows("SELECT id, qty FROM vw_stock_current WHERE item_master_id = 9001 ORDER BY id").ToDictionary(r => (long)r[0], r => Dec(r[1]));
            Assert.Equal(new Dictionary<long, decimal> { [9001] = 6, [9002] = 2, [9005] = 0, [9006] = 8 }, cur);
            // vw_stock_tran lists only stock-in rows with something left, so 9005 at 0 and every
            // draw row drop out.
            Assert.Equal(new long[] { 9001, 9002, 9006 }, Rows("SELECT id FROM vw_stock_tran WHERE item_master_id = 9001 ORDER BY id").Select(r => (long)r[0]));
            // Only the real sale 9003 appears. sales_amount is 4 × 150 = 600 and pur_amount is 4 ×
            // 100 from batch row 9001 (pid) = 400. The voided draw, transfer, conversion and
            // disposal add nothing.
            var p = Rows("SELECT id, pid, sales_amount, pur_amount, EntryType FROM vw_profit_report").Single();
            Assert.Equal(new object[] { 9003L, 9001L, 600m, 400m, "Credit Sale" }, new[] { p[0], p[1], Dec(p[2]), Dec(p[3]), p[4] });
            // A transfer (10), a unit conversion (12) and a disposal (14) draw stock but are no sale.
            Assert.Equal("Disposed", One("SELECT EntryType FROM vw_stock_report WHERE id = 9009"));
        }

        // Each kind of sale numbers its bills and lines from 1; the view's key still tells their lines apart.
        [Fact]
        public void SalesReportKeepsALineOfEachKindApart()
        {
            // A credit sale and a cash sale both use id 1 for their bill and for their line.
            Exec(@"INSERT INTO ac_master_tbl(id, Name) VALUES (9001, 'Cust X');
                   INSERT INTO sales_tran_main_tbl(id, tr_no, account_id) VALUES (1, '1', 9001);
                   INSERT INTO cash_sales_tran_main_tbl(id, tr_no, account_id) VALUES (1, '1', 9001);
                   INSERT INTO sales_tran_tbl(id, sales_master_id, Qty) VALUES (1, 1, 2);
                   INSERT INTO cash_sales_tran_tbl(id, cash_sales_master_id, Qty) VALUES (1, 1, 3);");
            // Joining the view's id columns and the account gives one distinct key per line, so
            // the count is 2 even though every raw id is 1.
            Assert.Equal(2L, One("SELECT COUNT(DISTINCT id || ' ' || [id:1] || ' ' || [Id:2] || ' ' || Account_Id) FROM vw_sales_report"));
        }

        [Fact]
        public void IntraAndInterStateSalesLandInGstRows()
        {
            // A credit sale with CGST + SGST 9 % each and a whole sale with IGST 18 %, both on 1000 taxable.
            Exec(@"INSERT INTO ac_master_tbl(id, Name, GSTIN, cust_supp_type) VALUES (9001, 'Cust X', '24AAA', 2);
                   INSERT INTO sales_tran_main_tbl(id, tr_no, tr_date, account_id, gross_amount) VALUES (901, '1', '2024-04-10 00:00:00', 9001, 1180);
                   INSERT INTO wholesales_tran_main_tbl(id, tr_no, tr_date, account_id, gross_amount) VALUES (901, '1', '2024-04-10 00:00:00', 9001, 1180);
                   INSERT INTO sales_tran_tbl(id, sales_master_id, Qty, HSN_ACS, CGST_in_per, CGST_in_Amt, SGST_in_per, SGST_in_Amt, Total)
                     VALUES (901, 901, 1, 'H1', 9, 90, 9, 90, 1180);
                   INSERT INTO wholesales_tran_tbl(id, wholesales_master_id, Qty, HSN_ACS, IGST_in_per, IGST_in_Amt, Total)
                     VALUES (901, 901, 1, 'H1', 18, 180, 1180);");
            // Rows of this invoice id from both kinds, ordered by entity_type: 1 for the credit
            // sale and 3 for the whole sale.
            var r1 = Rows("SELECT entity_type, Rate, TaxableValue, CGSTAmount, SGSTAmount, IGSTAmount, InvoiceValue FROM vw_gst_r1_report WHERE master_id = 901 ORDER BY entity_type")
                .Select(r => string.Join(" ", r.Select(v => v is string ? v : Dec(v).ToString("0.##")))).ToArray();
            // Both invoices show Rate 18 and taxable 1000 out of 1180. The tax goes to CGST + SGST
            // (90 + 90) on the credit sale and to IGST 180 on the whole sale.
            Assert.Equal(new[] { "1 18 1000 90 90 0 1180", "3 18 1000 0 0 180 1180" }, r1);
            var hsn = Rows("SELECT TotalQty, TaxableValue, CGSTAmount, IGSTAmount FROM vw_HSNSUM_R1_reports WHERE HSN_ACS = 'H1'").Single();
            // The HSN summary adds both lines under H1: qty 1 + 1 = 2, taxable 1000 + 1000 = 2000,
            // CGST 90 and IGST 180.
            Assert.Equal(new[] { 2m, 2000m, 90m, 180m }, hsn.Select(Dec));
            // No purchase was seeded, so the purchase-side report is empty.
            Assert.Equal(0L, One("SELECT COUNT(*) FROM vw_gst_r2_report"));
        }

        // The GST screens pick each invoice's lines by Rate through the context with a decimal, and keep
        // invoices of different kinds apart (sales by entity_type, notes by Reason); every kind numbers from 1.
        // B2CS and B2CL read the same parties (types 1, 4 and none): a small sale to a consumer, a large cash
        // sale to the seeded Cash ledger (id 3).
        [Fact]
        public void GstScreensFindEachFirstInvoiceByRateAndKind()
        {
            Exec(@"INSERT INTO ac_master_tbl(id, Name, GSTIN, cust_supp_type) VALUES (9001, 'Party X', '24AAA', 2), (9002, 'Consumer X', NULL, 4);
                   INSERT INTO sales_tran_main_tbl(id, tr_no, tr_date, account_id, gross_amount) VALUES (1, '1', '2024-04-10 00:00:00', 9001, 118);
                   INSERT INTO cash_sales_tran_main_tbl(id, tr_no, tr_date, account_id, gross_amount) VALUES (1, '1', '2024-04-10 00:00:00', 9001, 118);
                   INSERT INTO wholesales_tran_main_tbl(id, tr_no, tr_date, account_id, gross_amount) VALUES (1, '1', '2024-04-10 00:00:00', 9001, 118);
                   INSERT INTO purchase_tran_main_tbl(id, tr_no, tr_date, account_id, gross_amount) VALUES (1, '1', '2024-04-10 00:00:00', 9001, 118);
                   INSERT INTO PR_tran_main_tbl(id, tr_no, tr_date, account_id, gross_amount) VALUES (1, '1', '2024-04-10 00:00:00', 9001, 118);
                   INSERT INTO itemwise_debitnote_tran_main_tbl(id, tr_no, tr_date, account_id, gross_amount) VALUES (1, '1', '2024-04-10 00:00:00', 9001, 118);
                   INSERT INTO SR_tran_main_tbl(id, tr_no, tr_date, account_id, gross_amount) VALUES (1, '1', '2024-04-10 00:00:00', 9001, 118);
                   INSERT INTO itemwise_creditnote_tran_main_tbl(id, tr_no, tr_date, account_id, gross_amount) VALUES (1, '1', '2024-04-10 00:00:00', 9001, 118);
                   INSERT INTO sales_tran_tbl(id, sales_master_id, CGST_in_per, SGST_in_per, Total) VALUES (1, 1, 9, 9, 118);
                   INSERT INTO cash_sales_tran_tbl(id, cash_sales_master_id, CGST_in_per, SGST_in_per, Total) VALUES (1, 1, 9, 9, 118);
                   INSERT INTO wholesales_tran_tbl(id, wholesales_master_id, IGST_in_per, Total) VALUES (1, 1, 18, 118);
                   INSERT INTO purchase_tran_tbl(id, purchase_master_id, IGST_in_per, Total) VALUES (1, 1, 18, 118);
                   INSERT INTO PR_tran_tbl(id, PR_master_id, IGST_in_per, Total) VALUES (1, 1, 18, 118);
                   INSERT INTO itemwise_debitnote_tran_tbl(id, itemwise_debitnote_master_id, IGST_in_per, Total) VALUES (1, 1, 18, 118);
                   INSERT INTO SR_tran_tbl(id, SR_master_id, IGST_in_per, Total) VALUES (1, 1, 18, 118);
                   INSERT INTO itemwise_creditnote_tran_tbl(id, itemwise_creditnote_master_id, IGST_in_per, Total) VALUES (1, 1, 18, 118);
                   INSERT INTO sales_tran_main_tbl(id, tr_no, tr_date, account_id, gross_amount) VALUES (2, '2', '2024-04-10 00:00:00', 9002, 100);
                   INSERT INTO cash_sales_tran_main_tbl(id, tr_no, tr_date, account_id, gross_amount) VALUES (3, '3', '2024-04-10 00:00:00', 3, 300000);
                   INSERT INTO sales_tran_tbl(id, sales_master_id, Total) VALUES (2, 2, 100);
                   INSERT INTO cash_sales_tran_tbl(id, cash_sales_master_id, Total) VALUES (3, 3, 300000);");
            // KDEDBContext opens a connection string, so the in-memory data is written to a
            // temporary file with VACUUM INTO first.
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".s3db");
            using (var c = new SQLiteCommand("VACUUM INTO @file", db))
            {
                c.Parameters.AddWithValue("@file", file);
                c.ExecuteNonQuery();
            }
            using (var vm = new KDEDBContext("data source=" + file))
            {
                // A decimal? variable makes the Rate comparison a parameter, as it is on the
                // screens.
                decimal? rate = 18;
                // Credit sale, cash sale and whole sale all have master_id 1 and are told apart
                // only by entity_type, giving 3 pairs.
                Assert.Equal(3, vm.vw_gst_r1_report.Where(r => r.Rate == rate).Select(r => new { r.master_id, r.entity_type }).Distinct().Count());
                Assert.Equal(3, vm.vw_b2bcs_report.Where(r => r.Rate == rate).Select(r => new { r.master_id, r.entity_type }).Distinct().Count());
                // Exactly one row of the purchase-side report has Rate 18.
                Assert.Single(vm.vw_gst_r2_report.Where(r => r.Rate == rate));
                // The note invoices all have master_id 1 and are told apart by Reason, giving 2
                // pairs.
                Assert.Equal(2, vm.vw_cdn_report.Where(r => r.Rate == rate).Select(r => new { r.master_id, r.Reason }).Distinct().Count());
                Assert.Equal(2, vm.vw_cdn_r1_report.Where(r => r.Rate == rate).Select(r => new { r.master_id, r.Reason }).Distinct().Count());
                // Only sale 2 (100, to the type-4 consumer) is at most 250000 among those parties,
                // so the single master_id is 2.
                Assert.Equal(2L, vm.vw_b2bcs_report.Where(r => (r.cust_supp_type == (long)CustSupp.Customer || r.cust_supp_type == 4 || r.cust_supp_type == null) && r.InvoiceValue <= 250000).Select(r => r.master_id).Single());
                // Only cash sale 3 (300000, to ledger 3) exceeds 250000 among those parties, so
                // the single master_id is 3.
                Assert.Equal(3L, vm.vw_gst_r1_report.Where(r => (r.cust_supp_type == 1 || r.cust_supp_type == 4 || r.cust_supp_type == null) && r.InvoiceValue > 250000).Select(r => r.master_id).Single());
            }
            // The context is already disposed here. A failed assert above skips this delete.
            File.Delete(file);
        }

        /// <summary>The columns EF maps for each vw_* set of KDEDBContext, read off the entity classes.</summary>
        public static IEnumerable<object[]> MappedViews()
        {
            // Entity classes are searched under GalnoTix/src, and the same folder holds
            // KDEDBContext.cs.
            var src = Path.Combine(Root, "GalnoTix/src");
            // Only views exposed as a DbSet<vw_…> on the context are checked.
            var sets = Regex.Matches(File.ReadAllText(Path.Combine(src, "KDEDBContext.cs")), @"DbSet<(vw_\w+)>").Select(m => m.Groups[1].Value).ToHashSet();
            // Each file is split just before every "class vw_…". Skip(1) drops the text ahead of
            // the first class, so each part begins with one view class.
            foreach (var file in Directory.GetFiles(src, "*.cs", SearchOption.AllDirectories))
                foreach (var part in Regex.Split(File.ReadAllText(file), @"(?=\bclass\s+vw_\w+)").Skip(1))
                {
                    var name = Regex.Match(part, @"class\s+(vw_\w+)").Groups[1].Value;
                    // A vw_ class with no DbSet is skipped.
                    if (!sets.Contains(name)) continue;
                    var cols = new List<string>();
                    // An attribute line comes before its property, so the pending [Column] name
                    // and [NotMapped] flag are held until the next property line.
                    string column = null; bool notMapped = false;
                    foreach (var line in part.Split('\n').Skip(1))
                    {
                        // The next class of any name ends this class's properties.
                        if (Regex.IsMatch(line, @"\bclass\s")) break;
                        var c = Regex.Match(line, @"Column\(""([^""]+)""");
                        if (c.Success) column = c.Groups[1].Value;
                        if (line.Contains("[NotMapped]")) notMapped = true;
                        // Group 1 is T of Nullable<T>, group 2 is a plain or ?-suffixed type, and
                        // group 3 is the property name. For example, "public
                        // Nullable<System.DateTime> tr_date { get; set; }" gives "tr_date
                        // DateTime".
                        var p = Regex.Match(line, @"public\s+(?:virtual\s+)?(?:Nullable<(?:System\.)?(\w+)>|(\w+)\??)\s*(\w+)\s*\{\s*get;\s*set;");
                        if (!p.Success) continue;
                        // A [Column("…")] name replaces the property name in the entry.
                        if (!notMapped) cols.Add((column ?? p.Groups[3].Value) + " " + p.Groups[1].Value + p.Groups[2].Value);
                        // The reset stops an attribute from carrying over to the following
                        // property.
                        column = null; notMapped = false;
                    }
                    // One theory case per view: its name and a comma-joined list of "column type"
                    // entries.
                    yield return new object[] { name, string.Join(",", cols) };
                }
        }

        [Theory]
        [MemberData(nameof(MappedViews))]
        public void EveryMappedViewAnswersEveryColumnItsClassNames(string view, string columns)
        {
            // Each entry splits into [column, CLR type name].
            var cols = columns.Split(',').Select(c => c.Split(' ')).ToList();
            // [..] quoting: a "..." name that matches no column would silently be read as a string.
            Rows($"SELECT {string.Join(", ", cols.Select(c => "[" + c[0] + "]"))} FROM {view}");
            // A column taken straight from a table keeps its declared type, which decides the reader's typed getters.
            var decl = Rows($"PRAGMA table_info({view})").ToDictionary(r => (string)r[1], r => ((string)r[2]).ToUpperInvariant());
            // A column computed by an expression has an empty declared type in table_info and is
            // skipped.
            foreach (var c in cols.Where(c => decl[c[0]] != ""))
            {
                // Only columns taken straight from a table reach here with their declared type,
                // such as VARCHAR(50) or NUMERIC.
                var d = decl[c[0]];
                bool text = Regex.IsMatch(d, "CHAR|CLOB|TEXT"), date = Regex.IsMatch(d, "DATE|TIME");
                // A string property needs a text type and a DateTime needs a date or time type.
                // Any other type needs neither, so a decimal mapped onto a VARCHAR column fails.
                bool ok = c[1] == "string" ? text : c[1] == "DateTime" ? date : !text && !date;
                Assert.True(ok, $"{view}.{c[0]}: {c[1]} read from a {d} column");
            }
        }
    }
}
