// Runs the SMTP stand-in (see SmtpMailbox.cs) on the port given as the first argument, keeping the
// messages in the folder given as the second (default "mail"), until the process is ended.
using System;
using System.Threading;

var mailbox = new SmtpStub.SmtpMailbox();
mailbox.Start(int.Parse(args[0]), args.Length > 1 ? args[1] : "mail");
Console.WriteLine("SMTP stand-in on 127.0.0.1:" + args[0]);
Thread.Sleep(Timeout.Infinite);
