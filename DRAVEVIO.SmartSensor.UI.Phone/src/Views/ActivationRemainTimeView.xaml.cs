/*
 * Counts down whole seconds after StartTimer, updating a localized label and widening a progress
 * box by the elapsed fraction on each one-second tick, then raises OnFinished when the count
 * reaches zero.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DRAVEVIO.SmartSensor.Logic.Contracts;

namespace DRAVEVIO.SmartSensor.UI.Phone.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActivationRemainTimeView : StackLayout
    {
        public event EventHandler OnFinished;

        private int _initialTime;
        private int _remainedTime;
        private int _timerGeneration;
        /// <summary>
        /// Static, so it is resolved once and shared by every instance of the view.
        /// </summary>
        private static ILocalization _localization = DependencyService.Get<ILocalization>();
        public ActivationRemainTimeView()
        {
            InitializeComponent();
        }

        public void StartTimer(int initialTime)
        {
            _initialTime = initialTime;
            _remainedTime = initialTime;

            // Resets the bar to zero width before the first tick.
            AbsoluteLayout.SetLayoutBounds(progressBoxView, new Rectangle(0, 0, 0, 1));
            remainTimeLabel.Text = string.Format(_localization.GetString("Text_SecondsLeft"), _remainedTime.ToString());

            // Each StartTimer call starts a new timer; an earlier timer stops on its next
            // tick.
            var generation = ++_timerGeneration;
            // The tick returns false for an outdated generation, so an older timer stops without
            // decrementing the shared count.
            Device.StartTimer(TimeSpan.FromSeconds(1), () => generation == _timerGeneration && UpdateRemainedTime());
        }

        private bool UpdateRemainedTime()
        {
            _remainedTime--;
            remainTimeLabel.Text = string.Format(_localization.GetString("Text_SecondsLeft"), _remainedTime.ToString());

            RedrawProgress();

            if (_remainedTime == 0)
            {
                if (OnFinished != null) OnFinished(this, EventArgs.Empty);
            }

            // Returning false at zero stops the timer after OnFinished has run.
            return _remainedTime != 0;
        }

        private void RedrawProgress()
        {
            // For example, with 10 initial seconds and 7 left, the width is 3 / 10 = 0.3.
            var progress = (double)(_initialTime - _remainedTime) / (double)_initialTime;
            AbsoluteLayout.SetLayoutBounds(progressBoxView, new Rectangle(0, 0, progress, 1));
        }
    }
}
