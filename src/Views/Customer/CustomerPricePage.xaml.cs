/*
 * Code-behind that loads the page's XAML markup through InitializeComponent and nothing more.
 */
using TELREBEX.Client.ViewModels.Customer;
using System.Windows.Controls;

namespace TELREBEX.Client.Views.Customer {
	/// <summary>
	/// CustomerPricePage.xaml 的交互逻辑
	/// </summary>
	public partial class CustomerPricePage : Page {
		public CustomerPricePage() {
			InitializeComponent();
		}
	}
}
