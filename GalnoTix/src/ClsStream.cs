/*
 * Appends a timestamped error entry to a log file under PropGetSet.ErrLogPath, choosing the file
 * name by whether the text mentions "Exception". If writing fails, it logs that failure to a file
 * named LogFile.
 */
using System;
using System.IO;

namespace GalnoTix
{
    public class ClsStream
    {
        private static string strErrorHeading;
        private static string strErrorDateTime;
        private static string strErrorDescription;
        private static StreamWriter writer;

        public void WriteLog(string title, string messageText, string fileName)
        {
            try
            {
                string filePath;
                filePath = PropGetSet.ErrLogPath;
                // The check is case-sensitive, and the path is built by plain concatenation, so
                // ErrLogPath must end with a separator. For example, with a log path of "C:\Logs\"
                // and fileName "Sales", the entry goes to "C:\Logs\Sales.log" for an exception and
                // to "C:\Logs\.Sales.log" otherwise. A null title or message throws here and is
                // handled by the catch below.
                if (title.IndexOf("Exception") > -1 || messageText.IndexOf("Exception") > -1)
                {
                    filePath = filePath + fileName + ".log";
                }
                else
                {
                    filePath = filePath + "." + fileName + ".log";
                }
                writer = File.AppendText(filePath);
                writer.WriteLine("Using  = " + PropGetSet.Database + " ," + title);
                writer.WriteLine("Date Time :" + System.DateTime.Now);
                writer.WriteLine("Error Description :" + messageText);
                writer.WriteLine();
                writer.Flush();
                writer.Close();
                writer = null;
            }
            catch (Exception ex)
            {
                // This retries the same method once; a failure while writing to LogFile is not
                // retried.
                if (fileName != "LogFile")
                {
                    WriteLog("Error is sending the mail", ex.ToString(), "LogFile");
                }
            }
        }
    }
}
