/*
 * A container that places an ICoordinatableView across all three rows of a grid and installs its
 * own StackLayout as that view's scrolling header. The header holds RefreshingView,
 * ExpandedHeader, new instances of the collapsed and sticky templates, and Header, in that order.
 * Separate instances of those two templates are laid over rows 0 and 1 and kept hidden until the
 * scroll offset passes _scrollLimit. _scrollLimit is the header height minus the height of every
 * child after the leading RefreshingView and ExpandedHeader. IsRefreshing is bound to the
 * scrollable view: true animates RefreshingView open, and false waits two seconds and then
 * collapses it. All of this is built in Display when the parent is set, so ScrollableView and the
 * header properties must be assigned before then.
 */
using System.Threading.Tasks;
using WELLATO.XForms.Controls.Contracts;
using Xamarin.Forms;

namespace WELLATO.XForms.Controls
{
	/// <summary>
	/// Lets a XAML child element become ScrollableView.
	/// </summary>
	[ContentProperty("ScrollableView")]
	public class CoordinatorLayout : ContentView
	{
		public static readonly BindableProperty ScrollableViewProperty = BindableProperty.Create("ScrollableView",
			typeof(ICoordinatableView), typeof(CoordinatorLayout), null, BindingMode.OneWay);

		/// <summary>
		/// Bound to the scrollable view's IsRefreshing in Display; each change starts the expand or
		/// the collapse animation.
		/// </summary>
		public static readonly BindableProperty IsRefreshingProperty = BindableProperty.Create("IsRefreshing",
			typeof(bool), typeof(CoordinatorLayout), false, BindingMode.Default,
			propertyChanged: (bindable, oldValue, newValue) => {
				var layout = (CoordinatorLayout)bindable;
				if (bool.Parse(newValue.ToString()))
				{
					layout.StartRefreshing();
				}
				else
				{
					layout.FinishRefreshing();
				}
		    });

		private readonly Grid _mainLayout;
		private View _scrollableView;
		private readonly StackLayout _headerLayout;
		private View _stickyHeader;
		private View _collapsedHeader;
		private double _scrollOffset;
		/// <summary>
		/// -1 means the header has not been measured yet, and OnScrolled leaves overlay visibility
		/// alone until then.
		/// </summary>
		private double _scrollLimit = -1;
		/// <summary>
		/// RefreshingView's requested height, saved before it is set to 0; both animations use it
		/// as their open height.
		/// </summary>
		private double _refreshingViewHeight = -1;

		public CoordinatorLayout()
		{
			_mainLayout = new Grid
			{
				Padding = 0,
				RowSpacing = 0,
				ColumnSpacing = 0
			};

			//Order: Header - StickyHeader - ScrollableView

			_mainLayout.RowDefinitions.Add(new RowDefinition
			{
				Height = GridLength.Auto  //Header
			});
			_mainLayout.RowDefinitions.Add(new RowDefinition
			{
				Height = GridLength.Auto  //StickyHeader
			});
			_mainLayout.RowDefinitions.Add(new RowDefinition
			{
				Height = new GridLength(1, GridUnitType.Star)  //ScrollableView
			});

			_headerLayout = new StackLayout
			{
				Spacing = 0,
				Padding = 0
			};

			// Any header resize recomputes the scroll limit and reapplies it to the current
			// offset.
			_headerLayout.SizeChanged += (s, e) => OnHeaderSizeChanged();
		}

		/// <summary>
		/// Throws if ScrollableView is not a View. Returns early when our header is already
		/// installed, so Display and its Scrolled subscription are not repeated. Throws if the view
		/// already has some other header.
		/// </summary>
		protected override void OnParentSet()
		{
			base.OnParentSet();

			_scrollableView = ScrollableView as View;
			if (_scrollableView == null)
				throw new System.NotSupportedException("ScrollableView must be set");

			if (ReferenceEquals(ScrollableView.Header, _headerLayout))
				return;

			if (ScrollableView.Header != null)
				throw new System.NotSupportedException("ScrollableView's Header could not be set");

			Display();
		}

		/// <summary>
		/// Pushes this view's BindingContext explicitly to the header layout and to both overlay
		/// headers.
		/// </summary>
		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();

			_headerLayout.BindingContext = BindingContext;

			if (_stickyHeader != null)
				_stickyHeader.BindingContext = BindingContext;

			if (_collapsedHeader != null)
				_collapsedHeader.BindingContext = BindingContext;
		}

		private void Display()
		{
			_mainLayout.Children.Clear();

			if (ScrollableView != null && _scrollableView != null)
			{
				ScrollableView.Scrolled += (s, e) => OnScrolled(e.ScrollY);

				var binding = new Binding("IsRefreshing", source: ScrollableView);
				SetBinding(IsRefreshingProperty, binding);

				ScrollableView.Header = CreateHeaderView();

				// Spanning all rows lets the overlays in rows 0 and 1 sit on top of the list. The
				// list is added first, so children added later draw above it.
				Grid.SetRow(_scrollableView, 0);
				Grid.SetRowSpan(_scrollableView, 3);
				_mainLayout.Children.Add(_scrollableView);
			}

			_collapsedHeader = CreateViewFromTemplate(CollapsedHeaderTemplate);
			if (_collapsedHeader != null)
			{
				Grid.SetRow(_collapsedHeader, 0);
				_collapsedHeader.IsVisible = false;
				_mainLayout.Children.Add(_collapsedHeader);
			}

			_stickyHeader = CreateViewFromTemplate(StickyHeaderTemplate);
			if (_stickyHeader != null)
			{
				Grid.SetRow(_stickyHeader, 1);
				_stickyHeader.IsVisible = false;
				_mainLayout.Children.Add(_stickyHeader);
			}

			Content = _mainLayout;
		}

		private void OnHeaderSizeChanged()
		{
			// Worked example: RefreshingView at 0, ExpandedHeader 200, collapsed 50, sticky 50,
			// header height 300. The loop skips the two leading children and subtracts 100, giving
			// a limit of 200. Scrolling past 200 shows the overlays.
			var leadingHeaderCount = 0;
			if (this.ExpandedHeader != null)
				leadingHeaderCount++;
			if (this.RefreshingView != null)
				leadingHeaderCount++;

			_scrollLimit = _headerLayout.Height;
			for (var i = leadingHeaderCount; i < _headerLayout.Children.Count; i++)
				_scrollLimit -= _headerLayout.Children[i].Height;

			OnScrolled(_scrollOffset);
		}

		private void OnScrolled(double scrollOffset)
		{
			_scrollOffset = scrollOffset;

			if (_scrollLimit >= 0)
			{
				//Obtenemos si se ha alcanzado el limite del scroll para modificar la visibilidad de views que no se vean en el headerLayout.
				var scrollStatus = scrollOffset > _scrollLimit;
				
				// Visibility is changed only when it differs from scrollStatus. A newly shown
				// Layout is forced to lay out.
				if (_stickyHeader != null && _stickyHeader.IsVisible != scrollStatus)
				{
					_stickyHeader.IsVisible = scrollStatus;
					if(scrollStatus)
						if (_stickyHeader is Layout)
							((_stickyHeader as Layout)).ForceLayout();
				}

				if (_collapsedHeader != null && _collapsedHeader.IsVisible != scrollStatus)
				{
					_collapsedHeader.IsVisible = scrollStatus;
					if (scrollStatus)
						if (_collapsedHeader is Layout)
							((_collapsedHeader as Layout)).ForceLayout();
				}
			}
		}

		private View CreateHeaderView()
		{
			_headerLayout.Children.Clear();

			if (RefreshingView != null)
			{
				// Collapses the refreshing view to zero height so it stays hidden until
				// StartRefreshing expands it back to the saved height.
				_refreshingViewHeight = RefreshingView.HeightRequest;
				RefreshingView.HeightRequest = 0;
				_headerLayout.Children.Add(RefreshingView);
			}

			if (ExpandedHeader != null)
			{
				_headerLayout.Children.Add(ExpandedHeader);
			}

			var collapsedHeader = CreateViewFromTemplate(CollapsedHeaderTemplate);
			if (collapsedHeader != null)
				_headerLayout.Children.Add(collapsedHeader);

			var stickyHeader = CreateViewFromTemplate(StickyHeaderTemplate);
			if (stickyHeader != null)
				_headerLayout.Children.Add(stickyHeader);

			if (Header != null)
				_headerLayout.Children.Add(Header);

			return _headerLayout;
		}

		private View CreateViewFromTemplate(DataTemplate template)
		{
			// A null template gives null. A template whose root is not a View throws.
			if (template != null) {
				var view = template.CreateContent() as View;
				if (view == null) {
					throw new System.NotSupportedException ("DataTemplate's content must include a View as root");
				}

				return view;
			}

			return null;
		}

		private void StartRefreshing()
		{
			if (RefreshingView != null)
			{
				// Animates HeightRequest from 0 to the saved height over 250 ms, with 16 ms
				// between steps.
				var expandAnimation = new Animation(val => RefreshingView.HeightRequest = val, 0, _refreshingViewHeight, Easing.Linear);
				expandAnimation.Commit(this, "expandAnim", length: 250, rate: 16);
			}
		}

		private async void FinishRefreshing()
		{
			if (RefreshingView != null)
			{
				// Waits 2000 ms before running the reverse animation from the saved height to 0.
				await Task.Delay(2000);
				var collapseAnimation = new Animation(val => RefreshingView.HeightRequest = val, _refreshingViewHeight, 0, Easing.Linear);
				collapseAnimation.Commit(this, "collapseAnim", length: 250, rate: 16);
			}
		}

		public ICoordinatableView ScrollableView
		{
			get { return (ICoordinatableView)GetValue(ScrollableViewProperty); }
			set { SetValue(ScrollableViewProperty, value); }
		}

		/// <summary>
		/// Private; it exists only as the target of the binding made in Display.
		/// </summary>
		private bool IsRefreshing
		{
			get { return (bool)GetValue(IsRefreshingProperty); }
			set { SetValue(IsRefreshingProperty, value); }
		}

		/// <summary>
		/// Read only in Display and CreateHeaderView, so changes after the parent is set are not
		/// applied.
		/// </summary>
		public View ExpandedHeader { get; set; }

		public View Header { get; set; }

		public View RefreshingView { get; set; }

		public DataTemplate CollapsedHeaderTemplate { get; set; }

		public DataTemplate StickyHeaderTemplate { get; set; }
	}
}
