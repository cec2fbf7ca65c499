/*
 * Callbacks for a trend read: the expected count at start, progress as current of total, and the
 * collected trend records at the end.
 */
using System.Collections.Generic;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Listeners
{
    public interface IReadTrendListener : ICoMoMotorProcessorListener
    {
        void OnTrendStart(int expectedCount);
        void OnTrendProgress(int current, int total);
        void OnTrendEnd(IEnumerable<CoMoMotorTrendData> trends);
    }
}
