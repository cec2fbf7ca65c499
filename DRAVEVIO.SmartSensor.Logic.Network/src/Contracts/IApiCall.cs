namespace DRAVEVIO.SmartSensor.Logic.Network.Contracts
{
    /// <summary>
    /// A deferred API call of any result type, as an invoker queue holds it.
    /// </summary>
    public interface IApiCall
    {
    }

    /// <summary>
    /// A deferred API call; the handlers added here run when an IApiInvoker runs it.
    /// </summary>
    public interface IApiCall<TResult> : IApiCall
    {
        IApiCall<TResult> OnSucces(OnSuccess<TResult> onSuccessHandler);

        IApiCall<TResult> OnFailure(OnFailure onFailureHandler);

        IApiCall<TResult> OnSuccesAsync(OnSuccessAsync<TResult> onSuccessHandler);

        IApiCall<TResult> OnFailureAsync(OnFailureAsync onFailureHandler);
    }
}
