/*
 * A tools page with two buttons. One opens a reload-cache window. The other kills each running
 * process whose name contains the client's name.
 */
using TELREBEX.Client.Utils;
using TELREBEX.Client.Views.Menu;
using TELREBEX.Client.Views.WIN;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace TELREBEX.Client.Views.Sys
{
    /// <summary>
    /// ToolsPage.xaml 的交互逻辑
    /// </summary>
    public partial class ToolsPage : Page
    {
        public ToolsPage()
        {
            InitializeComponent();

        }



        private void btnReloadCacheData_Click(object sender, RoutedEventArgs e)
        {
            // Show is modeless, so the page stays usable while the window is open.
            ReloadCacheWindow reloadCacheWindow = new ReloadCacheWindow();
            reloadCacheWindow.Show();
        }

        private void btnCloseApp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Each process gets its own try block, so one failed Kill is reported and the loop
                // still goes on to the rest. The outer catch discards any error from GetProcesses
                // itself.
                var proceses = System.Diagnostics.Process.GetProcesses();
                foreach (var pro in proceses)
                {
                    try
                    {
                        // Contains matches any process whose name includes this text, the running
                        // client among them, so the current process can end partway through the
                        // loop.
                        if (pro.ProcessName.Contains("TELREBEX.Client"))
                        {
                            pro.Kill();
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                }
            }
            catch (Exception)
            {


            }


        }
    }
}
