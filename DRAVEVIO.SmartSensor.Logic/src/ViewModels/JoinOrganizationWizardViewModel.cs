/*
 * Drives a yes/no questionnaire that decides how the user joins an organization. OnCreate resets
 * the wizard to the first question with no join type chosen. The ConfirmState and DeclineState
 * commands either move WizardState on to the next question or, at a final question, set
 * JoinOrganizationType and leave WizardState as it is. The Done command then hands the chosen type
 * and the entered OrganizationName to JoinOrganizationUseCase, which is built from the page base's
 * API, navigation, popup, localization and session services.
 */
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;

using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    public class JoinOrganizationWizardViewModel : PageBaseViewModel
    {
        private readonly JoinOrganizationUseCase _joinOrganizationUseCase;
        public JoinOrganizationWizardViewModel()
        {
            // The use case is built once per view model and reused for every Done command.
            _joinOrganizationUseCase = new JoinOrganizationUseCase(ApiInvoker, Navigation, Popup, Localization, SessionStore);

            Commands["ConfirmState"] = new Command(CmdConfirmState);
            Commands["DeclineState"] = new Command(CmdDeclineState);
            Commands["Done"] = new Command(CmdDone);
        }

        public override void OnCreate(object navigationData)
        {
            base.OnCreate(navigationData);

            // Any non-null navigation data becomes the title through an as-cast, so a non-string
            // object leaves the title null instead of falling back to the localized default.
            if (navigationData != null)
            {
                NavigationBarTitle = navigationData as string;
            }
            else
            {
                NavigationBarTitle = Localization.GetString("Title_ChangeOrganization");
            }

            // Both properties are reset here, so each OnCreate starts from the first question with
            // nothing chosen.
            JoinOrganizationType = JoinOrganizationType.None;
            WizardState = JoinOrganizationWizardState.OtherColleaguesUsingApp;
        }

        /// <summary>
        /// Example: confirming on OtherColleaguesUsingApp, then on ServicetoSameAssetNeeded, then
        /// on OrganizationNameKnown yields JoinViaName. A state not listed here leaves both
        /// properties unchanged.
        /// </summary>
        private void CmdConfirmState()
        {
            switch (WizardState)
            {
                case JoinOrganizationWizardState.OtherColleaguesUsingApp:
                    WizardState = JoinOrganizationWizardState.ServicetoSameAssetNeeded;
                    break;
                case JoinOrganizationWizardState.ColaborateNeeded:
                    JoinOrganizationType = JoinOrganizationType.CreateNew;
                    break;
                case JoinOrganizationWizardState.ServicetoSameAssetNeeded:
                    WizardState = JoinOrganizationWizardState.OrganizationNameKnown;
                    break;
                case JoinOrganizationWizardState.OrganizationNameKnown:
                    JoinOrganizationType = JoinOrganizationType.JoinViaName;
                    break;
                case JoinOrganizationWizardState.EmailAdressKnown:
                    JoinOrganizationType = JoinOrganizationType.JoinViaMail;
                    break;
            }
        }

        /// <summary>
        /// Declining on OtherColleaguesUsingApp and then on ColaborateNeeded yields
        /// UseWithoutOrganization. Declining at OrganizationNameKnown moves on to the e-mail
        /// question, and declining that yields RequestMoreInfo.
        /// </summary>
        private void CmdDeclineState()
        {
            switch (WizardState)
            {
                case JoinOrganizationWizardState.OtherColleaguesUsingApp:
                    WizardState = JoinOrganizationWizardState.ColaborateNeeded;
                    break;
                case JoinOrganizationWizardState.ServicetoSameAssetNeeded:
                case JoinOrganizationWizardState.ColaborateNeeded:
                    JoinOrganizationType = JoinOrganizationType.UseWithoutOrganization;
                    break;
                case JoinOrganizationWizardState.OrganizationNameKnown:
                    WizardState = JoinOrganizationWizardState.EmailAdressKnown;
                    break;
                case JoinOrganizationWizardState.EmailAdressKnown:
                    JoinOrganizationType = JoinOrganizationType.RequestMoreInfo;
                    break;
            }
        }

        private async void CmdDone()
        {
            // OrganizationName is sent as the request string whatever join type was chosen, and
            // IsFromWizard marks the call as coming from this wizard.
            var para = new JoinOrganizationUseCase.Parameter
            {
                IsFromWizard = true,
                JoinType = JoinOrganizationType,
                RequestString = OrganizationName
            };

            await _joinOrganizationUseCase.ExecuteAsync(para);
        }

        public JoinOrganizationType JoinOrganizationType
        {
            get { return Get<JoinOrganizationType>(); }
            set { Set(value); }
        }

        public JoinOrganizationWizardState WizardState
        {
            get { return Get<JoinOrganizationWizardState>(); }
            set { Set(value); }
        }

        public string OrganizationName
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public string NavigationBarTitle
        {
            get { return Get<string>(); }
            set { Set(value); }
        }
    }
}
