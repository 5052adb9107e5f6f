/*
 * Carries no state or handlers; constructing the Page only runs InitializeComponent to load its
 * markup content.
 */
using System.Windows;
using System.Windows.Controls;

namespace TELREBEX.Client.Views.Finance
{
    /// <summary>
    /// 服务商退款红冲
    /// </summary>
    public partial class ServiceProviderRefundPage : Page
    {
        public ServiceProviderRefundPage()
        {
            InitializeComponent();
        }
    }
}
