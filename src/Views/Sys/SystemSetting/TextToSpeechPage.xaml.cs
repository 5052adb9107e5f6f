/*
 * Runs the view model's QueryCommand when the page loads; DataContext is not set here and must
 * already be a TextToSpeechViewModel.
 */
using TELREBEX.Client.ViewModels.Sys.SystemSetting;
using System.Windows.Controls;

namespace TELREBEX.Client.Views.Sys.SystemSetting
{
    /// <summary>
    /// TextToSpeechPage.xaml 的交互逻辑
    /// </summary>
    public partial class TextToSpeechPage : Page
    {
        public TextToSpeechPage()
        {
            InitializeComponent();
            Loaded += (s, e) => ((TextToSpeechViewModel)DataContext).QueryCommand.Execute();
        }
    }
}
