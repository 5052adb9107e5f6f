/*
 * Window code-behind that only builds its XAML-defined content, with no load-time query or event
 * handlers.
 */
using System.Windows;
using System.Windows.Controls;

namespace TELREBEX.Client.Views.Sys
{
    /// <summary>
    /// SelectRoleWindow.xaml 的交互逻辑
    /// </summary>
    public partial class SelectRoleWindow : Window
    {
        public SelectRoleWindow()
        {
            InitializeComponent();
        }
    }
}
