/*
 * Code-behind for a WPF window; the constructor only calls InitializeComponent to build its XAML
 * layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace TELREBEX.Client.Views.Finance
{
    /// <summary>
    /// IndemnityWindow.xaml 的交互逻辑
    /// </summary>
    public partial class IndemnityWindow : Window
    {
        public IndemnityWindow()
        {
            InitializeComponent();
        }
    }
}
