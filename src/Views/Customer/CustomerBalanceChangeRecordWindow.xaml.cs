/*
 * WPF window code-behind that loads its XAML markup and adds no other logic.
 */
using System.Windows;
using System.Windows.Controls;
using TELREBEX.Client.ViewModels.Customer;

namespace TELREBEX.Client.Views.Customer
{
    /// <summary>
    /// CustomerBalanceChangeRecordWindow.xaml 的交互逻辑
    /// </summary>
    public partial class CustomerBalanceChangeRecordWindow : Window
    {
        public CustomerBalanceChangeRecordWindow()
        {
            // InitializeComponent builds the elements declared in the XAML, so named elements stay
            // null until this call returns.
            InitializeComponent();
        }
    }
}
