/*
 * Runs the view model's QueryCommand on Loaded; DataContext is not set here and must already be a
 * CountryManagementAddWindowViewModel.
 */
using System.Windows;
using TELREBEX.Client.ViewModels.Sys;

namespace TELREBEX.Client.Views.Sys
{
    /// <summary>
    /// CountryManagementAddWindow.xaml 的交互逻辑
    /// </summary>
    public partial class CountryManagementAddWindow : Window
    {
        public CountryManagementAddWindow()
        {
            InitializeComponent();
            Loaded += (s, e) => ((CountryManagementAddWindowViewModel)DataContext).QueryCommand.Execute();
        }
    }
}
