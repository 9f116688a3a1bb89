// Stand-in for the outside SMS gateway that Sendsms.HitApi posts to (not reachable here).
// Listens on 127.0.0.1:<port>, accepts the three forms HitApi sends (GET query, JSON POST, XML POST),
// records each accepted message in Messages and prints it, and answers with a small JSON reply.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text.Json;
using System.Xml.Linq;

namespace SmsGatewayStub
{
    public class SmsMessage
    {
        public string Api, AuthKey, Message, SenderId, RouteId, MobileNumbers, SmsContentType, GroupName, GroupId, ScheduledDate, Signature;
    }

    public class SmsGateway : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        public List<SmsMessage> Messages { get; } = new List<SmsMessage>();

        public void Start(int port)
        {
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            listener.BeginGetContext(OnRequest, null);
        }

        void OnRequest(IAsyncResult ar)
        {
            HttpListenerContext ctx;
            try { ctx = listener.EndGetContext(ar); listener.BeginGetContext(OnRequest, null); }
            catch (Exception) { return; } // listener stopped
            string reply;
            try
            {
                var m = Read(ctx.Request);
                // Only presence is checked here. Any non-empty AUTH_KEY is taken without being
                // matched to an account, and sender, route and signature are not validated.
                // Nothing is delivered: a ScheduledDate is only recorded, and the message is
                // printed at once.
                if (string.IsNullOrEmpty(m.AuthKey) || string.IsNullOrEmpty(m.Message) || string.IsNullOrEmpty(m.MobileNumbers))
                    throw new InvalidDataException("AUTH_KEY, message and mobile numbers are required");
                int id;
                lock (Messages) { Messages.Add(m); id = Messages.Count; }
                Console.WriteLine("SMS " + id + " (" + m.Api + ") from " + m.SenderId + " to " + m.MobileNumbers + ": " + m.Message);
                reply = JsonSerializer.Serialize(new { status = "success", messageId = id.ToString() });
            }
            catch (Exception e)
            {
                ctx.Response.StatusCode = 400;
                reply = JsonSerializer.Serialize(new { status = "error", message = e.Message });
            }
            var bytes = System.Text.Encoding.UTF8.GetBytes(reply);
            ctx.Response.ContentType = "application/json";
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }

        static SmsMessage Read(HttpListenerRequest req)
        {
            var path = req.Url.AbsolutePath;
            var f = new Dictionary<string, string>();
            if (path == "/rest/services/sendSMS/sendGroupSms" && req.HttpMethod == "GET")
            {
                foreach (string k in req.QueryString) f[k] = req.QueryString[k];
                return Map("get", f, "message", "mobileNos");
            }
            string body = new StreamReader(req.InputStream).ReadToEnd();
            if (path == "/rest/services/sendSMS/sendGroupSms" && req.HttpMethod == "POST")
            {
                foreach (var p in JsonDocument.Parse(body).RootElement.EnumerateObject()) f[p.Name] = p.Value.GetString();
                f["AUTH_KEY"] = req.QueryString["AUTH_KEY"];
                return Map("post", f, "smsContent", "mobileNumbers");
            }
            if (path == "/rest/services/sendSMS/sendGroupSmsXmlApi" && req.HttpMethod == "POST")
            {
                foreach (var e in XElement.Parse(body).Elements()) f[e.Name.LocalName] = e.Value;
                return Map("xml", f, "smsContent", "mobileNumbers");
            }
            throw new InvalidDataException("unknown request " + req.HttpMethod + " " + path);
        }

        static SmsMessage Map(string api, Dictionary<string, string> f, string messageKey, string mobileKey)
        {
            Func<string, string> v = k => f.TryGetValue(k, out var s) ? s : null;
            return new SmsMessage
            {
                Api = api, AuthKey = v("AUTH_KEY"), Message = v(messageKey), SenderId = v("senderId"), RouteId = v("routeId"),
                MobileNumbers = v(mobileKey), SmsContentType = v("smsContentType"), GroupName = v("groupName"),
                GroupId = v("groupId"), ScheduledDate = v("scheduleddate"), Signature = v("signature")
            };
        }

        public void Dispose() => listener.Close();
    }
}
