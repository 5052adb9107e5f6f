/*
 * Code-behind for a WPF window with no logic of its own; the constructor only builds the XAML
 * layout via InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace TELREBEX.Client.Views.Finance
{
    /// <summary>
    /// ServiceProviderBillingDetailsWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ServiceProviderBillingDetailsWindow : Window
    {
        public ServiceProviderBillingDetailsWindow()
        {
            this.InitializeComponent();
        }
    }
}
