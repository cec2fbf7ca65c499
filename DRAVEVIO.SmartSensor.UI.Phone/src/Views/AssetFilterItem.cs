/*
 * Builds two labels in the constructor and binds each label's text to one of this view's own
 * bindable properties, so setting Title or Description updates the matching label at once. Both
 * label styles are read by key from the application's resources, so Application.Current and both
 * keys must exist before an item is created.
 */
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.UI.Phone.Views
{
    /// <summary>
    /// One entry of the asset filter list: its title above its description (a count).
    /// </summary>
    public class AssetFilterItem : StackLayout
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(AssetFilterItem));

        public static readonly BindableProperty DescriptionProperty = BindableProperty.Create(nameof(Description), typeof(string), typeof(AssetFilterItem));

        public AssetFilterItem()
        {
            var title = new Label { Style = (Style)Application.Current.Resources["AssetGroupDropdownTitle"] };
            // The source: this binding reads from the view itself, not from its BindingContext, so
            // the label follows whatever Title is set to.
            title.SetBinding(Label.TextProperty, new Binding(nameof(Title), source: this));
            var description = new Label { Style = (Style)Application.Current.Resources["AssetGroupDropdownDescription"] };
            description.SetBinding(Label.TextProperty, new Binding(nameof(Description), source: this));
            // The entry of all asset types has no count: its model gives it -1 (AssetTypeItemModel).
            description.Triggers.Add(new DataTrigger(typeof(Label)) { Binding = new Binding(nameof(Description), source: this), Value = "-1", Setters = { new Setter { Property = IsVisibleProperty, Value = false } } });
            Padding = new Thickness(16, 8);
            Spacing = 0;
            // Title goes in first, so the vertical stack shows it above the description.
            Children.Add(title);
            Children.Add(description);
        }

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public string Description
        {
            get { return (string)GetValue(DescriptionProperty); }
            set { SetValue(DescriptionProperty, value); }
        }
    }
}
