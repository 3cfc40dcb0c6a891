using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace ProSale.BunifyClass
{
    /// <summary>
    /// A short message on a coloured strip over the program. It takes no focus and closes by
    /// itself after three seconds.
    /// </summary>
    public static class CustomSnackbar
    {
        public static void ShowMessage(string message, Brush color)
        {
            Window owner = Application.Current.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive)
                ?? Application.Current.Windows.OfType<Window>().FirstOrDefault(w => w.IsVisible);
            Window strip = new Window
            {
                WindowStyle = WindowStyle.None,
                ResizeMode = ResizeMode.NoResize,
                SizeToContent = SizeToContent.WidthAndHeight,
                ShowInTaskbar = false,
                ShowActivated = false,
                Focusable = false,
                Topmost = true,
                Background = color,
                FlowDirection = FlowDirection.RightToLeft,
                WindowStartupLocation = owner != null ? WindowStartupLocation.CenterOwner : WindowStartupLocation.CenterScreen,
                Owner = owner,
                Content = new TextBlock
                {
                    Text = message,
                    Foreground = Brushes.White,
                    FontSize = 16,
                    FontWeight = FontWeights.Bold,
                    Margin = new Thickness(30, 12, 30, 12)
                }
            };
            DispatcherTimer timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(3) };
            timer.Tick += (s, e) => strip.Close();
            // An owned strip closes with its owner, so the timer stops on any close.
            strip.Closed += (s, e) => timer.Stop();
            strip.Show();
            timer.Start();
        }
    }
}
