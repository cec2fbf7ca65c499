/*
 * Platform hook that opens a URI passed as a plain string.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Platform
{
    public interface IBrowserService
    {
        void OpenUri(string uri);
    }
}
