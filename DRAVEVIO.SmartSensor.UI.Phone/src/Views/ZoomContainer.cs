/*
 * Lets the user zoom and pan the content with pinch, pan and double-tap gestures. A double tap
 * zooms to 4, and a pinch keeps the scale at 1 or more. The gestures change the Content's Scale,
 * anchor and translation. _currentScale tracks the scale as pinches add up. _xOffset and _yOffset
 * hold the translation at the end of each gesture, so the next gesture starts from there. Pinch
 * and pan put the anchor at the top-left corner, so translation is clamped between zero and minus
 * the extra size that scaling adds.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace DRAVEVIO.SmartSensor.UI.Phone.Views
{
    public class ZoomContainer: ContentView
    {
        private const double MinScale = 1;
        private const double MaxScale = 4;

        /// <summary>
        /// The Content scale when a pinch begins. It weights each scale step and the translation
        /// change.
        /// </summary>
        private double _startScale;
        private double _currentScale;
        private double _startX;
        private double _startY;

        private double _xOffset;
        private double _yOffset;

        public ZoomContainer()
        {
            var pinchGesture = new PinchGestureRecognizer();
            pinchGesture.PinchUpdated += OnPinchUpdated;
            GestureRecognizers.Add(pinchGesture);

            var panGesture = new PanGestureRecognizer();
            panGesture.PanUpdated += OnPanUpdated;
            GestureRecognizers.Add(panGesture);

            var tapGesture = new TapGestureRecognizer() { NumberOfTapsRequired = 2 };
            tapGesture.Tapped += OnTapped;
            GestureRecognizers.Add(tapGesture);

            Scale = 1;
        }

        void OnTapped(object sender, EventArgs e)
        {
            // Double tap toggles: if zoomed in it resets, otherwise it zooms to 4x around the
            // centre. The pinch scale field is updated to match.
            if (Content.Scale > 1)
            {
                RestoreScaleValues();
            }
            else
            {
                Content.AnchorX = Content.AnchorY = 0.5;
                Content.ScaleTo(MaxScale, 250u, Easing.CubicInOut);
                _currentScale = MaxScale;
            }
        }

        public void RestoreScaleValues()
        {
            Content.AnchorX = Content.AnchorY = 0.5;
            Content.ScaleTo(MinScale, 250u, Easing.CubicInOut);
            // Both the animation and the direct assignments below target 0.5. The offsets are
            // taken from the assigned values, so the next pan starts from there.
            Content.TranslateTo(0.5, 0.5, 250u, Easing.CubicInOut);

            _currentScale = 1;
            Content.TranslationX = 0.5;
            Content.TranslationY = 0.5;
            _xOffset = Content.TranslationX;
            _yOffset = Content.TranslationY;
        }

        private void OnPinchUpdated(object o, PinchGestureUpdatedEventArgs pinchGestureUpdatedEventArgs)
        {
            if (!IsVisible)
            {
                return;
            }

            if (pinchGestureUpdatedEventArgs.Status == GestureStatus.Started)
            {
                _startScale = Content.Scale;
                Content.AnchorX = 0;
                Content.AnchorY = 0;
            }

            if (pinchGestureUpdatedEventArgs.Status == GestureStatus.Running)
            {
                // Each Running event's Scale is relative to the previous update, so its change is
                // added, weighted by the start scale. For example, with a start scale of 2, an
                // event Scale of 1.1 adds 0.2.
                _currentScale += (pinchGestureUpdatedEventArgs.Scale - 1)*_startScale;

                _currentScale = Math.Max(1, _currentScale);

                // ScaleOrigin is a fraction of the container. Taking away the content's rendered
                // left edge as a fraction of Width, then rescaling by Width over the content's
                // scaled width, turns it into a fraction of the content.
                var renderedX = (Content.X + _xOffset);
                var deltaX = renderedX / Width;
                var deltaWidth = Width / (Content.Width * _startScale);
                var originX = (pinchGestureUpdatedEventArgs.ScaleOrigin.X - deltaX) * deltaWidth;

                var renderedY = (Content.Y + _yOffset);
                var deltaY = renderedY / Height;
                var deltaHeight = Height / (Content.Height * _startScale);
                var originY = (pinchGestureUpdatedEventArgs.ScaleOrigin.Y - deltaY) * deltaHeight;

                // Shifting by the origin point times the scale change keeps the point under the
                // fingers in place, because the anchor is at 0,0.
                var targetX = _xOffset - (originX * Content.Width) * (_currentScale - _startScale);
                var targetY = _yOffset - (originY * Content.Height) * (_currentScale - _startScale);

                // Clamping keeps the scaled content covering the container. For example, at scale
                // 2 with width 300, TranslationX stays between -300 and 0.
                Content.TranslationX = targetX.Clamp(-Content.Width * (_currentScale - 1), 0);
                Content.TranslationY = targetY.Clamp(- Content.Height * (_currentScale - 1), 0);

                Content.Scale = _currentScale;
            }

            if (pinchGestureUpdatedEventArgs.Status == GestureStatus.Completed)
            {
                _xOffset = Content.TranslationX;
                _yOffset = Content.TranslationY;
            }
        }

        private void OnPanUpdated(object sender, PanUpdatedEventArgs e)
        {
            if (!IsVisible)
            {
                return;
            }

            switch (e.StatusType)
            {
                case GestureStatus.Started:
                    // TotalX and TotalY are stored here so that Running uses only the movement
                    // made after the gesture started.
                    _startX = e.TotalX;
                    _startY = e.TotalY;
                    Content.AnchorX = 0;
                    Content.AnchorY = 0;
                    break;
                case GestureStatus.Running:
                    // xMax is the width added by scaling. At Scale 3 with width 200 it is 400, so
                    // TranslationX stays between -400 and 0. At Scale 1 it is 0, so no panning
                    // happens.
                    var xMax = Content.Scale*Content.Width - Content.Width;
                    Content.TranslationX = Math.Min(0, Math.Max(-xMax, _xOffset + e.TotalX - _startX));

                    var yMax = Content.Scale*Content.Height - Content.Height;
                    Content.TranslationY = Math.Min(0, Math.Max(-yMax, _yOffset + e.TotalY - _startY));

                    break;
                case GestureStatus.Completed:
                    _xOffset = Content.TranslationX;
                    _yOffset = Content.TranslationY;
                    break;
            }
        }
    }
}
