namespace DRAVEVIO.Connectivity.SDK.Core.Contracts
{
    /// <summary>
    /// Any callback object the SDK dispatches events to.
    /// </summary>
    public interface IListener
    {
    }
}
