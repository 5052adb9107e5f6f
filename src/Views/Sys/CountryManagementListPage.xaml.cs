/*
 * Page code-behind that only loads its XAML markup; no DataContext is assigned here.
 */
using System.Windows.Controls;

namespace TELREBEX.Client.Views.Sys
{
    /// <summary>
    /// CountryManagementListPage.xaml 的交互逻辑
    /// </summary>
    public partial class CountryManagementListPage : Page
    {
        public CountryManagementListPage()
        {
            InitializeComponent();
        }
    }
}
