/*
 * A window whose code does nothing beyond loading its XAML layout.
 */
using System.Windows;

namespace TELREBEX.Client.Views.WIN
{
    /// <summary>
    /// ExportWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ExportWindow : Window
    {
        public ExportWindow()
        {
            InitializeComponent();
        }
    }
}
