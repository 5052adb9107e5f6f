/*
 * Code-behind for this page only loads its XAML markup through InitializeComponent and adds no
 * logic of its own.
 */
using TELREBEX.Client.ViewModels.Customer;
using System.Windows.Controls;

namespace TELREBEX.Client.Views.Customer {
	/// <summary>
	/// CustomerBalanceInquiryPage.xaml 的交互逻辑
	/// </summary>
	public partial class CustomerBalanceInquiryPage : Page {
		public CustomerBalanceInquiryPage() {
			InitializeComponent();
		}
	}
}
