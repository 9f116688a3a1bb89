using System.Windows;

namespace GalnoTix
{
    public partial class App : Application
    {
    }
}
