/*
 * Shows one nameplate field as either a free-text entry, a dropdown or a date picker, and passes
 * edits back through bindable properties and commands. UpdateDataType is the one place that picks
 * which input is visible, and it runs again whenever ItemList, PropertyType or DataType changes.
 * The tap and selection handlers then act on whichever input is visible, and hand validation,
 * suggestion lookup and bearing designation to commands that the binding context supplies. The two
 * bearing property types skip the normal inputs and always use the text entry together with the
 * sealed selector.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;

namespace DRAVEVIO.SmartSensor.UI.Phone.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NameplateItemView : ContentView
    {
        /// <summary>
        /// Caps the suggestion chips shown: a list of 10 suggestions shows its first 6, while a
        /// list of 3 shows all 3.
        /// </summary>
        private const int MaxSuggestedValueCount = 6;
		private static readonly ILocalization _localization = DependencyService.Get<ILocalization>();

        public static readonly BindableProperty TypeTitleProperty = BindableProperty.Create("TypeTitle", typeof(string), typeof(NameplateItemView));

		public static readonly BindableProperty SelectedTypeProperty = BindableProperty.Create("SelectedType", typeof(string), typeof(NameplateItemView));

		public static readonly BindableProperty ItemValueProperty = BindableProperty.Create("ItemValue", typeof(string), typeof(NameplateItemView));

		public static readonly BindableProperty TypeListProperty = BindableProperty.Create("TypeList", typeof(List<IMenuItemModel>), typeof(NameplateItemView));

        /// <summary>
        /// Changing ItemList, PropertyType or DataType each rerun UpdateDataType, so the visible
        /// input tracks the last of these to arrive.
        /// </summary>
        public static readonly BindableProperty ItemListProperty = BindableProperty.Create("ItemList", typeof(List<IMenuItemModel>), typeof(NameplateItemView), null, BindingMode.OneWay, null, (s, o, n) => { (s as NameplateItemView).UpdateDataType(); });

        /// <summary>
        /// A new suggestion list goes straight to the chip list, trimmed to MaxSuggestedValueCount.
        /// </summary>
        public static readonly BindableProperty SuggestedValuesProperty = BindableProperty.Create("SuggestedValues", typeof(List<string>), typeof(NameplateItemView), null, BindingMode.OneWay, null, (s, o, n) => { (s as NameplateItemView).OnSuggestedValuesUpdate(n as List<string>); });

        public static readonly BindableProperty PropertyTypeProperty = BindableProperty.Create("PropertyType", typeof(string), typeof(NameplateItemView), null, BindingMode.OneWay, null, (s, o, n) => { (s as NameplateItemView).UpdateDataType(); });

        /// <summary>
        /// The default String matches no date or list case, so an unbound DataType falls through to
        /// the plain text entry.
        /// </summary>
        public static readonly BindableProperty DataTypeProperty = BindableProperty.Create("DataType", typeof(NameplateDataType), typeof(NameplateItemView), NameplateDataType.String, 
                                                                                           BindingMode.OneWay, 
                                                                                           null, 
                                                                                           (s, o, n) => 
                                                                                           { 
                                                                                               (s as NameplateItemView).UpdateDataType(); 
                                                                                           });

		public static readonly BindableProperty ValidateValueCommandProperty = BindableProperty.Create("ValidateValueCommand", typeof(ICommand), typeof(NameplateItemView));

		public static readonly BindableProperty ConvertSuggestedValuesCommandProperty = BindableProperty.Create("ConvertSuggestedValuesCommand", typeof(ICommand), typeof(NameplateItemView));

        public static readonly BindableProperty OpenBearingDesignationCommandProperty = BindableProperty.Create("OpenBearingDesignationCommand", typeof(ICommand), typeof(NameplateItemView));

		public static readonly BindableProperty MaxLengthProperty = BindableProperty.Create("MaxLength", typeof(int), typeof(NameplateItemView), 0);

        public static readonly BindableProperty ItemMessageProperty = BindableProperty.Create("ItemMessage", typeof(string), typeof(NameplateItemView));

        /// <summary>
        /// All three inputs start hidden until UpdateDataType reveals one.
        /// </summary>
        public NameplateItemView()
        {
            InitializeComponent();

            // Reset the visibility
            editValue.IsVisible = false;
            selectValue.IsVisible = false;
            datePicker.IsVisible = false;
            datePicker.DateSelected += OnSelectedDateChanged;
            // Dates after the moment the view was built cannot be chosen.
            datePicker.MaximumDate = DateTime.Now;

            // Update the cursor every time the entry gets the focus
            valueEdit.Focused += OnValueEditFocused;
        }

        private void OnValueEditFocused(object sender, FocusEventArgs e)
        {
            // Writing an empty string and then the saved text raises two text changes and leaves
            // the value as it was.
            string value = valueEdit.Text;

            // Force to update the cursor
            valueEdit.Text = string.Empty;
            valueEdit.Text = value;
        }

        private void OnEditButtonTapped(object sender, EventArgs e)
        {
            // Bearing fields open the designation command instead of focusing an input, and pass
            // PropertyType as the command parameter.
            if ((PropertyType == "Nameplate_DSBearing") || (PropertyType == "Nameplate_NDSBearing"))
            {
                OpenBearingDesignationCommand?.Execute(PropertyType);
            }
            else
            {
                // Relies on UpdateDataType having made exactly one of the three inputs visible; if
                // none is visible, the text entry gets focus.
                if (datePicker.IsVisible)
                {
                    datePicker.Focus();
                }
                else if (selectValue.IsVisible)
                {
                    selectValue.OpenDropdown();
                }
                else
                {
                    valueEdit.Focus();
                }
            }
        }

        private void OnNameplateTypeSelected()
        {
            // For bearing fields only validation runs and the current value is kept; other types
            // clear ItemValue and then ask for new suggestions.
            if ((PropertyType == "Nameplate_DSBearing") || (PropertyType == "Nameplate_NDSBearing"))
            {
                ValidateValueCommand?.Execute(PropertyType);
            }
            else
            {
                ItemValue = string.Empty;

                // Update the suggested values while type selection changed
                ConvertSuggestedValuesCommand?.Execute(PropertyType);
            }
        }

		private void OnTypingCompleted(object sender, EventArgs e)
		{
			// Validate the value only when focus out
			ValidateValueCommand?.Execute(PropertyType);
		}

		/// <summary>
		/// The stored format depends on DataType: Epochtime writes UTC epoch seconds as text, and
		/// any other type writes an ISO 8601 string. UpdateDataType reads both formats back.
		/// </summary>
		private void OnSelectedDateChanged(object sender, DateChangedEventArgs e)
		{
			if (DataType == NameplateDataType.Epochtime)
			{
                ItemValue = DateUtils.GetUtcEpochSecondsFrom(e.NewDate).ToString();
			}
			else
			{
				ItemValue = DateUtils.GetIso8601(e.NewDate);
			}
		}

		private void OnSuggestedValuesUpdate(List<string> values)
		{
			// A null list clears the chips rather than leaving the old ones on screen.
			suggestedValues.ItemsSource = (values == null) ? null : values.Take(MaxSuggestedValueCount);
		}

		private void OnSuggestedValueClicked(object sender, EventArgs e)
		{
            // Each chip is expected to be a ContentView that wraps a Label; the label text is
            // copied into the entry and then validated at once.
            ContentView item = sender as ContentView;
			valueEdit.Text = (item.Content as Label).Text;

			ValidateValueCommand?.Execute(PropertyType);
        }

        private async void OnSealedSelectorTapped(object sender, EventArgs e)
        {
            // A hard cast, so a binding context of any other type throws InvalidCastException
            // here.
            NameplateModel model = (NameplateModel)this.BindingContext;

            string message = _localization.GetString("Text_ConfirmBearingSealedChange");
            string no = _localization.GetString("Button_No");
            string yes = _localization.GetString("Button_Yes");

            // Only Cancel and Ok change IsSealed; any other result leaves it untouched.
            await PopupManager.Current.ShowMessageAsync(null, message, no, yes, (DialogResult result) => 
            {
                if (result == DialogResult.Cancel)
                {
                    model.IsSealed = false;
                }
                else if (result == DialogResult.Ok)
                {
                    model.IsSealed = true;
                }
            }, false);
        }

		/// <summary>
		/// The order of the branches sets priority: a bearing PropertyType wins even when ItemList
		/// has entries, and a non-empty ItemList shows the dropdown whatever DataType says. For
		/// example, "Nameplate_DSBearing" with three list items still shows the text entry and the
		/// sealed selector.
		/// </summary>
		private void UpdateDataType()
		{
            if ((PropertyType == "Nameplate_DSBearing") || (PropertyType == "Nameplate_NDSBearing"))
            {
                selectValue.IsVisible = false;
                datePicker.IsVisible = false;
                editValue.IsVisible = true;
                sealedSelector.IsVisible = true;
            }
			else if (ItemList?.Any() == true)
			{
				selectValue.IsVisible = true;
				datePicker.IsVisible = false;
				editValue.IsVisible = false;
                sealedSelector.IsVisible = false;
			}
			else if (DataType == NameplateDataType.Epochtime)
			{
				selectValue.IsVisible = false;
				datePicker.IsVisible = true;
				editValue.IsVisible = false;
                sealedSelector.IsVisible = false;

				// Default value: Today
				if (string.IsNullOrEmpty(ItemValue))
				{
                    DateTime now = DateTime.UtcNow;
                    int timeStamp = DateUtils.GetUtcEpochSecondsFrom(now.Date);

                    ItemValue = timeStamp.ToString();
                    datePicker.Date = DateTime.UtcNow.Date;
				}
				else if (ParseUtils.TryParseLong(ItemValue, out long dateValue))
                {
                    datePicker.Date = DateUtils.ToEpochDateTimeFrom(dateValue);
				}
			}
			else if (DataType == NameplateDataType.DateTime)
			{
				selectValue.IsVisible = false;
				datePicker.IsVisible = true;
				editValue.IsVisible = false;
                sealedSelector.IsVisible = false;

				// Default value: Today
				if (string.IsNullOrEmpty(ItemValue))
				{
					DateTime now = DateTime.UtcNow;

					// Fills in an ISO 8601 string for the current UTC date, so the parse below
					// always has a value to read.
					ItemValue = DateUtils.GetIso8601(now.Date);
				}

				// Runs for every non-empty value as well, so whatever ItemValue holds is parsed as
				// ISO 8601.
				datePicker.Date = DateUtils.FromIso8601(ItemValue);
            }
			else
			{
				// Plain text is the fallback for String and for any other data type not handled
				// above.
				selectValue.IsVisible = false;
				// The date picker and the dropdown stay hidden here, so OnEditButtonTapped focuses
				// the text entry.
				datePicker.IsVisible = false;
				editValue.IsVisible = true;
                sealedSelector.IsVisible = false;
			}
		}

		public string TypeTitle
		{
			get { return GetValue(TypeTitleProperty) as string; }
			set { SetValue(TypeTitleProperty, value); }
		}

		public string SelectedType
		{ 
			get { return GetValue(SelectedTypeProperty) as string; }
			set { SetValue(SelectedTypeProperty, value); }
		}

		/// <summary>
		/// Holds the field's value as text whatever its kind: epoch seconds, an ISO 8601 date or
		/// free text, depending on DataType.
		/// </summary>
		public string ItemValue
		{
			get { return GetValue(ItemValueProperty) as string; }
			set { SetValue(ItemValueProperty, value); }
		}

		/// <summary>
		/// The handlers shown here never read TypeList or SelectedType; the markup can bind to them
		/// directly.
		/// </summary>
		public List<IMenuItemModel> TypeList
		{
			get { return GetValue(TypeListProperty) as List<IMenuItemModel>; }
			set { SetValue(TypeListProperty, value); }
		}

		public List<IMenuItemModel> ItemList
		{
			get { return GetValue(ItemListProperty) as List<IMenuItemModel>; }
			set { SetValue(ItemListProperty, value); }
		}

		public List<string> SuggestedValues
		{
			get { return GetValue(SuggestedValuesProperty) as List<string>; }
			set { SetValue(SuggestedValuesProperty, value); }
		}

		public string PropertyType
		{
			get { return GetValue(PropertyTypeProperty) as string; }
			set { SetValue(PropertyTypeProperty, value); }
		}
        
		public NameplateDataType DataType
		{
			get { return (NameplateDataType)GetValue(DataTypeProperty); }
			set { SetValue(DataTypeProperty, value); }
		}

		public string ItemMessage
		{
			get { return GetValue(ItemMessageProperty) as string; }
			set { SetValue(ItemMessageProperty, value); }
		}

		/// <summary>
		/// Runs when the entry completes, when a suggestion chip is picked, and when a bearing type
		/// is selected, each time with PropertyType as the parameter.
		/// </summary>
		public ICommand ValidateValueCommand
		{
			get { return GetValue(ValidateValueCommandProperty) as ICommand; }
			set { SetValue(ValidateValueCommandProperty, value); }
		}

		/// <summary>
		/// Called with PropertyType after a non-bearing type selection, once ItemValue has been
		/// cleared.
		/// </summary>
		public ICommand ConvertSuggestedValuesCommand
		{
			get { return GetValue(ConvertSuggestedValuesCommandProperty) as ICommand; }
			set { SetValue(ConvertSuggestedValuesCommandProperty, value); }
		}

        public ICommand OpenBearingDesignationCommand
		{
            get { return GetValue(OpenBearingDesignationCommandProperty) as ICommand; }
            set { SetValue(OpenBearingDesignationCommandProperty, value); }
		}

		/// <summary>
		/// Defaults to 0 and is stored for binding only; no handler shown here reads it.
		/// </summary>
		public int MaxLength
		{
			get { return (int)GetValue(MaxLengthProperty); }
			set { SetValue(MaxLengthProperty, value); }
		}
	}
}
