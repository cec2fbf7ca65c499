#region Using Directives

using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Network.Error;

#endregion

namespace DRAVEVIO.SmartSensor.Logic.Network.Contracts
{
    /// <summary>
    /// Called with the result of a call that succeeded.
    /// </summary>
    public delegate void OnSuccess<TResult>(TResult result);

    /// <summary>
    /// Called with the error of a call that failed.
    /// </summary>
    public delegate void OnFailure(ApiError apiError);

    public delegate Task OnSuccessAsync<TResult>(TResult result);

    public delegate Task OnFailureAsync(ApiError apiError);
}
