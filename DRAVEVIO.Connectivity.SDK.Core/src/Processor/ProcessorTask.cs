/*
 * Wraps one command processor call with an optional condition, parameter source, callbacks, error
 * filters and trailing delay, set by chained builder methods and run by InvokeAsync. The
 * non-generic base lets tasks with different type arguments be kept together and run in sequence,
 * and New infers those arguments from the processor. Each builder method stores one setting and
 * returns the same instance; calling one twice keeps the last value.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Communication;
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Core.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Exceptions;
using DRAVEVIO.Connectivity.SDK.Core.Processor;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using Autofac.Core;

namespace DRAVEVIO.Connectivity.SDK.Core.Processor
{
    abstract class ProcessorTask
    {
        public static ProcessorTask<TInput, TOutput, TListener, TError> New<TInput, TOutput, TListener, TError>(ICommandProcessor<TInput, TOutput, TListener, TError> processor)
            where TListener : IDeviceCommandListener<TError>
            where TError : CommandErrorBase
            => new ProcessorTask<TInput, TOutput, TListener, TError>(processor);
        public abstract Task InvokeAsync();
    }

    internal class ProcessorTask<TInput, TOutput, TListener, TError> : ProcessorTask
            where TListener : IDeviceCommandListener<TError>
            where TError : CommandErrorBase
    {
        private readonly ICommandProcessor<TInput, TOutput, TListener, TError> _processor;
        /// <summary>
        /// Holds the output of the last successful run; a run that throws leaves the previous value
        /// in place.
        /// </summary>
        private TOutput _result;
        Func<TInput> _getParameter;
        private bool _ignoreAllErrors;
        private Action _onBegin;
        Action<TOutput> _onSuccess;
        private Func<bool> _executeIf;
        private Func<TError, bool> _ignoreError;
        private Func<Exception, bool> _ignoreFailure;
        private Action<TError> _onError;
        private Action<Exception> _onFailure;
        private TimeSpan? _delayAfter;

        public ProcessorTask(ICommandProcessor<TInput, TOutput, TListener, TError> processor)
            => _processor = processor;

        public override async Task InvokeAsync()
        {
            // When ExecuteIf returns false, everything is skipped, including OnBegin and the
            // callbacks. With no condition set, the task always runs.
            if (_executeIf == null || _executeIf())
            {
                try
                {
                    _onBegin?.Invoke();
                    // Without SetParameter, the command receives default(TInput), for example null
                    // for a reference type.
                    var parameter = _getParameter != null ? _getParameter() : default(TInput);
                    _result = await _processor.ExecuteCommandAsync(parameter, true);
                    // OnSuccess runs inside the try, so an exception it throws is routed to OnFail
                    // as a failure.
                    _onSuccess?.Invoke(_result);

                    // The delay runs only after a successful command, before InvokeAsync returns.
                    if (_delayAfter != null)
                        await Task.Delay(_delayAfter.Value);
                }
                catch (SensorErrorException e)
                {
                    // If the error object is not a TError, the cast yields null, and both OnError
                    // and IgnoreError receive null.
                    var error = e.Error as TError;
                    _onError?.Invoke(error);

                    // Comparing with true means that a missing IgnoreError predicate counts as not
                    // ignored. The error is swallowed only with IgnoreAllErrors or when the
                    // predicate returns true.
                    if (!_ignoreAllErrors && _ignoreError?.Invoke(error) != true)
                        throw e;
                }
                catch (Exception e)
                {
                    // Any other exception lands here, whether it comes from the parameter source,
                    // OnBegin, the command, OnSuccess or the delay. It follows the same rule,
                    // using IgnoreFailure.
                    _onFailure?.Invoke(e);

                    if (!_ignoreAllErrors && _ignoreFailure?.Invoke(e) != true)
                        throw e;
                }
            }
        }

        public ProcessorTask<TInput, TOutput, TListener, TError> SetParameter(Func<TInput> getParameter)
        {
            _getParameter = getParameter;
            return this;
        }

	    public ProcessorTask<TInput, TOutput, TListener, TError> ExecuteIf(Func<bool> executeIf)
	    {
		    _executeIf = executeIf;
		    return this;
	    }

        public ProcessorTask<TInput, TOutput, TListener, TError> IgnoreAllErrors()
        {
            _ignoreAllErrors = true;
            return this;
        }

        public ProcessorTask<TInput, TOutput, TListener, TError> IgnoreError(Func<TError, bool> ignoreError)
        {
            _ignoreError = ignoreError;
            return this;
        }

        public ProcessorTask<TInput, TOutput, TListener, TError> IgnoreFailure(Func<Exception, bool> ignoreFailure)
        {
            _ignoreFailure = ignoreFailure;
            return this;
        }

        public ProcessorTask<TInput, TOutput, TListener, TError> OnBegin(Action onBegin)
        {
            _onBegin = onBegin;
            return this;
        }

        public ProcessorTask<TInput, TOutput, TListener, TError> OnSuccess(Action<TOutput> onSuccess)
        {
            _onSuccess = onSuccess;
            return this;
        }

        public ProcessorTask<TInput, TOutput, TListener, TError> OnError(Action<TError> onError)
        {
            _onError = onError;
            return this;
        }

        public ProcessorTask<TInput, TOutput, TListener, TError> OnFail(Action<Exception> onFailure)
        {
            _onFailure = onFailure;
            return this;
        }

        public ProcessorTask<TInput, TOutput, TListener, TError> DelayAfter(TimeSpan delayAfter)
        {
            _delayAfter = delayAfter;
            return this;
        }
    }
}
