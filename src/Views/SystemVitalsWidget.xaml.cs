using System.Windows.Controls;

namespace SystemVitals.Views
{
    /// <summary>
    /// The widget's tiles, one toggle button for each item of the view model's
    /// SystemPerformanceCollection. A click flips the item's MenuChecked, then runs its command.
    /// </summary>
    public partial class SystemVitalsWidget : UserControl
    {
        public SystemVitalsWidget()
        {
            InitializeComponent();
        }
    }
}
