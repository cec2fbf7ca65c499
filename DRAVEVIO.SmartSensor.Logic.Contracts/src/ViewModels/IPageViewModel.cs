/*
 * Page view model contract: lifecycle hooks from OnCreate, which receives the navigation data,
 * through OnDestroy, plus a back-request hook, a string-keyed command dictionary and property
 * change notification.
 */
using System.Windows.Input;
using DRAVEVIO.SmartSensor.Logic.Contracts.Helpers;
using System.ComponentModel;

namespace DRAVEVIO.SmartSensor.Logic.Contracts.ViewModels
{
    public interface IPageViewModel
    {
        void OnCreate(object navigationData);

        void OnStart();

        void OnResume();

        void OnPause();

        void OnStop();

        void OnDestroy();

        void OnBackRequested();

        IXamlSafeDictionary<ICommand> Commands { get; }

        event PropertyChangedEventHandler PropertyChanged;
    }
}
