/*
 * Applies a text shadow to the Android TextView behind a Xamarin.Forms element, using the radius,
 * offsets and color of the LabelShadowEffect attached to that element. The values are read once,
 * when the effect attaches.
 */
using System;
using System.Linq;
using DRAVEVIO.SmartSensor.UI.Phone.Effects;
using Xamarin.Forms.Platform.Android;
using AColor = Android.Graphics.Color;

namespace DRAVEVIO.SmartSensor.Apps.Droid.Effects
{
    public class LabelShadowPlatformEffect : PlatformEffect
    {
        protected override void OnAttached()
        {
            try
            {
                var control = Control as Android.Widget.TextView;

                // Only the first matching effect is used; if there is none, the control is left
                // unchanged.
                var yourEffect = (LabelShadowEffect)Element.Effects.FirstOrDefault(e => e is LabelShadowEffect);

                if (yourEffect != null)
                {
                    var r = yourEffect.Radius;
                    var dX = yourEffect.DistanceX;
                    var dY = yourEffect.DistanceY;
                    var c = yourEffect.Color.ToAndroid();

                    control.SetShadowLayer(r, dX, dY, c);
                }
            }
            catch (Exception ex)
            {
                // If the control is not a TextView, it is null here, so SetShadowLayer throws and
                // the error is only logged.
                System.Console.WriteLine("Cannot set property on attached control. Error: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Nothing is undone on detach, so the shadow stays on the view.
        /// </summary>
        protected override void OnDetached()
        {
        }
    }
}
