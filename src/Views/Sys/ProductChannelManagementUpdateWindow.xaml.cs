/*
 * Window code-behind that only builds its XAML content; it starts no load-time query, and its
 * selection handler takes no action.
 */
using System.Windows;
using System.Windows.Controls;

namespace TELREBEX.Client.Views.Sys
{
    /// <summary>
    /// ProductChannelManagementUpdateWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ProductChannelManagementUpdateWindow : Window
    {
        public ProductChannelManagementUpdateWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The body is empty, so a selection change does nothing in code-behind.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            
        }
    }
}
