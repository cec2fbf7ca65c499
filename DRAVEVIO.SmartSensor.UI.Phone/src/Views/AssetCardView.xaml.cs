/*
 * A card control for one asset that exposes its name, status, images, indicator icons, flags,
 * labels, a command and a subscription object as bindable properties for XAML binding. The card's
 * height is fixed once in the constructor by GetHeight. Phones get a constant 140, and other
 * idioms divide the screen height, minus the navigation bar, among five cards, never going below
 * 140. On every size allocation, the image column width is derived from that same height. Only two
 * properties react to changes: LabelList trims the shown labels to LabelTruncateCount, and
 * ProximityIndicator hides the proximity element when its source is null.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using WELLATO.XForms.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Linq;

namespace DRAVEVIO.SmartSensor.UI.Phone.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AssetCardView : ContentControl
	{

		public static readonly BindableProperty AssetNameProperty = BindableProperty.Create ("AssetName", typeof(string), typeof(AssetCardView),
			defaultValue: null);

		public static readonly BindableProperty AssetMeasurementStatusProperty = BindableProperty.Create ("AssetMeasurementStatus", typeof(string), typeof(AssetCardView),
			defaultValue: null);

		public static readonly BindableProperty AssetImageProperty = BindableProperty.Create ("AssetImage", typeof(ImageSource), typeof(AssetCardView),
			defaultValue: null);

		public static readonly BindableProperty AssetImagePlaceholderProperty = BindableProperty.Create ("AssetImagePlaceholder", typeof(ImageSource), typeof(AssetCardView),
			defaultValue: null);

		public static readonly BindableProperty NametagIconPlaceholderProperty = BindableProperty.Create ("NametagIconPlaceholder", typeof(ImageSource), typeof(AssetCardView),
			defaultValue: null);

		public static readonly BindableProperty HealtIndicatorProperty = BindableProperty.Create ("HealtIndicator", typeof(ImageSource), typeof(AssetCardView),
			defaultValue: null);

		public static readonly BindableProperty BatteryIndicatorProperty = BindableProperty.Create ("BatteryIndicator", typeof(ImageSource), typeof(AssetCardView),
			defaultValue: null);

		/// <summary>
		/// Bindable callbacks fire only when the value actually changes, so the proximity element
		/// keeps its initial visibility until a non-null source is first assigned.
		/// </summary>
		public static readonly BindableProperty ProximityIndicatorProperty = BindableProperty.Create ("ProximityIndicator", typeof(ImageSource), typeof(AssetCardView),
			defaultValue: null, propertyChanged: (s, o, n) => (s as AssetCardView).UpdateProximityIndicatorVisibility(n as ImageSource));

		public static readonly BindableProperty ShowFavoriteProperty = BindableProperty.Create ("ShowFavorite", typeof(bool), typeof(AssetCardView),
			defaultValue: false);

		public static readonly BindableProperty ShowFirmwareUpdateProperty = BindableProperty.Create ("ShowFirmwareUpdate", typeof(bool), typeof(AssetCardView),
			defaultValue: false);

		/// <summary>
		/// Setting the same list instance again does not raise the callback, so adding items to an
		/// already bound list does not re-run truncation; assign a new list instead.
		/// </summary>
		public static readonly BindableProperty LabelListProperty = BindableProperty.Create ("LabelList", typeof(List<string>), typeof(AssetCardView),
			defaultValue: null, propertyChanged: (s, o, n) => (s as AssetCardView).UpdateLabelList(n as List<string>));

		public static readonly BindableProperty LabelsOrientationProperty = BindableProperty.Create ("LabelsOrientation", typeof(StackOrientation), typeof(AssetCardView),
			defaultValue: StackOrientation.Horizontal);

		public static readonly BindableProperty IsCommunicatingProperty = BindableProperty.Create ("IsCommunicating", typeof (bool), typeof(AssetCardView),
			defaultValue: false);
		
        /// <summary>
        /// Truncation is applied only inside the LabelList callback, so this count must be set
        /// before LabelList for it to take effect.
        /// </summary>
        public static readonly BindableProperty LabelTruncateCountProperty = BindableProperty.Create ("LabelTruncateCount", typeof(int), typeof(AssetCardView),
			defaultValue: 3);

		public static readonly BindableProperty SensorSubscriptionProperty = BindableProperty.Create("SensorSubscription", typeof(SensorSubscriptionDetailsResponse),
			typeof(AssetCardView), defaultValue: null);

		public static readonly BindableProperty PowerSavingEnabledProperty = BindableProperty.Create("PowerSavingEnabled", typeof(bool),
		typeof(AssetCardView), defaultValue: false);

		public static readonly BindableProperty IsPasskeyProtectedProperty = BindableProperty.Create("IsPasskeyProtected", typeof(bool),
		typeof(AssetCardView), defaultValue: false);

		public static readonly BindableProperty ImageTappedCommandProperty = BindableProperty.Create ("ImageTappedCommand", typeof(ICommand), typeof(AssetCardView),
			defaultValue: null);

		public static readonly BindableProperty AssetPlantNameProperty = BindableProperty.Create ("AssetPlantName", typeof(string), typeof(AssetCardView),
			defaultValue: null);

		/// <summary>
		/// Smallest card height, and the whole card height on phones.
		/// </summary>
		const int AssetItemMinimumHeight = 140;
		/// <summary>
		/// Number of cards that share the usable screen height on non-phone idioms.
		/// </summary>
		const int MaxAssetItemCount = 5;

		public AssetCardView ()
		{
			InitializeComponent ();
			// Computed once per instance from the screen size at construction time.
			HeightRequest = GetHeight ();
		}
				
		protected override void OnSizeAllocated (double width, double height)
		{						
			// Assigned before base layout runs so the grid measures with the new column width. The
			// double converts to an absolute GridLength, so the column is exactly as wide as the
			// image area is tall. For example, on a phone with padding 10 and 10, row spacing 5,
			// two rows and a 30-high label row: 140 - 20 - 5 - 30 = 85.
			imageColumn.Width = CalculateImageLayoutHeight ();

			base.OnSizeAllocated (width, height);
		}

        // Truncate the label list if more than the allowed number of labels in the list.
        void UpdateLabelList(List<string> labelList)
        {
            // With 5 labels and a count of 3, only the first three are shown and the truncation
            // marker appears. With exactly 3 labels, an empty list or null, everything is passed
            // through and the marker stays hidden.
            if (labelList != null && labelList.Count() > this.LabelTruncateCount)
            {
                // Take is lazy, so the items control enumerates the original list whenever it
                // reads this source.
                labelItems.ItemsSource = labelList.Take(this.LabelTruncateCount);
                truncateLabel.IsVisible = true;
            }
            else
            {
                labelItems.ItemsSource = labelList;
                truncateLabel.IsVisible = false;
            }            
        }
        void UpdateProximityIndicatorVisibility(ImageSource imageSource)
        {
            // show the proximity indicator only if the image source is available
            var visible = imageSource != null;
            // Assigning only on a real change avoids needless property notifications and relayout.
            if (proximity.IsVisible != visible)
            {
                proximity.IsVisible = visible;
            }
        }
		public static int GetHeight ()
		{
			if (Xamarin.Forms.Device.Idiom == TargetIdiom.Phone) {
				return AssetItemMinimumHeight;
			}

			// For example, a screen height of 1024 with a 64-high bar gives 960 / 5 = 192, which
			// is returned. A height of 600 gives 536 / 5 = 107.2, which falls below the minimum,
			// so 140 is returned. The int cast drops any fraction, for example 192.8 becomes 192.
			var tableAssetHeight = (WELLATO.XForms.Controls.Device.ScreenSize.Height - NavigationBar.HeightDefined) / MaxAssetItemCount;

			return (tableAssetHeight > AssetItemMinimumHeight) ? (int)tableAssetHeight : AssetItemMinimumHeight;
		}

		private double CalculateImageLayoutHeight()
		{
			// Uses the fixed card height from GetHeight rather than the allocated size, so the
			// result depends only on the idiom, the screen size and the grid settings.
			var height = GetHeight () - mainGrid.Padding.Top - mainGrid.Padding.Bottom;

			// Every idiom except tablet, phones included, also gives up the row spacing and the
			// label row. Tablets use the full padded height.
			if (Xamarin.Forms.Device.Idiom != TargetIdiom.Tablet) {
				// A grid with n rows has n - 1 gaps between them.
				height -= mainGrid.RowSpacing * (mainGrid.RowDefinitions.Count - 1);
				// Value is a device-unit height only when the row is sized as absolute. For star
				// or auto rows it would be a weight or meaningless.
				height -= labelsRow.Height.Value;
			}

			return height;
		}

		/// <summary>
		/// Each wrapper below only forwards to its BindableProperty, so any logic belongs in the
		/// property's change callback, not in these setters.
		/// </summary>
		public string AssetName {
			set {
				SetValue (AssetNameProperty, value);
			}
			get {
				return GetValue (AssetNameProperty) as string;
			}
		}

        public string AssetMeasurementStatus
        {
            set
            {
                SetValue(AssetMeasurementStatusProperty, value);
            }
            get
            {
                return GetValue(AssetMeasurementStatusProperty) as string;
            }
        }

        public ImageSource AssetImage {
			set {
				SetValue (AssetImageProperty, value);
			}
			get {
				return GetValue (AssetImageProperty) as ImageSource;
			}
		}

		public ImageSource AssetImagePlaceholder {
			set {
				SetValue (AssetImagePlaceholderProperty, value);
			}
			get {
				return GetValue (AssetImagePlaceholderProperty) as ImageSource;
			}
		}

		public ImageSource NametagIconPlaceholder {
			set {
				SetValue (NametagIconPlaceholderProperty, value);
			}
			get {
				return GetValue (NametagIconPlaceholderProperty) as ImageSource;
			}
		}

		public ImageSource HealtIndicator {
			set {
				SetValue (HealtIndicatorProperty, value);
			}
			get {
				return GetValue (HealtIndicatorProperty) as ImageSource;
			}
		}

		public ImageSource BatteryIndicator {
			set {
				SetValue (BatteryIndicatorProperty, value);
			}
			get {
				return GetValue (BatteryIndicatorProperty) as ImageSource;
			}
		}

		/// <summary>
		/// Setting this goes through SetValue and triggers UpdateProximityIndicatorVisibility when
		/// the value differs.
		/// </summary>
		public ImageSource ProximityIndicator {
			set {
				SetValue (ProximityIndicatorProperty, value);
			}
			get {
				return GetValue (ProximityIndicatorProperty) as ImageSource;
			}
		}

		public bool ShowFavorite {
			set {
				SetValue (ShowFavoriteProperty, value);
			}
			get {
				return (bool)GetValue (ShowFavoriteProperty);
			}
		}

		public bool ShowFirmwareUpdate {
			set {
				SetValue (ShowFirmwareUpdateProperty, value);
			}
			get {
				return (bool)GetValue (ShowFirmwareUpdateProperty);
			}
		}

		/// <summary>
		/// Setting this goes through SetValue and triggers UpdateLabelList, which reads
		/// LabelTruncateCount at that moment.
		/// </summary>
		public List<string> LabelList {
			set {
				SetValue (LabelListProperty, value);
			}
			get {
				return GetValue (LabelListProperty) as List<string>;
			}
		}

		public StackOrientation LabelsOrientation {
			set {
				SetValue (LabelsOrientationProperty, value);
			}
			get {
				return (StackOrientation)GetValue (AssetCardView.LabelsOrientationProperty);
			}
		}

		public bool IsCommunicating {
			set {
				SetValue (IsCommunicatingProperty, value);
			}
			get {
				return (bool)GetValue (IsCommunicatingProperty);
			}
		}
        
        public int LabelTruncateCount
        {
            set
            {
                SetValue(LabelTruncateCountProperty, value);
            }
            get
            {
                return (int)GetValue(LabelTruncateCountProperty);
            }
        }
		public SensorSubscriptionDetailsResponse SensorSubscription
		{
			set
			{
				SetValue(SensorSubscriptionProperty, value);
			}
			get
			{
				// A direct cast is used here; it returns null while the default is still in place,
				// since the type is a reference type.
				return (SensorSubscriptionDetailsResponse)(GetValue(SensorSubscriptionProperty));
			}
		}
		public bool PowerSavingEnabled
		{
			set
			{
				SetValue(PowerSavingEnabledProperty, value);
			}
			get
			{
				return (bool)GetValue(PowerSavingEnabledProperty);
			}
		}

		public bool IsPasskeyProtected
        {
            set
			{
                SetValue(IsPasskeyProtectedProperty, value);
            }
            get
			{
                return (bool)GetValue(IsPasskeyProtectedProperty);
            }
        }

        public ICommand ImageTappedCommand {
			set {
				SetValue (ImageTappedCommandProperty, value);
			}
			get {
				return GetValue (ImageTappedCommandProperty) as ICommand;
			}
		}

		public string AssetPlantName {
			set {
				SetValue (AssetPlantNameProperty, value);
			}
			get {
				return GetValue (AssetPlantNameProperty) as string;
			}
		}
	}
}
