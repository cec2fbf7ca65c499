using System;
using System.Collections.Generic;
using System.Globalization;
using DRAVEVIO.SmartSensor.Logic.Model;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.UI.Phone.Converters
{
    /// <summary>
    /// Maps an onboarding step to its icon resource name.
    /// </summary>
    public class TutorialStepConverter : IValueConverter
    {
        private static readonly Dictionary<TutorialStep, string> _tutorialStepIcons = new Dictionary<TutorialStep, string>
        {
            { TutorialStep.DetectSelectSensor, "select_sensor" },
            { TutorialStep.ActivateSensor, "activate_sensor" },
            { TutorialStep.TakeAPhoto, "take_photo" },
            { TutorialStep.AddEditNameplate, "onboarding_nameplate" },
            { TutorialStep.Measure, "measure" },
        };

        /// <summary>
        /// Convert TutorialStep to icon name.
        /// </summary>
        /// <param name="value">The id of TutorialStep to be converted.</param>
        /// <param name="targetType">The target type, this should be String, supported as a sanity check.</param>
        /// <param name="parameter">This parameter is not supported by this converter.</param>
        /// <param name="culture">The culture, we don't have to worry about culture in this converter because the value provided will always be ID.</param>
        /// <returns>The icon name.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is TutorialStep step && _tutorialStepIcons.ContainsKey(step))
            {
                return _tutorialStepIcons[step];
            }
            // Unknown or null steps show the first step's icon rather than nothing.
            return "select_sensor";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture )
        {
            throw new NotSupportedException();            
        }
    }
}
