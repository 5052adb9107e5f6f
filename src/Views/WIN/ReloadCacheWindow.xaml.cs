/*
 * Calls thirteen DataCache load methods in a fixed order once the window's content has rendered.
 * It then replaces the message with a done text and enables OK, which only closes the window.
 */
using TELREBEX.Client.Data;
using System;
using System.Windows;

namespace TELREBEX.Client.Views.WIN
{
    /// <summary>
    /// ReloadCacheWindow.xaml 的交互逻辑: 重新加载全部缓存数据
    /// </summary>
    public partial class ReloadCacheWindow : Window
    {
        public ReloadCacheWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs once the window is drawn, so its message shows while every DataCache table loads.
        /// </summary>
        private void Window_ContentRendered(object sender, EventArgs e)
        {
            DataCache.LoadRole();
            DataCache.LoadUser();
            DataCache.LoadClient();
            DataCache.LoadExpressModel();
            DataCache.LoadCountrytination();
            DataCache.LoadOrderTrack();
            DataCache.LoadOrganization();
            DataCache.LoadOrderFeeType();
            DataCache.LoadOrderCostType();
            DataCache.LoadServiceProvider();
            DataCache.LoadCurrency();
            DataCache.LoadSchedule();
            DataCache.LoadOrderAutoTrack();
            message.Text = Utils.Language.Get("Lang.ReloadCacheDone");
            // OK is enabled only after the last load call has returned, so the button cannot close
            // the window partway through the reload.
            okButton.IsEnabled = true;
        }

        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
