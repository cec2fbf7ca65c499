/*
 * Defines an exception that wraps a causing exception under an empty message and keeps the
 * HttpRequestMessage it concerns in a get-only Request property set once at construction.
 */
#region Using Directives

using System;
using System.Net.Http;

#endregion

namespace DRAVEVIO.SmartSensor.Logic.Network.Error
{
    public class HttpRequestTimeOutException : Exception
    {
        #region Constructors

        public HttpRequestTimeOutException(HttpRequestMessage request, Exception innerException) : base(String.Empty, innerException)
        {
            this.Request = request;
        }

        #endregion

        #region Properties

        public HttpRequestMessage Request { get; }

        #endregion
    }
}
