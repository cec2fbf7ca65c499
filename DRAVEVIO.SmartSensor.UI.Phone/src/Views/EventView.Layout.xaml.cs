/*
 * Builds the event row in code: a header showing the event's icon, count, title, age and
 * description, and an expanded section with dates, comments, action buttons and a comment entry,
 * all bound to this control's own properties.
 */
using System.Runtime.CompilerServices;
using DRAVEVIO.SmartSensor.UI.Phone.Markups;
using WELLATO.XForms.Controls;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CornerRadiusTypeConverter = WELLATO.XForms.Controls.CornerRadiusTypeConverter;
using Device = Xamarin.Forms.Device;
using DRAVEVIO.SmartSensor.UI.Phone.Converters;

namespace DRAVEVIO.SmartSensor.UI.Phone.Views
{
    public partial class EventView : ExpandableControl
    {
        #region Layout

        EventView self;
        WELLATO.XForms.Controls.Image eventImage;
        WELLATO.XForms.Controls.Label timeAgoLabel;
        WELLATO.XForms.Controls.Entry LogEntry;

        static object StaticResource(string key)
        {
            return Application.Current.Resources[key];
        }

        /// <summary>
        /// Calls the Lgg markup extension directly with no service provider, so keys are translated
        /// outside XAML.
        /// </summary>
        static string Translate(string key)
        {
            return (string)new Lgg { Text = key }.ProvideValue(null);
        }

        /// <summary>
        /// When IsSelected is true, triggers swap the arrow icon, let the description wrap, and
        /// grey the background.
        /// </summary>
        void InitializeComponent()
        {
            self = this;

            var circleStyle = new Style(typeof(WELLATO.XForms.Controls.Image))
            {
                Setters =
                {
                    new Setter { Property = VisualElement.WidthRequestProperty, Value = 30d },
                    new Setter { Property = VisualElement.HeightRequestProperty, Value = 30d },
                    new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center }
                }
            };

            var darkLabelStyle = new Style(typeof(WELLATO.XForms.Controls.Label))
            {
                Setters =
                {
                    new Setter { Property = Xamarin.Forms.Label.TextColorProperty, Value = Color.FromHex("#49494C") },
                    new Setter { Property = Xamarin.Forms.Label.FontSizeProperty, Value = 14d },
                    new Setter { Property = Xamarin.Forms.Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Start }
                }
            };

            var numberLabelStyle = new Style(typeof(WELLATO.XForms.Controls.Label))
            {
                Setters =
                {
                    new Setter { Property = Xamarin.Forms.Label.TextColorProperty, Value = Color.FromHex("#FFFFFF") },
                    new Setter { Property = VisualElement.WidthRequestProperty, Value = 15d },
                    new Setter { Property = VisualElement.HeightRequestProperty, Value = 10d },
                    new Setter { Property = Xamarin.Forms.Label.FontSizeProperty, Value = 7d },
                    new Setter { Property = Xamarin.Forms.Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center },
                    new Setter { Property = Xamarin.Forms.Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center }
                }
            };

            var lightLabelStyle = new Style(typeof(WELLATO.XForms.Controls.Label))
            {
                Setters =
                {
                    new Setter { Property = Xamarin.Forms.Label.TextColorProperty, Value = Color.FromHex("#9949494C") },
                    new Setter { Property = Xamarin.Forms.Label.FontSizeProperty, Value = 14d },
                    new Setter { Property = Xamarin.Forms.Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Start }
                }
            };

            var dismissLabelStyle = new Style(typeof(WELLATO.XForms.Controls.Label))
            {
                Setters =
                {
                    new Setter { Property = Xamarin.Forms.Label.TextColorProperty, Value = Color.FromHex("#ccffffff") },
                    new Setter { Property = Xamarin.Forms.Label.FontSizeProperty, Value = 14d },
                    new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Center },
                    new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center }
                }
            };

            var smallLightLabelStyle = new Style(typeof(WELLATO.XForms.Controls.Label))
            {
                Setters =
                {
                    new Setter { Property = Xamarin.Forms.Label.TextColorProperty, Value = Color.FromHex("#9949494C") },
                    new Setter { Property = Xamarin.Forms.Label.FontSizeProperty, Value = 14d }
                }
            };

            var smallDarkLabelStyle = new Style(typeof(WELLATO.XForms.Controls.Label))
            {
                Setters =
                {
                    new Setter { Property = Xamarin.Forms.Label.TextColorProperty, Value = Color.FromHex("#49494C") },
                    new Setter { Property = Xamarin.Forms.Label.FontSizeProperty, Value = 10d }
                }
            };

            var smallLightEventLabelStyle = new Style(typeof(WELLATO.XForms.Controls.Label))
            {
                Setters =
                {
                    new Setter { Property = Xamarin.Forms.Label.TextColorProperty, Value = Color.FromHex("#9949494C") },
                    new Setter { Property = Xamarin.Forms.Label.FontSizeProperty, Value = 10d }
                }
            };

            var smallDarkEventDateStyle = new Style(typeof(WELLATO.XForms.Controls.Label))
            {
                Setters =
                {
                    new Setter { Property = Xamarin.Forms.Label.TextColorProperty, Value = Color.FromHex("#49494C") },
                    new Setter { Property = Xamarin.Forms.Label.FontSizeProperty, Value = 10d }
                }
            };

            Resources = new ResourceDictionary
            {
                { "EventLogRequestConverter", new EventLogRequestConverter() },
                { "EventLogTitleConverter", new EventLogTitleConverter() },
                { "CircleStyle", circleStyle },
                { "DarkLabelStyle", darkLabelStyle },
                { "NumberLabelStyle", numberLabelStyle },
                { "LightLabelStyle", lightLabelStyle },
                { "DismissLabelStyle", dismissLabelStyle },
                { "SmallLightLabelStyle", smallLightLabelStyle },
                { "SmallDarkLabelStyle", smallDarkLabelStyle },
                { "SmallLightEventLabelStyle", smallLightEventLabelStyle },
                { "SmallDarkEventDateStyle", smallDarkEventDateStyle }
            };

            SetValue(SelectableControl.SelectionModeProperty, WELLATO.XForms.Controls.SelectionMode.Single);
            BackgroundColor = Color.White;
            SetValue(ContentControl.FillColorProperty, Color.White);

            // Header
            eventImage = new WELLATO.XForms.Controls.Image
            {
                Style = circleStyle,
                Margin = new Thickness(0, 2, 0, 0)
            };
            eventImage.SetBinding(Xamarin.Forms.Image.SourceProperty,
                new Binding("EventLog.EventTypeID", converter: (IValueConverter)StaticResource("EventLogIconConverter"), source: this));

            var eventsCountLabel = new WELLATO.XForms.Controls.Label
            {
                Margin = new Thickness(13, 6, 0, 0),
                Style = numberLabelStyle,
                AutomationId = "EventViewEventsCount"
            };
            eventsCountLabel.SetBinding(Xamarin.Forms.Label.TextProperty,
                new Binding("EventLog.CountOfEventLogs", converter: (IValueConverter)StaticResource("EventLogNumberConverter"), source: this));

            var iconLayout = new AbsoluteLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 40,
                Children = { eventImage, eventsCountLabel }
            };

            var titleLabel = new WELLATO.XForms.Controls.Label
            {
                Style = darkLabelStyle,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                AutomationId = "EventViewMeasurementTypeLabel"
            };
            titleLabel.SetBinding(Xamarin.Forms.Label.TextProperty,
                new Binding("EventLog", converter: (IValueConverter)Resources["EventLogTitleConverter"], source: this));

            timeAgoLabel = new WELLATO.XForms.Controls.Label
            {
                Style = lightLabelStyle,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.End,
                AutomationId = "EventViewCreatedOnLabel"
            };
            timeAgoLabel.SetBinding(Xamarin.Forms.Label.TextProperty,
                new Binding("EventLog.EventLogCreatedOn", converter: (IValueConverter)StaticResource("ElapsedTimeConverter"), source: this));

            var arrowImage = new WELLATO.XForms.Controls.Image
            {
                Source = ImageSource.FromFile("notification_arrow_down.png"),
                WidthRequest = 13,
                Margin = new Thickness(10, -12, 0, 0)
            };
            arrowImage.Triggers.Add(new DataTrigger(typeof(WELLATO.XForms.Controls.Image))
            {
                Binding = new Binding("IsSelected", source: this),
                Value = true,
                Setters =
                {
                    new Setter { Property = Xamarin.Forms.Image.SourceProperty, Value = ImageSource.FromFile("notification_arrow_up.png") }
                }
            });

            var headerRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,
                Children = { iconLayout, titleLabel, timeAgoLabel, arrowImage }
            };

            var descriptionLabel = new WELLATO.XForms.Controls.Label
            {
                Style = lightLabelStyle,
                LineBreakMode = LineBreakMode.TailTruncation,
                Margin = new Thickness(40, 0, 0, 0),
                HeightRequest = 18,
                AutomationId = "EventViewDescriptionLabel"
            };
            descriptionLabel.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("EventLog.EventDescription", source: this));
            descriptionLabel.Triggers.Add(new DataTrigger(typeof(WELLATO.XForms.Controls.Label))
            {
                Binding = new Binding("IsSelected", source: this),
                Value = true,
                Setters =
                {
                    new Setter { Property = Xamarin.Forms.Label.LineBreakModeProperty, Value = LineBreakMode.WordWrap },
                    new Setter { Property = VisualElement.HeightRequestProperty, Value = -1d }
                }
            });

            Header = new StackLayout
            {
                Padding = new Thickness(10),
                Spacing = 1,
                Children = { headerRow, descriptionLabel }
            };

            // Expanded content
            var occurredLabel = new Xamarin.Forms.Label
            {
                Text = Translate("Text_EventOccurred"),
                Style = smallLightEventLabelStyle
            };
            occurredLabel.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("EventLog.MeasurementCreatedOn", converter: (IValueConverter)StaticResource("IsInitialized"), source: this));

            var loggedOnLabel = new Xamarin.Forms.Label
            {
                Text = Translate("Text_EventLoggedOn"),
                Style = smallLightEventLabelStyle
            };

            var dateCaptions = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Children = { occurredLabel, loggedOnLabel }
            };

            var occurredOnLabel = new Xamarin.Forms.Label { Style = smallDarkEventDateStyle };
            occurredOnLabel.SetBinding(Xamarin.Forms.Label.TextProperty,
                new Binding("EventLog.MeasurementCreatedOn", converter: (IValueConverter)StaticResource("LocalTimeConverter"), source: this));
            occurredOnLabel.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("EventLog.MeasurementCreatedOn", converter: (IValueConverter)StaticResource("IsInitialized"), source: this));

            var loggedOnDateLabel = new Xamarin.Forms.Label { Style = smallDarkEventDateStyle };
            loggedOnDateLabel.SetBinding(Xamarin.Forms.Label.TextProperty,
                new Binding("EventLog.EventLogCreatedOn", converter: (IValueConverter)StaticResource("LocalTimeConverter"), source: this));

            var dateValues = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Margin = new Thickness(5, 0, 0, 0),
                Children = { occurredOnLabel, loggedOnDateLabel }
            };

            var dateRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(40, 0, 0, 10),
                Spacing = 0,
                Children = { dateCaptions, dateValues }
            };

            var commentsControl = new ItemsControl
            {
                Spacing = 7,
                Margin = new Thickness(10, 0, 0, 0),
                ItemTemplate = new DataTemplate(LoadCommentTemplate)
            };
            commentsControl.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("EventLog.Comments", source: this));

            var dismissButton = new ContentControl
            {
                WidthRequest = 118,
                BackgroundColor = Color.FromHex("#EBEBEB"),
                AutomationId = "DismissButton",
                Content = new WELLATO.XForms.Controls.Label
                {
                    Text = Translate("Button_Dismiss"),
                    Style = dismissLabelStyle
                }
            };
            dismissButton.SetValue(ContentControl.FillColorProperty, Color.FromHex("#FF0000"));
            dismissButton.SetValue(ContentControl.BorderRadiusProperty, new CornerRadiusTypeConverter().ConvertFromInvariantString("2"));
            dismissButton.SetValue(ContentControl.ClickedColorProperty, Color.FromHex("#EE0000"));
            dismissButton.Tapped += OnDismissTapped;

            var supportButton = new ContentControl
            {
                WidthRequest = 118,
                BackgroundColor = Color.FromHex("#EBEBEB"),
                AutomationId = "SupportButton",
                Content = new WELLATO.XForms.Controls.Label
                {
                    Text = Translate("Button_RequestSupport"),
                    Style = dismissLabelStyle
                }
            };
            supportButton.SetValue(ContentControl.FillColorProperty, Color.FromHex("#FF0000"));
            supportButton.SetValue(ContentControl.BorderRadiusProperty, new CornerRadiusTypeConverter().ConvertFromInvariantString("2"));
            supportButton.SetValue(ContentControl.ClickedColorProperty, Color.FromHex("#EE0000"));
            supportButton.Tapped += OnRequestSupportTapped;
            supportButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsAlertOrAlarm", source: this));

            var buttonRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 23,
                Margin = new Thickness(55, 0, 0, 0),
                HorizontalOptions = LayoutOptions.Start,
                Children = { dismissButton, supportButton }
            };
            buttonRow.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsEditable", source: this));

            var userImage = new WELLATO.XForms.Controls.Image
            {
                Source = ImageSource.FromFile("user.png"),
                WidthRequest = 18
            };

            LogEntry = new WELLATO.XForms.Controls.Entry
            {
                Placeholder = Translate("Text_LogProgress"),
                VerticalOptions = LayoutOptions.FillAndExpand,
                FontSize = 10,
                TextColor = Color.FromHex("#9949494C"),
                AutomationId = "CommentEntry"
            };

            var logFrame = new Frame
            {
                BackgroundColor = Color.White,
                OutlineColor = Color.FromHex("#B7B7B7"),
                HasShadow = false,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Content = LogEntry
            };
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    logFrame.Padding = new Thickness(11, 5);
                    logFrame.CornerRadius = 7;
                    break;
                case Device.Android:
                    logFrame.Padding = new Thickness(6, 0);
                    logFrame.CornerRadius = 3;
                    break;
            }

            var logRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(27, 0, 9, 11),
                Spacing = 10,
                Children = { userImage, logFrame }
            };
            logRow.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsEditable", source: this));

            View = new StackLayout
            {
                Padding = new Thickness(10, 0, 0, 0),
                Spacing = 10,
                Children = { dateRow, commentsControl, buttonRow, logRow }
            };

            Triggers.Add(new Trigger(typeof(ExpandableControl))
            {
                Property = SelectableControl.IsSelectedProperty,
                Value = true,
                Setters =
                {
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.FromHex("#EBEBEB") },
                    new Setter { Property = ContentControl.FillColorProperty, Value = Color.FromHex("#EBEBEB") }
                }
            });
        }

        #endregion
    }
}
