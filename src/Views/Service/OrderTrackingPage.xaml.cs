/*
 * Page code-behind that only loads its XAML markup and holds no logic.
 */
using System.Windows.Controls;

namespace TELREBEX.Client.Views.Service
{
    /// <summary>
    /// OrderTrackingPage.xaml 的交互逻辑
    /// </summary>
    public partial class OrderTrackingPage : Page
    {
        public OrderTrackingPage()
        {
            InitializeComponent();
        }
    }
}
