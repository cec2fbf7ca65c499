using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.Network.Error;

namespace DRAVEVIO.SmartSensor.Logic.Sync.Tasks.Base
{
    /// <summary>
    /// Reports the stages of a sync job for one change log.
    /// </summary>
    public interface ISyncJobCallback
    {
        /// <summary>
        /// Called when the sync job is started.
        /// </summary>
        void OnSyncJobStart(ChangeLog changeLog, string message);

        /// <summary>
        /// Called when the sync job is terminated with success
        /// </summary>
        void OnSyncJobSuccess(ChangeLog changeLog, string message);

        /// <summary>
        /// Called when the sync job is terminated with an error.
        /// </summary>
        void OnSyncJobFail(ChangeLog changeLog, string message, ApiError error);

        /// <summary>
        /// Called at the end of the job, regardles of success or failure.
        /// </summary>
        void OnSyncJobDone(ChangeLog changeLog);

        /// <summary>
        /// Carries an error like the fail event, but no comment here says whether the done event
        /// follows a stop.
        /// </summary>
        void OnSyncJobStop(ChangeLog changeLog, string message, ApiError error);
    }
}
