/*
 * Window code-behind that only loads its XAML markup; no DataContext is assigned here.
 */
using System.Windows;

namespace TELREBEX.Client.Views.Operate
{
    /// <summary>
    /// ConfirmationBoxWeightWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ConfirmationBoxWeightWindow : Window
    {
        public ConfirmationBoxWeightWindow()
        {
            InitializeComponent();
        }
    }
}
