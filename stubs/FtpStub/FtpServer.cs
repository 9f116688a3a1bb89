// Stand-in for the outside FTP server that the online backup (GalnoTix.UserSide.UCBackupRestored, host in
// ftp_setting_tbl) uploads the company database to and downloads it from (not reachable here).
// Listens on 127.0.0.1:<port>, takes any user and password, and keeps the files in a folder on disk:
// just the commands .NET's FtpWebRequest sends for MKD, upload (STOR) and download (RETR), in passive mode.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace FtpStub
{
    public class FtpServer : IDisposable
    {
        TcpListener listener;
        string root;

        public void Start(int port, string root)
        {
            this.root = Path.GetFullPath(root);
            Directory.CreateDirectory(this.root);
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(() =>
            {
                try { while (true) { var c = listener.AcceptTcpClient(); new Thread(() => Session(c)) { IsBackground = true }.Start(); } }
                catch (SocketException) { } // listener stopped
            }) { IsBackground = true }.Start();
        }

        // "/a/b" for an argument taken against the current folder.
        static string Combine(string cwd, string arg) =>
            "/" + string.Join("/", (arg.StartsWith("/") ? arg : cwd + "/" + arg).Split('/', StringSplitOptions.RemoveEmptyEntries));

        string Local(string path) => Path.Combine(root, path.TrimStart('/'));

        void Session(TcpClient client)
        {
            using (client)
            using (var stream = client.GetStream())
            {
                var reader = new StreamReader(stream);
                var writer = new StreamWriter(stream) { AutoFlush = true, NewLine = "\r\n" };
                string cwd = "/";
                TcpListener passive = null;
                writer.WriteLine("220 GalnoTix FTP stand-in");
                try
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        int sp = line.IndexOf(' ');
                        string cmd = (sp < 0 ? line : line.Substring(0, sp)).ToUpperInvariant();
                        string arg = sp < 0 ? "" : line.Substring(sp + 1);
                        string path = Combine(cwd, arg);
                        Console.WriteLine("FTP " + (cmd == "PASS" ? "PASS ***" : line));
                        switch (cmd)
                        {
                            case "USER": writer.WriteLine("331 Password required"); break;
                            case "PASS": writer.WriteLine("230 Logged in"); break;
                            // TYPE is acknowledged but not applied: files are always stored and
                            // sent byte for byte, whereas a standard FTP server in ASCII type
                            // (TYPE A) converts line endings.
                            case "OPTS": case "TYPE": case "NOOP": writer.WriteLine("200 OK"); break;
                            case "SYST": writer.WriteLine("215 UNIX Type: L8"); break;
                            case "PWD": writer.WriteLine("257 \"" + cwd + "\" is the current folder"); break;
                            case "CWD":
                                if (Directory.Exists(Local(path))) { cwd = path; writer.WriteLine("250 OK"); }
                                else writer.WriteLine("550 No such folder");
                                break;
                            case "MKD":
                                if (Directory.Exists(Local(path))) writer.WriteLine("550 Folder exists");
                                else { Directory.CreateDirectory(Local(path)); writer.WriteLine("257 \"" + path + "\" created"); }
                                break;
                            case "SIZE":
                                if (File.Exists(Local(path))) writer.WriteLine("213 " + new FileInfo(Local(path)).Length);
                                else writer.WriteLine("550 No such file");
                                break;
                            case "PASV":
                            case "EPSV":
                                passive?.Stop();
                                passive = new TcpListener(IPAddress.Loopback, 0);
                                passive.Start();
                                int p = ((IPEndPoint)passive.LocalEndpoint).Port;
                                writer.WriteLine(cmd == "PASV" ? "227 Entering Passive Mode (127,0,0,1," + p / 256 + "," + p % 256 + ")"
                                                               : "229 Entering Extended Passive Mode (|||" + p + "|)");
                                break;
                            case "STOR":
                            case "RETR":
                                // Only passive mode is served. PORT (active mode) falls to the 502
                                // default, so a STOR or RETR without an earlier PASV or EPSV is
                                // refused, where a full FTP server would also accept active mode.
                                if (passive == null) { writer.WriteLine("425 Use PASV first"); break; }
                                if (cmd == "RETR" && !File.Exists(Local(path))) { writer.WriteLine("550 No such file"); break; }
                                if (cmd == "STOR" && !Directory.Exists(Path.GetDirectoryName(Local(path)))) { writer.WriteLine("550 No such folder"); break; }
                                writer.WriteLine("150 Opening data connection");
                                using (var data = passive.AcceptTcpClient())
                                using (var ds = data.GetStream())
                                {
                                    if (cmd == "STOR") using (var f = File.Create(Local(path))) ds.CopyTo(f);
                                    else using (var f = File.OpenRead(Local(path))) f.CopyTo(ds);
                                }
                                passive.Stop(); passive = null;
                                writer.WriteLine("226 Transfer complete");
                                break;
                            case "QUIT": writer.WriteLine("221 Bye"); return;
                            default: writer.WriteLine("502 Command not implemented"); break;
                        }
                    }
                }
                catch (IOException) { } // client went away
                finally { passive?.Stop(); }
            }
        }

        public void Dispose() => listener?.Stop();
    }
}
