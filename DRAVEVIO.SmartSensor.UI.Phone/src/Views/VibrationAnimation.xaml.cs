/*
 * Makes two lines in an absolute layout look like they are vibrating by stepping their positions
 * on a 250 ms timer, then stops after 30 seconds. StartAnimation resets the lines to their first
 * frame and starts both timers. UpdateAnimation cycles through six frames. CloseAnimation sets the
 * flag that makes the next frame tick return false, which ends that timer. The generation counter
 * ties each pair of timers to a single StartAnimation call.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DRAVEVIO.SmartSensor.UI.Phone.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VibrationAnimation : AbsoluteLayout
    {
        /// <summary>
        /// Frame index from 0 to 5. StartAnimation does not reset it, so a restart continues
        /// counting from the last frame shown.
        /// </summary>
        private int _animationCount;
        private bool _closeTimer;
        /// <summary>
        /// Only timers whose captured generation equals this value keep running.
        /// </summary>
        private int _timerGeneration;

        public VibrationAnimation()
        {
            InitializeComponent();
        }

        public void StartAnimation()
        {
            // Reset before the timers start so a restart after a finished run keeps ticking.
            _closeTimer = false;
                
            AbsoluteLayout.SetLayoutBounds(animationLine_1, new Rectangle(0, 16, 92, 44));
            AbsoluteLayout.SetLayoutBounds(animationLine_2, new Rectangle(94, 106, 66, 31));

            // Each call starts new timers; the timers of an earlier call stop on their next tick.
            var generation = ++_timerGeneration;
            Device.StartTimer(TimeSpan.FromMilliseconds(250), () => generation == _timerGeneration && UpdateAnimation());
            Device.StartTimer(TimeSpan.FromSeconds(30), () => generation == _timerGeneration && CloseAnimation());
        }

        private bool UpdateAnimation()
        {
            _animationCount++;
            // Wraps the index, so after 5 the next tick shows frame 0.
            _animationCount %= 6;

            if (_animationCount == 0)
            {
                AbsoluteLayout.SetLayoutBounds(animationLine_1, new Rectangle(0, 16, 92, 44));
                AbsoluteLayout.SetLayoutBounds(animationLine_2, new Rectangle(94, 106, 66, 31));
            }
            else if (_animationCount == 1)
            {
                AbsoluteLayout.SetLayoutBounds(animationLine_1, new Rectangle(4, 13, 92, 44));
                AbsoluteLayout.SetLayoutBounds(animationLine_2, new Rectangle(90, 109, 66, 31));
            }
            else if (_animationCount == 2)
            {
                AbsoluteLayout.SetLayoutBounds(animationLine_1, new Rectangle(8, 10, 92, 44));
                AbsoluteLayout.SetLayoutBounds(animationLine_2, new Rectangle(86, 112, 66, 31));
            }
            else if (_animationCount == 3)
            {
                AbsoluteLayout.SetLayoutBounds(animationLine_1, new Rectangle(12, 7, 92, 44));
                AbsoluteLayout.SetLayoutBounds(animationLine_2, new Rectangle(82, 115, 66, 31));
            }
            else if (_animationCount == 4)
            {
                AbsoluteLayout.SetLayoutBounds(animationLine_1, new Rectangle(8, 10, 92, 44));
                AbsoluteLayout.SetLayoutBounds(animationLine_2, new Rectangle(86, 112, 66, 31));
            }
            else if (_animationCount == 5)
            {
                AbsoluteLayout.SetLayoutBounds(animationLine_1, new Rectangle(4, 13, 92, 44));
                AbsoluteLayout.SetLayoutBounds(animationLine_2, new Rectangle(90, 109, 66, 31));
            }

            // Returning false ends this timer. The flag is read only here, so the animation stops
            // on the first tick after CloseAnimation runs, within 250 ms.
            return !_closeTimer;
        }

        private bool CloseAnimation()
        {
            _closeTimer = true;
            return false;
        }
    }
}
