/*
 * Turns a ListView into a scrolling host for one view: the binding context becomes the only list
 * item, and each cell created for it wraps Content. This lets the list's refresh and header
 * support apply to that view. Selection is cleared as soon as it happens, and FillViewport
 * stretches Content to the list's allocated height.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using WELLATO.XForms.Controls.Contracts;

namespace WELLATO.XForms.Controls
{
	[ContentProperty ("Content")]
	public class NestedScrollView : ListView, ICoordinatableView
	{
		public View Content { get; set; }

		public bool FillViewport { get; set; }

		public NestedScrollView ()
		{
			HasUnevenRows = true;
			SeparatorVisibility = SeparatorVisibility.None;
			ItemSelected += OnItemSelected;
		}

		protected override void OnBindingContextChanged ()
		{
			base.OnBindingContextChanged ();

			// A null context leaves the previous single-item list in place.
			if (BindingContext != null) {
				ItemsSource = new List<object> {
					BindingContext
				};
			}
		}

		/// <summary>
		/// Every cell gets the same Content instance; since ItemsSource holds a single item, only
		/// one cell is expected.
		/// </summary>
		protected override Cell CreateDefault (object item)
		{
			return new ViewCell {
				View = Content
			};
		}

		protected override void OnSizeAllocated (double width, double height)
		{
			base.OnSizeAllocated (width, height);

			if (Content != null && FillViewport) {
				Content.HeightRequest = height;
			}
		}

		private void OnItemSelected (object sender, SelectedItemChangedEventArgs e)
		{
			SelectedItem = null;
		}

		bool ICoordinatableView.IsRefreshing {
			get {
				return IsRefreshing;
			}

			set {
				IsRefreshing = value;
			}
		}

		object ICoordinatableView.Header {
			get {
				return Header;
			}
			set {
				Header = value;
			}
		}
	}
}
