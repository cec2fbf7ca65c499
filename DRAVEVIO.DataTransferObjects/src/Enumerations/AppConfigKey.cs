using DRAVEVIO.DataTransferObjects.Enumerations.Attributes;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    /// <summary>
    /// Numbers are explicit and stored outside the code; never renumber or reuse one.
    /// </summary>
    public enum AppConfigKey
    {
        /// <summary>
        /// Undefined
        /// </summary>
        Undefined = 0,


        /// <summary>
        /// Email recipients of log report
        /// </summary>
        LogReportEmailRecipients = 1,


        /// <summary>
        /// Apps log report template
        /// </summary>
        LogReportEmailTemplate = 2,


        /// <summary>
        /// New user invitation email template
        /// </summary>
        NewUserInvitationEmailTemplate = 3,


        /// <summary>
        /// Existing user invitation email template
        /// </summary>
        ExistingUserInvitationEmailTemplate = 4,


        /// <summary>
        /// Apps log report email subject
        /// </summary>
        LogReportEmailSubject = 5,


        /// <summary>
        /// Invitation email subject
        /// </summary>
        InvitationEmailSubject = 6,


        /// <summary>
        /// Alarm acknowledgement comment
        /// </summary>
        EventAcknowledgementComment = 7,

        /// <summary>
        /// User remove subject
        /// </summary>
        UserRemoveEmailSubject = 8,


        /// <summary>
        /// User remove template
        /// </summary>
        UserRemoveEmailTemplate = 9,


        /// <summary>
        /// API Key Generated subject
        /// </summary>
        ApiKeyGeneratedSubject = 10,
        
        /// <summary>
        /// API Key Generated Template
        /// </summary>
        ApiKeyGeneratedTemplate = 11,


        /// <summary>
        /// Support manage user subject
        /// </summary>
        SupportManagedUserSubject = 12,


        /// <summary>
        /// Support manage user template
        /// </summary>
        SupportManagedUserTemplate = 13,


        /// <summary>
        /// Requesting manage user subject
        /// </summary>
        RequestingManagedUserSubject = 14,


        /// <summary>
        /// Requesting manage user template
        /// </summary>
        RequestingManagedUserTemplate = 15,


        /// <summary>
        /// Sales person email subject
        /// </summary>
        SalesPersonEmailSubject = 16,


        /// <summary>
        /// Sales person email template
        /// </summary>
        SalesPersonEmailTemplate = 17,

        /// <summary>
        /// Exported sensors subject
        /// </summary>
        ExportedSensorsSubject = 18,

        /// <summary>
        /// Exported sensors template
        /// </summary>
        ExportedSensorsTemplate = 19,


        /// <summary>
        /// Marketplace contract details subject
        /// </summary>
        MarketPlaceContractDetailsSubject = 20,


        /// <summary>
        /// Marketplace contract details template
        /// </summary>
        MarketPlaceContractDetailsTemplate = 21,


        /// <summary>
        /// Marketplace cloud interface addon subject
        /// </summary>
        MarketPlaceCloudInterfaceAddOnSubject = 22,


        /// <summary>
        /// Marketplace cloud interface addon template
        /// </summary>
        MarketPlaceCloudInterfaceAddOnTemplate = 23,


        /// <summary>
        /// Emails to receive marketplace purchase request
        /// </summary>
        MarketPlaceEmailRecipients = 24,


        /// <summary>
        /// Marketplace contract cancellation subject
        /// </summary>
        MarketplaceCancelContractSubject = 25,


        /// <summary>
        /// Marketplace contract cancellation template
        /// </summary>
        MarketplaceCancelContractTemplate = 26,

        /// <summary>
        /// These flags carry a bool type and are included in the package drop, unlike the template
        /// and subject keys.
        /// </summary>
        [AppConfigProperty(DataType = typeof(bool), IncludeInPackageDrop = true)]
        EnableHealtEventRequest = 27,

        [AppConfigProperty(DataType = typeof(bool), IncludeInPackageDrop = true)]
        EnableQueryProductInformation = 28,

        [AppConfigProperty(DataType = typeof(bool), IncludeInPackageDrop = true)]
        EnableQRCodeSerialNumber = 29,

        [AppConfigProperty(DataType = typeof(bool), IncludeInPackageDrop = true)]
        EnableQuerySparePartInformation = 30,

        /// <summary>
        /// Email subject for ambient sensor provisioned
        /// </summary>
        AmbientSensorProvisionedEmailSubject = 31,

        /// <summary>
        /// Email template for ambient sensor provisioned
        /// </summary>
        AmbientSensorProvisionedEmailTemplate = 32,

        /// <summary>
        /// ServIS asset localization update subject
        /// </summary>
        ServISAssetLocalizationUpdateSubject = 33,


        /// <summary>
        /// ServIS asset localization update template
        /// </summary>
        ServISAssetLocalizationUpdateTemplate = 34,

        /// <summary>
        /// ServIS asset localization recipients
        /// </summary>
        ServISAssetLocalizationUpdateRecipients = 35,

        /// <summary>
        /// Emails to receive email when report request is submitted
        /// </summary>
        ReportEmailRecipients = 36,

        /// <summary>
        /// Report requested subject
        /// </summary>
        ReportRequestedSubject = 37,

        /// <summary>
        /// Report requested template
        /// </summary>
        ReportRequestedTemplate = 38,

        /// <summary>
        /// Report revoked subject
        /// </summary>
        ReportRevokedSubject = 39,

        /// <summary>
        /// Report revoked template
        /// </summary>
        ReportRevokedTemplate = 40,

        /// <summary>
        /// Report rejected subject
        /// </summary>
        ReportRejectedSubject = 41,

        /// <summary>
        /// Report rejected template
        /// </summary>
        ReportRejectedTemplate = 42,

        /// <summary>
        /// Report completed subject
        /// </summary>
        ReportCompletedSubject = 43,

        /// <summary>
        /// Report completed template
        /// </summary>
        ReportCompletedTemplate = 44,

        /// <summary>
        /// Report submitted subject
        /// </summary>
        ReportRequestedSubmittedSubject = 45,

        /// <summary>
        /// Report submitted template
        /// </summary>
        ReportRequestedSubmittedTemplate = 46,

        /// <summary>
        /// Exported measurements subject
        /// </summary>
        ExportedMeasurementsEmailSubject = 47,

        /// <summary>
        /// Exported measurements template
        /// </summary>
        ExportedMeasurementsEmailTemplate = 48,
    }
}
