/*
 * Window code-behind that runs the RolePermissionsAddViewModel query once the window has loaded.
 */
using System.Windows;
using System.Windows.Controls;
using TELREBEX.Client.ViewModels.Sys;

namespace TELREBEX.Client.Views.Sys
{
    /// <summary>
    /// RolePermissionsAddWindow.xaml 的交互逻辑
    /// </summary>
    public partial class RolePermissionsAddWindow : Window
    {
        public RolePermissionsAddWindow()
        {
            InitializeComponent();
            // Loaded fires after construction, so a DataContext assigned by the creator is in
            // place; a null or other type throws here.
            Loaded += (s, e) => ((RolePermissionsAddViewModel)DataContext).QueryCommand.Execute();
        }

       
    }
}
