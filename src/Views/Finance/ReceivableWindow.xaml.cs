/*
 * Loads a WPF window's XAML layout and passes each selection change on to the view model's
 * FindRemainAmount.
 */
using System.Windows;
using System.Windows.Controls;
using TELREBEX.Client.ViewModels.Finance;
namespace TELREBEX.Client.Views.Finance
{
    /// <summary>
    /// ReceivableWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ReceivableWindow : Window
    {
        public ReceivableWindow()
        {
            this.InitializeComponent();
        }

        private void SomeSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // DataContext must already be a ReceivableViewModel; otherwise the as cast gives null
            // and the call below throws.
            ReceivableViewModel viewModel = this.DataContext as ReceivableViewModel;
            viewModel.FindRemainAmount();
           
        }

       
    }
}
