/*
 * Runs the view model's LoadCommand on Loaded; the DataContext must already be an
 * OutSettingViewModel then, or the cast throws.
 */
using System.Windows;
using TELREBEX.Client.ViewModels.OM;

namespace TELREBEX.Client.Views.OM
{
    /// <summary>
    /// OutSettingWindow.xaml 的交互逻辑
    /// </summary>
    public partial class OutSettingWindow : Window
    {
        public OutSettingWindow()
        {
            InitializeComponent();
            Loaded += (s, e) => ((OutSettingViewModel)DataContext).LoadCommand.Execute();
        }
    }
}
