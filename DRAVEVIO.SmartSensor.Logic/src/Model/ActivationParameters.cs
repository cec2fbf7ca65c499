/*
 * Pairs a device name with one activation method; both are freely settable.
 */
namespace DRAVEVIO.SmartSensor.Logic.Model
{
    public class ActivationParameters
    {
        public string DeviceName { get; set; }

        public ActivationMethod AvailableMethod { get; set; }
    }
}
