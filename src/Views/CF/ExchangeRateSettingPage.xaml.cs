/*
 * Page code-behind that only loads its XAML markup through InitializeComponent and holds no logic.
 */
using System.Windows.Controls;

namespace TELREBEX.Client.Views.CF
{
    /// <summary>
    /// ExchangeRateSettingPage.xaml 的交互逻辑
    /// </summary>
    public partial class ExchangeRateSettingPage : Page
    {
        public ExchangeRateSettingPage()
        {
            InitializeComponent();
        }
    }
}
