using DRAVEVIO.SmartSensor.Logic.Contracts.Views;

namespace DRAVEVIO.SmartSensor.UI.Phone.Popups
{
    /// <summary>
    /// Base class for popups
    /// </summary>
    public abstract class PopupBase : Rg.Plugins.Popup.Pages.PopupPage, IPopup
    {
        /// <summary>
        /// Constructor for PopupBase
        /// </summary>
        public PopupBase()
        {
            // Keeps popup content clear of system bars.
            HasSystemPadding = true;
        }

        /// <summary>
        /// Close the popup
        /// </summary>
        protected virtual async void Close()
        {
            // Async void, so callers cannot await the hide and any exception from it is not
            // returned to them.
            await PopupManager.Current.HidePopupAsync(this);
        }

        /// <summary>
        /// On back button pressed
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so the hardware back button never
            // dismisses a popup; it must close itself through Close.
            return true;
        }

        /// <summary>
        /// Get popup height
        /// </summary>
        internal virtual double GetPopupHeight() { return 0; }

        /// <summary>
        /// Get popup width
        /// </summary>
        internal virtual double GetPopupWidth() { return 0; }

        /// <summary>
        /// Is the popup required
        /// </summary>
        internal bool IsRequired { set; get; }
    }
}
