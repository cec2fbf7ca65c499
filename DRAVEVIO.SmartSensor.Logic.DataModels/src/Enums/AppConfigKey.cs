/*
 * Lists configuration keys numbered 0 to 48 with no gaps, so a new key can take 49 without
 * clashing; Undefined at 0 is also the default of an unset field of this type.
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.Enums
{
    public enum AppConfigKey
    {
        Undefined = 0,
        LogReportEmailRecipients = 1,
        LogReportEmailTemplate = 2,
        NewUserInvitationEmailTemplate = 3,
        ExistingUserInvitationEmailTemplate = 4,
        LogReportEmailSubject = 5,
        InvitationEmailSubject = 6,
        EventAcknowledgementComment = 7,
        /// <summary>
        /// From here on most keys pair a Subject with the Template numbered one above it, such as 8
        /// and 9 or 47 and 48; earlier, subjects 5 and 6 stand apart from templates 2, 3 and 4.
        /// </summary>
        UserRemoveEmailSubject = 8,
        UserRemoveEmailTemplate = 9,
        ApiKeyGeneratedSubject = 10,
        ApiKeyGeneratedTemplate = 11,
        SupportManagedUserSubject = 12,
        SupportManagedUserTemplate = 13,
        RequestingManagedUserSubject = 14,
        RequestingManagedUserTemplate = 15,
        SalesPersonEmailSubject = 16,
        SalesPersonEmailTemplate = 17,
        ExportedSensorsSubject = 18,
        ExportedSensorsTemplate = 19,
        MarketPlaceContractDetailsSubject = 20,
        MarketPlaceContractDetailsTemplate = 21,
        MarketPlaceCloudInterfaceAddOnSubject = 22,
        MarketPlaceCloudInterfaceAddOnTemplate = 23,
        MarketPlaceEmailRecipients = 24,
        MarketplaceCancelContractSubject = 25,
        MarketplaceCancelContractTemplate = 26,
        /// <summary>
        /// Keys 27 to 30 break the Subject and Template pattern, and each carries an Enable prefix.
        /// </summary>
        EnableHealtEventRequest = 27,
        EnableQueryProductInformation = 28,
        EnableQRCodeSerialNumber = 29,
        EnableQuerySparePartInformation = 30,
        AmbientSensorProvisionedEmailSubject = 31,
        AmbientSensorProvisionedEmailTemplate = 32,
        ServISAssetLocalizationUpdateSubject = 33,
        ServISAssetLocalizationUpdateTemplate = 34,
        /// <summary>
        /// Recipient keys are scattered rather than grouped, at 1, 24, 35 and 36.
        /// </summary>
        ServISAssetLocalizationUpdateRecipients = 35,
        ReportEmailRecipients = 36,
        ReportRequestedSubject = 37,
        ReportRequestedTemplate = 38,
        ReportRevokedSubject = 39,
        ReportRevokedTemplate = 40,
        ReportRejectedSubject = 41,
        ReportRejectedTemplate = 42,
        ReportCompletedSubject = 43,
        ReportCompletedTemplate = 44,
        ReportRequestedSubmittedSubject = 45,
        ReportRequestedSubmittedTemplate = 46,
        ExportedMeasurementsEmailSubject = 47,
        ExportedMeasurementsEmailTemplate = 48,
    }
}
