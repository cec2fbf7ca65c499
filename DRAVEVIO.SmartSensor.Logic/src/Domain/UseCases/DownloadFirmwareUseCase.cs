/*
 * Collects the distinct firmware IDs of the assets' pending updates and can hand them to the
 * repository's clean-up. It then asks the repository which of those IDs still need a file, and
 * fetches each one through the API invoker. Downloads are awaited one after another, in list
 * order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Network.Apis;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    /// <summary>
    /// Keeps the firmware files that the assets' pending firmware updates need in the local store,
    /// so an update can run without a network.
    /// </summary>
    public class DownloadFirmwareUseCase : IUseCase<DownloadFirmwareUseCase.Parameters>
    {
        public class Parameters
        {
            public IEnumerable<AssetExtendedResponse> Assets { get; set; }

            /// <summary>
            /// When set, stored files that none of the assets needs are removed.
            /// </summary>
            public bool RemoveUnneededFiles { get; set; }
        }

        private readonly IApiInvoker _apiInvoker;
        private readonly FirmwareFileRepository _firmwareFileRepo;

        public DownloadFirmwareUseCase(IApiInvoker apiInvoker)
        {
            _apiInvoker = apiInvoker;
            // The repository is created here rather than injected, so each use case instance has
            // its own.
            _firmwareFileRepo = new FirmwareFileRepository();
        }

        public async Task ExecuteAsync(Parameters parameters)
        {
            // Assets with no FirmwareUpdate or a null UpdateFirmwareID are dropped, and repeats
            // collapse. For example, IDs 7, 7, null and 9 give [7, 9].
            var firmwareIds = parameters.Assets
                .Select(a => a.FirmwareUpdate?.UpdateFirmwareID)
                .Where(id => id != null)
                .Select(id => id.Value)
                .Distinct()
                .ToList();

            if (parameters.RemoveUnneededFiles)
            {
                await _firmwareFileRepo.CleanFilesExceptAsync(firmwareIds);
            }

            foreach (var firmwareId in await _firmwareFileRepo.FilterFirmwaresForDownloadAsync(firmwareIds))
            {
                // PutAsync runs only in the success callback, so a failed request stores nothing.
                await _apiInvoker.InvokeAsync(FirmwareApi.GetFirmwareFile(firmwareId)
                    .OnSuccesAsync(async firmwareFile => await _firmwareFileRepo.PutAsync(firmwareFile)));
            }
        }

        /// <summary>
        /// Does nothing, so a running ExecuteAsync is not stopped by it.
        /// </summary>
        public void Stop()
        {
        }
    }
}
