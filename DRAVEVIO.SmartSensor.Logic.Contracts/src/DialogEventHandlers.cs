/*
 * Delegate types through which popups report back to their callers. Most closed handlers receive
 * the DialogResult together with whatever the user entered or picked in the dialog. The two
 * validators return bool instead, so the caller can judge the input before accepting it, and
 * PowerSavingValidator also returns an explanation through an out parameter.
 */
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.DataModels.SensorFeatureModels;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;

namespace DRAVEVIO.SmartSensor.Logic.Contracts
{
    public delegate void RotationDirectionEventHandler(DialogResult dialogResult, SpeedRotationDirection rotationDirection);

    public delegate void PowerSavingClosedEventHandler(DialogResult dialogResult, PowerSavingConfig info);

    /// <summary>
    /// C# requires errorMessage to be assigned on every return path, even when the bool result
    /// accepts the config.
    /// </summary>
    public delegate bool PowerSavingValidator(PowerSavingConfig config, out string errorMessage);

    public delegate void SelectAssetTypeEventHandler(DialogResult dialogResult, ConfigurationProfile configurationProfile);

    /// <summary>
    /// Unlike the other closed handlers, this one carries no DialogResult, only the chosen language
    /// string.
    /// </summary>
    public delegate void PreferedLanguaeClosedEventHandler(string selectedLanguage);

    public delegate void DialogClosedEventHandler(DialogResult dialogResult);

    public delegate void DeleteAssetClosedEventHandler(DialogResult dialogResult, string comment, int reasonId, bool resetSensor);

    public delegate void AddLabelClosedEventHandler(DialogResult dialogResult, string label);

    public delegate void AddEventLogClosedEventHandler(DialogResult dialogResult, string description, int eventLogSubTypeId);

    /// <summary>
    /// Returns false to keep the popup open when the entered passwords are not valid.
    /// </summary>
    public delegate bool ChangePasswordValidator(string oldPassword, string newPassword, string confirmPassword);

    public delegate void ChangePasswordClosedEventHandler(DialogResult dialogResult, string oldPassword, string newPassword);

    public delegate void EnterPasswordClosedEventHandler(DialogResult dialogResult, string password);
}
