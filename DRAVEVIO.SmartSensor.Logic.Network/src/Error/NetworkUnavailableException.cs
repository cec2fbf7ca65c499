/*
 * Declares an internal exception with no message or data, so its type alone signals the condition.
 */
#region Using Directives

using System;

#endregion

namespace DRAVEVIO.SmartSensor.Logic.Network.Error
{
    class NetworkUnavailableException : Exception
    {
        #region Constructors

        public NetworkUnavailableException()
        {
        }

        #endregion
    }
}
