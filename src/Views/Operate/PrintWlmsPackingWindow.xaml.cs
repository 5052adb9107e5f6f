using System.Windows;

namespace TELREBEX.Client.Views.Operate
{
    /// <summary>
    /// PrintWlmsPackingWindow.xaml 的交互逻辑
    /// </summary>
    public partial class PrintWlmsPackingWindow : Window
    {
        public PrintWlmsPackingWindow()
        {
            InitializeComponent();
        }
    }
}
