/*
 * Sends the user's preferred measurement unit standard to the user profile API. Only success, or
 * the ApiError, is reported to an optional callback.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.Network.Apis;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Network.Error;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class MeasurementUnitStandardUseCase : IUseCase<MeasurementUnitStandard, MeasurementUnitStandardUseCase.ICallback>
    {
        public interface ICallback
        {
            void OnSaveUserProfileSuccess();
            void OnSaveUserProfileFail(ApiError apiError);
        }

        private readonly ILocalStorage _localStorage;
        private readonly IApiInvoker _apiInvoker;

        public MeasurementUnitStandardUseCase(IApiInvoker apiInvoker, ILocalStorage localStorage)
        {
            _localStorage = localStorage;
            _apiInvoker = apiInvoker;
        }

        public async Task ExecuteAsync(MeasurementUnitStandard input, ICallback callback = null)
        {
            // The response body is ignored; success means only that the call completed without an
            // ApiError.
            await _apiInvoker.InvokeAsync(UserProfileApi.SetPreferredUnitStandard(input).OnSucces(response =>
            {
                callback?.OnSaveUserProfileSuccess();
            }).OnFailure(apiError =>
            {
                // A null callback is allowed, and the failure then goes unreported.
                callback?.OnSaveUserProfileFail(apiError);
            }));
        }

        /// <summary>
        /// Does nothing, so a request in progress is not cancelled.
        /// </summary>
        public void Stop()
        {

        }
    }
}
