/*
 * Window code-behind that, after loading, runs the query on its
 * WarehouseManagementUpdateWindowViewModel so the form shows current data.
 */
using TELREBEX.Client.ViewModels.Sys;
using System.Windows;
using System.Windows.Controls;

namespace TELREBEX.Client.Views.Sys
{
    /// <summary>
    /// WarehouseManagementUpdateWindow.xaml 的交互逻辑
    /// </summary>
    public partial class WarehouseManagementUpdateWindow : Window
    {
        public WarehouseManagementUpdateWindow()
        {
            InitializeComponent();
            // Loaded runs after the constructor, so a DataContext assigned later by the caller is
            // used; a null or other type throws.
            Loaded += (s, e) => ((WarehouseManagementUpdateWindowViewModel)DataContext).QueryCommand.Execute();
        }
    }
}
