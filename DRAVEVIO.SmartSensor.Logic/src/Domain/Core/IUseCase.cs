/*
 * Parameterless use-case contract that can be stopped through IUseCaseBase, like the generic
 * variants.
 */
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Core
{
    public interface IUseCase : IUseCaseBase
    {
        Task ExecuteAsync();
    }
}
