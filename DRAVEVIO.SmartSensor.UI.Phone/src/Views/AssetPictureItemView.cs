/*
 * A grid whose three children share its single cell and are layered in the order they are added:
 * the placeholder at the back, the picture over it, and the title on top. Each child is bound to
 * one of the view's own bindable properties with the view as the binding source, so setting
 * Placeholder, ImageSource or Title updates the matching child. The title style is read by key
 * from the application's resources.
 */
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.UI.Phone.Views
{
    /// <summary>
    /// One picture of an asset with its title; the placeholder shows until the picture is there.
    /// </summary>
    public class AssetPictureItemView : Grid
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(AssetPictureItemView));

        public static readonly BindableProperty ImageSourceProperty = BindableProperty.Create(nameof(ImageSource), typeof(ImageSource), typeof(AssetPictureItemView));

        public static readonly BindableProperty PlaceholderProperty = BindableProperty.Create(nameof(Placeholder), typeof(ImageSource), typeof(AssetPictureItemView));

        public AssetPictureItemView()
        {
            var placeholder = new Image { Aspect = Aspect.AspectFit };
            placeholder.SetBinding(Image.SourceProperty, new Binding(nameof(Placeholder), source: this));
            // AspectFit keeps the whole placeholder visible, while AspectFill lets the picture
            // cover the cell and crops whatever overflows it.
            var picture = new Image { Aspect = Aspect.AspectFill };
            picture.SetBinding(Image.SourceProperty, new Binding(nameof(ImageSource), source: this));
            // End alignment keeps the title at the bottom of the cell, drawn over the picture.
            var title = new Label { Style = (Style)Application.Current.Resources["TitleStyle"], VerticalOptions = LayoutOptions.End };
            title.SetBinding(Label.TextProperty, new Binding(nameof(Title), source: this));
            Children.Add(placeholder);
            Children.Add(picture);
            Children.Add(title);
        }

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public ImageSource ImageSource
        {
            get { return (ImageSource)GetValue(ImageSourceProperty); }
            set { SetValue(ImageSourceProperty, value); }
        }

        public ImageSource Placeholder
        {
            get { return (ImageSource)GetValue(PlaceholderProperty); }
            set { SetValue(PlaceholderProperty, value); }
        }
    }
}
