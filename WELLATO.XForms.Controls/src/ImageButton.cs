/*
 * Button that adds bindable ImageAlignment and ImageAspect settings. On Windows only, it also
 * rewrites the image file path so it points under the Resources/ folder. The rewrite happens
 * inside OnPropertyChanged, so it runs whenever the Image property changes.
 */
using System;
using Xamarin.Forms;

namespace WELLATO.XForms.Controls
{
	public class ImageButton : Xamarin.Forms.Button
	{
		public static readonly BindableProperty
		ImageAlignmentProperty = BindableProperty.Create
		("ImageAlignment",
			typeof(LayoutAlignment),
			typeof(ImageButton),
			defaultValue: LayoutAlignment.Center);

		public LayoutAlignment ImageAlignment
		{
			get { return (LayoutAlignment)GetValue(ImageAlignmentProperty); }
			set { SetValue(ImageAlignmentProperty, value); }
		}

		public static readonly BindableProperty
		ImageAspectProperty = BindableProperty.Create
		("ImageAspect",
			typeof(Aspect),
			typeof(ImageButton),
			defaultValue: Aspect.AspectFit);

		public Aspect ImageAspect
		{
			get { return (Aspect)GetValue(ImageAspectProperty); }
			set { SetValue(ImageAspectProperty, value); }
		}

		private const string ResourcePath = "Resources/";

		public string Text { get { return base.Text; } set { base.Text = value; } }

		protected override void OnPropertyChanged(string propertyName = null)
		{
			// Example on Windows: setting Image to icon.png fails the prefix check, so the file
			// becomes Resources/icon.png. That new assignment raises this method again, now passes
			// the check, and only then reaches the base notification.
			if (propertyName == ImageProperty.PropertyName
				&& Device.OS == TargetPlatform.Windows
				&& Image != null
				&& Image.File != null
				&& !Image.File.StartsWith(ResourcePath))
			{
				Image = ResourcePath + Image.File;
				return;
			}

			base.OnPropertyChanged(propertyName);
		}
	}
}
