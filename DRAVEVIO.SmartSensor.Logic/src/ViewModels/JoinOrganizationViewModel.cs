/*
 * Lets the user choose how to join an organization (by name, by email, by migration, or without
 * one) and hands that choice to JoinOrganizationUseCase. The Select commands only record the join
 * type. Done passes that type and the typed OrganizationName to the use case, which is given the
 * navigation, popup, localization and session services. OnCreate reads whether the page came from
 * the main menu and sets back permission and title from that. It also loads previously joined
 * organizations from the local repository for display.
 */
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    public class JoinOrganizationViewModel : PageBaseViewModel
    {
        private readonly OrganizationHistoryRepository _organizationHistoryRepo;
        private readonly JoinOrganizationUseCase _joinOrganizationUseCase;

        private bool _navigateFromMainMenu;
        private JoinOrganizationType _joinOrganizationType;

        public JoinOrganizationViewModel()
        {
            _organizationHistoryRepo = new OrganizationHistoryRepository();
            _joinOrganizationUseCase = new JoinOrganizationUseCase(ApiInvoker, Navigation, Popup, Localization, SessionStore);
            // By-name is the join type until a Select command changes it.
            _joinOrganizationType = JoinOrganizationType.JoinViaName;

            Commands["Done"] = new Command(CmdDone);
            Commands["SelectViaName"] = new Command(() => { _joinOrganizationType = JoinOrganizationType.JoinViaName; });
            Commands["SelectViaEmail"] = new Command(() => { _joinOrganizationType = JoinOrganizationType.JoinViaMail; });
            Commands["SelectMigrate"] = new Command(() => { _joinOrganizationType = JoinOrganizationType.Migrate; });
            Commands["SelectSkip"] = new Command(() => { _joinOrganizationType = JoinOrganizationType.UseWithoutOrganization; });
            Commands["OpenHelp"] = new Command(CmdOpenHelp);
        }

        public string OrganizationName
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public IEnumerable<IMenuItemModel> OrganizationHistory
        {
            get { return Get<IEnumerable<IMenuItemModel>>(); }
            set { Set(value); }
        }

        public bool AllowBack
        {
            get { return Get<bool>(); }
            set { Set(value); }
        }

        public bool IsPrivateOrganization
        {
            get { return Get<bool>(); }
            set { Set(value); }
        }

        public string NavigationBarTitle
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public override async void OnCreate(object navigationData)
        {
            base.OnCreate(navigationData);
            // Only a boxed bool counts here; null or any other type, such as a string, gives
            // false, so the page then behaves as a first-time join with back disabled.
            _navigateFromMainMenu = navigationData as bool? ?? false;

            AllowBack = _navigateFromMainMenu;
            IsPrivateOrganization = SessionStore.AuthSession.IsPrivateOrganization;
            NavigationBarTitle = AllowBack ? Localization.GetString("Title_ChangeOrganization") : Localization.GetString("Title_JoinNewOrganization");
            IEnumerable<UserOrganizationResponse> organizationHistory = await _organizationHistoryRepo.GetAllAsync();

            // A null history leaves OrganizationHistory null through ?.; otherwise entries are
            // de-duplicated, sorted by name and wrapped as menu items, and a missing
            // OrganizationID becomes 0. The Select is deferred, so the items are built each time
            // the list is enumerated.
            OrganizationHistory = organizationHistory?.Distinct().OrderBy(p => p.OrganizationName).Select(p => new MenuItemModel(p.OrganizationName, p.OrganizationID.GetValueOrDefault(), MenuItemType.Item));
        }

        public override void OnBackRequested()
        {
            // Without a session, back does nothing at all.
            if (SessionStore.AuthSession == null)
            {
                return;
            }

            // A user without an organization ID gets the exit prompt instead of back navigation;
            // otherwise the page simply pops.
            if (!SessionStore.AuthSession.OrganizationID.HasValue)
            {
                LeaveJoinOrganizationPageDialog();
            }
            else
            {
                Navigation.GoBackAsync();
            }
        }

        private async void CmdDone()
        {
            await _joinOrganizationUseCase.ExecuteAsync(new JoinOrganizationUseCase.Parameter
            {
                IsFromWizard = false,
                JoinType = _joinOrganizationType,
                RequestString = OrganizationName
            });
        }

        private async void CmdOpenHelp()
        {
            // The current title is passed as navigation data to the wizard help page.
            await Navigation.GoPageAsync<IJoinOrganizationWizardPage>(NavigationBarTitle);
        }

        private async void LeaveJoinOrganizationPageDialog()
        {
            await Popup.ShowMessageAsync(null, Localization.GetString("Text_NoOrganization"), Localization.GetString("Text_Proceed"), Localization.GetString("Text_Exit"), r =>
            {
                // Ok is the Exit button; any other result keeps the user on this page.
                if (r == DialogResult.Ok)
                {
                    Navigation.ExitApp();
                }
            });
        }
    }
}
