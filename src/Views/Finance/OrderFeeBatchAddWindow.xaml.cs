/*
 * Code-behind for a WPF window with no logic beyond the constructor, which builds the XAML-defined
 * layout via InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace TELREBEX.Client.Views.Finance
{
    /// <summary>
    /// OrderFeeBatchAddWindow.xaml 的交互逻辑
    /// </summary>
    public partial class OrderFeeBatchAddWindow : Window
    {
        public OrderFeeBatchAddWindow()
        {
            this.InitializeComponent();
        }
    }
}
