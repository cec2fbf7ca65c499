/*
 * Adds a typed transporter to ProcessorBase, so subclasses reach their concrete transporter class
 * without casting; it is assigned only in the constructor.
 */
using DRAVEVIO.Connectivity.SDK.Core.Connection;

namespace DRAVEVIO.Connectivity.SDK.Core.Communication
{
    internal abstract class ProcessorBase<TInput, TOutput, TListener, TTransporter, TError> : ProcessorBase<TInput, TOutput, TListener, TError>, ICommandProcessor<TInput, TOutput, TListener, TTransporter, TError>
        where TListener : IDeviceCommandListener<TError>
        where TTransporter : class, ITransporter
        where TError : CommandErrorBase
    {
        public ProcessorBase(TTransporter transporter) : base(transporter)
        {
            this.Transporter = transporter;
        }

        public TTransporter Transporter { get; private set; }
    }
}
