/*
 * Drives the flow in which a signed-in user creates, joins, converts or leaves an organization.
 * ExecuteAsync validates the input, then routes by join type to one private handler per action.
 * Each handler passes its API call to GetConfirmation, which may first ask the user to confirm
 * leaving the current organization and then shows a progress overlay before running it. The API
 * outcome is handled by shared success and failure handlers, which hide the progress, show a
 * localized dialog and, on success, write the new organization into the session store and the
 * history repository before navigating to the asset list as root.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Network.Apis;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Network.Error;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    /// <summary>
    /// Use case parameterized by the nested Parameter type; the state shared between calls is the
    /// last input and the session in ISessionStore.
    /// </summary>
    public class JoinOrganizationUseCase : IUseCase<JoinOrganizationUseCase.Parameter>
    {
        private readonly OrganizationHistoryRepository _organizationHistoryRepo;

        private readonly IApiInvoker _apiInvoker;
        private readonly INavigationManager _navigation;
        private readonly IPopupManager _popup;
        private readonly ILocalization _localization;
        private readonly ISessionStore _sessionStore;

        public JoinOrganizationUseCase(IApiInvoker apiInvoker,
                                       INavigationManager navigation,
                                       IPopupManager popup,
                                       ILocalization localization,
                                       ISessionStore sessionStore)
        {
            // The history repository is built here rather than injected, so every instance of this
            // use case gets its own repository object.
            _organizationHistoryRepo = new OrganizationHistoryRepository();

            _apiInvoker = apiInvoker;
            _navigation = navigation;
            _popup = popup;
            _localization = localization;
            _sessionStore = sessionStore;
        }

        /// <summary>
        /// Stored so CheckRequiredFields and the dialog callbacks can read the request after
        /// ExecuteAsync has moved on; each call overwrites it.
        /// </summary>
        private Parameter _input;

        /// <summary>
        /// Returns once the chosen handler has started; the handlers do not return tasks, so the
        /// API calls and dialogs finish after this method completes.
        /// </summary>
        public async Task ExecuteAsync(Parameter input)
        {
            _input = input;
            if (CheckRequiredFields())
            {
                switch (input.JoinType)
                {
                    case JoinOrganizationType.CreateNew:
                        // In the wizard, a user whose current organization is private has it
                        // converted under the new name instead of getting a separate organization.
                        if (_input.IsFromWizard && _sessionStore.AuthSession.IsPrivateOrganization)
                        {
                            MigratePrivateOrganization(input.RequestString);
                            break;
                        }
                        CreateNewOrganization(input.RequestString);
                        break;
                    case JoinOrganizationType.JoinViaName:
                        JoinOrganizationViaName(input.RequestString, input.IsFromWizard);
                        break;
                    case JoinOrganizationType.JoinViaMail:
                        JoinOrganizationViaEmail(input.RequestString);
                        break;
                    case JoinOrganizationType.Migrate:
                        MigratePrivateOrganization(input.RequestString);
                        break;
                    case JoinOrganizationType.UseWithoutOrganization:
                        SkipJoiningAnOrganization();
                        break;
                    // Reached for types with no handler, such as RequestMoreInfo, which passes
                    // validation even with an empty request string and simply navigates back.
                    default:
                        await _navigation.GoBackAsync();
                        break;
                }
            }
        }

        public void Stop()
        { }

        /// <summary>
        /// isFromWizard only changes what happens when the organization is not found: the wizard
        /// shows a plain error, elsewhere the user is offered to create it.
        /// </summary>
        private void JoinOrganizationViaName(string organizationName, bool isFromWizard)
        {
            GetConfirmation(async () =>
            {
                var organizationNameRequest = new UserOrganizationRequest
                {
                    OrganizationName = organizationName
                };

                await _apiInvoker.InvokeAsync(UserApi.JoinOrganizationViaName(organizationNameRequest).OnSucces(organization => OnSuccess(organization)).OnFailure(async apiError =>
                {
                    // Progress was shown by GetConfirmation before the call, so every failure
                    // branch must hide it before showing a dialog.
                    await _popup.HideProgressAsync();
                    if (apiError.ErrorCode == Errors.OrganizationDoesNotExist)
                    {
                        if (isFromWizard)
                        {
                            ShowOrganizationNotFoundDialog();
                        }
                        else
                        {
                            // On the user's Ok, this leads to CreateNewOrganization with the same
                            // name and no second confirmation.
                            ShowOrganizationNotFoundAndTryCreatingDialog(organizationName);
                        }
                        return;
                    }
                    await _popup.ShowMessageAsync(apiError.Message);
                }));
            });
        }

        /// <summary>
        /// A failure with the code mapped to InvalidEmailAddress shows a dialog saying the user is
        /// not part of the organization, not a format error; format is already checked in
        /// CheckRequiredFields.
        /// </summary>
        private void JoinOrganizationViaEmail(string email)
        {
            GetConfirmation(async () =>
            {
                var organizationEmailRequest = new UserOrganizationReferenceRequest
                {
                    EmailAddress = email
                };

                await _apiInvoker.InvokeAsync(UserApi.JoinOrganizationViaEmail(organizationEmailRequest).OnSucces(organization => OnSuccess(organization)).OnFailure(async apiError =>
                {
                    await _popup.HideProgressAsync();
                    if (apiError.ErrorCode == Errors.InvalidEmailAddress)
                    {
                        ShowInvalidEmailAddressDialog();
                        return;
                    }
                    await _popup.ShowMessageAsync(apiError.Message);
                }));
            });
        }

        /// <summary>
        /// askConfirmation is false only when called from the not-found dialog, where the user has
        /// already agreed to leave the current organization.
        /// </summary>
        private void CreateNewOrganization(string organizationName, bool askConfirmation = true)
        {
            GetConfirmation(async () =>
            {
                var request = new UserOrganizationRequest
                {
                    OrganizationName = organizationName
                };
                await _apiInvoker.InvokeAsync(UserApi.CreateOrganization(request).OnSucces(organization => OnSuccess(organization)).OnFailure(apiError => OnCreateOrganizationFail(apiError)));
            }, askConfirmation);
        }
        /// <summary>
        /// Passes askForMigration so that, when confirmation is asked, the dialog text warns about
        /// migration instead of leaving.
        /// </summary>
        private void MigratePrivateOrganization(string organizationName)
        {
            GetConfirmation(async () =>
            {
                var organizationNameRequest = new UserOrganizationRequest
                {
                    OrganizationName = organizationName
                };
                await _apiInvoker.InvokeAsync(UserApi.ConvertPrivateOrganization(organizationNameRequest)
                    .OnSucces(organization => OnSuccess(organization))
                    .OnFailure(apiError => OnCreateOrganizationFail(apiError)));
            }, true, true);
        }

        /// <summary>
        /// Unlike the other handlers, success here skips the history repository and the success
        /// dialog, and goes straight to the asset list after updating the session.
        /// </summary>
        private void SkipJoiningAnOrganization()
        {
            GetConfirmation(async () =>
            {
                await _apiInvoker.InvokeAsync(UserApi.JoinPrivateOrganization()
                    .OnSucces(async organization =>
                    {
                        SaveNewOrganizationData(organization);
                        await _popup.HideProgressAsync();
                        await _navigation.GoPageAsRootAsync<IAssetListPage>();
                    }
                ).OnFailure(async apiError =>
                {
                    await _popup.HideProgressAsync();
                    if (apiError.ErrorCode == Errors.AdminCannotJoinPrivate)
                    {
                        ShowAdminCannotJoinPrivateDialog();
                    }
                    else
                    {
                        await _popup.ShowMessageAsync(apiError.Message);
                    }
                }));
            });
        }

        /// <summary>
        /// The history entry is awaited before the session is updated, so a throwing PutAsync
        /// leaves the session unchanged and no success dialog appears.
        /// </summary>
        private async void OnSuccess(UserOrganizationResponse organization)
        {
            await _organizationHistoryRepo.PutAsync(organization);
            SaveNewOrganizationData(organization);
            ShowJoinOrganizationSuccessDialog(organization.OrganizationName);
        }

        /// <summary>
        /// Shared by create and migrate; the codes are tested in order, so one that matches both
        /// mappings would always get the already-exists dialog.
        /// </summary>
        private async void OnCreateOrganizationFail(ApiError apiError)
        {
            await _popup.HideProgressAsync();
            if (apiError.ErrorCode == Errors.OrganizationAlreadyExist)
            {
                ShowOrganizationAlreadyExistsDialog();
            }
            else if (apiError.ErrorCode == Errors.OrganizationNotPrivate)
            {
                ShowOrganizationNotPrivateDialog();
            }
            else
            {
                await _popup.ShowMessageAsync(apiError.Message);
            }
        }

        /// <summary>
        /// The two format strings receive the organization name as their first placeholder
        /// argument.
        /// </summary>
        private async void ShowOrganizationNotFoundAndTryCreatingDialog(string organizationName)
        {
            await _popup.ShowMessageAsync(string.Format(_localization.GetString("Title_OrganizationNotFound"), organizationName),
                            string.Format(_localization.GetString("Text_OrganizationNotFound"), organizationName),
                            _localization.GetString("Text_Cancel"),
                            _localization.GetString("Text_Ok"),
                            result =>
                            {
                                if (result == DialogResult.Ok)
                                {
                                    // Reads _input.RequestString, which in this flow is the same
                                    // name that was passed to JoinOrganizationViaName.
                                    CreateNewOrganization(_input.RequestString, false);
                                }
                            });
        }

        private async void ShowOrganizationNotFoundDialog()
        {
            await _popup.ShowMessageAsync(_localization.GetString("Error_OrganizationNotFound"));
        }

        /// <summary>
        /// The progress overlay stays visible behind this dialog and is only hidden after the user
        /// taps Ok, right before the root navigation.
        /// </summary>
        private async void ShowJoinOrganizationSuccessDialog(string organizationName)
        {
            await _popup.ShowMessageAsync(string.Format(_localization.GetString("Title_JoinOrganizationSuccess"), organizationName),
                            _localization.GetString("Text_JoinOrganizationSuccess"),
                            null,
                            _localization.GetString("Text_Ok"),
                            async result =>
                            {
                                await _popup.HideProgressAsync();
                                await _navigation.GoPageAsRootAsync<IAssetListPage>();
                            });
        }

        private async void ShowOrganizationAlreadyExistsDialog()
        {
            await _popup.ShowMessageAsync(_localization.GetString("Text_OrganizationExists"));
        }

        private async void ShowMissingFieldDialog()
        {
            await _popup.ShowMessageAsync(_localization.GetString("Error_JoinOrganization"));
        }

        private async void ShowInvalidEmailAddressDialog()
        {
            await _popup.ShowMessageAsync(_localization.GetString("Error_UserNotPartOfOrganization"));
        }

        private async void ShowOrganizationNotPrivateDialog()
        {
            await _popup.ShowMessageAsync(_localization.GetString("Error_OrganizationNotPrivate"));
        }

        private async void ShowAdminCannotJoinPrivateDialog()
        {
            await _popup.ShowMessageAsync(_localization.GetString("Error_AdminCannotJoinPrivate"));
        }
        private async void ShowInvalidEmailAddress()
        {
            await _popup.ShowMessageAsync(_localization.GetString("Error_EnterEmail"));
        }

        /// <summary>
        /// The callback is a plain Action, so async lambdas passed in run without this method
        /// waiting for their API calls to finish.
        /// </summary>
        private async void GetConfirmation(Action confirmCallback, bool askConfirmation = true, bool askForMigration = false)
        {
            // Confirmation is skipped when the caller opts out or the session has no
            // OrganizationID, since there is then no organization to leave; progress is still
            // shown first.
            if ((!askConfirmation || !_sessionStore.AuthSession.OrganizationID.HasValue))
            {
                await _popup.ShowProgressAsync();
                confirmCallback?.Invoke();
                return;
            }

            // Migration text wins over the others; otherwise the text depends on whether the
            // current organization is private, for example a private session with askForMigration
            // false gets the private-leaving warning.
            var confirmationText = askForMigration 
                                        ? _localization.GetString("Text_ConfirmForOrganizationMigration")
                                        : _sessionStore.AuthSession.IsPrivateOrganization 
                                            ? _localization.GetString("Text_ConfirmForLeavingFromPrivateOrg") 
                                            : _localization.GetString("Text_ConfirmForLeavingFromPublicOrg");

            await _popup.ShowMessageAsync(_localization.GetString("Text_Beware"),
                            confirmationText,
                            _localization.GetString("Text_Cancel"),
                            _localization.GetString("Text_Ok"),
                            async result =>
                            {
                                // Cancel or any non-Ok result leaves without showing progress or
                                // calling the API.
                                if (result == DialogResult.Ok)
                                {
                                    await _popup.ShowProgressAsync();
                                    confirmCallback?.Invoke();
                                }
                            });
        }

        /// <summary>
        /// Returns false after showing its own error dialog, so ExecuteAsync needs no extra
        /// handling for invalid input.
        /// </summary>
        private bool CheckRequiredFields()
        {
            // UseWithoutOrganization and RequestMoreInfo need no text; every other type fails on
            // null or empty, e.g. JoinViaName with "" shows the missing-field dialog.
            if ((_input.JoinType != JoinOrganizationType.UseWithoutOrganization 
                && _input.JoinType != JoinOrganizationType.RequestMoreInfo) 
                    && string.IsNullOrEmpty(_input.RequestString))
            {
                ShowMissingFieldDialog();
                return false;
            }

            // Runs only after the empty check, so RequestString is non-empty here when the type is
            // JoinViaMail.
            if (_input.JoinType == JoinOrganizationType.JoinViaMail
                && !_input.RequestString.IsValidEmail())
            {
                ShowInvalidEmailAddress();
                return false;
            }

            return true;
        }

        /// <summary>
        /// The private flag set here is what later calls read in ExecuteAsync and GetConfirmation
        /// to choose migration and the warning text.
        /// </summary>
        private void SaveNewOrganizationData(UserOrganizationResponse organization)
        {
            var authSession = _sessionStore.AuthSession;

            authSession.IsPrivateOrganization = organization.IsPrivateOrgarnization;
            authSession.OrganizationID = organization.OrganizationID;
            authSession.OrganizationName = organization.OrganizationName;
            // The modified session is assigned back through the store's setter rather than only
            // mutated in place.
            _sessionStore.AuthSession = authSession;
        }

        /// <summary>
        /// Input for ExecuteAsync; RequestString holds an organization name or an email address
        /// depending on JoinType.
        /// </summary>
        public class Parameter
        {
            public JoinOrganizationType JoinType { get; set; }
            public string RequestString { get; set; }
            /// <summary>
            /// Set when the flow starts from the setup wizard; it changes the create-new routing
            /// and the not-found reaction.
            /// </summary>
            public bool IsFromWizard { get; set; }
        }

        /// <summary>
        /// Maps domain failures onto generic API codes; pairs share a code, so the meaning depends
        /// on which handler receives the error.
        /// </summary>
        private static class Errors
        {
            public const ApiErrorCode OrganizationDoesNotExist = ApiErrorCode.NotAcceptable;
            public const ApiErrorCode OrganizationAlreadyExist = ApiErrorCode.SensorNotFound;
            public const ApiErrorCode AdminCannotJoinPrivate = ApiErrorCode.SensorNotFound;
            public const ApiErrorCode OrganizationNotPrivate = ApiErrorCode.PreconditionFailed;
            public const ApiErrorCode InvalidEmailAddress = ApiErrorCode.PreconditionFailed;
        }
    }
}
