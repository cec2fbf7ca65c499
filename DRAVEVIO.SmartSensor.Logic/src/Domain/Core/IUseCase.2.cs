/*
 * Generic use-case contracts that take an input, optionally a callback, and optionally return an
 * output. All of them extend IUseCaseBase, so each can be stopped.
 */
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Core
{
    public interface IUseCase<Input> : IUseCaseBase
    {
        Task ExecuteAsync(Input input);
    }

    public interface IUseCase<Input, Callback> : IUseCaseBase
    {
        Task ExecuteAsync(Input input, Callback callback = default(Callback));
    }

    public interface IUseCase<Input, Output, Callback> : IUseCaseBase
    {
        Task<Output> ExecuteAsync(Input input, Callback callback = default(Callback));
    }
}
