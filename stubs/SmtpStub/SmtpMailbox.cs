// Stand-in for the outside SMTP server that GalnoTix.vw_email_model sends through (the mail host in
// email_setting_tbl, not reachable here). Listens on 127.0.0.1:<port> (SMTP by the SmtpServer package),
// accepts every message and any login, keeps each one as an .eml file in a folder, records it in
// Messages (read back with MimeKit) and prints it.
using System;
using System.Buffers;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using MimeKit;
using SmtpServer;
using SmtpServer.Protocol;
using SmtpServer.Storage;

namespace SmtpStub
{
    public class MailMessage
    {
        public string File, From, To, Subject, Body;
        public List<string> Attachments;
    }

    public class SmtpMailbox : MessageStore, IDisposable
    {
        readonly CancellationTokenSource stop = new CancellationTokenSource();
        string folder;
        public List<MailMessage> Messages { get; } = new List<MailMessage>();

        public void Start(int port, string folder)
        {
            this.folder = folder;
            Directory.CreateDirectory(folder);
            var options = new SmtpServerOptionsBuilder().ServerName("localhost")
                .Endpoint(b => b.Endpoint(new IPEndPoint(IPAddress.Loopback, port)).AllowUnsecureAuthentication()).Build();
            var services = new SmtpServer.ComponentModel.ServiceProvider();
            services.Add(this);
            _ = new SmtpServer.SmtpServer(options, services).StartAsync(stop.Token);
        }

        public override Task<SmtpResponse> SaveAsync(ISessionContext context, IMessageTransaction transaction, ReadOnlySequence<byte> buffer, CancellationToken cancellationToken)
        {
            var bytes = buffer.ToArray();
            var mime = MimeMessage.Load(new MemoryStream(bytes));
            var m = new MailMessage
            {
                From = string.Join(",", mime.From.Mailboxes.Select(a => a.Address)),
                To = string.Join(",", mime.To.Mailboxes.Select(a => a.Address)),
                Subject = mime.Subject,
                Body = mime.HtmlBody ?? mime.TextBody,
                Attachments = mime.Attachments.Select(a => a.ContentDisposition?.FileName ?? a.ContentType.Name).ToList(),
            };
            lock (Messages)
            {
                m.File = Path.Combine(folder, (Messages.Count + 1) + ".eml");
                System.IO.File.WriteAllBytes(m.File, bytes);
                Messages.Add(m);
            }
            Console.WriteLine("Mail " + m.File + " from " + m.From + " to " + m.To + ": " + m.Subject);
            return Task.FromResult(SmtpResponse.Ok);
        }

        public void Dispose() => stop.Cancel();
    }
}
