using System.Windows;

namespace TELREBEX.Client.Views.WIN
{
    /// <summary>
    /// ClientSelectWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ClientSelectWindow : Window
    {
        public ClientSelectWindow()
        {
            InitializeComponent();
        }

        public object ClientId { get; set; }

        public string ClientName { get; set; }
    }
}
