/*
 * Either dismisses an event log, attaching any typed comment, or posts a comment to it, then
 * updates the local copy. ExecuteAsync requires both EventLog and EventLogComment; without them
 * nothing happens, not even the progress indicator. With IsDismissEnabled it dismisses whatever
 * the comment text; otherwise a non-empty comment is posted and an empty one shows an "enter
 * comment" error. On API success FinishWithSuccessAsync appends a local comment entry when there
 * is text, stores the event log in the repository and invokes the callback, and on failure a
 * common error message is shown.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Network.Apis;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Network.Error;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class EventLogCommentOrDismissUseCase : IUseCase<EventLogCommentOrDismissUseCase.Parameters, EventLogCommentOrDismissUseCase.Callback>
    {
        private readonly IApiInvoker _apiInvoker;
        private readonly ISessionStore _sessionStore;
        private readonly IPopupManager _popup;
        private readonly ILocalization _localization;
        private readonly EventRepository _eventRepository;

        /// <summary>
        /// Stored per run so the private request and finish steps can reach them.
        /// </summary>
        private Parameters _parameters;
        private Callback _callback;

        public EventLogCommentOrDismissUseCase(IApiInvoker apiInvoker, ISessionStore sessionStore, IPopupManager popup, ILocalization localization)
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

            if (parameters?.EventLog != null && parameters?.EventLogComment != null)
            {
                await _popup.ShowProgressAsync();

                // Dismiss takes priority; an empty comment does not block it.
                if (parameters.IsDismissEnabled)
                {
                    await DismissEventLogAsync();
                }
                else if (!string.IsNullOrEmpty(parameters.EventLogComment.Comment))
                {
                    await CommentEventLogAsync();
                }
                else
                {
                    ShowError("Error_EnterComment");
                }

                // Reached after the dismiss, the comment or the error path, so the indicator is
                // hidden in every case that showed it.
                await _popup.HideProgressAsync();
            }
        }

        public void Stop()
        {
        }

        private async Task DismissEventLogAsync()
        {
            // When dismissing, the comment may be empty or null and is sent as is.
            var dismissListupdateRequest = new EventLogListUpdateRequest
            {
                EventLogIDList = _parameters.EventLog.EventLogIDList,
                Comment = _parameters.EventLogComment.Comment,
            };

            await _apiInvoker.InvokeAsync(
                EventLogApi.DismissEventLogAsync(dismissListupdateRequest)
                    .OnSuccesAsync(async response =>
                    {
                        // Set on the in-memory event log before FinishWithSuccessAsync saves it,
                        // so the repository stores the closed state.
                        _parameters.EventLog.IsClosed = true;
                        await FinishWithSuccessAsync();
                    })
                    .OnFailure(apiError =>
                    {
                        ShowError("Error_Common");
                    })
            );
        }

        private async Task CommentEventLogAsync()
        {
            await _apiInvoker.InvokeAsync(
                EventLogApi.PostCommentAsync(_parameters.EventLogComment)
                    .OnSuccesAsync(async response =>
                    {
                        await FinishWithSuccessAsync();
                    })
                    .OnFailure(apiError =>
                    {
                        ShowError("Error_Common");
                    })
            );
        }

        private async Task FinishWithSuccessAsync()
        {
            // The callback runs after the local comment list and repository are updated.
            if (!string.IsNullOrEmpty(_parameters.EventLogComment?.Comment))
            {
                var comment = BuildComment();
                _parameters.EventLog.Comments.Add(comment);
            }
            await _eventRepository.PutAsync(_parameters.EventLog);
            _callback?.Invoke();
        }

        /// <summary>
        /// Built locally from the session at the moment of success, using the local clock and the
        /// session's email as user name, rather than taken from the API response.
        /// </summary>
        private EventLogCommentResponse BuildComment()
        {
            return new EventLogCommentResponse
            {
                Comment = _parameters.EventLogComment.Comment,
                TimeStamp = System.DateTime.Now,
                UserId = _sessionStore.AuthSession.UserId,
                UserName = _sessionStore.EmailAddress,
            };
        }

        /// <summary>
        /// Shows a message with no title and only an OK button.
        /// </summary>
        private void ShowError(string errorLocalizationKey)
        {
            _popup?.ShowMessageAsync(null,
                                     _localization?.GetString(errorLocalizationKey),
                                     null,
                                     _localization?.GetString("Button_OK"),
                                     null,
                                     false);
        }

        public class Parameters
        {
            public EventLogResponse EventLog { get; set; }

            public EventLogCommentRequest EventLogComment { get; set; }

            public bool IsDismissEnabled { get; set; }
        }

        /// <summary>
        /// Invoked only on success, with no arguments; failures and missing input are not reported
        /// through it.
        /// </summary>
        public delegate void Callback();
    }
}
