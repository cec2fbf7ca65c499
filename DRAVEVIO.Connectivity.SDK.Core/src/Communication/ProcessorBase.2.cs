/*
 * Base for command processors. A subclass implements ExecuteAsync, and ExecuteCommandAsync runs
 * it, logs input and output, and turns failures into listener callbacks. A SensorErrorException
 * becomes OnError with its TError, and any other exception becomes OnFail. Each failure is marked
 * handled, through the error's IsHandled flag or a key in Exception.Data, so it is logged once
 * even when it passes through several processors. An instance flag records whether any error was
 * dispatched during the current call, and if so the output is discarded.
 */
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Core.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Exceptions;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Core.Communication
{
    internal abstract class ProcessorBase<TInput, TOutput, TListener, TError> : ICommandProcessor<TInput, TOutput, TListener, TError>
        where TListener : IDeviceCommandListener<TError>
        where TError : CommandErrorBase
    {
        private readonly List<TListener> _listeners;
        private bool _isErrorOccured;
        private const string ExceptionIsHandled = "ExceptionIsHandled";

        public ProcessorBase(ITransporter transporter)
        {
            this._listeners = new List<TListener>();
        }

        public async Task<TOutput> ExecuteCommandAsync(TInput data = default(TInput), bool throwExceptions = false)
        {
            // Reset on every call. ThrowFailEvents and ThrowErrorEvents also set it when they
            // dispatch during ExecuteAsync, so a command can return default output even when no
            // exception reaches this method.
            _isErrorOccured = false;
            TOutput commandOutput = default(TOutput);

            try
            {
                LogUtils.Log("Input", data, LogLevel.Debug, this.GetType().Name);
                commandOutput = await this.ExecuteAsync(data);
                LogUtils.Log("Output", commandOutput, LogLevel.Debug, this.GetType().Name);
            }
            catch (SensorErrorException ex)
            {
                this.HandleException(ex);
                // A SensorErrorException whose Error is not a TError dispatches OnError with null.
                var error = ex.Error as TError;
                this.DispatchErrorEvents(error);

                // With throwExceptions the error is rethrown after the listeners are notified.
                // Since it is already marked handled, an outer processor that catches it logs
                // nothing but still notifies its own listeners.
                if (throwExceptions)
                {
                    throw ex;
                }
            }
            catch (Exception ex)
            {
                this.HandleException(ex);
                this.DispatchFailEvents(ex);

                if (throwExceptions)
                {
                    throw ex;
                }
            }

            return _isErrorOccured ? default(TOutput) : commandOutput;
        }

        public async Task DisposeAsync()
        {
            // Listeners are cleared before CancelAsync, so no listener is notified of anything
            // cancelling triggers; any exception from cancelling is swallowed.
            try
            {
                LogUtils.Log(string.Empty, LogLevel.Debug, this.GetType().Name);
                this._listeners.Clear();
                await this.CancelAsync();
            }
            catch { }
        }

        public void RegisterListener(TListener listener)
        {
            if (listener != null)
            {
                // Duplicates are allowed: a listener added twice is called twice, and each
                // UnregisterListener call removes one copy.
                this._listeners.Add(listener);
            }
        }

        public void UnregisterListener(TListener listener)
        {
            if (listener != null)
            {
                this._listeners.Remove(listener);
            }
        }

        protected IEnumerable<TListener> Listeners => this._listeners;

        protected void ThrowFailEvents(Exception exception)
        {
            if (exception != null)
            {
                // An exception that some processor has already handled is passed to this
                // processor's listeners instead of being thrown. An unhandled one is thrown so
                // that ExecuteCommandAsync can log it, mark it and dispatch it.
                if (exception.Data.Contains(ExceptionIsHandled))
                {
                    this.DispatchFailEvents(exception);
                    return;
                }

                throw exception;
            }
        }

        protected void ThrowErrorEvents(TError error)
        {
            if (error != null)
            {
                // Errors follow the same rule: a handled error is dispatched, and an unhandled one
                // is wrapped in a SensorErrorException for ExecuteCommandAsync to catch.
                if (error.IsHandled)
                {
                    this.DispatchErrorEvents(error);
                    return;
                }

                throw new SensorErrorException(error);
            }
        }

        protected abstract Task<TOutput> ExecuteAsync(TInput data);

        private void DispatchFailEvents(Exception exception)
        {
            this.OnErrorOccured();
            this.Listeners.DispatchEvents(p => p.OnFail(exception));
        }

        private void DispatchErrorEvents(TError error)
        {
            this.OnErrorOccured();
            this.Listeners.DispatchEvents(p => p.OnError(error));
        }

        private void HandleException(Exception exception)
        {
            var sensorEx = exception as SensorErrorException;

            if (sensorEx != null)
            {
                var error = sensorEx.Error as TError;
                if (error != null)
                {
                    var wasHandled = error.IsHandled;
                    error.IsHandled = true;

                    if (!wasHandled)
                    {
                        // Log will be called only once for each error.
                        LogUtils.Log(sensorEx.ToString(), LogLevel.Error, this.GetType().Name);
                    }
                }
            }
            else
            {
                var wasHandled = exception.Data.Contains(ExceptionIsHandled);
                exception.Data[ExceptionIsHandled] = true;

                if (!wasHandled)
                {
                    LogUtils.Log(exception.GetType().Name + " : " + exception.Message, LogLevel.Error, this.GetType().Name);
                }
            }
        }

        private void OnErrorOccured()
        {
            _isErrorOccured = true;
        }

        /// <summary>
        /// The default does nothing; subclasses override it to stop work in progress on disposal.
        /// </summary>
        protected virtual Task CancelAsync() => Task.FromResult(true);
    }
}
