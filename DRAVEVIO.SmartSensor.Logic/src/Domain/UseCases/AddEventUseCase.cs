/*
 * Lets the user record a maintenance event for an asset through a popup and sends it to the
 * event-log API. ExecuteAsync stores the parameter and callback in fields, loads maintenance
 * subtypes for the asset type, and shows the add-event popup; when the user confirms,
 * AddEventAsync builds the request and posts it. On success the server's event is saved locally,
 * then progress is hidden, a message is shown and the callback is notified; on failure progress is
 * hidden and a message is shown. The subtype list, parameter and callback are shared state, so
 * GetEventLogSubTypeNameById and the result handlers depend on ExecuteAsync having run first.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Network.Apis;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Network.Error;



namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class AddEventUseCase : IUseCase<AddEventUseCase.Parameter, AddEventUseCase.ICallback>
    {


        private readonly IApiInvoker _apiInvoker;
        private readonly IPopupManager _popup;
        private readonly ILocalization _localization;
        private readonly EventRepository _eventRepo;
        private readonly PackageDropRepository _packageDropRepo;

        /// <summary>
        /// Kept from the latest ExecuteAsync call and read by OnAddSuccess after the network round
        /// trip.
        /// </summary>
        private ICallback _callback;
        private Parameter _parameter;

        /// <summary>
        /// Cached across calls and reloaded only while it is null or empty.
        /// </summary>
        private IEnumerable<EventLogSubTypeResponse> _subtypes;

        public AddEventUseCase(IApiInvoker apiInvoker, IPopupManager popup, ILocalization localization)
        {
            _apiInvoker = apiInvoker;
            _popup = popup;
            _localization = localization;
            _eventRepo = new EventRepository();
            _packageDropRepo = new PackageDropRepository();
        }

        public async Task ExecuteAsync(Parameter parameter,ICallback callback = null)
        {
            _parameter = parameter;
            _callback = callback;

            if (_subtypes == null || _subtypes?.Count() < 1)
                _subtypes =await _packageDropRepo.GetEventSubTypes(_parameter.Asset.AssetType, EventLogType.Maintenance);

            // The popup gets the subtypes to choose from and hands back the description and the
            // chosen subtype id; a non-Ok result does nothing.
            await _popup.ShowAddEventPopupAsync(_subtypes, async(DialogResult result, string eventLogDescription, int eventLogSubTypeId) =>
            {
                if (result == DialogResult.Ok)
                {
                    await _popup.ShowProgressAsync();
                    await AddEventAsync(eventLogDescription, eventLogSubTypeId);
                }
            });
        }

        private async Task AddEventAsync(string eventLogDescription, int eventLogSubTypeID)
        {
            // The id is the current UTC epoch seconds negated, e.g. 1000 seconds gives -1000; it
            // is used both as EventLogId and as the only entry of EventLogIDList.
            long id = -1 * DateUtils.GetUtcEpochSecondsNow();
            var request = new EventLogResponse()
            {
                EventLogId = id,
                AssetID = _parameter.Asset.AssetID,
                EventTypeID = EventLogType.Maintenance,
                EventDescription = eventLogDescription,
                EventLogSubtypeID = eventLogSubTypeID,
                EventLogSubtypeName = GetEventLogSubTypeNameById(eventLogSubTypeID),
                IsClosed = false,
                CountOfEventLogs = 1,
                EventLogCreatedOn = DateTime.Now,
                EventLogIDList = new List<long> { id }
            };

            // The server's response, not the request, is what gets stored locally and passed on to
            // the callback.
            await _apiInvoker.InvokeAsync(EventLogApi.AddEventAsync(request,_parameter.Asset.UniqueID).OnSuccesAsync(async(EventLogResponse response)=>
                { 
                    await _eventRepo.PutAsync(response);
                    await OnAddSuccess(response);
                })
                .OnFailureAsync(async(ApiError apiError)=>
                {
                    await OnAddFail(apiError);
                }));
           
        }

        private async Task OnAddSuccess(EventLogResponse response)
        {
            await _popup.HideProgressAsync();

            await _popup.ShowMessageAndAutoHideAsync(null, _localization.GetString("Text_AddEventSuccess"));

            _callback?.OnAddEventSuccess(response);
        }

        private async Task OnAddFail(ApiError apiError)
        {
            await _popup.HideProgressAsync();

            // Only a label-count-exceeded error shows the server's own text; every other error
            // shows the localized generic failure message.
            await _popup.ShowMessageAndAutoHideAsync(null, apiError.ErrorCode == ApiErrorCode.AddLabelAssetLabelCountExceeded ? apiError.Message : _localization.GetString("Text_AddEventFail"));
        }

        public void Stop()
        {
        }
        /// <summary>
        /// Linear search of the cached subtypes; an id not in the list yields an empty name rather
        /// than an error.
        /// </summary>
        string GetEventLogSubTypeNameById(int eventLogSubTypeId)
        {
            foreach (EventLogSubTypeResponse item in _subtypes)
            {
                if (item.EventLogSubTypeID == eventLogSubTypeId)
                    return item.EventLogSubTypeName;
            }
            return string.Empty;

        }
        public class Parameter
        {
            public AssetExtendedResponse Asset { get; set; }
        }

        public interface ICallback
        {
            void OnAddEventSuccess(EventLogResponse response);
        }
    }
}
