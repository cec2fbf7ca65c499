/*
 * Common root of every use-case interface, declaring only the Stop operation.
 */
namespace DRAVEVIO.SmartSensor.Logic.Domain.Core
{
    public interface IUseCaseBase
    {
        void Stop();
    }
}
