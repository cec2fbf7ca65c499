/*
 * Lays out a three-row grid whose header shrinks or swaps as a scrollable content view scrolls.
 * Row 0 holds the expanded and collapsed headers, row 1 an optional sticky header, and row 2 the
 * content. The content is wrapped in a ContentView at the first size allocation with a positive
 * height. Assigning a header adds it as a child and sizes its row from its HeightRequest at that
 * moment. Assigning Content subscribes to its Scrolled event, whose handler resizes row 0, toggles
 * header visibility and reports the state through IsCollapsed.
 */
using WELLATO.XForms.Controls.Contracts;
using System;
using System.Linq;
using Xamarin.Forms;

namespace WELLATO.XForms.Controls.Obsolote {
[Obsolete]
public class CoordinatorLayout : Grid
{
	public static readonly BindableProperty StickyHeaderProperty = BindableProperty.Create<CoordinatorLayout, View>(p => p.StickyHeader, default(View), propertyChanged: OnStickyHeaderChanged);
	public static readonly BindableProperty CollapsedHeaderProperty = BindableProperty.Create<CoordinatorLayout, View>(p => p.CollapsedHeader, default(View), propertyChanged: OnCollapsedHeaderChanged);
	public static readonly BindableProperty ExpandedHeaderProperty = BindableProperty.Create<CoordinatorLayout, View>(p => p.ExpandedHeader, default(View), propertyChanged: OnExpandedHeaderChanged);
	public static readonly BindableProperty ContentProperty = BindableProperty.Create<CoordinatorLayout, ICoordinatableView>(p => p.Content, default(ICoordinatableView), propertyChanged: OnContentChanged);
    /// <summary>
    /// OneWayToSource: the layout writes its collapse state out to a bound source, and values set
    /// on the source are not pushed back in.
    /// </summary>
    public static readonly BindableProperty IsCollapsedProperty = BindableProperty.Create<CoordinatorLayout,bool>(prop => prop.IsCollapsed, false, BindingMode.OneWayToSource, propertyChanged: OnIsCollapsedChanged);

    /// <summary>
    /// Wraps Content in row 2. It stays null until the first size allocation with a positive height
    /// while Content is set, and it is never rebuilt.
    /// </summary>
    ContentView _container;

	public CoordinatorLayout()
	{
		// The two header rows start at zero height until a header is assigned; row 2 takes the
		// remaining space.
		RowDefinitions.Add(new RowDefinition {Height = new GridLength(0)});
		RowDefinitions.Add(new RowDefinition {Height = new GridLength(0)});
		RowDefinitions.Add(new RowDefinition {Height = new GridLength(1, GridUnitType.Star) });  
		RowSpacing = 0;
	}

	protected override void OnBindingContextChanged()
	{
		base.OnBindingContextChanged();

		if(StickyHeader != null)
		{
			StickyHeader.BindingContext = BindingContext;
		}

		if(CollapsedHeader != null)
		{
			CollapsedHeader.BindingContext = BindingContext;
		}

		if(ExpandedHeader != null)
		{
			ExpandedHeader.BindingContext = BindingContext;
		}
	}

	static void OnStickyHeaderChanged (BindableObject bindable, View oldValue, View newValue)
	{
		var cp = bindable as CoordinatorLayout;

		if(oldValue != null)
		{
			if(cp.Children.FirstOrDefault(x => x == oldValue) != null)
			{
				cp.Children.Remove(oldValue);
			}
		}

		if(newValue != null)
		{
			cp.Children.Add(newValue);
			SetRow(newValue, 1);

			// Row 1 takes the sticky header's HeightRequest as it is now; later changes to that
			// value don't resize the row.
			cp.RowDefinitions[1].Height = new GridLength(newValue.HeightRequest);
		}
	}
	static void OnCollapsedHeaderChanged (BindableObject bindable, View oldValue, View newValue)
	{
		var cp = bindable as CoordinatorLayout;

		if(oldValue != null)
		{
			if(cp.Children.FirstOrDefault(x => x == oldValue) != null)
			{
				cp.Children.Remove(oldValue);
			}
		}

		if(newValue != null)
		{
			cp.Children.Add(newValue);
			// Shares row 0 with the expanded header, so it starts hidden and leaves the row height
			// to the expanded header or the scroll handler.
			newValue.IsVisible = false;
			SetRow(newValue, 0);
		}
	}
	static void OnExpandedHeaderChanged (BindableObject bindable, View oldValue, View newValue)
	{
		var cp = bindable as CoordinatorLayout;

		if(oldValue != null)
		{
			if(cp.Children.FirstOrDefault(x => x == oldValue) != null)
			{
				cp.Children.Remove(oldValue);
			}
		}

		if(newValue != null)
		{
			cp.Children.Add(newValue);
			SetRow(newValue, 0);

			cp.RowDefinitions[0].Height = new GridLength(newValue.HeightRequest);
		}
	}

	static void OnContentChanged (BindableObject bindable, ICoordinatableView oldValue, ICoordinatableView newValue)
	{
		var cp = bindable as CoordinatorLayout;

		// Only subscribes here; OnSizeAllocated places the content view in the grid later.
		if(newValue != null && cp.Children.FirstOrDefault (x => x == newValue) == null)
		{
		    newValue.Scrolled += cp.OnContentScrolled;
		}
    }

    static void OnIsCollapsedChanged (BindableObject bindable, bool oldValue, bool newValue)
    {

    }

    void OnContentScrolled(object sender, ScrolledEventArgs e)
    {
        if(ExpandedHeader == null && CollapsedHeader == null)
            return;

        // Ignores negative offsets, such as those from overscroll.
        if (e.ScrollY < 0)
            return;

        if (ExpandedHeader != null && CollapsedHeader != null)
        {
            // With both headers, the threshold is the difference in their heights. With heights
            // 200 and 60, ScrollY 50 gives row 0 a height of 150. Past 140 the expanded header is
            // hidden and row 0 is fixed at 60. At exactly 140, neither branch runs.
            if (e.ScrollY < ExpandedHeader.HeightRequest - CollapsedHeader.HeightRequest)
            {
                RowDefinitions[0].Height = new GridLength(ExpandedHeader.HeightRequest - e.ScrollY);
                IsCollapsed = false;

                // Scrolling back below the threshold swaps the two headers back.
                if (!ExpandedHeader.IsVisible)
                {
                    CollapsedHeader.IsVisible = false;
                    ExpandedHeader.IsVisible = true;
                }
            }
            else if (e.ScrollY > ExpandedHeader.HeightRequest - CollapsedHeader.HeightRequest && !IsCollapsed)
            {
                IsCollapsed = true;

                ExpandedHeader.IsVisible = false;
                RowDefinitions[0].Height = new GridLength(CollapsedHeader.HeightRequest);
                CollapsedHeader.IsVisible = true;
            }
        }
        else if (CollapsedHeader != null)
        {
            // With only a collapsed header, the first non-negative scroll shows it at its own
            // height and marks the layout collapsed. Nothing in this branch clears that state.
            if (!CollapsedHeader.IsVisible)
            {
                RowDefinitions[0].Height = new GridLength(CollapsedHeader.HeightRequest);
                CollapsedHeader.IsVisible = true;
            }

            if (!IsCollapsed)
            {
                IsCollapsed = true;
            }
        }
        else
        {
            // With only an expanded header, row 0 shrinks by the offset, for example 200 - 80 =
            // 120. The row drops to zero once ScrollY passes the header height.
            if (e.ScrollY < ExpandedHeader.HeightRequest)
            {
                IsCollapsed = false;
                RowDefinitions[0].Height = new GridLength(ExpandedHeader.HeightRequest - e.ScrollY);
            }
            else if (e.ScrollY > ExpandedHeader.HeightRequest && !IsCollapsed)
            {
                IsCollapsed = true;
                RowDefinitions[0].Height = new GridLength(0);
            }
        }
    }

	protected override void OnSizeAllocated (double width, double height)
	{
		base.OnSizeAllocated (width, height);

		// Content is cast with "as View", so an ICoordinatableView that is not a View yields an
		// empty container.
		if (height > 0 && Content != null && _container == null) {
			_container = new ContentView {
				Padding = 0,
				HeightRequest = height,
				WidthRequest = width,
				Content = Content as View,
			};

			Children.Add (_container);
			SetRow (_container, 2);
		}
	}

	public View StickyHeader {
		get { return (View)GetValue (StickyHeaderProperty); }
		set { SetValue (StickyHeaderProperty, value); }
	}

	public View CollapsedHeader {
		get { return (View)GetValue (CollapsedHeaderProperty); }
		set { SetValue (CollapsedHeaderProperty, value); }
	}

	public View ExpandedHeader {
		get { return (View)GetValue (ExpandedHeaderProperty); }
		set { SetValue (ExpandedHeaderProperty, value); }
	}

	public ICoordinatableView Content {
        get { return (ICoordinatableView)GetValue (ContentProperty); }
		set { SetValue (ContentProperty, value); }
	}

	public bool IsCollapsed{
        get{ return (bool)GetValue(IsCollapsedProperty); }
		set{ SetValue (IsCollapsedProperty, value); }
	}
}
}
