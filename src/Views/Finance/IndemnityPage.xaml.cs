/*
 * WPF Page code-behind; its constructor just calls InitializeComponent, so all visible content
 * comes from markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace TELREBEX.Client.Views.Finance
{
    /// <summary>
    /// 索赔赔偿列表
    /// </summary>
    public partial class IndemnityPage : Page
    {
        public IndemnityPage()
        {
            InitializeComponent();
        }
    }
}
