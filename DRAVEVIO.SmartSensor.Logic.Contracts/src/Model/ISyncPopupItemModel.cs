/*
 * One row of the sync popup, pairing a ChangeLog with its description and JobStatus.
 */
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;

namespace DRAVEVIO.SmartSensor.Logic.Contracts.Model
{
    public interface ISyncPopupItemModel
    {
        ChangeLog ChangeLog { get; set; }
        
        string Description { get; set; }

        JobStatus State { get; set; }
    }
}
