#region Using Directives

using DRAVEVIO.SmartSensor.Logic.DataModels.Models;

#endregion

namespace DRAVEVIO.SmartSensor.Logic.Network.Contracts
{
    /// <summary>
    /// Told of each change that a syncable call recorded instead of, or after failing, sending it.
    /// </summary>
    public interface IChangeLogListener
    {
        void OnChangeLog(ChangeLog changeLog);
    }
}
