/*
 * Window code-behind that only loads its XAML markup and holds no logic.
 */
using System.Windows;

namespace TELREBEX.Client.Views.Report
{
    /// <summary>
    /// ReportVariableWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ReportVariableWindow : Window
    {
        public ReportVariableWindow()
        {
            InitializeComponent();
        }
    }
}
