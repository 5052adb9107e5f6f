/*
 * Runs the view model's QueryCommand once the window has loaded, and its BoxClickCommand on each
 * selection change in the box grid.
 */
using System.Windows;
using System.Windows.Controls;
using TELREBEX.Client.ViewModels.service;

namespace TELREBEX.Client.Views.Service
{
    /// <summary>
    /// SupplierListAddWindow.xaml 的交互逻辑
    /// </summary>
    public partial class SupplierListAddWindow : Window
    {
        public SupplierListAddWindow()
        {
            InitializeComponent();
            Loaded += (s, e) => ((SupplierListAddWindowViewModel)DataContext).QueryCommand.Execute();
        }

        /// <summary>
        /// Both handlers cast DataContext, which must be a SupplierListAddWindowViewModel.
        /// </summary>
        private void BoxGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ((SupplierListAddWindowViewModel)DataContext).BoxClickCommand.Execute();
        }
    }
}
