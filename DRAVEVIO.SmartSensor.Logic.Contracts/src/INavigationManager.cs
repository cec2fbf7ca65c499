/*
 * Page navigation contract. Each page type is a generic argument constrained to a class
 * implementing IPage, and the calls accept optional navigation data and an optional closedCallback
 * Action. Beyond moving between pages, it shows and hides the navigation menu, opens the phone's
 * time settings and exits the app.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;

namespace DRAVEVIO.SmartSensor.Logic.Contracts
{
    public interface INavigationManager
    {
        void SetMainPage<T>(object navigationData = null)
            where T : class, IPage;

        Task GoPageAsync<T>(object navigationData = null, System.Action closedCallback = null) where T : class, IPage;

        Task GoPageAsRootAsync<T>(object navigationData = null, System.Action closedCallback = null)
            where T : class, IPage;

        Task GoBackAsync();

        Task ReturnPageAsync<T>()
            where T : class, IPage;

        void ShowNavigationMenu();

        void HideNavigationMenu();

        void OpenPhoneTimeSettings();

        void ExitApp();
    }
}
