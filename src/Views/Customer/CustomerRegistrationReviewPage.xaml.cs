/*
 * Code-behind for the review page loads its XAML markup through InitializeComponent and also
 * declares a handler for a data grid's selection change.
 */
using System.Windows.Controls;

namespace TELREBEX.Client.Views.Customer {
	/// <summary>
	/// CustomerRegistrationReviewPage.xaml 的交互逻辑
	/// </summary>
	public partial class CustomerRegistrationReviewPage : Page {
		public CustomerRegistrationReviewPage() {
			InitializeComponent();
		}

        private void DataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }
    }
}
