/*
 * Creates a plant unless the local repository already has one with the same name, then stores the
 * server's response locally and reports its UniqueID. Name clashes and API failures both reach the
 * callback as an error string.
 */
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Network.Apis;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class AddPlantUseCase : IUseCase<PlantResponse, AddPlantUseCase.ICallback>
    {
        private readonly IApiInvoker _apiInvoker;
        private readonly PlantRepository _plantRepository;
        private readonly ILocalization _localization;

        public AddPlantUseCase(IApiInvoker apiInvoker, ILocalization localization)
        {
            _apiInvoker = apiInvoker;
            _plantRepository = new PlantRepository();
            _localization = localization;
        }

        public async Task ExecuteAsync(PlantResponse request, ICallback callback = null)
        {
            var plants = await _plantRepository.GetAllAsync();
            // The name check is an exact, case-sensitive match against locally stored plants only,
            // so a name that differs only in letter case is not treated as a duplicate.
            if (plants.Any(x => x.PlantName == request.PlantName))
            {
                // A clash is reported without any network call.
                callback?.OnAddPlantError(_localization.GetString("Error_AddPlant"));
            }
            else
            {
                await _apiInvoker.InvokeAsync(PlantApi.AddPlant(request)
                    .OnSucces(async (PlantResponse response) =>
                    {
                        // The server's response, not the request, is saved, and its UniqueID is
                        // what the callback receives.
                        await _plantRepository.PutAsync(response);
                        callback?.OnAddPlantSuccess(response.UniqueID);
                    })
                    .OnFailure((Network.Error.ApiError apiError) => { callback?.OnAddPlantError(apiError.Message); }));

            }

        }

        public void Stop()
        {
        }

        public interface ICallback
        {
            void OnAddPlantSuccess(string uniqueId);
            void OnAddPlantError(string apiError);
        }
    }
}
