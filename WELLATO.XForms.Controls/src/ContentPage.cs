/*
 * Extends the Xamarin.Forms page with a bindable Orientation property. The property is kept in the
 * page's property store and defaults to PageOrientation.Portrait; nothing in this class reads it.
 */
using Xamarin.Forms;

namespace WELLATO.XForms.Controls
{
	public class ContentPage : Xamarin.Forms.ContentPage
	{
		public static readonly BindableProperty OrientationProperty =
			BindableProperty.Create(propertyName: "Orientation", returnType: typeof(PageOrientation),
				declaringType: typeof(ContentPage), defaultValue: PageOrientation.Portrait);

		public PageOrientation Orientation
		{
			get { return (PageOrientation)GetValue(OrientationProperty); }
			set { SetValue(OrientationProperty, value); }
		}
	}
}
