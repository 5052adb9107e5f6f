/*
 * Window code-behind whose only work is loading its XAML markup; it adds no handlers or data
 * context here.
 */
using System.Windows;
using System.Windows.Controls;
using TELREBEX.Client.ViewModels.Customer;


namespace TELREBEX.Client.Views.Customer
{
    public partial class BalanceInquiryWindow : Window
    {

        public BalanceInquiryWindow()
        {
            InitializeComponent();
        }

    }
}
