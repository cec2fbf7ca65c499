using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.UI.Phone.Views
{
    /// <summary>
    /// One entry of the asset filter list: its title above its description.
    /// </summary>
    public class AssetFilterItem : StackLayout
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(AssetFilterItem));

        public static readonly BindableProperty DescriptionProperty = BindableProperty.Create(nameof(Description), typeof(string), typeof(AssetFilterItem));

        public AssetFilterItem()
        {
            var title = new Label { Style = (Style)Application.Current.Resources["AssetGroupDropdownTitle"] };
            title.SetBinding(Label.TextProperty, new Binding(nameof(Title), source: this));
            var description = new Label { Style = (Style)Application.Current.Resources["AssetGroupDropdownDescription"] };
            description.SetBinding(Label.TextProperty, new Binding(nameof(Description), source: this));
            Padding = new Thickness(16, 8);
            Spacing = 0;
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
