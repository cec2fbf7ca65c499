/*
 * Deletes the signed-in user's account after an OK/Cancel confirmation. On OK it shows progress
 * and calls the delete-user API. On success it clears the session, makes the login page the
 * navigation root and notifies the callback. On failure it shows the API error message and passes
 * the error to the callback. Cancelling does nothing and notifies no one.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.Network.Apis;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Network.Error;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class DeleteUserUseCase : IUseCase<object, DeleteUserUseCase.ICallback>
    {
        private readonly IApiInvoker _apiInvoker;
        private readonly ISessionStore _session;
        private readonly INavigationManager _navigation;
        private readonly IPopupManager _popup;
        private readonly ILocalization _localization;

        public DeleteUserUseCase(IApiInvoker apiInvoker, ISessionStore session, INavigationManager navigation, IPopupManager popup, ILocalization localization)
        {
            _apiInvoker = apiInvoker;
            _session = session;
            _navigation = navigation;
            _popup = popup;
            _localization = localization;
        }

        public async Task ExecuteAsync(object input = null, ICallback callback = null)
        {
            // Confirmation dialog
            var title = _localization.GetString("Title_DeleteAccount");
            var content = _localization.GetString("Text_DeleteUserMessage");
            var negative = _localization.GetString("Button_Cancel");
            var positive = _localization.GetString("Button_OK");
            // The cancel text is passed before the OK text; the lambda runs when the dialog
            // closes.
            await _popup.ShowMessageAsync(title, content, negative, positive, async result =>
            {
                // Execute delete user
                if (result == DialogResult.Ok)
                {
                    // The progress indicator is hidden on success and on failure; the failure path
                    // hides it before showing the error message.
                    await _popup.ShowProgressAsync();

                    await _apiInvoker.InvokeAsync(
                        UserApi.DeleteUser()
                        .OnSuccesAsync(async response =>
                        {
                            await _popup.HideProgressAsync();
                            // The session is cleared before navigating to the login page, and the
                            // callback runs last, after the login page is root.
                            _session.ClearSession();
                            await _navigation.GoPageAsRootAsync<ILoginPage>();
                            callback?.OnDeleteUserSuccess();
                        })
                        .OnFailureAsync(async apiError =>
                        {
                            await _popup.HideProgressAsync();
                            await _popup.ShowMessageAsync(apiError.Message);
                            callback?.OnDeleteUserError(apiError);
                        })
                    );
                }
            });
        }

        /// <summary>
        /// Nothing to cancel; a running delete request continues.
        /// </summary>
        public void Stop() { }

        /// <summary>
        /// Only confirmed attempts report here; one of the two methods is called per API result.
        /// </summary>
        public interface ICallback
        {
            void OnDeleteUserSuccess();
            void OnDeleteUserError(ApiError error);
        }
    }
}
