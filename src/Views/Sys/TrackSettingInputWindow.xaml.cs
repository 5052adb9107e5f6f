/*
 * Window code-behind that runs QueryCommand on its TrackSettingInputViewModel once the window has
 * loaded.
 */
using TELREBEX.Client.ViewModels.Sys;
using System.Windows;
using System.Windows.Controls;

namespace TELREBEX.Client.Views.Sys
{
    /// <summary>
    /// TrackSettingInputWindow.xaml 的交互逻辑
    /// </summary>
    public partial class TrackSettingInputWindow : Window
    {
        public TrackSettingInputWindow()
        {
            InitializeComponent();
            // Deferring to Loaded lets a DataContext set after construction be used; a null or
            // mismatched type throws here.
            Loaded += (s, e) => ((TrackSettingInputViewModel)DataContext).QueryCommand.Execute();
        }

       
    }
}
