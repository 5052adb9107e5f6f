/*
 * Forwards each selection change in the box list to the view model's ClickListCommand, with no
 * parameter.
 */
using System.Windows;
using System.Windows.Controls;
using TELREBEX.Client.ViewModels.Operate;

namespace TELREBEX.Client.Views.Operate
{
    /// <summary>
    /// ConfirmationOrderWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ConfirmationOrderWindow : Window
    {
        public ConfirmationOrderWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The cast throws if the DataContext is not a ConfirmationOrderWindowViewModel.
        /// </summary>
        private void BoxList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ((ConfirmationOrderWindowViewModel)DataContext).ClickListCommand.Execute();
        }
    }
}
