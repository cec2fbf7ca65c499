namespace DRAVEVIO.Connectivity.SDK.Sensors.Ambient.Listeners
{
    using DRAVEVIO.Connectivity.SDK.Core.Connection;

    /// <summary>
    /// Base listener of the AmbientSensor(tm) commands; errors arrive as <see cref="CommandErrorBase"/>.
    /// </summary>
    public interface IAmbientSensorProcessorListener : IDeviceCommandListener<CommandErrorBase>
    {
    }
}
