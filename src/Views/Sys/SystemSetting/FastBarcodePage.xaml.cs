/*
 * Page code-behind that only loads its XAML markup and holds no logic.
 */
using System.Windows.Controls;

namespace TELREBEX.Client.Views.Sys.SystemSetting
{
    /// <summary>
    /// FastBarcodePage.xaml 的交互逻辑
    /// </summary>
    public partial class FastBarcodePage : Page
    {
        public FastBarcodePage()
        {
            InitializeComponent();
        }
    }
}
