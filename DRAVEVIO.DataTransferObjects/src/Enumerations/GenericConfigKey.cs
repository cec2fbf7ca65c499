/*
 * Keys for generic configuration entries, each with an explicit value from 0 to 44 and Undefined
 * at 0. Members 1 to 42 are listed alphabetically by name, and the last two keys, 43 and 44, come
 * after them outside that order. Because every value is written out, sorting or moving a line
 * changes no number, but the numbers stay tied to their names and must not be reused.
 */
namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    public enum GenericConfigKey
    {
        Undefined = 0,
        AppURL = 1,
        AppVersion = 2,
        AssetTypeID = 3,
        ContractNumber = 4,
        /// <summary>
        /// Time spans are split by unit: DelayStart uses 5 to 7 and RunningInterval uses 31 to 33,
        /// one key each for hours, minutes and seconds.
        /// </summary>
        DelayStartInHours = 5,
        DelayStartInMinutes = 6,
        DelayStartInSeconds = 7,
        EmailAddress = 8,
        EmailSubject = 9,
        EmailTemplate = 10,
        EnableLogging = 11,
        EndDay = 12,
        EndTime = 13,
        ExternalOrderID = 14,
        GenericWorkerName = 15,
        IsAutomaticRenewal = 16,
        IsEnabled = 17,
        MaintenanceTypeID = 18,
        MarketplaceConsumerKey = 19,
        MarketplaceConsumerSecret = 20,
        MarketPlaceOriginatorURL = 21,
        MethodApiTemplate = 22,
        MethodApiURL = 23,
        MethodApiVerb = 24,
        MethodFileDestination = 25,
        MethodFileExtension = 26,
        MethodFileSource = 27,
        OrganizationID = 28,
        OSType = 29,
        Parameters = 30, //STRING_LIST 
        RunningIntervalInHours = 31,
        RunningIntervalInMinutes = 32,
        RunningIntervalInSeconds = 33,
        SensorTypeID = 34,
        SensorTypeName = 35,
        StartDay = 36,
        StartTime = 37,
        StartType = 38,
        StopOnError = 39,
        SubscriptionDuration = 40,
        SubscriptionLevelID = 41,
        SubscriptionLevelName = 42,
        ArubaApiURL = 43,
        ArubaClientID = 44

    }
}
