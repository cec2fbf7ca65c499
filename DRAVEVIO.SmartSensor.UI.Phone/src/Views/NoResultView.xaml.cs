using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Pages;

namespace DRAVEVIO.SmartSensor.UI.Phone.Views
{
    /// <summary>
    /// No result view, for assets
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NoResultView
    {
        #region Data Binding

        #region Properties
        /// <summary>
        /// Title bindable property.
        /// </summary>
        public static readonly BindableProperty TitleProperty = BindableProperty.Create("Title", typeof(string), typeof(NoResultView));

        /// <summary>
        /// Description bindable property.
        /// </summary>
        public static readonly BindableProperty DescriptionProperty = BindableProperty.Create("Description", typeof(string), typeof(NoResultView));

        /// <summary>
        /// Icon bindable property.
        /// </summary>
        public static readonly BindableProperty IconProperty = BindableProperty.Create("Icon", typeof(ImageSource), typeof(NoResultView));

        /// <summary>
        /// Gets or sets the icon.
        /// </summary>
        /// <value>The icon.</value>
        public ImageSource Icon
        {
            get
            {
                // If no icon has been set, this returns null, which leaves the image empty.
                return GetValue(IconProperty) as ImageSource;
            }

            set
            {
                // The icon can be set from code or from a binding. Either way the change goes
                // through the bindable property, so bound markup updates too.
                SetValue(IconProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>The title.</value>
        public string Title
        {
            get
            {
                // This is null until a title is assigned, because the property has no default
                // value.
                return GetValue(TitleProperty) as string;
            }

            set
            {
                SetValue(TitleProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description
        {
            get
            {
                // Like the title, the description has no default value and reads as null until it
                // is set.
                return GetValue(DescriptionProperty) as string;
            }

            set
            {
                SetValue(DescriptionProperty, value);
            }
        }
        #endregion

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="NoResultView"/> class.
        /// </summary>
        public NoResultView()
        {
            // This loads the XAML part of the view. The bound Icon, Title and Description only
            // show up where that markup uses them.
            InitializeComponent();
        }
        #endregion
    }
}
