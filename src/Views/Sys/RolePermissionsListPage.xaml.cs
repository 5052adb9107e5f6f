/*
 * Code-behind for a list page that passes the text of its search box to the view model's search on
 * every edit.
 */
using TELREBEX.Client.Models;
using TELREBEX.Client.Utils;
using TELREBEX.Client.ViewModels.Sys;
using TELREBEX.Client.Views.Menu;
using TELREBEX.Client.Views.WIN;
using Newtonsoft.Json;
using System.Windows;
using System.Windows.Controls;

namespace TELREBEX.Client.Views.Sys
{
    /// <summary>
    /// RolePermissionsListPage.xaml 的交互逻辑
    /// </summary>
    public partial class RolePermissionsListPage : Page
    {
        public RolePermissionsListPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs on each keystroke, so the view model receives the full current text, including an
        /// empty string once the box is cleared.
        /// </summary>
        private void Search_TextChanged(object sender, TextChangedEventArgs e)
        {
            ((RolePermissionsListViewModel)DataContext).SearchAction(((TextBox)sender).Text);
        }

    }
}
