/*
 * Code-behind for a WPF Page whose constructor only loads the page's markup through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace TELREBEX.Client.Views.Finance
{
    /// <summary>
    /// 其它成本管理
    /// </summary>
    public partial class CostManagementPage : Page
    {
        public CostManagementPage()
        {
            InitializeComponent();
        }
    }
}
