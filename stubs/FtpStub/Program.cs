// Runs the FTP stand-in (see FtpServer.cs) on the port given as the first argument, keeping the files
// in the folder given as the second (default "ftp"), until the process is ended.
using System;
using System.Threading;

var server = new FtpStub.FtpServer();
server.Start(int.Parse(args[0]), args.Length > 1 ? args[1] : "ftp");
Console.WriteLine("FTP stand-in on ftp://127.0.0.1:" + args[0] + "/");
Thread.Sleep(Timeout.Infinite);
