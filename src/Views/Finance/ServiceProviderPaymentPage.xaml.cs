/*
 * WPF Page code-behind containing only a constructor that loads the page's markup through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace TELREBEX.Client.Views.Finance
{
    /// <summary>
    /// 服务商付款
    /// </summary>
    public partial class ServiceProviderPaymentPage : Page
    {
        public ServiceProviderPaymentPage()
        {
            InitializeComponent();
        }
    }
}
