/*
 * Filters apply by asset group or asset type; the back-click handler returns a bool.
 */
using System.Runtime.CompilerServices;
using DRAVEVIO.SmartSensor.Logic.DataModels;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.UI.Phone.Views
{
    public enum FilterType
    {
        AssetGroup,
        AssetType
    }

    public delegate void CarouselViewEventHandler();
    public delegate bool BackClickEventHandler();
}
