/*
 * Runs the view model's QueryCommand on Loaded; DataContext is not set here and must already be an
 * AmazonWarehouseManagementUpdateWindowViewModel.
 */
using TELREBEX.Client.ViewModels.Sys;
using System.Windows;

namespace TELREBEX.Client.Views.Sys
{
    /// <summary>
    /// AmazonWarehouseManagementUpdateWindow.xaml 的交互逻辑
    /// </summary>
    public partial class AmazonWarehouseManagementUpdateWindow : Window
    {
        public AmazonWarehouseManagementUpdateWindow()
        {
            InitializeComponent();
            Loaded += (s, e) => ((AmazonWarehouseManagementUpdateWindowViewModel)DataContext).QueryCommand.Execute();
        }
    }
}
