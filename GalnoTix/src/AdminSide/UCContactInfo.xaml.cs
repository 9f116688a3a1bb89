/*
 * WPF user control whose only code-behind loads its XAML-defined content.
 */
namespace GalnoTix.AdminSide
{
	public partial class UCContactInfo : global::System.Windows.Controls.UserControl
	{
		public UCContactInfo()
		{
			// Builds the markup's element tree; named elements are null before this.
			this.InitializeComponent();
		}
	}
}
