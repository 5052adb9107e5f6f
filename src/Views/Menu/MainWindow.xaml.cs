/*
 * Opens a menu item's view. The item's Tag holds a type name, the type is created by reflection,
 * and a window opens as an owned modal dialog while anything else is shown in MainFrame.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace TELREBEX.Client.Views.Menu
{
    /// <summary>
    /// 主窗口: 菜单项的 Tag 是视图的类名; 页面显示在 Frame 中, 窗口以对话框打开
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        private void Open_Click(object sender, RoutedEventArgs e)
        {
            object view = Activator.CreateInstance(Type.GetType(((MenuItem)sender).Tag.ToString(), true));
            Window window = view as Window;
            if (window == null)
            {
                MainFrame.Navigate(view);
                return;
            }
            window.Owner = this;
            window.ShowDialog();
        }
    }
}
