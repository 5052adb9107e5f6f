/*
 * Window code-behind that runs QueryCommand on its SettingPermissionsViewModel when the window
 * finishes loading.
 */
using System.Windows;
using System.Windows.Controls;
using TELREBEX.Client.ViewModels.Sys;

namespace TELREBEX.Client.Views.Sys
{
    /// <summary>
    /// PermissionsSettingWindow.xaml 的交互逻辑
    /// </summary>
    public partial class PermissionsSettingWindow : Window
    {
        public PermissionsSettingWindow()
        {
            InitializeComponent();
            // Runs after the constructor returns, so DataContext must already be a
            // SettingPermissionsViewModel; a null or other type throws here.
            Loaded += (s, e) => ((SettingPermissionsViewModel)DataContext).QueryCommand.Execute();
        }
    }
}
