using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Contracts
{
    /// <summary>
    /// Status of sync job
    /// </summary>
    public enum JobStatus
    {
        /// <summary>
        /// Job is currently running but it's uploading change logs to the server
        /// </summary>
        Uploading,

        /// <summary>
        /// Job is currently running but it's downloading change logs from the server
        /// </summary>
        Downloading,

        /// <summary>
        /// Job finished successfully
        /// </summary>
        Success,

        /// <summary>
        /// Job finished with error
        /// </summary>
        Fail
    }

    /// <summary>
    /// Call InitializeAsync before StartAsync; callbacks go to the single callback set through
    /// SetSyncEngineCallback.
    /// </summary>
    public interface ISyncEngine
    {
        Task InitializeAsync();

        Task StartAsync();

        void CreateCrashLog();

        void SetSyncEngineCallback(ISyncEngineCallback callback);
    }

    /// <summary>
    /// The start and finish hooks bracket a whole sync run, and OnSyncJobEvent reports each change
    /// log's progress in between.
    /// </summary>
    public interface ISyncEngineCallback
    {
        void OnSyncProcessStart();

        void OnSyncProcessFinish();

        /// <summary>
        /// Status moves from Uploading or Downloading to Success or Fail for the given change log.
        /// </summary>
        void OnSyncJobEvent(DataModels.Models.ChangeLog changeLog, string message, JobStatus status);
    }
}
