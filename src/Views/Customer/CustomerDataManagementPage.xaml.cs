/*
 * Page code-behind that loads its XAML markup and then binds a new list view model as the page's
 * data context.
 */
using System.Windows;
using System.Windows.Controls;
using TELREBEX.Client.ViewModels.Customer;

namespace TELREBEX.Client.Views.Customer
{
    /// <summary>
    /// CustomerDataManagementListPage.xaml 的交互逻辑
    /// </summary>
    public partial class CustomerDataManagementPage : Page
    {
        public CustomerDataManagementPage()
        {
            InitializeComponent();
            // Runs after InitializeComponent, so it replaces any DataContext set in the markup.
            this.DataContext = new CustomerDataManagementListViewModel();
        }
    }
}
