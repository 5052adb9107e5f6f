/*
 * When the page loads, its code-behind runs the query command of the AutoAddTraceRouteViewModel
 * held in its DataContext.
 */
using TELREBEX.Client.ViewModels.Sys.SystemSetting;
using System.Windows;
using System.Windows.Controls;

namespace TELREBEX.Client.Views.Sys.SystemSetting
{
    /// <summary>
    /// AutoAddTraceRoutePage.xaml 的交互逻辑
    /// </summary>
    public partial class AutoAddTraceRoutePage : Page
    {
        public AutoAddTraceRoutePage()
        {
            InitializeComponent();
            Loaded += (s, e) => ((AutoAddTraceRouteViewModel)DataContext).QueryCommand.Execute();
        }
    }
}
