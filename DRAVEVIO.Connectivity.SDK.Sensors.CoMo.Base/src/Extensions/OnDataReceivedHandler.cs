/*
 * Async callback taking separate header and payload byte arrays, returning a boolean.
 */
using System;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions
{
    internal delegate Task<Boolean> OnDataReceivedHandler(Byte[] header, Byte[] payload);
}
