/*
 * Compares the device clock with the server's UTC time and warns the user when they differ by
 * three minutes or more. ExecuteAsync fetches the server time, and IsSystemTimeCorrect measures
 * the gap. When the gap is too large, a dialog offers to open the phone's time settings, and the
 * dialog is kept so Stop can close it. A failed request shows nothing to the user. One shared
 * instance is created through Resolve, since the constructor is private.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.Network.Apis;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Network.Error;
using System;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class CheckTimeUseCase : IUseCase
    {
        /// <summary>
        /// The threshold is exclusive: a gap of exactly three minutes counts as wrong.
        /// </summary>
        private static readonly TimeSpan MaximumTimeInaccuracy = TimeSpan.FromMinutes(3);

        /// <summary>
        /// Created on the first Resolve call and reused for the life of the process.
        /// </summary>
        private static CheckTimeUseCase Instance;

        private readonly IApiInvoker _apiInvoker;
        private readonly INavigationManager _navigation;
        private readonly IPopupManager _popup;
        private readonly ILocalization _localization;

        /// <summary>
        /// Holds the last warning dialog so Stop can hide it. It stays null until a mismatch has
        /// been found.
        /// </summary>
        private IPopup _dialogPopup;

        private CheckTimeUseCase(IApiInvoker apiInvoker,
                                 INavigationManager navigation,
                                 IPopupManager popup,
                                 ILocalization localization)
        {
            _apiInvoker = apiInvoker;
            _navigation = navigation;
            _popup = popup;
            _localization = localization;
        }

        public async Task ExecuteAsync()
        {
            await _apiInvoker.InvokeAsync(AuthApi.GetUTCTime()
                                          .OnSuccesAsync(async (UTCTimeStampResponse response) =>
                                          {
                                              // A correct clock ends the check quietly, with no
                                              // dialog and no callback.
                                              if (!IsSystemTimeCorrect(response.UTCTime))
                                              {
                                                  _dialogPopup = await _popup.ShowMessageAsync(_localization.GetString("Title_Attention"),
                                                                    _localization.GetString("Message_TimeNZoneMissmatch"),
                                                                    confirmText: _localization.GetString("Button_ChangeTime"),
                                                                    closedCallback:
                                                                    (DialogResult result) =>
                                                                    {
                                                                        // Only a confirmed dialog opens the settings. Any
                                                                        // other result just closes the warning.
                                                                        if (result == DialogResult.Ok)
                                                                        {
                                                                            _navigation.OpenPhoneTimeSettings();
                                                                        }
                                                                    });
                                              }
                                          })
                                          .OnFailure((ApiError error) =>
                                          {
                                              var message = error.ToString();
                                          }));
        }

        public void Stop()
        {
            _popup.HidePopupAsync(_dialogPopup);
        }

        private bool IsSystemTimeCorrect(DateTime baseTime)
        {
            // The local clock is converted to UTC so it is compared on the same basis as the
            // server timestamp.
            DateTime systemTime = TimeZoneInfo.ConvertTime(DateTime.Now, TimeZoneInfo.Utc);

            // Duration drops the sign, so a fast clock and a slow clock are judged alike. For
            // example, 12:00:00 against a server time of 12:02:30 gives 2.5 minutes and passes,
            // while 12:04:00 gives 4 minutes and fails.
            TimeSpan difference = (systemTime - baseTime).Duration();
            return (difference < MaximumTimeInaccuracy);
        }

        public static CheckTimeUseCase Resolve(IApiInvoker apiInvoker, INavigationManager navigation, IPopupManager popup, ILocalization localization)
        {
            // Arguments given after the first call are not used, because the instance built on the
            // first call is returned.
            return Instance ?? (Instance = new CheckTimeUseCase(apiInvoker, navigation, popup, localization));
        }
    }
}
