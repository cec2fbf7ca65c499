/*
 * Runs one support request per call, with the event and comment kept in fields that later handlers
 * read. ExecuteAsync checks the input, shows progress and calls RequestSupportAsync, which sends
 * the comment through the API invoker. On success, a comment is built from the session, prefixed,
 * added to the event's own Comments list and saved, and only then are the callback and the success
 * popup run. A failed call shows the common error, and progress is hidden after either outcome.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.Network.Apis;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Network.Error;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Event
{
    /// <summary>
    /// Sends a support request for a logged event and, on success, appends a prefixed comment to
    /// the event and saves it locally.
    /// </summary>
    public class EventLogRequestSupportUseCase : IUseCase<EventLogRequestSupportUseCase.Parameters, EventLogRequestSupportUseCase.Callback>
    {
        /// <summary>
        /// It carries no data; the caller sees the result in the EventLog it passed in, whose
        /// Comments list is changed in place.
        /// </summary>
        public delegate void Callback();

        public class Parameters
        {
            public EventLogResponse EventLog { get; set; }
            public EventLogCommentRequest EventLogComment { get; set; }
        }
        
        private readonly IApiInvoker _apiInvoker;
        private readonly ISessionStore _sessionStore;
        private readonly IPopupManager _popup;
        private readonly ILocalization _localization;
        private readonly EventRepository _eventRepository;

        /// <summary>
        /// These are overwritten on every ExecuteAsync and read later by the success path, so they
        /// hold the latest request's input.
        /// </summary>
        private Parameters _parameters;
        private Callback _callback;

        public EventLogRequestSupportUseCase(IApiInvoker apiInvoker, ISessionStore sessionStore,
            IPopupManager popup, ILocalization localization)
        {
            _apiInvoker = apiInvoker;
            _sessionStore = sessionStore;
            _popup = popup;
            _localization = localization;
            _eventRepository = new EventRepository();
        }

        public async Task ExecuteAsync(Parameters parameters, Callback callback = null)
        {
            _parameters = parameters;
            _callback = callback;

            // Missing parameters end the call quietly without showing progress or calling the
            // callback.
            if (parameters?.EventLog != null && parameters?.EventLogComment != null)
            {
                await _popup.ShowProgressAsync();

                // An empty comment shows an error and is never sent.
                if(!string.IsNullOrEmpty(parameters.EventLogComment.Comment)) {
                    await RequestSupportAsync();
                } else {
                    ShowError("Error_EnterComment");
                }

                // Progress is hidden after either branch has finished.
                await _popup.HideProgressAsync();
            }
        }

        /// <summary>
        /// This has no effect; a request that was already sent still completes and runs its success
        /// or failure handler.
        /// </summary>
        public void Stop() { }

        private async Task RequestSupportAsync()
        {
            // The caller's comment is sent as given; the handlers registered here decide whether
            // the event is updated or an error is shown.
            await _apiInvoker.InvokeAsync(EventLogApi.RequestSupportAsync(_parameters.EventLogComment)
                                                    .OnSuccesAsync(async _ => {
                                                        await FinishWithSuccessAsync();
                                                        // The success popup comes only after the local save
                                                        // and the callback, so a failing save keeps it from
                                                        // showing.
                                                        ShowSuccess();
                                                    })
                                                    .OnFailure((ApiError _) => ShowError("Error_Common")));
        }

        private async Task FinishWithSuccessAsync()
        {
            var eventLogComment = BuildComment();
            // The localized prefix marks the stored comment as a support request; the request sent
            // to the server keeps the plain comment.
            eventLogComment.Comment = _localization?.GetString("CommentPrefix_RequestSupport") + eventLogComment.Comment;

            // Because the caller's own event object is changed, it holds the new comment even if
            // the save below fails.
            _parameters.EventLog.Comments.Add(eventLogComment);


            // The whole event, with its full comment list, is written to the local repository.
            await _eventRepository.PutAsync(_parameters.EventLog);

            _callback?.Invoke();
        }

        /// <summary>
        /// The time stamp is local device time.
        /// </summary>
        private EventLogCommentResponse BuildComment() {
            // UserName is filled from the session's email address, and UserId is read from the
            // auth session.
            return new EventLogCommentResponse()
            {
                Comment = _parameters.EventLogComment.Comment,
                TimeStamp = System.DateTime.Now,
                UserId = _sessionStore.AuthSession.UserId,
                UserName = _sessionStore.EmailAddress
            };
        }

        private void ShowError(string errorLocalizationKey) {
            // The returned task is discarded, so the caller goes on, and ExecuteAsync hides
            // progress, without waiting on this message.
            _popup?.ShowMessageAsync(null, 
                _localization?.GetString(errorLocalizationKey),
                null,
                _localization?.GetString("Button_OK"));
        }

        private void ShowSuccess() {
            _popup?.ShowMessageAsync(_localization?.GetString("Title_RequestSupport_Sent"),
                _localization?.GetString("Message_RequestSupport"),
                null,
                _localization?.GetString("Button_OK"));
        }
    }
}
