/*
 * Wraps a single-row ListView below a collapsible ContentView to add pull-to-refresh to arbitrary
 * content. The binding context becomes the list's only item and is drawn with ContentTemplate. A
 * pull on the list sets IsRefreshing to true. Its change handler then grows the placeholder to
 * RefreshingView's requested height and runs RefreshingCommand. Setting IsRefreshing back to false
 * shrinks the placeholder to zero.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;

namespace WELLATO.XForms.Controls.Obsolete
{
	[Obsolete]
	public class RefreshableScrollView : StackLayout
	{
		public static readonly BindableProperty RefreshingViewProperty = BindableProperty.Create<RefreshableScrollView, View>(p => p.RefreshingView, null, propertyChanged: (b, o, n) =>
		{
			(b as RefreshableScrollView)._refresherContent.Content = n;
		});

		public static readonly BindableProperty ContentProperty = BindableProperty.Create<RefreshableScrollView, DataTemplate>(p => p.ContentTemplate, null, propertyChanged: (b, o, n) =>
		{
			(b as RefreshableScrollView)._list.ItemTemplate = n;
		});

		public static readonly BindableProperty RefreshingCommandProperty = BindableProperty.Create<RefreshableScrollView, ICommand>(p => p.RefreshingCommand, null, BindingMode.OneWay);

		/// <summary>
		/// TwoWay, so a pull started inside the list flows back to the binding source. The inner
		/// list's flag is synced on every call, but the animations run only when the value actually
		/// flips.
		/// </summary>
		public static readonly BindableProperty IsRefreshingProperty = BindableProperty.Create<RefreshableScrollView, bool>(p => p.IsRefreshing, false, BindingMode.TwoWay, propertyChanged: (b, o, n) =>
		{
			var rScrollView = b as RefreshableScrollView;

			rScrollView._list.IsRefreshing = n;

			if (o != n && n)
			{
				rScrollView.RefreshListView();
			}
			else if (o != n)
			{
				rScrollView.EndRefreshing();
			}
		});

		private ListView _list;
		private ContentView _refresherContent;

		public RefreshableScrollView()
		{
			Padding = 0;
			Spacing = 0;
			BackgroundColor = Color.Purple;
			VerticalOptions = LayoutOptions.Fill;

			// The one-item source gives the list a single row until a binding context replaces it.
			_list = new ListView
			{
				SeparatorVisibility = SeparatorVisibility.None,

				BackgroundColor = Color.Transparent,

				IsPullToRefreshEnabled = true,

				HasUnevenRows = true,

				VerticalOptions = LayoutOptions.FillAndExpand,

				ItemsSource = new List<string> { "" }
			};

			// Starts collapsed. The refresh animations drive its height between 0 and
			// RefreshingView's HeightRequest.
			_refresherContent = new ContentView
			{
				HeightRequest = 0
			};

			// The pull only sets IsRefreshing; the property's change handler does the rest.
			_list.Refreshing += (s, e) =>
			{
				IsRefreshing = true;
			};


			Children.Add(_refresherContent);
			Children.Add(_list);
		}

		/// <summary>
		/// Without a command nothing happens, not even the expansion, although IsRefreshing stays
		/// true. The command is executed right after the 250 ms animation is started, not after it
		/// ends.
		/// </summary>
		private void RefreshListView()
		{
			if (RefreshingCommand == null)
			{
				return;
			}

			var refreshAnim = new Animation(val =>
			{
				_refresherContent.HeightRequest = val;
			}, 0, RefreshingView.HeightRequest, Easing.Linear);

			refreshAnim.Commit(this, "expandAnim", length: 250);

			RefreshingCommand.Execute(null);
		}

		/// <summary>
		/// Collapses from RefreshingView's requested height back to 0 over 250 ms, whether or not
		/// the expansion ran.
		/// </summary>
		private void EndRefreshing()
		{
			var cancelAnim = new Animation(val =>
			{
				_refresherContent.HeightRequest = val;
			}, RefreshingView.HeightRequest, 0, Easing.Linear);

			cancelAnim.Commit(this, "collapseAnim", length: 250);
		}

		/// <summary>
		/// A null binding context leaves the previous row in place.
		/// </summary>
		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();

			if (BindingContext != null)
			{
				_list.ItemsSource = new List<object> { BindingContext };
			}
		}

		public DataTemplate ContentTemplate
		{
			get { return (DataTemplate)GetValue(ContentProperty); }
			set { SetValue(ContentProperty, value); }
		}

		public View RefreshingView
		{
			get { return (View)GetValue(RefreshingViewProperty); }
			set { SetValue(RefreshingViewProperty, value); }
		}

		public ICommand RefreshingCommand
		{
			get { return (ICommand)GetValue(RefreshingCommandProperty); }
			set { SetValue(RefreshingCommandProperty, value); }
		}

		public bool IsRefreshing
		{
			get { return (bool)GetValue(IsRefreshingProperty); }
			set { SetValue(IsRefreshingProperty, value); }
		}
	}
}
