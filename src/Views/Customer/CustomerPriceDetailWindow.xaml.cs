/*
 * Window code-behind that does nothing beyond loading its XAML markup.
 */
using System.Windows;

namespace TELREBEX.Client.Views.Customer
{
    public partial class CustomerPriceDetailWindow : Window
    {
        public CustomerPriceDetailWindow()
        {
            InitializeComponent();
        }
    }
}
