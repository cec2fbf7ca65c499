// Stand-in for the Mapsui package: the map the phone's map control draws, with its tile and
// feature layers, styles and the spherical Mercator projection. This machine has no map control
// and fetches no tiles: the map holds its layers and where it was navigated to, and InvokeInfo is
// the control's tap on a feature, raising Info.
using System;
using System.Collections.Generic;
using System.Linq;
using Mapsui.Geometries;
using Mapsui.Layers;
using Mapsui.Providers;
using Mapsui.Styles;
using Mapsui.UI;

namespace Mapsui
{
    public class Map
    {
        public IList<ILayer> Layers { get; } = new List<ILayer>();

        public IList<ILayer> InfoLayers { get; } = new List<ILayer>();

        /// <summary>
        /// The resolutions of the map's tile layer, from its zoom levels.
        /// </summary>
        public IReadOnlyList<double> Resolutions => Layers.OfType<TileLayer>().FirstOrDefault()?.Resolutions ?? new double[0];

        public ZoomMode ZoomMode { get; set; }

        public PanMode PanMode { get; set; }

        public Point Center { get; private set; }

        public double Resolution { get; private set; }

        public event EventHandler<MapInfoEventArgs> Info;

        public void NavigateTo(double resolution) => Resolution = resolution;

        public void NavigateTo(Point center) => Center = center;

        public void InvokeInfo(MapInfoEventArgs args) => Info?.Invoke(this, args);
    }
}

namespace Mapsui.UI
{
    public enum ZoomMode
    {
        Unlimited,
        KeepWithinResolutionsAndAlwaysFillViewport
    }

    public enum PanMode
    {
        Unlimited,
        KeepViewportWithinExtents
    }

    public class MapInfo
    {
        public IFeature Feature { get; set; }
    }

    public class MapInfoEventArgs : EventArgs
    {
        public MapInfo MapInfo { get; set; }
    }
}

namespace Mapsui.Geometries
{
    public interface IGeometry
    {
    }

    public class Point : IGeometry
    {
        public Point(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; }

        public double Y { get; }
    }
}

namespace Mapsui.Projection
{
    public static class SphericalMercator
    {
        private const double Radius = 6378137;

        public static Point FromLonLat(double lon, double lat)
        {
            var x = Radius * lon * Math.PI / 180;
            var y = Radius * Math.Log(Math.Tan(Math.PI / 4 + lat * Math.PI / 360));
            return new Point(x, y);
        }
    }
}

namespace Mapsui.Providers
{
    public interface IFeature
    {
        IGeometry Geometry { get; set; }

        object this[string key] { get; set; }
    }

    public class Feature : IFeature
    {
        private readonly Dictionary<string, object> _fields = new Dictionary<string, object>();

        public IGeometry Geometry { get; set; }

        public object this[string key]
        {
            get => _fields.TryGetValue(key, out var value) ? value : null;
            set => _fields[key] = value;
        }
    }

    public interface IProvider
    {
    }

    public class MemoryProvider : IProvider
    {
        public MemoryProvider(IEnumerable<IFeature> features)
        {
            Features = features.ToList();
        }

        public IReadOnlyList<IFeature> Features { get; }
    }
}

namespace Mapsui.Styles
{
    public interface IStyle
    {
    }

    public class Offset
    {
        public Offset(double x, double y, bool isRelative = false)
        {
            X = x;
            Y = y;
            IsRelative = isRelative;
        }

        public double X { get; }

        public double Y { get; }

        public bool IsRelative { get; }
    }

    public class SymbolStyle : IStyle
    {
        public int BitmapId { get; set; }

        public double SymbolScale { get; set; } = 1;

        public Offset SymbolOffset { get; set; }
    }

    public class BitmapRegistry
    {
        private readonly List<object> _bitmaps = new List<object>();

        public static BitmapRegistry Instance { get; } = new BitmapRegistry();

        /// <summary>
        /// Keeps a bitmap (e.g. a stream of a picture) and gives the id a style names it by.
        /// </summary>
        public int Register(object bitmap)
        {
            lock (_bitmaps)
            {
                _bitmaps.Add(bitmap);
                return _bitmaps.Count - 1;
            }
        }
    }
}

namespace Mapsui.Layers
{
    public interface ILayer
    {
    }

    public class MemoryLayer : ILayer
    {
        public IProvider DataSource { get; set; }

        public IStyle Style { get; set; }
    }

    /// <summary>
    /// A layer of map tiles in the spherical Mercator tile scheme: 256-pixel tiles, zoom levels 0 to 19.
    /// </summary>
    public class TileLayer : ILayer
    {
        public IReadOnlyList<double> Resolutions { get; } = Enumerable.Range(0, 20).Select(z => 2 * Math.PI * 6378137 / 256 / Math.Pow(2, z)).ToList();
    }
}

namespace Mapsui.Utilities
{
    public static class OpenStreetMap
    {
        public static TileLayer CreateTileLayer() => new TileLayer();
    }
}
