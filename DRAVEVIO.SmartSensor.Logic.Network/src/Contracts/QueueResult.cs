/*
 * Holds the result of an operation as a settable success flag plus an ApiError; nothing here links
 * the two, so callers set both.
 */
#region Using Directives

using System;
using DRAVEVIO.SmartSensor.Logic.Network.Error;

#endregion

namespace DRAVEVIO.SmartSensor.Logic.Network.Contracts
{
    public class QueueResult
    {
        #region Constructors

        public QueueResult()
        {
        }

        #endregion

        #region Properties

        public Boolean IsSuccess { get; set; }

        public ApiError Error { get; set; }

        #endregion
    }
}
