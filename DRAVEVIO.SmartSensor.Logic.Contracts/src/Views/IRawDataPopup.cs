/*
 * Popup the caller drives during raw data retrieval, setting progress percentage and status text,
 * then closing it.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Views
{
    public interface IRawDataPopup : IPopup
    {
        void SetPercentage(int percentage);
        void SetRawDataStatus(string message);
        void CloseRawDataPopup();
    }
}
