/*
 * Window code-behind that, once loaded, starts the query of its OrganizationAddViewModel so the
 * form is filled.
 */
using System.Windows;
using System.Windows.Controls;
using TELREBEX.Client.ViewModels.Sys;

namespace TELREBEX.Client.Views.Sys
{
    /// <summary>
    /// OrganizationAddWindow.xaml 的交互逻辑
    /// </summary>
    public partial class OrganizationAddWindow : Window
    {
        public OrganizationAddWindow()
        {
            InitializeComponent();
            // Waiting for Loaded lets a DataContext assigned after construction be in place; a
            // null or other type makes this handler throw.
            Loaded += (s, e) => ((OrganizationAddViewModel)DataContext).QueryCommand.Execute();
        }
    }
}
