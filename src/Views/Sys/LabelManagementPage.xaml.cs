using TELREBEX.Client.Models;
using TELREBEX.Client.Utils;
using TELREBEX.Client.Views.WIN;
using Newtonsoft.Json;
using System.Windows;
using System.Windows.Controls;

namespace TELREBEX.Client.Views.Sys
{
    /// <summary>
    /// LabelManagementPage.xaml 的交互逻辑
    /// </summary>
    public partial class LabelManagementPage : Page
    {
        public LabelManagementPage()
        {
            InitializeComponent();
        }
    }
}
