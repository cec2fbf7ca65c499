/*
 * Parameterless handler signature for nameplate type selection; it passes no selection data.
 */
using System.Runtime.CompilerServices;
using DRAVEVIO.SmartSensor.Logic.DataModels;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.UI.Phone.Views
{
    public delegate void NameplateTypeSelectionEventHandler();
}
