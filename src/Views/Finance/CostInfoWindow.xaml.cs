/*
 * Code-behind for a WPF window whose constructor only loads the XAML-defined layout through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace TELREBEX.Client.Views.Finance
{
    /// <summary>
    /// CostInfoWindow.xaml 的交互逻辑
    /// </summary>
    public partial class CostInfoWindow : Window
    {
        public CostInfoWindow()
        {
            this.InitializeComponent();
        }
    }
}
