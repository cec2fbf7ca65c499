/*
 * Declares empty marker interfaces derived from IPage, which has no members either, so each one
 * matters only as a type. Adding a page means adding an interface here and implementing it in the
 * UI.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Views
{
    /// <summary>
    /// The app's pages, by the interface view models navigate with; each page of the UI implements
    /// its own.
    /// </summary>
    public interface IAboutPage : IPage { }
    /// <summary>
    /// From IAboutPage to the end, the interfaces are in alphabetical order.
    /// </summary>
    public interface IActivateSensorPage : IPage { }
    public interface IActivationMethodSelectionPage : IPage { }
    public interface IAddAssetPage : IPage { }
    public interface IAddPlantPage : IPage { }
    public interface IAssetDashboardPage : IPage { }
    public interface IAssetListPage : IPage { }
    public interface IBarcodeScanPage : IPage { }
    public interface IBearingDesignationPage : IPage { }
    public interface IEditNameplatePage : IPage { }
    public interface IFirmwareUpdatePage : IPage { }
    public interface IFlipActivationPage : IPage { }
    public interface IHelpPage : IPage { }
    public interface IJoinOrganizationPage : IPage { }
    /// <summary>
    /// Though both are empty, this and IJoinOrganizationPage are separate types, so a class that
    /// implements one does not satisfy the other.
    /// </summary>
    public interface IJoinOrganizationWizardPage : IPage { }
    public interface ILoginPage : IPage { }
    public interface IPictureDetailPage : IPage { }
    public interface IPictureListPage : IPage { }
    public interface IPlantLocationPage : IPage { }
    public interface IProductInfoPage : IPage { }
    public interface ISensorScanPage : IPage { }
    public interface ISettingsPage : IPage { }
    public interface ISparePartsInformationPage : IPage { }
    public interface ISplashLoadingPage : IPage { }
    public interface ITransferAssetPage : IPage { }
    public interface ITrendDataPage : IPage { }
    public interface ITutorialPage : IPage { }
    public interface IVibrationActivationPage : IPage { }
}
