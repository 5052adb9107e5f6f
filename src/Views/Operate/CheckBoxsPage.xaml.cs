/*
 * Page code-behind that only loads its XAML markup and holds no logic.
 */
using System.Windows.Controls;

namespace TELREBEX.Client.Views.Operate
{
    /// <summary>
    /// CheckBoxsPage.xaml 的交互逻辑
    /// </summary>
    public partial class CheckBoxsPage : Page
    {
        public CheckBoxsPage()
        {
            InitializeComponent();
        }
    }
}
