using System;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs
{
    /// <summary>
    /// Untyped form of a sensor job, so jobs of any parameter type can be stored and cancelled
    /// together.
    /// </summary>
    public interface ISdkJob : IDisposable
    {
        /// <summary>
        /// Parameter and callback are untyped here; the generic interface below gives the typed
        /// overload.
        /// </summary>
        Task ExecuteAsync(object parameter, object callback = null);

        /// <summary>
        /// Cancels a running job; the job remains disposable after cancellation.
        /// </summary>
        Task CancelAsync();
    }

    /// <summary>
    /// Base callback; the generic job constrains its callback type to this interface.
    /// </summary>
    public interface ISdkJobCallback
    {
        /// <summary>
        /// Reports the aid produced during the job.
        /// </summary>
        void OnAidGenerated(string aid);

        void OnAuthError();
    }

    /// <summary>
    /// Defines a job which will update the sensor via its SDK
    /// </summary>
    /// <typeparam name="TParameter">Type of input parameter</typeparam>
    public interface ISdkJob<TParameter, TCallback> : ISdkJob, IDisposable where TParameter : SdkJobParameterBase where TCallback : ISdkJobCallback
    {
        /// <summary>
        /// Performs the job
        /// </summary>
        /// <param name="parameter">Parameter object of type TParameter with which we want to update the sensor</param>
        /// <param name="callback">Callback object with which the use case will update certain properties during the sensor update</param>
        Task ExecuteAsync(TParameter parameter, TCallback callback = default(TCallback));
    }
}
