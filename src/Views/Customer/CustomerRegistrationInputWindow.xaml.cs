/*
 * WPF window code-behind that only loads its XAML markup, with no event handlers or data context
 * set here.
 */
using System.Windows;
using System.Windows.Controls;
using TELREBEX.Client.ViewModels.Customer;

namespace TELREBEX.Client.Views.Customer
{
    public partial class CustomerRegistrationInputWindow : Window
    {
        public CustomerRegistrationInputWindow()
        {
            InitializeComponent();
        }
}
}
