/*
 * Builds its own view model in code and runs that model's LoadedCommand when the window's Loaded
 * event fires.
 */
using System.Windows;

namespace TELREBEX.Client.Views.FC
{
    /// <summary>
    /// ServiceProviderPayDetail.xaml 的交互逻辑
    /// </summary>
    public partial class ServiceProviderPayDetail : Window
    {
        public ServiceProviderPayDetail()
        {
            InitializeComponent();
            DataContext = new ServiceProviderPayDetailViewModel();
            Loaded += (s, e) => ((ServiceProviderPayDetailViewModel)DataContext).LoadedCommand.Execute();
        }
    }
}
