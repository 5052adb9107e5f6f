/*
 * Window code-behind that only loads its XAML markup and holds no logic.
 */
using System.Windows;

namespace TELREBEX.Client.Views.Service
{
    /// <summary>
    /// MessageWidow.xaml 的交互逻辑
    /// </summary>
    public partial class MessageWidow : Window
    {
        public MessageWidow()
        {
            InitializeComponent();
        }
    }
}
