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
        /// The view model comes from the markup; its Query runs when the window loads, after the
        /// opener has set Id.
        /// </summary>
        public CustomerDataManagementInputWindow()
        {
            InitializeComponent();
            Loaded += (s, e) => ((CustomerDataManagementInputViewModel)DataContext).QueryCommand.Execute();
        }
    }
}
