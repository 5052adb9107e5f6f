/*
 * Page code-behind that only loads its XAML markup and holds no logic.
 */
using System.Windows.Controls;

namespace TELREBEX.Client.Views.Sys.SystemSetting
{
    /// <summary>
    /// PrinterSettingsPage.xaml 的交互逻辑
    /// </summary>
    public partial class PrinterSettingsPage : Page
    {
        public PrinterSettingsPage()
        {
            InitializeComponent();
        }
    }
}
