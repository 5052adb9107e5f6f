using System.Windows;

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
        }
    }
}
