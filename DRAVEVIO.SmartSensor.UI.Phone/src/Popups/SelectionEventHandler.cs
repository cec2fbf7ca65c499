/*
 * Handler signature that receives the selected popup menu item.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DRAVEVIO.SmartSensor.UI.Phone.Popups
{
    public delegate void SelectionEventHandler(IPopupMenuItem selectedItem);
}
