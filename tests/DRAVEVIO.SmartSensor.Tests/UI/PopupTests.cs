using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts;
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
            var api = await DeleteAccountAnsweredWith("PopupCancelButton");
            Assert.Empty(PopupNavigation.Instance.PopupStack);
            Assert.Empty(api.Calls);

            api = await DeleteAccountAnsweredWith("PopupOkButton");
            await api.Until("InvokeAsync");
            Assert.IsType<ProgressPopup>(PopupNavigation.Instance.PopupStack.Single());
            await _app.Popups.HideProgressAsync();
        }

        [Fact]
        public void LggGivesTheEnglishTextOfAKey()
        {
            Assert.Equal("Cancel", new Lgg { Text = "Button_Cancel" }.ProvideValue(null));
            Assert.Equal("CANCEL", new Lgg { Text = "Button_Cancel", IsUpper = true }.ProvideValue(null));
        }

        /// <summary>
        /// Asks to delete the account, with the app's confirmation dialog, and taps the given button
        /// of it; gives the API calls the use case makes.
        /// </summary>
        private async Task<Screen> DeleteAccountAnsweredWith(string button)
        {
            var useCase = new DeleteUserUseCase(Screen.Of<IApiInvoker>(out var api), Screen.Of<ISessionStore>(out _),
                Screen.Of<INavigationManager>(out _), _app.Popups, DependencyService.Get<ILocalization>());
            await useCase.ExecuteAsync();
            var dialog = Assert.IsType<DialogPopup>(PopupNavigation.Instance.PopupStack.Single());
            var tapped = new TaskCompletionSource<bool>();
            dialog.Disappearing += (s, e) => tapped.TrySetResult(true);
            var buttonView = dialog.Descendants().OfType<ButtonView>().Single(b => b.AutomationId == button);
            ((TapGestureRecognizer)buttonView.GestureRecognizers.Single()).SendTapped(buttonView);
            await tapped.Task;
            return api;
        }
    }
}
