namespace DRAVEVIO.SmartSensor.Logic.Network.Error
{
    /// <summary>
    /// Category of a failed API call; ErrorUtils derives it from the HTTP status or the exception.
    /// </summary>
    public enum ApiErrorCode
    {
        Other,
        NoContent,
        NetworkUnavaiable,
        NoInternet,
        OperationCanceled,
        ConversionFailure,
        ServiceUnavailable,
        ServerError,
        ClientError,
        Unauthorized,
        SessionExpired,
        Forbidden,
        AppUpdateRequired,
        InvalidSubscription,
        NotAcceptable,
        SensorNotFound,
        PreconditionFailed,
        REFRESH_TOKEN_NOT_FOUND,
        UUID_MISMATCH,
        COMMON_ResourceNotFound,
        AddLabelAssetLabelCountExceeded,
        AssetResponsibilityTaken,
        GeolocalizationExpired,
        SensorAlreadyAssigned,
        SensorNotPaired
    }
}
