/*
 * Code-behind for the discount management page only loads its XAML markup and defines no further
 * logic.
 */
using TELREBEX.Client.ViewModels.Customer;
using System.Windows.Controls;

namespace TELREBEX.Client.Views.Customer {
	/// <summary>
	/// CustomerDiscountManagementPage.xaml 的交互逻辑
	/// </summary>
	public partial class CustomerDiscountManagementPage : Page {
		public CustomerDiscountManagementPage() {
			InitializeComponent();
		}
	}
}
