using System;
using System.Globalization;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.UI.Phone.Converters
{
    /// <summary>
    /// Converting sensor subscription to prompt subscription.
    /// </summary>
    public class SensorSubscriptionConverter : IValueConverter
    {
        /// <summary>
        /// Converting sensor subscription response to prompt subscription.
        /// </summary>
        /// <param name="value">Should be a SensorSubscriptionDetailsResponse.</param>
        /// <param name="targetType">Should be a boolean or an image source.</param>
        /// <param name="parameter">Not used.</param>
        /// <param name="culture">Not used.</param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or other type leaves subscription null, which yields false or a null image
            // below.
            var subscription = value as SensorSubscriptionDetailsResponse;

            if (targetType == typeof(bool))
            {
                // Visible only when a subscription level id is present and the subscription is not
                // basic; a missing level counts as not subscribed.
                if (subscription != null && (subscription.SubscriptionLevel?.Id.HasValue == true &&
                                             !subscription.IsBasicSubscription))
                {
                    return true;
                }

                return false;
            }

            if (targetType == typeof(ImageSource))
            {
                if (subscription != null)
                {
                    // An expiring subscription shows the red variant of the same icon.
                    return subscription.IsExpiring
                        ? ImageSource.FromFile("subscription_red.png")
                        : ImageSource.FromFile("subscription.png");
                }

                return null;
            }

            return null;
        }

        /// <summary>
        /// Not used.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns>Not used.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
