using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using TELREBEX.Client.ViewModels.Operate;

namespace TELREBEX.Client.Views.Operate
{
    /// <summary>
    /// PrintWlmsPackingWindow.xaml 的交互逻辑
    /// </summary>
    public partial class PrintWlmsPackingWindow : Window
    {
        public PrintWlmsPackingWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// After a successful print request, the PDF that the backend sent (base64) is written to
        /// a temporary file and opened.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            if (DialogResult == true)
            {
                string file = Path.Combine(Path.GetTempPath(), "PrintWlmsPacking-" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".pdf");
                File.WriteAllBytes(file, Convert.FromBase64String(((PrintWlmsPackingWindowViewModel)DataContext).PrintData));
                Process.Start(file);
            }
        }
    }
}
