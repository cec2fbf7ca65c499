// Stand-in for the Syncfusion packages the app uses: the licence registration, the chart and the
// list view, whose renderers draw on the phone. This machine has no renderer: the chart, its axes
// and series and the list view hold the values bound to them. RegisterLicense registers nothing
// and unlocks nothing.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        /// <summary>
        /// The key is ignored and the body is empty here, unlike Syncfusion's provider, which
        /// registers the key that its controls check for a valid licence.
        /// </summary>
        public static void RegisterLicense(string licenseKey)
        {
        }
    }
}

namespace Syncfusion.ListView.XForms
{
    public class SfListView : View
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SfListView));

        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(SfListView));

        public static readonly BindableProperty IsScrollBarVisibleProperty = BindableProperty.Create(nameof(IsScrollBarVisible), typeof(bool), typeof(SfListView), true);

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        public bool IsScrollBarVisible
        {
            get => (bool)GetValue(IsScrollBarVisibleProperty);
            set => SetValue(IsScrollBarVisibleProperty, value);
        }
    }
}

namespace Syncfusion.SfChart.XForms
{
    /// <summary>
    /// A part of a chart; it hands its binding context on to its own parts.
    /// </summary>
    public abstract class ChartElement : BindableObject
    {
        protected virtual IEnumerable<BindableObject> Parts => Enumerable.Empty<BindableObject>();

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            foreach (var part in Parts.Where(p => p != null))
            {
                SetInheritedBindingContext(part, BindingContext);
            }
        }
    }

    public class SfChart : View
    {
        public ChartAxis PrimaryAxis { get; set; }

        public ChartAxis SecondaryAxis { get; set; }

        public ChartSeriesCollection Series { get; } = new ChartSeriesCollection();

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            foreach (var part in Series.Cast<BindableObject>().Append(PrimaryAxis).Append(SecondaryAxis).Where(p => p != null))
            {
                SetInheritedBindingContext(part, BindingContext);
            }
        }
    }

    public class ChartSeriesCollection : List<ChartSeries>
    {
    }

    public class ChartAxisTitle : ChartElement
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(ChartAxisTitle));

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }
    }

    public class ChartAxisLabelStyle : ChartElement
    {
        public static readonly BindableProperty LabelFormatProperty = BindableProperty.Create(nameof(LabelFormat), typeof(string), typeof(ChartAxisLabelStyle));

        public string LabelFormat
        {
            get => (string)GetValue(LabelFormatProperty);
            set => SetValue(LabelFormatProperty, value);
        }
    }

    public abstract class ChartAxis : ChartElement
    {
        public ChartAxisTitle Title { get; set; }

        public ChartAxisLabelStyle LabelStyle { get; set; }

        protected override IEnumerable<BindableObject> Parts => new BindableObject[] { Title, LabelStyle };
    }

    public class DateTimeAxis : ChartAxis
    {
    }

    public class NumericalAxis : ChartAxis
    {
    }

    public abstract class ChartSeries : ChartElement
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(ChartSeries));

        public static readonly BindableProperty LabelProperty = BindableProperty.Create(nameof(Label), typeof(string), typeof(ChartSeries));

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public string Label
        {
            get => (string)GetValue(LabelProperty);
            set => SetValue(LabelProperty, value);
        }

        public string XBindingPath { get; set; }

        public string YBindingPath { get; set; }
    }

    public class LineSeries : ChartSeries
    {
        public ChartAxis YAxis { get; set; }

        protected override IEnumerable<BindableObject> Parts => new BindableObject[] { YAxis };
    }
}
