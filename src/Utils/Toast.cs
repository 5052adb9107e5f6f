/*
 * Shows the message through BeginInvoke on the application's dispatcher, so Show may be called
 * from any thread and returns at once. The window and its two-second DispatcherTimer are created
 * on the UI thread, and the timer's single tick closes the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace TELREBEX.Client.Utils
{
    /// <summary>
    /// A short message that does not block: a borderless topmost window in the middle of the
    /// screen that closes itself after two seconds. It has no owner, so it outlives a dialog that
    /// closes right after showing it.
    /// </summary>
    public static class Toast
    {
        public static void Show(string message)
        {
            Application app = Application.Current;
            // Without a running WPF Application there is no dispatcher, and nothing is shown.
            if (app == null)
            {
                return;
            }
            app.Dispatcher.BeginInvoke(new Action(() =>
            {
                // WPF requires WindowStyle.None when AllowsTransparency is true. ShowActivated and
                // Focusable set to false leave keyboard focus where the user is working. The
                // mostly opaque dark grey border holds white wrapped text at most 480 wide and is
                // sized to its content.
                Window window = new Window()
                {
                    WindowStyle = WindowStyle.None,
                    AllowsTransparency = true,
                    Background = Brushes.Transparent,
                    ResizeMode = ResizeMode.NoResize,
                    SizeToContent = SizeToContent.WidthAndHeight,
                    WindowStartupLocation = WindowStartupLocation.CenterScreen,
                    Topmost = true,
                    ShowInTaskbar = false,
                    ShowActivated = false,
                    Focusable = false,
                    Content = new Border()
                    {
                        Background = new SolidColorBrush(Color.FromArgb(0xDD, 0x33, 0x33, 0x33)),
                        CornerRadius = new CornerRadius(6),
                        Padding = new Thickness(24, 12, 24, 12),
                        Child = new TextBlock()
                        {
                            Text = message,
                            Foreground = Brushes.White,
                            FontSize = 16,
                            TextWrapping = TextWrapping.Wrap,
                            MaxWidth = 480,
                        },
                    },
                };
                // DispatcherTimer ticks on the UI thread, so the tick handler may close the window
                // directly.
                DispatcherTimer timer = new DispatcherTimer() { Interval = TimeSpan.FromSeconds(2) };
                timer.Tick += (sender, e) =>
                {
                    // Stopped first so the tick runs only once.
                    timer.Stop();
                    window.Close();
                };
                window.Show();
                // Started after Show, so the two seconds count from when the window appears.
                timer.Start();
            }));
        }
    }
}
