/*
 * WPF window code-behind whose only work is loading its XAML markup.
 */
using System.Windows;

namespace TELREBEX.Client.Views.FC
{
    public partial class ServiceProviderImportWindow : Window
    {
        public ServiceProviderImportWindow()
        {
            InitializeComponent();
        }
    }
}
