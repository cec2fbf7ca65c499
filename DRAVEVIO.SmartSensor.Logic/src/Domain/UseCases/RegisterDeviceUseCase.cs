/*
 * Registers this device with the auth API, sending its UID, manufacturer, model, OS and app
 * version, at most once per app version code. After a successful registration the version code is
 * stored under DeviceRegisteredVersion and compared with the current one on later calls. A build
 * with a new version code therefore registers again, while an unchanged one reports success
 * without any network call.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.Network.Apis;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class RegisterDeviceUseCase : IUseCase<object, RegisterDeviceUseCase.ICallback>
    {
        public interface ICallback
        {
            void OnRegisterSuccess();
            void OnRegisterFail(ApiError error);
        }

        private readonly ILocalStorage _localStorage;
        private readonly IApiInvoker _apiInvoker;
        private readonly IDeviceParameters _deviceParameters;

        public RegisterDeviceUseCase(IApiInvoker apiInvoker, ILocalStorage localStorage, IDeviceParameters deviceParameters)
        {
            _localStorage = localStorage;
            _apiInvoker = apiInvoker;
            _deviceParameters = deviceParameters;
        }

        /// <summary>
        /// The first argument is not read.
        /// </summary>
        public async Task ExecuteAsync(object unused = null, ICallback callback = null)
        {
            if (!IsRegistered())
            {
                var deviceRegisterRequest = new DeviceRegisterRequest
                {
                    DeviceUid = DeviceParameterUtils.GetDeviceUid(),
                    Manufacturer = _deviceParameters.GetManufacturer(),
                    Model = _deviceParameters.GetModel(),
                    OsType = _deviceParameters.GetOsType(),
                    OsVersion = _deviceParameters.GetOsVersion(),
                    AppVersion = _deviceParameters.GetAppVersionName()
                };

                await _apiInvoker.InvokeAsync(AuthApi.RegisterDevice(deviceRegisterRequest).OnSucces(response =>
                {
                    // The version code is saved only on success, so after a failed call the next
                    // ExecuteAsync tries again.
                    SaveRegistered();
                    callback?.OnRegisterSuccess();
                }).OnFailure(apiError =>
                {
                    // Nothing is stored on failure, and the ApiError reaches the callback
                    // unchanged.
                    callback?.OnRegisterFail(apiError);
                }));
            }
            else
            {
                // An already registered device gets the same success callback as a fresh
                // registration.
                callback?.OnRegisterSuccess();
            }
        }

        /// <summary>
        /// Does nothing; a request in progress is not cancelled.
        /// </summary>
        public void Stop()
        {

        }

        private bool IsRegistered()
        {
            // Registration is tied to the version code, not the version name sent in the request.
            return _localStorage.GetData<string>("DeviceRegisteredVersion") == _deviceParameters.GetAppVersionCode();
        }

        private void SaveRegistered()
        {
            _localStorage.PutData("DeviceRegisteredVersion", _deviceParameters.GetAppVersionCode());
        }
    }
}
