// Runs the SMS gateway stand-in (see SmsGateway.cs) on the port given as the first argument until the process is ended.
using System;
using System.Threading;

var gateway = new SmsGatewayStub.SmsGateway();
gateway.Start(int.Parse(args[0]));
Console.WriteLine("SMS gateway stand-in on http://127.0.0.1:" + args[0] + "/");
Thread.Sleep(Timeout.Infinite);
