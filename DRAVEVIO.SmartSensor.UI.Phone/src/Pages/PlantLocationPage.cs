/*
 * Shows plants as pins on an OpenStreetMap map. When the view model raises a change for PlantList,
 * the page builds a new MapView with a tile layer and a pin layer, adds it to the plantMap grid
 * and sets its zoom. Tapping a pin centres the map on it and runs the ShowPlantAssets command with
 * the plant's id. The handler is subscribed in OnCreate and removed in OnDestroy.
 */
namespace DRAVEVIO.SmartSensor.UI.Phone.Pages {
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using Mapsui.Layers;
    using Mapsui.Projection;
    using Mapsui.Providers;
    using Mapsui.Styles;
    using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
    using DRAVEVIO.SmartSensor.Logic.ViewModels;
    
    
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public partial class PlantLocationPage : global::DRAVEVIO.SmartSensor.UI.Phone.Pages.Base.PageBase, global::DRAVEVIO.SmartSensor.Logic.Contracts.Views.IPlantLocationPage, global::DRAVEVIO.SmartSensor.Logic.Contracts.Views.IPage {
        
        public PlantLocationPage() : 
                base(typeof(DRAVEVIO.SmartSensor.Logic.ViewModels.PlantLocationViewModel), true) {
            this.InitializeComponent();
        }

        protected override void OnCreate()
        {
            base.OnCreate();
            // Removed again in OnDestroy, so the view model does not keep the page alive through
            // this handler.
            ViewModel.PropertyChanged += OnViewModelPropertyChanged;
        }

        protected override void OnDestroy()
        {
            ViewModel.PropertyChanged -= OnViewModelPropertyChanged;

            base.OnDestroy();
        }

        private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a PlantList change rebuilds the map; other property changes are ignored.
            if (e.PropertyName == nameof(PlantLocationViewModel.PlantList))
            {
                AddPlantPins();
            }
        }

        private void AddPlantPins()
        {
            // Every call creates a fresh MapView rather than updating an existing one.
            var mapControl = new Views.MapView();
            mapControl.NativeMap.Layers.Add(Mapsui.Utilities.OpenStreetMap.CreateTileLayer());

            var features = new List<IFeature>();

            foreach (var plant in ViewModel.PlantList)
            {
                // The success flag is ignored, so whatever value the out parameter holds is used
                // as the coordinate.
                ParseUtils.TryParseDouble(plant.LocationLatitude, out var latitude);
                ParseUtils.TryParseDouble(plant.LocationLongitude, out var longitude);

                // Pins are unique by PlantID. The first plant with a given id wins, and later
                // duplicates are skipped even if their coordinates differ.
                if (!features.Any(p => plant.PlantID.Equals(p["Id"])))
                {
                    var pinFeature = new Feature
                    {
                        Geometry = SphericalMercator.FromLonLat(longitude, latitude)
                    };
                    pinFeature["Address"] = plant.Address;
                    pinFeature["Label"] = plant.PlantName;
                    pinFeature["Id"] = plant.PlantID;
                    features.Add(pinFeature);
                }
            }

            var pinLayer = new MemoryLayer
            {
                DataSource = new MemoryProvider(features),
                Style = CreateBitmapStyle()
            };
            mapControl.NativeMap.Layers.Add(pinLayer);
            // Registering the layer as an info layer lets taps on its pins raise the map's Info
            // event.
            mapControl.NativeMap.InfoLayers.Add(pinLayer);
            OnPlantPinClicked(mapControl);

            plantMap.Children.Add(mapControl);
            // The viewport is set only after the control is in the grid and all layers are
            // present.
            UpdateMapRegion(mapControl);
        }

        private void UpdateMapRegion(Views.MapView mapControl)
        {

            mapControl.NativeMap.ZoomMode = Mapsui.UI.ZoomMode.KeepWithinResolutionsAndAlwaysFillViewport;
            mapControl.NativeMap.PanMode = Mapsui.UI.PanMode.KeepViewportWithinExtents;
            // Navigates to the fourth resolution level, so the map needs at least four
            // resolutions.
            mapControl.NativeMap.NavigateTo(mapControl.NativeMap.Resolutions[3]);
        }

        private void OnPlantPinClicked(Views.MapView mapControl)
        {
            mapControl.NativeMap.Info += (sender, args) => {
                // Taps that hit no pin are ignored.
                if (args.MapInfo.Feature != null)
                {
                    var plantFeature = args.MapInfo.Feature;
                    // The id stored on the feature is turned into a string and parsed back; a
                    // result of 0 means no plant and is skipped.
                    var plantId = ParseUtils.ParseInt(plantFeature["Id"].ToString());
                    if (plantId != 0)
                    {
                        // The cast holds because every pin's geometry comes from FromLonLat as a
                        // point.
                        var plantCenterPoint = (Mapsui.Geometries.Point)plantFeature.Geometry;
                        mapControl.NativeMap.NavigateTo(plantCenterPoint);

                        ViewModel.Commands["ShowPlantAssets"].Execute(plantId);
                    }
                }
            };
        }

        private static SymbolStyle CreateBitmapStyle()
        {
            // Every call registers the image stream again and gets a new bitmap id.
            var stream = Utils.PictureUtils.GetImageStream("mapPin.png");
            var bitmapId = Mapsui.Styles.BitmapRegistry.Instance.Register(stream);
            const int bitmapHeight = 100;

            return new SymbolStyle
            {
                BitmapId = bitmapId,
                SymbolScale = 0.4,
                SymbolOffset = new Mapsui.Styles.Offset(0, bitmapHeight * 0.5, false)
            };
        }

        /// <summary>
        /// Yields null when the base view model is not a PlantLocationViewModel.
        /// </summary>
        public PlantLocationViewModel ViewModel => base.ViewModel as PlantLocationViewModel;

        private void __InitComponentRuntime() {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(global::DRAVEVIO.SmartSensor.UI.Phone.Pages.PlantLocationPage));
            this.plantMap = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Grid>(this, "plantMap");
        }
    }
}
