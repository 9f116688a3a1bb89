/*
 * Tests the three send methods of HitApi (GET, POST and XML) against an in-process stub gateway on
 * loopback. Each test reserves a free port, starts SmsGateway there or leaves it stopped, and
 * sends through Send. It then checks the reply text and what the gateway recorded in Messages. The
 * message body holds a quote, a newline and an ampersand, so the tests also show that it reaches
 * the gateway unchanged.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using Sendsms;
using SmsGatewayStub;
using Xunit;

public class SendsmsTests
{
    static int FreePort()
    {
        // Port 0 lets the system pick a free port, and stopping the listener frees it for the
        // gateway.
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    /// <summary>
    /// group is passed twice, and the gateway records it as both GroupName and GroupId. The POST
    /// method takes schedule and signature before the two group arguments, while GET and XML take
    /// group first.
    /// </summary>
    static string Send(string api, string server, string mobile, string group, string schedule, string signature)
    {
        var hit = new HitApi();
        if (api == "get")
            return hit.hitGetApi(server, "KEY1", "Bill 42 \"paid\"\nRice & Tea 2", "GALNO", "7", mobile, "Unicode", group, schedule, signature, group);
        if (api == "post")
            return hit.hitPostApi(server, "KEY1", "Bill 42 \"paid\"\nRice & Tea 2", "GALNO", "7", mobile, "Unicode", schedule, signature, group, group);
        System.Console.SetIn(new StringReader("\n\n")); // hitXmlApi waits for two console lines
        return hit.hitXmlApi(server, "KEY1", "Bill 42 \"paid\"\nRice & Tea 2", "GALNO", "7", mobile, "Unicode", group, schedule, signature, group);
    }

    [Theory]
    [InlineData("post")]
    [InlineData("get")]
    [InlineData("xml")]
    public void SendsOneSmsToTheGateway(string api)
    {
        using var gateway = new SmsGateway();
        int port = FreePort();
        gateway.Start(port);

        // Both numbers arrive as one comma-separated MobileNumbers string.
        string reply = Send(api, "127.0.0.1:" + port, "9876543210,9123456789", "", "", "");

        Assert.Contains("success", reply);
        var m = Assert.Single(gateway.Messages);
        Assert.Equal(("KEY1", "Bill 42 \"paid\"\nRice & Tea 2", "9876543210,9123456789", "GALNO", "7", "Unicode"),
            (m.AuthKey, m.Message, m.MobileNumbers, m.SenderId, m.RouteId, m.SmsContentType));
    }

    [Theory]
    [InlineData("get", true)]
    [InlineData("get", false)]
    [InlineData("post", true)]
    [InlineData("post", false)]
    public void OptionalPartsAreSentOnlyWhenGiven(string api, bool given)
    {
        using var gateway = new SmsGateway();
        int port = FreePort();
        gateway.Start(port);

        // When given is false, the call passes empty strings and a null signature. The gateway
        // must then record all four fields as null, meaning they were left out.
        Send(api, "127.0.0.1:" + port, "9876543210", given ? "G1" : "", given ? "2024-01-05 10:00" : "", given ? "SIG" : null);

        var m = Assert.Single(gateway.Messages);
        if (given)
            Assert.Equal(("G1", "G1", "2024-01-05 10:00", "SIG"), (m.GroupName, m.GroupId, m.ScheduledDate, m.Signature));
        else
            Assert.Equal(((string)null, (string)null, (string)null, (string)null), (m.GroupName, m.GroupId, m.ScheduledDate, m.Signature));
    }

    [Theory]
    [InlineData("get", false)]
    [InlineData("post", false)]
    [InlineData("post", true)]
    public void AnswersFailWhenTheGatewayIsUnreachableOrRefuses(string api, bool running)
    {
        using var gateway = new SmsGateway();
        int port = FreePort();
        // When the gateway is not started, nothing listens on the port and the connection fails.
        // When it is started, the empty mobile number is what the gateway refuses.
        if (running) gateway.Start(port);

        Assert.Equal("fail", Send(api, "127.0.0.1:" + port, running ? "" : "9876543210", "", "", ""));
        Assert.Empty(gateway.Messages);
    }
}
