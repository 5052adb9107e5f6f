/*
 * Window code-behind that only loads its XAML markup, setting no data context in code.
 */
using System.Windows;
using TELREBEX.Client.ViewModels.Customer;

namespace TELREBEX.Client.Views.Customer
{
    public partial class TestWeightRuleWindow : Window
    {
        public TestWeightRuleWindow()
        {
            InitializeComponent();
        }
    }
}
