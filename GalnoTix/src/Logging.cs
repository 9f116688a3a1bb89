using log4net;

namespace GalnoTix
{
    /// <summary>
    /// One log line: the class and method that wrote it, what happened, and the values that go
    /// with it, e.g. "PropGetSet.CreateStock: CreateStock started | 12 | 1 | 40 |  | ".
    /// </summary>
    class Logging
    {
        public static readonly ILog log = LogManager.GetLogger(typeof(Logging));
        private readonly string text;

        public Logging(string className, string method, string message, params object[] values)
        {
            text = className + "." + method + ": " + message + " | " + string.Join(" | ", values);
        }

        public override string ToString()
        {
            return text;
        }
    }
}
