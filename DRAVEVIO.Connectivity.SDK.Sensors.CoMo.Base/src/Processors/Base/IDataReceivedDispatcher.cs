/*
 * Accepts one raw byte array and a handler taking separate header and payload arrays; both return
 * Task<bool>.
 */
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;
using System;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base
{
    internal interface IDataReceivedDispatcher
    {
        Task<Boolean> DispatchDataReceivedAsync(Byte[] data, OnDataReceivedHandler dataHandler);
    }
}
