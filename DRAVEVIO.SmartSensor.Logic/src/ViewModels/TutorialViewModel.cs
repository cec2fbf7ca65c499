/*
 * Runs the tutorial, which needs no login: it builds the five tutorial steps once and lets the
 * user pick a measurement unit standard, Metric by default. Done and Skip act the same way. If the
 * tutorial was seen before, they only navigate back; otherwise they store the chosen standard and
 * the seen flags, then make the login page the navigation root.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.DataModels.MvvmHelpers;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;
using System.Linq;
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    public class TutorialViewModel : PageBaseViewModel
    {
        private readonly ObservableCollection<TutorialStepModel> _tutorialSteps;
        private MeasurementUnitStandard _selectedUnitStandard;

        public TutorialViewModel()
        {
            // Set before any lifecycle call, so the base class shows no session-expired popup on
            // this page.
            IsAuthenticationRequired = false;
            _selectedUnitStandard = MeasurementUnitStandard.Metric;
            _tutorialSteps = new ObservableCollection<TutorialStepModel>();
            Commands["DoneCommand"] = new Command(CmdDone);
            Commands["SkipCommand"] = new Command(CmdSkip);
            // Command<MeasurementUnitStandard> passes the command parameter in as the chosen
            // standard.
            Commands["SelectUnitStandartCommand"] = new Command<MeasurementUnitStandard>(CmdSelectUnitStandart);
        }

        public override void OnCreate(object navigationData)
        {
            base.OnCreate(navigationData);
            InitTutorialSteps();
        }

        private void InitTutorialSteps()
        {
            // Skips rebuilding when steps already exist, so a repeated OnCreate does not duplicate
            // them.
            if (!TutorialSteps.Any())
            {
                // Only the nameplate step's last argument varies: true before the tutorial has
                // been seen, false afterwards.
                TutorialSteps.AddAll(new[]
                {
                    new TutorialStepModel(TutorialStep.DetectSelectSensor, Localization.GetString("Tutorial_DetectSelectSensor_Title"), Localization.GetString("Tutorial_DetectSelectSensor_Description"), false),
                    new TutorialStepModel(TutorialStep.ActivateSensor, Localization.GetString("Tutorial_ActivateSensor_Title"), Localization.GetString("Tutorial_ActivateSensor_Description"), false),
                    new TutorialStepModel(TutorialStep.TakeAPhoto, Localization.GetString("Tutorial_TakeAPhoto_Title"), Localization.GetString("Tutorial_TakeAPhoto_Description"), false),
                    new TutorialStepModel(TutorialStep.AddEditNameplate, Localization.GetString("Tutorial_AddEditNameplate_Title"), Localization.GetString("Tutorial_AddEditNameplate_Description"), !LocalStorage.GetData<bool>("UserSawTutorial")),
                    new TutorialStepModel(TutorialStep.Measure, Localization.GetString("Tutorial_Measure_Title"), Localization.GetString("Tutorial_Measure_Description"), false)
                });
            }
        }

        private void CmdSelectUnitStandart(MeasurementUnitStandard unitStandard)
        {
            _selectedUnitStandard = unitStandard;
        }

        private void CmdSkip()
        {
            // Skipping still records the tutorial as seen and stores the current standard, Metric
            // if none was chosen.
            CmdDone();
        }

        private async void CmdDone()
        {
            // On a repeat visit the selection is not stored; the page just goes back.
            if (LocalStorage.GetData<bool>("UserSawTutorial"))
            {
                CmdNavigateBack();
                return;
            }

            // All three values are written before navigating, so the login page starts with them
            // already set.
            LocalStorage.PutData("MeasurementUnitStandard", _selectedUnitStandard);
            LocalStorage.PutData("UserSawTutorial", true);

            LocalStorage.PutData("SaveTutorialSettings", true);
            await Navigation.GoPageAsRootAsync<ILoginPage>();
        }

        private async void CmdNavigateBack()
        {
            await Navigation.GoBackAsync();
        }

        /// <summary>
        /// Same collection instance for the page's lifetime; InitTutorialSteps fills it in place.
        /// </summary>
        public ObservableCollection<TutorialStepModel> TutorialSteps
        {
            get { return _tutorialSteps; }
        }
    }
}
