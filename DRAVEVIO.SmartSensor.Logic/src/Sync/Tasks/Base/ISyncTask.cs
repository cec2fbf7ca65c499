/*
 * Contract for a sync task that runs asynchronously and takes an ISyncJobCallback through
 * SetCallback.
 */
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.Network.Error;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Sync.Tasks.Base
{
    public interface ISyncTask
    {
        Task ExecuteAsync();
        void SetCallback(ISyncJobCallback syncJobCallback);
    }
}
