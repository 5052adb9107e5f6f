using System.Windows;

namespace TELREBEX.Client.Views.Operate
{
    /// <summary>
    /// PrintSkuWindow.xaml 的交互逻辑
    /// </summary>
    public partial class PrintSkuWindow : Window
    {
        public PrintSkuWindow()
        {
            InitializeComponent();
        }
    }
}
