/*
 * Creates its own PickUpUpdateWindowViewModel in code and runs that model's QueryCommand when the
 * window's Loaded event fires.
 */
using System.Windows;
using TELREBEX.Client.ViewModels.service;

namespace TELREBEX.Client.Views.Service
{
    /// <summary>
    /// PickUpUpdateWindow.xaml 的交互逻辑
    /// </summary>
    public partial class PickUpUpdateWindow : Window
    {
        public PickUpUpdateWindow()
        {
            InitializeComponent();
            DataContext = new PickUpUpdateWindowViewModel();
            Loaded += (s, e) => ((PickUpUpdateWindowViewModel)DataContext).QueryCommand.Execute();
        }
    }
}
