/*
 * Turns exceptions from web calls into ApiError values with a code and a user-facing message, and
 * routes connectivity-related codes to a UI callback. GetErrorCode classifies the exception first,
 * and GetMessage then uses both the exception and that code, so the message depends on the
 * classification. Localized texts come from an ILocalization service looked up once through the
 * Xamarin.Forms DependencyService when the class is first used.
 */
using System;
using System.Net;
using System.Net.Http;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Configurations;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Network.Error;
using Newtonsoft.Json;
using Refit;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.Logic.Network.Utils
{
    public static class ErrorUtils
    {
        private static ILocalization _localization = DependencyService.Get<ILocalization>();
        /// <summary>
        /// Built once from the configured API URL; GetMessage compares a failed request's full URI
        /// to it with CompareTo, so a URI with a query string or different casing does not match.
        /// </summary>
        private static readonly string _postMeasurementUrl = $"{Configuration.ApiUrl}/Measurement";

        /// <summary>
        /// This creates the APIError based on the instance of exception.
        /// </summary>
        /// <param name="ex">Exception.</param>
        /// <returns>Api Error.</returns>
        public static ApiError CreateApiError(Exception ex)
        {
            var errorCode = GetErrorCode(ex);
            return new ApiError()
            {
                Exception = ex,
                Message = GetMessage(ex, errorCode),
                ErrorCode = errorCode
            };
        }

        /// <summary>
        /// This dispatches the connectivity errors to the UI side.
        /// </summary>
        /// <param name="apiError">Api error.</param>
        /// <param name="callback">UI callback.</param>
        /// <returns>True if this error caught, otherwise false.</returns>
        public static bool DispatchConnectivityError(ApiError apiError, IConnectivityCallback callback)
        {
            // Returns true only for codes that have a callback; a null error or callback, and
            // codes such as Forbidden, ServerError or OperationCanceled, return false so the
            // caller handles them. Example: a 404 becomes AppUpdateRequired and calls
            // OnAppUpdateRequired.
            if (apiError != null && callback != null)
            {
                switch (apiError.ErrorCode)
                {
                    case ApiErrorCode.NetworkUnavaiable:
                        callback.OnNetworkUnavailable();
                        return true;
                    case ApiErrorCode.AppUpdateRequired:
                        callback.OnAppUpdateRequired();
                        return true;
                    case ApiErrorCode.ServiceUnavailable:
                    // A response the app could not parse is shown to the user as an unavailable
                    // service.
                    case ApiErrorCode.ConversionFailure:
                        callback.OnServiceUnavailable();
                        return true;
                    case ApiErrorCode.Unauthorized:
                    case ApiErrorCode.SessionExpired:
                        callback.OnSessionInvalid();
                        return true;
                }
            }
            return false;
        }

        // Private.
        private static ApiErrorCode GetErrorCode(Exception ex)
        {
            // A null exception counts as NoContent.
            if (ex == null)
            {
                return ApiErrorCode.NoContent;
            }
            if (ex is ApiException apiEx)
            {
                return ConvertToApiErrorCode(apiEx.StatusCode);
            }
            if (ex is JsonReaderException)
            {
                // This usually happens if the web service returns a successfull response
                // that does not have the expected data format.
                return ApiErrorCode.ConversionFailure;
            }
            if (ex is NetworkUnavailableException)
            {
                return ApiErrorCode.NetworkUnavaiable;
            }
            // Checked before the HttpRequestException branch, so this type keeps its own code even
            // if it is also an HttpRequestException.
            if (ex is HttpRequestTimeOutException)
            {
                return ApiErrorCode.OperationCanceled;
            }
            if (ex is HttpRequestException)
            {
                // Name resolution, trust and timeout failures count as no network; any other
                // WebException status falls through to Other, while an HttpRequestException
                // without an inner WebException means the service is unavailable.
                var webEx = ex.InnerException as WebException;
                if (webEx != null)
                {
                    switch (webEx.Status)
                    {
                        case WebExceptionStatus.NameResolutionFailure:
                        case WebExceptionStatus.TrustFailure:
                        case WebExceptionStatus.Timeout:
                            return ApiErrorCode.NetworkUnavaiable;
                    }
                }
                else
                {
                    return ApiErrorCode.ServiceUnavailable;
                }
            }
            return ApiErrorCode.Other;
        }

        private static string GetMessage(Exception ex, ApiErrorCode errorCode)
        {
            // These two codes get a fixed localized text whatever the response body says.
            switch (errorCode)
            {
                case ApiErrorCode.NetworkUnavaiable:
                    return _localization.GetString("Error_NetworkNotAvailable");
                case ApiErrorCode.InvalidSubscription:
                    return _localization.GetString("Text_InvalidSubscription");
            }

            if (ex is ApiException apiEx)
            {
                if (apiEx.HasContent)
                {
                    try
                    {
                        // A 412 on a POST to the measurement endpoint gets its own text before the
                        // body is read.
                        if (errorCode == ApiErrorCode.PreconditionFailed &&
                            apiEx.Uri.AbsoluteUri.CompareTo(_postMeasurementUrl) == 0 &&
                            apiEx.HttpMethod.Method == HttpMethod.Post.Method)
                        {
                            return _localization.GetString("Text_NewerMeasurementsCloud");
                        }
                        // Otherwise the body is read as an ErrorResponse and its Message used; any
                        // parse failure is swallowed and the later fallbacks apply.
                        var errorResponse = JsonConvert.DeserializeObject<ErrorResponse>(apiEx.Content);
                        if (errorResponse != null)
                        {
                            return errorResponse.Message;
                        }
                    }
                    catch
                    { }
                }
            }
            if (ex is HttpRequestTimeOutException timeOutEx)
            {
                // GET timeouts and timeouts of any other method get different texts.
                if (timeOutEx.Request.Method == HttpMethod.Get)
                {
                    return _localization.GetString("Text_OperationCanceled");
                }
                return _localization.GetString("Text_OperationCanceled_Upload");
            }
            // The last resort is the exception's own message, or the common error text when there
            // is no exception, as in the NoContent case.
            return ex?.Message ?? _localization.GetString("Error_Common");
        }

        /// <summary>
        /// Maps HTTP statuses onto the app's codes: 404 means an app update is required, 409 a
        /// missing sensor, 405 an invalid subscription, and 301, 305 and 503 all mean the service
        /// is unavailable; unlisted statuses become Other.
        /// </summary>
        private static ApiErrorCode ConvertToApiErrorCode(HttpStatusCode statusCode)
        {
            switch (statusCode)
            {
                case HttpStatusCode.Gone:
                    return ApiErrorCode.SessionExpired;
                case HttpStatusCode.Unauthorized:
                    return ApiErrorCode.Unauthorized;
                case HttpStatusCode.Forbidden:
                    return ApiErrorCode.Forbidden;
                case HttpStatusCode.NotFound:
                    return ApiErrorCode.AppUpdateRequired;
                case HttpStatusCode.InternalServerError:
                    return ApiErrorCode.ServerError;
                case HttpStatusCode.Moved:
                case HttpStatusCode.ServiceUnavailable:
                case HttpStatusCode.UseProxy:
                    return ApiErrorCode.ServiceUnavailable;
                case HttpStatusCode.NotAcceptable:
                    return ApiErrorCode.NotAcceptable;
                case HttpStatusCode.Conflict:
                    return ApiErrorCode.SensorNotFound;
                case HttpStatusCode.MethodNotAllowed:
                    return ApiErrorCode.InvalidSubscription;
                case HttpStatusCode.PreconditionFailed:
                    return ApiErrorCode.PreconditionFailed;
                default:
                    return ApiErrorCode.Other;
            }
        }
    }
}
