/*
 * On Windows and WinPhone, rewrites a file image source so its path starts with "Resources/". The
 * prefix check also stops the reassignment of Source from rewriting the path a second time.
 */
using System.ComponentModel;
using Xamarin.Forms;

namespace WELLATO.XForms.Controls
{
	public class Image : Xamarin.Forms.Image
	{
		private const string WindowsPrefix = "Resources/";

		public Image()
		{
			PropertyChanged += OnPropertyChanged;
		}

		private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "Source")
			{
				var source = Source as FileImageSource;
				if (source != null && !source.File.StartsWith(WindowsPrefix))
				{
					if (Device.OS == TargetPlatform.Windows ||
						Device.OS == TargetPlatform.WinPhone)
					{
						Source = WindowsPrefix + source.File;
					}
				}
			}
		}
	}
}
