/*
 * Builds a row of equal-width tappable segments from a bindable Segments collection and highlights
 * the one that SelectedIndex names. Setting Segments rebuilds the grid. Setting SelectedIndex, a
 * layout pass or a tap through the shared command each recolour the segments via SetSelectedItem.
 * A tap reads which segment now reports IsSelected, writes that index back to SelectedIndex, then
 * raises SelectedChanged and executes SelectedChangedCommand. Corner rounding depends on the
 * allocated height, so it is applied in OnSizeAllocated rather than when the segments are built.
 */
using WELLATO.XForms.Controls.Models;
using CornerRadius = WELLATO.XForms.Controls.Models.CornerRadius;
using Xamarin.Forms;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace WELLATO.XForms.Controls
{
    public class SegmentedControl : Grid
    {
        /// <summary>
        /// Each change of Segments calls InitializeComponent, including a change to null; a null or
        /// empty value leaves the existing segments in place.
        /// </summary>
        public static readonly BindableProperty SegmentsProperty =
            BindableProperty.Create(
                "Segments",
                typeof(IEnumerable),
                typeof(SegmentedControl),
                null,
                BindingMode.OneWay,
                null,
                (bo, o, n) => (bo as SegmentedControl).InitializeComponent());

        /// <summary>
        /// Two-way so a tap can push the new index back to a binding; the callback recolours
        /// segments only when the old and new index differ.
        /// </summary>
        public static readonly BindableProperty SelectedIndexPropery =
            BindableProperty.Create(
                "SelectedIndex",
                typeof(int),
                typeof(SegmentedControl),
                0,
                BindingMode.TwoWay,
                null,
                (bo, o, n) =>
                {
                    var sc = bo as SegmentedControl;

                    if ((int)o != (int)n)
                    {
                        sc.SetSelectedItem((int)n);
                    }
                });

        /// <summary>
        /// A second public name for the same BindableProperty object, so both fields refer to one
        /// property stored as "SelectedIndex".
        /// </summary>
        public static readonly BindableProperty SelectedIndexProperty = SelectedIndexPropery;

        public static readonly BindableProperty SegmentTemplateProperty =
            BindableProperty.Create(
                "SegmentTemplate",
                typeof(ControlTemplate),
                typeof(SegmentedControl));

        public static readonly BindableProperty DefaultSegmentColorProperty =
            BindableProperty.Create("DefaultSegmentColor", typeof(Color), typeof(SegmentedControl), Color.Transparent);

        public static readonly BindableProperty SelectedSegmentColorProperty =
            BindableProperty.Create("SelectedSegmentColor", typeof(Color), typeof(SegmentedControl), Color.Gray);

        public static readonly BindableProperty DefaultLabelStyleProperty =
            BindableProperty.Create("DefaultLabelStyle", typeof(Style), typeof(SegmentedControl));

        public static readonly BindableProperty SelectedLabelStyleProperty =
            BindableProperty.Create("SelectedLabelStyle", typeof(Style), typeof(SegmentedControl));

        /// <summary>
        /// Registered under the name "SelectionCommand", while the CLR property that reads it is
        /// SelectedChangedCommand.
        /// </summary>
        public static readonly BindableProperty SelectedChangedCommandProperty =
            BindableProperty.Create("SelectionCommand", typeof(ICommand), typeof(SegmentedControl));

        /// <summary>
        /// Segments from the last successful InitializeComponent, in column order, so index i here
        /// matches column i and SelectedIndex.
        /// </summary>
        private List<SelectableControl> _segments;
        /// <summary>
        /// One command shared by every segment as its TappedCommand, so any tap runs
        /// CmdUpdateSelected.
        /// </summary>
        private ICommand _selectCommand;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:WELLATO.XForms.Controls.SegmentedControl"/> class.
        /// </summary>
        public SegmentedControl()
        {
            _segments = new List<SelectableControl>();

            RowSpacing = 0;
            ColumnSpacing = 0;

            _selectCommand = new Command(CmdUpdateSelected);

            BackgroundColor = Color.Transparent;
        }

        /// <summary>
        /// Takes the index from segment state rather than from the tapped control: the first
        /// segment whose IsSelected is true wins, and if none is, IndexOf(null) gives -1. For
        /// example, if the third segment reports selected while SelectedIndex is 0, SelectedIndex
        /// becomes 2, the segments are recoloured, then SelectedChanged fires and the command runs
        /// with 2. Nothing is raised when the index is unchanged.
        /// </summary>
        private void CmdUpdateSelected()
        {
            var selected = _segments.FirstOrDefault(x => x.IsSelected == true);
            var newIndex = _segments.IndexOf(selected);

            if (SelectedIndex != newIndex)
            {
                // Assigning here also runs the SelectedIndex property callback, which calls
                // SetSelectedItem with the new value; with -1 every segment returns to the default
                // colour.
                SelectedIndex = newIndex;
                if (selected != null)
                {
                    SetSelectedItem(SelectedIndex);
                }

                // The event is raised before the command, and both run only after SelectedIndex
                // already holds the new value.
                if (SelectedChanged != null)
                {
                    SelectedChanged(this, EventArgs.Empty);
                }

                if (SelectedChangedCommand != null)
                {
                    SelectedChangedCommand.Execute(SelectedIndex);
                }
            }
        }

        /// <summary>
        /// Rebuilds columns, children and _segments from Segments. Null or empty input returns
        /// early, a single item throws ArgumentOutOfRangeException, and two or more items get one
        /// star-width column each, so three items each take a third of the width. Each segment gets
        /// a left, top and bottom border but no right one, so the next segment's left border serves
        /// as the divider. A set SegmentTemplate replaces the default Label that shows the item's
        /// ToString(). Selection colours and corner radii are not set here; OnSizeAllocated applies
        /// them.
        /// </summary>
        private void InitializeComponent()
        {
            if (Segments == null || Segments.Cast<object>().Count() == 0)
            {
                return;
            }

            if (Segments.Cast<object>().Count() < 2)
            {
                throw new ArgumentOutOfRangeException("Segmented control must have at least 2 children");
            }

            ColumnDefinitions.Clear();
            Children.Clear();
            _segments.Clear();

            for (var i = 0; i < Segments.Cast<object>().Count(); i++)
            {
                ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = new GridLength(1, GridUnitType.Star)
                });
            }

            for (int i = 0; i < Segments.Cast<object>().Count(); i++)
            {
                var control = new SelectableControl
                {
                    FillColor = DefaultSegmentColor,
                    BorderColor = SelectedSegmentColor,
                    SelectionMode = SelectionMode.Single,
                    BorderThickness = new Thickness(1, 1, 0, 1),
                    TappedCommand = _selectCommand,
                };

                if (SegmentTemplate != null)
                {
                    control.ControlTemplate = SegmentTemplate;
                }

                else
                {
                    control.Content = new Label
                    {
                        Style = DefaultLabelStyle,
                        Text = Segments.Cast<object>().ElementAt(i).ToString(),
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Center,
                    };
                }

                _segments.Add(control);

                Children.Add(control);

                SetColumn(control, i);
            }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // A zero or negative height is skipped, as are calls made before any segments are
            // built.
            if (height <= 0)
                return;

            if (_segments.Count <= 0)
                return;

            // Half the height gives rounded ends: at a height of 40, the first segment gets 20 on
            // its first and fourth corner values and the last segment on its second and third,
            // leaving the inner corners square.
            var radius = height / 2;

            _segments.First().BorderRadius = new CornerRadius(radius, 0, 0, radius);
            _segments.Last().BorderRadius = new CornerRadius(0, radius, radius, 0);
            // The last segment gets a border on all four sides to close the right edge that the
            // other segments leave open.
            _segments.Last().BorderThickness = new Thickness(1);

            // Reapplies the selection so that a newly built set of segments shows the current
            // index once it has a size.
            SetSelectedItem(SelectedIndex);
        }

        /// <summary>
        /// Loops over the built segments in _segments. An index outside the range, such as -1,
        /// leaves every segment in the default colour.
        /// </summary>
        private void SetSelectedItem(int selectedIndex)
        {
            // Returns without touching any segment when Segments is null, even if _segments still
            // holds controls from an earlier build.
            if (Segments == null)
                return;

            for (int i = 0; i < _segments.Count; i++)
            {
                if (i == selectedIndex)
                {
                    _segments[i].IsSelected = true;
                    _segments[i].FillColor = SelectedSegmentColor;

                    // Only default Label content gets a style; with a SegmentTemplate the content
                    // may not be a Label and then keeps its own look.
                    var label = _segments[i].Content as Label;
                    if (label != null)
                    {
                        label.Style = SelectedLabelStyle;
                    }
                }
                else
                {
                    _segments[i].IsSelected = false;
                    _segments[i].FillColor = DefaultSegmentColor;

                    var label = _segments[i].Content as Label;
                    if (label != null)
                    {
                        label.Style = DefaultLabelStyle;
                    }
                }
            }
        }

        /// <summary>
        /// Occurs when segment has been selected
        /// </summary>
        public event EventHandler SelectedChanged;

        /// <summary>
        /// Gets or sets the labels.
        /// </summary>
        /// <value>The labels.</value>
        public IEnumerable Segments
        {
            get { return (IEnumerable)GetValue(SegmentsProperty); }
            set { SetValue(SegmentsProperty, value); }
        }

        /// <summary>
        /// Gets or sets the segment.
        /// </summary>
        /// <value>The segment.</value>
        public ControlTemplate SegmentTemplate
        {
            get { return (ControlTemplate)GetValue(SegmentTemplateProperty); }
            set { SetValue(SegmentTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the index of the selected.
        /// </summary>
        /// <value>The index of the selected.</value>
        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexPropery); }
            set { SetValue(SelectedIndexPropery, value); }
        }

        /// <summary>
        /// Gets or sets the selection command.
        /// </summary>
        /// <value>The selection command.</value>
        public ICommand SelectedChangedCommand
        {
            get { return (ICommand)GetValue(SelectedChangedCommandProperty); }
            set { SetValue(SelectedChangedCommandProperty, value); }
        }

        /// <summary>
        /// Gets or sets the style of the selected label.
        /// </summary>
        /// <value>The style of the selected label.</value>
        public Style SelectedLabelStyle
        {
            get { return (Style)GetValue(SelectedLabelStyleProperty); }
            set { SetValue(SelectedLabelStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the style of the default label.
        /// </summary>
        /// <value>The style of the default label.</value>
        public Style DefaultLabelStyle
        {
            get { return (Style)GetValue(DefaultLabelStyleProperty); }
            set { SetValue(DefaultLabelStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the color of the selected segment.
        /// </summary>
        /// <value>The color of the selected segment.</value>
        public Color SelectedSegmentColor
        {
            get { return (Color)GetValue(SelectedSegmentColorProperty); }
            set { SetValue(SelectedSegmentColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the color of the default segment.
        /// </summary>
        /// <value>The color of the default segment.</value>
        public Color DefaultSegmentColor
        {
            get { return (Color)GetValue(DefaultSegmentColorProperty); }
            set { SetValue(DefaultSegmentColorProperty, value); }
        }
    }
}
