/*
 * Shows a header above a content view in a zero-spacing stack, and hides the content unless
 * IsSelected is true. Tapping the header goes through the inherited OnTapped selection logic, and
 * the resulting IsSelected change sets the content's visibility. Header is the XAML content
 * property, so a child element placed inside the control becomes the header.
 */
using Xamarin.Forms;

namespace WELLATO.XForms.Controls
{
	[ContentProperty("Header")]
	public class ExpandableControl : SelectableControl
	{
		private View _contentView;

		public View Header { get; set; }

		public View View { get; set; }

		public DataTemplate HeaderTemplate
		{
			get { return (DataTemplate)GetValue(HeaderTemplateProperty); }
			set { SetValue(HeaderTemplateProperty, value); }
		}

		public static readonly BindableProperty HeaderTemplateProperty =
			BindableProperty.Create("HeaderTemplate", typeof(DataTemplate), typeof(ExpandableControl), default(DataTemplate), BindingMode.OneWay,
			propertyChanged: (bindable, oldValue, newValue) => ((ExpandableControl)bindable).DisplayContent());

		protected override void DisplayContent()
		{
			var stackLayout = new StackLayout { Spacing = 0 };

			View headerView = ProvideHeaderView();
			stackLayout.Children.Add(headerView);

			View contentView = ProvideContentView();
			stackLayout.Children.Add(contentView);

			Content = stackLayout;
		}

		protected override void OnIsSelectedChanged()
		{
			if (_contentView != null)
			{
				// A null IsSelected counts as collapsed.
				_contentView.IsVisible = IsSelected.HasValue && IsSelected.Value;
			}

			base.OnIsSelectedChanged();
		}

		#region Private methods

		private Xamarin.Forms.View ProvideHeaderView()
		{
			var view = Header;
			// A HeaderTemplate takes precedence over Header. If the template's content is not a
			// View, or there is no header at all, an empty BoxView is used.
			if (HeaderTemplate != null)
			{
				view = this.HeaderTemplate.CreateContent() as View;
			}

			if (view == null)
			{
				view = new BoxView();
			}

			var gesture = new TapGestureRecognizer();

			gesture.Tapped += (s, e) => 
			{
				OnTapped();
			};

			view.GestureRecognizers.Add(gesture);

			return view;
		}

		private Xamarin.Forms.View ProvideContentView()
		{
			_contentView = View;

			if (_contentView == null)
			{
				_contentView = new BoxView();
			}

			_contentView.IsVisible = IsSelected.HasValue && IsSelected.Value;

			return _contentView;
		}

		#endregion
	}
}
