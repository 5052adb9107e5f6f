using TELREBEX.Client.ViewModels.FC;
using System.Windows.Controls;

namespace TELREBEX.Client.Views.FC
{
	public partial class ServiceProviderManagementPage : Page
	{
		/// <summary>
		/// Only loads the XAML; provider management is bound through the page's data context.
		/// </summary>
		public ServiceProviderManagementPage()
		{
			InitializeComponent();
		}
	}
}
