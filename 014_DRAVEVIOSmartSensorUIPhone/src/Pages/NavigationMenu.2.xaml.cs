using DRAVEVIO.SmartSensor.Logic;
using DRAVEVIO.SmartSensor.Logic.Contracts.Services;
using DRAVEVIO.SmartSensor.Logic.Contracts.ViewModels;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.UI.Phone.Pages.Base;
using DRAVEVIO.SmartSensor.UI.Phone.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DRAVEVIO.SmartSensor.UI.Phone.Pages
{
    public partial class NavigationMenu : PageBase
    {
    }
}
