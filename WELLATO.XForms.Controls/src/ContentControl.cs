/*
 * Hosts a view built from a data template and turns taps into a command call and an event.
 * DisplayContent builds the view when the control gets a parent. It rebuilds the view whenever the
 * binding context changes while a template is set, so a DataTemplateSelector chooses by the
 * current binding context. One TapGestureRecognizer is created up front but attached only by
 * SetTapEnable. That runs when TappedCommand changes, or on parent set when Tapped already has
 * handlers. Each tap runs the command first, then raises Tapped.
 */
using System;
using Xamarin.Forms;
using WELLATO.XForms.Controls.Models;
using CornerRadius = WELLATO.XForms.Controls.Models.CornerRadius;
using System.Windows.Input;

namespace WELLATO.XForms.Controls
{
    public class ContentControl : ContentView
    {
        public static readonly BindableProperty ContentTemplateProperty =
            BindableProperty.Create(nameof(ContentTemplate), typeof(DataTemplate), typeof(ContentControl));

        public static readonly BindableProperty FillColorProperty =
            BindableProperty.Create(nameof(FillColor), typeof(Color), typeof(ContentControl));

        public static readonly BindableProperty ClickedColorProperty =
            BindableProperty.Create(nameof(ClickedColor), typeof(Color), typeof(ContentControl));

        public static readonly BindableProperty BorderColorProperty =
           BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(ContentControl));

        public static readonly BindableProperty BorderThicknessProperty =
           BindableProperty.Create(nameof(BorderThickness), typeof(Thickness), typeof(ContentControl));

        public static readonly BindableProperty BorderShapeProperty =
            BindableProperty.Create(nameof(BorderShape), typeof(BorderShape), typeof(ContentControl), BorderShape.Rectangle);

        public static readonly BindableProperty BorderRadiusProperty =
            BindableProperty.Create(nameof(BorderRadius), typeof(CornerRadius), typeof(ContentControl));

        public static readonly BindableProperty TappedCommandProperty =
            BindableProperty.Create(nameof(TappedCommand), typeof(ICommand), typeof(ContentControl), propertyChanged: (bindable, oldValue, newValue) => ((ContentControl)bindable).SetTapEnable());

        public static readonly BindableProperty TappedCommandParameterProperty =
            BindableProperty.Create(nameof(TappedCommandParameter), typeof(object), typeof(ContentControl));

        /// <summary>
        /// Created once per instance so SetTapEnable can test membership and never add it twice.
        /// </summary>
        private TapGestureRecognizer _tapRecognizer;

        public event EventHandler Tapped;

        public ContentControl()
        {
            _tapRecognizer = new TapGestureRecognizer();
            _tapRecognizer.Tapped += (s, e) =>
            {
                OnTapped();
            };
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();

            // Handlers added to Tapped after the parent is set do not attach the recognizer on
            // their own; only a later TappedCommand change does.
            if (Tapped != null)
                SetTapEnable();

            // Runs on every parent change, even without a template, in which case DisplayContent
            // leaves Content alone.
            DisplayContent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Rebuilds so a selector can choose again for the new binding context, swapping the
            // view when the bound item changes kind.
            if (ContentTemplate != null)
                DisplayContent();
        }

        /// <summary>
        /// Each call creates a fresh view that replaces the previous Content.
        /// </summary>
        protected virtual void DisplayContent()
        {
            var template = ContentTemplate;
            if (template is DataTemplateSelector)
                template = (template as DataTemplateSelector).SelectTemplate(BindingContext, null);

            if (template != null)
                Content = template.CreateContent() as View;
        }

        protected virtual void OnTapped()
        {
            var param = TappedCommandParameter;

            // The command runs only when CanExecute accepts the parameter, while the Tapped event
            // below is raised regardless, always after the command.
            if (TappedCommand != null && TappedCommand.CanExecute(param))
                TappedCommand.Execute(param);

            if (Tapped != null)
                Tapped(this, new EventArgs());
        }

        protected void SetTapEnable()
        {
            // The membership check keeps repeated calls, one per command change or parent set,
            // from stacking duplicate recognizers.
            if (!GestureRecognizers.Contains(_tapRecognizer))
            {
                GestureRecognizers.Add(_tapRecognizer);
                // Turned off so touches reach this view and the recognizer can fire.
                InputTransparent = false;
            }
        }

        public Color FillColor
        {
            get { return (Color)GetValue(FillColorProperty); }
            set { SetValue(FillColorProperty, value); }
        }

        public Color ClickedColor
        {
            get { return (Color)GetValue(ClickedColorProperty); }
            set { SetValue(ClickedColorProperty, value); }
        }

        public Color BorderColor
        {
            get { return (Color)GetValue(BorderColorProperty); }
            set { SetValue(BorderColorProperty, value); }
        }

        public Thickness BorderThickness
        {
            get { return (Thickness)GetValue(BorderThicknessProperty); }
            set { SetValue(BorderThicknessProperty, value); }
        }

        public BorderShape BorderShape
        {
            get { return (BorderShape)GetValue(BorderShapeProperty); }
            set { SetValue(BorderShapeProperty, value); }
        }

        public CornerRadius BorderRadius
        {
            get { return (CornerRadius)GetValue(BorderRadiusProperty); }
            set { SetValue(BorderRadiusProperty, value); }
        }

        public DataTemplate ContentTemplate
        {
            get { return GetValue(ContentTemplateProperty) as DataTemplate; }
            set { SetValue(ContentTemplateProperty, value); }
        }

        public ICommand TappedCommand
        {
            get { return GetValue(TappedCommandProperty) as ICommand; }
            set { SetValue(TappedCommandProperty, value); }
        }

        public object TappedCommandParameter
        {
            get { return GetValue(TappedCommandParameterProperty); }
            set { SetValue(TappedCommandParameterProperty, value); }
        }

        private ControlTemplate ControlTemplate { get; set; }

        /// <summary>
        /// Private alias that simply returns the base collection used by SetTapEnable.
        /// </summary>
        private new System.Collections.Generic.IList<Xamarin.Forms.IGestureRecognizer> GestureRecognizers { get { return base.GestureRecognizers; } }
    }
}
