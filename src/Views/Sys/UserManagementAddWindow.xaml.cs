/*
 * Window code-behind that only builds its XAML-defined content; it runs no query on load and
 * handles no events.
 */
using System.Windows;
using System.Windows.Controls;

namespace TELREBEX.Client.Views.Sys
{
    /// <summary>
    /// UserManagementAddWindow.xaml 的交互逻辑
    /// </summary>
    public partial class UserManagementAddWindow : Window
    {
        public UserManagementAddWindow()
        {
            InitializeComponent();
        }
    }
}
