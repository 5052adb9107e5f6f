/*
 * Window code-behind that only loads its XAML markup and holds no logic.
 */
using System.Windows;

namespace TELREBEX.Client.Views.Operate
{
    /// <summary>
    /// ChackSkuListWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ChackSkuListWindow : Window
    {
        public ChackSkuListWindow()
        {
            InitializeComponent();
        }
    }
}
