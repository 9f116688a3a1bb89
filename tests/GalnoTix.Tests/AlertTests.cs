using System.Reflection;
// SMS and e-mail alerts (jobs 133, 134) through vw_SMS_model and vw_email_model as the screens call them: on a
// company database copied from the shipped template, with the shipped message templates, to the local SMS gateway
// and SMTP stand-ins.
using System;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Infrastructure;
using System.Data.SQLite;
using System.Data.SQLite.EF6;
using System.IO;
using System.Net;
using System.Net.Sockets;
using GalnoTix;
using GalnoTix.model;
using SmsGatewayStub;
using SmtpStub;
using Xunit;

// EF6 finds this beside KDEDBContext (both compiled in here): the SQLite set-up that App.config gives the program.
public class SQLiteEf6Configuration : DbConfiguration
{
    class SQLiteConnections : IDbConnectionFactory
    {
        public DbConnection CreateConnection(string nameOrConnectionString) => new SQLiteConnection(""); // the context then sets the company file
    }

    public SQLiteEf6Configuration()
    {
        SetProviderFactory("System.Data.SQLite", SQLiteFactory.Instance);
        SetProviderFactory("System.Data.SQLite.EF6", SQLiteProviderFactory.Instance);
        SetProviderServices("System.Data.SQLite", (DbProviderServices)typeof(SQLiteProviderFactory).Assembly // as App.config names it
            .GetType("System.Data.SQLite.EF6.SQLiteProviderServices").GetField("Instance", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).GetValue(null));
        SetDefaultConnectionFactory(new SQLiteConnections());
        SetDatabaseInitializer<KDEDBContext>(null);
    }
}

[Collection("PropGetSet")] // the alerts read the session's statics (PropGetSet.Server, CompanyName, ReportSave)
public class AlertTests
{
    static int FreePort()
    {
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    static string Root()
    {
        var d = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(d, "GalnoTix.sln"))) d = Path.GetDirectoryName(d);
        return d;
    }

    // A company as Login opens it: a copy of the template, its file in PropGetSet.Server. The templates and the
    // voucher PDF sit where the code reads them, under the program's folder; on Linux its Windows paths
    // ("SMS_Template\x.txt", @"pdf\") are plain names in the current folder.
    static void OpenCompany(string sql, params object[] values)
    {
        var db = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".s3db");
        File.Copy(Path.Combine(Root(), "GalnoTix", "Database", "galnotix_db.s3db"), db);
        using (var c = new SQLiteConnection("Data Source=" + db))
        using (var cmd = new SQLiteCommand(sql, c))
        {
            c.Open();
            for (int i = 0; i < values.Length; i++) cmd.Parameters.AddWithValue("@p" + i, values[i]);
            cmd.ExecuteNonQuery();
        }
        PropGetSet.Server = "data source=" + db + ";Integrated Security=True;";
        PropGetSet.CompanyName = "Galno Agro";
        PropGetSet.ReportSave = "LedgerReport";
        _ = ProgramFolder.Value;
    }

    // The alerts leave these files open (StreamReader, Attachment): they are laid down once.
    static readonly Lazy<bool> ProgramFolder = new(() =>
    {
        foreach (var folder in new[] { "SMS_Template", "Email_Template" })
        {
            Directory.CreateDirectory(folder);
            foreach (var f in Directory.GetFiles(Path.Combine(Root(), "GalnoTix", folder)))
                File.Copy(f, folder + "\\" + Path.GetFileName(f), true);
        }
        Directory.CreateDirectory(@"pdf\");
        File.WriteAllText(@"pdf\LedgerReportexpert.pdf", "%PDF-1.4");
        File.WriteAllText(Path.Combine(@"pdf\", "LedgerReportexpert.pdf"), "%PDF-1.4");
        return true;
    });

    [Theory]
    [InlineData("True", "False", "Dear Sharma Brothers, thank you for your purchase of Rs. 1180.50. Galno Agro")]
    [InlineData("False", "true", "Dear Sharma Brothers, your bill of Rs. 1180.50 for Rice 2 Bag. Galno Agro")]
    [InlineData("True", "True", "Dear Sharma Brothers, thank you for your purchase of Rs. 1180.50. Galno Agro")]
    [InlineData("False", "False", null)]
    public void SalesSmsFromTheTemplateReachesTheGateway(string salesInvoice, string itemwise, string expected)
    {
        using var gateway = new SmsGateway();
        int port = FreePort();
        gateway.Start(port);
        OpenCompany("update sms_setting_tbl set value = case key when 'serverURL' then @p0 when 'authkey' then 'KEY1' " +
                    "when 'senderId' then 'GALNO' when 'routeId' then '7' when 'salesInvoice' then @p1 " +
                    "when 'salesInvoiceDescription' then @p2 else value end", "127.0.0.1:" + port, salesInvoice, itemwise);

        // as the Sales screen calls it after saving a bill
        vw_SMS_model.sendsales(1180.50m, "Rice 2 Bag", "Sharma Brothers Seeds", "9876543210");

        if (expected == null) { Assert.Empty(gateway.Messages); return; }
        var m = Assert.Single(gateway.Messages);
        Assert.Equal(("KEY1", "GALNO", "7", "9876543210", expected), (m.AuthKey, m.SenderId, m.RouteId, m.MobileNumbers, m.Message));
    }

    [Fact]
    public void LedgerBalanceMailReachesTheSmtpServer()
    {
        using var smtp = new SmtpMailbox();
        int port = FreePort();
        smtp.Start(port, Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()));
        // a sale of 1180.50 and a receipt of 1500 (cleared) leave 319.50 to the customer's credit, read back from SQLite as 319.5
        OpenCompany("insert into email_setting_tbl (id, from_email, password, port, host, auto_send) values (1, 'shop@galno.example', 'pw', @p0, '127.0.0.1', 0);" +
                    "insert into ledger_tran_tbl (date, debit_amount, credit_amount, is_clear, account_id, entity_type_id) values " +
                    "('2024-05-02 00:00:00', 1180.50, 0, 1, 41, 4), ('2024-05-09 00:00:00', 0, 1500, 1, 41, 6)", port);

        // as the Ledger report's Email button calls it
        var cust = new vw_ac_account_master { id = 41, Name = "Sharma Brothers Seeds", Email = "sharma@customer.example" };
        Assert.Equal("Y", vw_email_model.sendLedger(cust, cust.Email, "Ledger Report from " + PropGetSet.CompanyName));

        var m = Assert.Single(smtp.Messages);
        Assert.Equal(("shop@galno.example", "sharma@customer.example", "Ledger Report from Galno Agro", "LedgerReportexpert.pdf"),
            (m.From, m.To, m.Subject, Assert.Single(m.Attachments)));
        Assert.Equal("Dear Sharma Brothers Seeds,<br/><br/>Ledger Report from Galno Agro: your balance with us is Rs. 319.5.<br/><br/>Regards,<br/>Galno Agro", m.Body);
    }

    // auto_send is the Email Alert Setting's switch; frommain is the voucher's own "send mail" request.
    [Theory]
    [InlineData(1L, false, true)]
    [InlineData(0L, false, false)]
    [InlineData(0L, true, true)]
    [InlineData(null, true, false)] // no settings row
    public void InvoiceMailGoesOnlyWhenSwitchedOnOrAsked(long? autoSend, bool frommain, bool sent)
    {
        using var smtp = new SmtpMailbox();
        int port = FreePort();
        smtp.Start(port, Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()));
        OpenCompany(autoSend == null ? "select @p0" :
            "insert into email_setting_tbl (id, from_email, password, port, host, auto_send) values (1, 'shop@galno.example', 'pw', @p0, '127.0.0.1', @p1)", port, autoSend);

        var result = vw_email_model.sendsales(1180.50m, "", "Sharma Brothers Seeds", "sharma@customer.example", "Invoice No : 12 on dated : 02-05-2024", frommain);

        Assert.Equal(sent ? "Y" : "", result);
        Assert.Equal(sent ? 1 : 0, smtp.Messages.Count);
        if (sent)
            Assert.Equal("Dear Sharma Brothers,<br/><br/>Invoice No : 12 on dated : 02-05-2024: Rs. 1180.50. The invoice is attached.<br/><br/>Regards,<br/>Galno Agro", smtp.Messages[0].Body);
    }
}
