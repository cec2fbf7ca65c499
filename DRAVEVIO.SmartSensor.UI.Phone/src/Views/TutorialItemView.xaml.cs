/*
 * Backs a tutorial page view whose title, description, image and unit-standard selection are
 * exposed as bindable properties, so a parent page can bind them to its own data. The two private
 * handlers turn selection of the metric or imperial option into one call of the bound command,
 * passing the matching MeasurementUnitStandard value.
 */
using System;
using System.Windows.Input;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DRAVEVIO.SmartSensor.UI.Phone.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TutorialItemView
    {
        public static readonly BindableProperty TutorialTitleProperty =
            BindableProperty.Create("TutorialTitle",
                typeof(string),
                typeof(TutorialItemView),
                defaultValue: null);

        public static readonly BindableProperty TutorialDescriptionProperty =
            BindableProperty.Create("TutorialDescription",
                typeof(string),
                typeof(TutorialItemView),
                defaultValue: null);

        public static readonly BindableProperty TutorialImageProperty =
            BindableProperty.Create("TutorialImage",
                typeof(string),
                typeof(TutorialItemView),
                defaultValue: null);

        /// <summary>
        /// Defaults to false, so the unit-standard selection stays hidden unless a binding turns it
        /// on.
        /// </summary>
        public static readonly BindableProperty ShowUnitStandartSelectionProperty =
            BindableProperty.Create("ShowUnitStandartSelection",
                typeof(bool),
                typeof(TutorialItemView),
                defaultValue: false);

        /// <summary>
        /// Defaults to null; both handlers use a null-conditional call, so selecting an option
        /// while nothing is bound does nothing.
        /// </summary>
        public static readonly BindableProperty SelectUnitStandartCommandProperty =
            BindableProperty.Create("SelectUnitStandartCommand",
                typeof(ICommand),
                typeof(TutorialItemView),
                defaultValue: default(ICommand));


        public TutorialItemView()
        {
            // Loads the compiled XAML layout and its child controls.
            InitializeComponent();
        }

        private void OnMetricSelected(bool isSelected)
        {
            // A false value is ignored, so only the option that becomes selected runs the command,
            // not the one losing selection.
            if (isSelected)
            {
                SelectUnitStandartCommand?.Execute(MeasurementUnitStandard.Metric);
            }
        }

        private void OnImperialSelected(bool isSelected)
        {
            if (isSelected)
            {
                // Same flow as the metric handler, but passes the imperial value to the command.
                SelectUnitStandartCommand?.Execute(MeasurementUnitStandard.Imperial);
            }
        }

        public String TutorialTitle
        {
            // The as-cast returns null when nothing is set, matching the null default.
            get { return GetValue(TutorialTitleProperty) as string; }
            set { SetValue(TutorialTitleProperty, value); }
        }

        public String TutorialDescription
        {
            get { return GetValue(TutorialDescriptionProperty) as string; }
            set { SetValue(TutorialDescriptionProperty, value); }
        }

        public String TutorialImage
        {
            get { return GetValue(TutorialImageProperty) as string; }
            set { SetValue(TutorialImageProperty, value); }
        }

        public bool ShowUnitStandartSelection
        {
            // The unboxing cast relies on the property holding a bool, which the false default
            // gives when unset.
            get { return (bool) GetValue(ShowUnitStandartSelectionProperty); }
            set { SetValue(ShowUnitStandartSelectionProperty, value); }
        }

        public ICommand SelectUnitStandartCommand
        {
            get { return (ICommand) GetValue(SelectUnitStandartCommandProperty); }
            set { SetValue(SelectUnitStandartCommandProperty, value); }
        }
    }
}
