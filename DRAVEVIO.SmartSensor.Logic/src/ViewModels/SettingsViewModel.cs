/*
 * Loads the user's language, picture-size preference and the metric or imperial choice for each
 * measurement group into bindable properties when the page is created, and sends them back as a
 * profile update when the page stops or the user goes back. InitSettings reads the local
 * repositories and builds one SettingsItemModel per group that offers two distinct symbols.
 * SaveSettings maps those rows back into the request. _isSaved links the two leaving paths, so a
 * save from OnBackRequested is not repeated by the OnStop that follows. Account deletion is handed
 * to a use case bound to the "DeleteAccount" command.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Configurations;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Network.Apis;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    public class SettingsViewModel : PageBaseViewModel
    {
        private readonly MeasurementUnitRepository _measurementUnitRepo;
        private readonly UserProfileRepository _userProfileRepo;
        private readonly UpdateProfileUseCase _updateProfileUseCase;
        private readonly DeleteUserUseCase _deleteUserUseCase;
        /// <summary>
        /// Language title captured at load time. OnBackRequested compares against it to choose
        /// between resetting to the asset list and a plain back step.
        /// </summary>
        private string _initialLanguage;
        /// <summary>
        /// Reset by InitSettings and set by SaveSettings. It lets OnStop skip saving when
        /// OnBackRequested has already saved.
        /// </summary>
        private bool _isSaved;

        public ObservableCollection<SettingsItemModel> Settings { get; }

        public string SelectedLanguage
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public IList<IMenuItemModel> Languages
        {
            get { return Get<List<IMenuItemModel>>(); }
            set { Set(value); }
        }

        public bool UseHighResolutionPicture
        {
            get { return Get<bool>(); }
            set { Set(value); }
        }

        public SettingsViewModel()
        {
            _measurementUnitRepo = new MeasurementUnitRepository();
            _userProfileRepo = new UserProfileRepository();
            _updateProfileUseCase = new UpdateProfileUseCase(ApiInvoker);
            _deleteUserUseCase = new DeleteUserUseCase(ApiInvoker, SessionStore, Navigation, Popup, Localization);
            Settings = new ObservableCollection<SettingsItemModel>();
            Commands["DeleteAccount"] = new Command(CmdDeleteAccount);
        }

        public override void OnCreate(object navigationData)
        {
            base.OnCreate(navigationData);
            InitSettings();
        }

        /// <summary>
        /// Called on every OnCreate, but the Any check below means the data is loaded only once per
        /// view model instance. _isSaved is still reset each time.
        /// </summary>
        private async void InitSettings()
        {
            _isSaved = false;
            // When rows already exist, Languages and SelectedLanguage are not refreshed either.
            if (Settings.Any())
            {
                return;
            }
            var measurementGroups = await _measurementUnitRepo.GetAllAsync();
            var userProfile = await _userProfileRepo.GetUserProfileAsync();
            var unitMeasures = userProfile?.UserMeasurementUnits;
            var languageSelected = userProfile?.UserLanguage;
            
            // Menu items are built from display titles, so SelectedLanguage holds a title rather
            // than a language code. SaveSettings maps it back by position.
            Languages = Configuration.SupportedLanguagesTitles.Select<string, IMenuItemModel>(p => new MenuItemModel(p, -1, MenuItemType.Item)).ToList();
            SelectedLanguage = languageSelected?.LanguageName;
            // The stored flag is inverted. A missing profile or a false reduced-size flag both
            // give UseHighResolutionPicture true.
            UseHighResolutionPicture = !(userProfile?.UseReducedSizeForPictures ?? false);
            // Taken after SelectedLanguage is set. Without a profile it is null, so any later
            // selection counts as a change.
            _initialLanguage = SelectedLanguage;
            // Without stored units or groups, the language and picture settings still show, but no
            // unit rows are built.
            if (unitMeasures == null || measurementGroups == null)
            {
                return;
            }

            foreach (var group in measurementGroups)
            {
                // Groups the user has no stored choice for are skipped.
                var groupSelected = unitMeasures.FirstOrDefault(p => p.MeasurementUnitGroupID == group.MeasurementUnitGroupID);
                if (groupSelected == null || group.MeasurementUnits == null)
                {
                    continue;
                }
                var metric = group.MeasurementUnits.FirstOrDefault(p => p.MeasurementUnitStandard == MeasurementUnitStandard.Metric)?.MeasurementUnitSymbol;
                var imperial = group.MeasurementUnits.FirstOrDefault(p => p.MeasurementUnitStandard == MeasurementUnitStandard.Imperial)?.MeasurementUnitSymbol;
                // A row needs both a metric and an imperial symbol, and they must differ. A group
                // whose two standards share one symbol gets no toggle.
                if (metric == imperial || metric == null || imperial == null)
                {
                    continue;
                }
                // The name is looked up as "MeasurementUnit_" plus the group ID, e.g.
                // "MeasurementUnit_3". It falls back to the group name when the lookup gives null.
                // Any stored standard other than Metric marks the row as imperial.
                Settings.Add(new SettingsItemModel
                {
                    MeasurementUnitID = groupSelected.MeasurementUnitGroupID,
                    MeasurementUnitName = Localization.GetString("MeasurementUnit_" + groupSelected.MeasurementUnitGroupID) ?? groupSelected.MeasurementUnitGroupName,
                    MeasurementUnitMetric = metric,
                    MeasurementUnitImperial = imperial,
                    IsImperialSelected = groupSelected.MeasurementUnitStandard != MeasurementUnitStandard.Metric
                });
            }
        }

        public override void OnStop()
        {
            base.OnStop();
            if (!_isSaved)
            {
                SaveSettings();
            }
        }

        public override void OnBackRequested()
        {
            // When the language changed, settings are saved and the asset list becomes the
            // navigation root instead of a plain back step.
            if (!string.Equals(SelectedLanguage, _initialLanguage))
            {
                SaveSettings();
                Navigation.GoPageAsRootAsync<IAssetListPage>();
            }
            else
            {
                Navigation.GoBackAsync();
            }
        }

        private async void SaveSettings()
        {
            _isSaved = true;
            // A title's position in SupportedLanguagesTitles selects the code at the same position
            // in SupportedLanguages. A title that is not found gives -1, ElementAtOrDefault then
            // gives null, and nothing below runs, including the unit and picture changes.
            var index = Array.IndexOf(Configuration.SupportedLanguagesTitles, SelectedLanguage);
            var selectedLang = Configuration.SupportedLanguages.ElementAtOrDefault(index);
            if (selectedLang != null)
            {
                // The language is stored and applied locally before the server update is awaited.
                LocalStorage.PutData("PreferredLanguage", selectedLang);
                Localization.ChangeLanguage(selectedLang);
                var updateRequest = new UserProfileEditRequest
                {
                    UserMeasurementUnits = Settings.Select(p => new UserMeasurementUnitRequest
                    {
                        MeasurementUnitGroupID = p.MeasurementUnitID,
                        MeasurementUnitSymbol = p.IsImperialSelected ? p.MeasurementUnitImperial : p.MeasurementUnitMetric,
                        MeasurementUnitStandard = p.IsImperialSelected ? MeasurementUnitStandard.Imperial : MeasurementUnitStandard.Metric
                    }).ToList(),
                    SelectedLanguageCode = selectedLang,
                    UseReducedSizeForPictures = !UseHighResolutionPicture
                };
                // The request holds every row in Settings, each with the standard picked by
                // IsImperialSelected and the matching symbol.
                await _updateProfileUseCase.ExecuteAsync(updateRequest);
            }
        }

        /// <summary>
        /// Any navigation or messages after deletion come from the use case, which was given those
        /// services in the constructor.
        /// </summary>
        private async void CmdDeleteAccount()
        {
            await _deleteUserUseCase.ExecuteAsync();
        }
    }
}
