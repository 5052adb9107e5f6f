/*
 * Code-behind for a WPF window; its constructor only builds the layout declared in the XAML via
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace TELREBEX.Client.Views.Finance
{
    /// <summary>
    /// CostBatchAddWindow.xaml 的交互逻辑
    /// </summary>
    public partial class CostBatchAddWindow : Window
    {
        public CostBatchAddWindow()
        {
            this.InitializeComponent();
        }
    }
}
