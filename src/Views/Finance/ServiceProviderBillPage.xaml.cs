/*
 * Code-behind for a WPF Page; the constructor calls InitializeComponent to build the content
 * declared in markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace TELREBEX.Client.Views.Finance
{
    /// <summary>
    /// 服务商账单
    /// </summary>
    public partial class ServiceProviderBillPage : Page
    {
        public ServiceProviderBillPage()
        {
            InitializeComponent();
        }
    }
}
