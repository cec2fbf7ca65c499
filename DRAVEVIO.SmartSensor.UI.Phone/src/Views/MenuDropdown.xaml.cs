using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.UI.Phone.Popups;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DRAVEVIO.SmartSensor.UI.Phone.Views
{
  /// <summary>
  /// Code behind for the dropdown control.
  /// </summary>
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class MenuDropdown : ContentView
  {
    /// <summary>
    /// The item list property
    /// </summary>
    public static readonly BindableProperty ItemListProperty = BindableProperty.Create(
        "ItemList",
        typeof(IEnumerable<IMenuItemModel>),
        typeof(MenuDropdown),
        null,
        BindingMode.OneWay);

    /// <summary>
    /// Receives the chosen menu item as its command parameter.
    /// </summary>
    public static readonly BindableProperty OnItemSelectedProperty =
        BindableProperty.Create(
            "OnItemSelected",
            typeof(ICommand),
            typeof(MenuDropdown),
            null,
            BindingMode.OneWay);
    
    /// <summary>
    /// The XAML image binds to this through the view itself, so the icon shows without a binding
    /// context.
    /// </summary>
    public static readonly BindableProperty MenuIconProperty =
        BindableProperty.Create(
            "MenuIcon",
            typeof(ImageSource),
            typeof(MenuDropdown),
            null,
            BindingMode.OneWay);

    /// <summary>
    /// Initializes a new instance of the <see cref="MenuDropdown" /> class.
    /// </summary>
    public MenuDropdown ()
    {
      this.InitializeComponent();

      var recognizer = new TapGestureRecognizer();
      // Taps on the whole 60 by 60 view, not only the icon, open the menu.
      recognizer.Tapped += (sender, e) => OpenMenuClicked();
      this.GestureRecognizers.Add(recognizer);
    }

    /// <summary>
    /// Opens the menu clicked.
    /// </summary>
    private async void OpenMenuClicked()
    {
      // The list is enumerated here and again when the popup is built, so a lazy sequence runs
      // twice; a null or empty list makes a tap do nothing.
      if (this.ItemList != null && this.ItemList.Any())
      {
        MenuPopup popup = MenuPopup.Create(this.ItemList, this.OnMenuItemSelected, LayoutOptions.End);
        // The popup is anchored to this control and placed below it; the trailing arguments are
        // passed as they stand to the popup manager.
        await PopupManager.Current.ShowPopupAsync(popup, this, PopupRelativePosition.Below, null, true);
      }
    }

    /// <summary>
    /// Called when [menu item selected].
    /// </summary>
    /// <param name="selectedItem">The selected item.</param>
    private void OnMenuItemSelected(IMenuItemModel selectedItem)
    {
      // A null command drops the selection silently, and CanExecute is not checked before Execute.
      this.OnItemSelected?.Execute(selectedItem);
    }

    /// <summary>
    /// Gets or sets the item list.
    /// </summary>
    /// <value>
    /// The item list.
    /// </value>
    public IEnumerable<IMenuItemModel> ItemList
    {
      get
      {
        // A bound value that does not implement the item interface reads back as null, so the menu
        // stays closed.
        return this.GetValue(ItemListProperty) as IEnumerable<IMenuItemModel>;
      }

      set
      {
        this.SetValue(ItemListProperty, value);
      }
    }

    /// <summary>
    /// Gets or sets the on item selected.
    /// </summary>
    /// <value>
    /// The on item selected.
    /// </value>
    public ICommand OnItemSelected
    {
      get
      {
        return this.GetValue(OnItemSelectedProperty) as ICommand;
      }

      set
      {
        this.SetValue(OnItemSelectedProperty, value);
      }
    }
    
    /// <summary>
    /// Gets or sets the menu icon.
    /// </summary>
    /// <value>
    /// The menu icon.
    /// </value>
    public ImageSource MenuIcon
    {
      get 
      {
        return this.GetValue(MenuIconProperty) as ImageSource;
      }
      set 
      { 
        this.SetValue(MenuIconProperty, value); 
      }
    }
  }
}
