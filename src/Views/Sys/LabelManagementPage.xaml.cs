/*
 * Code-behind for a page whose view model is taken from DataContext: the query command runs once
 * the page has loaded, and each change in the template selection runs the selection-change
 * command.
 */
using TELREBEX.Client.Models;
using TELREBEX.Client.Utils;
using TELREBEX.Client.ViewModels.Sys;
using TELREBEX.Client.Views.WIN;
using Newtonsoft.Json;
using System.Windows;
using System.Windows.Controls;

namespace TELREBEX.Client.Views.Sys
{
    /// <summary>
    /// LabelManagementPage.xaml 的交互逻辑
    /// </summary>
    public partial class LabelManagementPage : Page
    {
        public LabelManagementPage()
        {
            InitializeComponent();
            // The DataContext must already hold a LabelManagementViewModel when Loaded fires, or
            // the cast throws.
            Loaded += (s, e) => ((LabelManagementViewModel)DataContext).QueryCommand.Execute();
        }

        private void Templates_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ((LabelManagementViewModel)DataContext).SelectionChangeCommand.Execute();
        }
    }
}
