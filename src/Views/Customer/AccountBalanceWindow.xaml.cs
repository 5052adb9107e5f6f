/*
 * WPF window code-behind that only loads its XAML markup and sets no data context in code.
 */
using System.Windows;
using System.Windows.Controls;
using TELREBEX.Client.ViewModels.Customer;

namespace TELREBEX.Client.Views.Customer
{
    public partial class AccountBalanceWindow : Window
    {
        public AccountBalanceWindow()
        {
            InitializeComponent();
        }
    }
}
