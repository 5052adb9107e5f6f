/*
 * Code-behind for a track-settings page. The search button sends the keyword box's text to the
 * view model, and each row checkbox sends its row's ID.
 */
using TELREBEX.Client.ViewModels.Sys;
using System.Data;
using System.Windows;
using System.Windows.Controls;

namespace TELREBEX.Client.Views.Sys
{
    /// <summary>
    /// TrackSettingPage.xaml 的交互逻辑
    /// </summary>
    public partial class TrackSettingPage : Page
    {
        public TrackSettingPage()
        {
            InitializeComponent();
        }

        private void Search_Click(object sender, RoutedEventArgs e)
        {
            ((TrackSettingViewModel)DataContext).SearchAction(keyword.Text);
        }

        /// <summary>
        /// Each checkbox's DataContext is the DataRowView of its row, and the text of that row's ID
        /// column is the key handed to Select.
        /// </summary>
        private void IsSelected_Click(object sender, RoutedEventArgs e)
        {
            ((TrackSettingViewModel)DataContext).Select(((DataRowView)((CheckBox)sender).DataContext)["ID"].ToString());
        }
    }
}
