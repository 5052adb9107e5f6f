using System.Windows;
using System.Windows.Controls;
using TELREBEX.Client.ViewModels.Customer;

namespace TELREBEX.Client.Views.Customer
{
    /// <summary>
    /// CustomerDataManagementInputWindow.xaml 的交互逻辑
    /// </summary>
    public partial class CustomerDataManagementInputWindow : Window
    {
        /// <summary>
        /// Loads XAML only; any DataContext must come from the markup or the caller.
        /// </summary>
        public CustomerDataManagementInputWindow()
        {
            InitializeComponent();
        }
    }
}
