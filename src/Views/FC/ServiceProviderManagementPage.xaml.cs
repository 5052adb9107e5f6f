using TELREBEX.Client.ViewModels;
using TELREBEX.Client.ViewModels.FC;
using System.Windows;
using System.Windows.Controls;

namespace TELREBEX.Client.Views.FC
{
	public partial class ServiceProviderManagementPage : Page
	{
		/// <summary>
		/// Loads the XAML, which creates the view model; the provider list is queried when the page is loaded.
		/// </summary>
		public ServiceProviderManagementPage()
		{
			InitializeComponent();
			Loaded += (s, e) => ((ServiceProviderManagementViewModel)DataContext).QueryCommand.Execute();
		}

		private void Search_Click(object sender, RoutedEventArgs e)
		{
			((ServiceProviderManagementViewModel)DataContext).SearchAction(SearchText.Text);
		}

		private void Grid_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			((ServiceProviderManagementViewModel)DataContext).SelectionChangeCommand.Execute();
		}
	}
}
