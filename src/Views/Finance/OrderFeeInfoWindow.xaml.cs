/*
 * Code-behind for a WPF window whose constructor only builds the layout declared in XAML via
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace TELREBEX.Client.Views.Finance
{
    /// <summary>
    /// OrderFeeInfoWindow.xaml 的交互逻辑
    /// </summary>
    public partial class OrderFeeInfoWindow : Window
    {
        public OrderFeeInfoWindow()
        {
            this.InitializeComponent();
        }
    }
}
