using System.Windows.Controls;

namespace GalnoTix.UserSide
{
    /// <summary>
    /// Interaction logic for UCWholeSalesTran.xaml
    /// </summary>
    public partial class UCWholeSalesTran : UserControl
    {
    }
}
