using System.Windows;

// log4net reads its set-up from the <log4net> section of GalnoTix.exe.config.
[assembly: log4net.Config.XmlConfigurator]

namespace GalnoTix
{
    public partial class App : Application
    {
        /// <summary>
        /// The session's company connection, the same value as PropGetSet.Server.
        /// </summary>
        public static string Server
        {
            get { return PropGetSet.Server; }
            set { PropGetSet.Server = value; }
        }

        /// <summary>
        /// The logged-in company, the same value as PropGetSet.SetCompanyId.
        /// </summary>
        public static int SetCompanyId
        {
            get { return PropGetSet.SetCompanyId; }
            set { PropGetSet.SetCompanyId = value; }
        }
    }
}
