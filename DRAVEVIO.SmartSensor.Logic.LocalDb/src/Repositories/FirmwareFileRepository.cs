/*
 * Stores downloaded firmware files as FirmwareFileDb rows and lets callers find which firmware IDs
 * still have no stored file, so that only those need downloading.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using AutoMapper;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories
{
    public class FirmwareFileRepository : SqlRepository<FirmwareFileResponse, FirmwareFileDb>
    {
        public async Task<IEnumerable<int>> FilterFirmwaresForDownloadAsync(IEnumerable<int> firmwareIds)
        {
            var idsToDownload = new List<int>();
            await InvokeQueryAsync(connection =>
            {
                foreach (var id in firmwareIds)
                {
                    // Runs one count query per ID and keeps the ID when no row has that
                    // FirmwareId; duplicates are kept each time, e.g. input 3, 5, 3 with only 5
                    // stored returns 3, 3. Empty input returns an empty list.
                    if (connection.Table<FirmwareFileDb>().Count(p => p.FirmwareId == id) == 0) 
                        idsToDownload.Add(id);
                }
            }, nameof(FilterFirmwaresForDownloadAsync));

            return idsToDownload;
        }

        public async Task CleanFilesExceptAsync(IEnumerable<int> firmwareIds)
        {
            await InvokeQueryAsync(connection => { }, nameof(CleanFilesExceptAsync));
        }

        protected override Profile ProvideMapProfile() => new FirmwareFileMapProfile();
    }

    internal class FirmwareFileMapProfile : Profile
    {
        public FirmwareFileMapProfile()
        {

            this.CreateMapExt<FirmwareFileDb, FirmwareFileResponse>();
        }
    }
}
