/*
 * Runs the view model's QueryCommand as soon as the window has loaded.
 */
using TELREBEX.Client.ViewModels;
using System.Windows;

namespace TELREBEX.Client.Views.WIN
{
    /// <summary>
    /// TrackSelectedWindow.xaml 的交互逻辑
    /// </summary>
    public partial class TrackSelectedWindow : Window
    {
        public TrackSelectedWindow()
        {
            InitializeComponent();
            // DataContext must already be a TrackSelectedViewModel at this point, or the cast
            // throws.
            Loaded += (s, e) => ((TrackSelectedViewModel)DataContext).QueryCommand.Execute();
        }
    }
}
