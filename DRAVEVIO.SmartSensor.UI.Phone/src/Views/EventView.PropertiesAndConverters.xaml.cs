/*
 * Defines the bindable properties, shared services and code-built comment row for the expandable
 * EventView, plus two value converters used by its bindings. Setting EventLog to a non-null value
 * pushes that event into UpdateParameters. The commands for posting comments, dismissing, ignoring
 * and requesting support are exposed for the host to bind. EventLogRequestConverter wraps a bound
 * event and a comment string into a request. EventLogTitleConverter turns a bound event into a
 * localized title.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using WELLATO.XForms.Controls;
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DRAVEVIO.SmartSensor.UI.Phone.Views
{
    public partial class EventView : ExpandableControl
    {
        #region Properties
        /// <summary>
        /// Resolved once, when the type is first used, and shared by every EventView instance
        /// rather than looked up per view.
        /// </summary>
        private static readonly IForceKeyboardDismissService _keyboardDismissService = DependencyService.Get<IForceKeyboardDismissService>();

        #endregion

        #region BindableProperties
        /// <summary>
        /// The command properties here and below have no default value, so they stay null until the
        /// host binds a command.
        /// </summary>
        public static readonly BindableProperty PostCommentCommandProperty =
            BindableProperty.Create(nameof(PostCommentCommand),
                typeof(ICommand),
                typeof(EventView),
                defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty DismissEventLogProperty =
            BindableProperty.Create(nameof(DismissEventLog),
                typeof(ICommand),
                typeof(EventView),
                defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty IgnoreEventLogProperty =
            BindableProperty.Create(nameof(IgnoreEventLog),
                typeof(ICommand),
                typeof(EventView),
                defaultBindingMode: BindingMode.TwoWay);


        /// <summary>
        /// IsEditable and IsAlertOrAlarm start as false until bound.
        /// </summary>
        public static readonly BindableProperty IsEditableProperty =
            BindableProperty.Create(nameof(IsEditable),
                typeof(bool),
                typeof(EventView),
                false,
                BindingMode.TwoWay);


        public static readonly BindableProperty IsAlertOrAlarmProperty =
            BindableProperty.Create(nameof(IsAlertOrAlarm),
                typeof(bool),
                typeof(EventView),
                false,
                BindingMode.TwoWay);

        public static readonly BindableProperty RequestSupportProperty =
            BindableProperty.Create(nameof(RequestSupport),
                typeof(ICommand),
                typeof(EventView),
                defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty EventLogProperty =
            BindableProperty.Create(nameof(EventLog),
                typeof(EventLogResponse),
                typeof(EventView),
                defaultBindingMode: BindingMode.TwoWay,
                propertyChanged: (s, o, n) =>
                {
                    // Only non-null values are passed on. Setting EventLog back to null does not
                    // call UpdateParameters, so the view keeps whatever the last event set.
                    if (n != null)
                        (s as EventView).UpdateParameters(n as EventLogResponse);
                });
        #endregion

        #region Templates
        /// <summary>
        /// Builds one horizontal comment row: a 2-wide grey bar with 5 units of vertical padding,
        /// an 18-wide user icon 15 units from the bar, then a stack holding the user name above the
        /// comment. The bindings are paths, so they resolve against the row's BindingContext, which
        /// must expose UserName and Comment.
        /// </summary>
        private View LoadCommentTemplate()
        {
            var commentLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 0
            };

            commentLayout.Children.Add(new ContentView
            {
                Padding = new Thickness(0, 5),
                Content = new BoxView
                {
                    BackgroundColor = Color.FromHex("#B7B7B7"),
                    WidthRequest = 2,
                    VerticalOptions = LayoutOptions.FillAndExpand
                }
            });

            commentLayout.Children.Add(new WELLATO.XForms.Controls.Image
            {
                Source = "user.png",
                WidthRequest = 18,
                Margin = new Thickness(15, 0, 0, 0)
            });

            var textLayout = new StackLayout
            {
                Spacing = 2,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(11, 0, 0, 0)
            };

            var userNameLabel = new WELLATO.XForms.Controls.Label();
            userNameLabel.SetBinding(Xamarin.Forms.Label.TextProperty, "UserName");
            // A dynamic resource re-applies the style if the resource is replaced later. The key
            // must exist in the app's resources or the label keeps its default style.
            userNameLabel.SetDynamicResource(VisualElement.StyleProperty, "SmallDarkLabelStyle");
            userNameLabel.AutomationId = "EventViewUsernameLabel";
            textLayout.Children.Add(userNameLabel);

            var commentLabel = new WELLATO.XForms.Controls.Label();
            commentLabel.SetBinding(Xamarin.Forms.Label.TextProperty, "Comment");
            commentLabel.SetDynamicResource(VisualElement.StyleProperty, "SmallLightLabelStyle");
            commentLabel.AutomationId = "EventViewCommentLabel";
            textLayout.Children.Add(commentLabel);

            commentLayout.Children.Add(textLayout);
            return commentLayout;
        }
        #endregion
	}
    
    public class EventLogRequestConverter : IValueConverter
    {
       /// <summary>
       /// The ID is the first entry of EventLogIDList. For example, {42, 43} gives 42, while an
       /// empty or null list, or a value that is not an EventLogResponse, gives -1.
       /// </summary>
       public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The request is for the bound event. The comment text comes from the converter
            // parameter, and a non-string parameter gives a null Comment.
            if (value != null)
                return new EventLogCommentRequest()
                {
                    Comment = parameter as string,
                    EventLogID = (value as EventLogResponse)?.EventLogIDList?.FirstOrDefault() ?? -1
                };
            // A null bound value gives no request at all, rather than one with ID -1.
            return null;
        }


        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only the source-to-target direction is supported, so the converter must not be used
            // on a binding that writes back.
            throw new NotImplementedException();
        }
    }

    public class EventLogTitleConverter : IValueConverter
    {
        /// <summary>
        /// Resolved once and shared by every use of the converter.
        /// </summary>
        private static readonly ILocalization _localization = DependencyService.Get<ILocalization>();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any value that is not an EventLogResponse, including null, produces a null title.
            if (value is EventLogResponse) {
                var eventLogResponse = value as EventLogResponse;
                // Disconnect events are titled by their subtype, and all other events by their
                // measurement type. In both cases the plain name from the response is used when
                // the localization lookup returns null.
                if (eventLogResponse.EventTypeID == EventLogType.Disconnect) {
                    return _localization.GetString(eventLogResponse.EventLogSubtypeName) ?? eventLogResponse.EventLogSubtypeDisplayName;
                }
                return _localization.GetString(eventLogResponse.MeasurementTypeCode) ??
                  eventLogResponse.MeasurementTypeName;
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // As with the request converter, writing a title back is not supported.
            throw new NotImplementedException();
        }
    }
}
