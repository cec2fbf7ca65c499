/*
 * Platform crash reporting, initialised with the hosting region, either Global or China.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts.Configurations;

namespace DRAVEVIO.SmartSensor.Logic.Contracts.Platform
{
    public interface ICrashAnalytics
    {
        void Initialize(HostingLocation hostingLocation);        
    }
}
