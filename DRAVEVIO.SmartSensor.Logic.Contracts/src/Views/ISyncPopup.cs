/*
 * Sync popup handle that the caller ends with FinishSyncProcess and can stop from hiding
 * automatically.
 */
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using Model = DRAVEVIO.SmartSensor.Logic.Contracts.Model;

namespace DRAVEVIO.SmartSensor.Logic.Contracts.Views
{
    public interface ISyncPopup : IPopup
    {
        void FinishSyncProcess();

        void DisableAutoHide();
    }
}
