/*
 * Window code-behind that runs QueryCommand on its UserSettingPpasswordViewModel once the window
 * has loaded.
 */
using TELREBEX.Client.ViewModels.Sys;
using System.Windows;
using System.Windows.Controls;

namespace TELREBEX.Client.Views.Sys
{
    /// <summary>
    /// UserSettingPpasswordWindow.xaml 的交互逻辑
    /// </summary>
    public partial class UserSettingPpasswordWindow : Window
    {
        public UserSettingPpasswordWindow()
        {
            InitializeComponent();
            // DataContext must already be a UserSettingPpasswordViewModel when Loaded fires; a
            // null or other object makes this throw.
            Loaded += (s, e) => ((UserSettingPpasswordViewModel)DataContext).QueryCommand.Execute();
        }

       
    }
}
