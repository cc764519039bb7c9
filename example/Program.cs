using System;
using System.Windows;
using System.Windows.Media;

namespace SystemVitals.Example
{
    /// <summary>
    /// Does the overlay host's part: shows the plug-in's view, activated, in a window, and closes
    /// the plug-in when the window closes.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            Application application = new Application();
            SystemVitals plugin = new SystemVitals();
            plugin.ActivatedChanged(true);

            Window window = new Window
            {
                Title = "SystemVitals",
                Content = plugin.View,
                SizeToContent = SizeToContent.WidthAndHeight,
                Background = Brushes.Black
            };
            window.Closed += (sender, e) => plugin.Close();
            application.Run(window);
        }
    }
}
