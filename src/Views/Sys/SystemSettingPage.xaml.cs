/*
 * A settings page that keeps a tree and an inner frame in step. The Tag of the selected tree item
 * is read as a relative URI and used as the frame's source, both when the selection changes and
 * when the frame first loads.
 */
using TELREBEX.Client.Utils;
using TELREBEX.Client.Views.Sys.SystemSetting;
using TELREBEX.Client.Views.WIN;
using System;
using System.Windows;
using System.Windows.Controls;

namespace TELREBEX.Client.Views.Sys
{
    /// <summary>
    /// SystemSettingPage.xaml 的交互逻辑
    /// </summary>
    public partial class SystemSettingPage : Page
    {
        public SystemSettingPage()
        {
            InitializeComponent();
        }

        private void tree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // During InitializeComponent this handler can fire before innerFrame is assigned, so
            // the null check skips that early call.
            if (innerFrame != null)
            {
                TreeViewItem tvi = tree.SelectedItem as TreeViewItem;
                innerFrame.Source = new Uri(tvi.Tag.ToString(), UriKind.Relative);
            }
        }

        private void innerFrame_Loaded(object sender, RoutedEventArgs e)
        {
            // The frame may load before the tree field is set. A selected TreeViewItem with a
            // non-null Tag is required here, or the dereference throws.
            if (tree != null)
            {
                TreeViewItem tvi = tree.SelectedItem as TreeViewItem;
                innerFrame.Source = new Uri(tvi.Tag.ToString(), UriKind.Relative);
            }
        }
    }
}
