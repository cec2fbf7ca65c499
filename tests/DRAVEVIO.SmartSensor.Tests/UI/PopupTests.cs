/*
 * Answers the app's popups the way a user would. Use cases are built with dependencies from
 * Screen.Of, which hands back a Screen recording the API calls made. Answer waits for a popup of
 * the expected type on top of the popup stack, taps a named button and waits for the popup to
 * disappear. The tests cover cancel and OK on a confirmation dialog, a delete without a reason,
 * the Lgg markup's text, and the subtype saved from the add-event popup.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using CloudService;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Tests.Logic;
using DRAVEVIO.SmartSensor.UI.Phone.Markups;
using DRAVEVIO.SmartSensor.UI.Phone.Popups;
using DRAVEVIO.SmartSensor.UI.Phone.Views;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;

namespace DRAVEVIO.SmartSensor.Tests.UI
{
    /// <summary>
    /// The app's popups as the user answers them, and its texts.
    /// </summary>
    [Collection("UI")]
    public class PopupTests
    {
        private readonly TestApp _app;

        public PopupTests(TestApp app) => _app = app;

        [Fact]
        public async Task ADialogsOkIsTakenAsYesByTheUseCaseThatAsksForConfirmation_ItsCancelAsNo()
        {
            // Cancel closes the dialog, leaves no popup behind and makes no API call.
            var api = await DeleteAccountAnsweredWith("PopupCancelButton");
            Assert.Empty(PopupNavigation.Instance.PopupStack);
            Assert.Empty(api.Calls);

            api = await DeleteAccountAnsweredWith("PopupOkButton");
            // The call follows the tap asynchronously, so the test waits for it before checking
            // the progress popup.
            await api.Until("InvokeAsync");
            Assert.IsType<ProgressPopup>(PopupNavigation.Instance.PopupStack.Single());
            // The progress popup is hidden so the next test starts with an empty popup stack.
            await _app.Popups.HideProgressAsync();
        }

        [Fact]
        public void LggGivesTheEnglishTextOfAKey()
        {
            Assert.Equal("Cancel", new Lgg { Text = "Button_Cancel" }.ProvideValue(null));
            // IsUpper gives the same text in upper case.
            Assert.Equal("CANCEL", new Lgg { Text = "Button_Cancel", IsUpper = true }.ProvideValue(null));
        }

        [Fact]
        public async Task OkInTheDeleteAssetPopupWithoutAReason_DeletesNothing()
        {
            var asset = new AssetExtendedResponse { AssetID = 1, AssetName = "Cooling water motor", SensorType = SensorType.SmartSensor, FirmwareVersion = "4.1.0" };
            // ExecuteAsync is awaited before any popup is answered, so it completes once the popup
            // is shown, and the answers are handled afterwards.
            await new DeleteAssetUseCase(Screen.Of<IApiInvoker>(out var api), Screen.Of<INavigationManager>(out _), _app.Popups, DependencyService.Get<ILocalization>())
                .ExecuteAsync(new DeleteAssetUseCase.Parameter { Asset = asset });

            // The reason check's message closes the delete popup.
            await Answer<DeleteAssetPopup>("PopupOkButton");
            // Once the message is dismissed, nothing is left open and nothing was sent, since no
            // reason was given.
            await Answer<DialogPopup>("PopupOkButton");

            Assert.Empty(PopupNavigation.Instance.PopupStack);
            Assert.Empty(api.Calls);
        }

        [Fact]
        public async Task AnEventIsSavedWithTheFirstSubtypeOfTheServersPackageDrop_EachShownByItsText()
        {
            // The subtypes come from the seed file's package drop, flattened over all asset types
            // in file order.
            var subtypes = CloudState.Load(Path.Combine(AppContext.BaseDirectory, "seed.json")).PackageDrop.assetTypes
                .SelectMany(t => t.eventLogSubTypes.Values.SelectMany(s => s))
                .Select(s => new EventLogSubTypeResponse { EventLogSubTypeID = s.eventLogSubTypeID, EventLogSubTypeName = s.eventLogSubTypeName }).ToList();
            (DialogResult, string, int) saved = default;
            await _app.Popups.ShowAddEventPopupAsync(subtypes, (result, description, subtype) => saved = (result, description, subtype));
            var popup = Assert.IsType<AddEventPopup>(PopupNavigation.Instance.PopupStack.Single());

            // Every item needs a label, since each subtype is shown by its text.
            Assert.DoesNotContain(popup.ItemList, item => item.Label == null);
            popup.DescriptionMessage = "Bearings greased";
            // DeleteOkButton is the add-event popup's OK button; the callback receives OK, the
            // typed description and the id of the first subtype.
            await Answer<AddEventPopup>("DeleteOkButton");
            Assert.Equal((DialogResult.Ok, "Bearings greased", subtypes[0].EventLogSubTypeID), saved);
        }

        /// <summary>
        /// Waits for a popup of the given type on top, taps its given button as the user would, and
        /// waits for it to close.
        /// </summary>
        private static async Task Answer<TPopup>(string button)
            where TPopup : Page
        {
            // The last entry of PopupStack is the popup on top.
            await ViewModelTests.Eventually(() => PopupNavigation.Instance.PopupStack.LastOrDefault() is TPopup);
            var popup = PopupNavigation.Instance.PopupStack.Last();
            // Continuations run asynchronously, so completing the task in the Disappearing handler
            // does not run the rest of the test inside that handler.
            var closed = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            // The handler is attached before the tap so that the close cannot be missed.
            popup.Disappearing += (s, e) => closed.TrySetResult(true);
            TestApp.Tap(popup, button);
            await closed.Task;
        }

        /// <summary>
        /// Asks to delete the account, with the app's confirmation dialog, and taps the given button
        /// of it; gives the API calls the use case makes.
        /// </summary>
        private async Task<Screen> DeleteAccountAnsweredWith(string button)
        {
            // The session store and navigation are filled by Screen.Of but not checked; only the
            // API screen is returned.
            var useCase = new DeleteUserUseCase(Screen.Of<IApiInvoker>(out var api), Screen.Of<ISessionStore>(out _),
                Screen.Of<INavigationManager>(out _), _app.Popups, DependencyService.Get<ILocalization>());
            await useCase.ExecuteAsync();
            // The use case asks for confirmation with a DialogPopup, which is answered here with
            // the given button.
            await Answer<DialogPopup>(button);
            return api;
        }
    }
}
