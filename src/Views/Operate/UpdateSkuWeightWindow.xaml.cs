using System.Windows;

namespace TELREBEX.Client.Views.Operate
{
    /// <summary>
    /// UpdateSkuWeightWindow.xaml 的交互逻辑
    /// </summary>
    public partial class UpdateSkuWeightWindow : Window
    {
        public UpdateSkuWeightWindow()
        {
            InitializeComponent();
        }

        public decimal? Weight { get; set; }
    }
}
