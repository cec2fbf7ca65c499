/*
 * Platform-supplied app and device details, all returned as strings: app version values, OS,
 * device identity and store name.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Platform
{
    public interface IDeviceParameters
    {
        string GetAppVersionName();
        string GetAppVersionCode();
        string GetOsVersion();
        string GetUid();
        string GetManufacturer();
        string GetModel();
        string GetOsType();
        string GetAppStoreName();
    }
}
