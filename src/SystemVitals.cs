using System.Windows.Controls;
using SystemVitals.ViewModels;
using SystemVitals.Views;

namespace SystemVitals
{
    /// <summary>
    /// The plug-in that the overlay host loads. It builds the view model and the view, starts
    /// the monitoring, and passes the host's calls on.
    /// </summary>
    public class SystemVitals
    {
        #region Variables
        /// <summary>
        /// Read by the model's and the view model's polling threads: they refresh only while the
        /// widget is activated or locked, and stop once it is closed.
        /// </summary>
        public static bool _closed, _activated, _locked;

        private readonly SystemVitalsWidgetViewModel _viewModel;
        #endregion

        public SystemVitals()
        {
            _viewModel = new SystemVitalsWidgetViewModel();
            View = new SystemVitalsWidget { DataContext = _viewModel };
            _viewModel.InitSystemMonitoring();
        }

        /// <summary>
        /// The view that the host shows in the overlay.
        /// </summary>
        public UserControl View { get; }

        #region Host calls
        public void ActivatedChanged(bool activated)
        {
            _activated = activated;
        }

        public void LockedChanged(bool locked)
        {
            _locked = locked;
        }

        public void BackgroundTransparencyChanged(double transparency)
        {
            _viewModel.BackgroundTransparencyChanged(transparency);
        }

        public void TextTransparencyChanged(double transparency)
        {
            _viewModel.TextTransparencyChanged(transparency);
        }

        public void TextColorChanged(int r, int g, int b)
        {
            _viewModel.TextColorChanged(r, g, b);
        }

        public void Close()
        {
            _closed = true;
            _viewModel.Close();
        }
        #endregion
    }
}
