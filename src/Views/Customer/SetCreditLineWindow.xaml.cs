/*
 * WPF window code-behind that only loads its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using TELREBEX.Client.ViewModels.Customer;

namespace TELREBEX.Client.Views.Customer
{
    /// <summary>
    /// SetCreditLineWindow.xaml 的交互逻辑
    /// </summary>
    public partial class SetCreditLineWindow : Window
    {
        public SetCreditLineWindow()
        {
            // InitializeComponent builds the XAML elements, and no DataContext is assigned in code
            // here.
            InitializeComponent();
        }
    }
}
