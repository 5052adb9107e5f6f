using System.Windows;

namespace TELREBEX.Client.Views.WIN
{
    /// <summary>
    /// ReloadCacheWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ReloadCacheWindow : Window
    {
        public ReloadCacheWindow()
        {
            InitializeComponent();
        }
    }
}
