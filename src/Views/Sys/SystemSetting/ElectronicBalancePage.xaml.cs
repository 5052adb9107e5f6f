/*
 * Page code-behind that only loads its XAML markup; no DataContext is assigned here.
 */
using System.Windows.Controls;

namespace TELREBEX.Client.Views.Sys.SystemSetting
{
    /// <summary>
    /// ElectronicBalancePage.xaml 的交互逻辑
    /// </summary>
    public partial class ElectronicBalancePage : Page
    {
        public ElectronicBalancePage()
        {
            InitializeComponent();
        }
    }
}
