namespace DRAVEVIO.Connectivity.SDK.Core.Communication
{
    /// <summary>
    /// A transport layer that carries a command's data to and from a device.
    /// </summary>
    internal interface ITransporter
    {
    }
}
