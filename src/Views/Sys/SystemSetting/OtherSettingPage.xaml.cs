/*
 * When the page loads, its code-behind runs the query command of the OtherSettingViewModel held in
 * its DataContext.
 */
using TELREBEX.Client.ViewModels.Sys.SystemSetting;
using System.Windows;
using System.Windows.Controls;

namespace TELREBEX.Client.Views.Sys.SystemSetting
{
    /// <summary>
    /// OtherSettingPage.xaml 的交互逻辑
    /// </summary>
    public partial class OtherSettingPage : Page
    {
        public OtherSettingPage()
        {
            InitializeComponent();
            Loaded += (s, e) => ((OtherSettingViewModel)DataContext).QueryCommand.Execute();
        }
    }
}
