namespace SystemVitals
{
    /// <summary>
    /// The plug-in that the overlay host loads.
    /// </summary>
    public class SystemVitals
    {
        #region Variables
        /// <summary>
        /// Read by the model's and the view model's polling threads: they refresh only while the
        /// widget is activated or locked, and stop once it is closed.
        /// </summary>
        public static bool _closed, _activated, _locked;
        #endregion
    }
}
