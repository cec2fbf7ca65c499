/*
 * Plays a looping sequence of localized images and captions. StartAnimation resets it to state 0,
 * then a one-second timer calls SetUpAnimation to step through states 0 to 8 with matching text
 * and an arrow image. A 45-second timer calls CloseAnimation to end the loop. A generation counter
 * lets a newer StartAnimation call retire the timers of an older one.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace DRAVEVIO.SmartSensor.UI.Phone.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class FlipAnimation : Grid
    {
        private static readonly ILocalization Localization = DependencyService.Get<ILocalization>();
        private int _flipIndex = 1;
        private int _shouldWaitCount;
        private bool _shouldClose;
        private string _flipArrowSource;
        private int _timerGeneration;

        public FlipAnimation()
        {
            InitializeComponent();
        }

        public void StartAnimation()
        {
            _shouldClose = false;
            _flipIndex = 1;
            flipImage.Source = ImageSource.FromFile("flip_state_0.png");
            flipArrow.Source = "flip_arrow_0.png";
            animationText.Text = Localization.GetString("FlipAnimationText_0");
            // Each call starts new timers; the timers of an earlier call stop on their next tick.
            var generation = ++_timerGeneration;
            Device.StartTimer(TimeSpan.FromSeconds(1), () => generation == _timerGeneration && SetUpAnimation());
            Device.StartTimer(TimeSpan.FromSeconds(45), () => generation == _timerGeneration && CloseAnimation());
        }

        private bool SetUpAnimation()
        {
            // Index 9 wraps to 0, so states 0 to 8 repeat.
            if (_flipIndex == 9)
            {
                _flipIndex = 0;
            }

            // For example, after state 4 is shown the count is 3 and the index is 5, so the next
            // three ticks only count down before state 5 appears. The same pause follows state 0.
            if ((_flipIndex == 5 || _flipIndex == 1) && _shouldWaitCount > 0)
            {
                _shouldWaitCount -= 1;
            }
            else
            {
                flipImage.Source = "flip_state_" + _flipIndex + ".png";
                animationText.Text = Localization.GetString("FlipAnimationText_" + _flipIndex);
                _shouldWaitCount = _flipIndex == 1 ? 2 : 3;
                _flipIndex = _flipIndex + 1;
            }

            // Indexes up to 4 use the first arrow and 5 and up use the second. The image is
            // reassigned only when it changes.
            var newSource = _flipIndex < 5 ? "flip_arrow_0.png" : "flip_arrow_1.png";
            if (newSource != _flipArrowSource)
            {
                _flipArrowSource = newSource;
                flipArrow.Source = _flipArrowSource;
            }

            // Returns false to stop the one-second timer once CloseAnimation has run.
            return !_shouldClose;
        }

        private bool CloseAnimation()
        {
            // Returns false so the 45-second timer fires only once.
            _shouldClose = true;
            return false;
        }
    }
}
