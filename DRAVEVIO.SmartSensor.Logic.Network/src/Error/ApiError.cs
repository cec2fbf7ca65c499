/*
 * Bundles an Exception, an ApiErrorCode and a message string as independent settable properties; a
 * new instance starts with all three at their defaults.
 */
#region Using Directives

using System;

#endregion

namespace DRAVEVIO.SmartSensor.Logic.Network.Error
{
    public class ApiError
    {
        #region Constructors

        public ApiError()
        {
        }

        #endregion

        #region Properties

        public Exception Exception { get; set; }

        public ApiErrorCode ErrorCode { get; set; }

        public String Message { get; set; }

        #endregion
    }
}
