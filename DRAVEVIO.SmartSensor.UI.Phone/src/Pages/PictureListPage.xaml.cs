/*
 * Builds the picture list page on PictureListViewModel and recomputes GalleryItemSize from the
 * device screen width at each size allocation, notifying bindings.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using WELLATO.XForms.Controls;
using Device = WELLATO.XForms.Controls.Device;

namespace DRAVEVIO.SmartSensor.UI.Phone.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PictureListPage : Base.PageBase, IPictureListPage
	{
		public const int GalleryColumnCount = 3;
		public const double GalleryColumnSpacing = 5;

		private double _galleryItemSize;

        public PictureListPage() : base(typeof(PictureListViewModel))
		{
			InitializeComponent();
		}

		public double GalleryItemSize
		{
			get { return _galleryItemSize; }
			set
			{
				_galleryItemSize = value;
				// Raised on every set, even when the value is unchanged.
				OnPropertyChanged(nameof(GalleryItemSize));
			}
		}

		protected override void OnSizeAllocated(double width, double height)
		{
			var screenWidth = Device.ScreenSize.Width;
			// Two spacings are removed before dividing by three columns; a 375-wide screen gives
			// (375 - 10) / 3 ≈ 121.67. The width comes from the device screen, not the width
			// argument.
			GalleryItemSize = (screenWidth - 2 * GalleryColumnSpacing) / GalleryColumnCount;

			base.OnSizeAllocated(width, height);
		}
	}
}
