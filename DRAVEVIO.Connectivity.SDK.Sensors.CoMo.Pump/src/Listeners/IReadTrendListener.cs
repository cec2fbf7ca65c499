/*
 * Callbacks for reading trend data. ReadTrendProcessor raises OnTrendStart once on the first
 * packet, OnTrendProgress after every packet with the count of whole records received, and
 * OnTrendEnd once all expected bytes have arrived.
 */
using System.Collections.Generic;
using DRAVEVIO.Connectivity.SDK.Core;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Listeners
{
    public interface IReadTrendListener : ICoMoPumpProcessorListener
    {
        void OnTrendStart(int expectedCount);
        void OnTrendProgress(int current, int total);
        void OnTrendEnd(IEnumerable<CoMoPumpTrendData> trends);
    }
}
