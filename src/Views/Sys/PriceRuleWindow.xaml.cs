/*
 * Window code-behind that only loads its XAML markup and holds no logic.
 */
using System.Windows;

namespace TELREBEX.Client.Views.Sys
{
    /// <summary>
    /// PriceRuleWindow.xaml 的交互逻辑
    /// </summary>
    public partial class PriceRuleWindow : Window
    {
        public PriceRuleWindow()
        {
            InitializeComponent();
        }
    }
}
